public class DlgTextureEraser : DlgChild
{
    public enum EraserEvent
    {
    }
}
