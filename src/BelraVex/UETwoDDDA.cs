/*
 * Plain mutable state holder whose four int arrays are allocated with length two at construction,
 * alongside iMajor and floats e, i, d, c.
 */
namespace BelraVex
{
	public class UETwoDDDA
	{
		public int[] vStart = new int[2];
		public int[] vEnd = new int[2];
		public int[] s = new int[2];
		public int[] aSteps = new int[2];
		public int iMajor;
		public float e;
		public float i;
		public float d;
	    public float c;
	}
}
