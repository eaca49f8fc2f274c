/*
 * Sets up the trophy list screen. Awake writes the endless best distance into its text, and Start
 * shows the endless trophy only when endless is unlocked. An up-arrow hint stays until the player
 * first scrolls, and PersistManager remembers that scroll.
 */
using UnityEngine;

public class TrophyListController : MonoBehaviour
{

    /// <summary>
    /// Guards OnScroll, so the arrow is destroyed and the scroll persisted only once.
    /// </summary>
    private bool scrolledUpFlag = false;
    private bool scrolledUp;

    private GameObject endlessRaceTrophy;
    private tk2dTextMesh endlessBestDistanceText;

    // Use this for initialization
    void Awake()
    {
        endlessRaceTrophy = GameUtils.FindChild(gameObject, "endless_race_trophy");
        endlessBestDistanceText = GameUtils.FindChild(endlessRaceTrophy, "endless_race_best_distance").GetComponent<tk2dTextMesh>();
        endlessBestDistanceText.text = "" + PersistManager.GetEndlessBestDistance();
        endlessBestDistanceText.Commit();
    }

    void Start()
    {
        if (PersistManager.EndlessUnlocked())
        {
            endlessRaceTrophy.SetActive(true);
        }
        else
        {
            endlessRaceTrophy.SetActive(false);
        }

        scrolledUp = PersistManager.IsScrolledUp();
        if (scrolledUp)
        {
            scrolledUpFlag = true;
            Destroy(GameUtils.FindChild(gameObject, "arrow_up"));
        }
        else
        {
            scrolledUpFlag = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// On the first scroll the arrow is removed and PersistManager records it, so later visits
    /// remove the arrow in Start instead.
    /// </summary>
    public void OnScroll()
    {
        if (!scrolledUpFlag)
        {
            scrolledUpFlag = true;
            Destroy(GameUtils.FindChild(gameObject, "arrow_up"));
            PersistManager.ScrolledUpDone();
            scrolledUp = true;
        }
    }

    public void OnDown()
    {

    }

    public void OnUp()
    {

    }

    public void OnClick()
    {

    }

    public void OnRelease()
    {

    }
}
