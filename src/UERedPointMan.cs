public class UERedPointMan
{
}
