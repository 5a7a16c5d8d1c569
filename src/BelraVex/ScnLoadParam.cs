namespace BelraVex
{
    /// <summary>
    /// 加载场景的参数: 场景路径(资源名, 以'&'结尾), 数据集, 是否跳过回收
    /// </summary>
    public class ScnLoadParam
    {
        public ScnLoadParam(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
        public uint DataSet { get; set; }
        public bool SkipGC { get; set; }
    }
}
