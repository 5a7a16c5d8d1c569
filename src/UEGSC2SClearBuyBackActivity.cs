/*
 * Declares no Marshal override, so the inherited base Marshal is used as it is.
 */
using GNET;

public class UEGSC2SClearBuyBackActivity : UEGSCmd
{
	
	public UEGSC2SClearBuyBackActivity() : base(160)
	{
    }

}
