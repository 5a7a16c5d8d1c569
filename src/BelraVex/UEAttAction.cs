/*
 * Starts an attack action through the shared attack action manager when the trigger fires. The
 * attack is built from the bar's parameters and the data's attack name. PreLoad passes only the
 * attack name, stay type and priority to the manager, so assets can load ahead of time.
 */
namespace BelraVex
{
    public class UEAttAction : UEActionBase
    {
        public UEAttAction()
            : base(UEActionType.AttackAction)
        {
        }

        internal override bool BeginAction()
        {
            // Unlike several sibling actions, this one stops when CanPlay fails.
            if (!base.BeginAction())
            {
                return false;
            }
            UEActionAttackActionData adata = GetData<UEActionAttackActionData>();
            // Missing data, or effects switched off, is treated as handled: the action disables
            // itself but reports success.
            if (adata == null || !ActionBar.Param.showeffect)
            {
                Enable = false;
                return true;
            }
            long targetid = ActionBar.Param.targetentityid;
            // A target id of 0 means there is no target, so the action disables itself and reports
            // failure.
            if (targetid == 0)
            {
                Enable = false;
                return false;
            }
            UEAttackActionParam param = new UEAttackActionParam();
            param.HideRoleEffect = ActionBar.Param.hideroleeffect;
            param.EffectLv = ActionBar.Param.effectlv;
            param.CastEntityID = Entity.ID;
            param.TargetEntityID = targetid;
            param.AttName =adata.AttackActionName;
            param.TargetPos = ActionBar.Param.targetPos;
            param.BeginTargetPos = ActionBar.BeginTargetPos;
            // Carries both the target position from the bar's start and the data's flag; the
            // manager decides which one to use.
            param.UsingBeginTargetPos = adata.UsingBeginTargetPos;
            param.StayType = Entity.StayType;
            param.hidehiteffect = ActionBar.Param.hidehiteffect;
            // The manager keeps the created attack; nothing here holds on to the returned
            // reference.
            UEAttackAction attackAction = BelraVexRoot.UEAttackActionMan.AddAttackAction(param);
            return true;
        }
        internal override void PreLoad(LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            UEActionAttackActionData adata = GetData<UEActionAttackActionData>();
            if (adata == null)
            {
                return;
            }
            UEAttackActionParam param = new UEAttackActionParam();
            param.AttName = adata.AttackActionName;
            param.StayType = staytype;
            param.Priority = priority;
            BelraVexRoot.UEAttackActionMan.PreLoad(param);
        }
    }
}
