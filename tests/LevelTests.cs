/*
 * Runs the level through Game.Start and Game.Run and checks the fighters: factions and targets,
 * sight through walls, deaths and the End destination, spawn zones, the elevator, the level exit,
 * the turret's bursts and the gunship's path. Fighters is rebuilt from Engine.objects on each
 * read, so it reflects what the last run made or destroyed, and PlayerTests reuses it to clear the
 * level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    internal static AI_Base[] Fighters => Engine.objects.Select(g => g.GetComponent<AI_Base>()).OfType<AI_Base>().ToArray();
    /// <summary>
    /// OrderBy is stable, so ties go to the fighter that comes earlier in Engine.objects.
    /// </summary>
    static AI_Base At(float x, float z) => Fighters.OrderBy(a => Vector3.Distance(a.transform.position, new Vector3(x, 0, z))).First();
    static int State(Component c) => c.GetComponentInChildren<Animator>().GetInteger("State");

    [Fact]
    public void FightersTakeSidesFightDieAndHeadForTheEnd()
    {
        Game.Start();
        Game.Run("x90");
        AI_Base[] bad = Fighters.Where(a => a.gameObject.name.StartsWith("Bad")).ToArray();
        Assert.Equal(2, bad.Length);
        Assert.All(bad, a => Assert.Contains(a.gameObject, Faction.bad));
        Assert.All(Fighters.Except(bad), a => Assert.Contains(a.gameObject, Faction.good));
        Assert.Contains(Scenes.player, Faction.good);
        Assert.All(Fighters, a => Assert.Contains(a.target, a.GetComponent<Faction>().gs));
        Assert.All(Fighters, a => Assert.InRange(State(a), 0, 3));
        // Up to 150 more calls, stopping once any bullet clone is below z 50; the Assert after the
        // loop fails if none got there.
        for (int i = 0; i < 150 && !Engine.objects.Any(g => g.name == "Bullet(Clone)" && g.transform.position.z < 50); i++)
        {
            Game.Run("");
        }
        Assert.Contains(Engine.objects, g => g.name == "Bullet(Clone)" && g.transform.position.z < 50);
        foreach (AI_Base a in bad)
        {
            a.GetComponent<Health>().Hurt(100);
            Assert.DoesNotContain(Faction.bad, g => ReferenceEquals(g, a.gameObject));
        }
        Game.Run("x30");
        // Exactly two unparented Body objects must remain, each in State 4, a value outside the 0
        // to 3 allowed for live fighters above.
        Assert.Equal(new[] { 4, 4 }, Engine.objects.Where(g => g.name == "Body" && g.transform.parent == null).Select(g => g.GetComponent<Animator>().GetInteger("State")));
        Vector3 end = GameObject.FindGameObjectWithTag("End").transform.position;
        Assert.All(Fighters, a => Assert.InRange(Vector3.Distance(a.GetComponent<NavMeshAgent>().destination, end), 0, 7.1));
    }

    [Fact]
    public void WallsBlockSightAndTheNearestVisibleEnemyIsChosen()
    {
        Game.Start();
        Game.Run("x52");
        Game.Run("escape");
        AI_Base good = At(-5, 20);
        AI_Funcs eyes = good.GetComponent<AI_Funcs>();
        Assert.False(eyes.CheckLOS(At(-5, 35).gameObject));
        Assert.True(eyes.CheckLOS(At(5, 35).gameObject));
        // From (-5, 20) the hidden fighter is 15 units away and the visible one about 18.0, so
        // GetEnemy must skip the nearer one it cannot see.
        good.target = null;
        eyes.GetEnemy();
        eyes.GetEnemy();
        Assert.Same(At(5, 35).gameObject, good.target);
        Assert.True(good.LOS);
    }

    [Fact]
    public void ZonesSpawnOnceLiftOnlyThePlayerAndChangeTheLevel()
    {
        PlayerTests.Level();
        Scenes.player.transform.position = new Vector3(0, 1, 8);
        Game.Run("w x30");
        Assert.Single(Engine.objects, g => g.GetComponent<Spawn_Funcs>() != null);
        Assert.Equal(3, Fighters.Count(a => a.transform.position.z > 45));
        Assert.False(Engine.objects.Single(g => g.name == "Zone" && g.transform.position.z == 10).GetComponent<Collider>().enabled);
        // A fighter copy on this spot must leave the elevator at -0.25, while the player on the
        // same spot rides it about 10 up to 9.75.
        GameObject.Instantiate(Fighters[0].gameObject, new Vector3(-12, 0, 5), Quaternion.identity);
        Game.Run("x10");
        Assert.Equal(-.25f, Scenes.elevator.transform.position.y);
        Scenes.player.transform.position = new Vector3(-12, 1.1f, 5);
        Game.Run("x200");
        Assert.Equal(9.75f, Scenes.elevator.transform.position.y, 0.01);
        Assert.Equal(11, Scenes.player.transform.position.y, 0.1);
        Scenes.player.transform.position = new Vector3(0, 1, 95);
        Game.Run("w x60");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TurretFiresDriftingBurstsAndGunshipReturnsToItsStart()
    {
        PlayerTests.Level();
        Transform turret = Scenes.barrel.transform.parent.parent;
        List<int> bursts = new List<int>();
        int shots = 0, quiet = 0, returns = 0;
        Vector3 start = new Vector3(0, 40, 0), ship = Scenes.ship.transform.position;
        for (int i = 0; i < 900; i++)
        {
            Game.Run("");
            int now = Scenes.barrel.GetComponent<AudioSource>().played;
            if (now > shots)
            {
                // A call with shots sets quiet to -1, so quiet++ gives 0; after 80 silent calls it
                // reads 80, so the next shot opens a burst, and any gap over 40 must be at least
                // 75.
                if (quiet > 40 || bursts.Count == 0)
                {
                    Assert.True(quiet >= 75 || bursts.Count == 0);
                    bursts.Add(0);
                }
                bursts[^1] += now - shots;
                quiet = -1;
            }
            quiet++;
            shots = now;
            // (y + 180) % 360 in 160..200 keeps the yaw within 20 degrees of 0 across the wrap: y
            // 350 gives 170, y 10 gives 190.
            Assert.InRange((turret.GetChild(0).localEulerAngles.y + 180) % 360, 160, 200);
            Assert.InRange(turret.localEulerAngles.x, 305, 325);
            Vector3 p = Scenes.ship.transform.position;
            // Exactly one call may lower the ship's z, and each position must stay within 1.5
            // degrees of the +z line from (0, 40, 0).
            returns += p.z < ship.z ? 1 : 0;
            Assert.InRange(Vector3.Angle(p - start, Vector3.forward), 0, 1.5);
            ship = p;
        }
        // The last burst may be cut off by the end of the loop, so only the others must hold 4 to
        // 7 shots.
        Assert.All(bursts.SkipLast(1), n => Assert.InRange(n, 4, 7));
        Assert.InRange(bursts.Count, 3, 8);
        Assert.Equal(1, returns);
    }
}
