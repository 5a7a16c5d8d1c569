// The stages a dialog belongs to; UIManager closes a stage's dialogs when the client leaves it
public class UIStage
{
    public enum UIStageType
    {
        Login,      // login, server and role select
        System,     // message boxes, loading, tips: kept across stages
        Game,       // in the game world
    }
}
