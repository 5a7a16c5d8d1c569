using System;
using UnityEngine;

// The UI root: one node per DlgCamLayer that dialogs are parented to, and the camera of the 3D view ports
public class DlgRoot : MonoBehaviour
{
    private static DlgRoot msInstance = null;

    private Transform[] mLayerRoots;
    private Camera mCamera3DViewport;
    private Vector3 mCamDefaultPos;
    private Quaternion mCamDefaultRot;
    private float mCamDefaultFov;
    private bool mCamDefaultOrtho;
    private float mCamDefaultOrthoSize;
    private int mCamDefaultMask;

    public static DlgRoot Instance
    {
        get
        {
            if (msInstance == null)
            {
                UIManager man = UIManager.Instance;
                msInstance = man.GetComponent<DlgRoot>();
            }
            return msInstance;
        }
    }

    public Camera Camera3DViewport
    {
        get { return mCamera3DViewport; }
    }

    void Awake()
    {
        msInstance = this;
        Array layers = Enum.GetValues(typeof(DlgCamLayer));
        mLayerRoots = new Transform[layers.Length];
        foreach (DlgCamLayer layer in layers)
        {
            GameObject go = new GameObject(layer.ToString());
            go.transform.SetParent(transform, false);
            mLayerRoots[(int)layer] = go.transform;
        }

        GameObject camObj = new GameObject("Camera3DViewport");
        camObj.transform.SetParent(transform, false);
        mCamera3DViewport = camObj.AddComponent<Camera>();
        mCamDefaultPos = camObj.transform.localPosition;
        mCamDefaultRot = camObj.transform.localRotation;
        mCamDefaultFov = mCamera3DViewport.fieldOfView;
        mCamDefaultOrtho = mCamera3DViewport.orthographic;
        mCamDefaultOrthoSize = mCamera3DViewport.orthographicSize;
        mCamDefaultMask = mCamera3DViewport.cullingMask;
        // The view port camera only runs while a 3D view port is shown.
        camObj.SetActive(false);
    }

    public Transform GetLayerRoot(DlgCamLayer layer)
    {
        return mLayerRoots[(int)layer];
    }

    // Puts the view port camera back as it was created, for the next view port to set up.
    public void Reset3DViewCam()
    {
        if (mCamera3DViewport == null)
        {
            return;
        }
        mCamera3DViewport.transform.localPosition = mCamDefaultPos;
        mCamera3DViewport.transform.localRotation = mCamDefaultRot;
        mCamera3DViewport.fieldOfView = mCamDefaultFov;
        mCamera3DViewport.orthographic = mCamDefaultOrtho;
        mCamera3DViewport.orthographicSize = mCamDefaultOrthoSize;
        mCamera3DViewport.cullingMask = mCamDefaultMask;
    }

    void OnDestroy()
    {
        if (msInstance == this)
        {
            msInstance = null;
        }
    }
}
