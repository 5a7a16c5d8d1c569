/*
 * Carries a skill effect's radius, power and center to the handler stored in the static
 * eventSender; OnEvent does nothing when no handler is set.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEScnSkillAffectedObjParam
    {
        public float effectRadius;
        public float power;
        public Vector3 centerPos;

        public UEScnSkillAffectedObjParam(float _effectRadius, float _power, Vector3 _centerPos)
        {
            effectRadius = _effectRadius;
            power = _power;
            centerPos = _centerPos;
        }
    }

    public class UEScnSkillAffectedObjEventSender
    {
        /// <summary>
        /// Static, so one handler is shared program-wide; assigning it replaces the previous
        /// handler.
        /// </summary>
        public static ScnSkillAffectedEvent eventSender;

        public static void OnEvent(UEScnSkillAffectedObjParam eventParam)
        {
            if (eventSender != null)
                eventSender(eventParam);
        }
    }

}
