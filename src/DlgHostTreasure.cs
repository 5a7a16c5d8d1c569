public class DlgHostTreasure : DlgChild
{
}
