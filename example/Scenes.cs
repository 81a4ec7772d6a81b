/*
 * Builds every scene and resource in code. Register gives the engine a builder for each scene
 * number and a factory for each resource name. Each builder makes GameObjects through Obj and its
 * helpers, adds the game's components, sets their public fields and wires button listeners
 * straight to component methods. A Host click on a named button therefore runs the same method a
 * tap would. The object names matter, because Host finds buttons, sliders and hold buttons by
 * name. Fill then supplies placeholders for any reference field left null, and it runs after the
 * explicit assignments so those assignments are kept.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes (0 splash, 1 main menu, 2 store, 3 gameplay) and the resources, built in code with
/// the values a designer would set and each button wired to what the UI implies.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Grey is the colour for inactive or unselected texts and backgrounds.
	/// </summary>
	static readonly Color Grey = new Color (0.5f, 0.5f, 0.5f, 1f);
	/// <summary>
	/// Clear is white with zero alpha, used as the transparent end of fades and as the ghost ball's
	/// colour.
	/// </summary>
	static readonly Color Clear = new Color (1f, 1f, 1f, 0f);

	public static void Register () {
		Engine.RegisterScene (0, Splash);
		Engine.RegisterScene (1, Menu);
		Engine.RegisterScene (2, Store);
		Engine.RegisterScene (3, Gameplay);
		// One applause prefab is made here and shared by all four tracks, instead of one per track
		// load.
		GameObject Applause = Engine.MakePrefab (() => Sound ("Applause"));
		// The arguments are the track name, Max_Hits, the track length, and whether a redirect
		// zone is added. Only Track_2 and Track_Test get a redirect zone.
		Engine.RegisterResource ("Track_1", () => Track ("Track_1", 3, 12f, false, Applause));
		Engine.RegisterResource ("Track_2", () => Track ("Track_2", 4, 12f, true, Applause));
		Engine.RegisterResource ("Track_3", () => Track ("Track_3", 5, 15f, false, Applause));
		Engine.RegisterResource ("Track_Test", () => Track ("Track_Test", 9, 12f, true, Applause));
		Engine.RegisterResource ("BestRecord", () => {
			GameObject G = new GameObject ("BestRecord");
			Obj ("Record_Particles", G);
			return G;
		});
		Engine.RegisterResource ("Ball_Ghost", () => {
			GameObject G = new GameObject ("Ball_Ghost");
			G.AddComponent<MeshRenderer> ().material.color = Clear;
			return G;
		});
	}

	// ===================== HELPERS =====================

	static GameObject Obj (string Name, GameObject Parent = null, bool Active = true) {
		// Without a parent the object keeps its default transform at the world origin. With a
		// parent, the local transform is reset so the child sits exactly on its parent. Active
		// false makes the object hidden, and GameObject.Find cannot see it until it is shown.
		GameObject G = new GameObject (Name);
		if (Parent) {
			G.transform.SetParent (Parent.transform);
			G.transform.localPosition = Vector3.zero;
			G.transform.localRotation = Quaternion.identity;
			G.transform.localScale = Vector3.one;
		}
		G.SetActive (Active);
		return G;
	}

	static GameObject Obj (string Name, GameObject Parent, Vector3 Position, Vector3 Scale) {
		// Position is set in world space but Scale is local; with a null parent the two are the
		// same.
		GameObject G = Obj (Name, Parent);
		G.transform.position = Position;
		G.transform.localScale = Scale;
		return G;
	}

	static Button Btn (string Name, GameObject Parent, params Action[] Calls) {
		Button B = Obj (Name, Parent).AddComponent<Button> ();
		// The listeners are added in array order, so on a click the actions run in the order they
		// are written, as with Button_Skip further down.
		foreach (Action A in Calls) {
			B.onClick.AddListener (A);
		}
		return B;
	}

	static Text Txt (string Name, GameObject Parent, string Content = "") {
		Text T = Obj (Name, Parent).AddComponent<Text> ();
		T.text = Content;
		return T;
	}

	static Image Img (string Name, GameObject Parent) {
		return Obj (Name, Parent).AddComponent<Image> ();
	}

	static HoldButton Hold (string Name, GameObject Parent, Action Down, Action Up) {
		HoldButton H = Obj (Name, Parent).AddComponent<HoldButton> ();
		H.onDown.AddListener (Down);
		H.onUp.AddListener (Up);
		return H;
	}

	static GameObject Popup (string Name, GameObject Parent, string Message) {
		// A popup starts hidden, and its close button hides the popup itself. The child names come
		// from the popup's name, so Popup_Coins gets T_Popup_Coins and Button_Close_Popup_Coins.
		GameObject P = Obj (Name, Parent, false);
		Txt ("T_" + Name, P, Message);
		Btn ("Button_Close_" + Name, P, () => P.SetActive (false));
		return P;
	}

	static GameObject Sound (string Name) {
		GameObject G = new GameObject (Name);
		G.AddComponent<AudioSource> ();
		return G;
	}

	static Loading_Manager LM () {
		// The Loading_Manager is built in the splash scene, not in the menu. The menu buttons
		// therefore look it up when clicked instead of holding a reference.
		return UnityEngine.Object.FindObjectOfType<Loading_Manager> ();
	}

	/// <summary>Gives each unset panel, text, image and sprite field of C a plain object named after the field.</summary>
	static void Fill (Component C) {
		// GetFields with no flags returns the public fields. Fields that already hold a value are
		// skipped, and field types other than the four below are left untouched.
		foreach (FieldInfo F in C.GetType ().GetFields ()) {
			if (F.GetValue (C) != null) {
				continue;
			}
			if (F.FieldType == typeof (GameObject)) {
				// The placeholder becomes a child of C's object and is named after the field.
				F.SetValue (C, Obj (F.Name, C.gameObject));
			} else if (F.FieldType == typeof (Text)) {
				F.SetValue (C, Txt (F.Name, C.gameObject));
			} else if (F.FieldType == typeof (Image)) {
				F.SetValue (C, Img (F.Name, C.gameObject));
			} else if (F.FieldType == typeof (Sprite)) {
				F.SetValue (C, new Sprite { name = F.Name });
			}
		}
	}

	/// <summary>The extra-credits video button with its popup, in the menu and the store.</summary>
	static VideoAd_For_ExtraCredits VideoCredits (GameObject Parent, params Action[] Also) {
		VideoAd_For_ExtraCredits V = Obj ("Video_Credits", Parent).AddComponent<VideoAd_For_ExtraCredits> ();
		// The reward of 100 matches the text of the popup below.
		V.RewardCredits = 100;
		V.Popup = Popup ("Popup_Credits_Added", V.gameObject, "100 credits added");
		// The actions in Also are added before ShowVideoAd, so they run first on a click.
		Btn ("Button_Video_Credits", V.gameObject, Also).onClick.AddListener (V.ShowVideoAd);
		return V;
	}

	// ===================== 0: SPLASH =====================

	static void Splash () {
		GameObject L = Obj ("Loading_Manager");
		Loading_Manager Loading = L.AddComponent<Loading_Manager> ();
		// The loading manager, the settings canvas, the IAP object and the music all get
		// DontDestroy_OnLOad here in the splash scene.
		L.AddComponent<DontDestroy_OnLOad> ();
		Loading.BlackVideoAd = Obj ("BlackVideoAd", L);
		Loading.LoadingScreen = Obj ("LoadingScreen", L);
		Txt ("T_Loading", Loading.LoadingScreen, "Loading...");

		GameObject S = Obj ("Settings_Canvas");
		SettingsCanvas Canvas = S.AddComponent<SettingsCanvas> ();
		SettingsManager Settings = S.AddComponent<SettingsManager> ();
		S.AddComponent<DontDestroy_OnLOad> ();
		// The settings panel starts hidden. The menu's Button_Settings looks up this canvas at
		// click time and calls OpenSettings.
		GameObject Panel = Canvas.Panel_Settings = Obj ("Panel_Settings", S, false);
		// The controls buttons pass 0 for the Buttons choice and 1 for Swipe, as their names show.
		Btn ("Button_Controls_Buttons", Panel, () => Settings.OnControlsChanged (0));
		Btn ("Button_Controls_Swipe", Panel, () => Settings.OnControlsChanged (1));
		Btn ("Button_Side_Right", Panel, Settings.SetSide_Right);
		Btn ("Button_Close_Settings", Panel, () => Panel.SetActive (false));

		GameObject I = Obj ("Unity_IAP");
		I.AddComponent<Unity_IAP> ();
		I.AddComponent<DontDestroy_OnLOad> ();

		GameObject G = Obj ("GoToMainMenu");
		GoToMainMenu Go = G.AddComponent<GoToMainMenu> ();
		Go.Im = Img ("Splash_Image", G);
		Go.Speed = 2f;
		Go.Duration = 3f;
		Go.Col_Opeq = Color.white;
		Go.Col_Trans = Clear;
		Go.Allow = true;
		// Both tester buttons call the same ContinueFromTester.
		Go.B1 = Btn ("Button_Tester_1", G, Go.ContinueFromTester);
		Go.B2 = Btn ("Button_Tester_2", G, Go.ContinueFromTester);

		// The music is a prefab made through MakePrefab, and InstantiateMusic holds it in
		// MusicMan.
		Obj ("InstantiateMusic").AddComponent<InstantiateMusic> ().MusicMan = Engine.MakePrefab (() => {
			GameObject Music = Sound ("Music");
			Music.AddComponent<DontDestroy_OnLOad> ();
			return Music;
		});
	}

	// ===================== 1: MAIN MENU =====================

	static void Menu () {
		GameObject M = Obj ("Main_Menu");
		// Play and Store both call Load_Level with scene 2 and 0.1; they differ only in the third
		// argument.
		Btn ("Button_Play", M, () => LM ().Load_Level (2, 0.1f, true, true));
		Btn ("Button_Store", M, () => LM ().Load_Level (2, 0.1f, false, true));
		Btn ("Button_Settings", M, () => UnityEngine.Object.FindObjectOfType<SettingsCanvas> ().OpenSettings ());
		// Detect_Exit_Button gets the exit button's GameObject, and Button_Exit itself has no
		// listeners.
		Obj ("Exit", M).AddComponent<Detect_Exit_Button> ().ExitButton = Btn ("Button_Exit", M).gameObject;

		GameObject D = Obj ("DailyRewardManager");
		DailyRewardManager Daily = D.AddComponent<DailyRewardManager> ();
		Daily.ColTextActive = Color.white;
		Daily.ColTextInactive = Grey;
		Daily.ColTBGActive = new Color (0.2f, 0.4f, 1f, 1f);
		Daily.ColTBGInActive = Grey;
		Daily.ColTBGCurrent = new Color (1f, 0.8f, 0f, 1f);
		// Fill must run before the loop and the popup buttons below. Those parent into
		// DailyRewardPoup, PoupupRewardDoubled and UpdatePopup, which are not assigned here, so
		// they come from Fill when unset.
		Fill (Daily);
		int[] Rewards = { 50, 100, 150, 200, 300 };
		// Day numbers start at 1. For example, i = 2 gives Day_3 with RewardValue 150 and the text
		// "Day 3 : 150".
		for (int i = 0; i < Rewards.Length; i++) {
			string Day = "Day_" + (i + 1);
			DailyRewardButton B = Obj (Day, Daily.DailyRewardPoup).AddComponent<DailyRewardButton> ();
			B.DayValue = i + 1;
			B.RewardValue = Rewards [i];
			B.TxtReward = Txt ("T_" + Day, B.gameObject, "Day " + (i + 1) + " : " + Rewards [i]);
			B.ImBG = Img ("ImBG_" + Day, B.gameObject);
			B.ImCoin = Img ("ImCoin_" + Day, B.gameObject);
			Daily.RewardButtons.Add (B);
		}
		VideoAd_For_DailyBonus Bonus = D.AddComponent<VideoAd_For_DailyBonus> ();
		Bonus.DRM = Daily;
		Btn ("Button_Collect", Daily.DailyRewardPoup, () => Daily.CollectDailyReward (false));
		Btn ("Button_Double_Video", Daily.DailyRewardPoup, Bonus.ShowVideoAd);
		Txt ("T_Reward_Doubled", Daily.PoupupRewardDoubled, "Reward doubled");
		// OK first hides the doubled popup and then calls BannerAfterDoubleReward.
		Btn ("Button_Doubled_OK", Daily.PoupupRewardDoubled, () => Daily.PoupupRewardDoubled.SetActive (false), Daily.BannerAfterDoubleReward);
		Txt ("T_Update", Daily.UpdatePopup, "The game was updated");
		Btn ("Button_Update_OK", Daily.UpdatePopup, Daily.OnUpdaetPopup_OK);

		// The menu's extra-credits button has no extra actions, unlike the store's.
		VideoCredits (M);
		Obj ("AdMob_Rewarded").AddComponent<ActivateAdMobRewarded> ();
		Obj ("Environment_Spawner").AddComponent<Instantiate_Environment> ().Env = Engine.MakePrefab (() => {
			GameObject E = new GameObject ("Environment");
			E.AddComponent<DontDestroy_OnLOad> ();
			Obj ("Trees", E);
			return E;
		});

		TimeTrial_Test Trial = Obj ("TimeTrial_Test").AddComponent<TimeTrial_Test> ();
		// The stats panel is a child of the TimeTrial_Test object, and its text is a child of the
		// panel.
		Trial.Obj = Obj ("Panel_TimeTrial_Stats", Trial.gameObject);
		Trial.T = Txt ("T_TimeTrial_Stats", Trial.Obj);

		// The flag is placed at world position (0, 1, 5).
		YAnimator Flag = Obj ("Flag", null, new Vector3 (0f, 1f, 5f), Vector3.one).AddComponent<YAnimator> ();
		Flag.yOffset = 0.5f;
		Flag.speed = 2f;
		GameObject Water = Obj ("Water");
		Water.AddComponent<MeshRenderer> ();
		Water.AddComponent<TilingAnimation> ().Speed = 10f;
	}

	// ===================== 2: STORE =====================

	static void Store () {
		GameObject S = Obj ("Store");
		// The prices and the text colours are set before any section is built.
		Store_Script St = S.AddComponent<Store_Script> ();
		St.ColText_Selected = Color.white;
		St.ColText_NotSelected = Grey;
		St.PriceBall = 100;
		St.PriceTrack = 400;
		St.PriceLaser = 50;
		St.PriceGhost = 75;
		St.PriceJump = 100;
		Btn ("Button_Tab_Balls", S, St.SelectSection_Ball);
		Btn ("Button_Tab_Tracks", S, St.SelectSection_Track);
		Btn ("Button_Tab_Powerups", S, St.SelectSection_Powerup);
		St.TextHeader_Balls = Txt ("T_Header_Balls", S, "Balls");
		St.TextHeader_Tracks = Txt ("T_Header_Tracks", S, "Tracks");
		St.TextHeader_Powerups = Txt ("T_Header_Powerups", S, "Power-ups");
		St.SectionBall = Obj ("Section_Ball", S);
		St.SectionTrack = Obj ("Section_Track", S);
		St.SectionPowerups = Obj ("Section_Powerups", S);

		GameObject B = St.SectionBall;
		// Both lists are created here with three entries each, in order, as children of their
		// section.
		St.Balls = new List<GameObject> ();
		for (int i = 1; i <= 3; i++) {
			St.Balls.Add (Obj ("Ball_" + i, B));
		}
		Btn ("Button_Previous_Ball", B, St.OnClick_Previous_Ball);
		Btn ("Button_Next_Ball", B, St.OnClick_Next_Ball);
		// The "selected" buttons have no listener; only their objects are stored.
		St.Button_BallSelected = Btn ("Button_BallSelected", B).gameObject;
		St.Button_BallPurchase = Btn ("Button_BallPurchase", B, St.OnClick_Purchase_Ball).gameObject;
		St.Button_BallSelect = Btn ("Button_BallSelect", B, St.OnClick_Select_Ball).gameObject;
		St.TextStatus_Ball = Txt ("T_Price_Ball", B);
		St.LockBall = Obj ("Lock_Ball", B);

		GameObject T = St.SectionTrack;
		St.Tracks = new List<GameObject> ();
		for (int i = 1; i <= 3; i++) {
			St.Tracks.Add (Obj ("Track_Theme_" + i, T));
		}
		Btn ("Button_Previous_Track", T, St.OnClick_Previous_Track);
		Btn ("Button_Next_Track", T, St.OnClick_Next_Track);
		St.Button_TrackSelected = Btn ("Button_TrackSelected", T).gameObject;
		St.Button_TrackPurchase = Btn ("Button_TrackPurchase", T, St.OnClick_Purchase_Track).gameObject;
		St.Button_TrackSelect = Btn ("Button_TrackSelect", T, St.OnClick_Select_Track).gameObject;
		St.TextStatus_Track = Txt ("T_Price_Track", T);
		St.LockTrack = Obj ("Lock_Track", T);

		GameObject P = St.SectionPowerups;
		// Each power-up buy button holds its counter image, which holds the counter text, and its
		// plus image as children. The price text sits directly under the section.
		GameObject Laser = Btn ("Button_Buy_Laser", P, St.Buy_Laser).gameObject;
		St.ImCounterLaser = Obj ("ImCounterLaser", Laser);
		St.TextCounterLaser = Txt ("T_Counter_Laser", St.ImCounterLaser);
		St.ImPlusLaser = Obj ("ImPlusLaser", Laser);
		St.TPriceLaser = Txt ("T_Price_Laser", P);
		GameObject Ghost = Btn ("Button_Buy_Ghost", P, St.Buy_Ghost).gameObject;
		St.ImCounterGhost = Obj ("ImCounterGhost", Ghost);
		St.TextCounterGhost = Txt ("T_Counter_Ghost", St.ImCounterGhost);
		St.ImPlusGhost = Obj ("ImPlusGhost", Ghost);
		St.TPriceGhost = Txt ("T_Price_Ghost", P);
		GameObject Jump = Btn ("Button_Buy_Jump", P, St.Buy_Jump).gameObject;
		St.ImCounterJump = Obj ("ImCounterJump", Jump);
		St.TextCounterJump = Txt ("T_Counter_Jump", St.ImCounterJump);
		St.ImPlusJump = Obj ("ImPlusJump", Jump);
		St.TPriceJump = Txt ("T_Price_Jump", P);

		St.ButtonUnlockAll = Btn ("Button_Unlock_All", S, St.OnClick_UnlockAll).gameObject;
		Btn ("Button_MainMenu", S, St.OnClick_MainMenu);
		Btn ("Button_Play", S, St.OnClick_Play);
		Btn ("Button_Settings", S, St.OnClick_Settings);
		Btn ("Button_More_Games", S, () => St.On_More_Games_Clicked ("Store"));
		// Track_VideoAd_Button runs before ShowVideoAd on the store's video button.
		VideoAd_For_ExtraCredits Video = VideoCredits (S, St.Track_VideoAd_Button);
		St.Popup_Coins = Popup ("Popup_Coins", S, "Not enough coins");
		// The order is: record the tap, hide the coins popup, then show the credits video.
		Btn ("Button_Coins_Video", St.Popup_Coins, St.Track_VideoAd_PopupButton, () => St.Popup_Coins.SetActive (false), Video.ShowVideoAd);
		// Fill comes last, so only the Store_Script fields not set above get placeholders.
		Fill (St);
	}

	// ===================== 3: GAMEPLAY =====================

	static void Gameplay () {
		// With a radius of 0.1 at y 0.1, the ball rests on the floor's top face. The floor is
		// centred at y -0.05 and is 0.1 thick, so its top is at y 0.
		GameObject Ball = Obj ("Ball", null, new Vector3 (0f, 0.1f, 0f), Vector3.one);
		Ball.tag = "ball";
		Ball.AddComponent<Rigidbody> ().drag = 1.5f;
		Ball.AddComponent<SphereCollider> ().radius = 0.1f;
		Ball.AddComponent<MeshRenderer> ();
		GameObject Follower = Obj ("Ball_Follower", Ball);
		GameObject BallVector = Obj ("BallVector", Follower);

		// The camera starts at (0, 3, -4), behind and above the ball, and is turned to look at it.
		GameObject Cam = Obj ("Main Camera", null, new Vector3 (0f, 3f, -4f), Vector3.one);
		Cam.tag = "MainCamera";
		Camera Main = Cam.AddComponent<Camera> ();
		Cam.transform.LookAt (Ball.transform);
		Cam.AddComponent<Replay_System> ();
		Blocking_Prevention Blocking = Cam.AddComponent<Blocking_Prevention> ();

		GameObject Cam_UI = Obj ("Cam_UI");
		Cam_UI.tag = "Cam_UI";
		Input_Control IC = Cam_UI.AddComponent<Input_Control> ();
		UI_Manager UM = Cam_UI.AddComponent<UI_Manager> ();
		Instruction_Manager Instructions = Cam_UI.AddComponent<Instruction_Manager> ();
		Extra_Tracking ET = Cam_UI.AddComponent<Extra_Tracking> ();
		GlobalShare GS = Cam_UI.AddComponent<GlobalShare> ();
		VideoAd_For_ContinueWith Continue = Cam_UI.AddComponent<VideoAd_For_ContinueWith> ();
		VideoAd_For_ExtraShots Shots = Cam_UI.AddComponent<VideoAd_For_ExtraShots> ();
		// Both video-ad components share the one UI_Manager on Cam_UI.
		Continue.UM = UM;
		Shots.UM = UM;

		GameObject Canvas = Obj ("Canvas");

		// In-game panel: pause, shots, aiming buttons, power sliders and shoot buttons.
		GameObject InGame = UM.Panel_In_Game_UI = Obj ("Panel_In_Game_UI", Canvas);
		Btn ("Button_Pause", InGame, UM.On_Click_Pause);
		UM.T_Shots_Left = Txt ("T_Shots_Left", InGame);
		IC.ButtonsHorizontal = Obj ("Buttons_Horizontal", InGame);
		// Each hold button pairs a press action with its release action.
		Hold ("Button_Left", IC.ButtonsHorizontal, IC.LeftPressed, IC.LeftReleased);
		Hold ("Button_Right", IC.ButtonsHorizontal, IC.RightPressed, IC.RightReleased);
		IC.ButtonsVertical = Obj ("Buttons_Vertical", InGame);
		Hold ("Button_Up", IC.ButtonsVertical, IC.MakeUp_True, IC.MakeUp_False);
		Hold ("Button_Down", IC.ButtonsVertical, IC.MakeDown_True, IC.MakeDown_False);
		// The swipe area is also a hold button; press enters the touch area and release leaves it.
		IC.SwipeArea = Hold ("Swipe_Area", InGame, IC.TouchAreaIn, IC.TouchAreaOut).gameObject;
		IC.SliderLeft = PowerSlider ("Slider_Left", InGame, IC);
		IC.SliderRight = PowerSlider ("Slider_Right", InGame, IC);
		// PowerSlider adds a CanvasGroup to each slider, so these lookups find it.
		IC.SliderLeftCG = IC.SliderLeft.GetComponent<CanvasGroup> ();
		IC.SliderRightCG = IC.SliderRight.GetComponent<CanvasGroup> ();
		// Each side lists its slider and its shoot button; both shoot buttons call the same
		// On_Click handler.
		UM.ButtonsLeft = new List<GameObject> { IC.SliderLeft.gameObject, Btn ("Button_Shoot_Left", InGame, IC.On_Shoot_Click).gameObject };
		UM.ButtonsRight = new List<GameObject> { IC.SliderRight.gameObject, Btn ("Button_Shoot_Right", InGame, IC.On_Shoot_Click).gameObject };
		IC.Power_Parent = Obj ("Power_Parent", InGame);
		IC.Image_Power = Img ("Image_Power", IC.Power_Parent);

		UM.Panel_Gizmos = Obj ("Panel_Gizmos", Canvas);
		IC.Arrow_Gizmos = Obj ("Arrow_Gizmos", UM.Panel_Gizmos);
		IC.ArrowGismoz = Img ("ArrowGismoz", IC.Arrow_Gizmos);

		GameObject Pause = UM.Panel_Pause = Obj ("Panel_Pause", Canvas);
		Btn ("Button_Resume", Pause, UM.On_Click_Resume);
		Btn ("Button_Restart_Pause", Pause, UM.On_Click_Restart);
		Btn ("Button_Main_Menu_Pause", Pause, UM.On_Click_Main_Menu);
		Btn ("Button_Store_Pause", Pause, UM.On_Click_Store);
		Btn ("Button_Settings_Pause", Pause, UM.OnSettings_Click);

		GameObject Fail = UM.Panel_Level_Failed = Obj ("Panel_Level_Failed", Canvas);
		UM.T_Level_Failed = Txt ("T_Level_Failed", Fail);
		Btn ("Button_Continue_Video", Fail, Continue.ShowVideoAd);
		Btn ("Button_Restart_Fail", Fail, UM.On_Click_Restart);
		Btn ("Button_Main_Menu_Fail", Fail, UM.On_Click_Main_Menu);
		Btn ("Button_Store_Fail", Fail, UM.On_Click_Store);
		Btn ("Button_Settings_Fail", Fail, UM.OnSettings_Click_LevelFail);

		GameObject Done = UM.Panel_Level_Completed = Obj ("Panel_Level_Completed", Canvas);
		UM.T_Level_Completed = Txt ("T_Level_Completed", Done);
		UM.T_Level_Credits = Txt ("T_Level_Credits", Done);
		UM.T_Total_Credits = Txt ("T_Total_Credits", Done);
		UM.T_Current = Txt ("T_Current", Done);
		UM.T_Best = Txt ("T_Best", Done);
		UM.Button_Next = Btn ("Button_Next", Done, UM.On_Click_Next_Level).gameObject;
		Btn ("Button_Restart_Complete", Done, UM.On_Click_Restart);
		Btn ("Button_Main_Menu_Complete", Done, UM.On_Click_Main_Menu);
		Btn ("Button_Store_Complete", Done, UM.On_Click_Store);
		Btn ("Button_Settings_Complete", Done, UM.OnSettings_Click_LevelFinish);
		Btn ("Button_Share", Done, UM.OnClick_Share, GS.PrepareScreenshot);
		Btn ("Button_More_Games", Done, () => UM.On_Click_More_Games ("LevelComplete"));
		GameObject More = UM.prompt_new_levels = Obj ("Prompt_New_Levels", Done);
		// Yes and No record the choice and then hide the prompt; the buy button leaves it open.
		Btn ("Button_Levels_Yes", More, UM.Track_levels_yes, () => More.SetActive (false));
		Btn ("Button_Levels_No", More, UM.Track_levels_no, () => More.SetActive (false));
		Btn ("Button_Buy_All_Levels", More, UM.On_Click_Purchase_All_Levels);

		GameObject Rate = UM.PoupRateUs = Obj ("Popup_Rate_Us", Canvas);
		Btn ("Button_Rate_Yes", Rate, UM.OnRateUS_Yes);
		Btn ("Button_Rate_Never", Rate, UM.OnRateUS_NeverAsk);
		Btn ("Button_Rate_Later", Rate, UM.OnRateUS_NotNow);

		GameObject First = UM.PopupFirstControls = Obj ("Popup_First_Controls", Canvas);
		First.AddComponent<CanvasGroup> ();
		First.AddComponent<GraphicRaycaster> ();
		// The fade is given the CanvasGroup added two lines above.
		First.AddComponent<FadeOutCanvasGroup> ().CG = First.GetComponent<CanvasGroup> ();
		First.GetComponent<FadeOutCanvasGroup> ().Speed = 1f;
		Btn ("Button_First_Buttons", First, UM.SetFirst_ButtonControls);
		Btn ("Button_First_Swipe", First, UM.SetFirst_SwipeControls);

		// The shoot instruction starts hidden.
		Instructions.Instruction_Shoot = Obj ("Instruction_Shoot", Canvas, false);
		Txt ("T_Instruction_Shoot", Instructions.Instruction_Shoot, "Set the power, then tap Shoot");

		IC.ExtraShotsPrompt = Popup ("Popup_Extra_Shots", Canvas, "Watch a video for 3 more shots?");
		// The order is: hide the prompt, count the video, then show the extra-shots ad.
		Btn ("Button_Extra_Shots_Video", IC.ExtraShotsPrompt, () => IC.ExtraShotsPrompt.SetActive (false), ET.Video_Count_Increase, Shots.ShowVideoAd);
		Shots.Popup = Popup ("Popup_Shots_Added", Canvas, "3 shots added");

		UM.TxtLvlFB = Txt ("TxtLvlFB", Canvas);
		UM.PS = new List<GameObject> { Obj ("Particles_1", Canvas), Obj ("Particles_2", Canvas) };
		UM.ParticlePos = Obj ("Particle_Pos", null, new Vector3 (0f, 0.5f, 12f), Vector3.one).transform;
		// Cam_Parent is the Camera_Rotation component's own transform.
		UM.CR = Obj ("Cam_Parent").AddComponent<Camera_Rotation> ();
		UM.Cam_Parent = UM.CR.transform;
		UM.ET = ET;
		UM.IC = IC;
		UM.GS = GS;
		UM.StartTime = true;

		GameObject Preview = GS.ImObj = Obj ("Screenshot_Preview", Canvas);
		GS.Im = Img ("Screenshot_Image", Preview);
		Btn ("Button_Share_Now", Preview, GS.Share_Screenshot);
		Btn ("Button_Close_Preview", Preview, () => Preview.SetActive (false));
		GS.CamUI = Main;
		// Fill runs after ImObj, Im and CamUI are set, so it only covers GlobalShare's remaining
		// fields.
		Fill (GS);

		IC.Ball = Ball.transform;
		IC.Ball_Follower = Follower.transform;
		IC.BallVector = BallVector.transform;
		IC.UM = UM;
		IC.BPr = Blocking;
		IC.FM = ForceMode.Impulse;
		IC.AllowStoringReplay = true;
		IC.Audio_Hit = Engine.MakePrefab (() => Sound ("Audio_Hit"));
		IC.UpAngle = 20f;
		IC.UpSpeed = 30f;
		IC.LerpSpeed = 2f;
		IC.MinSwipeH = 0.05f;
		IC.MinSwipeV = 0.05f;
		IC.SwipeDistanceHMax = 3f;
		IC.SwipeDistanceVMax = 3f;
		IC.SwipeCamera = Main;
		IC.StartDistance = 0.3f;
		IC.ColOpeq = Color.white;
		IC.ColTrans = Clear;
		// This takes the first Image under each slider, which is the Fill_ image PowerSlider adds.
		// The same image then serves as the glow.
		IC.ImPower_Left = IC.SliderLeft.GetComponentsInChildren<Image> () [0];
		IC.ImPower_Right = IC.SliderRight.GetComponentsInChildren<Image> () [0];
		IC.SliderLeftGlow = IC.ImPower_Left;
		IC.SliderRightGlow = IC.ImPower_Right;
		// OutputVector starts hidden and carries EndVector as a child.
		GameObject Output = Obj ("OutputVector", null, false);
		IC.OutputVector = Output.transform;
		Output.AddComponent<SphereCollider> ().radius = 0.1f;
		IC.EndVector = Obj ("EndVector", Output).transform;
		IC.LR = Obj ("Prediction_Line", null, false).AddComponent<LineRenderer> ();
		IC.HitDetector = Obj ("HitDetector").transform;
		IC.HitBallPosition = Obj ("HitBallPosition", IC.HitDetector.gameObject).transform;
		// HitBallPosition sits 0.1 ahead of HitDetector along its local z.
		IC.HitBallPosition.localPosition = new Vector3 (0f, 0f, 0.1f);

		// The level's walkthrough: a camera along the track's spline, with its speed and skip buttons.
		GameObject Walk = Obj ("Walkthrough");
		SplineAnimator SA = Walk.AddComponent<SplineAnimator> ();
		SA.UIManagerRef = UM;
		Walkthrough_Speed_Controller Speed = Walk.AddComponent<Walkthrough_Speed_Controller> ();
		GameObject WalkPanel = Obj ("Panel_Walkthrough", Canvas);
		Speed.TxtSpeed = Txt ("T_Speed", WalkPanel);
		Btn ("Button_Speed", WalkPanel, Speed.Apply_Next_Speed);
		// Skip records the skip, hides the walkthrough and its panel, and then resumes.
		Btn ("Button_Skip", WalkPanel, ET.OnSkipping_Walkthrough, () => Walk.SetActive (false), () => WalkPanel.SetActive (false), UM.On_Click_Resume);

		Enable_Track Track = Obj ("Enable_Track").AddComponent<Enable_Track> ();
		Track.SA = SA;
		Track.UM = UM;

		GameObject Overlay = Obj ("Overlay", Canvas);
		FadeOutOverlay Fade = Overlay.AddComponent<FadeOutOverlay> ();
		Fade.Im = Overlay.AddComponent<Image> ();
		Fade.ColTrance = Clear;
		Fade.Speed = 2f;
		BringPanelInFront Front = Obj ("Bring_Rate_Us_Front").AddComponent<BringPanelInFront> ();
		// BringPanelInFront is given the Rate Us popup and the canvas it belongs to.
		Front.Obj = Rate.transform;
		Front.Target = Canvas.transform;
	}

	static Slider PowerSlider (string Name, GameObject Parent, Input_Control IC) {
		Slider S = Obj (Name, Parent).AddComponent<Slider> ();
		S.gameObject.AddComponent<CanvasGroup> ();
		// The slider's new value is dropped, since OnSliderChange takes no argument.
		S.onValueChanged.AddListener (V => IC.OnSliderChange ());
		FakeSliderFill Fill = S.gameObject.AddComponent<FakeSliderFill> ();
		Fill.powerSlider = S;
		Fill.fakeFillImage = Img ("Fill_" + Name, S.gameObject);
		return S;
	}

	// ===================== RESOURCES =====================

	/// <summary>A straight track along +z: floor, side walls on layer 9, a bridge above the start,
	/// the hole at Length, and the walkthrough's spline from the hole back to the start.</summary>
	static GameObject Track (string Name, int Max_Hits, float Length, bool Redirect, GameObject Applause) {
		// Lengths worked for 12: the floor is centred at z 6 and is 16 long, so it spans z -2 to
		// 14. The end wall is at z 14 and the hole at z 12. The walls sit at x ±1.55, just outside
		// the floor's half-width of 1.5. The bridge spans y 0.9 to 1.5 at z 1, so a ball at y 0.1
		// rolls under it. The spline runs from (0,2,12) through (2,2,6) and (0,2,0) to (0,1.5,-3).
		GameObject T = new GameObject (Name);
		Track_Data Data = T.AddComponent<Track_Data> ();
		Data.LD = T.AddComponent<Level_Details> ();
		Data.LD.Max_Hits = Max_Hits;
		GameObject Path = Obj ("Spline", T);
		Data.S = Path.AddComponent<Spline> ();
		Vector3[] Nodes = { new Vector3 (0f, 2f, Length), new Vector3 (2f, 2f, Length / 2f), new Vector3 (0f, 2f, 0f), new Vector3 (0f, 1.5f, -3f) };
		for (int i = 0; i < Nodes.Length; i++) {
			// The spline nodes are named 0000 to 0003, so the names sort in path order.
			Obj (i.ToString ("0000"), Path, Nodes [i], Vector3.one);
		}
		// Because Obj resets local transforms, startposition sits at the track's origin inside
		// Start_Block.
		Obj ("startposition", Obj ("Start_Block", T));
		Solid ("Floor", T, new Vector3 (0f, -0.05f, Length / 2f), new Vector3 (3f, 0.1f, Length + 4f), 0);
		Solid ("Wall_Left", T, new Vector3 (-1.55f, 0.1f, Length / 2f), new Vector3 (0.1f, 0.3f, Length + 4f), 9);
		Solid ("Wall_Right", T, new Vector3 (1.55f, 0.1f, Length / 2f), new Vector3 (0.1f, 0.3f, Length + 4f), 9);
		Solid ("Wall_End", T, new Vector3 (0f, 0.1f, Length + 2f), new Vector3 (3.2f, 0.3f, 0.1f), 9);
		Solid ("Bridge", T, new Vector3 (0f, 1.2f, 1f), new Vector3 (3f, 0.6f, 0.3f), 0);

		GameObject Hole = Obj ("Hole", T, new Vector3 (0f, 0.1f, Length), Vector3.one);
		Hole.AddComponent<AudioSource> ();
		SphereCollider Cup = Hole.AddComponent<SphereCollider> ();
		Cup.radius = 0.25f;
		// The cup is a trigger with radius 0.25, centred at the hole.
		Cup.isTrigger = true;
		Hole.AddComponent<End_Trigger> ().Audio_Applause = Applause;

		if (Redirect) {
			// The redirect zone sits at 40% of the length, so z 4.8 on a track 12 long.
			GameObject R = Obj ("Redirect", T, new Vector3 (0f, 0.1f, Length * 0.4f), Vector3.one);
			SphereCollider Zone = R.AddComponent<SphereCollider> ();
			Zone.radius = 0.3f;
			Zone.isTrigger = true;
			R.AddComponent<Detect_Ball> ().Bounciness = 0.5f;
		}
		return T;
	}

	static void Solid (string Name, GameObject Parent, Vector3 Position, Vector3 Size, int Layer) {
		GameObject G = Obj (Name, Parent, Position, Size);
		G.layer = Layer;
		G.AddComponent<BoxCollider> ();
		G.AddComponent<MeshRenderer> ();
	}
}
