/// <summary>
/// Reasons of item analytics events.
/// </summary>
public enum GROWTHY_ITEM_RSN
{
	G_MISSION_QUEST_REWARD,
	G_UNLOCK_SKILL_TREE,
}
