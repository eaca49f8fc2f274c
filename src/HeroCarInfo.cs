/*
 * Holds one garage car's state: ownership and selection flags, speed and armor points, and a top
 * speed derived from the speed points. The properties are plain pass-throughs, and SetupCar is the
 * only member that computes anything.
 */
using UnityEngine;

public class HeroCarInfo : AbstractShopItemInfo {
    private bool _first;
    private bool _last;
    private bool _equipped;
    private bool _selected;

    private int _maxSpeedPoints;
    private int _armorPoints;

    private float _maxSpeed;

    public bool First {
        get {
            return _first;
        }

        set {
            _first = value;
        }
    }

    public bool Last {
        get {
            return _last;
        }

        set {
            _last = value;
        }
    }

    public bool Equipped {
        get {
            return _equipped;
        }

        set {
            _equipped = value;
        }
    }

    public bool Selected {
        get {
            return _selected;
        }

        set {
            _selected = value;
        }
    }

    public int MaxSpeedPoints {
        get {
            return _maxSpeedPoints;
        }

        set {
            _maxSpeedPoints = value;
        }
    }

    public int ArmorPoints {
        get {
            return _armorPoints;
        }

        set {
            _armorPoints = value;
        }
    }

    public float MaxSpeed {
        get {
            return _maxSpeed;
        }

        set {
            _maxSpeed = value;
        }
    }

    /// <summary>
    /// MaxSpeed is 520 plus 40 per speed point, so 2 points give 600 and 7 give 800. Call it after
    /// MaxSpeedPoints is set, since later changes to the points do not update MaxSpeed.
    /// </summary>
    public void SetupCar() {
        _maxSpeed = 520 + _maxSpeedPoints * 40;
    }
}
