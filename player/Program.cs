// The host example: plays the Unity engine's part for the game. It builds the objects of
// the first scene, runs frames at the game's frame rate, and takes one command a line from standard input:
//   click NAME        the NGUI click (press, release, click) on the active object NAME (or a path ending in NAME;
//                     of several, the one made last, e.g. the popup over a screen); or, when the last OnGUI pass
//                     drew a button with the text NAME, presses that button
//   click NAME N      the same on the N-th of the objects of that name, in the order they were made
//   type NAME TEXT    sets the value of the UIInput on NAME to TEXT and submits it
//   show              prints the active user-interface roots: visible labels, inputs with their values, buttons;
//                     then the buttons the last OnGUI pass drew
//   wait SECONDS      runs frames for that long before the next command
//   quit              Application.Quit (also at the end of the input)
// Argument or environment variable LOCAL_SERVER_ADDRESS: host:port of the game server's HTTP servlet
// (default 127.0.0.1:8080, the stand-in game server's default). Environment variable UPDATE_PACKAGE_PATH: host:port/
// that serves the resource update packages (default the game server's address, where the stand-in serves them).
// Environment variable CLIENT_DEBUGER: a SteinDebugerType (e.g. Resource); the first scene then holds the debug overlay.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    private const string DefaultServerAddress = "127.0.0.1:8080";

    public static int Main(string[] args)
    {
        string server = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("LOCAL_SERVER_ADDRESS");
        if (string.IsNullOrEmpty(server))
        {
            server = DefaultServerAddress;
        }

        BlockingCollection<string> commands = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.Add("quit");
        });
        reader.IsBackground = true;
        reader.Start();

        BuildFirstScene(server);

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        double next = 0;
        double waitUntil = 0;
        while (true)
        {
            double interval = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            next += interval;
            double now = clock.Elapsed.TotalSeconds;
            if (next > now)
            {
                Thread.Sleep(TimeSpan.FromSeconds(next - now));
                now = clock.Elapsed.TotalSeconds;
            }
            else
            {
                next = now;
            }
            Application.RunFrame((float)(now - last));
            last = now;

            string command;
            while (now >= waitUntil && commands.TryTake(out command))
            {
                float seconds = Execute(command.Trim());
                waitUntil = now + seconds;
            }
        }
    }

    // The objects the first scene holds, built under an inactive root and then activated at once, so that every
    // object exists before the first Awake (as when Unity loads a scene).
    private static void BuildFirstScene(string serverAddress)
    {
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);

        SteinGameConfiger config = Child(scene, "SteinGameConfiger", 0).AddComponent<SteinGameConfiger>();
        config.operaterType = GameOperatorType.DEV;
        config.AuthorizeServer = AuthorizeServerType.Local;
        config.localServerAddress = serverAddress;
        config.mainVersion = 1;
        config.PackageUpdatePageUrl = string.Empty;

        SteinResourceConfiger resources = Child(scene, "SteinResourceConfiger", 0).AddComponent<SteinResourceConfiger>();
        resources.DefaultLoaderType = SteinResLoadingType.StreamAssets;
        resources.localResPath = Application.persistentDataPath + "/";
        resources.remoteResPath = string.Empty;
        resources.updatePackagePath = Environment.GetEnvironmentVariable("UPDATE_PACKAGE_PATH") ?? serverAddress + "/";

        Child(scene, "SDKConnecterRoot", 0).AddComponent<SDKConnecterRoot>();

        UI2DDisplayer front = UIRootWithCamera(scene, "UIRoot", LayerConfig.UI, 1f).AddComponent<UI2DDisplayer>();
        front.UICamera = front.transform.Find("Camera").GetComponent<Camera>();
        UI2DDisplayer guide = UIRootWithCamera(scene, "GuideUIRoot", LayerConfig.Guide, 2f).AddComponent<UI2DDisplayer>();
        guide.UICamera = guide.transform.Find("Camera").GetComponent<Camera>();
        SteinGUIManager gui = Child(scene, "SteinGUIManager", 0).AddComponent<SteinGUIManager>();
        gui.front2DDisplayer = front;
        gui.guideDisplayer = guide;

        GameObject sceneUIRoot = UIRootWithCamera(scene, "SceneUIRoot", LayerConfig.UI, 0f);
        GameObject sceneViewObject = Child(scene, "SceneView", 0);
        GameObject viewCam = Child(sceneViewObject, "DesktopViewCam", 0);
        viewCam.SetActive(false);
        SteinCamera steinCamera = viewCam.AddComponent<SteinCamera>();
        steinCamera._camera = viewCam.AddComponent<Camera>();
        SceneUISceneViewObject sceneView = sceneViewObject.AddComponent<SceneUISceneViewObject>();
        sceneView.desktopViewCam = steinCamera;
        sceneView.draggableCamera = viewCam.AddComponent<SceneUIDraggableCam>();
        sceneView.UICamera = sceneUIRoot.transform.Find("Camera").GetComponent<Camera>();
        SceneUIView sceneUIView = sceneUIRoot.AddComponent<SceneUIView>();
        sceneUIView.sceneView = sceneView;
        sceneUIView.UICamera = sceneView.UICamera;
        sceneUIView.SceneUIRoot = sceneUIRoot.GetComponent<UIRoot>();

        // The guide's overlay (GuideCam, found by type): its dimming mask and the 3D camera that follows the scene view's.
        GuideCam guideCam = Child(guide.gameObject, "GuideCam", LayerConfig.Guide).AddComponent<GuideCam>();
        guideCam.Mask = Child(guideCam.gameObject, "Mask", LayerConfig.Guide);
        guideCam.MaskSprite = guideCam.Mask.AddComponent<UISprite>();
        guideCam.Mask.SetActive(false);
        GameObject guideCam3D = Child(guideCam.gameObject, "Camera3D", LayerConfig.Guide);
        guideCam.myCam_3D = guideCam3D.AddComponent<Camera>();
        guideCam3D.SetActive(false);
        guideCam.targetCam_3D = steinCamera._camera;

        // The battle camera, the manual-skill effect and the HUD camera that the scene's managers find.
        GameObject sceneCamera = Child(scene, "SceneCamera", 0);
        SteinSceneCamManager camManager = sceneCamera.AddComponent<SteinSceneCamManager>();
        GameObject mainCam = Child(sceneCamera, "MainCamera", 0);
        camManager.mainCamera = mainCam.AddComponent<SteinCamera>();
        camManager.mainCamera._camera = mainCam.AddComponent<Camera>();
        Child(scene, "SteinManualSkillEffect", 0).AddComponent<SteinManualSkillEffect>();
        GameObject hud = UIRootWithCamera(scene, "HUDObject", LayerConfig.UI, 0.5f);
        hud.AddComponent<CharacterHUDManager>().hudCamera = hud.transform.Find("Camera").GetComponent<Camera>();

        string debuger = Environment.GetEnvironmentVariable("CLIENT_DEBUGER");
        if (!string.IsNullOrEmpty(debuger))
        {
            Child(scene, "ClientDebugerUI", 0).AddComponent<ClientDebugerUI>().debugerType =
                (SteinDebugerType)Enum.Parse(typeof(SteinDebugerType), debuger);
        }

        Child(scene, "SteinGameEntry", 0).AddComponent<SteinGameEntry>().frameRate = 30;

        scene.SetActive(true);
    }

    private static GameObject Child(GameObject parent, string name, int layer)
    {
        GameObject go = new GameObject(name);
        go.layer = layer;
        go.transform.parent = parent.transform;
        return go;
    }

    // An object with an NGUI root and its child "Camera", drawing the given layer.
    private static GameObject UIRootWithCamera(GameObject parent, string name, int layer, float depth)
    {
        GameObject root = Child(parent, name, layer);
        root.AddComponent<UIRoot>();
        GameObject camObject = Child(root, "Camera", layer);
        Camera cam = camObject.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 1f;
        cam.cullingMask = 1 << layer;
        cam.clearFlags = CameraClearFlags.Depth;
        cam.depth = depth;
        camObject.AddComponent<UICamera>();
        return root;
    }

    // Runs one command line; returns the seconds to wait before the next one.
    private static float Execute(string line)
    {
        if (line.Length == 0)
        {
            return 0f;
        }
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (parts[0])
            {
                case "click":
                    if (parts.Length < 2)
                    {
                        break;
                    }
                    Click(line.Substring(line.IndexOf(' ') + 1).Trim());
                    return 0f;
                case "type":
                    if (parts.Length < 2)
                    {
                        break;
                    }
                    Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
                    return 0f;
                case "show":
                    Show();
                    return 0f;
                case "wait":
                    float seconds;
                    if (parts.Length == 2 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        return seconds;
                    }
                    break;
                case "quit":
                    Application.Quit();
                    return 0f;
            }
            Console.WriteLine("> usage: click NAME | type NAME TEXT | show | wait SECONDS | quit");
        }
        catch (Exception e)
        {
            Console.WriteLine("> " + line + ": " + e);
        }
        return 0f;
    }

    private static void Click(string name)
    {
        if (Array.IndexOf(GUI.drawnButtons, name) >= 0)
        {
            GUI.Press(name);
            return;
        }
        GameObject go = FindActive(name);
        if (go == null)
        {
            return;
        }
        UICamera.Notify(go, "OnPress", true);
        UICamera.Notify(go, "OnPress", false);
        UICamera.Notify(go, "OnClick", null);
    }

    private static void Type(string name, string text)
    {
        GameObject go = FindActive(name);
        if (go == null)
        {
            return;
        }
        UIInput input = go.GetComponent<UIInput>();
        if (input == null)
        {
            Console.WriteLine("> " + name + " is no input");
            return;
        }
        input.value = text;
        input.Submit();
    }

    // The active object of that name, or whose path ends with it; of several, the one made last.
    private static GameObject FindActive(string name)
    {
        int nth = 0;
        int space = name.LastIndexOf(' ');
        if (space > 0 && int.TryParse(name.Substring(space + 1), out nth))
        {
            name = name.Substring(0, space);
        }
        List<GameObject> found = new List<GameObject>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            if (t.name == name || (name.Contains("/") && PathOf(t).EndsWith("/" + name)))
            {
                found.Add(t.gameObject);
            }
        }
        if (found.Count == 0)
        {
            Console.WriteLine("> no active object " + name);
            return null;
        }
        GameObject last = nth > 0 && nth <= found.Count ? found[nth - 1] : found[found.Count - 1];
        if (found.Count > 1)
        {
            Console.WriteLine("> " + found.Count + " active objects " + name + ", using " + PathOf(last.transform));
        }
        return last;
    }

    private static string PathOf(Transform t)
    {
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent)
        {
            path = p.name + "/" + path;
        }
        return path;
    }

    // The stand-in renderer: for each active UI root, in hierarchy order, the visible labels, the inputs and the buttons.
    private static void Show()
    {
        foreach (UIRoot root in UnityEngine.Object.FindObjectsOfType(typeof(UIRoot)))
        {
            Console.WriteLine("[" + root.name + "]");
            ShowTree(root.transform, string.Empty);
        }
        if (GUI.drawnButtons.Length > 0)
        {
            Console.WriteLine("[OnGUI]");
            foreach (string text in GUI.drawnButtons)
            {
                Console.WriteLine("  button " + text);
            }
        }
    }

    private static void ShowTree(Transform t, string path)
    {
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeInHierarchy)
            {
                continue;
            }
            UILabel label = child.GetComponent<UILabel>();
            if (label != null && label.isVisible)
            {
                Console.WriteLine("  label  " + child.name + ": \"" + label.text + "\"" + Where(path));
            }
            UIInput input = child.GetComponent<UIInput>();
            if (input != null)
            {
                Console.WriteLine("  input  " + child.name + " = \"" + input.value + "\"" + Where(path));
            }
            UIButton button = child.GetComponent<UIButton>();
            if (button != null)
            {
                Console.WriteLine("  button " + child.name + Where(path));
            }
            ShowTree(child, path.Length == 0 ? child.name : path + "/" + child.name);
        }
    }

    private static string Where(string path)
    {
        return path.Length == 0 ? string.Empty : "  (" + path + ")";
    }
}
