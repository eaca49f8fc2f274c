/// <summary>
/// Value record for one trophy: id, texts, reward and medal tier.
/// </summary>
public struct TrophyInfo
{
    public int id;
    public string title;
    public string desc;
    public int reward;
    public int trophyLevel;
}
