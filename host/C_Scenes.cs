// The host's part of Unity: builds the game's three scenes in code, with their objects and prefabs and blank
// placeholder art, as the editor's scenes held them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene builders that Register hands to the engine by scene name. Each builder creates its scene's
/// objects from scratch. Every asset is a placeholder made on the spot, so two calls with the same
/// name, such as Mat("Head") twice, give two distinct objects.
/// </summary>
public static class C_Scenes
{
	/// <summary>
	/// Set by BuildGame to the game camera's object, so it holds the object from the latest
	/// Scene_Game build.
	/// </summary>
	static GameObject s_Camera;

	/// <summary>
	/// The scene names are plain strings that loads elsewhere must match; C_GUI_LevelButton loads
	/// "Scene_Game" by this exact name.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("Scene_Menu", BuildMenu);
		Engine.AddScene("Scene_Game", BuildGame);
		Engine.AddScene("Scene_LevelComplete", BuildLevelComplete);
	}

	// Art placeholders.
	static Texture2D Tex(string name) { return new Texture2D(name); }
	/// <summary>
	/// Names are the base followed by an index from 0; Texs("Staff ", 9) gives "Staff 0" to "Staff
	/// 8".
	/// </summary>
	static Texture2D[] Texs(string name, int n)
	{
		Texture2D[] t = new Texture2D[n];
		for (int i = 0; i < n; i++) t[i] = Tex(name + i);
		return t;
	}
	static Material Mat(string name) { return new Material(name); }
	/// <summary>
	/// Same naming as Texs: Mats("Angry ", 9) gives "Angry 0" to "Angry 8".
	/// </summary>
	static Material[] Mats(string name, int n)
	{
		Material[] m = new Material[n];
		for (int i = 0; i < n; i++) m[i] = Mat(name + i);
		return m;
	}

	/// <summary>
	/// With a null parent the object stays at the root of the scene.
	/// </summary>
	static GameObject Obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}
	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
	/// <summary>
	/// Returns the renderer so a caller can change it further, as the Angry head does with its two
	/// materials.
	/// </summary>
	static Renderer Rend(GameObject go, Material m)
	{
		Renderer r = go.AddComponent<Renderer>();
		r.sharedMaterial = m;
		return r;
	}
	/// <summary>
	/// Each state name becomes a clip registered under that same name, so lookups such as
	/// model.animation["HulkDrinkTea2"] work only for names in this list. Returns the object so
	/// calls can be chained.
	/// </summary>
	static GameObject Anim(GameObject go, params string[] states)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string s in states) a.AddClip(new AnimationClip(s), s);
		return go;
	}
	/// <summary>
	/// The factory given to Engine.Prefab builds an object whose AudioSource holds a clip of the
	/// given length in seconds.
	/// </summary>
	static GameObject Sound(string name, float length)
	{
		return Engine.Prefab(() =>
		{
			GameObject go = new GameObject(name);
			go.AddComponent<AudioSource>().clip = new AudioClip(name, length);
			return go;
		});
	}
	/// <summary>
	/// Names put a space before the index and each clip lasts 0.5 seconds; Sounds("Voice", 86)
	/// gives "Voice 0" to "Voice 85".
	/// </summary>
	static GameObject[] Sounds(string name, int n)
	{
		GameObject[] s = new GameObject[n];
		for (int i = 0; i < n; i++) s[i] = Sound(name + " " + i, 0.5f);
		return s;
	}
	/// <summary>
	/// Every UI element gets a renderer with a material named after the element and a BoxCollider,
	/// added before T; the caller gets T back.
	/// </summary>
	static T Ui<T>(string name, Transform parent) where T : Component
	{
		GameObject go = Obj(name, parent);
		Rend(go, Mat(name));
		Add<BoxCollider>(go);
		return Add<T>(go);
	}
	/// <summary>
	/// The handler is named by a string, so renaming CancelBuild, ShowHelp, Resume and the like on
	/// their scripts still compiles but breaks the button.
	/// </summary>
	static UIButton Button(string name, Transform parent, MonoBehaviour script, string method)
	{
		UIButton b = Ui<UIButton>(name, parent);
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}

	// ---------------------------------------------------------------- Scene_Menu
	static void BuildMenu()
	{
		// C_Persist is added only in this menu builder; the level buttons built for
		// Scene_LevelComplete ignore taps while C_Persist.m_Instance is null.
		Add<C_Persist>(Obj("P_Persist", null));
		// The music starts looping at once, and the fader sits on the same object as its
		// AudioSource.
		GameObject music = Obj("P_BGMusic", null);
		AudioSource a = Add<AudioSource>(music);
		a.clip = new AudioClip("Menu music", 60);
		a.loop = true;
		a.Play();
		Add<C_BGMusicFader>(music);
		GameObject movie = Obj("P_Movie", null);
		Rend(movie, Mat("Movie screen"));
		Add<AudioSource>(movie).clip = new AudioClip("Intro sound", 20);
		Add<C_Movie>(movie).m_MovTexture = new MovieTexture("Intro movie", 20);
	}

	// ---------------------------------------------------------------- Scene_LevelComplete
	static void BuildLevelComplete()
	{
		// Seven cutouts are placed 2 units apart along x, from 0 to 12. Each gets an "Area" button
		// whose C_GUI_LevelButton carries its index, so tapping cutout 3 selects level 3 and loads
		// Scene_Game. m_CutOuts is indexed the same way.
		GameObject map = Obj("P_LevelMap", null);
		C_GUI_LevelMap lm = Add<C_GUI_LevelMap>(map);
		lm.m_CutOuts = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			GameObject cut = Obj("CutOut" + i, map.transform);
			Rend(cut, Mat("CutOut" + i));
			cut.transform.position = new Vector3(i * 2, 0, 0);
			Ui<UIButton>("Area", cut.transform).gameObject.AddComponent<C_GUI_LevelButton>().m_Level = i;
			GameObject score = Obj("score", cut.transform);
			Rend(score, Mat("score"));
			GameObject st = Obj("SpriteText", score.transform);
			Rend(st, Mat("SpriteText"));
			Add<SpriteText>(st);
			lm.m_CutOuts[i] = cut;
		}
	}

	// ---------------------------------------------------------------- Scene_Game
	static void BuildGame()
	{
		// The camera, its controller and the full-screen fade share one object.
		s_Camera = Obj("P_Camera", null);
		Add<Camera>(s_Camera);
		Add<C_Camera>(s_Camera);
		Add<C_Fade>(s_Camera);

		C_Player player = Add<C_Player>(Obj("P_Player", null));
		// A layer mask with only bit 2 set; the P_BoxCollider prefab made in BuildMap puts its
		// objects on layer 2.
		player.m_LayerToIgnore = 1 << 2;
		Add<C_MCP>(Obj("P_MCP", null));
		Add<UIManager>(Obj("P_GUIManager2", null));

		BuildManagers();
		BuildAngryManager();
		Add<C_WayPointMaster>(Obj("P_PathFinder", null));
		Obj("P_PickUps", null);
		// Two empty mesh holders, each with a MeshFilter and a MeshCollider and no mesh assigned
		// here.
		foreach (string n in new string[] { "P_Combined", "P_Combined2" })
		{
			GameObject c = Obj(n, null);
			Add<MeshFilter>(c);
			Add<MeshCollider>(c);
		}
		// Created with no components.
		Obj("Tutorial-Manager", null);
		BuildEzGui();
		BuildPanels();
		// The map is built last, and it wires the building, path-node, skill-book and box-collider
		// prefabs into C_Map.
		BuildMap();
	}

	static void BuildManagers()
	{
		C_TextEmoteManager em = Add<C_TextEmoteManager>(Obj("P_TextEmoteManager", null));
		// Fifteen icon materials, "Skill icon 0" to "Skill icon 14".
		em.m_Materials = Mats("Skill icon ", 15);
		// Emote prefab: text with its own renderer, plus an icon child with a separate material.
		em.P_Emote = Engine.Prefab(() =>
		{
			GameObject e = new GameObject("P_Emote");
			e.AddComponent<TextMesh>();
			e.AddComponent<C_TextEmote>();
			Rend(e, Mat("Emote"));
			Rend(Obj("Icon", e.transform), Mat("Emote icon"));
			return e;
		});

		C_PropsManager pm = Add<C_PropsManager>(Obj("P_PropsManager", null));
		// Each category gets a type number from 0 to 3 and three variants; P_Glasses gives
		// "P_Glasses 0" to "P_Glasses 2", each with m_Proptype 1.
		pm.P_Hats = Props("P_Hat", 0, 3);
		pm.P_Glasses = Props("P_Glasses", 1, 3);
		pm.P_Backpacks = Props("P_Backpack", 2, 3);
		pm.P_Gloves = Props("P_Glove", 3, 3);

		C_FXManager fx = Add<C_FXManager>(Obj("P_FXManager", null));
		// C_FXManager.AddFx indexes this array by its type argument, so valid types are 0 to 10.
		fx.m_FxPrefabs = new GameObject[11];
		for (int i = 0; i < 11; i++)
		{
			// A per-iteration copy of i. A lambda capturing i itself would see the loop's final
			// value of 11 when the factory runs.
			int n = i;
			fx.m_FxPrefabs[i] = Engine.Prefab(() => { GameObject f = new GameObject("P_Fx " + n); Rend(f, Mat("Effect " + n)); return f; });
		}

		GameObject snd = Obj("P_SoundManager", null);
		Add<AudioSource>(snd);
		// Twenty sound prefabs, "Global sound 0" to "Global sound 19".
		Add<C_GlobalSoundManager>(snd).m_SoundPrefabs = Sounds("Global sound", 20);
		Add<C_TweakSounds>(Obj("P_TweakSounds", null));
	}

	/// <summary>
	/// Each variant is tagged PropTag and given a 0.4-unit cube collider. Its material is named
	/// after the category only, so the three variants ask for the same material name. C_FunProp
	/// records the category and the variant index.
	/// </summary>
	static GameObject[] Props(string name, int type, int n)
	{
		GameObject[] p = new GameObject[n];
		for (int i = 0; i < n; i++)
		{
			// A copy of the loop index so each factory keeps its own number; name and type are
			// parameters and stay fixed for the call.
			int number = i;
			p[i] = Engine.Prefab(() =>
			{
				GameObject go = new GameObject(name + " " + number);
				go.tag = "PropTag";
				Rend(go, Mat(name));
				go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
				C_FunProp fp = go.AddComponent<C_FunProp>();
				fp.m_Proptype = type;
				fp.m_PropNumber = number;
				return go;
			});
		}
		return p;
	}

	/// <summary>
	/// Empty meshes named base plus index, e.g. "Hat0" to "Hat2".
	/// </summary>
	static Mesh[] Meshes(string name, int n)
	{
		Mesh[] m = new Mesh[n];
		for (int i = 0; i < n; i++) { m[i] = new Mesh(); m[i].name = name + i; }
		return m;
	}

	static void BuildAngryManager()
	{
		C_AngryManager am = Add<C_AngryManager>(Obj("P_AngryManager", null));
		// The voices and hand props are made once, outside the factory, and are shared by every
		// Angry the factory builds. The materials and meshes inside the factory are made anew each
		// time it runs.
		GameObject[] voices = Sounds("Voice", 86);
		GameObject[] handProps = new GameObject[9];
		// The order matters: entry i goes to slot m_pPropPrefab(i+1), so "Brush" fills slot 1 and
		// "PaintBrush" fills slot 9.
		string[] propNames = { "Brush", "YoYo", "Guitar", "Spanner", "Sweep", "Wall", "Cup", "Trimmer", "PaintBrush" };
		for (int i = 0; i < 9; i++)
		{
			// Copies the name for this iteration so the lambda keeps it.
			string n = propNames[i];
			handProps[i] = Engine.Prefab(() => { GameObject go = new GameObject("P_" + n); Rend(go, Mat(n)); return Anim(go, "loop", "angrydrink"); });
		}

		am.P_AngryPrefab = Engine.Prefab(() =>
		{
			GameObject a = new GameObject("P_Angry");
			a.tag = "AngryTag";
			C_AngryActions act = a.AddComponent<C_AngryActions>();
			act.m_Materials = Mats("Angry ", 9);
			a.AddComponent<C_AngryMover>();
			C_AngryAnim an = a.AddComponent<C_AngryAnim>();
			an.m_pPropPrefab1 = handProps[0]; an.m_pPropPrefab2 = handProps[1]; an.m_pPropPrefab3 = handProps[2];
			an.m_pPropPrefab4 = handProps[3]; an.m_pPropPrefab5 = handProps[4]; an.m_pPropPrefab6 = handProps[5];
			an.m_pPropPrefab7 = handProps[6]; an.m_pPropPrefab8 = handProps[7]; an.m_pPropPrefab9 = handProps[8];
			a.AddComponent<C_AngryAudio>().m_AudioPrefabs = voices;
			C_AngryProps props = a.AddComponent<C_AngryProps>();
			props.m_HatMeshes = Meshes("Hat", 3);
			props.m_GlassesMeshes = Meshes("Glasses", 3);
			props.m_BackpackMeshes = Meshes("Backpack", 3);
			props.m_GloveMeshes = Meshes("Glove", 3);
			a.AddComponent<CharacterController>();
			a.AddComponent<AudioSource>();
			// The animation clips sit on the child model, not on the root that carries the
			// controller and scripts.
			GameObject model = Anim(Obj("P_CharacterModel", a.transform), "idle0", "idle2sway", "idle3strop", "idle4kick", "listen",
				"wave1", "walk", "walk2determined", "walk3slump", "pickup", "ohno", "breakdance", "ipodloop", "sweepfloorloop",
				"sweepwallloop", "guitarloop", "chat", "talk", "spannerloop", "trimmerloop", "teapour", "chalkfloor", "yoyoloop");
			Rend(Obj("Body", model.transform), Mat("Body"));
			// The head first gets Head alone, then the next line replaces it with a two-slot array
			// of fresh Head and Face materials.
			Renderer head = Rend(Obj("Head", model.transform), Mat("Head"));
			head.sharedMaterials = new Material[] { Mat("Head"), Mat("Face") };
			// Four empty attachment points; C_AngryProps is given three meshes per slot in the
			// arrays above to put in them.
			props.m_pHatMeshFilter = Obj("Hat", model.transform).AddComponent<MeshFilter>();
			props.m_pGlassesMeshFilter = Obj("Glasses", model.transform).AddComponent<MeshFilter>();
			props.m_pBackpackMeshFilter = Obj("Backpack", model.transform).AddComponent<MeshFilter>();
			props.m_pGloveMeshFilter = Obj("Glove", model.transform).AddComponent<MeshFilter>();
			GameObject aoe = Obj("P_AOE", a.transform);
			Rend(aoe, Mat("AOE ring"));
			aoe.AddComponent<C_AngryAOE>();
			GameObject bar = Obj("P_Bar", a.transform);
			// The attention bar floats one unit above the Angry's origin.
			bar.transform.localPosition = new Vector3(0, 1, 0);
			Rend(bar, Mat("Attention bar"));
			bar.AddComponent<C_AngryBar>();
			return a;
		});

		// One cup prefab, shared by every hulk the next factory builds.
		GameObject cup = Engine.Prefab(() => { GameObject go = new GameObject("P_Cup"); Rend(go, Mat("Cup")); return Anim(go, "hulkdrink"); });
		am.P_AngryHulkPrefab = Engine.Prefab(() =>
		{
			GameObject h = new GameObject("P_AngryHulk");
			h.tag = "HulkTag";
			h.AddComponent<C_AngryHulk>();
			h.AddComponent<C_AngryMover>();
			// Unlike the Angry's voices, the hulk's eight voices are made inside the factory.
			h.AddComponent<C_AngryAudio>().m_AudioPrefabs = Sounds("Hulk voice", 8);
			h.AddComponent<C_AngryHulkAnim>().m_pPropPrefab1 = cup;
			CharacterController cc = h.AddComponent<CharacterController>();
			cc.radius = 0.5f;
			cc.height = 2;
			h.AddComponent<AudioSource>();
			GameObject model = Anim(Obj("P_CharacterModel", h.transform), "HulkWalkCycle", "HulkBreatheCycle", "HulkSwayCycle",
				"HulkSmash", "HulkPunch", "HulkDrinkTea", "HulkDrinkTea2");
			// The event names its function as a string and goes on the HulkDrinkTea2 clip. The
			// lookup needs that name in the list above, and C_AngryHulkDrink sits on the same
			// model object.
			AnimationEvent getCup = new AnimationEvent();
			getCup.functionName = "GetCup";
			model.animation["HulkDrinkTea2"].clip.AddEvent(getCup);
			model.AddComponent<C_AngryHulkDrink>();
			return h;
		});

		am.P_AngryCatPrefab = Engine.Prefab(() =>
		{
			GameObject c = new GameObject("P_AngryCat");
			c.AddComponent<C_AngryCat>();
			c.AddComponent<C_AngryMover>();
			c.AddComponent<C_AngryCatAnim>();
			// The cat's controller has a 0.2 radius, against 0.5 for the hulk.
			c.AddComponent<CharacterController>().radius = 0.2f;
			// The cat's clips sit on the child "CatFix1", which has no renderer.
			Anim(Obj("CatFix1", c.transform), "CatWalk", "CatSit", "CatClean", "CatMeow", "CatSleep");
			return c;
		});
	}

	static void BuildEzGui()
	{
		// Build panel and the options popup (C_GUI_BuildManager).
		GameObject bm = Obj("P_GUI_BuildManager", null);
		// The cancel and choose buttons below call this component's methods by name.
		C_GUI_BuildManager build = Add<C_GUI_BuildManager>(bm);
		Ui<UIStateToggleBtn>("Build-Panel", bm.transform);
		Ui<SpriteText>("Build-Panel-Text", bm.transform);
		Ui<UIStateToggleBtn>("Skill-Needed", bm.transform);
		Ui<SpriteText>("Hint-Text", bm.transform).Text = "Hint: select an Angry with this skill and right-click here";
		Ui<UIStateToggleBtn>("Build-Staff-Back", bm.transform);
		for (int i = 0; i < 6; i++)
		{
			// Names count from 1 but IDs from 0, so "Build-Button1" reports 0 to the build
			// manager.
			Ui<UIStateToggleBtn>("Build-Button" + (i + 1), bm.transform).gameObject.AddComponent<C_GUI_BuildButton>().m_ButtonID = i;
		}
		Button("Build-Cancel", bm.transform, build, "CancelBuild");
		Transform options = Obj("Build-Options", bm.transform).transform;
		Ui<SpriteText>("Build-Options-Top-Text", options);
		Ui<SpriteText>("Build-Options-Bottom-Text", options);
		// Six plain toggle elements inside the options group, with no handlers attached.
		foreach (string n in new string[] { "Build-Top-But1", "Build-Top-But2", "Build-Bot-But1", "Build-Bot-But2", "Skill-Top", "Skill-Bottom" })
		{
			Ui<UIStateToggleBtn>(n, options);
		}
		// Choosing the top option calls ChooseOption0 and the bottom one calls ChooseOption1.
		Button("Build-Choose-Top", options, build, "ChooseOption0");
		Button("Build-Choose-Bottom", options, build, "ChooseOption1");

		// Skill bar.
		GameObject sb = Obj("P_GUI_SkillBar", null);
		Add<C_GUI_SkillBar>(sb);
		Ui<UIStateToggleBtn>("SkillBar-Portrait", sb.transform);
		for (int i = 0; i < 3; i++)
		{
			// Three skill buttons with IDs 0 to 2, each paired with a state element numbered 1 to
			// 3.
			Ui<UIStateToggleBtn>("SkillBar-Button" + (i + 1), sb.transform).gameObject.AddComponent<C_GUI_SkillButton>().m_ButtonID = i;
			Ui<UIStateToggleBtn>("SkillBar-State" + (i + 1), sb.transform);
		}
		Ui<UIStateToggleBtn>("SkillBar-Meter", sb.transform);

		// Side bar of icons, one a possible Angry.
		GameObject side = Obj("P_GUI_SideBar", null);
		// The icon prefab is clickable through its collider and toggle button, and has a second
		// toggle child for its state.
		Add<C_GUI_SideBar>(side).m_pSideBarIcon = Engine.Prefab(() =>
		{
			GameObject icon = new GameObject("P_SidebarIcon");
			Rend(icon, Mat("Sidebar icon"));
			icon.AddComponent<BoxCollider>();
			icon.AddComponent<UIStateToggleBtn>();
			icon.AddComponent<C_GUI_SideBarButton>();
			GameObject state = Obj("SideBar-State1", icon.transform);
			Rend(state, Mat("Sidebar state"));
			state.AddComponent<UIStateToggleBtn>();
			return icon;
		});

		// Help.
		GameObject help = Obj("P_GUI_Help", null);
		C_GUI_HelpManager hm = Add<C_GUI_HelpManager>(help);
		// The help manager gets separate Mac and PC control materials.
		hm.m_MacMaterial = Mat("Mac controls");
		hm.m_PCMaterial = Mat("PC controls");
		Button("Help-Button", help.transform, hm, "ShowHelp");
		Transform panel = Obj("Help-Panel", help.transform).transform;
		Rend(Obj("Help-Controls", panel), Mat("Controls"));
		// Help slots are numbered 1 to 5, each with a text and an icon element.
		for (int i = 1; i <= 5; i++)
		{
			Ui<SpriteText>("Help-Skill" + i + "-Text", panel);
			Ui<UIStateToggleBtn>("Help-Skill" + i + "-Icon", panel);
		}
		Ui<UIStateToggleBtn>("Help-Page-Number", panel);
		Button("Help-Next", panel, hm, "NextPage");
		Button("Help-Prev", panel, hm, "PrevPage");
		Button("Help-Close", panel, hm, "CloseHelp");

		// Pause menu.
		GameObject esc = Obj("P_GUI_EscapeOption", null);
		C_GUI_EscapeOption eo = Add<C_GUI_EscapeOption>(esc);
		Transform op = Obj("Options_Panel", esc.transform).transform;
		Button("Options-Resume", op, eo, "Resume");
		Button("Options-Quit", op, eo, "Quit");

		// Score.
		GameObject score = Obj("Score", null);
		// The score script shares its child object with the SpriteText.
		GameObject text = Obj("Score-Text", score.transform);
		Add<SpriteText>(text);
		Add<C_Score>(text);
	}

	static void BuildPanels()
	{
		// Each panel object pairs a C_GUIPanel with its own panel script.
		GameObject hud = Obj("P_AngryHUD", null);
		Add<C_GUIPanel>(hud);
		C_AngryHUD h = Add<C_AngryHUD>(hud);
		// Fourteen skill textures, "Skill 0" to "Skill 13".
		h.m_SkillTextures = Texs("Skill ", 14);
		h.m_Skill_NeedTarget = Tex("Need target");
		h.m_Skill_GoingToTarget = Tex("Going to target");
		h.m_Skill_Active = Tex("Skill active");
		h.m_Skill_InActive = Tex("Skill inactive");
		h.m_TexTooltip = Tex("Tooltip");
		h.m_TexAngry = Tex("Angry");
		h.m_TexFugue = Tex("Fugue");
		h.m_TexHappy1 = Tex("Happy 1");
		h.m_TexHappy2 = Tex("Happy 2");
		h.m_TexHappy3 = Tex("Happy 3");
		h.m_TexHappy4 = Tex("Happy 4");
		h.m_BarBackgroundTexture = Tex("Bar background");
		h.m_BarHappinessTexture = Tex("Happiness bar");
		h.m_BarAttentionTexture = Tex("Attention bar");

		GameObject sb = Obj("P_Sidebar", null);
		Add<C_GUIPanel>(sb);
		// The sidebar and the building panel each get their own nine staff textures; they share
		// names but are different objects.
		Add<C_Sidebar>(sb).m_TexStaff = Texs("Staff ", 9);

		GameObject bp = Obj("P_BuildingPanel", null);
		Add<C_GUIPanel>(bp);
		Add<C_BuildingPanel>(bp).m_TexStaff = Texs("Staff ", 9);

		GameObject tt = Obj("P_Tooltip", null);
		Add<C_GUIPanel>(tt);
		C_Tooltip tip = Add<C_Tooltip>(tt);
		tip.m_TexTooltipArrow = Tex("Tooltip arrow");
		tip.m_TexTooltipArrowHead = Tex("Tooltip arrow head");

		GameObject mp = Obj("P_MapPanel", null);
		Add<C_GUIPanel>(mp);
		Add<C_MapPanel>(mp);

		// The GUI camera the crosshair is placed through: one world unit a pixel, the screen's centre at its origin.
		Camera gui = Add<Camera>(Obj("P_GUICamera", null));
		gui.orthographic = true;
		// Integer division: a 768-pixel-high screen gives 384, and a 769-pixel one also gives 384.
		gui.orthographicSize = Screen.height / 2;
		GameObject ch = Obj("P_CrossHair", null);
		Rend(ch, Mat("Crosshair"));
		C_CrossHair cross = Add<C_CrossHair>(ch);
		cross.m_pCamera = gui;
		cross.m_Zplane = 1;

		GameObject line = Obj("P_DrawLine", null);
		Add<MeshFilter>(line);
		Rend(line, Mat("Line"));
		// The renderer's material and m_MyMat are two separate materials, both named "Line".
		Add<C_DrawLine>(line).m_MyMat = Mat("Line");
	}

	// ---------------------------------------------------------------- the map and its prefabs
	// Building ID, footprint (1, 2 or 5 tiles), score, and the skill book a skill building puts out (0: none).
	static readonly int[,] s_Buildings = {
		{1,1,-1,0}, {3,1,-1,0}, {4,1,-1,0}, {5,1,-1,0}, {8,1,-1,0}, {9,1,-1,0}, {10,1,-1,0}, {11,1,-1,0},
		{17,1,-1,0}, {18,1,-1,0}, {19,1,-1,0}, {20,1,-1,0}, {21,1,-1,0}, {22,1,-1,0}, {23,1,-1,0},
		{32,1,1,0}, {65,1,1,0}, {81,1,1,0}, {82,1,1,0}, {83,1,1,0}, {84,1,1,0}, {85,1,1,0}, {86,1,1,0},
		{96,1,0,0}, {97,1,0,0}, {112,1,0,0}, {113,1,0,0},
		{114,1,-2,0}, {115,1,2,0}, {116,1,-2,0}, {117,1,2,0}, {118,1,-2,0}, {119,1,2,0},
		{120,1,-1,0}, {121,1,1,0}, {122,1,-1,0}, {123,1,1,0}, {124,1,-1,0}, {125,1,1,0},
		{126,1,-1,0}, {127,1,1,0}, {128,1,-1,0}, {129,1,1,0},
		{130,2,-4,0}, {131,2,-2,0}, {133,1,0,0}, {134,2,0,0}, {135,2,0,0}, {136,2,0,0},
		{137,1,-2,0}, {138,1,2,0}, {139,1,-2,0}, {140,1,2,0}, {141,1,-2,0}, {142,1,2,0}, {143,1,-2,0}, {144,1,2,0},
		{145,1,0,0}, {146,1,0,0},
		{150,1,-2,0}, {151,1,2,0}, {152,1,-2,0}, {153,1,2,0}, {154,1,-2,0}, {155,1,2,0},
		{156,1,-2,0}, {157,1,2,0}, {158,1,-2,0}, {159,1,2,0}, {160,1,0,0},
		{161,1,-2,0}, {162,1,-2,0}, {163,1,-2,0},
		{164,1,-2,0}, {165,1,2,0}, {166,1,-2,0}, {167,1,2,0}, {168,1,-2,0}, {169,1,2,0},
		{176,2,4,12}, {177,2,4,6}, {178,2,4,9}, {179,2,4,14}, {180,2,4,8}, {181,2,4,11}, {182,2,4,7}, {183,2,4,13}, {184,2,4,10},
		{237,5,-10,0}, {238,5,-5,0}, {239,5,10,0},
		{240,5,-10,0}, {241,5,-5,0}, {242,5,10,0}, {243,5,-10,0}, {244,5,-5,0}, {245,5,10,0},
		{246,5,-10,0}, {247,5,-5,0}, {248,5,10,0}, {249,5,-10,0}, {250,5,-5,0}, {251,5,10,0},
		{252,5,-10,0}, {253,5,-5,0}, {254,5,10,0},
	};
	// Skill books 2-14: archetype, duration (seconds), drain (attention a second).
	static readonly float[,] s_Skills = {
		{2,0,10,0.05f}, {3,1,10,0.02f}, {4,2,10,0.02f}, {5,3,10,0.02f}, {6,1,10,0.02f}, {7,2,5,0.02f}, {8,3,10,0.02f},
		{9,1,5,0.02f}, {10,2,5,0.02f}, {11,3,5,0.02f}, {12,1,3,0.02f}, {13,2,10,0.02f}, {14,3,5,0.02f},
	};

	/// <summary>
	/// Builds skill-book and building prefabs from the two tables and hands them to a new C_Map.
	/// </summary>
	static void BuildMap()
	{
		// One book per s_Skills row, 13 in all; books[k] holds skill number k + 2.
		GameObject[] books = new GameObject[s_Skills.GetLength(0)];
		for (int i = 0; i < books.Length; i++)
		{
			// A copy of the index for the lambda to keep.
			int n = i;
			books[i] = Engine.Prefab(() =>
			{
				GameObject b = new GameObject("P_SkillBook " + (int)s_Skills[n, 0]);
				b.tag = "SkillTag";
				Rend(b, Mat("Skill book"));
				b.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
				C_SkillPickup sp = b.AddComponent<C_SkillPickup>();
				// The table is float, so the skill number and archetype are cast back to int.
				sp.m_SkillNumber = (int)s_Skills[n, 0];
				sp.m_SkillArchetype = (int)s_Skills[n, 1];
				sp.m_SkillDuration = s_Skills[n, 2];
				sp.m_DrainSpeed = s_Skills[n, 3];
				return b;
			});
		}
		// One bar prefab, shared by every building.
		GameObject bar = Engine.Prefab(() => { GameObject go = new GameObject("P_BuildingBar"); Rend(go, Mat("Building bar")); return go; });
		// The box collider prefab goes on layer 2, the same layer as the player's m_LayerToIgnore
		// mask bit.
		GameObject box = Engine.Prefab(() =>
		{
			GameObject go = new GameObject("P_BoxCollider");
			go.layer = 2;
			go.AddComponent<BoxCollider>();
			return go;
		});
		GameObject node = Engine.Prefab(() => new GameObject("P_PathNode"));

		// Prefabs follow table order, not building ID: P_Buildings[0] is building 1 and
		// P_Buildings[1] is building 3.
		GameObject[] buildings = new GameObject[s_Buildings.GetLength(0)];
		for (int i = 0; i < buildings.Length; i++)
		{
			int n = i;
			// A copy of the row index so each factory reads its own row.
			buildings[i] = Engine.Prefab(() => Building(s_Buildings[n, 0], s_Buildings[n, 1], s_Buildings[n, 2], s_Buildings[n, 3], books, bar));
		}

		GameObject map = Obj("P_Map", null);
		C_Map m = Add<C_Map>(map);
		m.P_Buildings = buildings;
		m.P_PathNode = node;
		m.P_SkillBooks = books;
		m.m_pBoxCollider = box;
	}

	/// <summary>
	/// Builds one building from a table row: a tag, a collider sized to its footprint,
	/// C_BuildingInfo, and optional staff, skill-book and crowd parts.
	/// </summary>
	static GameObject Building(int id, int size, int score, int book, GameObject[] books, GameObject bar)
	{
		GameObject go = new GameObject("P_Building " + id);
		// True for 131, 238, 241, 244, 247, 250 and 253.
		bool staffable = id == 131 || id == 238 || (id >= 241 && id <= 253 && (id - 241) % 3 == 0);
		go.tag = staffable ? "NeedStaffTag" : "BuildingTag";
		Rend(go, Mat("Building " + id));
		// Half the footprint becomes the offset; size 5 gives (2.5, 0, 2.5).
		float half = size / 2f;
		BoxCollider bc = go.AddComponent<BoxCollider>();
		// IDs below 96 get a flat slab 0.1 high centred at 0. From 96 up the box is 1 high,
		// centred at 0.5, so it spans heights 0 to 1. The same split at 96 sets m_IsSolid.
		bc.size = new Vector3(size, id < 96 ? 0.1f : 1, size);
		bc.center = new Vector3(0, id < 96 ? 0 : 0.5f, 0);
		C_BuildingInfo info = go.AddComponent<C_BuildingInfo>();
		info.m_BuildingID = id;
		info.m_Offset = new Vector3(half, 0, half);
		info.m_Score = score;
		info.m_IsSolid = id >= 96;
		info.m_BarPrefab = bar;
		// The tidy 1x1 buildings can be decorated (skill 12).
		info.m_Textures = size == 1 && id >= 137 && id <= 169 && score > 0 ? Texs("Building " + id + " paint ", 3) : new Texture[0];
		// Staffable sites get the two site materials.
		if (staffable)
		{
			C_BuildingStaffable s = go.AddComponent<C_BuildingStaffable>();
			s.m_UndefinedMat = Mat("Site undefined");
			s.m_DefinedMat = Mat("Site defined");
		}
		// The book value is a skill number, so it is shifted by 2 to index books. Building 176 has
		// book 12, which gives books[10]: skill 12, archetype 1, 3 seconds, drain 0.02. Rows with
		// 0 get no skill manager.
		if (book > 0)
		{
			go.AddComponent<C_BuildingSkillManager>().m_pSkillBookPrefab = books[book - 2];
		}
		// Only building 162 gets the crowd model and its animation script.
		if (id == 162)
		{
			go.AddComponent<C_SocialBlockAnim>();
			GameObject crowd = Anim(Obj("charactermodel", go.transform), "ChestBeatLoop", "StampyLoop", "ArgLoop", "ArgLoop2", "FistshakeLoop");
			foreach (AnimationState a in crowd.animation) a.clip.length = 2; // each plays once through
		}
		return go;
	}
}
