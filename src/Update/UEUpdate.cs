namespace Update
{
    // the patch update of the client's assets
    public class UEUpdate
    {
        // the version file in the bundle directory
        public const string VersionName = "version.txt";
    }
}
