// The scenes of the build settings, built in code as the Unity editor would hold them: each object, field and
// event listener is set here as it would be in the inspector. Layers: 0 Default, 1 Player, 2 Enemy.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public static class Scenes
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static GameObject player, cam, holder, bullet;
    public static GameObject[] guns;

    static T Set<T>(T component, string field, object value)
    {
        component.GetType().GetField(field, Fields).SetValue(component, value);
        return component;
    }

    static E On<E>(object component, string field) => (E)component.GetType().GetField(field, Fields).GetValue(component);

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
        GameObject blast = Engine.Prefab("Blast");
        bullet = Engine.Prefab("Bullet");
        Set(Set(Set(bullet.AddComponent<Bullet>(), "blast", blast), "speed", 30f), "time", 2f);
        BoxCollider hit = bullet.AddComponent<BoxCollider>();
        hit.size = new Vector3(.2f, .2f, .2f);
        hit.isTrigger = true;

        Box("Ground", null, new Vector3(0, -.5f, 50), new Vector3(40, 1, 120));
        Box("Wall", null, new Vector3(-20.5f, 3, 50), new Vector3(1, 6, 120));
        Box("Wall", null, new Vector3(20.5f, 3, 50), new Vector3(1, 6, 120));
        Box("Wall", null, new Vector3(0, 3, -10.5f), new Vector3(40, 6, 1));
        Box("Ceiling", null, new Vector3(6, 3.5f, 0), new Vector3(4, 1, 4));
        Make("End", null, new Vector3(0, 0, 100)).tag = "End";

        player = Make("Player", null, new Vector3(0, 2, 0));
        player.tag = "Player";
        player.layer = 1;
        player.AddComponent<CharacterController>();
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
        Set(Set(Set(user, "guns", guns), "Shoot", On<UnityEvent>(user, "gun1")), "Discon", On<UnityEvent>(user, "up1"));
        guns[1].SetActive(false);
        guns[2].SetActive(false);

        Human_Ctrl ctrl = Set(Set(player.AddComponent<Human_Ctrl>(), "cameraObject", cam), "maskJump", (LayerMask)1);
        Pl_Input input = player.AddComponent<Pl_Input>();
        Set(player.AddComponent<Faction>(), "goodChar", true);
        Health health = Set(Set(player.AddComponent<Health>(), "regen", true), "skeleton", cam);
        PauseGame pause = player.AddComponent<PauseGame>();
        On<Vector3Pass>(input, "_2dMovement").AddListener(ctrl.Move);
        On<Vector3Pass>(input, "_3dLook").AddListener(ctrl.Look);
        for (int i = 1; i <= 3; i++)
        {
            On<IntPass>(input, "_Equip" + i).AddListener(user.Equip);
        }
        foreach ((object component, string field, UnityAction call) in new (object, string, UnityAction)[]
        {
            (input, "_Jump", ctrl.Jump), (input, "_Fire2Down", view.ZoomIn), (input, "_Fire2Up", view.ZoomOut),
            (input, "_Fire1Down", user.Fire), (input, "_Fire1Up", user.FireUp), (input, "_Pause", pause.Pause),
            (input, "Restart", view.RestartFast), (health, "AnimDie", view.Die), (health, "AnimDie", view.Restart),
        })
        {
            On<UnityEvent>(component, field).AddListener(call);
        }
    }

    public static string Status()
    {
        if (SceneManager.GetActiveScene().name != "Level")
        {
            return "";
        }
        float pitch = cam.transform.localEulerAngles.x;
        string s = player
            ? $" pos={player.transform.position} yaw={player.transform.eulerAngles.y:0} pitch={(pitch > 180 ? pitch - 360 : pitch):0} hp={player.GetComponent<Health>().hp:0}"
            : $" dead, camera y={cam.transform.position.y:0.00}";
        s += $" fov={cam.GetComponent<Camera>().fieldOfView} gun={(holder ? Array.FindIndex(guns, g => g.activeSelf) + 1 : 0)}";
        s += $" shots={guns.Sum(g => g.GetComponent<AudioSource>().played)} bullets={Engine.objects.Count(g => g.name == "Bullet(Clone)")}";
        s += $" recoil={holder.GetComponent<Animator>().GetInteger("State")} flash={guns.Any(g => g.transform.GetChild(0).GetComponent<Renderer>().enabled)}";
        return s + $" timeScale={Time.timeScale} cursor={Cursor.lockState}{(Cursor.visible ? " shown" : " hidden")}";
    }
}
