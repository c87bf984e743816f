/*
 * Checks that a fresh engine first shows the loading screen at 0%, and that booting then reaches
 * the start screen with 1000 coins, which the shop also shows.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LoadingGivesWayToTheStartScreenWithTheDefaultCoins()
    {
        Engine.Reset();
        string loading = Play.Do("screen");
        Assert.Contains("label Label_Load: 0%", loading);
        Assert.Contains("slider Slider_Load: 0", loading);
        string output = Play.Boot();
        Assert.Contains("screen: Start_Group", Play.Do("screen"));
        Assert.Equal(1000, GlobalVariables.PlayerCoin);
        Assert.Contains("label Label_Coin: $:1000", Play.Do("tap Button_Play", "screen"));
    }
}
