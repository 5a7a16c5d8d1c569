namespace BelraVex
{
    /// <summary>
    /// A loaded asset of the resource managers, with its users' reference count and how long it
    /// stays loaded.
    /// </summary>
    public class UEAsset
    {
        public UEAsset(string name)
        {
            AssetName = name;
            Reference = 0;
            StayType = ASSET_STAY_TYPE.USE_LIFE;
        }

        public string AssetName { get; private set; }
        public object Asset { get; set; }
        public int Reference { get; set; }
        public ASSET_STAY_TYPE StayType { get; set; }
    }
}
