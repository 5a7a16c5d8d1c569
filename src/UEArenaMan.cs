public class UEArenaMan : UETeamPlatformBaseMan
{
}
