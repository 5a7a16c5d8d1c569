/*
 * Stores one row of the animation table and writes it as four fields in a fixed order: clip name,
 * asset name, layer name, loop flag. Load and Save must keep that order in step. Both return false
 * without touching the stream when the file or its reader or writer is missing.
 */
namespace BelraVex
{
    /// <summary>
    /// 模型动画表中的一项: 动画名、动画资源名、所在层和是否循环
    /// </summary>
    public class UEModelAnimationClipData
    {
        [UEDisplayName("动画名")]
        public string AnimDataClipName { get; set; }

        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("动画资源")]
        public string AnimName { get; set; }

        [UEDisplayName("动画层")]
        public string Layer { get; set; }

        [UEDisplayName("循环")]
        public bool IsLoop { get; set; }

        public UEModelAnimationClipData()
        {
            AnimDataClipName = string.Empty;
            AnimName = string.Empty;
            // The layer is kept as a name string and resolved to a layer object only by
            // UEModelAnimationData; new rows default to the Base layer.
            Layer = UEAnimationLayer.Base.Name;
        }

        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }
            AnimDataClipName = EditSLBinary.LoadString(fs);
            AnimName = EditSLBinary.LoadString(fs);
            Layer = EditSLBinary.LoadString(fs);
            IsLoop = EditSLBinary.LoadBool(fs);
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            EditSLBinary.SaveString(fs, AnimDataClipName);
            EditSLBinary.SaveString(fs, AnimName);
            EditSLBinary.SaveString(fs, Layer);
            EditSLBinary.SaveBool(fs, IsLoop);
            return true;
        }

        /// <summary>
        /// Copies field by field; src must not be null.
        /// </summary>
        public void CloneData(UEModelAnimationClipData src)
        {
            AnimDataClipName = src.AnimDataClipName;
            AnimName = src.AnimName;
            Layer = src.Layer;
            IsLoop = src.IsLoop;
        }
    }
}
