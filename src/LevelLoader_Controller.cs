using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//METHODS: NON STATIC
//PURPOSE: Controller script which facilitates the transition between game scenes
/// <summary>
/// Level loader_ controller.
/// </summary>
public class LevelLoader_Controller : MonoBehaviour {

	/// <summary>
	/// The ins.
	/// </summary>
	public static LevelLoader_Controller ins = null;

	/// <summary>
	/// The scene list.
	/// </summary>
	public List<string> sceneList;

	public delegate void OnLevelLoaded_EventHandler(string levelName); // declaration
	public event OnLevelLoaded_EventHandler onLevelLoaded;

	private ArrayList levelsLoaded;
	private ArrayList levelsLoading;
	private Dictionary<string, AsyncOperation> levelsLoadingAsync = new Dictionary<string, AsyncOperation>();

	/// <summary>
	/// ENUM For Scene List
	/// </summary>
	public enum eSCENE_LIST
	{
		SCENE_SPLASH = 0,
		SCENE_INITDATA = 1,
		SCENE_LOADGAME = 2,
		SCENE_POSTLOADLOGIC = 3,
		SCENE_MAINGAMEUI = 4,
		SCENE_GAMEPLAY = 5,
	}

	/// <summary>
	/// Only the first instance becomes ins; later ones keep their own lists but are not reachable
	/// through ins.
	/// </summary>
	void Awake () {
		if(ins == null)
		{
			ins = this;
		}
		levelsLoaded = new ArrayList();
		levelsLoading = new ArrayList();
	}

	void Start () {
	
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		//update the percentage loaded if level loading....
		if(levelsLoading != null && levelsLoading.Count > 0)
		{
			// RemoveAt inside a forward loop skips the item that shifts into index i; it is picked
			// up on the next frame's Update.
			for(int i = 0; i < levelsLoading.Count; i++)
			{
				string levelName = levelsLoading[i].ToString();
				// A level loaded asynchronously counts as loaded once its load is done; any other
				// once it is fully streamed or is the active level.
				AsyncOperation asyncLoad;
				if(levelsLoadingAsync.TryGetValue(levelName, out asyncLoad) ? asyncLoad.isDone : (Application.GetStreamProgressForLevel(levelName) >= 1.0f || Application.loadedLevelName == levelName))
				{
					levelsLoading.RemoveAt(i);
					levelsLoaded.Add(levelName);
					if(onLevelLoaded != null)
					{
						onLevelLoaded(levelName);
					}
				}
			}
			// Background priority goes back to Normal only once every pending load is done; a
			// raised priority stays High until then.
			if(levelsLoading.Count == 0)
			{
				if(Application.backgroundLoadingPriority != ThreadPriority.Normal)
				{
					Application.backgroundLoadingPriority = ThreadPriority.Normal;
				}
			}
		}
	}
	/// <summary>
	/// Determines whether this instance is level loaded the specified sceneType.
	/// </summary>
	/// <returns><c>true</c> if this instance is level loaded the specified sceneType; otherwise, <c>false</c>.</returns>
	/// <param name="sceneType">Scene type.</param>
	public bool IsLevelLoaded(LevelLoader_Controller.eSCENE_LIST sceneType)
	{
		// Enum value is used as an index into sceneList, so the inspector list order must match
		// eSCENE_LIST.
		return IsLevelLoaded(GetSceneName(sceneType));
	}
	/// <summary>
	/// Determines whether this instance is level loaded the specified levelName.
	/// </summary>
	/// <returns><c>true</c> if this instance is level loaded the specified levelName; otherwise, <c>false</c>.</returns>
	/// <param name="levelName">Level name.</param>
	public bool IsLevelLoaded(string levelName)
	{
		//True/false indicator if level has been loaded in to memory
		foreach(string result in levelsLoaded.ToArray())
		{
			if(result == levelName)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Determines whether this instance is level loading the specified sceneType.
	/// </summary>
	/// <returns><c>true</c> if this instance is level loading the specified sceneType; otherwise, <c>false</c>.</returns>
	/// <param name="sceneType">Scene type.</param>
	public bool IsLevelLoading(LevelLoader_Controller.eSCENE_LIST sceneType)
	{
		return IsLevelLoading(GetSceneName(sceneType));
	}
	/// <summary>
	/// Determines whether this instance is level loading the specified levelName.
	/// </summary>
	/// <returns><c>true</c> if this instance is level loading the specified levelName; otherwise, <c>false</c>.</returns>
	/// <param name="levelName">Level name.</param>
	public bool IsLevelLoading(string levelName)
	{
		for(int i = 0; i < levelsLoading.Count; i++)
		{
			if(levelName == levelsLoading[i].ToString())
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Loads the level additively unless it is already loaded or loading.
	/// </summary>
	/// <param name="sceneType">Scene type.</param>
	/// <param name="backgroundPriority">Raise the background loading priority.</param>
	public void LoadLevel(LevelLoader_Controller.eSCENE_LIST sceneType, bool backgroundPriority = false)
	{
		string levelName = GetSceneName(sceneType);
		// Repeated requests for a scene already loading or loaded are ignored.
		if(IsLevelLoaded(levelName) || IsLevelLoading(levelName))
		{
			return;
		}
		float progress = Application.GetStreamProgressForLevel(levelName);
		// If the level is not fully streamed the request is dropped silently; the caller must
		// retry later.
		if(progress == 1.0f)
		{
			if(backgroundPriority)
			{
				Application.backgroundLoadingPriority = ThreadPriority.High;
			}
			Application.LoadLevelAdditive(levelName);
			levelsLoading.Add(levelName);
		}
	}
	/// <summary>
	/// Loads the level additively and asynchronously unless it is already loaded or loading.
	/// </summary>
	/// <param name="sceneType">Scene type.</param>
	/// <param name="backgroundPriority">Raise the background loading priority.</param>
	public void LoadLevelAsync(LevelLoader_Controller.eSCENE_LIST sceneType, bool backgroundPriority = false)
	{
		string levelName = GetSceneName(sceneType);
		if(IsLevelLoaded(levelName) || IsLevelLoading(levelName))
		{
			return;
		}
		float progress = Application.GetStreamProgressForLevel(levelName);
		if(progress == 1.0f)
		{
			if(backgroundPriority)
			{
				Application.backgroundLoadingPriority = ThreadPriority.High;
			}
			levelsLoadingAsync[levelName] = Application.LoadLevelAdditiveAsync(levelName);
			levelsLoading.Add(levelName);
		}
	}
	/// <summary>
	/// Gets the name of the scene.
	/// </summary>
	/// <returns>The scene name.</returns>
	/// <param name="sceneType">Scene type.</param>
	public string GetSceneName(LevelLoader_Controller.eSCENE_LIST sceneType)
	{
		// Throws ArgumentOutOfRangeException if sceneList has fewer entries than the enum value,
		// e.g. SCENE_GAMEPLAY (5) needs six entries.
		return sceneList[(int)sceneType];
	}

}
