// One test for each thing the game does, through the example's scenes and the engine stand-in's
// frame loop, then the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share scene state and Time.timeScale through static calls, so the assembly attribute
/// turns off parallel test runs; without it, one test could load a scene or change the time scale
/// while another is asserting.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Registers the scenes, opens one and runs a single frame, so each test's first assertion sees
    /// the scene after one update rather than before any.
    /// </summary>
    static void Open(string scene)
    {
        Scenes.Register();
        Host.Open(scene);
        Host.Frame();
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Builds the object name from the number, so P(2) looks up "Jugador2"; a wrong number leaves
    /// GameObject.Find with nothing to return and the GetComponent call fails.
    /// </summary>
    static Player P(int n) => Find("Jugador" + n).GetComponent<Player>();
    static Rigidbody Body(string name) => Find(name).GetComponent<Rigidbody>();
    static void Place(string name, float x, float y) => Find(name).transform.position = new Vector3(x, y, 0);
    static T The<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// The countdown test shows Jugador1 still held at 3.55 s and moving at 3.65 s, so tests that
    /// start here can give input without the countdown swallowing it.
    /// </summary>
    static void OpenArenaAfterCountdown()
    {
        Open("01");
        Host.Wait(3.6f);
    }

    /// <summary>
    /// Runs at most 600 frames, stopping as soon as the condition holds; the final Assert turns a
    /// condition that never comes true into a failure instead of an endless loop.
    /// </summary>
    static void RunUntil(System.Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++) Host.Frame();
        Assert.True(done());
    }

    [Fact]
    public void MenuPlayLoadsLevel01ByClickOrButton()
    {
        Open("menu");
        Find("Play").GetComponent<Button>().onClick.Invoke();
        Host.Frame();
        Assert.Equal("01", Host.Scene);
        // The menu is opened again so the joystick path starts from the menu, not from level 01
        // left by the click.
        Open("menu");
        Host.Press("joystick button 0");
        Host.Frame();
        Assert.Equal("01", Host.Scene);
    }

    [Fact]
    public void TitleButtonLoadsALevelFromOneToThree()
    {
        Open("title");
        Host.Press("joystick button 0");
        Host.Frame();
        // The level is chosen among three, so the test accepts any of them rather than one fixed
        // name.
        Assert.Contains(Host.Scene, new[] { "01", "02", "03" });
    }

    [Fact]
    public void CountdownHoldsPlayersUntilSmash()
    {
        Open("01");
        var text = Find("CuentaAtras").GetComponent<Text>();
        Assert.Equal("3", text.text);
        // The stick is held from the start, so the first frame after release shows up as x
        // velocity at the moment "SMASH!!" appears.
        Host.SetAxis("Horizontal 1", 1);
        Host.Wait(1.1f);
        Assert.Equal("2", text.text);
        Host.Wait(1.25f);
        Assert.Equal("1", text.text);
        Host.Wait(1.2f);
        // At 3.55 s the text is past "1" but the body has still gained no speed; 0.1 s later both
        // the text and the motion change.
        Assert.Equal(0, Body("Jugador1").velocity.x);
        Host.Wait(0.1f);
        Assert.Equal("SMASH!!", text.text);
        Assert.True(Body("Jugador1").velocity.x > 0);
    }

    [Fact]
    public void StickPushesThePlayerUpToFiftyAnAxisAndTheBodyFollows()
    {
        OpenArenaAfterCountdown();
        var rb = Body("Jugador1");
        Host.SetAxis("Horizontal 1", 1);
        Host.SetAxis("Vertical 1", -1);
        Host.Frame();
        // One frame at full stick adds velocidad / 3600 to x, compared to three decimal places.
        Assert.Equal(P(1).velocidad / 3600, rb.velocity.x, 3);
        Assert.True(Find("Jugador1").transform.GetChild(0).localPosition.x > 0);
        // Starting just under the limit with the stick held, the body is pushed past 49 and then
        // capped at 50 on x and at -50 on y, so the cap applies in both directions.
        rb.velocity = new Vector3(49, -49, 0);
        Host.Wait(0.1f);
        Assert.Equal(50, rb.velocity.x);
        Assert.Equal(-50, rb.velocity.y);
    }

    [Theory] // the brake rule: pushing against the motion, or left from rest, uses velToBrake
    [InlineData(10, -1, true)]
    [InlineData(-10, 1, true)]
    [InlineData(0, -1, true)]
    [InlineData(-10, -1, false)]
    public void PushingAgainstTheMotionBrakes(float speed, float stick, bool brakes)
    {
        OpenArenaAfterCountdown();
        var rb = Body("Jugador1");
        rb.velocity = new Vector3(speed, 0, 0);
        Host.SetAxis("Horizontal 1", stick);
        Host.Frame();
        float push = brakes ? P(1).velToBrake : P(1).velocidad;
        // Traced for the first row: moving at 10 with the stick at -1, x becomes 10 - velToBrake /
        // 3600. In the last row the stick agrees with the motion, so velocidad is used instead.
        Assert.Equal(speed + stick * push / 3600, rb.velocity.x, 3);
    }

    [Fact]
    public void PowerGrowsByFourStaysWithinLimitsDrainsAndFillsTheIndicator()
    {
        Open("01");
        var p = P(1);
        var indicator = Find("Power1").GetComponent<Animation>();
        // Power starts at 1 and one press adds 4, giving 5.
        Assert.Equal(1, p.powerAcumulated);
        Host.Press("joystick 1 button 2");
        Host.Frame();
        Assert.Equal(5, p.powerAcumulated);
        // With no press, power falls from 100 to 98 in one second, a drain of 2 per second.
        p.powerAcumulated = 100;
        Host.Wait(1);
        Assert.Equal(98, p.powerAcumulated);
        Assert.InRange(Find("Remolino1").GetComponent<Image>().fillAmount, 0.45f, 0.5f);
        // From 198, presses and two seconds end at exactly 200, so the value is held at that upper
        // limit; at the limit the indicator animation plays, and dropping to 150 stops it.
        p.powerAcumulated = 198;
        Host.Press("joystick 1 button 2");
        Host.Wait(2);
        Assert.Equal(200, p.powerAcumulated);
        Assert.True(indicator.isPlaying);
        p.powerAcumulated = 150;
        Host.Frame();
        Assert.False(indicator.isPlaying);
    }

    [Fact]
    public void DashFollowsTheStickStopsAfterAMomentAndCoolsDown()
    {
        OpenArenaAfterCountdown();
        var p = P(1);
        var rb = Body("Jugador1");
        // With power 50 and the stick at (0.5, 1), the dash sets velocity to 28 times each axis:
        // 0.5 * 28 = 14 on x and 1 * 28 = 28 on y.
        p.powerAcumulated = 50;
        Host.SetAxis("Horizontal 1", 0.5f);
        Host.SetAxis("Vertical 1", 1);
        Host.Press("joystick 1 button 0");
        Host.Frame();
        Assert.Equal(14, rb.velocity.x, 3);
        Assert.Equal(28, rb.velocity.y, 3);
        Host.SetAxis("Horizontal 1", 0);
        Host.SetAxis("Vertical 1", 0);
        // After 0.3 s and one more frame the dash has ended: velocity is zero and power has reset
        // to 1.
        Host.Wait(0.3f);
        Host.Frame();
        Assert.Equal(Vector3.zero, rb.velocity);
        Assert.Equal(1, p.powerAcumulated);
        Host.SetAxis("Horizontal 1", 1);
        // A second dash straight away barely moves the body (x below 1); after a further 1.7 s the
        // cooldown has passed and a full-right dash again gives 28.
        Host.Press("joystick 1 button 0");
        Host.Frame();
        Assert.True(rb.velocity.x < 1);
        Host.SetAxis("Horizontal 1", 0);
        Host.Wait(1.7f);
        Host.SetAxis("Horizontal 1", 1);
        Host.Press("joystick 1 button 0");
        Host.Frame();
        Assert.Equal(28, rb.velocity.x, 3);
    }

    [Fact]
    public void FasterPlayerStunsAndThrowsTheOtherInSlowMotion()
    {
        OpenArenaAfterCountdown();
        // Jugador1 starts 4 units left of a resting Jugador2 and moves right at 10, so they meet;
        // the faster player stuns the other and throws it at 11 on x.
        Place("Jugador1", -10, -4);
        Place("Jugador2", -6, -4);
        Body("Jugador1").velocity = new Vector3(10, 0, 0);
        RunUntil(() => !P(2).mover);
        Assert.Equal(11, Body("Jugador2").velocity.x, 3);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.NotNull(Find("Destaque(Clone)"));
        // Half a second later the slow motion and the Destaque clone are gone, but Jugador2 is
        // still stunned.
        Host.Wait(0.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("Destaque(Clone)"));
        Assert.False(P(2).mover);
        // A shorter stun inside it, as a satellite's, does not end it early.
        P(2).Paralizar(0.2f);
        Host.Wait(0.5f);
        Assert.False(P(2).mover);
        Host.Wait(0.5f);
        Assert.True(P(2).mover);
        // A direct call slows time to 0.3, and it is back to 1 within 0.35 s.
        The<GameController>().SlownMotion();
        Assert.Equal(0.3f, Time.timeScale);
        Host.Wait(0.35f);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory] // the charge tiers, at each one's lower edge
    [InlineData(24, 2)]
    [InlineData(25, 4)]
    [InlineData(50, 6)]
    [InlineData(75, 8)]
    [InlineData(100, 10)]
    [InlineData(125, 12)]
    [InlineData(175, 14)]
    [InlineData(200, 20)]
    public void ChargedHitThrowsByPowerTier(int power, float times)
    {
        OpenArenaAfterCountdown();
        Place("Jugador1", -10, -4);
        Place("Jugador2", -7.5f, -4);
        P(1).powerAcumulated = power;
        // A small stick push to the right aims the dash at Jugador2, 2.5 units away. The throw
        // speed is 2.8 times the tier multiplier, so power 50 gives 2.8 * 6 = 16.8; power 24 gives
        // 2 and 25 gives 4, which places a tier edge between them.
        Host.SetAxis("Horizontal 1", 0.1f);
        Host.Press("joystick 1 button 0");
        RunUntil(() => !P(2).mover);
        Assert.Equal(2.8f * times, Body("Jugador2").velocity.x, 2);
    }

    [Fact] // two charged players: both stunned 1.2 s, past the end of the charge, neither thrown
    public void TwoChargedPlayersKeepTheirSpeedAndStayStunned()
    {
        OpenArenaAfterCountdown();
        Place("Jugador1", -10, -4);
        Place("Jugador2", -7, -4);
        Host.SetAxis("Horizontal 1", 1);
        Host.SetAxis("Horizontal 2", -0.5f);
        Host.Press("joystick 1 button 0");
        Host.Press("joystick 2 button 0");
        // Running until time slows catches the first frame of the collision; each body still has
        // its own dash speed, 28 * 1 = 28 and 28 * -0.5 = -14.
        RunUntil(() => Time.timeScale < 1);
        Assert.Equal(28, Body("Jugador1").velocity.x, 3);
        Assert.Equal(-14, Body("Jugador2").velocity.x, 3);
        // Both are still stunned at 1 s and both are free by 1.7 s.
        Host.Wait(1);
        Assert.False(P(1).mover || P(2).mover);
        Host.Wait(0.7f);
        Assert.True(P(1).mover && P(2).mover);
    }

    [Fact]
    public void StandingInTheZoneFillsOwnBarShowsMarkerAndUnmutes()
    {
        Open("01");
        var player = Find("Jugador1");
        // The marker is the first child of the player's second child.
        var marker = player.transform.GetChild(1).GetChild(0).gameObject;
        Place("Jugador1", -7, 2);
        Host.Wait(1);
        // After one second in the zone, Barra1 holds 59 * 0.0015 = 0.0885 to four places, while
        // Barra2 stays at 0.
        Assert.Equal(59 * 0.0015f, Find("Barra1").GetComponent<Slider>().value, 4);
        Assert.Equal(0, Find("Barra2").GetComponent<Slider>().value);
        Assert.True(marker.activeInHierarchy);
        Assert.False(player.GetComponent<AudioSource>().mute);
        // Leaving the zone keeps the bar's value but hides the marker and mutes the player again.
        Place("Jugador1", -15, -4);
        Host.Wait(0.5f);
        Assert.Equal(59 * 0.0015f, Find("Barra1").GetComponent<Slider>().value, 4);
        Assert.False(marker.activeInHierarchy);
        Assert.True(player.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void FullBarWinsClosesInAndTheButtonStartsANewLevel()
    {
        Open("01");
        var game = The<GameController>();
        var winner = Find("Jugador1").transform;
        Place("Jugador1", -9, 2);
        // Eleven seconds in the zone, then frames until the win canvas shows; the text then names
        // player 1, the other three players are hidden, and both the bar and camera components
        // report the match over.
        Host.Wait(11);
        RunUntil(() => game.canvasWin.activeInHierarchy);
        Assert.Equal("1", game.textoGanador.GetComponent<Text>().text);
        Assert.False(game.j2.activeInHierarchy || game.j3.activeInHierarchy || game.j4.activeInHierarchy);
        Assert.False(The<GUIbarras>().juego);
        Assert.True(The<Camara>().partidaAcabada);
        Host.Wait(1);
        // One second later the winner sits at x = -7 (to one decimal) and the camera has moved in
        // past z = -20.
        Assert.Equal(-7, winner.position.x, 1);
        Assert.True(Find("cameraParent").transform.position.z > -20);
        Host.Press("joystick button 0");
        Host.Frame();
        Assert.Contains(Host.Scene, new[] { "01", "02", "03" });
    }

    [Fact]
    public void FallenPlayerExplodesThenRespawnsUnderTheSatellite()
    {
        Open("01");
        var player = Find("Jugador1");
        P(1).powerAcumulated = 100;
        // A player placed at y = -12 is deactivated within one frame, and an explosion with a
        // non-empty text appears.
        Place("Jugador1", -15, -12);
        Host.Frame();
        Assert.False(player.activeInHierarchy);
        var explosion = Find("Explosion(Clone)");
        Assert.NotEqual("", explosion.transform.GetChild(1).GetComponent<TextMesh>().text);
        var q = explosion.transform.GetChild(0).rotation;
        // Rotates the unit z axis by the quaternion (the third column of its rotation matrix);
        // matching the direction to "Antena" within 1e-3 shows that the explosion's first child
        // faces the antenna.
        var forward = new Vector3(2 * (q.x * q.z + q.w * q.y), 2 * (q.y * q.z - q.w * q.x), 1 - 2 * (q.x * q.x + q.y * q.y));
        var toAntena = (Find("Antena").transform.position - explosion.transform.position).normalized;
        Assert.True((forward - toAntena).magnitude < 1e-3);
        Assert.True(Find("cameraParent").GetComponent<Animation>().isPlaying);
        Assert.False(The<Camara>().active);
        Host.Wait(1);
        Assert.True(player.activeInHierarchy);
        Assert.Equal((Vector2)GameObject.FindGameObjectWithTag("spawnPointSat").transform.position, (Vector2)player.transform.position);
        // Power went from 100 to 70 on respawn; two seconds later it is 66, the same drain of 2
        // per second seen above.
        Assert.Equal(70, P(1).powerAcumulated);
        Assert.True(Body("Jugador1").velocity.y < 0);
        Assert.True(The<Camara>().active);
        Host.Wait(2);
        Assert.Null(Find("Explosion(Clone)"));
        Assert.Equal(66, P(1).powerAcumulated);
        // With the satellite past the right edge, the player comes back at x = -15.
        var satellite = Find("Satelite(Clone)");
        // The satellite is moved to x = 30 with its right limit raised to 100, and the same fall
        // is repeated.
        satellite.GetComponent<SateScript>().screenLimitRight = 100;
        satellite.transform.position = new Vector3(30, 14, 0.9f);
        Place("Jugador1", -15, -12);
        Host.Wait(1.1f);
        Assert.Equal(-15, player.transform.position.x);
    }

    [Fact]
    public void SatelliteCrossesIsReplacedAndPushesPlayersDown()
    {
        Open("01");
        var satellite = Find("Satelite(Clone)");
        Assert.Equal(new Vector3(-21, 14, 0.9f), satellite.transform.position);
        Host.Frame();
        // One frame moves the new satellite from x = -21 to -20.95, a step of 0.05.
        Assert.Equal(-20.95f, satellite.transform.position.x, 3);
        Host.Wait(3.6f);
        // Jugador3 is put 3 units right of the satellite at its height; it is stunned and pushed
        // down at -1100 / 60 ≈ -18.33, and it is free again 0.3 s later.
        Place("Jugador3", satellite.transform.position.x + 3, 14);
        RunUntil(() => !P(3).mover);
        Assert.Equal(-1100 / 60f, Body("Jugador3").velocity.y, 2);
        Host.Wait(0.3f);
        Assert.True(P(3).mover);
        Host.Wait(11);
        // After 11 more seconds the satellite has been destroyed, which a Unity object comparison
        // reports as false, and a replacement starts between x = -21 and -15.
        Assert.False(satellite);
        var next = Find("Satelite(Clone)");
        Assert.InRange(next.transform.position.x, -21, -15);
    }

    [Fact]
    public void CameraFollowsThePlayersAndPausesWhileOneExplodes()
    {
        OpenArenaAfterCountdown();
        var camera = Find("cameraParent").transform;
        Place("Jugador1", -5, -4);
        Host.Wait(3);
        Assert.True((camera.position - new Vector3(-4.5f, 2, -30)).magnitude < 0.1f);
        // Jugador2 falls first; while it explodes, moving Jugador1 leaves the camera exactly where
        // it was for half a second.
        Place("Jugador2", 1, -12);
        Host.Frame();
        Place("Jugador1", -15, -4);
        var paused = camera.position;
        Host.Wait(0.5f);
        Assert.Equal(paused, camera.position);
        Host.Wait(4);
        var players = GameObject.FindGameObjectsWithTag("Player");
        Assert.Equal(4, players.Length);
        // Sums the four positions and divides by 4; once the camera resumes, it ends within 0.5 of
        // that mean on x and y.
        var centre = players.Aggregate(Vector3.zero, (sum, p) => sum + p.transform.position) / 4;
        Assert.InRange(camera.position.x - centre.x, -0.5f, 0.5f);
        Assert.InRange(camera.position.y - centre.y, -0.5f, 0.5f);
    }

    [Fact]
    public void BotsChaseHitAndRespawn()
    {
        // A fixed seed makes the bots' random choices repeat from run to run.
        Random.InitState(13);
        Open("ia");
        Host.Wait(1);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Player"), b => b.GetComponent<Rigidbody>().velocity.magnitude > 1);
        // A bot set to 80 on x is capped at 50 within one frame, the same limit the players have.
        Body("Bot4").velocity = new Vector3(80, 0, 0);
        Host.Frame();
        Assert.Equal(50, Body("Bot4").velocity.x);
        Place("Bot1", -7, 0);
        Place("Bot2", -4.8f, 0);
        // Bot1 at 20 hits the resting Bot2 2.2 units ahead in one frame; time slows to 0.2, and
        // Bot2 is thrown at 28 and still moves at 28 after 0.3 s.
        Body("Bot1").velocity = new Vector3(20, 0, 0);
        Body("Bot2").velocity = Vector3.zero;
        Host.Frame();
        Assert.Equal(0.2f, Time.timeScale);
        Assert.Equal(28, Body("Bot2").velocity.x, 3);
        Host.Wait(0.3f);
        Assert.Equal(28, Body("Bot2").velocity.x, 3);
        var bot = Find("Bot3");
        Place("Bot3", -7, -12);
        Host.Frame();
        Assert.False(bot.activeInHierarchy);
        RunUntil(() => bot.activeInHierarchy);
        // A fallen bot comes back at (-7, 11, 0), moving downward.
        Assert.Equal(new Vector3(-7, 11, 0), bot.transform.position);
        Assert.True(Body("Bot3").velocity.y < 0);
    }

    [Fact]
    public void MusicPlaysOneOfItsClips()
    {
        Open("01");
        var music = Find("Musica");
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        // The clip that is playing must be one of the entries in the component's sonidos list.
        Assert.Contains(music.GetComponent<AudioSource>().clip, music.GetComponent<RandonSound>().sonidos);
    }

    [Fact]
    public void PlayerTextFadesOutAndInBetweenItsTurningPoints()
    {
        Open("01");
        var text = Find("Hacking").GetComponent<Text>();
        // Samples the text's alpha once per frame for 120 frames.
        var alphas = Enumerable.Range(0, 120).Select(_ => { Host.Frame(); return text.color.a; }).ToList();
        int low = alphas.IndexOf(alphas.Min());
        Assert.InRange(alphas.Min(), 0.08f, 0.1f);
        // The alpha falls from the first frame, reaches a low of 0.08–0.1, rises again after it,
        // and after that low peaks at 0.9–0.92 before falling.
        Assert.True(alphas[1] < alphas[0] && alphas[low + 1] > alphas[low]);
        float high = alphas.Skip(low).Max();
        Assert.InRange(high, 0.9f, 0.92f);
        Assert.True(alphas[alphas.IndexOf(high) + 1] < high);
    }
}
