/*
 * Builds world scripts, race objects and device settings the way a scene holds them, then checks
 * their effect after simulated frames. Race loads a RaceScene and steps once; Ride also calibrates
 * joystick axis 0, holds it off center and resumes the game. Contacts come from
 * Host.TriggerContact, and input from Host.Press, PressMouse and Tilt. Time moves forward with
 * Host.Step and Host.Run.
 */
using System.Collections.Generic;
using System.Linq;
using ALLATRO;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>World scripts and device settings on objects built as a scene would hold them.</summary>
public class WorldTests : SceneTest
{
    [Fact]
    public void IgnoreCollider_ignores_the_listed_colliders_from_the_first_enable()
    {
        var other = Make("Wall").AddComponent<Collider>();
        var bike = Make("Bike");
        var body = bike.AddComponent<Collider>();
        bike.AddComponent<IgnoreCollider>().ColliderList = new[] { other };

        // The ignore is applied when the bike object is activated.
        bike.SetActive(true);

        Assert.True(Physics.GetIgnoreCollision(other, body));
    }

    /// <summary>
    /// Proxies start with renderers off, and the static AllProxyVisible switches every live proxy's
    /// renderer at once.
    /// </summary>
    [Fact]
    public void AllProxyVisible_shows_and_hides_every_proxy_renderer()
    {
        var renderers = new Renderer[2];
        for (var i = 0; i < 2; i++)
        {
            var proxy = Make("Proxy" + i);
            renderers[i] = proxy.AddComponent<Renderer>();
            proxy.AddComponent<RalvoTorProxy>();
            proxy.SetActive(true);
        }
        Assert.False(renderers[0].enabled);

        RalvoTorProxy.AllProxyVisible = true;
        Assert.True(renderers[0].enabled && renderers[1].enabled);
        RalvoTorProxy.AllProxyVisible = false;
        Assert.False(renderers[0].enabled || renderers[1].enabled);
    }

    static RaceScene Race()
    {
        var race = new RaceScene().Load();
        // One step lets the loaded objects run their first frame before a test uses them.
        Host.Step();
        return race;
    }

    static RaceScene Ride()
    {
        var race = Race();
        // Axis 0 is calibrated to raw 0.5 to 1.5 and then held at raw 1.25, so steering gets stick
        // input once the game resumes.
        G2_Input.Axis0Min = G2_Input.Fix_Joystick_Value(0.5f);
        G2_Input.Axis0Max = G2_Input.Fix_Joystick_Value(1.5f);
        race.Joystick.SetAxisRawById(0, 1.25f);
        race.Game.Resume();
        return race;
    }

    /// <summary>
    /// The body is created active and untagged by default, so contact with it stands for something
    /// other than the player.
    /// </summary>
    static Collider Body(string tag = "Untagged") => new GameObject("Body") { tag = tag }.AddComponent<Collider>();

    [Fact]
    public void A_contact_kills_a_zombie_once_with_effect_sound_despawn_and_kill()
    {
        var race = Race();
        var zombie = race.Zombie.GetComponent<Collider>();

        Host.TriggerContact(race.PlayerCollider, zombie);
        // Two contacts in one frame still give one effect, one sound and a kill count of 1.
        Host.TriggerContact(race.PlayerCollider, zombie);
        Host.Step();

        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "ZombieDeath(Clone)");
        Assert.Single(AudioManager.GetManager().GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip.name == "ZombieKilled");
        Assert.True(race.Zombie == null);
        Assert.Equal("1", race.KillsText.text);
    }

    [Fact]
    public void Space_in_DeathTest_and_the_DieTest_broadcast_kill_zombies()
    {
        var race = Race();
        Wake(Add<DeathTest>("Tester")).Zombie = race.Zombie.gameObject;
        var horde = Add<DieTest>("Horde");
        var walker = Add<Die>("Walker", default, horde.transform);
        Wake(Host.Set(walker, "_zombieKilledClips", new[] { Clip("Clip", 10) }));
        Wake(horde);

        // Space kills the race zombie through DeathTest; horde.Die then kills its Die child, and
        // the count reaches 2.
        Host.Press(KeyCode.Space);
        Host.Step();
        Assert.Equal("1", race.KillsText.text);
        horde.Die();
        Host.Step();

        Assert.Equal("2", race.KillsText.text);
        Assert.True(walker == null);
    }

    [Fact]
    public void RagdollDeath_poses_the_ragdoll_as_the_zombie_and_blasts_it()
    {
        Wake(Add<UnitySpawner>("Spawner"));
        var ragdoll = Host.Prefab("Ragdoll");
        Wake(Add<Rigidbody>("Bone", default, ragdoll.transform));
        var death = Add<RagdollDeath>("Zombie", new Vector3(5, 0, 10));
        Wake(Add<Transform>("Head", new Vector3(5, 1, 10), death.transform));
        death.ragdollPrefab = ragdoll;
        // The ragdoll's bone takes the Head's position (5,1,10).
        Wake(death).Dead();

        var body = GameObject.Find("Ragdoll(Clone)").transform.GetComponentInChildren<Rigidbody>();
        Near(new Vector3(5, 1, 10), body.transform.position);
        var push = new Vector3(0, 1, 30);
        // push has magnitude √901 ≈ 30.017, so the speed is 300 × (1 − 0.30017) ≈ 209.95 along the
        // push direction.
        Near(push / push.magnitude * 300 * (1 - push.magnitude / 100), body.velocity);
    }

    [Fact]
    public void RigidExplode_resets_and_blasts_its_pieces_on_each_enable()
    {
        var rock = Add<RigidExplode>("Rock");
        var body = Wake(Add<Rigidbody>("Piece", Vector3.up, rock.transform));
        Wake(rock);
        var blast = body.velocity;
        // The piece is moved and its velocity altered, so the check shows re-enabling restores
        // both.
        body.transform.position = body.velocity = Vector3.one;

        rock.gameObject.SetActive(false);
        Wake(rock);

        Assert.True(blast.y > 0);
        Near(Vector3.up, body.transform.position);
        Near(blast, body.velocity);
    }

    [Fact]
    public void Some_zombies_growl_and_fall_silent_when_disabled()
    {
        // Twenty zombies each get one ten-second clip, and the test expects some but not all to be
        // playing.
        var sources = Enumerable.Range(0, 20).Select(i =>
        {
            var zombie = Add<ZombieController>("Zombie");
            var source = zombie.gameObject.AddComponent<AudioSource>();
            source.enabled = false;
            Wake(Host.Set(Host.Set(zombie, "_audioSource", source), "_zombieGrowls", new[] { Clip("Clip", 10) }));
            return source;
        }).ToList();

        var growling = sources.Where(s => s.isPlaying).ToList();
        Assert.InRange(growling.Count, 1, 19);
        growling[0].gameObject.SetActive(false);
        Assert.False(growling[0].enabled);
    }

    [Fact]
    public void MoveZombie_walks_along_its_own_forward_axis()
    {
        var zombie = Add<MoveZombie>("Zombie");
        // At 90° about y, forward is +x, so a speed of 2 for 1 second ends at (2,0,0).
        zombie.transform.rotation = Quaternion.Euler(0, 90, 0);
        zombie.moveSpeed = 2;
        Wake(zombie);

        Host.Run(1);

        Near(new Vector3(2, 0, 0), zombie.transform.position);
    }

    [Fact]
    public void KillZone_calls_KillCallback_when_its_child_sender_passes_a_listed_tag()
    {
        var zone = Add<G2_KillZone>("KillZone");
        var sensor = Wake(Add<Collider>("Sensor", default, zone.transform));
        Host.Set(sensor.gameObject.AddComponent<G2_TriggerSender>(), "tagList", new List<string> { "Player" });
        var kills = 0;
        Wake(zone).KillCallback = () => kills++;

        // Only the body tagged Player counts, so kills rises once.
        Host.TriggerContact(Body(), sensor);
        Host.TriggerContact(Body("Player"), sensor);

        Assert.Equal(1, kills);
    }

    [Fact]
    public void A_win_trigger_collects_and_Reset_brings_it_back_telling_the_hub()
    {
        Wake(Add<G2_EventManager>("Events"));
        var heard = new List<string>();
        foreach (var key in new[] { "G2_WinTriggerAdded", "G2_WinTriggered", "G2_WinTriggerRemoved" })
            G2_EventManager.StartListening(key, e => heard.Add(e.Key.Substring(3)));
        var collider = Add<Collider>("Win");
        collider.gameObject.AddComponent<G2_TriggerSender>();
        var win = collider.gameObject.AddComponent<G2_WinTrigger>();
        var collected = 0;
        win.SetWinTriggeredCallback(() => collected++);
        Wake(win);

        Host.TriggerContact(Body(), collider);
        Assert.False(win.gameObject.activeSelf);
        win.Reset();

        Assert.True(win.gameObject.activeSelf && collected == 1);
        // Waking adds the trigger, contact fires it and then removes it, and Reset adds it again.
        Assert.Equal(new[] { "WinTriggerAdded", "WinTriggered", "WinTriggerRemoved", "WinTriggerAdded" }, heard);
    }

    [Fact]
    public void MoveToSpawnPoint_puts_an_object_on_the_spawn_point()
    {
        var point = Add<G2_SpawnPoint>("SpawnPoint", new Vector3(1, 2, 3));
        point.transform.rotation = Quaternion.Euler(0, 90, 0);
        point.gameObject.AddComponent<Renderer>();
        point.gameObject.AddComponent<Collider>();
        var rider = new GameObject("Rider").transform;

        Wake(point).MoveToSpawnPoint(rider);

        Near(new Vector3(1, 2, 3), rider.position);
        Assert.True(point.transform.rotation == rider.rotation);
    }

    /// <summary>
    /// After one step the rider is at (steer,0,20)/60: with DIRECT, x is 2.5/60 ≈ 0.042, while the
    /// tilt of −0.3 on x gives −1.5/60.
    /// </summary>
    [Theory]
    [InlineData(PlayerControl.MobileInputMode.DIRECT, 2.5f)]
    [InlineData(PlayerControl.MobileInputMode.TILT, -1.5f)]
    public void Playing_rides_at_speed_steering_by_stick_or_tilt(PlayerControl.MobileInputMode mode, float steer)
    {
        var race = Ride();
        race.Player.InputMode = mode;
        Host.Tilt(new Vector3(-0.3f, 0, 0));

        Host.Step();

        Near(new Vector3(steer, 0, 20) / 60, race.Player.transform.position);
    }

    [Fact]
    public void Riding_moves_the_ground_camera_and_rig_and_leans_gravity()
    {
        var race = Ride();
        var ground = Add<MoveGround>("Ground");
        ground.gameObject.AddComponent<SetGravity>().speedExaguarate = 3;
        var chase = Add<CameraMatch>("Chase", new Vector3(0, 3, -10));
        chase.PlayerTransform = race.Player.transform;
        var rig = Add<matchPlayerZ>("Rig", new Vector3(4, 1, -5));
        rig.player = race.Player.transform;
        Wake(ground);
        Wake(chase);
        Wake(rig);

        Host.Step();

        var player = race.Player.transform.position;
        Near(new Vector3(2.5f, 0, 20) / 60, player);
        // The ground matches the player, the chase camera keeps its (0,3,−10) offset, and the rig
        // follows z only, 5 behind.
        Near(player, ground.transform.position);
        Near(player + new Vector3(0, 3, -10), chase.transform.position);
        Near(new Vector3(4, 1, player.z - 5), rig.transform.position);
        Near(new Vector3(0.125f, -9.81f, 1), Physics.gravity);
    }

    [Fact]
    public void In_the_menu_the_player_stands_and_MenuScroll_follows_it()
    {
        var race = Race();
        var backdrop = Wake(Add<MenuScroll>("Backdrop", new Vector3(1, 2, 3))).transform;
        race.Player.transform.position = new Vector3(0, 0, 50);

        // Before Resume the player stays put, and the backdrop takes the player's z while keeping
        // its own x and y.
        Host.Step();
        Near(new Vector3(0, 0, 50), race.Player.transform.position);
        Near(new Vector3(1, 2, 50), backdrop.position);
        race.Game.Resume();
        Host.Step();

        // After Resume the backdrop still reads z=50.
        Near(new Vector3(1, 2, 50), backdrop.position);
    }

    [Fact]
    public void RotationConstraint_turns_with_its_target_from_its_own_start()
    {
        var target = new GameObject("Handlebar").transform;
        var wheel = Add<RotationConstraint>("Wheel");
        wheel.transform.rotation = Quaternion.Euler(90, 0, 0);
        Wake(Host.Set(wheel, "_transformTarget", target));
        target.rotation = Quaternion.Euler(0, 30, 0);

        Host.Step();

        // The wheel keeps its starting 90° about x, composed with the target's rotation.
        Assert.True(Quaternion.Euler(90, 0, 0) * target.rotation == wheel.transform.rotation);
    }

    [Fact]
    public void A_time_bonus_the_player_touches_shows_plus_1000_and_leaves()
    {
        var race = Race();
        var bonus = Add<TimeBonusPowerUp>("TimeBonus");
        bonus.infoText = "Time";
        var collider = Wake(bonus).gameObject.AddComponent<Collider>();

        // The untagged body leaves the bonus in place; only the player's contact collects it.
        Host.TriggerContact(Body(), collider);
        Host.Step();
        Assert.True(bonus != null);
        Host.TriggerContact(race.PlayerCollider, collider);
        Host.Step();

        Assert.Equal("Time +1000", GameObject.Find("MessageText").GetComponent<Text>().text);
        Assert.True(bonus == null);
    }

    /// <summary>
    /// Forced low quality switches the object off; unforced leaves it on.
    /// </summary>
    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void QualityController_switches_off_only_when_forced_on_a_large_memory(bool forced, bool on)
    {
        var game = Add<GameManager>("Game");
        game.ForceLowQuality = forced;
        game.gameObject.AddComponent<QualityController>();
        Wake(game);

        Host.Step();

        Assert.Equal(on, game.gameObject.activeSelf);
    }

    /// <summary>
    /// Half of the 1920×1080 screen is 960×540 and a quarter is 480×270; when disabled the size
    /// stays full.
    /// </summary>
    [Theory]
    [InlineData(true, ResolutionManager.Resolution.Half, 960, 540)]
    [InlineData(true, ResolutionManager.Resolution.Quarter, 480, 270)]
    [InlineData(false, ResolutionManager.Resolution.Half, 1920, 1080)]
    public void ResolutionManager_divides_the_screen_when_enabled(bool on, ResolutionManager.Resolution size, int width, int height)
    {
        Wake(Host.Set(Host.Set(Add<ResolutionManager>("Resolution"), "_enabled", on), "_resolution", size));

        Host.Step();

        Assert.Equal((width, height), (Screen.width, Screen.height));
    }

    /// <summary>
    /// The text shows the frame time in milliseconds to one decimal and 1/frame to two decimals,
    /// for example 0.125 s gives 125.0 MS and 8.00 FPS.
    /// </summary>
    [Theory]
    [InlineData(0.125f, "125.0 MS 8.00 FPS", "red")]
    [InlineData(0.1f, "100.0 MS 10.00 FPS", "yellow")]
    [InlineData(0.033333331f, "33.3 MS 30.00 FPS", "green")]
    public void HardwareUtility_shows_ms_and_fps_coloured_by_the_frame_rate(float frame, string shown, string colour)
    {
        var label = Add<Text>("FpsText");
        Wake(Host.Set(Host.Set(Add<HardwareUtility>("Fps"), "_fpsText", label), "_displayFPS", true));

        Host.Step(frame);

        Assert.Equal(shown, label.text);
        // The expected colour is read by name from Color's static property.
        Assert.Equal((Color)typeof(Color).GetProperty(colour).GetValue(null), label.color);
    }

    [Fact]
    public void A_proxy_hides_in_a_build_even_if_all_are_visible()
    {
        // Even with every proxy set visible, a proxy added afterwards starts with its renderer
        // off.
        RalvoTorProxy.AllProxyVisible = true;
        var renderer = Add<Renderer>("Proxy");
        Wake(renderer).gameObject.AddComponent<RalvoTorProxy>();

        Assert.False(renderer.enabled);
    }

    [Fact]
    public void DisableOnPlay_switches_off_its_object_and_children_on_start()
    {
        var marker = Add<DisableOnPlay>("EditorOnly");
        // The child is awake before the marker, and both end inactive after the first step.
        var child = Wake(Add<Transform>("Label", default, marker.transform)).gameObject;
        Wake(marker);

        Host.Step();

        Assert.False(marker.gameObject.activeSelf || child.activeSelf);
    }

    [Fact]
    public void TimeProgressBar_shows_the_scaled_time_rounded_up()
    {
        var bar = Add<TimeProgressBar>("Progress");
        bar.TimeTextControl = bar.gameObject.AddComponent<Text>();
        bar.ProgressTransform = bar.TimeTextControl.rectTransform;
        Wake(bar);

        // 1.2341 shows as 1235, so 1234.1 is rounded up.
        bar.ShowTime(1.2341f);

        Assert.Equal("1235", bar.TimeTextControl.text);
    }
}
