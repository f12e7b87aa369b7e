// The game's scenes, built in code in build order: menu (0), the arena 01, 02 and 03 (1 to 3), title,
// then ia. Unity's scene files are not written; the art is left out.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Start point of body n, as x, y in row n - 1, so body 3 starts at (-15, 8). The four corners
    /// centre on (-7, 2), where Zona and the camera rig are placed.
    /// </summary>
    static readonly float[,] corners = { { -15, -4 }, { 1, -4 }, { -15, 8 }, { 1, 8 } };

    /// <summary>
    /// Must run before Host.Open, which finds a scene by name. The order of the calls sets the
    /// build indices, so LoadLevel(1) opens 01.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("menu", Menu);
        Host.AddScene("01", Arena);
        Host.AddScene("02", Arena);
        Host.AddScene("03", Arena);
        Host.AddScene("title", Title);
        Host.AddScene("ia", Ia);
    }

    /// <summary>
    /// The parent is set before the position, so x and y are local to that parent. The object
    /// belongs to the open scene from its constructor on.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static GameObject Label(string name, string text)
    {
        var g = Make(name);
        g.AddComponent<Text>().text = text;
        return g;
    }

    static AudioClip Clip(string name) => AudioClip.Create(name, 1, 1, 44100, false);

    /// <summary>
    /// The depth of 20 spans z from -10 to 10 around the box, so for objects on the z = 0 plane
    /// only x and y decide an overlap.
    /// </summary>
    static void Trigger(GameObject g, float width, float height)
    {
        var box = g.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(width, height, 20);
    }

    // A Player-tagged body at its corner of the arena.
    static GameObject Body(string name, int n)
    {
        var g = Make(name + n, corners[n - 1, 0], corners[n - 1, 1], tag: "Player");
        // The Rigidbody lets this solid sphere report its overlaps with the trigger boxes of the
        // zone and the play area.
        g.AddComponent<Rigidbody>();
        g.AddComponent<SphereCollider>().radius = 1;
        return g;
    }

    static GameController Controller()
    {
        var gc = Make("GameController").AddComponent<GameController>();
        // Host.Prefab takes the Destaque object out of the scene, so it only serves as the
        // original for copies.
        gc.particulasDeDestaque = Host.Prefab(Make("Destaque"));
        return gc;
    }

    static void Menu()
    {
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        Make("EventSystem").AddComponent<EventSystem>();
        // The click command finds this button by the name Play and invokes the listener added
        // here.
        Label("Play", "Play").AddComponent<Button>().onClick.AddListener(menu.onButonPlayClick);
    }

    static void Title()
    {
        Label("Title", "Press button 0").AddComponent<mainMenu>();
    }

    static void Arena()
    {
        // Centred between the corners, the 6 by 6 box covers x from -10 to -4 and y from -1 to 5,
        // so no body starts inside it.
        var zone = Make("Zona", -7, 2);
        Trigger(zone, 6, 6);
        var bars = zone.AddComponent<GUIbarras>();
        bars.barra1 = Make("Barra1").AddComponent<Slider>();
        bars.barra2 = Make("Barra2").AddComponent<Slider>();
        bars.barra3 = Make("Barra3").AddComponent<Slider>();
        bars.barra4 = Make("Barra4").AddComponent<Slider>();

        var players = new GameObject[4];
        for (int n = 1; n <= 4; n++)
        {
            var p = players[n - 1] = Body("Jugador", n);
            var sound = p.AddComponent<AudioSource>();
            sound.clip = Clip("zona" + n);
            // Muted but playing: the screen lists a source only while it plays unmuted, so each
            // zone sound stays out of the output until it is unmuted.
            sound.mute = true;
            sound.Play();
            Make("Antifaz", parent: Make("Cuerpo", parent: p.transform).transform);
            Make("Puntuando", parent: Make("Marcador", parent: p.transform).transform).SetActive(false);
            var power = Make("Power" + n);
            power.AddComponent<Animation>().AddClip(new AnimationClip { name = "ray_FULL_load" }, "ray_FULL_load");
            Make("Remolino" + n, parent: power.transform).AddComponent<Image>().fillAmount = 0;
            var player = p.AddComponent<Player>();
            player.playerNum = n;
            player.velocidad = 3000;
            player.velToBrake = 9000;
            player.powerIndicator = power;
        }

        var gc = Controller();
        gc.canvasWin = Make("CanvasWin");
        gc.textoGanador = Make("TextoGanador", parent: gc.canvasWin.transform);
        gc.textoGanador.AddComponent<Text>();
        // Deactivating the canvas after its child exists hides TextoGanador too, since
        // activeInHierarchy checks every parent.
        gc.canvasWin.SetActive(false);
        gc.j1 = players[0];
        gc.j2 = players[1];
        gc.j3 = players[2];
        gc.j4 = players[3];

        PlayArea(CameraRig());

        var flying = Make("FlyingPUps").AddComponent<FlyingPUps>();
        var satellite = Make("Satelite");
        satellite.AddComponent<Rigidbody>();
        var sphere = satellite.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 1.5f;
        var sate = satellite.AddComponent<SateScript>();
        sate.instanciador = flying.gameObject;
        sate.satelite = satellite;
        Make("SpawnPoint", 0, -3, satellite.transform, "spawnPointSat");
        // Everything is wired before Prefab takes the satellite and its spawn point out of the
        // scene. In a copy, satelite points at the copy, because CopyFields remaps references
        // inside the copied hierarchy, while instanciador still points at FlyingPUps.
        flying.satelite1 = Host.Prefab(satellite);

        var countdown = Label("CuentaAtras", "");
        countdown.AddComponent<tempINICIO>().texto = countdown;
        var hacking = Label("Hacking", "P1  P2  P3  P4");
        hacking.AddComponent<canvasPlayers>().hackingTxt = hacking;
        var music = Make("Musica");
        music.AddComponent<AudioSource>();
        music.AddComponent<RandonSound>().sonidos = new[] { Clip("tema1"), Clip("tema2") };
    }

    static GameObject CameraRig()
    {
        // Tagged MainCamera so the screen prints its position. At (-7, 2, -30) it already sits
        // where Camara moves it for four bodies in their corners at distance -30.
        var rig = Make("cameraParent", tag: "MainCamera");
        rig.transform.position = new Vector3(-7, 2, -30);
        rig.AddComponent<Animation>().AddClip(new AnimationClip { name = "shake" }, "shake");
        rig.AddComponent<Camara>();
        return rig;
    }

    // The play area covers the screen, x from -38 to 24 and y from -10 to 16.
    static void PlayArea(GameObject cameraParent)
    {
        var area = Make("ZonaDeJuego", -7, 3);
        Trigger(area, 62, 26);
        var fuera = area.AddComponent<TriggerFueraZona>();
        var explosion = Make("Explosion");
        Make("Particulas", parent: explosion.transform);
        Make("Frase", parent: explosion.transform).AddComponent<TextMesh>();
        fuera.particulasExplosion = Host.Prefab(explosion);
        // The antenna sits at y 18, 2 above the top edge of the play area.
        fuera.antena = Make("Antena", -7, 18);
        fuera.cameraParent = cameraParent;
    }

    static void Ia()
    {
        // The bots get the same corners and Player tag as the players, so the camera follows them
        // as it does players.
        for (int n = 1; n <= 4; n++) Body("Bot", n).AddComponent<IA>();
        Controller();
        PlayArea(CameraRig());
        Make("SpawnPoint", -7, 11, tag: "spawnPointSat");
    }
}
