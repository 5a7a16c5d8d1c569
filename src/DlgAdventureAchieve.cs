public class DlgAdventureAchieve : DlgPanel
{
    public class SubCategory
    {
    }
    public enum AchievementCellState
    {
    }
    public class AchievementDetailParam
    {
    }
    public class InnerData
    {
    }
}
