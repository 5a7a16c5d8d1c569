/// <summary>
/// Error codes the match platform returns for arena, battlefield and chaos war sign-ups.
/// </summary>
public class ET
{
    public class ERR
    {
        public const int SUCCESS = 0;
        public const int ERR_ARENA_MIN_LEVEL = 301;                 // a member is below the level
        public const int ERR_ARENA_MIN_NUM = 302;                   // too few members
        public const int ERR_ARENA_MEMBER_OFFLINE = 303;
        public const int ERR_ARENA_MEMBER_TOO_HIGH_LEVEL = 304;
        public const int ERR_ARENA_MEMBER_TOO_OLD_OF_ROLE = 305;    // a role made too recently
        public const int ERR_BLOOD_ARENA_MIN_TEAM_NUM = 306;
        public const int ERR_MAX_WAIT = 307;                        // queue is full
    }
}
