public class UEDialogMan
{
}
