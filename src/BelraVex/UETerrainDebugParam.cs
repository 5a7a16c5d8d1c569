/*
 * Plain mutable settings holder with no behavior; Width starts at 0.02 and Color at green.
 */
using UnityEngine;

namespace BelraVex
{
	public class UETerrainDebugParam
	{
		public float Size;
		public float Width = 0.02f;
		public Color Color = Color.green;
		public string ShaderName;
		public Vector3 _DebugOldPos;
	}
}
