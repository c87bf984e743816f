// The run: driving, the road, turns, boost, hits, the gun and lightning, then the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts with Play.Boot, so no engine, PlayerPrefs or Random state carries over from
/// the test before. Play's assembly attribute runs the tests one after another because they share
/// that one engine.
/// </summary>
public class RunTests
{
    /// <summary>Lets game time pass in frames until done holds (at most the given seconds); returns the output.</summary>
    static string Until(Func<bool> done, float seconds)
    {
        // Each pass lets 0.02 s of game time run, so the limit is seconds * 50 passes. For
        // example, 8 s allows up to 400 waits. The loop stops as soon as done holds, and the
        // printed lines (audio, screens) pile up for the caller.
        string output = "";
        for (int i = 0; i < seconds * 50 && !done(); i++) output += Play.Do("wait 0.02");
        // done is checked once more after the loop. A run that ran out of time fails here with the
        // limit in the message, instead of letting the caller go on with a false state.
        Assert.True(done(), "not within " + seconds + " s");
        return output;
    }

    static T Field<T>(object o, string name)
    {
        // Reads a private instance field by reflection. A wrong name makes GetField return null
        // and the call throw. For a reference-type field this returns the live object, so a list
        // fetched once keeps showing later changes.
        return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    /// <summary>A copy of prefab on a new point ahead of the car (turned by euler), as Road places spawns.</summary>
    static GameObject Place(GameObject prefab, float ahead, float side, Vector3 euler)
    {
        Transform car = Play.Car.transform;
        GameObject point = new GameObject("TestPoint");
        // Places the point relative to the car. For example, ahead 8 and side 0 puts it 8 units
        // along the car's forward. euler is set as a world rotation, not one relative to the car.
        point.transform.position = car.position + car.forward * ahead + car.right * side;
        point.transform.rotation = Quaternion.Euler(euler);
        GameObject copy = (GameObject)UnityEngine.Object.Instantiate(prefab);
        // The copy is parented and then zeroed locally, so it sits exactly on the point and takes
        // the point's rotation.
        copy.transform.parent = point.transform;
        copy.transform.localPosition = Vector3.zero;
        copy.transform.localRotation = Quaternion.identity;
        return copy;
    }

    static int Distance()
    {
        // Takes the digits of Label_Distance from the "screen" dump. If the label is missing, the
        // group is empty and int.Parse throws.
        return int.Parse(Regex.Match(Play.Do("screen"), @"label Label_Distance: (\d+)M").Groups[1].Value);
    }

    /// <summary>
    /// Returns RoadManager's own list, not a copy. The road tests hold it across runs and commands
    /// and see tiles added and removed.
    /// </summary>
    static List<GameObject> Laid(RoadManager roads) { return Field<List<GameObject>>(roads, "RoadObjectList"); }

    // ---- the jobs ----

    [Fact]
    public void CarReachesTopSpeedSteersWithinTheLaneAndCountsDistance()
    {
        Play.Boot();
        Play.StartRun();
        CarManager car = Play.Car;
        // Waits up to 8 s to reach top speed. The extra second lets the speed settle, so it can be
        // held to within 2 of TopSpeed.
        Until(() => car.CurrentSpeed >= car.TopSpeed, 8);
        Play.Do("wait 1");
        Assert.InRange(car.CurrentSpeed, car.TopSpeed - 2, car.TopSpeed + 2);
        int before = Distance();
        // Tilt 1 held for a second turns the heading to 320–345, which is 15–40 degrees left of
        // straight. In that same second the distance label must grow by 25–35.
        Play.Do("tilt 1", "wait 1");
        Assert.InRange(car.transform.eulerAngles.y, 320f, 345f);
        // Held at the lane's edge: clamped before each physics step, so at most one step's drift past it.
        Assert.InRange(car.transform.position.x, -2.5f, -2.1f);
        Assert.InRange(Distance(), before + 25, before + 35);
        Play.Do("wait 0.5");
        // After another half second of tilt the car is still held at the lane edge, so the clamp
        // keeps working and does not just delay the drift.
        Assert.InRange(car.transform.position.x, -2.5f, -2.1f);

        // A road heading just under 360 lets the car head just over 0, not snap to the left limit.
        Field<Transform>(car, "m_RoadPointTransform").rotation = Quaternion.Euler(0, 359, 0);
        Play.Do("tilt -0.5", "wait 0.5");
        // With the road at 359, a right tilt gives a heading of 5–20, across the 0/360 wrap.
        Assert.InRange(car.transform.eulerAngles.y, 5f, 20f);
    }

    [Fact]
    public void RoadIsLaidInRoadSettingsOrderWithThreeTilesInUseAndSpawnsPlaced()
    {
        Play.Boot();
        RoadManager roads = Play.Find<RoadManager>("RoadManager");
        List<GameObject> laid = Laid(roads);
        // The start tile is taken before the run, while it is still first in the laid list.
        RoadSetting start = laid[0].GetComponent<RoadSetting>();
        Play.StartRun();
        List<RoadSetting> made = Field<List<RoadSetting>>(roads, "RoadsInstancedList");
        // Stops when a fourth tile comes into use or the car passes z 100, so the exact count of
        // three below is checked, not just reached.
        Until(() => made.Count(r => r.IsUsing) > 3 || Play.Car.transform.position.z > 100, 12);
        Assert.Equal(3, made.Count(r => r.IsUsing));
        Assert.Equal(new[] { "Road_Forward_88", "Road_Forward_88", "Road_Left_88" }, laid.Select(t => t.name));
        // Tiles follow one another every 88 units along z.
        Assert.Equal(new[] { 88f, 176f, 264f }, laid.Select(t => t.transform.position.z));
        Assert.False(start.IsUsing);
        // The start tile, once out of use, is parked at height 2000 instead of being destroyed.
        Assert.Equal(2000f, start.transform.position.y);
        Road tile = laid[1].GetComponent<Road>();
        // Counts zombie points that hold exactly one child, and that child is a zombie. Between 4
        // and 8 of them must be filled.
        Assert.InRange(tile.ZombiePoints.Count(p => p.transform.childCount == 1 && p.GetComponentsInChildren<ZomebieBase>().Length == 1), 4, 8);
        Assert.Equal(3, tile.BarrierPoints.Count(p => p.GetComponentsInChildren<Barrier>().Length == 1));
        Assert.Equal(1, tile.BusPoints.Count(p => p.GetComponentsInChildren<Barrier>().Length == 1));
    }

    [Fact]
    public void SwipeAtAJunctionTurnsTheCarAndRefillsNitrogen()
    {
        Play.Boot();
        // The thruster is bought in the garage so the car has nitrogen to refill.
        Play.StartRun("tap Button_Thruster");
        CarManager car = Play.Car;
        Until(() => car.IsEnterReadyTurn, 15);
        Assert.Equal(AllowTurnDirection.Left, car.GetRoad().CanTurnDirection);
        // Nitrogen is set to 1 so the refill from the turn can be measured. It ends at 1.35–1.45,
        // which is about 0.4 added by one turn.
        car.CurrentNitrogenValue = 1;
        string output = Play.Do("swipe left", "wait 2");
        Assert.Contains("audio: Turn plays Turn", output);
        Assert.Equal(270f, car.transform.eulerAngles.y, 1f);
        Assert.InRange(car.CurrentNitrogenValue, 1.35f, 1.45f);
        float x = car.transform.position.x;
        Play.Do("wait 0.8");
        // A drop of more than 15 in x in 0.8 s shows the car now drives along −x, matching the
        // heading of 270.
        Assert.True(car.transform.position.x < x - 15);
        Assert.Equal(270f, Camera.main.GetComponent<CemaraFollow>().rotateYValue, 1f);
        Assert.Equal(270f, Camera.main.transform.eulerAngles.y, 1f);
        Assert.True(car.IsAlive());
    }

    [Fact]
    public void BoostButtonSpendsNitrogenForSpeedUntilTheTankIsEmpty()
    {
        Play.Boot();
        Play.StartRun("tap Button_Thruster");
        CarManager car = Play.Car;
        GameObject flame = car.NitrogenManager.NitrogenObj1;
        Until(() => car.CurrentSpeed >= car.TopSpeed, 8);
        // Records the actual rigidbody speed at top speed, so the boost can be checked against
        // real motion and not against CurrentSpeed.
        float top = car.rigidbody.velocity.magnitude;
        Assert.False(flame.activeSelf);
        string output = Play.Do("tap Button_Boost", "wait 1");
        Assert.True(car.IsBoost);
        Assert.True(flame.activeSelf);
        Assert.Contains("audio: Nitrogen plays Nitrogen", output);
        Assert.InRange(car.CurrentNitrogenValue, 2.8f, 3.1f);
        Assert.True(car.rigidbody.velocity.magnitude > top + 5);
        // A second tap switches the boost off. The nitrogen then stays exactly the same over half
        // a second.
        Play.Do("tap Button_Boost");
        Assert.False(car.IsBoost);
        float left = car.CurrentNitrogenValue;
        Play.Do("wait 0.5");
        Assert.Equal(left, car.CurrentNitrogenValue);
        // With only 0.5 left, the boost must end on its own within a second. The flame may take up
        // to 2 s more to go out, because it winds down in steps.
        car.CurrentNitrogenValue = 0.5f;
        Play.Do("tap Button_Boost");
        Until(() => !car.IsBoost, 1);
        Assert.True(car.CurrentNitrogenValue <= 0);
        Until(() => !flame.activeSelf, 2);
    }

    [Fact]
    public void BoostIsSilentWithSoundOff()
    {
        Play.Boot();
        // Tapping the sound checkbox on the start screen turns sound off before the run. The boost
        // still works but prints no Nitrogen line.
        Play.Do("tap Checkbox_Sound");
        Play.StartRun("tap Button_Thruster");
        string output = Play.Do("tap Button_Boost", "wait 0.5");
        Assert.True(Play.Car.IsBoost);
        Assert.DoesNotContain("plays Nitrogen", output);
    }

    [Fact]
    public void HittingZombiesEarnsCoinsFillsTheSliderShowsX10AndGivesHpAt20()
    {
        Play.Boot();
        Play.StartRun();
        CarManager car = Play.Car;
        // The zombie is placed 8 ahead of the car, turned 180 to face it.
        GameObject zombie = Place(GameManager.Instance.Pre_BoyZombie, 8, 0, new Vector3(0, 180, 0));
        string output = Until(() => zombie.GetComponent<ZomebieBase>().CurrentState == ZomebieBase.ZombieState.Dead, 3);
        // Stops the car accelerating before the hits that follow are made by direct calls.
        car.IsAccelerate = false;
        Assert.Contains("audio: HitZombie plays HitZombie", output);
        // One hit moves the slider to 0.05, which is 1/20 of the way to the HP reward at 20 hits.
        Assert.Contains("slider Slider_ZombieHit: 0.05", Play.Do("screen"));
        // Unity's == treats a destroyed object as null, so this waits for the dead zombie to be
        // removed.
        Until(() => zombie == null, 1.1f);
        // Eight more calls make nine hits in all, one short of the tenth-hit achievement.
        for (int i = 2; i <= 9; i++) car.HitZombie(2);
        Assert.DoesNotContain("ZombieHit_Achievement", Play.Do("screen"));
        car.HitZombie(2);
        string screen = Play.Do("screen");
        Assert.Contains("screen: ZombieHit_Achievement", screen);
        Assert.Contains("label Label_HitCount: X10", screen);
        // Ten hits put the slider at 0.5, which is 10/20.
        Assert.Contains("slider Slider_ZombieHit: 0.5", screen);
        // Dropping HP from 3 to 1 first makes the +2 HP at the twentieth hit visible.
        car.HitBarrier(2);
        for (int i = 11; i <= 20; i++) car.HitZombie(2);
        // After the twentieth hit the slider goes back to 0. HP is still 1 at that point and
        // becomes 3 only 0.2 s later, so the reward comes after a delay.
        Assert.Contains("slider Slider_ZombieHit: 0\n", Play.Do("wait 1.4", "screen"));
        Assert.Equal(1, car.m_CurrentHP);
        Play.Do("wait 0.2");
        Assert.Equal(3, car.m_CurrentHP);
        car.GameFail(false);
        // After GameFail and 3.6 s the result screen shows 40 on Label_ZombieHit.
        Assert.Contains("label Label_ZombieHit: 40", Play.Do("wait 3.6", "screen"));
    }

    [Fact]
    public void HittingABarrierDamagesTheCarAndACraterErupts()
    {
        Play.Boot();
        Play.StartRun();
        CarManager car = Play.Car;
        // The barrier is 15 ahead and the crater is 70 ahead and 2.3 to the side. Both are turned
        // 90 about x.
        Barrier barrier = Place(GameManager.Instance.Pre_Barrier_Car, 15, 0, new Vector3(90, 0, 0)).GetComponent<Barrier>();
        Crater crater = Place(GameManager.Instance.Pre_Barrier_Crater, 70, 2.3f, new Vector3(90, 0, 0)).GetComponent<Crater>();
        Play.Do("wait 0.1");
        Assert.False(crater.FireBallTransform.gameObject.activeSelf);
        string output = Until(() => barrier.IsHit, 4);
        // One barrier hit costs exactly its DamageValue from full HP.
        Assert.Equal(car.MaxHP - barrier.DamageValue, car.m_CurrentHP);
        Assert.Contains("audio: HitBarrier plays Hit_Barrier_Car", output);
        Assert.False(crater.BombObj.activeSelf);
        // The crater has not erupted at the barrier hit. It erupts later, once the car is 10–40
        // units behind it in z.
        output = Until(() => crater.BombObj.activeSelf, 4);
        Assert.InRange(crater.transform.position.z - car.transform.position.z, 10f, 40f);
        Assert.True(crater.FireBallTransform.gameObject.activeSelf);
        // The fireball is shown back at its local origin.
        Assert.True(crater.FireBallTransform.localPosition.sqrMagnitude <= 0.01f);
        Assert.True(crater.CraterObj.activeSelf);
        Assert.Contains("audio: CraterBomb plays CraterBomb", output);
    }

    [Fact]
    public void GunShootsAZombieAheadAndTheBulletDestroysIt()
    {
        Play.Boot();
        // The gun is bought in the garage, which gives 10 bullets.
        Play.StartRun("tap Button_Gun");
        CarManager car = Play.Car;
        Assert.Equal(10, car.BulletCount);
        GameObject zombie = Place(GameManager.Instance.Pre_BoyZombie, 15, 0, new Vector3(0, 180, 0));
        // Place does not register what it spawns. This puts the zombie first in AllBarrierList
        // before waiting for a shot.
        GameManager.Instance.AllBarrierList.Insert(0, zombie);
        string output = Until(() => car.BulletCount < 10, 0.5f);
        Assert.Contains("audio: Gun plays Gun_Small", output);
        Assert.Contains("label Label_Bullet: 9", Play.Do("screen"));
        Until(() => zombie == null, 1.5f);
        // The zombie is destroyed by a single bullet; the count stays at 9.
        Assert.Equal(9, car.BulletCount);
    }

    [Fact]
    public void LightningStrikesAheadOfTheCarAndFades()
    {
        Play.Boot();
        // The run is started without StartRun's 3.5 s wait, so the first bolt is caught while it
        // is still showing.
        Play.Do("tap Button_Play", "tap Button_Start");
        GameObject bolt = null;
        Until(() => (bolt = GameObject.Find("Thunder(Clone)")) != null, 4);
        Vector3 offset = bolt.transform.position - Play.Car.transform.position;
        Assert.Equal(0f, bolt.transform.position.y);
        Assert.InRange(offset.z, 30f, 80f);
        Assert.InRange(offset.x, -25f, 25f);
        // The bolt still exists at 0.6 s and is gone by 0.8 s.
        Play.Do("wait 0.6");
        Assert.True(bolt != null);
        Play.Do("wait 0.2");
        Assert.True(bolt == null);
    }

    // ---- the rules ----

    [Fact]
    public void SmokeAndFireFollowHpOnBothSidesOfTheMaxHp4Branch()
    {
        Play.Boot();
        Play.StartRun();
        CarManager car = Play.Car;
        GameObject smoke = car.SmokeEffect, fire = car.FireEffect;
        // With MaxHP 3, smoke and fire come on at 1 HP and go off again at 2.
        Assert.Equal(3, car.MaxHP);
        car.HitBarrier(1);
        Assert.False(smoke.activeSelf || fire.activeSelf);
        car.HitBarrier(1);
        Assert.True(smoke.activeSelf && fire.activeSelf);
        car.AddHP(1);
        Assert.False(smoke.activeSelf || fire.activeSelf);
        // Healing is capped at MaxHP: 2 + 5 ends at 3.
        car.AddHP(5);
        Assert.Equal(3, car.m_CurrentHP);

        // With MaxHP 5 the effects stay off at 3 HP and come on at 2. The threshold moves with
        // MaxHP.
        car.MaxHP = car.m_CurrentHP = 5;
        car.HitBarrier(2);
        Assert.False(smoke.activeSelf || fire.activeSelf);
        car.HitBarrier(1);
        Assert.True(smoke.activeSelf && fire.activeSelf);
        car.AddHP(1);
        Assert.False(smoke.activeSelf || fire.activeSelf);
    }

    [Fact]
    public void HitBarrierCountsTenthHitsSparesABoostingCarAndEndsTheRunAtZero()
    {
        Play.Boot();
        Play.StartRun();
        CarManager car = Play.Car;
        // Zero-damage hits still count. The tenth one shows the X10 achievement while HP stays at
        // 3.
        for (int i = 1; i <= 9; i++) car.HitBarrier(0);
        Assert.DoesNotContain("BarrierHit_Achievement", Play.Do("screen"));
        car.HitBarrier(0);
        string screen = Play.Do("screen");
        Assert.Contains("screen: BarrierHit_Achievement", screen);
        Assert.Contains("label Label_HitCount: X10", screen);
        Assert.Equal(3, car.m_CurrentHP);
        car.CurrentNitrogenValue = 1;
        car.IsBoost = true;
        // While boosting with nitrogen, a barrier hit does no damage.
        car.HitBarrier(2);
        Assert.Equal(3, car.m_CurrentHP);
        car.IsBoost = false;
        car.HitBarrier(2);
        Assert.True(car.IsAlive());
        // 3 − 2 − 1 reaches 0 and ends the run. AddHP after that leaves HP at 0.
        car.HitBarrier(1);
        Assert.False(car.IsAlive());
        car.AddHP(2);
        Assert.Equal(0, car.m_CurrentHP);
    }

    [Fact]
    public void BoostNeedsNitrogenAndTheThrusterStepsByHalvesEvery03Seconds()
    {
        Play.Boot();
        Play.StartRun("tap Button_Thruster");
        CarManager car = Play.Car;
        Nitrogen thruster = car.NitrogenManager;
        ParticleSystem flame = thruster.NitrogenObj1.GetComponent<ParticleSystem>();
        car.CurrentNitrogenValue = 0;
        // With no nitrogen, setting IsBoost reads back false and schedules no SetNitrogen.
        car.IsBoost = true;
        Assert.False(car.IsBoost);
        Assert.False(thruster.IsInvoking("SetNitrogen"));

        car.CurrentNitrogenValue = 4;
        car.IsBoost = true;
        // The 0.14 s offset puts each sample midway between the 0.3 s steps, away from step
        // boundaries.
        Play.Do("wait 0.14");
        // While boosting, the flame speed climbs by 0.5 every 0.3 s and holds at 2.
        foreach (float level in new[] { 0.5f, 1f, 1.5f, 2f, 2f })
        {
            Assert.Equal(level, flame.startSpeed);
            Play.Do("wait 0.3");
        }
        car.IsBoost = false;
        // After release it drops by 0.5 each step. Once the flame is hidden, one more SetNitrogen
        // is still pending, and after that it stops.
        foreach (float level in new[] { 1.5f, 1f, 0.5f })
        {
            Play.Do("wait 0.3");
            Assert.Equal(level, flame.startSpeed);
        }
        Play.Do("wait 0.3");
        Assert.False(flame.gameObject.activeSelf);
        Assert.True(thruster.IsInvoking("SetNitrogen"));
        Play.Do("wait 0.3");
        Assert.False(thruster.IsInvoking("SetNitrogen"));
        // Switching off an already stopped boost does not start the steps again.
        car.IsBoost = false;
        Assert.False(thruster.IsInvoking("SetNitrogen"));
    }

    [Fact]
    public void RoadSpawnsByItsShareOfPointsNeverTwiceOnAPointAndFreesThem()
    {
        Play.Boot();
        // Only Boot is used, so this is a tile laid before any run.
        Road tile = Laid(Play.Find<RoadManager>("RoadManager"))[1].GetComponent<Road>();
        GameObject[] points = tile.ZombiePoints.Concat(tile.BarrierPoints).Concat(tile.BusPoints).ToArray();
        Func<GameObject[], int> used = group => group.Count(p => p.transform.childCount > 0);
        int zombies = used(tile.ZombiePoints);
        // The zombie count is 4 or 8, never a number in between.
        Assert.True(zombies == 4 || zombies == 8, zombies + " zombies");
        Assert.Equal(3, used(tile.BarrierPoints));
        Assert.Equal(1, used(tile.BusPoints));

        // A second CreateObjects fills more points (4 barriers, 2 buses) but never gives any point
        // a second child.
        tile.CreateObjects();
        Assert.All(points, p => Assert.InRange(p.transform.childCount, 0, 1));
        Assert.Equal(4, used(tile.BarrierPoints));
        Assert.Equal(2, used(tile.BusPoints));

        tile.DestroyObjects();
        // Unity's Destroy takes effect at the end of the frame, so one frame must pass before the
        // points show as empty.
        Play.Do("wait 0.02");
        Assert.Equal(0, used(points));
        // Destroyed spawns also leave AllBarrierList, so it has no null entries.
        Assert.DoesNotContain(GameManager.Instance.AllBarrierList, o => o == null);
        // After clearing, a fresh fill gives the first counts again: 3 barriers and 1 bus.
        tile.CreateObjects();
        Assert.Equal(3, used(tile.BarrierPoints));
        Assert.Equal(1, used(tile.BusPoints));
    }

    [Fact]
    public void RoadManagerLaysTheOrderAndDropsTheBranchNotTaken()
    {
        Play.Boot();
        RoadManager roads = Play.Find<RoadManager>("RoadManager");
        foreach (RoadDirection turn in new[] { RoadDirection.Left, RoadDirection.Right })
        {
            // InitRoads resets the laying order for each turn direction, and the list is fetched
            // again after the reset.
            roads.InitRoads();
            List<GameObject> laid = Laid(roads);
            string names = "";
            for (int i = 0; i < 6; i++)
            {
                roads.SetRoad(RoadDirection.Forward, false);
                // Keeps the middle of each tile's name, so "Road_Left_88" becomes "Left".
                names += laid.Last().name.Replace("Road_", "").Replace("_88", "") + " ";
                Assert.InRange(laid.Count, 1, 3);
            }
            Assert.Equal("Forward Left Forward Right Forward LeftAndRight ", names);
            roads.SetRoad(RoadDirection.Forward, false);
            // The tile after LeftAndRight lays both branches, making 4 tiles. The left one is at
            // 270 and the right one at 90.
            Assert.Equal(4, laid.Count);
            RoadSetting left = laid[2].GetComponent<RoadSetting>(), right = laid[3].GetComponent<RoadSetting>();
            Assert.Equal(270f, left.transform.eulerAngles.y, 1f);
            Assert.Equal(90f, right.transform.eulerAngles.y, 1f);

            // Choosing a turn keeps that branch in use. The other branch is parked at y 2000 and
            // removed from the list.
            roads.SetRoad(turn, true);
            RoadSetting kept = turn == RoadDirection.Left ? left : right, dropped = turn == RoadDirection.Left ? right : left;
            Assert.True(kept.IsUsing);
            Assert.False(dropped.IsUsing);
            Assert.Equal(2000f, dropped.transform.position.y);
            Assert.DoesNotContain(dropped.gameObject, laid);
        }
    }
}
