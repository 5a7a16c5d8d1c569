public class DlgGuidNewSkillCtrl : DlgPanel
{
}
