public enum USER_PROP_KEY
{
}
