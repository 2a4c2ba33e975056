// The game's start, doing Unity's part: it builds the scenes in build order, with the objects, scripts and
// Inspector values that Unity's scenes would hold, and plays them from typed commands.
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the three scenes by hand and drives Engine from typed commands; Start must run first,
/// since Click and Status need a loaded scene and Status reads Camera.main.
/// </summary>
public static class Game
{
    // The loaded scene's buttons: the object that shows each, and the handler its onClick calls.
    static readonly Dictionary<string, (GameObject shownBy, Action onClick)> buttons = new();

    /// <summary>
    /// The builders go in build order, so LoadScene(0), (1) and (2) reach MainMenu, Level and
    /// GameOver; Engine.Start runs MainMenu at once.
    /// </summary>
    public static void Start() => Engine.Start(MainMenu, Level, GameOver);

    static void MainMenu()
    {
        NewScene();
        var menu = new GameObject("MenuInicial").AddComponent<MenuInicial>();
        // Each handler is keyed by its method name, so the commands "click Jugar" and "click
        // Salir" reach them while the menu object stays active.
        Buttons(menu.gameObject, menu.Jugar, menu.Salir);
    }

    static void Level()
    {
        var camera = NewScene();
        camera.AddComponent<AudioSource>();
        var follow = camera.AddComponent<CameraScript>();

        var ground = new GameObject("Suelo");
        ground.transform.position = new Vector3(25, -4, 0);
        // A solid collider without a body, so Physics lands falling bodies on it: a 1x1 body rests
        // at -4 + (2 + 1) / 2 = -2.5, the player's starting height.
        ground.AddComponent<Collider2D>().size = new Vector2(200, 2);

        // Instantiate copies take their field values from these prefabs, so the Speed and clips
        // set here hold for every bullet fired.
        var bullet = Prefab("Bala").AddComponent<BulletScript>();
        bullet.Speed = 10;
        bullet.Sound = new AudioClip { name = "shot" };
        var enemyBullet = Prefab("BalaLarreta").AddComponent<LarretaBullet>();
        enemyBullet.Speed = 5;
        enemyBullet.Sound1 = new AudioClip { name = "enemyShot" };

        var player = new GameObject("Milei");
        player.transform.position = new Vector3(0, -2.5f, 0);
        player.transform.localScale = new Vector3(9, 9, 1);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<Collider2D>();
        var move = player.AddComponent<MileiMove>();
        move.Speed = 5;
        move.JumpForce = 400;
        move.BulletPrefab = bullet.gameObject;
        move.TotalVidas = Enumerable.Range(0, 5).Select(i => new GameObject("Vida")).ToArray();
        follow.player = player;

        var score = new GameObject("Score");
        score.AddComponent<TextMeshProUGUI>().text = "Score: 0";
        var txt = score.AddComponent<TextScript>();
        txt.kill = new AudioClip { name = "kill" };
        txt.cKill = new AudioClip { name = "cKill" };
        txt.DKill = new AudioClip { name = "DKill" };

        var larreta = new GameObject("Larreta");
        larreta.transform.position = new Vector3(10, -2.5f, 0);
        larreta.AddComponent<Collider2D>();
        var enemy = larreta.AddComponent<LarretaScript>();
        enemy.milei = player;
        enemy.txt = txt;
        enemy.LarretaWeaponPrefab = enemyBullet.gameObject;

        var pause = new GameObject("Canvas").AddComponent<MenuPausa>();
        var pauseButton = new GameObject("BotonPausa");
        var pauseMenu = new GameObject("MenuPausa");
        // Hidden, so Click refuses Reanudar and Menu until something shows it.
        pauseMenu.SetActive(false);
        // botonPausa and menuPausa are non-public fields, set here as the Inspector would; if a
        // name no longer matches, GetField returns null and SetValue throws.
        foreach (var (field, value) in new[] { ("botonPausa", pauseButton), ("menuPausa", pauseMenu) })
            typeof(MenuPausa).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pause, value);
        Buttons(pauseButton, pause.Pausa);
        Buttons(pauseMenu, pause.Reanudar, pause.Menu);
    }

    static void GameOver()
    {
        NewScene();
        var menu = new GameObject("LostMenu").AddComponent<LostMenu>();
        Buttons(menu.gameObject, menu.VolverJugar, menu.VolverMainMenu);
    }

    // Each scene starts with its camera; the old scene's buttons are gone.
    static GameObject NewScene()
    {
        // Engine.Load has already emptied Objects; clearing the buttons too keeps the old scene's
        // handlers from being clicked.
        buttons.Clear();
        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        return camera;
    }

    // A bullet: a body without gravity and a trigger, kept out of the scene until it is instantiated.
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // The constructor put it in the scene; taken out, it gets no Start or Update and no part
        // in physics, finds or raycasts until a copy is instantiated.
        Engine.Objects.Remove(prefab);
        // No gravity, so a bullet keeps its line of flight; a trigger, so the ground does not stop
        // it and hits reach OnTriggerEnter2D.
        prefab.AddComponent<Rigidbody2D>().gravityScale = 0;
        var collider = prefab.AddComponent<Collider2D>();
        collider.size = new Vector2(.5f, .5f);
        collider.isTrigger = true;
        return prefab;
    }

    static void Buttons(GameObject shownBy, params Action[] onClick)
    {
        foreach (var handler in onClick) buttons[handler.Method.Name] = (shownBy, handler);
    }

    public static void Run(int frames, params KeyCode[] keys)
    {
        // The same keys are held in every frame, so only the first can make one go down: Run(3,
        // KeyCode.Space) after a frame without Space gives GetKeyDown(Space) in frame 1 only.
        for (int i = 0; i < frames; i++) Engine.Frame(keys);
    }

    // Presses the shown button whose onClick calls this handler, then runs one frame.
    public static bool Click(string handler)
    {
        if (!buttons.TryGetValue(handler, out var button) || !button.shownBy.activeSelf) return false;
        button.onClick();
        // This frame runs with no keys held and lets a LoadScene asked for by the handler take
        // effect before Status is read.
        Engine.Frame();
        return true;
    }

    // What the screen shows now; the sounds are those played since the last call.
    public static string Status()
    {
        var player = Object.FindObjectOfType<MileiMove>();
        var score = Object.FindObjectOfType<TextMeshProUGUI>();
        string Shown(string name) => Engine.Objects.Any(o => o.name == name && o.activeSelf) ? "on" : "off";
        string line = string.Join(" ",
            $"scene={SceneManager.GetActiveScene().buildIndex} timeScale={Time.timeScale}",
            player == null ? "player=none scale=none running=none" :
                $"player={player.transform.position.x:0.##},{player.transform.position.y:0.##} " +
                $"scale={player.transform.localScale.x} running={player.GetComponent<Animator>().GetBool("Running")}",
            $"lives={Engine.Objects.Count(o => o.name == "Vida")}",
            $"score={(score == null ? "none" : $"\"{score.text}\"")}",
            $"enemies={Object.FindObjectsOfType<LarretaScript>().Length}",
            $"bullets={Object.FindObjectsOfType<BulletScript>().Length}",
            $"enemyBullets={Object.FindObjectsOfType<LarretaBullet>().Length}",
            $"camera={Camera.main.transform.position.x:0.##}",
            $"pauseButton={Shown("BotonPausa")} pauseMenu={Shown("MenuPausa")} audioPaused={AudioListener.pause}",
            $"sounds={(Engine.Sounds.Count == 0 ? "none" : string.Join(",", Engine.Sounds))}");
        // Emptied here so the next status lists only sounds played after this one.
        Engine.Sounds.Clear();
        return line;
    }

    static void Main()
    {
        // Fixes the decimal point, so positions print as 1.5 whatever the machine's local number
        // format.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.quitting += () => Environment.Exit(0);
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // A command is either "click Handler" or a frame count followed by held key names,
            // such as "25 D Space" for 25 frames holding D and Space.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var keys = words.Skip(1).ToArray();
            string error = null;
            if (words.Length == 2 && words[0] == "click")
            {
                if (!Click(words[1])) error = $"no button shown for {words[1]}";
            }
            else if (words.Length == 0 || !int.TryParse(words[0], out int frames)) error = $"unknown command: {line}";
            else if (keys.FirstOrDefault(k => !Enum.IsDefined(typeof(KeyCode), k)) is string key) error = $"unknown key: {key}";
            else Run(frames, keys.Select(Enum.Parse<KeyCode>).ToArray());
            // A good command prints the status to standard output; an error goes to standard error
            // with no status.
            if (error == null) Console.WriteLine(Status());
            else Console.Error.WriteLine(error);
        }
    }
}
