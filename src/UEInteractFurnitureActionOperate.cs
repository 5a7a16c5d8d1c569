using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The interactions of a furniture piece (sit, lie ...): one hang point a FURNITURE_CONFIG
/// interaction, with the actions the piece and the player play at its start, loop and end, and
/// the player using it. The action names are the config's operation ids as text, which the action
/// name tables turn into animations.
/// </summary>
public class UEInteractFurnitureActionOperate
{
    public class FURNITTURE_HANG_POINT_INTERACT
    {
        public string beginning_operation;
        public string circular_operation;
        public string ending_operation;
        public string personal_beginning_operation;
        public string personal_circular_operation;
        public string personal_ending_operation;
        public int end_face_to;                 // 0: the player faces the hang point's right side when leaving
        public Transform interactTransform;     // the hang point on the piece's model
        public long isUsingPlayerId;            // 0 when free

        public FURNITTURE_HANG_POINT_INTERACT(FURNITURE_CONFIG.HH_INTERACT conf)
        {
            beginning_operation = conf.beginning_operation.ToString();
            circular_operation = conf.circular_operation.ToString();
            ending_operation = conf.ending_operation.ToString();
            personal_beginning_operation = conf.personal_beginning_operation.ToString();
            personal_circular_operation = conf.personal_circular_operation.ToString();
            personal_ending_operation = conf.personal_ending_operation.ToString();
            end_face_to = conf.end_face_to;
        }

        /// <summary>
        /// The direction the player turns to before sitting down: from its hang node to the hang
        /// point, flat; its own forward when the piece's model isn't there.
        /// </summary>
        public Vector3 GetHangRoteDir(Transform playerHang, Transform player)
        {
            if (interactTransform == null || playerHang == null)
            {
                return player != null ? player.forward : Vector3.forward;
            }
            Vector3 dir = interactTransform.position - playerHang.position;
            dir.y = 0;
            if (dir.sqrMagnitude < 0.0001f)
            {
                dir = interactTransform.forward;
                dir.y = 0;
            }
            return dir.normalized;
        }
    }

    private List<FURNITTURE_HANG_POINT_INTERACT> mHangs = new List<FURNITTURE_HANG_POINT_INTERACT>();

    // Set when the host asked to use the piece, cleared when the interaction starts or is dropped
    public bool isEventActive { get; set; }

    public UEInteractFurnitureActionOperate(FURNITURE_CONFIG conf)
    {
        int num = Mathf.Min(conf.interaction_number, conf.interation_infos.Length);
        for (int i = 0; i < num; i++)
        {
            if (conf.interation_infos[i] != null)
            {
                mHangs.Add(new FURNITTURE_HANG_POINT_INTERACT(conf.interation_infos[i]));
            }
        }
    }

    public FURNITTURE_HANG_POINT_INTERACT GetFurnitureHang(int index)
    {
        if (index < 0 || index >= mHangs.Count)
        {
            return null;
        }
        return mHangs[index];
    }

    // The first hang point nobody uses; -1 when all are taken
    public int GetFreeHang()
    {
        for (int i = 0; i < mHangs.Count; i++)
        {
            if (mHangs[i].isUsingPlayerId == 0)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Finds each hang point on the loaded model (bone names of UEModelBoneDef.HomeFurnitureHanger).
    /// </summary>
    public void BindModel(BelraVex.UEActorEntity entity)
    {
        for (int i = 0; i < mHangs.Count; i++)
        {
            if (i < BelraVex.UEModelBoneDef.HomeFurnitureHanger.Length)
            {
                mHangs[i].interactTransform = entity.GetModelTransform(BelraVex.UEModelBoneDef.HomeFurnitureHanger[i]);
            }
        }
    }
}
