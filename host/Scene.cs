// What Unity's scene files and prefabs held, in code: the GameObjects and components of the
// game's scene, with the fields that the code reads wired. Sprites, clips and materials are blank
// placeholders.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    public static void Build()
    {
        var scripts = new GameObject("Scripts");
        scripts.AddComponent<CoroutineRunner>();
        scripts.AddComponent<fpsLimiter>();

        new GameObject("EventSystem").AddComponent<EventSystem>();

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 100, 75);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);

        var ui = new GameObject("UIs");
        var tablet = UI("UITabletDesktop", ui.transform);
        var credits = UI("CreditsPanel", tablet.transform);
        var scroll = credits.AddComponent<ScrollRect>();
        scroll.content = UI("Content", credits.transform).GetComponent<RectTransform>();
        var panel = credits.AddComponent<CreditsPanel>();
        panel.scrollRect = scroll;
        panel.scrollAmount = 0.01f;
    }

    static GameObject UI(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }
}
