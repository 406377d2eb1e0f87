/*
 * Checks the game's start against the shared fixture. The licence alert must show first, then the
 * logged-in user and the entered house. A resource whose priority is above the update level must
 * be downloaded before login once the server's root list points to a new resource list.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests;

[Collection("game")]
public class StartTests
{
    readonly GameFixture game;

    public StartTests(GameFixture game)
    {
        this.game = game;
    }

    [Fact]
    public void LicenceAlertFirstThenTheHouseBehindTheCheck()
    {
        Assert.Contains(LocalLang.NetConst.JUZI_TY, game.LicenceAlert);
        Assert.Equal("10001", DataFactory.MyUserId);
        Assert.True(House.i != null && Global.i.isEnterGame);
    }

    [Fact]
    public void AResourceAboveTheUpdateLevelIsFetchedBeforeTheLogin()
    {
        // The server publishes a new resource list with a picture above the update level: the next start saves it
        // and goes on to the house.
        string root = "down/root_" + game.Server.InnerVersion + ".xml", list = "down/resCfg_2.xml";
        lock (game.Server.World)
        {
            game.Server.Uploads[root] = System.Text.Encoding.UTF8.GetBytes("<root><datas><resCfg name=\"resCfg\" type=\"xml\" ver=\"2\"/></datas></root>");
            game.Server.Uploads[list] = System.Text.Encoding.UTF8.GetBytes("<resCfg><ad><res key=\"ad\" name=\"ad\" type=\"1\" version=\"2\" priority=\""
                + (Constants.necessaryUpdateLevel + 1) + "\" path=\"down/ad.png\"/></ad></resCfg>");
        }
        try
        {
            AccountTests.SwitchTo(AccountTests.AliceMail, AccountTests.AlicePw, "10001");
            // The saved name has the version appended: down/ad.png at version 2 becomes
            // down/ad.png_2.
            Assert.True(System.IO.File.Exists(Native.i.rwPath + "down/ad.png_2"));
        }
        finally
        {
            // Both uploads are removed even on failure, so later tests in the "game" collection
            // start from the usual lists.
            lock (game.Server.World) { game.Server.Uploads.Remove(root); game.Server.Uploads.Remove(list); }
        }
    }
}
