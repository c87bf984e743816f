// The garage: browsing, buying cars, upgrading parts, and a run with the upgrades; then the shop's rules.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GarageTests
{
    static GameManager Game { get { return GameManager.Instance; } }

    static int Coins { get { return Game.GetPlayerTotalCoin(); } }

    /// <summary>
    /// Reads the first element of the int array saved under the key; the tests read the selected
    /// car and each part level this way.
    /// </summary>
    static int Saved(string key) { return PlayerPrefsX.GetIntArray(key)[0]; }

    [Fact]
    public void BrowsingSlidesTheRowSavesTheChoiceAndShowsPricesLevelsAndParts()
    {
        Play.Boot();
        Transform row = Game.CarShow.transform.FindChild("Car");
        BoxCollider[] turners = Game.CarShow.GetComponent<CarShow>().CarRotateColliders;
        // Play opens the shop and Next moves to car 1; the one-second wait lets the row finish its
        // slide before anything is measured.
        string shop = Play.Do("tap Button_Play", "tap Button_Next", "wait 1", "screen");
        // Car 1 puts the row at -3 on x, and car 0, further down, puts it back at 0.
        Assert.Equal(-3f, row.localPosition.x, 3);
        Assert.Equal(1, Saved("CarSelectedID"));
        // Only the collider of the car on show is enabled, so only that car can be turned by
        // touch.
        Assert.Equal(new[] { false, true, false, false }, System.Array.ConvertAll(turners, c => c.enabled));
        // Car 1: tank owned at level 1 (next level costs price[1]), gun not bought (price[0]).
        Assert.Contains("label Label_Coin: $:1000", shop);
        Assert.Contains("label Label_TankPrice: $300", shop);
        // Level 1 of three shows as 0.33; the upgrade test below sees 0.67 at level 2 and 1 at
        // level 3.
        Assert.Contains("slider Slider_Tank: 0.33", shop);
        Assert.Contains("label Label_GunPrice: $250", shop);
        // The newline makes the match exact, since "0.33" also begins with "0".
        Assert.Contains("slider Slider_Gun: 0\n", shop);

        Play.Do("tap Button_Prev", "wait 0.4");
        // Halfway into the one-second slide the row lies between -3 and 0, so it moves over time
        // rather than jumping.
        Assert.InRange(row.localPosition.x, -2.9f, -0.1f);
        Play.Do("wait 0.6");
        Assert.Equal(0f, row.localPosition.x, 3);
        Assert.Equal(0, Saved("CarSelectedID"));
        Assert.True(turners[0].enabled && !turners[1].enabled);
        Transform gunParent = Game.CarShow.GetComponent<CarShow>().CarProps[0].GunParent;
        Assert.Equal(0, gunParent.childCount);
        // On car 0 the tap adds a gun model to the show car; unlike the gun mounted in a run, it
        // carries no Gun component.
        Play.Do("tap Button_Gun");
        Assert.Equal(1, gunParent.childCount);
        Assert.Null(gunParent.GetChild(0).GetComponent<Gun>());
    }

    [Fact]
    public void BuyingACarTakesItsPriceAndTooFewCoinsHideTheBuyButton()
    {
        Play.Boot();
        // Car 1 is not owned, so its price shows with Buy and Locked buttons; 1000 coins cover the
        // 800, so no warning shows.
        string locked = Play.Do("tap Button_Play", "tap Button_Next", "screen");
        Assert.Contains("label Label_CarPrice: $800", locked);
        Assert.Contains("button Button_Buy", locked);
        Assert.Contains("button Button_Locked", locked);
        Assert.DoesNotContain("NotEnoughMoney", locked);

        string bought = Play.Do("tap Button_Buy", "screen");
        // 1000 − 800 leaves 200, and the owned car gets a Start button in place of Buy and Locked.
        Assert.Equal(200, Coins);
        Assert.Contains("label Label_Coin: $:200", bought);
        Assert.Contains("button Button_Start", bought);
        Assert.DoesNotContain("Button_Buy", bought);
        Assert.DoesNotContain("Button_Locked", bought);

        // Car 2 costs 2500, more than the 200 left, so the warning takes the place of the Buy
        // button and nothing is charged.
        string poor = Play.Do("tap Button_Next", "screen");
        Assert.Contains("label Label_CarPrice: $2500", poor);
        Assert.Contains("label Label_NotEnoughMoney", poor);
        Assert.DoesNotContain("Button_Buy", poor);
        Assert.Equal(200, Coins);
    }

    [Fact]
    public void UpgradingAPartTakesCoinsUpToMaxWarnsWhenShortAndNeedsAnOwnedCar()
    {
        Play.Boot();
        // Car 1 is not owned, so tapping Gun on it charges nothing and saves no level.
        string refused = Play.Do("tap Button_Play", "tap Button_Next", "tap Button_Gun", "screen");
        Assert.Equal(1000, Coins);
        Assert.Contains("label Label_GunPrice: $250", refused);
        Assert.False(PlayerPrefs.HasKey("Prop_Gun1"));

        // Back on owned car 0, the tank goes from level 1 to 2 for 250: 1000 − 250 = 750, and the
        // next level is priced 500.
        string up = Play.Do("tap Button_Prev", "tap Button_Tank", "screen");
        Assert.Equal(750, Coins);
        Assert.Equal(2, Saved("Prop_Tank0"));
        Assert.Contains("label Label_Coin: $:750", up);
        Assert.Contains("label Label_TankPrice: $500", up);
        Assert.Contains("slider Slider_Tank: 0.67", up);
        // Another 500 takes the tank to its third and last level: 750 − 500 = 250, and the price
        // reads MAX.
        string max = Play.Do("tap Button_Tank", "screen");
        Assert.Equal(250, Coins);
        Assert.Contains("label Label_TankPrice: MAX", max);
        Assert.Contains("slider Slider_Tank: 1", max);

        // The first gun level costs 200 here (250 − 200 = 50); the next costs more than 50, so the
        // second tap only warns and keeps level 1.
        Play.Do("tap Button_Gun");
        Assert.Equal(50, Coins);
        string warned = Play.Do("tap Button_Gun", "screen");
        Assert.Equal(50, Coins);
        Assert.Equal(1, Saved("Prop_Gun0"));
        Assert.Contains("label Label_NotEnoughMoney", warned);
        // The warning is still up 0.7 s after the tap and gone by 1 s.
        Assert.Contains("label Label_NotEnoughMoney", Play.Do("wait 0.7", "screen"));
        Assert.DoesNotContain("NotEnoughMoney", Play.Do("wait 0.3", "screen"));
    }

    [Fact]
    public void ARunStartsWithTheUpgradesBought()
    {
        Play.Boot();
        // 5000 coins pay for one level of each of the five parts on car 0 before the run starts.
        Game.SetPlayerTotalCoin(5000);
        Play.Do("tap Button_Play", "tap Button_Tank", "tap Button_Engine", "tap Button_Wheel", "tap Button_Gun",
                "tap Button_Thruster", "tap Button_Start");
        CarManager car = Play.Car;
        Assert.Equal(4, car.MaxHP);
        // Expected torque is 1500 × 1.1 × 1.1 = 1815, compared to two decimals.
        Assert.Equal(1500f * 1.1f * 1.1f, car.MaxTorque, 2);
        Assert.Equal(10, car.BulletCount);
        Assert.Equal(1, car.Gun_Parent.childCount);
        // In a run the mounted gun carries a Gun component, unlike the showroom model.
        Assert.NotNull(car.Gun_Parent.GetChild(0).GetComponent<Gun>());
        Assert.Equal(4f, car.MaxNitrogenValue);
        Assert.NotNull(car.NitrogenManager);
        // The thruster's nitrogen part is placed under the car's Tuijin_Parent.
        Assert.Equal(car.Tuijin_Parent, car.NitrogenManager.transform.parent);
        Assert.Contains("label Label_Bullet: 10", Play.Do("screen"));
    }

    [Fact]
    public void GetPropMapsLevelsToEntriesAndNamesPrefabs()
    {
        Play.Boot();
        // With car 1 selected, GetProp reads the keys that end in 1.
        PlayerPrefsX.SetIntArray("CarSelectedID", new[] { 1 });
        // With no gun level saved for car 1, there is no gun entry.
        Assert.Null(Game.GetProp(PropType.枪));
        PlayerPrefsX.SetIntArray("Prop_Gun1", new[] { 2 });
        PropInit gun = Game.GetProp(PropType.枪);
        Assert.Equal("Props/Car1_Gun_2", gun.PrefabName);
        Assert.Equal(20, gun.Time);
        PlayerPrefsX.SetIntArray("Prop_Tank1", new[] { 0 });
        // Level 0 and level 1 give the same tank value, 3.
        Assert.Equal(3, Game.GetProp(PropType.油箱).Time);
        PlayerPrefsX.SetIntArray("Prop_Tank1", new[] { 1 });
        Assert.Equal(3, Game.GetProp(PropType.油箱).Time);
        PlayerPrefsX.SetIntArray("Prop_Engine1", new[] { 3 });
        Assert.Equal(30, Game.GetProp(PropType.引擎).Time);
        PlayerPrefsX.SetIntArray("Prop_Wheel1", new[] { 3 });
        // Prefab names carry the car number and the level: car 1's gun at level 2 is
        // Props/Car1_Gun_2, and its wheels at level 3 are Props/Car1_luntai3.
        Assert.Equal("Props/Car1_luntai3", Game.GetProp(PropType.车轮).PrefabName);
        PlayerPrefsX.SetIntArray("Prop_Thruster1", new[] { 1 });
        PropInit thruster = Game.GetProp(PropType.推进器);
        Assert.Equal("Props/Car1_Tuijin_1", thruster.PrefabName);
        Assert.Equal(4, thruster.Time);
    }

    [Fact]
    public void PropsAndCarPricesAreParsedFromTheXml()
    {
        Play.Boot();
        List<Prop> props = Game.GetPropsConfig("Props2");
        // This order gives the part indices that BuyNormalPropsAction takes in the last test: 2 is
        // the thruster, 3 the engine, 4 the gun.
        Assert.Equal(new[] { "Tank", "Wheels", "Thruster", "Engine", "Gun" }, props.ConvertAll(p => p.Name));
        Assert.Equal(new[] { 300, 550, 1000 }, props[4].Price);
        // Each list comes from an attribute split on '|', with one entry per level.
        Assert.Equal(new[] { 4, 6, 8 }, props[2].Time);
        Assert.Equal(new[] { 10, 20, 30 }, props[3].DefaultValue);
        Assert.Equal(new List<int> { 0, 800, 2500, 5000 }, Game.GetCarPrice("CarPrice"));

        // The level decides how many entries are read; extra ones are left.
        Engine.AddResource("XML/Short", new TextAsset("<P><Prop name='X' level='2' time='1|2|3' default='4|5|6' price='7|8|9'/></P>"));
        Prop x = Game.GetPropsConfig("Short")[0];
        Assert.Equal(new[] { 1, 2 }, x.Time);
        Assert.Equal(new[] { 7, 8 }, x.Price);
        Engine.AddResource("XML/Cars", new TextAsset("<C><Car price='0|1|2|3|4'/><Car price='5|6|7|8'/></C>"));
        // The prices of all Car elements join into one list, and each element gives at most its
        // first four: the 4 in the first element is left out.
        Assert.Equal(new List<int> { 0, 1, 2, 3, 5, 6, 7, 8 }, Game.GetCarPrice("Cars"));
    }

    [Fact]
    public void BuyingAPartFromNoLevelAtTheCapAndShortOfCoins()
    {
        Play.Boot();
        Play.Do("tap Button_Play");
        ShopManager shop = Play.Find<ShopManager>("Shop_Group");
        // The thruster, starting with no level, is bought at level 1 for 150: 1000 − 150 = 850.
        shop.BuyNormalPropsAction(2);
        Assert.Equal(1, Saved("Prop_Thruster0"));
        Assert.Equal(850, Coins);

        // The engine is already at level 3, the top level here, so the buy neither changes the
        // level nor charges.
        PlayerPrefsX.SetIntArray("Prop_Engine0", new[] { 3 });
        shop.BuyNormalPropsAction(3);
        Assert.Equal(3, Saved("Prop_Engine0"));
        Assert.Equal(850, Coins);

        // A part configured with two levels is full at two.
        Game.GamePropConfig[3].Level = 2;
        Game.GamePropConfig[3].Price = new[] { 150, 350 };
        PlayerPrefsX.SetIntArray("Prop_Engine0", new[] { 1 });
        // From level 1 the engine costs Price[1] = 350: 850 − 350 = 500, and level 2, the cap,
        // shows MAX.
        shop.BuyNormalPropsAction(3);
        Assert.Equal(500, Coins);
        Assert.Contains("label Label_EnginePrice: MAX", Play.Do("screen"));
        // At the cap a further buy neither raises the level nor takes coins.
        shop.BuyNormalPropsAction(3);
        Assert.Equal(2, Saved("Prop_Engine0"));
        Assert.Equal(500, Coins);

        // 100 coins fall short of the gun's first level, so no level key is written and the
        // warning shows.
        Game.SetPlayerTotalCoin(100);
        shop.BuyNormalPropsAction(4);
        Assert.False(PlayerPrefs.HasKey("Prop_Gun0"));
        Assert.Equal(100, Coins);
        Assert.Contains("label Label_NotEnoughMoney", Play.Do("screen"));
    }
}
