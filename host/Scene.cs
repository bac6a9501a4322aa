// The start: makes what the game's scene held; the scene file itself is not here.
using System;
using UnityEngine;

public static class Scene
{
	/// <summary>Clears the engine and builds the scene; every Awake, then every Start, has run when it returns.</summary>
	public static void Load()
	{
		EngineLoop.Reset();
		EngineLoop.LoadScene(Build);
	}

	static GameObject Make(string name, Transform parent, bool placeholder, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.isPlaceholder = placeholder;
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		return go;
	}

	// A world object the player taps: ClickObject.Update raycasts for a collider named like it and tagged C.TAG_ClickObject.
	static T Clickable<T>(GameObject go) where T : Component
	{
		go.tag = C.TAG_ClickObject;
		go.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
		return go.AddComponent<T>();
	}

	static void Build()
	{
		// Components wake in the order they are added here.
		Make("AnimCurves", null, false, Vector3.zero).AddComponent<AnimCurves>();

		GameObject sound = Make("SoundManager", null, false, Vector3.zero);
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundManager>();

		GameObject cam = Make("Main Camera", null, false, new Vector3(0, 1, -10));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraShake>();

		GameObject uiRoot = Make("UI Root", null, true, Vector3.zero);
		uiRoot.AddComponent<UIRoot>();
		GameObject uiCam = Make("Camera", uiRoot.transform, true, Vector3.zero);
		uiCam.AddComponent<Camera>();
		GameObject panelGame = Make("PanelGame", uiCam.transform, true, Vector3.zero);
		Make("SubScreenPrivateJet", panelGame.transform, true, Vector3.zero).SetActive(false);

		Transform smithery = Make("BG_Smithery", null, true, Vector3.zero).transform;
		Transform market = Make("BG_Market", null, true, new Vector3(40, 0, 0)).transform;
		Make("BG_Intro", null, true, new Vector3(80, 0, 0));
		Make("Ingot", null, true, Vector3.zero).AddComponent<Ingot>();

		for (int i = 0; i < (int)eRelicSlots.COUNT; i++)
		{
			GameObject relic = Make("EnvRelic_" + (eRelicSlots)i, smithery, false, Vector3.zero);
			relic.AddComponent<SpriteRenderer>();
			relic.AddComponent<EnvRelic>().relicSlot = (eRelicSlots)i;
		}
		for (int i = 0; i < (int)eUpgrades.COUNT; i++)
		{
			GameObject env = Make("EnvObject_" + (eUpgrades)i, smithery, false, Vector3.zero);
			env.AddComponent<SpriteRenderer>();
			env.AddComponent<EnvObject>().upgrade = (eUpgrades)i;
		}

		GameObject manager = Make("GameManager", null, false, Vector3.zero);
		manager.AddComponent<GameManager>();
		manager.AddComponent<Controller>();

		Clickable<Jukebox>(Make("Jukebox", smithery, true, new Vector3(-2, 2.5f, 0)));
		Clickable<TvToggle>(Make("TvToggle", smithery, true, new Vector3(2, 2.5f, 0)));
		Clickable<DuckSecret>(Make("DuckSecret", smithery, true, new Vector3(-2, -3, 0)));
		Transform layer0 = Make("layer0", market, true, Vector3.zero).transform;
		Clickable<Merchant>(Make("Merchant", layer0, true, new Vector3(0, 0, 0)));

		// The prefabs of the click items the game makes itself.
		Clickable<Gnome>(Resources.Load<GameObject>("Gnome"));
		Clickable<MusicTrackItem>(Resources.Load<GameObject>("MusicTrackItem"));
		Clickable<VideoAdItem>(Resources.Load<GameObject>("VideoAdItem"));
		// The shop item prefab holds its buy effect on a child (CmpStoreItem.Awake hides it).
		Resources.Load<GameObject>("ui/CmpStoreItem").transform.Find("fxBuy").gameObject.AddComponent<AnimatedSprite>();

		Make("UIManager", null, false, Vector3.zero).AddComponent<UIManager>();
	}
}
