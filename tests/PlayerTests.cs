/*
 * Tests the player on the level with every fighter removed: walking and turning, pitch limits,
 * jumps, zoom, firing and gun swaps, bullets, death and restart, and pause. Each test starts with
 * Level(), sends inputs as Game.Run strings, and reads positions, health, animator states and
 * Shots, which is the AudioSource play count summed over all guns.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests
{
    static Vector3 Pos => Scenes.player.transform.position;
    static Health Health => Scenes.player.GetComponent<Health>();
    static int Shots => Scenes.guns.Sum(g => g.GetComponent<AudioSource>().played);

    /// <summary>
    /// x52 goes past the 10 + 38 + 3 = 51 after which LoadingTests sees the Level scene; LevelTests
    /// also calls this to get a level without fighters.
    /// </summary>
    public static void Level()
    {
        Game.Start();
        Game.Run("x52");
        foreach (AI_Base fighter in LevelTests.Fighters)
        {
            Object.Destroy(fighter.gameObject);
        }
        Game.Run("x28");
    }

    /// <summary>
    /// Sends first, then 150 empty calls with space on the 16th (i == 15), and returns the highest
    /// y seen, counting the height before first.
    /// </summary>
    static float Peak(string first)
    {
        float peak = Pos.y;
        Game.Run(first);
        for (int i = 0; i < 150; i++)
        {
            Game.Run(i == 15 ? "space" : "");
            peak = System.Math.Max(peak, Pos.y);
        }
        return peak;
    }

    [Fact]
    public void WalksTurnsFallsAndJumps()
    {
        Level();
        Assert.Equal(1, Pos.y, 0.05);
        Game.Run("w x50");
        Assert.Equal(3, Pos.z, 0.1);
        // mx-9 must turn the player to yaw 270, so the same walk then moves 3 along -x instead of
        // +z.
        Game.Run("mx-9");
        Game.Run("w x50");
        Assert.Equal(270, Scenes.player.transform.eulerAngles.y, 0.1);
        Assert.Equal(-3, Pos.x, 0.1);
        Assert.InRange(Peak("space"), 5.5, 6.5);
        Assert.Equal(1, Pos.y, 0.05);
    }

    [Fact]
    public void PitchIsClampedAndJumpsNeedGroundAndHeadroom()
    {
        Level();
        // Both mouse moves must end at a limit: 80, and 280, which is -80 wrapped into 0..360.
        Game.Run("my-20");
        Game.Run("");
        Assert.Equal(80, Scenes.cam.transform.localEulerAngles.x, 0.1);
        Game.Run("my40");
        Game.Run("");
        Assert.Equal(280, Scenes.cam.transform.localEulerAngles.x, 0.1);
        float once = Peak("space");
        Game.Run("x10");
        Assert.Equal(once, Peak("space"), 0.2);
        // After d x100 the jump must peak at only 1.5 to 2; after a x100, and with a 0.04 fixed
        // step, it must again reach 5 to 7.
        Game.Run("d x100");
        Assert.InRange(Peak("space"), 1.5, 2);
        Game.Run("a x100");
        Time.fixedDeltaTime = 0.04f;
        Assert.InRange(Peak(""), 5, 7);
        Assert.InRange(Peak("x1"), 5, 7);
    }

    [Fact]
    public void Fire2ZoomsWhileHeld()
    {
        Level();
        Game.Run("mouse1 x3");
        Assert.Equal(30, Scenes.cam.GetComponent<Camera>().fieldOfView);
        Game.Run("");
        Assert.Equal(60, Scenes.cam.GetComponent<Camera>().fieldOfView);
    }

    [Fact]
    public void GunsFireFromTheMuzzleWithRecoilAndFlash()
    {
        Level();
        Game.Run("mouse0");
        Assert.Equal(1, Shots);
        Assert.Equal(1, Scenes.holder.GetComponent<Animator>().GetInteger("State"));
        Assert.True(Scenes.guns[0].transform.GetComponentInChildren<Renderer>().enabled);
        // A shot sets holder State 1, lights the muzzle renderer and plays at a pitch within 0.02
        // of 1; after x5 the state and the light are both off.
        Assert.InRange(Scenes.guns[0].GetComponent<AudioSource>().pitch, 0.98f, 1.02f);
        GameObject shot = Engine.objects.Last(g => g.name == "Bullet(Clone)");
        Assert.True(Vector3.Distance(shot.transform.position, Scenes.guns[0].transform.position) < 1);
        Game.Run("x5");
        Assert.Equal(0, Scenes.holder.GetComponent<Animator>().GetInteger("State"));
        Assert.False(Scenes.guns[0].transform.GetComponentInChildren<Renderer>().enabled);
        Game.Run("mouse0 x45");
        Assert.Equal(9, Shots);
        Game.Run("3");
        Assert.Equal(new[] { false, false, true }, Scenes.guns.Select(g => g.activeSelf));
    }

    [Fact]
    public void SemiAutomaticFiresOneBurstAPressAndNoSwapWhileFiring()
    {
        Level();
        Game.Run("2");
        Game.Run("mouse0 x50");
        // Holding fire on gun 2 gives one burst of 3 shots; pressing 3 while firing keeps gun 2,
        // and a fresh press after release fires 3 more.
        Assert.Equal(3, Shots);
        Game.Run("mouse0 3 x5");
        Assert.True(Scenes.guns[1].activeSelf);
        Game.Run("");
        Game.Run("mouse0 x50");
        Assert.Equal(6, Shots);
    }

    [Fact]
    public void BulletsHurtOrEndInABlast()
    {
        Level();
        GameObject shot = Object.Instantiate(Scenes.bullet, Pos + new Vector3(0, 0, 2), Quaternion.LookRotation(new Vector3(0, 0, -1)));
        Game.Run("x10");
        // A bullet made 2 units ahead and facing the player must leave hp between 80 and 82 and be
        // destroyed.
        Assert.InRange(Health.hp, 80, 82);
        Assert.False(shot);
        Game.Run("mx18");
        Game.Run("mouse0");
        Game.Run("x20");
        // A shot after mx18 must end in a blast beyond z -9, and a shot after my20 must last past
        // 90 calls and be gone 20 later.
        Assert.Contains(Engine.objects, g => g.name == "Blast(Clone)" && g.transform.position.z < -9);
        Game.Run("my20");
        Game.Run("mouse0");
        shot = Engine.objects.Last(g => g.name == "Bullet(Clone)");
        Game.Run("x90");
        Assert.True(shot);
        Game.Run("x20");
        Assert.False(shot);
        Assert.Equal(100, Health.hp);
    }

    [Fact]
    public void DeathDropsTheCameraAndRestartsTheLevel()
    {
        Level();
        Health.Hurt(100);
        Game.Run("");
        // Destroyed objects test false; the camera must drop more than 5 before the player
        // returns, and r must replace the player with a new object.
        Assert.False(Scenes.player);
        Assert.False(Scenes.holder);
        float y = Scenes.cam.transform.position.y;
        Game.Run("x140");
        Assert.True(Scenes.cam.transform.position.y < y - 5);
        Game.Run("x10");
        Assert.True(Scenes.player);
        Game.Run("r x25");
        GameObject before = Scenes.player;
        Game.Run("");
        Assert.NotSame(before, Scenes.player);
    }

    [Fact]
    public void PauseStopsTimeAndInputAndShowsTheCursor()
    {
        Level();
        Game.Run("escape");
        Game.Run("w mx5 mouse0 2 x50");
        // While paused, walking, firing and the gun swap must all have no effect.
        Assert.Equal((0, CursorLockMode.None, true), (Time.timeScale, Cursor.lockState, Cursor.visible));
        Assert.Equal(0, Pos.z, 0.01);
        Assert.Equal((0, true), (Shots, Scenes.guns[0].activeSelf));
        Game.Run("escape");
        Game.Run("w x50");
        Assert.Equal((1, CursorLockMode.Locked, false), (Time.timeScale, Cursor.lockState, Cursor.visible));
        Assert.Equal(3, Pos.z, 0.1);
    }
}
