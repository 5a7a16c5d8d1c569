/// <summary>
/// What an award cell shows: a currency, an item (by its template id) or points.
/// </summary>
public enum AwardType
{
    None = 0,
    Money = 1,
    BindCash = 2,
    Cash = 3,
    Item = 4,
    Exp = 5,
    AchievementPoint = 6,
    Vitality = 7,
}
