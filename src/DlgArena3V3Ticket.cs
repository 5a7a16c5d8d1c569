public class DlgArena3V3Ticket : DlgPanel
{
}
