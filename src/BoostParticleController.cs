using UnityEngine;

/// <summary>
/// Boost particle that falls with growing speed (plus 10 each frame) and destroys itself after 2 s.
/// </summary>
public class BoostParticleController : MonoBehaviour {

    private float delta = 0;
    float speedY = 100;
    private float lifeTime = 2f;

    private bool alive = true;
    
    void Start() {
    }

    void Update() {
        // alive stops further updates in the frame where Destroy is still pending.
        if (!alive) {
            return;
        }

        delta += Time.deltaTime;

        transform.Translate(Vector3.down * Time.deltaTime * speedY, Space.Self);
        speedY += 10;
        if (delta > lifeTime) {
            alive = false;
            Destroy(this.gameObject);
        }
    }
}
