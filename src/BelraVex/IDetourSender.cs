/*
 * Marks an object whose ClientDetour flag can be read and set.
 */
namespace BelraVex
{
    /// <summary>
    /// 能绕开障碍移动的对象(寻路时由客户端绕行)
    /// </summary>
    public interface IDetourSender
    {
        bool ClientDetour { get; set; }
    }
}
