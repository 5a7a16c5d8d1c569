public enum ActivityAwardPushAwardIndex
{
}
