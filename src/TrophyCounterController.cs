/*
 * Shows the persisted trophy count badge on the menu, or hides itself when the count is zero.
 */
using UnityEngine;

public class TrophyCounterController : MonoBehaviour
{

    private tk2dTextMesh trophiesNumCounter;

    // Use this for initialization
    void Start()
    {

        int trophyNum = PersistManager.GetTrophiesNumToShowOnMenu();
        if (trophyNum == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            trophiesNumCounter = GameUtils.FindChild(gameObject, "trophy_counter_num").GetComponent<tk2dTextMesh>();
            trophiesNumCounter.text = "" + trophyNum;
            trophiesNumCounter.Commit();
        }
    }

    /// <summary>
    /// Hides the badge and clears the stored count, so the next Start finds zero and stays hidden.
    /// </summary>
    public void Reset() {
        gameObject.SetActive(false);
        PersistManager.ResetTrophiesNum();
    }
}
