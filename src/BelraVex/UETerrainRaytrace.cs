/*
 * Plain mutable data record with no behavior: four Vector3 fields and a float fFraction.
 */
using UnityEngine;

namespace BelraVex
{
	public class UETerrainRaytrace
	{
		public Vector3 vStart;
		public Vector3 vEnd;
		public Vector3 vDelta;
		public Vector3 vNormal;
		public float fFraction;
	}
}
