/*
 * Parses received flowers: base fields, the total count, the received count, then the sender's
 * name, read with the encoding name "Unicode".
 */
using GNET.Common;

public class UEGSS2CReceiveFlowers : UEGSCmd
{
	public int total_flowers;
	public int recv_flowers;
	public string sender_name;

	public UEGSS2CReceiveFlowers()
		: base((int)gss2c.RECEIVE_FLOWERS)
	{
	}

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		total_flowers = os.unmarshal_int();
		recv_flowers = os.unmarshal_int();
		sender_name = os.unmarshal_String("Unicode");
	}
}
