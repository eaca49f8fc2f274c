/*
 * Animates a collected item with two iTween moves. The first goes to a given local point. The
 * second, after a short delay, goes to just beyond the screen's top right corner. A check every
 * half second destroys the item once IsOutOfTop reports it past the top.
 */
using UnityEngine;
using System.Collections;

public class ItemBloomController : AbstractStaticItemController {

    private bool fly = false;
    private float speedX = 0f;
    private float speedY = 0f;
    private float speedIncrement = 0.1f;
    private float incrementValue = 1f;

    void Awake() {
        base.Awake();
    }

    void Update() {
        checkInterval += Time.deltaTime;
        if (checkInterval > 0.5f) {
            checkInterval = 0f;
            if (IsOutOfTop()) {
                DestoryItem();
            }
        }
    }

    public void StartBloom(float destX, float destY) {
        Hashtable table = new Hashtable();
        table.Add("name", "stage_1");
        table.Add("x", destX);
        table.Add("y", destY);
        table.Add("time", 1f);
        // iTween calls its oncomplete and onstart handlers by name as messages, which is how these
        // strings reach the private methods below.
        table.Add("oncomplete", "BloomCompleted");
        table.Add("islocal", true);     

        iTween.MoveTo(gameObject, table);

        table = new Hashtable();
        table.Add("x", GScreen.width + GScreen.width / 20);
        table.Add("y", GScreen.height + GScreen.height / 20);
        // When this tween starts at 0.2 seconds, Stage2Started stops the named first tween so the
        // two moves do not compete; stage 1 runs only 0.2 of its 1 second.
        table.Add("delay", 0.2f);
        table.Add("time", 1f);
        table.Add("easetype", iTween.EaseType.easeOutQuad);
        table.Add("islocal", false);
        table.Add("onstart", "Stage2Started");
        
        iTween.MoveTo(gameObject, table);
    }

    private void Stage2Started() {
        iTween.StopByName(gameObject, "stage_1");
    }

    private void BloomCompleted() {
    }

    private void FlyToCounter() {
        Hashtable table = new Hashtable();
        table.Add("x", GScreen.width + GScreen.width / 20);
        table.Add("y", GScreen.height + GScreen.height / 20);
        table.Add("time", 2f);
        table.Add("oncomplete", "DestroyBloomItem");

        iTween.MoveTo(gameObject, table);
    }

    private void DestroyBloomItem() {
        DestoryItem();
    }
}
