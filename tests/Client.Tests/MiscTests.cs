using UnityEngine;
using Xunit;

// Settings and the rest of the misc part, as a person at the Player meets them.
public class MiscTests : ClientTest
{
    // the back key asks first: Cancel keeps the game, OK ends it with its framework object
    [Fact]
    public void TheBackKeyAsksBeforeTheGameEnds()
    {
        Do("key Escape");
        WaitFor("[DlgQuitGame]");
        Do("click DlgQuitGame/BtnCancel");
        RunFrames(1);
        Assert.DoesNotContain("[DlgQuitGame]", Screen());
        Assert.NotNull(GameObject.Find("MainFramework"));

        Do("key Escape");
        WaitFor("[DlgQuitGame]");
        Do("click DlgQuitGame/BtnOK");
        Assert.Null(GameObject.Find("MainFramework"));
    }
}
