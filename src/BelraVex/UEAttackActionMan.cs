/*
 * Owns the active attack actions, keyed by each action's hash code; AddAttackAction returns the
 * action, and RemoveAttackAction takes that hash code back as its handle. Update drives every
 * action once per call and drops those whose LifeOver is set, while Release stops all of them.
 * PreLoad only warms the effect cache for a parameter set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 攻击动作管理; 攻击动作用它的HashCode作为句柄
    /// </summary>
    public class UEAttackActionMan
    {
        public void PreLoad(UEAttackActionParam param)
        {
            if (param == null || BelraVexRoot.EffectMan == null)
            {
                return;
            }
            BelraVexRoot.EffectMan.PreCacheEffect(param.AttName, param.Priority, param.StayType);
        }

        public UEAttackAction AddAttackAction(UEAttackActionParam param)
        {
            UEAttackAction action = new UEAttackAction(param);
            // Started before it is stored, so the effect already exists when the caller gets the
            // action.
            action.Start();
            // Dictionary.Add throws if another stored action has the same hash code.
            mActions.Add(action.GetHashCode(), action);
            return action;
        }

        public void RemoveAttackAction(int guid)
        {
            UEAttackAction action = null;
            // An unknown handle does nothing.
            if (mActions.TryGetValue(guid, out action))
            {
                action.Stop();
                mActions.Remove(guid);
            }
        }

        public void Update()
        {
            if (mActions.Count == 0)
            {
                return;
            }
            // Keys are collected and removed after the loop because a Dictionary can't be modified
            // while it is being enumerated.
            List<int> over = new List<int>();
            foreach (KeyValuePair<int, UEAttackAction> kv in mActions)
            {
                kv.Value.Update();
                if (kv.Value.LifeOver)
                {
                    over.Add(kv.Key);
                }
            }
            for (int i = 0; i < over.Count; ++i)
            {
                mActions.Remove(over[i]);
            }
        }

        public void Release()
        {
            foreach (KeyValuePair<int, UEAttackAction> kv in mActions)
            {
                // Stop destroys each action's effect before the table is emptied.
                kv.Value.Stop();
            }
            mActions.Clear();
        }

        private Dictionary<int, UEAttackAction> mActions = new Dictionary<int, UEAttackAction>();
    }
}
