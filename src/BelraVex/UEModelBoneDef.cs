/*
 * Holds fixed hang point and hanger names as paired arrays indexed by seat or interaction slot.
 * The entry at an index in a hanger array goes with the same index in its HH array.
 */
namespace BelraVex
{
    /// <summary>
    /// 模型挂点和挂件名: 多人坐骑按座位号, 家具交互按交互序号
    /// </summary>
    public class UEModelBoneDef
    {
        // 头顶名字的挂点
        public const string HH_NAME = "HH_Name";

        // 多人坐骑: 0号座位是骑手自己
        public static readonly string[] MulitiRideHanger = new string[] { "Rider", "Rider1", "Rider2", "Rider3" };
        public static readonly string[] HHMulitiRide = new string[] { "HH_Ride", "HH_Ride1", "HH_Ride2", "HH_Ride3" };

        // 家具交互: 每件家具最多三个交互位置
        public static readonly string[] HomeFurnitureHanger = new string[] { "Interactor0", "Interactor1", "Interactor2" };
        public static readonly string[] HHHomeFurniture = new string[] { "HH_Interact0", "HH_Interact1", "HH_Interact2" };
    }
}
