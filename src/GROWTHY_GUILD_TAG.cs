public enum GROWTHY_GUILD_TAG
{
}
