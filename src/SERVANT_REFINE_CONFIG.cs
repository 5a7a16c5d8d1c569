/*
 * Reads four quality factors, then ten (factor_sum, weight) float pairs, 96 bytes of IEEE 754
 * singles in all. Each cfgs slot is reset to a zeroed struct before its two fields are written in
 * place.
 */
using System.IO;
public class SERVANT_REFINE_CONFIG : DATA_CONFIG 
{
	public struct quality_gen_cfg
	{
		public float					factor_sum;
		public float					weight;
	}

	public float[] 							quality_factor = new float[4];
	public quality_gen_cfg[]				cfgs = new quality_gen_cfg[10];

	public override void load_data(BinaryReader br)
	{
        for (int i = 0; i < quality_factor.Length; ++i)
        {
            quality_factor[i] = br.ReadSingle();
        }
        for (int i = 0; i < cfgs.Length; ++i)
        {
        	cfgs[i] = new quality_gen_cfg();
            cfgs[i].factor_sum = br.ReadSingle();
            cfgs[i].weight = br.ReadSingle();
        }
	}

};
