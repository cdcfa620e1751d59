/*
 * Drives the game through Game.Run, feeding batches of frames with held input and checking the
 * status line or the objects and components left behind. xUnit makes a new instance for each test,
 * so the constructor reloads the scene and runs one frame before every test, giving each a freshly
 * built arena and player.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

// One class, as the engine's state is static.
public class GameTests
{
    move p;

    public GameTests()
    {
        Load();
        // This frame runs Build; player must be read after it, as each load makes a new one.
        Run("1");
        p = player;
    }

    [Fact]
    public void MenuWaitsForPlay()
    {
        Run("9, X=1");
        // The assertion holds only if the nine frames of input before play leave the player
        // unmoved.
        Assert.EndsWith("at (0.0, 0.0, 20.0) facing 0", Run("50, X=1, play"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void MoveTurnJump()
    {
        Run("5, play, Mouse X=0.9");
        Assert.EndsWith("at (10.0, 0.0, -10.0) facing 90", Run("25, X=1, Y=1"));
        Run("1, Jump");
        Run("1");
        Assert.Equal(4.9, p.GetComponent<Rigidbody>().velocity.y, 1);
        Assert.Contains("0.0, -10.0)", Run("99"));
    }

    [Fact]
    public void ShootThroughPlayerAndUlt()
    {
        spawner.gameObject.SetActive(false);
        Assert.Contains("reload 0.04", Run("11, play, Mouse0"));
        // Instantiate adds its new object last in Engine.objects, so this is the bullet just
        // fired.
        GameObject b = Engine.objects[^1];
        Assert.Equal(10, b.transform.position.z, 1);
        // 1470 frames are 29.4 seconds of game time.
        Run("1470");
        Assert.DoesNotContain(b, Engine.objects);
        Run("30, Mouse0");
        Assert.Equal(300, Engine.objects[^1].GetComponent<bullet>().damage);
    }

    [Fact]
    public void WavesChaseAndHurt()
    {
        Assert.Contains("wave 0.50", Run("250, play"));
        Run("255");
        Assert.Equal(1, Engine.objects[^1].GetComponent<Slider>().value);
        Run("1000");
        Assert.True(p.hp < 100 && p.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void KillsAndWin()
    {
        // The copy of the disabled enemy template is active at once, as Instantiate in the stub
        // does not copy the active state.
        enemy e = Object.Instantiate(spawner.ennemy, new Vector3(0, 0, 8), new Quaternion()).GetComponent<enemy>();
        e.player = p.transform;
        e.hp = 30;
        p.killed = 9;
        Assert.StartsWith("FPS : 60 | YOU WIN", Run("20, play, Mouse0"));
    }

    [Fact]
    public void TakeBase()
    {
        Run("5, play, Mouse X=0.45");
        Run("130, X=1");
        Assert.Contains("taken", Run("250"));
        Run("500");
        Assert.DoesNotContain(Engine.objects, g => g.activeSelf && g.GetComponent<enemy>());
    }

    [Fact]
    public void HealCappedReturnsAndRegen()
    {
        p.hp = 90;
        Assert.Contains("hp 100.0", Run("6, play, X=1"));
        p.hp = 50;
        Assert.Matches("hp 60.2 . life 0.60 .* dark 0.40", Run("510"));
        Assert.Equal(8, p.heal.transform.position.z);
    }

    [Fact]
    public void BorderShrinksAndHurts()
    {
        Assert.Contains("border 124.2", Run("200, play, X=-1"));
        Assert.True(p.hp < 99);
    }

    [Fact]
    public void LoseAndRestart()
    {
        p.hp = 0;
        Assert.StartsWith("FPS : 60 | YOU LOSE", Run("1, play"));
        Assert.Equal(0, p.damageMat.GetFloat("_softness"));
        Run("1, Return");
        Assert.StartsWith("FPS : 60 |  | kills 0/10 | hp 100.0", Run("1"));
    }

    [Fact]
    public void FpsCounter()
    {
        Assert.StartsWith("FPS : 50", Run("1, play"));
    }
}
