// The host's part: what the engine does before the game's own code runs. It registers the scenes
// (the objects each holds, with their inspector values), loads the splash scene, runs frames and
// reads the player's commands from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using CameraType = GlobalReferences.CameraType;

public static class Program
{
	static GameServer server;
	static readonly List<string> scenes = new List<string> { "SplashScreen", "InitData", "LoadGame", "PostLoadLogic", "MainGameUI", "Gameplay" };

	public static int Main(string[] args)
	{
		int i = Array.IndexOf(args, "--data");
		string data = i >= 0 && i + 1 < args.Length ? args[i + 1] : Path.Combine(Path.GetTempPath(), "wordgame-data");
		Start(data, Array.IndexOf(args, "--remote") >= 0);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Execute(line, Console.Out);
		}
		if (!EngineHost.QuitRequested) EngineHost.Quit();
		return 0;
	}

	// Registers the scene table and loads the first scene, as the engine does at launch. With remote,
	// the scenes hold the remote account controller and a RemoteConnection pointed at the game-server
	// stand-in; play keeps the local session controller.
	public static void Start(string dataPath, bool remote = false)
	{
		EngineHost.Reset(dataPath);
		if (remote && server == null) server = new GameServer();
		EngineHost.RegisterScene(scenes[0], () => BuildSplashScene(remote));
		EngineHost.RegisterScene(scenes[1], () => { Prefab("SaveData_Local_Controller"); if (remote) new GameObject("UserAccount_Controller").AddComponent<UserAccount_Remote_Controller>(); Step<AS_InitData>(); });
		EngineHost.RegisterScene(scenes[2], () => { Prefab("AdvertisementQueue"); Step<AS_LoadGame>(); });
		EngineHost.RegisterScene(scenes[3], () => Step<AS_PostLoadLogic>());
		EngineHost.RegisterScene(scenes[4], () => Step<AS_MainGameUI>());
		EngineHost.RegisterScene(scenes[5], BuildGameplayScene);
		Application.LoadLevel(scenes[0]);
		EngineHost.Frame();
	}

	static void BuildSplashScene(bool remote)
	{
		if (remote)
		{
			RemoteConnection connection = new GameObject("RemoteConnection").AddComponent<RemoteConnection>();
			connection.WORDWAYS_APP_DEV_URL = "127.0.0.1";
			connection.WORDWAYS_API_DEV_PORT = server.port.ToString();
			connection.WORDWAYS_REACHABILITY_URL = server.Url;
		}
		GameObject loader = Inactive("LevelLoader_Controller");
		loader.AddComponent<LevelLoader_Controller>().sceneList = new List<string>(scenes);
		loader.SetActive(true);

		GameObject uiRoot = Inactive("UIRoot");
		UIRoot root = uiRoot.AddComponent<UIRoot>();
		UIPage_Controller pages = uiRoot.AddComponent<UIPage_Controller>();
		pages.uiCameras = new List<Camera> { CameraObject("UIMenuCamera", uiRoot), CameraObject("UIDialogCamera", uiRoot) };
		pages.uiCameraTypes = new List<CameraType> { CameraType.UIMENU_CAMERA, CameraType.UIDIALOG_CAMERA };
		pages.availableUIPages = new List<UIPage>();
		pages.usedUIPages = new List<UIPage>();
		CameraController cameras = uiRoot.AddComponent<CameraController>();
		cameras.uiRoot = root;
		uiRoot.SetActive(true);

		Step<AS_SplashScreen>();
	}

	// The game camera holds the HUD, the score row and the preview stack; the boards and the spawn
	// helpers go under it too, so they are seen only while the game camera is on.
	static void BuildGameplayScene()
	{
		Prefab("GameDataController");
		Transform hud = Prefab("GameHudController").transform;
		Prefab("GameBoardController").transform.parent = hud;
		Prefab("SpawnHelperController").transform.parent = hud;
		Step<AS_Gameplay>();
	}

	static Camera CameraObject(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.AddComponent<UICamera>();
		return go.AddComponent<Camera>();
	}

	static GameObject Inactive(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static GameObject Prefab(string name)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(name));
		go.name = name;
		return go;
	}

	// Each scene's app step sits on an object named after it, as the code finds "AS_Gameplay", with its
	// step type set as in the inspector (AS_InitData: AppStep_InitData).
	static void Step<T>() where T : AppStep
	{
		new GameObject(typeof(T).Name).AddComponent<T>().appStepType = (GlobalReferences.AppStepType)Enum.Parse(typeof(GlobalReferences.AppStepType), "AppStep_" + typeof(T).Name.Substring(3));
	}

	// Runs one command; returns false for an unknown one.
	public static bool Execute(string line, TextWriter output)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		switch (parts[0])
		{
		case "tap":
			GameObject target = EngineHost.FindAny(arg);
			if (target == null) { output.WriteLine("no object " + arg); return false; }
			if (!Tappable(target)) { output.WriteLine(arg + " does not take taps now"); EngineHost.Frame(); return true; }
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			// A 2D Toolkit button hears the tap itself and raises its click event; NGUI's OnClick
			// message is for NGUI objects only (a HUD button's own OnClick is its click handler).
			tk2dButton tk = target.GetComponent<tk2dButton>();
			if (tk == null) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			else if (tk.enabled) tk.OnClickedEvent();
			EngineHost.Frame();
			return true;
		case "key":
			EngineHost.PressKey(arg == "escape" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
			EngineHost.Frame();
			return true;
		case "wait":
			EngineHost.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
			return true;
		case "show":
			foreach (GameObject go in EngineHost.SceneRoots.ToList()) Show(go, string.Empty, output);
			return true;
		case "pause":
			EngineHost.Pause(true);
			return true;
		case "resume":
			EngineHost.Pause(false);
			return true;
		case "quit":
			EngineHost.Quit();
			return true;
		case "":
			return true;
		}
		output.WriteLine("unknown command " + parts[0]);
		return false;
	}

	// Prints the screen as text: each active label, text mesh and shown sprite with its object's path;
	// one whose color alpha is 0 is not seen.
	static void Show(GameObject go, string parentPath, TextWriter output)
	{
		if (!go.activeInHierarchy || !Seen(go)) return;
		string path = parentPath + go.name;
		UILabel label = go.GetComponent<UILabel>();
		if (label != null && label.enabled && label.color.a > 0f) output.WriteLine(path + ": \"" + label.text + "\"");
		tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
		if (mesh != null && Shown(go) && mesh.color.a > 0f) output.WriteLine(path + ": \"" + mesh.text + "\"");
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled && sprite.color.a > 0f && !string.IsNullOrEmpty(sprite.spriteName)) output.WriteLine(path + ": [" + sprite.spriteName + "]");
		tk2dBaseSprite tk = go.GetComponent<tk2dBaseSprite>();
		if (tk != null && Shown(go) && tk.color.a > 0f && !string.IsNullOrEmpty(tk.CurrentSpriteName)) output.WriteLine(path + ": [" + tk.CurrentSpriteName + "]");
		foreach (Transform child in go.transform) Show(child.gameObject, path + "/", output);
	}

	// An object under a switched-off camera is not seen, and one whose camera takes no input, whose
	// collider is off or whose button is disabled takes no tap, as NGUI's event system does.
	static bool Seen(GameObject go)
	{
		Camera camera = go.GetComponent<Camera>();
		return camera == null || camera.enabled;
	}

	static bool Tappable(GameObject go)
	{
		if (!go.activeInHierarchy) return false;
		Collider collider = go.GetComponent<Collider>();
		UIButton button = go.GetComponent<UIButton>();
		if (collider != null && !collider.enabled || button != null && !button.isEnabled) return false;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UICamera uiCamera = t.GetComponent<UICamera>();
			if (!Seen(t.gameObject) || uiCamera != null && !uiCamera.enabled) return false;
		}
		return true;
	}

	static bool Shown(GameObject go)
	{
		Renderer r = go.GetComponent<Renderer>();
		return r == null || r.enabled;
	}
}
