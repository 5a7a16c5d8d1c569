/*
 * Each LateUpdate, falling back to the main camera, optionally turns this object to the camera's
 * rotation and scales it with its depth in front of the camera.
 */
using UnityEngine;

public class UI3DController : MonoBehaviour
{
	private const float SCALE_RATIO=0.003f;

	public Camera _targetCamera;
	public bool _faceToCamera=true;
	public bool _keepScale=true;
	public float _scale=1;

	public void LateUpdate()
	{
		if(_targetCamera==null)
		{
			_targetCamera=Camera.main;
		}

		if(_targetCamera==null)
		{
			return;
		}

		if(_faceToCamera)
		{
			transform.rotation=_targetCamera.transform.rotation;
		}

		if(_keepScale)
		{
			// The camera's distance to this plane is depth along its view direction, not
			// straight-line distance; doubling that depth doubles the scale.
			Plane plane=new Plane(-_targetCamera.transform.forward,transform.position);
			float scale=plane.GetDistanceToPoint(_targetCamera.transform.position);
			transform.localScale=Vector3.one*scale*_scale*SCALE_RATIO;
		}
	}
}
