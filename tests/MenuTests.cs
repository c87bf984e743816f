// The menus around a run: sound, pause, the back key, results, hints, the level-passed screen, the result ad.
using System;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static GameManager Game { get { return GameManager.Instance; } }

    static GameAudioControler Audio { get { return GameManager.Instance.GameAudioManager; } }

    static string Label(string screen, string name)
    {
        foreach (string line in screen.Split('\n'))
            if (line.StartsWith("  label " + name + ": ")) return line.Substring(name.Length + 10);
        return null;
    }

    /// <summary>Waits until the player's car is out, at most the given seconds.</summary>
    static string WaitForCrash(float seconds)
    {
        string output = "";
        // Steps 0.1 s at a time and stops as soon as the car is out, keeping all output so callers
        // can look for the crash's audio lines; the assert fails the test if the car lasts the
        // whole time.
        for (float t = 0; t < seconds && Play.Car.IsAlive(); t += 0.1f) output += Play.Do("wait 0.1");
        Assert.False(Play.Car.IsAlive());
        return output;
    }

    [Fact]
    public void SoundGoesOffAndOnFromTheStartAndPauseScreens()
    {
        Play.Boot();
        // The oil alarm is started in the menu so that the test can show it does not come back
        // when sound is turned on again.
        Audio.StartCoroutine(Audio.PlayAlarmOilSound());
        Play.Do("wait 2.5");
        // A checked box means sound is off: the tap mutes and stops the menu music.
        Assert.Contains("checkbox Checkbox_Sound: checked", Play.Do("tap Checkbox_Sound", "screen"));
        Assert.False(Audio.isSoundOn);
        Assert.False(Audio.BackGroundSource.isPlaying);
        // Turning sound back on restarts the menu music but not the alarm.
        string back = Play.Do("tap Checkbox_Sound");
        Assert.Contains("audio: BackGround plays Music_Menu", back);
        Assert.DoesNotContain("OilAlarm", back);
        Assert.True(Audio.isSoundOn && Audio.BackGroundSource.isPlaying);

        Play.StartRun();
        string pause = Play.Do("tap Button_Pause", "screen");
        // The box is unchecked here because sound was turned on again in the menu.
        Assert.Contains("checkbox Checkbox_Sound: unchecked", pause);
        Play.Do("tap Checkbox_Sound");
        Assert.False(Audio.isSoundOn);
        Assert.False(Audio.BackGroundSource.isPlaying);
        // With sound off, resuming and half a second of driving play nothing.
        Assert.DoesNotContain("audio:", Play.Do("tap Button_Resume", "wait 0.5"));
        Assert.Contains("checkbox Checkbox_Sound: checked", Play.Do("tap Button_Pause", "screen"));
        // Sound turned on from the pause screen starts the game music; the engine sound waits
        // until Resume.
        string on = Play.Do("tap Checkbox_Sound");
        Assert.True(Audio.isSoundOn);
        Assert.Contains("audio: BackGround plays Music_Game", on);
        Assert.DoesNotContain("Engine", on);
        Assert.Contains("audio: Engine plays Engine_0", Play.Do("tap Button_Resume"));
    }

    [Fact]
    public void PauseFreezesTheRunAndResumeRestartAndGarageLeaveIt()
    {
        Play.Boot();
        Play.StartRun();
        CarManager car = Play.Car;
        Assert.Contains("screen: Pause_Group", Play.Do("tap Button_Pause", "screen"));
        // A time scale of 0 freezes the run, so a second's wait leaves the car where it was.
        Assert.Equal(0f, Time.timeScale);
        Vector3 paused = car.transform.position;
        Play.Do("wait 1");
        Assert.Equal(paused, car.transform.position);

        Assert.Contains("screen: Playing_Group", Play.Do("tap Button_Resume", "screen"));
        Assert.Equal(1f, Time.timeScale);
        Play.Do("wait 0.5");
        // After Resume the car covers more than one unit along z in half a second.
        Assert.True(car.transform.position.z > paused.z + 1);

        Assert.Contains("screen: Playing_Group", Play.Do("tap Button_Pause", "tap Button_Restart", "screen"));
        Assert.Equal(1f, Time.timeScale);
        // The test uses == rather than Assert.Null, because a destroyed Unity object equals null
        // only through UnityEngine.Object's operator; Restart has removed the old car.
        Assert.True(car == null);
        // The new car is alive and starts behind the point where the old one was paused.
        Assert.True(Play.Car.IsAlive() && Play.Car.transform.position.z < paused.z);

        // The 3.5 s wait lets the start animation end before pausing; leaving for the garage
        // clears the player and puts time back to 1.
        string garage = Play.Do("wait 3.5", "tap Button_Pause", "tap Button_Garage", "screen");
        Assert.Contains("screen: Shop_Group", garage);
        Assert.Contains("button Button_Start", garage);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Game.Player);
    }

    [Fact]
    public void TheBackKeyLeadsFromEachScreenAndExitQuits()
    {
        Play.Boot();
        // On the start screen the back key opens the exit dialog, and No closes it.
        Assert.Contains("screen: Exit_Group", Play.Do("key escape", "screen"));
        Assert.Contains("screen: Start_Group", Play.Do("tap Button_No", "screen"));
        Assert.Contains("open url: market://details?id=com.example.ZombieRacing.en", Play.Do("tap Button_Rate"));
        Assert.Contains("open url: http://games.example/android?language=en&tag=crosspromo", Play.Do("tap Button_More"));
        // The menu key in the shop goes back to the start screen.
        Assert.Contains("screen: Start_Group", Play.Do("tap Button_Play", "key menu", "screen"));
        Play.StartRun();
        // In a run, back pauses it, and back again leaves for the shop.
        Assert.Contains("screen: Pause_Group", Play.Do("key escape", "screen"));
        Assert.Contains("screen: Shop_Group", Play.Do("key escape", "screen"));
        Play.Do("tap Button_Start", "wait 3.5");
        // With one point of health, one barrier hit ends the run, and the result screen is up 3.6
        // s later.
        Play.Car.m_CurrentHP = 1;
        Play.Car.HitBarrier(1);
        Assert.Contains("screen: Complete_Group", Play.Do("wait 3.6", "screen"));
        Assert.Contains("screen: Shop_Group", Play.Do("key escape", "screen"));
        // From the shop, three back presses lead to the start screen, then the exit dialog, then
        // quit.
        Assert.Contains("application quit", Play.Do("key escape", "key escape", "key escape"));
        Assert.True(Engine.QuitRequested);

        Play.Boot();
        // Yes in the exit dialog removes the ads before quitting.
        string yes = Play.Do("key escape", "tap Button_Yes");
        Assert.Contains("ad: DestroyAllADs", yes);
        Assert.Contains("application quit", yes);
    }

    [Fact]
    public void ARunEndsAtTheWallOrWithNoHealthAndShowsTheResult()
    {
        Play.Boot();
        Play.StartRun();
        // The car drives until it ends at the wall, at most 30 s; HitHall is the sound of that
        // crash.
        string run = WaitForCrash(30);
        Assert.Contains("audio: HitHall plays HitHall", run);
        int dist = (int)Play.Car.TotalDistance;
        Assert.True(dist > 100);
        string result = Play.Do("wait 2", "screen");
        // The wall's shake is over and leaves the camera level on the road's centre line.
        Assert.InRange(Camera.main.transform.up.y, 0.9999f, 1f);
        Assert.InRange(Camera.main.transform.position.x, -0.01f, 0.01f);
        Assert.Contains("screen: Complete_Group", result);
        Assert.Equal(dist + "M", Label(result, "Label_Score"));
        Assert.Equal(dist + "M", Label(result, "Label_BestRecord"));
        // Distance coins are the distance × 0.4 rounded down: 250 m gives 100.
        int coins = (int)Math.Floor(dist * 0.4);
        Assert.Equal(coins.ToString(), Label(result, "Label_Distance"));
        // The total adds the zombie figure on the screen, and the player's coins become 1000 plus
        // that total.
        int total = coins + int.Parse(Label(result, "Label_ZombieHit"));
        Assert.Equal(total.ToString(), Label(result, "Label_Total"));
        Assert.Equal(1000 + total, Game.GetPlayerTotalCoin());

        // The next run hits a barrier on its last point of health.
        Play.Do("wait 0.5", "tap Button_Restart", "wait 3.5");
        CarManager car = Play.Car;
        car.m_CurrentHP = 1;
        // With one point of health left, a barrier placed 25 units ahead and turned 90° about x
        // ends the run after a shorter distance.
        GameObject barrier = (GameObject)UnityEngine.Object.Instantiate(Game.Pre_Barrier_Car);
        barrier.transform.position = car.transform.position + new Vector3(0, 0, 25);
        barrier.transform.rotation = Quaternion.Euler(90, 0, 0);
        Assert.Contains("audio: HitBarrier plays Hit_Barrier_Car", WaitForCrash(5));
        int dist2 = (int)car.TotalDistance;
        Assert.True(dist2 < dist);
        string second = Play.Do("wait 3.6", "screen");
        Assert.Equal(dist2 + "M", Label(second, "Label_Score"));
        // The best record keeps the longer first distance.
        Assert.Equal(dist + "M", Label(second, "Label_BestRecord"));
        // The coins from both runs add up.
        Assert.Equal(1000 + total + int.Parse(Label(second, "Label_Total")), Game.GetPlayerTotalCoin());
    }

    [Fact]
    public void TheBoostHintShowsUntilItHasBeenSeenFourTimes()
    {
        Play.Boot();
        // A saved count of three views leaves one more showing of the boost hint.
        PlayerPrefsX.SetIntArray("Guide_Boost22", new[] { 3 });
        // Shown once the start animation (3 s) is over.
        Assert.DoesNotContain("sign Sign_Boost", Play.Do("tap Button_Play", "tap Button_Thruster", "tap Button_Start", "wait 2.7", "screen"));
        Assert.Contains("sign Sign_Boost", Play.Do("wait 0.5", "screen"));
        string boosted = Play.Do("tap Button_Boost", "screen");
        Assert.DoesNotContain("sign Sign_Boost", boosted);
        Assert.Contains("sign Sign_Nitrogen", boosted);
        // Tapping Boost hides the hint, shows the nitrogen sign and brings the saved count to
        // four.
        Assert.Equal(4, PlayerPrefsX.GetIntArray("Guide_Boost22")[0]);

        // The next launch keeps the saved count: the hint is no longer needed.
        Application.LoadLevel(0);
        Play.Do("wait 1");
        Play.StartRun();
        // The thruster bought before the reload is still fitted, giving a nitrogen capacity of 4.
        Assert.Equal(4f, Play.Car.MaxNitrogenValue);
        Assert.DoesNotContain("sign Sign_Boost", Play.Do("screen"));
    }

    [Fact]
    public void TheLevelPassedScreenShowsItsFigures()
    {
        Play.Boot();
        // The figures appear as they are passed in, and this screen takes the place of the start
        // screen.
        Game.ShowPassedLevel(1234, 12, 505);
        string screen = Play.Do("screen");
        Assert.Contains("screen: PassLevel_Group", screen);
        Assert.DoesNotContain("screen: Start_Group", screen);
        Assert.Equal("1234", Label(screen, "Label_Distance"));
        Assert.Equal("12", Label(screen, "Label_ZombieHit"));
        Assert.Equal("505", Label(screen, "Label_Total"));
    }

    [Fact]
    public void EveryTwentiethResultShowsTheStartGameAdAndTheCountWraps()
    {
        Play.Boot();
        for (int i = 1; i <= 21; i++)
        {
            // Each result waits 0.6 s for its ads. The first shows 1234 × 0.4 = 493.6, rounded
            // down to 493, plus 12 zombies, for a total of 505.
            Game.StartCoroutine(Game.ShowGameResult(1234, 12, 0, 0));
            string output = Play.Do("wait 0.6");
            if (i == 1) Assert.Contains("label Label_Distance: 493\n  label Label_ZombieHit: 12\n  label Label_Total: 505", Play.Do("screen"));
            // The twentieth result shows the start-game ad in place of the gift ad; the count then
            // wraps, so the 21st reads 1.
            Assert.Equal(i == 20, output.Contains("ad: ShowGameStartADs"));
            Assert.Equal(i == 20 ? 0 : 1, CountOf(output, "ad: ShowProbabilityFullScreenAdCs gamegift"));
            Assert.Equal(i > 20 ? 1 : i, Game.GetGameResultCount());
        }
    }

    /// <summary>
    /// Splitting on the part gives one piece more than the part occurs: "aXbX" split on "X" gives
    /// three pieces, so the count is 2.
    /// </summary>
    static int CountOf(string text, string part) { return text.Split(part).Length - 1; }

    [Fact]
    public void HintsAreNeededUntilTwoViewsAndFourForBoost()
    {
        Play.Boot();
        // Boost needs four views and the other hints two; a hint with no saved count, as TurnLeft
        // here, is still needed.
        PlayerPrefsX.SetIntArray("Guide_Boost22", new[] { 3 });
        PlayerPrefsX.SetIntArray("Guide_HP22", new[] { 1 });
        PlayerPrefsX.SetIntArray("Guide_Wave22", new[] { 2 });
        PlayerPrefsX.SetIntArray("Guide_Nitrogen22", new[] { 4 });
        NewPlayerGuide guide = Make();
        Assert.True(guide.DicIsNeedGuide[NewerGuides.Guide_Boost]);
        Assert.True(guide.DicIsNeedGuide[NewerGuides.Guide_HP]);
        Assert.True(guide.DicIsNeedGuide[NewerGuides.Guide_TurnLeft]);
        Assert.False(guide.DicIsNeedGuide[NewerGuides.Guide_Wave]);
        Assert.False(guide.DicIsNeedGuide[NewerGuides.Guide_Nitrogen]);

        // These two calls leave the HP count at 2.
        guide.ShowNewerGuide(NewerGuides.Guide_HP, true, 0);
        guide.ShowNewerGuide(NewerGuides.Guide_HP, false, 0);
        Assert.Equal(2, PlayerPrefsX.GetIntArray("Guide_HP22")[0]);
        PlayerPrefsX.SetIntArray("Guide_Boost22", new[] { 4 });
        // A new guide reads the counts again, so HP at 2 and boost at 4 are no longer needed.
        guide = Make();
        Assert.False(guide.DicIsNeedGuide[NewerGuides.Guide_HP]);
        Assert.False(guide.DicIsNeedGuide[NewerGuides.Guide_Boost]);
    }

    static NewPlayerGuide Make()
    {
        // The object at index 10 of GUIObjects carries the NewPlayerGuide; each call makes a new
        // instance, which reads the saved counts afresh.
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Game.GameGUIManager.GUIObjects[10]);
        return go.GetComponent<NewPlayerGuide>();
    }
}
