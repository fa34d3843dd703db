// The scenes of the build settings, built in code as the Unity editor would hold them: each object, field and
// event listener is set here as it would be in the inspector. Layers: 0 Default, 1 Player, 2 Enemy.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public static class Scenes
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static GameObject player, cam, holder, bullet, elevator, barrel, ship;
    public static GameObject[] guns;

    /// <summary>
    /// Writes a field by name through reflection and returns the same component, so calls nest:
    /// Set(Set(c, "a", x), "b", y) sets a, then b. A misspelled name makes GetField return null and
    /// SetValue then throws, so a wrong name fails while the scene is being built. The value must
    /// already have the field's type, which is why numbers are written as 30f or .5f.
    /// </summary>
    static T Set<T>(T component, string field, object value)
    {
        component.GetType().GetField(field, Fields).SetValue(component, value);
        return component;
    }

    /// <summary>
    /// Returns the event object held in the field itself, so listeners added to the result go onto
    /// the component's own event. AddComponent fills every empty serialized event, so the field is
    /// not null here.
    /// </summary>
    static E On<E>(object component, string field) => (E)component.GetType().GetField(field, Fields).GetValue(component);

    /// <summary>
    /// The parent is set before localPosition, so the position is taken relative to the parent. A
    /// null parent gives a root object placed at that world position.
    /// </summary>
    static GameObject Make(string name, GameObject parent, Vector3 position)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = position;
        return g;
    }

    static BoxCollider Box(string name, GameObject parent, Vector3 position, Vector3 size)
    {
        BoxCollider c = Make(name, parent, position).AddComponent<BoxCollider>();
        c.size = size;
        return c;
    }

    /// <summary>
    /// DelayLoad's load event calls Changelevel with NextLevel 1, which is the second entry of the
    /// scene list, "Level".
    /// </summary>
    public static void Loading()
    {
        GameObject screen = new GameObject("Loading Screen");
        screen.AddComponent<ScreenRender>().aTexture = new Texture { name = "blank" };
        SceneChange change = screen.AddComponent<SceneChange>();
        change.NextLevel = 1;
        On<UnityEvent>(screen.AddComponent<DelayLoad>(), "load").AddListener(change.Changelevel);
    }

    public static void Level()
    {
        // Prefabs stay out of Engine.objects, so they get no messages, physics or triggers and
        // serve only as templates for Instantiate. The bullet must exist before Bot runs, because
        // Bot reads the static bullet field.
        GameObject blast = Engine.Prefab("Blast");
        bullet = Engine.Prefab("Bullet");
        Set(Set(Set(bullet.AddComponent<Bullet>(), "blast", blast), "speed", 30f), "time", 2f);
        BoxCollider hit = bullet.AddComponent<BoxCollider>();
        hit.size = new Vector3(.2f, .2f, .2f);
        hit.isTrigger = true;

        // The ground spans x -20..20 and z -10..110 with its top at y 0. Side walls sit just
        // outside x ±20 and a back wall just behind z -10, all 6 high. The untagged-free "End"
        // marker stands at z 100.
        Box("Ground", null, new Vector3(0, -.5f, 50), new Vector3(40, 1, 120));
        Box("Wall", null, new Vector3(-20.5f, 3, 50), new Vector3(1, 6, 120));
        Box("Wall", null, new Vector3(20.5f, 3, 50), new Vector3(1, 6, 120));
        Box("Wall", null, new Vector3(0, 3, -10.5f), new Vector3(40, 6, 1));
        Box("Ceiling", null, new Vector3(6, 3.5f, 0), new Vector3(4, 1, 4));
        Box("Wall", null, new Vector3(-5, 3, 27.5f), new Vector3(3, 6, 1));
        Make("End", null, new Vector3(0, 0, 100)).tag = "End";

        // Layer 1 is Player, which keeps the player out of its own jump mask.
        player = Make("Player", null, new Vector3(0, 2, 0));
        player.tag = "Player";
        player.layer = 1;
        player.AddComponent<CharacterController>();
        // The camera is a child 0.7 above the player's origin. Its rigidbody is kinematic with
        // gravity off, so physics does not move it.
        cam = Make("Camera", player, new Vector3(0, .7f, 0));
        cam.AddComponent<Camera>();
        CameraFuncs view = cam.AddComponent<CameraFuncs>();
        Rigidbody body = cam.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        holder = Make("Guns", cam, Vector3.zero);
        holder.AddComponent<Animator>();
        WeaponUser user = holder.AddComponent<WeaponUser>();
        guns = new GameObject[3];
        // Gun1 has automatic on, burst 1 and rof .1; Gun2 has burst 3 and rof .1; Gun3 has burst 1
        // and rof .5. Each gun's Shoot event calls GunFuncs.Fire, GunRecoil.Fire and
        // MuzzleFlash.Fire, in that order.
        for (int i = 0; i < 3; i++)
        {
            GameObject gun = guns[i] = Make("Gun" + (i + 1), holder, new Vector3(.3f, -.3f, .8f));
            Weapon weapon = Set(Set(Set(gun.AddComponent<Weapon>(), "automatic", i == 0), "burst", i == 1 ? 3 : 1), "rof", i == 2 ? .5f : .1f);
            GunFuncs funcs = Set(Set(gun.AddComponent<GunFuncs>(), "bullet", bullet), "shootClip", new AudioClip());
            gun.AddComponent<AudioSource>();
            GameObject muzzle = Make("Muzzle Flash", gun, new Vector3(0, 0, .3f));
            muzzle.AddComponent<Renderer>();
            foreach (UnityAction shot in new UnityAction[] { funcs.Fire, gun.AddComponent<GunRecoil>().Fire, muzzle.AddComponent<MuzzleFlash>().Fire })
            {
                On<UnityEvent>(weapon, "Shoot").AddListener(shot);
            }
            On<UnityEvent>(user, "gun" + (i + 1)).AddListener(weapon.Fire);
            On<UnityEvent>(user, "up" + (i + 1)).AddListener(weapon.FireUp);
        }
        // Shoot and Discon are replaced by the very same event objects as gun1 and up1, so
        // invoking them reaches Gun1's Fire and FireUp.
        Set(Set(Set(user, "guns", guns), "Shoot", On<UnityEvent>(user, "gun1")), "Discon", On<UnityEvent>(user, "up1"));
        // Only Gun1 stays active. Status reports the first active gun's index plus one, which
        // gives 1 here.
        guns[1].SetActive(false);
        guns[2].SetActive(false);

        // A LayerMask of 1 has only bit 0 set, so only Default-layer colliders count for jumping.
        Human_Ctrl ctrl = Set(Set(player.AddComponent<Human_Ctrl>(), "cameraObject", cam), "maskJump", (LayerMask)1);
        Pl_Input input = player.AddComponent<Pl_Input>();
        Set(player.AddComponent<Faction>(), "goodChar", true);
        Health health = Set(Set(player.AddComponent<Health>(), "regen", true), "skeleton", cam);
        PauseGame pause = player.AddComponent<PauseGame>();
        // All three equip events go to the same Equip method, which receives the number through
        // IntPass.
        On<Vector3Pass>(input, "_2dMovement").AddListener(ctrl.Move);
        On<Vector3Pass>(input, "_3dLook").AddListener(ctrl.Look);
        for (int i = 1; i <= 3; i++)
        {
            On<IntPass>(input, "_Equip" + i).AddListener(user.Equip);
        }
        // Each entry is a component, the name of its event field and a listener. AnimDie appears
        // twice, so view.Die runs before view.Restart.
        foreach ((object component, string field, UnityAction call) in new (object, string, UnityAction)[]
        {
            (input, "_Jump", ctrl.Jump), (input, "_Fire2Down", view.ZoomIn), (input, "_Fire2Up", view.ZoomOut),
            (input, "_Fire1Down", user.Fire), (input, "_Fire1Up", user.FireUp), (input, "_Pause", pause.Pause),
            (input, "Restart", view.RestartFast), (health, "AnimDie", view.Die), (health, "AnimDie", view.Restart),
        })
        {
            On<UnityEvent>(component, field).AddListener(call);
        }

        // Good bots stand at x -5 and 5, z 20, facing +z. Bad bots stand at z 35 and are rotated
        // to face -z, back toward the player's start.
        GameObject good = Bot("Good Bot", true), bad = Bot("Bad Bot", false);
        foreach (float x in new[] { -5f, 5f })
        {
            GameObject.Instantiate(good, new Vector3(x, 0, 20), Quaternion.identity);
            GameObject.Instantiate(bad, new Vector3(x, 0, 35), Quaternion.LookRotation(new Vector3(0, 0, -1)));
        }
        // The spawner's own Spawn_Funcs has an empty bots array. The three spawn points at local x
        // -6, 0 and 6 each get both bot prefabs. With the spawner, Status counts four spawners at
        // the start.
        GameObject spawner = Make("Spawner", null, new Vector3(0, 0, 50));
        Spawn_Funcs spawns = spawner.AddComponent<Spawn_Funcs>();
        for (int i = -1; i <= 1; i++)
        {
            Set(Make("Spawn Point", spawner, new Vector3(i * 6, 0, 0)).AddComponent<Spawn_Funcs>(), "bots", new[] { good, bad });
        }
        // This zone is not limited to the player. It spans the full width at z 10, and entering it
        // calls MassSpawn on the spawner at z 50.
        Zone(null, new Vector3(0, 2, 10), new Vector3(40, 4, 1), false).AddListener(spawns.MassSpawn);
        // The elevator's top is at y 0, level with the ground. Its zone is a child, so it moves
        // with the platform and only reacts to the player.
        elevator = Box("Elevator", null, new Vector3(-12, -.25f, 5), new Vector3(4, .5f, 4)).gameObject;
        Zone(elevator, new Vector3(0, 1.5f, 0), new Vector3(4, 2, 4), true).AddListener(elevator.AddComponent<Elevator>().Up);
        // Exit sits at the origin, so its zone lies at world z 98, just short of the End marker.
        SceneChange change = new GameObject("Exit").AddComponent<SceneChange>();
        Zone(change.gameObject, new Vector3(0, 2, 98), new Vector3(40, 4, 1), true).AddListener(change.Changelevel);

        // The barrel sits 1 up and 1 forward of the swivel. The turret is tilted -45° about x
        // after its children are made; the children follow, because their world positions are
        // computed through the parent. The turret's GunFuncs shares the bullet prefab with the
        // guns.
        GameObject turret = Make("Turret", null, new Vector3(15, 1, 60));
        GameObject swivel = Make("Swivel", turret, Vector3.zero);
        barrel = Make("Barrel", swivel, new Vector3(0, 1, 1));
        barrel.AddComponent<AudioSource>();
        GunFuncs flak = Set(Set(barrel.AddComponent<GunFuncs>(), "bullet", bullet), "shootClip", new AudioClip());
        On<UnityEvent>(Set(turret.AddComponent<TurretAA>(), "swivel", swivel), "Shoot").AddListener(flak.Fire);
        turret.transform.localEulerAngles = new Vector3(-45, 0, 0);
        ship = Make("Gunship", null, new Vector3(0, 40, 0));
        Set(ship.AddComponent<GunShip>(), "time", 10f);
    }

    /// <summary>
    /// Builds a trigger box with a Trig component and returns Trig's Trigger event for the caller
    /// to add a listener to.
    /// </summary>
    static UnityEvent Zone(GameObject parent, Vector3 position, Vector3 size, bool playerOnly)
    {
        BoxCollider zone = Box("Zone", parent, position, size);
        zone.isTrigger = true;
        return On<UnityEvent>(Set(zone.gameObject.AddComponent<Trig>(), "playerOnly", playerOnly), "Trigger");
    }

    /// <summary>
    /// Layer 2 is Enemy for both good and bad bots. The box centred 1 up with height 2 spans y 0..2
    /// above the bot's origin.
    /// </summary>
    static GameObject Bot(string name, bool good)
    {
        GameObject bot = Engine.Prefab(name);
        bot.layer = 2;
        bot.AddComponent<NavMeshAgent>();
        BoxCollider hit = bot.AddComponent<BoxCollider>();
        hit.center = new Vector3(0, 1, 0);
        hit.size = new Vector3(1, 2, 1);
        // Body holds the Animator that Status reads through GetComponentInChildren, since the bot
        // root has none. It is also the Health skeleton.
        GameObject body = Make("Body", bot, Vector3.zero);
        body.AddComponent<Animator>();
        GameObject gun = Make("Gun", bot, new Vector3(0, .5f, .8f));
        Weapon weapon = gun.AddComponent<Weapon>();
        GunFuncs funcs = Set(gun.AddComponent<GunFuncs>(), "bullet", bullet);
        GameObject muzzle = Make("Muzzle Flash", gun, new Vector3(0, 0, .3f));
        muzzle.AddComponent<Renderer>();
        On<UnityEvent>(weapon, "Shoot").AddListener(funcs.Fire);
        On<UnityEvent>(weapon, "Shoot").AddListener(muzzle.AddComponent<MuzzleFlash>().Fire);
        Set(bot.AddComponent<Faction>(), "goodChar", good);
        // Mask 7 has bits 0–2 set: Default, Player and Enemy.
        AI_Funcs sight = Set(Set(bot.AddComponent<AI_Funcs>(), "eyes", Make("Eyes", bot, new Vector3(0, 1.7f, 0))), "mask", (LayerMask)7);
        // destination takes the same side flag as goodChar.
        AI_Base ai = Set(Set(bot.AddComponent<AI_Base>(), "destination", good), "displace", 5f);
        On<UnityEvent>(ai, "FindEnemy").AddListener(sight.GetEnemy);
        On<UnityEvent>(ai, "Shoot").AddListener(weapon.Fire);
        On<UnityEvent>(ai, "Release").AddListener(weapon.FireUp);
        AI_AnimCont anim = bot.AddComponent<AI_AnimCont>();
        On<UnityEvent>(Set(bot.AddComponent<Health>(), "skeleton", body), "AnimDie").AddListener(anim.Die);
        return bot;
    }

    /// <summary>
    /// Returns an empty string outside the Level scene, because the statics point at objects of
    /// that scene.
    /// </summary>
    public static string Status()
    {
        if (SceneManager.GetActiveScene().name != "Level")
        {
            return "";
        }
        // localEulerAngles.x lies in 0..360, so values above 180 are shown as negative: 350 is
        // printed as -10.
        float pitch = cam.transform.localEulerAngles.x;
        // A destroyed player compares as false, so the dead branch reports the camera height
        // instead.
        string s = player
            ? $" pos={player.transform.position} yaw={player.transform.eulerAngles.y:0} pitch={(pitch > 180 ? pitch - 360 : pitch):0} hp={player.GetComponent<Health>().hp:0}"
            : $" dead, camera y={cam.transform.position.y:0.00}";
        // If no gun is active, FindIndex gives -1, so the index shows 0.
        s += $" fov={cam.GetComponent<Camera>().fieldOfView} gun={(holder ? Array.FindIndex(guns, g => g.activeSelf) + 1 : 0)}";
        // Instantiate names root copies with "(Clone)" appended, so only live bullet copies are
        // counted, never the prefab.
        s += $" shots={guns.Sum(g => g.GetComponent<AudioSource>().played)} bullets={Engine.objects.Count(g => g.name == "Bullet(Clone)")}";
        s += $" recoil={holder.GetComponent<Animator>().GetInteger("State")} flash={guns.Any(g => g.transform.GetChild(0).GetComponent<Renderer>().enabled)}";
        s += $" timeScale={Time.timeScale} cursor={Cursor.lockState}{(Cursor.visible ? " shown" : " hidden")}";
        // Prefabs are not in Engine.objects, so this lists only bot instances. name[..4] turns
        // "Good Bot(Clone)" into "Good" and "Bad Bot(Clone)" into "Bad ".
        foreach (AI_Base ai in Engine.objects.Select(g => g.GetComponent<AI_Base>()).OfType<AI_Base>())
        {
            Vector3 p = ai.transform.position;
            s += $" [{ai.gameObject.name[..4]} hp={ai.GetComponent<Health>().hp:0} at {p.x:0.0},{p.z:0.0} target={(ai.target ? ai.target.name : "none")} state={ai.GetComponentInChildren<Animator>().GetInteger("State")}]";
        }
        s += $" corpses={Engine.objects.Count(g => g.name == "Body" && g.transform.parent == null)} spawners={Engine.objects.Count(g => g.GetComponent<Spawn_Funcs>() != null)}";
        return s + $" elevator y={elevator.transform.position.y:0.00} turret shots={barrel.GetComponent<AudioSource>().played} gunship at {ship.transform.position}";
    }
}
