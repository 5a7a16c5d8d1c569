/// <summary>
/// Award index of a push condition: which awards of an activity the push is about.
/// </summary>
public enum ActivityAwardPushAwardIndex
{
    PUSH_AWARD_NOT_CARE = -1,   // any award
    PUSH_AWARD_ALL = 0,         // all awards
}
