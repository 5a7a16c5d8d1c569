using System.Collections.Generic;
using UnityEngine;
using BelraVex;

// Helpers on world objects and their entities
public class UEObjectUtil
{
    // Plays the action on the actor now, or after the actions already playing when queue is set
    public static void EntityPlayQueueAction(UEEntity entity, UEActionParam param, bool queue = false)
    {
        UEActorEntity actor = entity as UEActorEntity;
        if (actor == null)
        {
            return;
        }
        if (queue)
        {
            actor.QueueAction(param);
        }
        else
        {
            actor.PlayAction(param);
        }
    }

    // Where a skill aims at the object: its body bind point, else its position; INVALID_POS
    // when the object isn't there
    public static Vector3 GetObjPosAsSkillTarget(long id)
    {
        UEObject obj = UEGlobal.GetObject(id, 0, false);
        if (obj == null)
        {
            return UEGlobal.INVALID_POS;
        }
        UEActorEntity entity = obj.GetActiveEntity(false);
        if (entity != null)
        {
            Transform bind = entity.GetModelTransform("HH_shenti");
            if (bind != null)
            {
                Vector3 pos = bind.position;
                pos.y = obj.GetPos().y;
                return pos;
            }
        }
        return obj.GetPos();
    }

    // A player is see-through while one of its buff visuals has the transparent shader
    public static void SetMatEffect(List<byte> buffVisualStates, UEPlayer player)
    {
        if (player == null || player.PlayerEntity == null)
        {
            return;
        }
        bool transparent = false;
        for (int i = 0; i < buffVisualStates.Count; i++)
        {
            UEBuffVisual visual = UEBuffVisualConfig.GetBuffVisualById(buffVisualStates[i]);
            if (visual != null && visual.shaderType == BuffVisualShaderType.TRANSPARENT)
            {
                transparent = true;
                break;
            }
        }
        player.PlayerEntity.Transparent(transparent);
    }

    // Pops the damage over the victim
    public static void ShowDamageInfo(long attacker, long victim, int damage, UENetDef.GP_DAMAGE_FLAG flags)
    {
        UEPlayer player = UEGlobal.GetObj(victim) as UEPlayer;
        if (player != null)
        {
            player.Damaged(attacker, damage, flags);
        }
    }
}
