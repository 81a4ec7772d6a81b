/*
 * These cases check the store's purchases and navigation, the overlay and panel effects, the
 * ball's pull toward a spline, and the track and scanner tools. Tool components are added through
 * the host's "add" command or AddComponent, given their fields, then enabled or flagged so they
 * run on the next frames. Results are read back from the world, the prefs and the printed output.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The store's purchases and navigation, screen effects, the ball's pull and the track tools.</summary>
public class StoreAndToolTests {

	[Theory]
	[InlineData (99, 99, 0)]
	[InlineData (100, 0, 1)]
	public void Ball_purchase_needs_enough_coins_and_equal_is_enough (int Credits, int Left, int Owned) {
		// 99 credits is one short of the 100 price, so nothing changes and the not-enough popup
		// shows; exactly 100 buys the ball and leaves 0.
		Game.Start ("wait 4");
		Game.Pref ("Credits", Credits);
		string Shown = Game.Do ("load 2", "click Button_Next_Ball", "click Button_BallPurchase", "screen");
		Assert.Equal (Left, Game.Pref ("Credits"));
		Assert.Equal (Owned, Game.Pref ("Ball_2_Status"));
		Assert.Equal (Owned == 0, Shown.Contains ("text T_Popup_Coins: Not enough coins"));
	}

	[Fact]
	public void Tracks_are_kept_by_zero_based_index_and_power_ups_stock_up () {
		Game.Start ("wait 4");
		Game.Pref ("Credits", 1000);
		Game.Do ("load 2", "click Button_Tab_Tracks", "click Button_Next_Track", "click Button_TrackPurchase");
		// The second track is stored under index 1. A track, a laser and a jump together take 1000
		// down to 450.
		Assert.Equal (1, Game.Pref ("IsPurchaseTrack_1"));
		Assert.Equal (1, Game.Pref ("Selected_Track"));
		Assert.Contains ("ItemPurchased | Track_Theme |  | 1", Analytics.Events);
		string Shown = Game.Do ("click Button_Tab_Powerups", "click Button_Buy_Laser", "click Button_Buy_Jump", "screen");
		Assert.Equal (1, Game.Pref ("TotalLasers"));
		Assert.Equal (1, Game.Pref ("TotalJumps"));
		Assert.Contains ("text T_Counter_Laser: 1", Shown);
		Assert.Equal (450, Game.Pref ("Credits"));
		// The power-up counts survive a restart on the same prefs folder.
		Host.Start (Application.persistentDataPath);
		Assert.Equal (1, Game.Pref ("TotalLasers"));
		Assert.Equal (1, Game.Pref ("TotalJumps"));
	}

	[Fact]
	public void Last_level_asks_for_more_levels_until_yes_and_billing_unlocks_only_when_paid () {
		Game.Start ("wait 4");
		// Level 3's results ask for more levels; all_levels fails while unpaid and sets nothing.
		Assert.Contains ("button Button_Levels_Yes", Game.Level (3, "key Space", "wait 2.6", "screen"));
		Assert.Contains ("Purchase of all_levels failed: unpaid", Game.Do ("click Button_Buy_All_Levels"));
		Assert.Equal (0, Game.Pref ("Purchase_All_Levels"));
		Billing.paid = true;
		// Once paid, buying and answering yes stop the question from appearing again. Unlock All
		// then sets every listed purchase pref and disappears from the store.
		Game.Do ("click Button_Buy_All_Levels", "click Button_Levels_Yes");
		Assert.DoesNotContain ("Button_Levels_Yes", Game.Level (3, "key Space", "wait 2.6", "screen"));
		Game.Do ("load 2", "click Button_Unlock_All");
		Assert.Equal (1, Game.Pref ("Purchase_All_Levels"));
		Assert.Equal (1, Game.Pref ("Purchase_All_Balls"));
		Assert.Equal (1, Game.Pref ("Ball_3_Status"));
		Assert.Equal (1, Game.Pref ("IsPurchaseTrack_2"));
		Assert.DoesNotContain ("Button_Unlock_All", Game.Screen ());
	}

	[Fact]
	public void Store_leads_to_the_menu_or_to_play_and_opens_settings () {
		Game.Start ("wait 4", "load 2");
		// More Games opens a URL; Play from the store goes to the menu at index 1 and sets
		// Level_Request.
		Assert.Contains ("OpenURL", Game.Do ("click Button_More_Games"));
		Assert.Contains ("button Button_Close_Settings", Game.Do ("click Button_Settings", "screen"));
		Game.Do ("click Button_Close_Settings", "click Button_Play", "wait 0.2");
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
		Assert.True (Store_Script.Level_Request);
	}

	[Fact]
	public void Overlay_fades_then_resets_and_a_panel_is_brought_to_the_front () {
		Game.Start ("wait 4");
		Game.Level (1);
		FadeOutOverlay Overlay = Game.Find<FadeOutOverlay> ();
		// DisableNow fades the overlay below 0.2 alpha within a second. By four seconds the object
		// is off, with its alpha reset to 1.
		Overlay.DisableNow ();
		Game.Do ("wait 1");
		Assert.InRange (Overlay.Im.color.a, 0f, 0.2f);
		Game.Do ("wait 3");
		Assert.False (Overlay.gameObject.activeSelf);
		Assert.Equal (1f, Overlay.Im.color.a);
		Transform Canvas = GameObject.Find ("Canvas").transform;
		// Enabling BringPanelInFront makes Popup_Rate_Us the canvas's last child, which Unity UI
		// draws on top.
		Game.Do ("set BringPanelInFront.enabled true", "wait 0.02");
		Assert.Equal ("Popup_Rate_Us", Canvas.GetChild (Canvas.childCount - 1).name);
	}

	[Fact]
	public void Ball_is_pulled_toward_the_spline () {
		Game.Start ("wait 4");
		Game.Level (1, "add Ball SplineAnimatorGravity");
		// With the scene's spline assigned, one second keeps the ball's height between 0.12 and
		// 0.5.
		Game.Find<SplineAnimatorGravity> ().spline = Game.Find<Spline> ();
		Game.Do ("wait 1");
		Assert.InRange (GameObject.Find ("Ball").transform.position.y, 0.12f, 0.5f);
	}

	[Fact]
	public void Start_block_materials_and_skywalk_tools_act_once () {
		Game.Start ("wait 4");
		// Each tool acts once when enabled. AssignStartBlock puts Bridge under Start_Block as its
		// second child at a height of 0.5 and turns itself off; Downward_Skywalk lowers Floor to
		// -0.051; Assign_Materials gives Wall_End the given material.
		Game.Level (1, "add Track_1(Clone) AssignStartBlock", "add Floor Downward_Skywalk", "add Track_1(Clone) Assign_Materials");
		AssignStartBlock Block = Game.Find<AssignStartBlock> ();
		Block.Piece = GameObject.Find ("Bridge");
		Block.LocalPos = new Vector3 (0f, 0.5f, 0f);
		Block.LocalScale = Vector3.one;
		Material Grass = new Material { color = Color.black };
		Game.Find<Assign_Materials> ().Mat = Grass;
		Game.Do ("set AssignStartBlock.enabled true", "set Assign_Materials.Set_Mat true", "wait 0.02");
		Transform Start = GameObject.Find ("Start_Block").transform;
		Assert.Equal ("Bridge", Start.GetChild (1).name);
		Assert.Equal (0.5f, Start.GetChild (1).position.y, 3);
		Assert.False (Block.enabled);
		Assert.Equal (-0.051f, GameObject.Find ("Floor").transform.position.y, 4);
		Assert.Same (Grass, GameObject.Find ("Wall_End").GetComponent<MeshRenderer> ().material);
	}

	[Fact]
	public void Scanners_save_edges_and_centres_for_Set_My_Position () {
		Game.Start ("wait 4");
		Game.Level (1);
		// The centre scanner, turned 90 degrees and moving at speed 5, places three markers at a z
		// of 5 and saves X_Scanner near 0. The edge scanner saves Z_Particle_Pos between -2 and
		// -1.8.
		GameObject Scanner = new GameObject ("Scanner");
		Scanner.transform.position = new Vector3 (-3f, 1f, 5f);
		Scanner.transform.eulerAngles = new Vector3 (0f, 90f, 0f);
		Center_Point_Scanner Centre = Scanner.AddComponent<Center_Point_Scanner> ();
		Centre.Speed = 5f;
		Centre.Prefab_Obj = GameObject.Find ("Particle_Pos");
		Centre.Start_Scaning = true;
		Edge_Scanner Edge = new GameObject ("Edge").AddComponent<Edge_Scanner> ();
		Edge.transform.position = new Vector3 (0f, 1f, -4f);
		Edge.Speed = 5f;
		Edge.Obj = new List<Transform> { GameObject.Find ("Particle_Pos").transform };
		Edge.Start_Scaning = true;
		Game.Do ("wait 2");
		Assert.True (Centre.Scan_Completed);
		List<GameObject> Markers = Engine.World ().FindAll (G => G.name == "Particle_Pos(Clone)");
		Assert.Equal (3, Markers.Count);
		Assert.All (Markers, M => Assert.Equal (5f, M.transform.position.z, 1));
		Assert.Equal (0f, PlayerPrefs.GetFloat ("X_Scanner"), 1);
		Assert.InRange (PlayerPrefs.GetFloat ("Z_Particle_Pos"), -2f, -1.8f);
		// Set_My_Position then moves Scanner to the saved x of about 0.
		Game.Do ("add Scanner Set_My_Position", "set Set_My_Position.Set_Position true", "wait 0.02");
		Assert.Equal (0f, Scanner.transform.position.x, 1);
	}

	[Fact]
	public void Collider_search_starts_by_itself_and_stops_when_none_is_left () {
		Game.Start ("wait 4");
		Game.Level (1);
		// Destroy_Objects on Cam_UI removes every BoxCollider within a second, reports "Object not
		// found" exactly once, and logs a component added from Wall_End.
		string Said = Game.Do ("add Cam_UI Destroy_Objects", "wait 1");
		Assert.Null (Game.Find<BoxCollider> ());
		Assert.Single (System.Text.RegularExpressions.Regex.Matches (Said, "Object not found"));
		Assert.Contains ("Component is being added from : Wall_End", Said);
	}
}
