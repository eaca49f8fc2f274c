/*
 * Renders one trophy card from the Trophy table. Awake caches the medal objects and text meshes
 * among its children. Start then calls SetupTrophyInfo, which fills the title, description and
 * reward from the entry for trophyId. It reveals the medal for that level, plus a tick, once
 * PersistManager reports the trophy achieved.
 */
using UnityEngine;

public class TrophyController : MonoBehaviour
{

    /// <summary>
    /// One-based id into the Trophy table, from 1 to 21.
    /// </summary>
    public int trophyId;

    private GameObject bronze;
    private GameObject silver;
    private GameObject gold;

    private tk2dTextMesh title;
    private tk2dTextMesh desc;
    private tk2dTextMesh reward;
    
    private GameObject tick;

    // Use this for initialization
    void Awake()
    {

        bronze = GameUtils.FindChild(gameObject, "bronze");
        silver = GameUtils.FindChild(gameObject, "silver");
        gold = GameUtils.FindChild(gameObject, "gold");

        title = GameUtils.FindChild(gameObject, "title").GetComponent<tk2dTextMesh>();
        desc = GameUtils.FindChild(gameObject, "desc").GetComponent<tk2dTextMesh>();
        reward = GameUtils.FindChild(gameObject, "trophy_reward").GetComponent<tk2dTextMesh>();

        tick = GameUtils.FindChild(gameObject, "trophy_tick");

    }

    void Start()
    {

        SetupTrophyInfo();
    }

    /// <summary>
    /// Everything is hidden first, so calling this again after an achievement refreshes the card
    /// without leftover medals.
    /// </summary>
    public void SetupTrophyInfo()
    {
        bronze.SetActive(false);
        silver.SetActive(false);
        gold.SetActive(false);
        tick.SetActive(false);

        TrophyInfo info = Trophy.GetTrophyInfoById(trophyId);

        title.text = "" + info.title;
        title.Commit();
        desc.text = "" + info.desc;
        desc.Commit();
        reward.text = "" + info.reward;
        reward.Commit();

        bool trophyAchieved = PersistManager.IsTrophyAchieved(trophyId);

        if (info.trophyLevel == 1 && trophyAchieved)
        {
            bronze.SetActive(true);
        }
        else if (info.trophyLevel == 2 && trophyAchieved)
        {
            silver.SetActive(true);
        }
        else if (info.trophyLevel == 3 && trophyAchieved)
        {
            gold.SetActive(true);
        }

        if (trophyAchieved)
        {
            tick.SetActive(true);
        }
    }
}
