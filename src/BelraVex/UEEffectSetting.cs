using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Set-up of an effect prefab: its detail parts, hidden at the LESS effect level, and its life
    /// time; at the end of its life the effect's owner is told
    /// (OnDestroyHandler), or, with none, the object destroys itself.
    /// </summary>
    public class UEEffectSetting : MonoBehaviour
    {
        // Parts hidden at the LESS level.
        public GameObject[] _detailObjects;
        public float _lifeTime = 0;         // seconds; 0 lives until removed

        public Action OnDestroyHandler;

        float mLeftTime = 0;

        public void Init(EffectLV lv)
        {
            SetActive(_detailObjects, lv != EffectLV.LESS);
            mLeftTime = _lifeTime;
        }

        static void SetActive(GameObject[] objs, bool active)
        {
            for (int i = 0; objs != null && i < objs.Length; i++)
            {
                if (objs[i] != null)
                {
                    objs[i].SetActive(active);
                }
            }
        }

        void Update()
        {
            if (_lifeTime <= 0 || mLeftTime <= 0)
            {
                return;
            }
            mLeftTime -= Time.deltaTime;
            if (mLeftTime > 0)
            {
                return;
            }
            if (OnDestroyHandler != null)
            {
                OnDestroyHandler();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
