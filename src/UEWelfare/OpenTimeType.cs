namespace UEWelfare
{
    /// <summary>
    /// How a welfare activity's open span is given (the template's open_time_type).
    /// </summary>
    public enum OpenTimeType
    {
        Unlimited = 0,
        AbsoluteTime = 1,
        RelativeToServerOpen = 2,
        RelativeToRoleCreate = 3,
        RelativeToServerMerge = 4,
    }
}
