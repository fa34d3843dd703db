// The scenes of the build settings, built in code as the Unity editor would hold them: each object, field and
// event listener is set here as it would be in the inspector.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

public static class Scenes
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static T Set<T>(T component, string field, object value)
    {
        component.GetType().GetField(field, Fields).SetValue(component, value);
        return component;
    }

    static E On<E>(object component, string field) => (E)component.GetType().GetField(field, Fields).GetValue(component);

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
    }

    public static string Status() => "";
}
