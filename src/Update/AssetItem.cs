namespace Update
{
    // one asset of a version file: its path, the MD5 of its content and its size in bytes
    public class AssetItem
    {
        public string AssetPath;
        public string MD5;
        public int Size;
    }
}
