// Stand-in for the community SDK's GLink: the in-game community home can't be shown here.
using UnityEngine;

public class GLink
{
    static GLink msInstance = new GLink();

    public static GLink sharedInstance()
    {
        return msInstance;
    }

    // Opens the community home; the stand-in has none, so it only logs the request.
    public void executeHome()
    {
        Debug.Log("GLink: community home requested");
    }
}
