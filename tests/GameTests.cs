/*
 * Plays the game's scene through EngineHost one frame at a time and checks placement, driving,
 * targeting, damage, level outcome and the UI windows against fixed numbers. The constructor
 * clears GPManager's static battle flags and sets level 1 before it builds a Scene and runs one
 * frame, so each test starts with no battle begun. The assembly attribute turns off parallel runs
 * because these statics and EngineHost are shared by all tests. Place and Shoot act as a player's
 * click and a fired bullet. Frames and FramesUntil move time forward, and FramesUntil fails
 * instead of looping forever.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays on the example's scene, frame by frame, through the stand-in host.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new GameTests for each test, so every test gets a fresh Scene.
    /// </summary>
    readonly Scene scene;

    public GameTests()
    {
        // These statics outlive a test, so they are reset before the Scene is built. The shop
        // test's "Current Level \n1" depends on the level being 1 here.
        GPManager.StartBattle = GPManager.LevelCompleted = GPManager.LevelLost = false;
        GPManager.LevelNum = 1;
        scene = new Scene();
        // One frame runs before any test acts, so each test starts from the state after it.
        EngineHost.Frame();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame();
    }

    static void FramesUntil(System.Func<bool> done)
    {
        // Gives up after 1000 frames, so a condition that never holds fails the assert below
        // instead of hanging the run.
        for (int i = 0; i < 1000 && !done(); i++) EngineHost.Frame();
        Assert.True(done());
    }

    int Placed => scene.PlayerContainer.childCount;

    /// <summary>
    /// Returns the container's last child. That child is the new unit only when the click placed
    /// one; a refused click returns an earlier unit, or null if none was placed.
    /// </summary>
    Transform Place(string army, int tile)
    {
        scene.Manager.Chose_Army(army);
        // The message stands in for the player clicking the tile.
        scene.Tiles[tile].SendMessage("OnMouseDown");
        return Placed > 0 ? scene.PlayerContainer.GetChild(Placed - 1) : null;
    }

    static Transform Shoot(Vector3 at, int damage, float range)
    {
        var bullet = Object.Instantiate(Resources.Load("Weapons/Bullet", typeof(Transform)) as Transform, at, Quaternion.identity);
        var bullets = bullet.GetComponent<Bullets>();
        // Tagged as fired by the player, so the bullet test expects only the enemy and the enemy
        // gate to be hurt.
        bullets.ShooteTag = "Player";
        bullets.Damage = damage;
        // A range of 0 hurts the one collider hit, and a positive range blasts an area.
        bullets.DamageRange = range;
        bullets.NoiseCamera = true;
        return bullet;
    }

    [Fact]
    public void ClickOnTilePlacesTheChosenUnit()
    {
        scene.Manager.Start_Battle();
        var tank = Place("Tank_1", 0);
        // Instantiate adds "(Clone)" to the prefab name.
        Assert.Equal("Tank_1(Clone)", tank.name);
        Assert.Equal("Player", tank.tag);
        Assert.True(tank.position == new Vector3(0, 0.75f, 0));
        Assert.Equal(90, tank.eulerAngles.y, 2);
        // The first army's count text reads 2 after this single tank is placed.
        Assert.Equal("2", scene.Armies.Armies[0].CountText.text);
        var plane = Place("Plane_1", 2);
        Assert.Equal(5, plane.position.y);
        Assert.Equal("Player", plane.Find("Attack").tag);
    }

    [Fact]
    public void PlacementIsRefusedOutsideABattleWithoutAChoiceOverUiOrOverTheCount()
    {
        // No battle has started yet, so the click is refused.
        Place("Tank_1", 0);
        Assert.Equal(0, Placed);
        scene.Manager.Start_Battle();
        // An empty choice is refused even during a battle.
        scene.Manager.Chose_Army(string.Empty);
        scene.Tiles[0].SendMessage("OnMouseDown");
        Assert.Equal(0, Placed);
        // A click while the pointer is over UI is refused.
        EngineHost.PointerOverUI = true;
        Place("Tank_1", 0);
        Assert.Equal(0, Placed);
        EngineHost.PointerOverUI = false;
        Place("Plane_1", 0);
        // Only the first Plane_1 is placed; the ArmyManager test shows the second is refused.
        Place("Plane_1", 1);
        Assert.Equal(1, Placed);
        Place("Unknown", 1);
        Assert.Equal(1, Placed);
    }

    [Fact]
    public void CannonsNeverStackButOtherUnitsMay()
    {
        scene.Manager.Start_Battle();
        Place("Cannon_1", 1);
        // A second cannon on the same tile is refused, yet a tank may still share that tile.
        Place("Cannon_1", 1);
        Assert.Equal(1, Placed);
        Place("Tank_1", 1);
        Assert.Equal(2, Placed);
    }

    [Fact]
    public void TankDrivesStopsAtTheEnemyAndDestroysIt()
    {
        scene.Manager.Start_Battle();
        var tank = Place("Tank_1", 0).GetComponent<VehiclesController>();
        FramesUntil(() => tank.currentTarget != null);
        Assert.Same(scene.Enemy.transform, tank.currentTarget);
        float stoppedAt = tank.transform.position.x;
        // A stop point past 0 shows the tank drove along +x before it found the enemy.
        Assert.True(stoppedAt > 0);
        FramesUntil(() => !scene.Enemy);
        // The tank keeps its stop point while it fires until the enemy is gone.
        Assert.Equal(stoppedAt, tank.transform.position.x);
        Assert.NotNull(GameObject.Find("TankDestroied(Clone)"));
        // At least one rocket is inactive after firing, and the enemy's return fire leaves the
        // tank below 10 health.
        Assert.Contains(tank.Rockets, rocket => !rocket.gameObject.activeSelf);
        Assert.True(tank.Health < 10);
    }

    [Fact]
    public void SphereSearchTargetsAnEnemyAsideAndTurnsTheTurret()
    {
        scene.Manager.Start_Battle();
        var tank = Place("Tank_1", 2).GetComponent<VehiclesController>();
        // The range is raised to 8 so the sphere search reaches the enemy beside tile 2. A turret
        // yaw above 1 degree shows the turret turned toward it.
        tank.RangeFireDistance = 8;
        FramesUntil(() => tank.Weapon.weaponAix.localEulerAngles.y > 1);
        Assert.Same(scene.Enemy.transform, tank.currentTarget);
        FramesUntil(() => !scene.Enemy);
    }

    [Fact]
    public void PlaneStopsAtAnEnemyInItsZoneAimsAndFiresHomingBullets()
    {
        scene.Manager.Start_Battle();
        var plane = Place("Plane_1", 1).GetComponent<PlanesController>();
        FramesUntil(() => plane.currentTarget != null);
        Assert.Same(scene.Enemy.transform, plane.currentTarget);
        var stoppedAt = plane.transform.position;
        FramesUntil(() => GameObject.Find("Bullet(Clone)") != null);
        // The bullet follows the enemy as its target, which makes it homing.
        Assert.Same(scene.Enemy.transform, GameObject.Find("Bullet(Clone)").GetComponent<Bullets>().Target);
        Assert.True(plane.transform.position == stoppedAt);
        // xUnit compares at one decimal place, so the model's yaw must differ from 0 by at least
        // that much.
        Assert.NotEqual(0, plane.Model.localEulerAngles.y, 1);
    }

    [Fact]
    public void PlaneFiresStraightAtTheGate()
    {
        // With the enemy removed, the gate is the only target left.
        Object.Destroy(scene.Enemy.gameObject);
        scene.Manager.Start_Battle();
        var plane = Place("Plane_1", 2).GetComponent<PlanesController>();
        FramesUntil(() => scene.EnemyGate.Health < 110);
        Assert.Same(scene.EnemyGate.transform, plane.currentTarget);
        // A null target means the bullet flies straight rather than homing.
        Assert.Null(GameObject.Find("Bullet(Clone)").GetComponent<Bullets>().Target);
    }

    [Fact]
    public void BulletHurtsOneColliderOrBlastsAnArea()
    {
        // With range 0 only the enemy is hit: 10 - 3 = 7. The gate stays at 100, the bullet is
        // destroyed and an explosion spawns.
        var single = Shoot(scene.Enemy.transform.position, 3, 0);
        EngineHost.Frame();
        Assert.Equal(7, scene.Enemy.Health);
        Assert.Equal(100, scene.EnemyGate.Health);
        Assert.False(single);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        var cameraAt = scene.Camera.transform.position;
        // With range 25 the enemy goes 7 - 3 = 4 and the enemy gate 100 - 3 = 97. The player gate
        // stays at 100, and the shot's camera noise moves the camera.
        Shoot(scene.Enemy.transform.position, 3, 25);
        Frames(2);
        Assert.Equal(4, scene.Enemy.Health);
        Assert.Equal(97, scene.EnemyGate.Health);
        Assert.Equal(100, scene.PlayerGate.Health);
        Assert.False(scene.Manager.PlaneTarget.GetComponent<Renderer>().enabled);
        Assert.False(scene.Camera.transform.position == cameraAt);
    }

    [Fact]
    public void BulletsAndEffectsRemoveThemselves()
    {
        // Fired at height 100 so it hits nothing and can only remove itself.
        var bullet = Shoot(new Vector3(0, 100, 0), 1, 0);
        var effect = Object.Instantiate(Resources.Load("Effects/TankDestroied", typeof(Transform)) as Transform, Vector3.zero, Quaternion.identity);
        // The effect must outlive 45 frames but be gone by 55. The bullet must outlive 55 frames
        // but be gone by 105.
        Frames(45);
        Assert.True(effect);
        Frames(10);
        Assert.False(effect);
        Assert.True(bullet);
        Frames(50);
        Assert.False(bullet);
    }

    [Fact]
    public void GatesScaleWithTheLevelAndDecideItOnce()
    {
        GPManager.LevelNum = 3;
        scene.Manager.Start_Battle();
        // At level 3 both gates are expected to start at 130.
        Assert.Equal(130, scene.EnemyGate.Health);
        Assert.Equal(130, scene.PlayerGate.Health);
        scene.EnemyGate.SendMessage("Damage", 200);
        // Two fatal hits still advance the level just once, from 3 to 4.
        scene.EnemyGate.SendMessage("Damage", 200);
        Assert.True(GPManager.LevelCompleted);
        Assert.Equal(4, GPManager.LevelNum);
        Assert.True(scene.Manager.LevelCompletedWindow.activeSelf);
        Assert.False(scene.Manager.LevelLostWindow.activeSelf);
        // Losing the player gate afterwards still sets LevelLost and shows its window.
        scene.PlayerGate.SendMessage("Damage", 200);
        Assert.True(GPManager.LevelLost);
        Assert.True(scene.Manager.LevelLostWindow.activeSelf);
    }

    [Fact]
    public void HealthBarShrinksOnItsOwnSideAndResets()
    {
        var bar = scene.EnemyGate.transform.Find("ProgressBar").GetComponent<ProgressBar>();
        var valueBar = bar.transform.Find("ValueBar");
        bar.StartHealt(10);
        bar.GetDamaged(3);
        // Starting at 10, a damage of 3 scales the value bar to 7 / 10 = 0.7.
        Assert.Equal(0.7f, valueBar.localScale.x, 3);
        bar.GetDamaged(20);
        // Damage beyond the remaining health holds the scale at 0, not below.
        Assert.Equal(0, valueBar.localScale.x);
        bar.Reset();
        Assert.Equal(1, valueBar.localScale.x);
    }

    [Fact]
    public void StrikesWaitForTheirSoundThenHitTheirSide()
    {
        scene.Manager.Start_Battle();
        Place("Tank_1", 0);
        var cameraAt = scene.Camera.transform.position;
        scene.StrikeOnEnemies.SetActive(true);
        scene.StrikeOnPlayers.SetActive(true);
        // After 45 frames neither strike has landed. By 55 frames both have: the enemy and the
        // placed tank are gone.
        Frames(45);
        Assert.True(scene.Enemy);
        Assert.Equal(1, Placed);
        Frames(10);
        Assert.False(scene.Enemy);
        Assert.Equal(0, Placed);
        // The lost tank is not returned, so the first army still counts 2.
        Assert.Equal(2, scene.Armies.Armies[0].Count);
        Assert.False(scene.StrikeOnEnemies.activeSelf);
        Assert.True(scene.Flash.activeSelf);
        Assert.False(scene.Camera.transform.position == cameraAt);
    }

    [Fact]
    public void FlashFadesHidesAndStartsFullAgain()
    {
        var image = scene.Flash.GetComponent<Image>();
        scene.Flash.SetActive(true);
        EngineHost.Frame();
        // The alpha reads 219 after the first frame. It then needs exactly 219 more frames to
        // reach 0 and one frame more to hide the flash.
        Assert.Equal(219, ((Color32)image.color).a);
        Frames(219);
        Assert.Equal(0, ((Color32)image.color).a);
        EngineHost.Frame();
        Assert.False(scene.Flash.activeSelf);
        scene.Flash.SetActive(true);
        EngineHost.Frame();
        // Turning the flash on again restarts it at the same alpha.
        Assert.Equal(219, ((Color32)image.color).a);
    }

    [Fact]
    public void BattleStartGivesARandomDayNightLook()
    {
        scene.Manager.Start_Battle();
        // Single fails unless exactly one look's ground color matches the ground. The sun
        // direction and building color are then checked against that look.
        var look = scene.DayNight.Levels.Single(level => level.GroundColor.Equals(scene.DayNight.Ground.color));
        Assert.True(GameObject.Find("Directional Light").transform.forward == Quaternion.Euler(look.Sun) * Vector3.forward);
        Assert.Equal(look.GroundColor, scene.DayNight.Buildings.color);
        Assert.Contains(scene.DayNight.Ground.mainTexture, scene.DayNight.GroundTexture);
    }

    [Fact]
    public void ShopWindowShowsTheLevelsButtonsAndItemTexts()
    {
        scene.Shop.OpenWindow();
        Assert.True(scene.Shop.PurchaseManagerWindow.activeSelf);
        Assert.Equal("Current Level \n1", scene.Shop.currentLevel.text);
        // At level 1 the first item's purchase button shows and the second's is hidden.
        Assert.True(scene.Shop.Purchase[0].PurchaseButton.gameObject.activeSelf);
        Assert.False(scene.Shop.Purchase[1].PurchaseButton.gameObject.activeSelf);
        var ui = scene.Shop.Purchase[0].PurchaseUI;
        Assert.Equal("Fire Line : 6", ui.Find("Panel_properties/Fire_Line").GetComponent<Text>().text);
        Assert.Equal("Current Count : 3", ui.Find("Panel_purchase/Text_CurrentCount").GetComponent<Text>().text);
        Assert.Same(scene.Shop.Purchase[0].Image, ui.Find("ImageView").GetComponent<RawImage>().texture);
    }

    [Fact]
    public void TutorialsWrapBothWays()
    {
        Assert.Equal("1/3", scene.Tutorials.IndexPage.text);
        // Stepping back from page 1 wraps to page 3, which shows image index 2.
        scene.Tutorials.GamePlay_Tutorials(-1);
        Assert.Equal("3/3", scene.Tutorials.IndexPage.text);
        Assert.Same(scene.Tutorials.Images[2], scene.Tutorials.ImagePrev.texture);
        scene.Tutorials.GamePlay_Tutorials(1);
        // Two steps forward from page 3 go 3 → 1 → 2.
        scene.Tutorials.GamePlay_Tutorials(1);
        Assert.Equal("2/3", scene.Tutorials.IndexPage.text);
    }

    [Fact]
    public void BackKeyQuitsWhenTheAdSdkDoesNotTakeIt()
    {
        // The ad stub's onBackPressed always returns false, so the release of Escape is expected
        // to lead to a quit after the next frame, not at once.
        EngineHost.ReleaseKey(KeyCode.Escape);
        Assert.False(EngineHost.HasQuit);
        EngineHost.Frame();
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void CameraShakesThenComesBack()
    {
        var cameraAt = scene.Camera.transform.position;
        CameraNoise.instance.StartNoising();
        EngineHost.Frame();
        Assert.False(scene.Camera.transform.position == cameraAt);
        // After 30 frames the camera is expected exactly at its starting position again.
        Frames(30);
        Assert.True(scene.Camera.transform.position == cameraAt);
    }

    [Fact]
    public void AUnitHitAgainInTheFrameItDiesIsLostOnce()
    {
        scene.Manager.Start_Battle();
        var units = new[] { Place("Tank_1", 0), Place("Plane_1", 1) };
        EngineHost.Frame();
        foreach (var unit in units)
        {
            unit.SendMessage("Damage", 10);
            // The second hit comes in the same frame as the fatal one.
            unit.SendMessage("Damage", 10);
        }
        EngineHost.Frame();
        // The counts match a single loss per unit: 2 for the first army and 0 for the plane's
        // army. The second hit changes neither again.
        Assert.Equal(2, scene.Armies.Armies[0].Count);
        Assert.Equal(0, scene.Armies.Armies[2].Count);
    }

    [Fact]
    public void ArmyManagerCountsUnitsInTheField()
    {
        Assert.True(ArmyManager.instance.CreateFighterInGamePlay("Plane_1"));
        // Only one Plane_1 may be in the field at a time.
        Assert.False(ArmyManager.instance.CreateFighterInGamePlay("Plane_1"));
        ArmyManager.instance.DestroyedFighter("Plane_1(Clone)");
        Assert.Equal(0, scene.Armies.Armies[2].Count);
        // After the plane is destroyed its count is 0, so another plane is still refused while a
        // tank is allowed.
        Assert.False(ArmyManager.instance.CreateFighterInGamePlay("Plane_1"));
        Assert.True(ArmyManager.instance.CreateFighterInGamePlay("Tank_1"));
    }
}
