/*
 * Checks the state left by the shared "game" fixture: its LicenceAlert text contains
 * LocalLang.NetConst.JUZI_TY, DataFactory.MyUserId is "10001", and House.i exists with
 * Global.i.isEnterGame set.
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
}
