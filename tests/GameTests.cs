// One test a job of ../shared/JOBS.md, played through the scenes that the game's start builds, then the rules that
// those jobs rest on.
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share Engine's static state; each begins with Game.Start, itself or through Play,
/// which resets time, input, sounds and the loaded scene.
/// </summary>
public class GameTests
{
    static T One<T>() where T : Component => Object.FindObjectOfType<T>();
    static int Count<T>() where T : Component => Object.FindObjectsOfType<T>().Length;
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    static Transform Player => One<MileiMove>().transform;
    static bool Shown(string name) => Engine.Objects.Single(o => o.name == name).activeSelf;

    // The game scene as Jugar loads it, half a second in.
    static MileiMove Play()
    {
        // Clicking Jugar runs one frame and Run(25) 25 more, so game time is 26 × 0.02 = 0.52 s;
        // clearing Sounds leaves only what each test plays next.
        Game.Start();
        Click("Jugar");
        Run(25);
        Engine.Sounds.Clear();
        return One<MileiMove>();
    }

    static void Die()
    {
        // One Hit per Vida that Level creates; the extra frame lets a scene load asked for during
        // the hits take effect.
        for (int i = 0; i < 5; i++) One<MileiMove>().Hit();
        Run(1);
    }

    [Fact]
    public void MainMenuPlaysAndQuits()
    {
        Game.Start();
        Time.timeScale = 0;
        AudioListener.pause = true;
        Assert.True(Click("Jugar"));
        Assert.Equal((1, 1f, false), (Scene, Time.timeScale, AudioListener.pause));
        Game.Start();
        var log = new StringWriter();
        bool quit = false;
        Console.SetError(log);
        Application.quitting += () => quit = true;
        Click("Salir");
        Assert.True(quit);
        Assert.StartsWith("Salir...", log.ToString());
    }

    [Fact]
    public void PlayerRunsFacingTheWayItMoves()
    {
        var animator = Play().GetComponent<Animator>();
        // 50 frames of 0.02 s at Speed 5 move the player about 1 s × 5 = 5 units from x 0.
        Run(50, KeyCode.D);
        Assert.Equal((5f, 9f, true), (MathF.Round(Player.position.x), Player.localScale.x, animator.GetBool("Running")));
        // Ten frames back take 0.2 s × 5 = 1 unit off, to x 4, and the key-free frame after is
        // expected to stop Running.
        Run(10, KeyCode.LeftArrow);
        Run(1);
        Assert.Equal((4f, -9f, false), (MathF.Round(Player.position.x), Player.localScale.x, animator.GetBool("Running")));
        Run(1, KeyCode.W, KeyCode.D);
        Run(20, KeyCode.D);
        Assert.False(animator.GetBool("Running"));
    }

    [Fact]
    public void CameraFollowsThePlayersX()
    {
        Play();
        Run(30, KeyCode.D);
        Run(1);
        var camera = Camera.main.transform.position;
        Assert.Equal((Player.position.x, 0f, -10f), (camera.x, camera.y, camera.z));
    }

    [Fact]
    public void JumpsOnlyFromTheGround()
    {
        var body = Play().GetComponent<Rigidbody2D>();
        // 0.4 s after one frame with W, the player is above -1; a second W in the air adds no
        // force, so gravity alone lowers the velocity, by 9.81 × 0.02 ≈ 0.2.
        Run(1, KeyCode.W);
        Run(20);
        Assert.True(Player.position.y > -1);
        var rising = body.velocity.y;
        Run(1, KeyCode.W);
        Assert.True(body.velocity.y < rising);
    }

    [Fact]
    public void ShootsAheadEveryFourTenthsOfASecond()
    {
        Play();
        Run(1, KeyCode.Space);
        var bullet = One<BulletScript>();
        Assert.Equal((1.5f, -2.7f, 5f), (bullet.transform.position.x, bullet.transform.position.y, bullet.transform.localScale.x));
        // Space stays held, so it goes down only in the first frame; one bullet through 20 frames
        // (0.4 s) and two by 30 show firing continues while held.
        Run(19, KeyCode.Space);
        Assert.Equal(1, Count<BulletScript>());
        Run(10, KeyCode.Space);
        Assert.Equal((2, 10f), (Count<BulletScript>(), bullet.GetComponent<Rigidbody2D>().velocity.x));
        Assert.Equal(["shot", "shot"], Engine.Sounds);
        Run(40);
        Run(1, KeyCode.A);
        Run(1, KeyCode.Space);
        bullet = One<BulletScript>();
        Assert.Equal((Player.position.x - 1.5f, -5f), (bullet.transform.position.x, bullet.transform.localScale.x));
        // Destroy removes an object at the end of the frame in which its delay has passed: this
        // bullet outlasts 45 frames but not 51.
        Run(45);
        Assert.True(bullet != null);
        Run(6);
        Assert.True(bullet == null);
    }

    [Fact]
    public void SecondHitKillsTheEnemyAndScores()
    {
        Play();
        Run(1, KeyCode.Space);
        // At 10 units a second from x 1.5, a bullet covers the 8.5 units to the enemy at x 10
        // within 40 frames; the first hit leaves it alive.
        Run(40);
        Assert.Equal((0, 1, "Score: 0"), (Count<BulletScript>(), Count<LarretaScript>(), One<TextMeshProUGUI>().text));
        Run(1, KeyCode.Space);
        Run(40);
        Assert.Equal((0, 0, "Score: 1"), (Count<BulletScript>(), Count<LarretaScript>(), One<TextMeshProUGUI>().text));
        // With ten more points the score runs 1 to 11; the expected sounds play cKill in place of
        // kill at 5 and DKill at 10.
        for (int i = 0; i < 10; i++) One<TextScript>().SumarPuntos(1);
        Assert.Equal(["shot", "shot", "kill", "kill", "kill", "kill", "cKill", "kill", "kill", "kill", "kill", "DKill", "kill"], Engine.Sounds);
    }

    [Fact]
    public void EnemyFacesAndShootsThePlayerOnlyWhenNear()
    {
        Play();
        var enemy = One<LarretaScript>().transform;
        // Ten units apart for 2 s, the enemy fires nothing and faces left.
        Run(100);
        Assert.Equal((0, -10f), (Count<LarretaBullet>(), enemy.localScale.x));
        Player.position = new Vector3(13, -2.5f, 0);
        Run(1);
        Assert.Equal(10f, enemy.localScale.x);
        // After the player moves 30 units away, a single enemy bullet is expected; it outlasts 95
        // more frames but not 100.
        Player.position = new Vector3(-20, -2.5f, 0);
        Run(1);
        Assert.Equal(5f, One<LarretaBullet>().GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(["enemyShot"], Engine.Sounds);
        Run(95);
        Assert.Equal(1, Count<LarretaBullet>());
        Run(5);
        Assert.Equal(0, Count<LarretaBullet>());
    }

    [Fact]
    public void EnemyBulletsTakeLivesLastFirstAndTheFifthEndsTheGame()
    {
        var lives = Play().TotalVidas;
        // 60 frames holding D move the player about 6 units, near the enemy at x 10; 30 frames
        // later one bullet has taken lives[4], the last Vida.
        Run(60, KeyCode.D);
        Run(30);
        Assert.Equal((4, 0), (lives.Count(v => v != null), Count<LarretaBullet>()));
        Assert.True(lives[4] == null);
        // Three more stretches of 41 frames take lives[3] to lives[1]; only lives[0] remains and
        // the scene is still 1.
        Run(41 * 3);
        Assert.True(lives[0] != null && lives[1] == null);
        Assert.Equal(1, Scene);
        Run(30);
        Assert.Equal((2, 0f), (Scene, Time.timeScale));
    }

    [Fact]
    public void EnemiesSpawnCopiesEveryTenSecondsWhileFewerThanFiveLive()
    {
        Play();
        // At x -70 the player is 80 units from the enemy, so it does not shoot.
        Player.position = new Vector3(-70, -2.5f, 0);
        var enemy = One<LarretaScript>();
        // Counting the 26 frames of Play, Time.time is about 9.94 s after these 471 frames and
        // 10.14 s after the next 10.
        Run(471);
        Assert.Equal(1, Count<LarretaScript>());
        Run(10);
        var copy = Object.FindObjectsOfType<LarretaScript>().Single(e => e != enemy).transform.position;
        Assert.Equal(-2.5f, copy.y);
        Assert.InRange(copy.x, 0, 50);
        Run(2000);
        Assert.Equal(5, Count<LarretaScript>());
        enemy.Hit();
        enemy.Hit();
        Run(2);
        Assert.Equal((true, 5), (enemy == null, Count<LarretaScript>()));
    }

    [Fact]
    public void PauseStopsTheGameUntilResumed()
    {
        Play();
        // Pausa sets timeScale 0, so deltaTime is 0 and Engine skips FixedUpdate and Physics; the
        // 100 frames that follow move nothing.
        Run(20);
        Assert.True(Click("Pausa"));
        Player.position = new Vector3(6, -2.5f, 0);
        Run(100, KeyCode.D, KeyCode.Space);
        Assert.Equal((0f, true, false, true), (Time.timeScale, AudioListener.pause, Shown("BotonPausa"), Shown("MenuPausa")));
        Assert.Equal((6f, 0, 0), (Player.position.x, Count<BulletScript>(), Count<LarretaBullet>()));
        Assert.True(Click("Reanudar"));
        Assert.Equal((1f, false, true, false), (Time.timeScale, AudioListener.pause, Shown("BotonPausa"), Shown("MenuPausa")));
        // 5 frames at 5 units a second add 0.5, from 6 to 6.5, and each side fires once.
        Run(5, KeyCode.D, KeyCode.Space);
        Assert.Equal((6.5f, 1, 1), (MathF.Round(Player.position.x, 1), Count<BulletScript>(), Count<LarretaBullet>()));
        Click("Pausa");
        Assert.True(Click("Menu"));
        Assert.Equal((0, 0f), (Scene, Time.timeScale));
    }

    [Fact]
    public void GameOverMenuReplaysOrGoesToTheMainMenu()
    {
        Play();
        Die();
        Assert.True(Click("VolverJugar"));
        Assert.Equal((1, 1f, 5), (Scene, Time.timeScale, One<MileiMove>().TotalVidas.Length));
        Die();
        Assert.True(Click("VolverMainMenu"));
        Assert.Equal((0, 0f), (Scene, Time.timeScale));
    }
}
