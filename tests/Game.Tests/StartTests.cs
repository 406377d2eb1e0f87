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
        Assert.Contains(MsgManager.GetMsgContent("10154"), game.LicenceAlert);
        Assert.Equal("10001", DataFactory.MyUserId);
        Assert.Contains("House", StandIn.loadedScenes);
    }
}
