/*
 * Animates a rocket launched upward. From Start it moves up in world space at 700 units/s on the
 * HD scheme or 500 otherwise, scales up to 10 over one second and wobbles. When the scale tween
 * completes, FlyUpDone stops the movement and deactivates the object.
 */
using UnityEngine;

public class RocketController : MonoBehaviour
{
    private int _laneNum;
    public int LaneNum { get { return _laneNum; } set { _laneNum = value; } }

    private bool doFly;

	void Start()
	{
        FlyUp();
	}

    private void Update()
    {
        if (doFly)
        {
            if (PortingHelper.SCHEME_HD)
            {
                transform.Translate(Vector3.up * Time.deltaTime * 700f, Space.World);
            }
            else
            {
                transform.Translate(Vector3.up * Time.deltaTime * 500f, Space.World);
            }
        }
    }

    private void FlyUp()
    {
        doFly = true;
        iTween.ScaleTo(gameObject, iTween.Hash("x", 10, "y", 10, "z", 10, "time", 1.0f, "easetype", iTween.EaseType.easeInCirc, "islocal", true, "oncomplete", "FlyUpDone", "space", Space.World));
        iTween.PunchRotation(gameObject, iTween.Hash("z", 40, "time", 2.0f, "easetype", iTween.EaseType.easeInCirc, "islocal", true, "space", Space.World));
    }

    private void FlyUpDone()
    {
        doFly = false;
        // The object is deactivated, not destroyed.
        gameObject.SetActive(false);
    }
}
