/*
 * Holds random-roll tables for seven equipment attributes and fills them from a binary reader, 276
 * bytes in all. For each attribute, load_data reads its whole Int32 point array and then its
 * Single probability array, one attribute after another in declaration order.
 */
using System.IO;


public class EQUIPMENT_PROPERTY_RANDOM_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Every _point array is one entry longer than its _range_prob partner: six against five for
	/// hp, mp, dmg_max, dmg_var and def, and four against three for hit and jouk.
	/// </summary>
	public int[]	hp_point	= new int[6];
	public float[]	hp_range_prob	= new float[5];
	public int[]	mp_point	= new int[6];
	public float[]	mp_range_prob	= new float[5];
	public int[]	dmg_max_point	= new int[6];
	public float[]	dmg_max_range_prob	= new float[5];
	public int[]	dmg_var_point	= new int[6];
	public float[]	dmg_var_range_prob	= new float[5];
	public int[]	def_point	= new int[6];
	public float[]	def_range_prob	= new float[5];
	public int[]	hit_point	= new int[4];
	public float[]	hit_range_prob	= new float[3];
	public int[]	jouk_point	= new int[4];
	public float[]	jouk_range_prob	= new float[3];
	
	public EQUIPMENT_PROPERTY_RANDOM_CONFIG()
	{
	}
	/// <summary>
	/// Loop bounds come from the array lengths, so resizing any pair changes the stream size. For
	/// example, hp takes 6×4 + 5×4 = 44 bytes.
	/// </summary>
	public override void load_data(System.IO.BinaryReader br)
	{
		for(int i = 0; i < hp_point.Length; i++)
		{
			hp_point[i]		=	br.ReadInt32();
		}
		for(int i = 0; i < hp_range_prob.Length; i++)
		{
			hp_range_prob[i]		=	br.ReadSingle();
		}
		for(int i = 0; i < mp_point.Length; i++)
		{
			mp_point[i]		=	br.ReadInt32();
		}
		for(int i = 0; i < mp_range_prob.Length; i++)
		{
			mp_range_prob[i]		=	br.ReadSingle();
		}
		for(int i = 0; i < dmg_max_point.Length; i++)
		{
			dmg_max_point[i]		=	br.ReadInt32();
		}
		for(int i = 0; i < dmg_max_range_prob.Length; i++)
		{
			dmg_max_range_prob[i]		=	br.ReadSingle();
		}
		for(int i = 0; i < dmg_var_point.Length; i++)
		{
			dmg_var_point[i]		=	br.ReadInt32();
		}
		for(int i = 0; i < dmg_var_range_prob.Length; i++)
		{
			dmg_var_range_prob[i]		=	br.ReadSingle();
		}
		for(int i = 0; i < def_point.Length; i++)
		{
			def_point[i]		=	br.ReadInt32();
		}
		for(int i = 0; i < def_range_prob.Length; i++)
		{
			def_range_prob[i]		=	br.ReadSingle();
		}
		for(int i = 0; i < hit_point.Length; i++)
		{
			hit_point[i]		=	br.ReadInt32();
		}
		for(int i = 0; i < hit_range_prob.Length; i++)
		{
			hit_range_prob[i]		=	br.ReadSingle();
		}
		for(int i = 0; i < jouk_point.Length; i++)
		{
			jouk_point[i]		=	br.ReadInt32();
		}
		for(int i = 0; i < jouk_range_prob.Length; i++)
		{
			jouk_range_prob[i]		=	br.ReadSingle();
		}
	}
}
