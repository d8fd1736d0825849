// The example host's scenes and Resources prefabs, built in code as the Unity scenes would hold them, with
// blank placeholder sprites and clips. Every object is set up inactive and the roots are then activated in
// order, as a scene loads: the event system, then GameMgr before every other script.
using System;
using System.Collections.Generic;
using System.Reflection;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the Unity scenes and Resources prefabs would hold, then switches
/// them on. Game and Sample first register prefab builders with Driver. They then create roots
/// through Root, which leaves each root inactive and queues it in s_roots, and hang further objects
/// off those roots with Child. The Art, Image, Label, Box and button helpers attach components,
/// filled with placeholder sprites from the s_art cache and with fresh silent clips. Activate then
/// switches the roots on in creation order and empties the queue, so each scene build ends with it
/// and the next build starts from an empty list.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Roots waiting for Activate, kept in creation order. That order is the activation order,
	/// which is why Game creates the EventSystem root and then GameMgr before any other root.
	/// </summary>
	static readonly List<GameObject> s_roots = new List<GameObject>();
	/// <summary>
	/// Sprite cache keyed by name. Every renderer or image that asks for the same name, such as
	/// candy1, shares one Sprite. Tests can therefore tell what is shown from sprite.name, as with
	/// Char1_die or MrGahole_idle.
	/// </summary>
	static readonly Dictionary<string, Sprite> s_art = new Dictionary<string, Sprite>();

	#region Scenes

	/// <summary>The game scene. World objects are in units; the popups are UI in pixels.</summary>
	public static void Game()
	{
		// Prefab builders are registered before any root exists, so they are in place by the time
		// Activate wakes the scripts.
		Prefabs();
		GameObject events = Root("EventSystem");
		events.AddComponent<EventSystem>();
		events.AddComponent<PhysicalDragThreshold>();
		Root("GameMgr").AddComponent<GameMgr>();
		Root("OAudioMgr").AddComponent<OAudioMgr>().m_audioBGM = Clip("bgm");

		// The camera shows 6.4 units above and below its centre; the death zone is its bottom edge. The
		// character stands at least a unit below the centre and every hop rises past it, so the obstacle
		// sweeps across that band, a unit above the centre.
		GameObject camera = Root("Main Camera", 0, 4.2f, -10);
		// With the camera at y 4.2, a half-height of 6.4 shows world y -2.2 to 10.6. The DeathZone
		// child at local -6.4 therefore sits at world y -2.2, and the obstacle at local 1 sits at
		// world y 5.2.
		camera.AddComponent<Camera>().orthographicSize = 6.4f;
		camera.AddComponent<FJGradualColorCameraChanger>();
		// A solid 10 by 1 box tagged ObstacleDie. Because it is a camera child, it rides along
		// wherever the camera goes.
		Box(Child("DeathZone", camera, 0, -6.4f), "ObstacleDie", 10, 1, false);
		GameObject obstacle = Child("Obstacle", camera, 0, 1);
		Art(obstacle, "obstacle");
		// The obstacle carries the same ObstacleDie tag on a solid box. The touch test waits for
		// its x to come within 0.2 of the centre, then hops into it.
		Box(obstacle, "ObstacleDie", 1, 1, false);
		ObstacleMover mover = obstacle.AddComponent<ObstacleMover>();
		mover.m_audioTurn = Clip("turn");
		mover.m_currentSpeed = 2;
		// Background, Cloud and Stars are camera children placed at z 20 and z 10, further along z
		// than the playfield at z 0. The scenery test changes the Background renderer's colour
		// through FJGradualColorChanger.
		Art(Child("Background", camera, 0, 0, 20), "sky").gameObject.AddComponent<FJGradualColorChanger>();
		Art(Child("Cloud", camera, 8, 3, 10), "cloud").gameObject.AddComponent<FJSkyMover>().speed = 0.5f;
		// Star sits inside a Stars group, so the blinker is on the inner object and the group only
		// positions it.
		Art(Child("Star", Child("Stars", camera, -2, 5, 10)), "star").gameObject.AddComponent<FJBlinker>();

		GameObject level = Root("Level");
		BLevelManager levelManager = level.AddComponent<BLevelManager>();
		// The character starts at world y 3, one unit above the pole at y 2.
		GameObject character = Root("Character", 0, 3);
		Art(character, "Char1_idle");
		// The character's box is solid and untagged. The other colliders here carry ObstacleDie or
		// ObstacleCurrency, and those tags are what tell them apart.
		Box(character, "Untagged", 1, 1, false);
		SCharacter player = character.AddComponent<SCharacter>();
		character.AddComponent<DieChecker>();
		GameObject pole = Root("Pole", 0, 2);
		Art(pole, "pole");
		// The candy is a child of the pole, 4 units above it, so it moves with the pole. It has a
		// trigger box tagged ObstacleCurrency, and its list holds the three candy sprites.
		GameObject candy = Child("Candy", pole, 0, 4);
		Art(candy, "candy1");
		Box(candy, "ObstacleCurrency", 1, 1, true);
		candy.AddComponent<CharacterCurrency>().m_listSprites = new List<Sprite> { Sprite("candy1"), Sprite("candy2"), Sprite("candy3") };
		// CFollowCamera is added only once the character exists, so its target is set before
		// activation.
		camera.AddComponent<CFollowCamera>().target = character.transform;
		// The difficulty list starts empty. The level manager is also handed the camera,
		// character, pole and candy objects.
		levelManager.m_listDifficulty = new List<int>();
		levelManager.m_objectCamera = camera;
		levelManager.m_objectCharacter = character;
		levelManager.m_objectPole = pole;
		levelManager.m_objectCandy = candy;

		player.m_listCharacterSkins = new List<CharacterSkin>();
		// One skin per entry of OGConstant.CharacterNames, with the price read at the same index.
		// CharacterPrices must therefore be at least as long as CharacterNames, or the loop
		// throws.
		for (int i = 0; i < OGConstant.CharacterNames.Length; i++)
		{
			string name = OGConstant.CharacterNames[i];
			// Indexes 0 to 5 get isPriceBased false, and index 6 onwards gets true. The shop test
			// expects MrGahole to show the coin price 50 and Char3 to show 25 pts. Each skin gets
			// idle, charge and die sprites named after it, while the land and jump clips use the
			// same names for every skin.
			player.m_listCharacterSkins.Add(new CharacterSkin
			{
				name = name, price = OGConstant.CharacterPrices[i], isPriceBased = i >= 6,
				idle = Sprite(name + "_idle"), charge = Sprite(name + "_charge"), die = Sprite(name + "_die"),
				sfxCharge = Clip(name + "_voice"), sfxLand = Clip("land"), sfxJump = Clip("jump"),
			});
		}
		player.m_spritePlatform = Sprite("platform");
		player.m_colorPlatformText = Color.white;
		GameObject hud = Root("HUD");
		// HUD labels sit at y 580 in UI pixels. The shop test watches the position of Coins, and
		// ShopPopup receives the object of BestScore.
		player.m_textCurrency = Label("Coins", hud, -250, 580, "0");
		player.m_textBestScore = Label("BestScore", hud, 250, 580, "0");

		// Owl, Bird and Telbetor are roots with movers attached. The scenery test expects each of
		// their printed lines to change within 1.3 seconds.
		Art(Root("Owl", -2.5f, 1), "owl").gameObject.AddComponent<FJVerticaler>();
		Art(Root("Bird", 2.5f, 2), "bird").gameObject.AddComponent<Verticaler>().magnitude = 0.3f;
		Art(Root("Telbetor", 2, 5), "telbetor").gameObject.AddComponent<TelbetorRotater>();
		Root("FPS").AddComponent<LMA_FPS>();

		// The tutorial popup and the home popup both have a button named btn_play. Taps only reach
		// active objects, so tap btn_play lands on whichever popup is showing.
		GameObject tutorial = Root("STutorialPopup");
		tutorial.AddComponent<STutorialPopup>().m_audioButton = Clip("button");
		Image(Child("Guide", tutorial, 0, 100), "tutorial");
		GameButton("btn_play", tutorial, 0, -400);

		// The home popup is built before the other popups and handed to the character.
		player.m_homePopup = HomePopup();
		GameObject about = Root("SAboutPopup");
		about.AddComponent<SAboutPopup>();
		// The about popup shows only the app name and version and its own btn_play.
		Label("Credits", about, 0, 200, OGConstant.AppDisplayName + " v" + OGConstant.AppVersion);
		GameButton("btn_play", about, 0, -400);
		ResultsPopup();
		// The shop is given the HUD's BestScore object rather than making its own.
		ShopPopup(player.m_textBestScore.gameObject);
		// Activation comes last. Until here every component has been added to an inactive object,
		// so none of their Awake or OnEnable code has run yet.
		Activate();
	}

	static SHomePopup HomePopup()
	{
		GameObject home = Root("SHomePopup");
		SHomePopup popup = home.AddComponent<SHomePopup>();
		popup.m_textScore = Label("Score", home, 0, 250, "");
		// The score label's object also serves as m_objectScore.
		popup.m_objectScore = popup.m_textScore.gameObject;
		popup.m_objectBestScore = Child("BestScoreBoard", home, 0, 150);
		popup.m_objectPause = Child("Pause", home, 300, 580);
		popup.m_colorScore = Color.white;
		popup.m_textureSFXOn = Sprite("sfx_on");
		popup.m_textureSFXOff = Sprite("sfx_off");
		popup.m_listImages = new List<Image> { Image(Child("Title", home, 0, 400), "title") };
		// m_listImages holds the title at index 0, followed by the five buttons in the order
		// listed here.
		foreach (var button in new[] { ("btn_play", 0, -100), ("btn_about", -200, -350), ("btn_shop", 0, -350), ("btn_bgm", 200, -350), ("btn_rate", 0, -500) })
			popup.m_listImages.Add(GameButton(button.Item1, home, button.Item2, button.Item3).GetComponent<Image>());
		// Index 4 is the image of btn_bgm. The sound test expects its overrideSprite to become
		// sfx_off after a tap.
		popup.m_sfxButton = popup.m_listImages[4];
		// The sound button starts out showing the sound-on sprite.
		popup.m_sfxButton.sprite = popup.m_textureSFXOn;
		return popup;
	}

	static void ResultsPopup()
	{
		GameObject results = Root("SResultsPopup");
		SResultsPopup popup = results.AddComponent<SResultsPopup>();
		popup.m_objectPause = Child("Pause", results, 300, 580);
		popup.m_textScore = Label("Score", results, 0, 350, "0");
		popup.m_colorScore = Color.white;
		popup.m_listImages = new List<Image> { Image(Child("Board", results, 0, 200), "board"), Image(Child("Medal", results, 0, 50), "medal") };
		// The images, alpha values and texts are each two-entry lists, with the board entry first
		// and the medal entry second.
		popup.m_listAlpha = new List<float> { 0, -0.5f };
		popup.m_listText = new List<Text> { Label("BoardText", results, 0, 250, "SCORE"), Label("MedalText", results, 0, 100, "NEXT") };
		popup.m_audioResults = Clip("results");
		// NextUnlock starts with no sprite, and UnlockText starts empty. After a run scoring 2,
		// the sinking test expects UnlockText to read UNLOCK AT 10 PTS.
		popup.m_spriteImage = Image(Child("NextUnlock", results, 0, -50), null);
		popup.m_textUnlocked = Label("UnlockText", results, 0, -150, "");
		// Three buttons along the bottom: replay at x -200, shop at 0 and share at 200.
		GameButton("btn_replay", results, -200, -400);
		GameButton("btn_shop", results, 0, -400);
		GameButton("btn_share", results, 200, -400);
	}

	static void ShopPopup(GameObject bestScore)
	{
		GameObject shop = Root("SShopPopup");
		SShopPopup popup = shop.AddComponent<SShopPopup>();
		popup.m_objectBest = bestScore;
		GameObject view = Child("ScrollView", shop);
		popup.m_scrollRectView = view.AddComponent<ScrollRect>();
		// The grid sits in a Characters object created with a RectTransform. It is parented
		// without keeping its world position, so its layout stays in the ScrollRect's local space.
		var characters = new GameObject("Characters", typeof(RectTransform));
		characters.transform.SetParent(view.transform, false);
		popup.m_objectRectShop = (RectTransform)characters.transform;
		popup.m_listButtons = new List<ShopButton>();
		for (int i = 0; i < OGConstant.CharacterNames.Length; i++)
		{
			// Three columns 240 pixels apart and rows 200 pixels apart: x = -240 + (i % 3) * 240
			// and y = 500 - (i / 3) * 200. Index 0 lands at (-240, 500) and index 7 at (0, 100).
			// Each button is named after its character, which is what a command like tap MrGahole
			// finds.
			GameObject button = GameButton(OGConstant.CharacterNames[i], characters, -240 + i % 3 * 240, 500 - i / 3 * 200);
			ShopButton shopButton = button.AddComponent<ShopButton>();
			// The background sprites come in the order shop_unlocked, shop_score, shop_coins.
			shopButton.m_listSprites = new List<Sprite> { Sprite("shop_unlocked"), Sprite("shop_score"), Sprite("shop_coins") };
			// The character picture starts without a sprite, and the Price label and CandyIcon sit
			// below it at y -70.
			shopButton.m_objectCar = Image(Child("Car", button), null).gameObject;
			shopButton.m_textCurrency = Label("Price", button, 20, -70, "");
			shopButton.m_objectCandy = Image(Child("CandyIcon", button, -50, -70), "candy1").gameObject;
			popup.m_listButtons.Add(shopButton);
		}
		popup.m_audioUnlock = Clip("unlock");
		popup.m_audioButton = Clip("button");
		popup.m_audioAlert = Clip("alert");
		GameButton("btn_back", shop, -300, 580);
	}

	/// <summary>One sample script's scene: the script on one object, each GameObject field it shows given a UI object with an image and a text.</summary>
	public static void Sample(string name)
	{
		Type type = typeof(GameMgr).Assembly.GetType(name);
		// Program only checks that the type exists. Here it must also derive from MonoBehaviour,
		// or this method throws.
		if (type == null || !type.IsSubclassOf(typeof(MonoBehaviour))) throw new ArgumentException("No sample script named " + name);
		Prefabs();
		Root("EventSystem").AddComponent<EventSystem>();
		GameObject sample = Root(name);
		Component script = sample.AddComponent(type);
		// GetFields returns public fields only. Each public GameObject field gets a child named
		// after it, holding an image and a Text showing the field name, which tests later read as
		// with title or detectAppButton.
		foreach (FieldInfo field in type.GetFields())
			if (field.FieldType == typeof(GameObject))
			{
				GameObject ui = Child(field.Name, sample);
				Image(ui, null);
				ui.AddComponent<Text>().text = field.Name;
				// Fields are filled before Activate, so the script already has its objects when it
				// wakes.
				field.SetValue(script, ui);
			}
		Activate();
	}

	#endregion

	#region Prefabs

	/// <summary>
	/// Both scene builders call this. Each builder fills a root object it is given, and both
	/// obstacle variants share one builder.
	/// </summary>
	public static void Prefabs()
	{
		Driver.AddPrefab("obstacle_light", Obstacle);
		Driver.AddPrefab("obstacle_dark", Obstacle);
		Driver.AddPrefab("OGCrossSellAdPrefab", CrossSellAd);
		Driver.AddPrefab("OGRateUsTutorialPrefab", RateUsTutorial);
		Driver.AddPrefab("OGBackdoorPanel", BackdoorPanel);
		Driver.AddPrefab("GameAnalytics", root => root.AddComponent<GameAnalytics>());
		Driver.AddPrefab("MmediaAdAgent", root =>
		{
			root.AddComponent<MmediaAdAgent>();
			root.AddComponent<MmediaAdListener>();
		});
	}

	static void Obstacle(GameObject root)
	{
		// The sprite is named after the root, so obstacle_light and obstacle_dark each get their
		// own placeholder.
		Art(root, root.name);
		SObstacle platform = root.AddComponent<SObstacle>();
		// Child offsets are in units relative to the platform. The best marker sits above, the
		// character picture to the left, and the left and right pictures at x -1 and 1. The score
		// and label texts are at y 0 and -0.5, and the flag is at the upper right.
		platform.m_objectBest = Art(Child("best", root, 0, 0.7f), "best").gameObject;
		platform.m_spriteCharacter = Art(Child("character", root, -1.61f, 0.29f), null);
		// The unlock character picture also gets an UnlockJumper.
		platform.m_spriteCharacter.gameObject.AddComponent<UnlockJumper>();
		platform.m_spriteCharacter1 = Art(Child("left", root, -1, 0), null);
		platform.m_spriteCharacter2 = Art(Child("right", root, 1, 0), null);
		platform.m_textmeshScore = TextMesh("score", root, 0, 0);
		// Tests read this label as UNLOCK on platform 10 and as BEST SCORE on the platform of the
		// best run.
		platform.m_textmeshLabel = TextMesh("label", root, 0, -0.5f);
		platform.m_objectFlag = Art(Child("flag", root, 1.2f, 0.6f), "flag_normal").gameObject;
		platform.m_SpriteFlagNormal = Sprite("flag_normal");
		platform.m_SpriteFlagSave = Sprite("flag_save");
	}

	static void CrossSellAd(GameObject root)
	{
		OGCrossSellPrefabController ad = root.AddComponent<OGCrossSellPrefabController>();
		// Every part of the ad hangs under view.
		ad.view = Child("view", root);
		ad.darkenPanel = Image(Child("darkenPanel", ad.view), "darken").gameObject;
		ad.darkenPanel.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
		ad.adImage = Image(Child("adImage", ad.view), null).gameObject;
		// openBtn and closeBtn call the controller's handlers directly through onClick, unlike the
		// game buttons. The cross-sell test taps both by name.
		ad.openBtn = Button("openBtn", ad.view, 0, -450, ad.OpenButtonClicked);
		ad.closeBtn = Button("closeBtn", ad.view, 300, 550, ad.CloseButtonClicked);
	}

	static void RateUsTutorial(GameObject root)
	{
		OGRateUsTutorialController tutorial = root.AddComponent<OGRateUsTutorialController>();
		// The hierarchy nests canvas, containerPanel and imagePanel. The store image and star
		// overlays go in imagePanel, while the finger, header, footer and action panel sit beside
		// it in containerPanel.
		tutorial.canvas = Child("canvas", root);
		tutorial.containerPanel = Child("containerPanel", tutorial.canvas);
		tutorial.imagePanel = Child("imagePanel", tutorial.containerPanel);
		tutorial.image = Image(Child("image", tutorial.imagePanel), "googleplay").gameObject;
		tutorial.starsIOS = Image(Child("starsIOS", tutorial.imagePanel, 80, 160), "stars").gameObject;
		tutorial.starsGoogleplay = Image(Child("starsGoogleplay", tutorial.imagePanel, 117, -156), "stars").gameObject;
		tutorial.finger = Image(Child("finger", tutorial.containerPanel), "finger").gameObject;
		tutorial.header = Label("header", tutorial.containerPanel, 0, 350, "Tap the 5th star!").gameObject;
		tutorial.footer = Label("footer", tutorial.containerPanel, 0, -380, "Thank you for your support").gameObject;
		tutorial.actionPanel = Child("actionPanel", tutorial.containerPanel, 0, -250);
		tutorial.actionPanelText = Label("actionPanelText", tutorial.actionPanel, 0, 80, "").gameObject;
		// Each action button gets a child label named Text.
		tutorial.actionReplayBtn = Button("actionReplayBtn", tutorial.actionPanel, -150, 0, tutorial.ActionReplayBtnClicked);
		Label("Text", tutorial.actionReplayBtn, 0, 0, "Replay");
		tutorial.actionGoAppStoreBtn = Button("actionGoAppStoreBtn", tutorial.actionPanel, 150, 0, tutorial.ActionGoAppStoreBtnClicked);
		Label("Text", tutorial.actionGoAppStoreBtn, 0, 0, "Go to Store");
		// The finger, iOS and Google Play sprites are handed over separately from the images that
		// display them.
		tutorial.spriteFinger = Sprite("finger");
		tutorial.spriteFingerClicked = Sprite("finger_clicked");
		tutorial.spriteIOS1 = Sprite("ios1");
		tutorial.spriteIOS2 = Sprite("ios2");
		tutorial.spriteIOS3 = Sprite("ios3");
		tutorial.spriteGoogleplay = Sprite("googleplay");
	}

	static void BackdoorPanel(GameObject root)
	{
		OGBackdoorPanelController panel = root.AddComponent<OGBackdoorPanelController>();
		// The panel's image sits on the root itself.
		Image(root, "backdoor_panel");
		// Content receives the rows. The backdoor test lists the children of Content and expects
		// the same seven names on every opening.
		panel.m_content = Child("Content", root, 0, 400).transform;
		panel.m_textStatus = Label("Status", root, 0, -550, "");
		// BackdoorClose gets no onClick listener here; the controller receives the button through
		// m_closeButton.
		panel.m_closeButton = Button("BackdoorClose", root, 300, 600).GetComponent<UnityEngine.UI.Button>();
	}

	#endregion

	#region Helpers

	static GameObject Root(string name, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		// Created inactive and queued, so components added later stay dormant until Activate. A
		// root has no parent, so the position given is also its world position.
		go.SetActive(false);
		go.transform.localPosition = new Vector3(x, y, z);
		s_roots.Add(go);
		return go;
	}

	static void Activate()
	{
		// Roots switch on in creation order, and children become active along with their root.
		foreach (GameObject root in s_roots) root.SetActive(true);
		// Clearing the queue lets a later scene build start empty.
		s_roots.Clear();
	}

	static GameObject Child(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		// false keeps the given local position instead of preserving world position. Children are
		// not queued; they become active with their root.
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A blank placeholder sprite, one per name.</summary>
	static Sprite Sprite(string name)
	{
		// A null name gives no sprite, which is used for pictures that start empty.
		if (name == null) return null;
		if (!s_art.TryGetValue(name, out Sprite sprite))
		{
			// Each new sprite covers the whole of a fresh 64 by 64 texture, with its pivot at the
			// centre.
			sprite = UnityEngine.Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			s_art[name] = sprite;
		}
		return sprite;
	}

	static AudioClip Clip(string name)
	{
		// 44100 samples at 44100 Hz in one channel make one second of audio, not streamed. Unlike
		// Sprite, this creates a new clip on every call.
		return AudioClip.Create(name, 44100, 1, 44100, false);
	}

	static SpriteRenderer Art(GameObject go, string sprite)
	{
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
		renderer.sprite = Sprite(sprite);
		return renderer;
	}

	static Image Image(GameObject go, string sprite)
	{
		Image image = go.AddComponent<Image>();
		image.sprite = Sprite(sprite);
		return image;
	}

	static Text Label(string name, GameObject parent, float x, float y, string text)
	{
		Text label = Child(name, parent, x, y).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static TextMesh TextMesh(string name, GameObject parent, float x, float y)
	{
		GameObject go = Child(name, parent, x, y);
		go.AddComponent<Renderer>();
		return go.AddComponent<TextMesh>();
	}

	static void Box(GameObject go, string tag, float width, float height, bool trigger)
	{
		// The tag applies to the whole object and replaces any earlier tag. DeathZone and Obstacle
		// use ObstacleDie, and the candy uses ObstacleCurrency.
		go.tag = tag;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		// Only the candy's box is a trigger, which reports overlaps instead of blocking.
		box.isTrigger = trigger;
	}

	static GameObject Button(string name, GameObject parent, float x, float y, Action onClick = null)
	{
		GameObject go = Child(name, parent, x, y);
		// The image's sprite carries the button's own name, so a button's shown sprite is named
		// like the button until something replaces it.
		Image(go, name);
		UnityEngine.UI.Button button = go.AddComponent<UnityEngine.UI.Button>();
		// A listener is added only when one is given; game buttons and BackdoorClose are left
		// without one.
		if (onClick != null) button.onClick.AddListener(onClick);
		return go;
	}

	/// <summary>One of the game's buttons, which report to the popup at their root.</summary>
	static GameObject GameButton(string name, GameObject parent, float x, float y)
	{
		GameObject go = Button(name, parent, x, y);
		go.AddComponent<EventTrigger>();
		// Each game button gets an EventTrigger and an OGButton carrying a silent click clip.
		go.AddComponent<OGButton>().m_audioSFX = Clip("click");
		return go;
	}

	#endregion
}
