/*
 * Plays a compound explosion over an item. Explode starts explosionNum staggered single explosions
 * as children of the given transform, and each one is wired back to ExplosionComplete. Once all
 * have reported in, complexExplosionComplete is invoked.
 */
using UnityEngine;
using System.Collections;

public class ExploderController : MonoBehaviour {

    public GameObject explosionPrefab;
    
    public delegate void ComplexExplosionComplete();
    public ComplexExplosionComplete complexExplosionComplete;

    private int explosionNum = 2;
    private int explosionCounter = 0;
    private float delay = 0.2f;

    public void Explode(Transform itemTransform, float width, float height) {
        explosionCounter = 0;
        for (int i = 0; i < explosionNum; i ++) {
            // With explosionNum 2 and delay 0.2, the explosions start at 0 and 0.2 seconds.
            StartCoroutine(StartSingleExplosion(i * delay, itemTransform, width, height));
        }
    }

    private IEnumerator StartSingleExplosion(float delay, Transform itemTransform, float width, float height) {
        yield return new WaitForSeconds(delay);

        // The random offset spans the item's full width and the two thirds of its height below the
        // pivot.
        Vector3 explosionPosition = new Vector3(Random.Range(-width / 2, width / 2), Random.Range(-height*2/3, 0), -1f);

        GameObject explosion = Instantiate(explosionPrefab) as GameObject;
        explosion.transform.parent = itemTransform;
        explosion.transform.localPosition = explosionPosition;
        explosion.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(0f, 180f));

        explosion.GetComponent<SingleExplosionController>().singleExplosionComplete = ExplosionComplete;
    }

    public void ExplosionComplete() {
        explosionCounter ++;
        if (explosionCounter == explosionNum && complexExplosionComplete != null) {
            complexExplosionComplete();
        }
    }
}
