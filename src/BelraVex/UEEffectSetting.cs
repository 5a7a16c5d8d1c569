using System;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Set-up of an effect prefab: its parts that show only from a quality level up (the rest hide
    /// at a lower setting), and its life time; at the end of its life the effect's owner is told
    /// (OnDestroyHandler), or, with none, the object destroys itself.
    /// </summary>
    public class UEEffectSetting : MonoBehaviour
    {
        // Parts shown only at LV_MEDIUM and up, and at LV_HIGH.
        public GameObject[] _mediumObjects;
        public GameObject[] _highObjects;
        public float _lifeTime = 0;         // seconds; 0 lives until removed

        public Action OnDestroyHandler;

        float mLeftTime = 0;

        public void Init(EffectLV lv)
        {
            SetActive(_mediumObjects, lv >= EffectLV.LV_MEDIUM);
            SetActive(_highObjects, lv >= EffectLV.LV_HIGH);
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
