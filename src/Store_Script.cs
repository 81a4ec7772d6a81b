using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store screen with three tabs (balls, tracks, power-ups). All ownership, selection, coin and
/// stock state lives in PlayerPrefs; the fields only mirror it for display.
/// </summary>
public class Store_Script : MonoBehaviour
{
	
	[Header("Store UI")]
	public Image 		ImHeader_Balls;				//Image Component of Header Balls 
	public Image 		ImHeader_Tracks;			//Image Component of Header Tracks 
	public Image 		ImHeader_Powerups;			//Image Component of Header Powerups 

	public Sprite 		S_Selected;					//Selected Tab Image
	public Sprite 		S_NotSelected;				//Not Selected Tab Image

	public Text 		TextHeader_Balls;			//Text Component of Header
	public Text 		TextHeader_Tracks;			//Text Component of Header
	public Text 		TextHeader_Powerups;		//Text Component of Header

	public Color 		ColText_Selected;			//Color Selected for slected headers
	public Color 		ColText_NotSelected;		//Color Not Selected for not slected headers

	public GameObject	SectionBall;				//Store Section Ball
	public GameObject 	SectionTrack;				//Store Section Track
	public GameObject 	SectionPowerups;			//Store Section Powerups

	[Header ("Section Ball")]
	public List<GameObject> 	Balls;				//List of avavilable balls

	public GameObject 			Button_BallSelected;	//Button Selected Ball Component
	public GameObject			Button_BallPurchase;	//Button Purchase Ball Component
	public GameObject 			Button_BallSelect;		//Button Select Ball Component
	public Text 				TextStatus_Ball;		//Text Component to show Prices
	public GameObject			LockBall;				//GameObject to show lock icon
	public int 					CurrentBall;			//current showing ball index 0-index
	public int 					SelectedBall;			//Player selected Ball
	public int 					PriceBall;				//Coins Cost for Current Ball
	public int					TotalBalls;				//Total available Balls

	[Header ("Section Track")]
	public List<GameObject> 	Tracks;					//List of avavilable tracks

	public GameObject			Button_TrackSelected;	//Button Selected Track Component
	public GameObject 			Button_TrackPurchase;	//Button Purchase Track Component
	public GameObject 			Button_TrackSelect;		//Button Select Track Component
	public Text					TextStatus_Track;		//Text Component to show Prices
	public GameObject			LockTrack;				//GameObject to show lock icon
	public int					CurrentTrack;			//current showing track index 0-index
	public int					SelectedTrack;			//Player selected Track
	public int					PriceTrack;				//coins Cost for Current Track
	public int					TotalTracks; 			//Total available Tracks


	[Header ("Section Powerup")]

	public GameObject ImCounterLaser;					//Image Component of NotZero counter of Laser
	public GameObject ImPlusLaser;						//Image Component of Buy Button of Laser
	public Text 	  TextCounterLaser;					//Text Component Counter of Laser
	public int		  TotalLasers;						//Total Available Laser or Laser stock
	public int 		  PriceLaser;						//To Buy Laser Cost of 1 Laser
	public Text 	  TPriceLaser;						//Text Counter to show price of Laser

	public GameObject ImCounterGhost;					//Image Component of NotZero counter of Ghost
	public GameObject ImPlusGhost;						//Image Component of Buy Button of Ghost
	public Text 	  TextCounterGhost;					//Text Component Counter of Ghost
	public int		  TotalGhosts;						//Total Available Ghost or Ghost stock
	public int 		  PriceGhost;						//To Buy Ghost Cost of 1 Ghost
	public Text 	  TPriceGhost;						//Text Counter to show price of Ghost

	public GameObject ImCounterJump;					//Image Component of NotZero counter of Jump
	public GameObject ImPlusJump;						//Image Component of Buy Button of Jump
	public Text 	  TextCounterJump;					//Text Component Counter of Jump
	public int		  TotalJump;						//Total Available Jump or Jump stock
	public int 		  PriceJump;						//To Buy Jump Cost of 1 Jump
	public Text 	  TPriceJump;						//Text Counter to show price of Jump

	[Header("Other Elements")]
	public static bool Level_Request; 
	public GameObject ButtonUnlockAll;
	public GameObject Popup_Coins;						//when no coins available

	int i;												//loop variable

	void Start ()										
	{
		
		TotalBalls = Balls.Count;						//get balls count
		TotalTracks = Tracks.Count;						//get tracks count

		// Balls are stored 1-based, so with the default of 1 the first ball is selected and
		// CurrentBall starts at 0. Tracks, below, are stored 0-based.
		SelectedBall = PlayerPrefs.GetInt ("Selected_Ball" , 1);		//get selected ball
		CurrentBall = SelectedBall - 1;									//- 1 because selected ball is stored 1-based
		 	
		// Written on every Start so the first ball always counts as owned, even on a fresh install
		// where no key exists yet.
		PlayerPrefs.SetInt ("Ball_1_Status", 1);						// default 1st is purchased or unlocked
		PlayerPrefs.Save ();
		ShowBall ();													//Display current ball in store

		// Tracks use 0-based indices in both the selection key and the purchase keys. Mixing this
		// up with the 1-based ball keys would unlock or show the wrong item.
		SelectedTrack =  PlayerPrefs.GetInt ("Selected_Track" , 0);		//get selected track
		CurrentTrack = SelectedTrack;
		// Same guarantee for tracks: index 0 is always owned.
		PlayerPrefs.SetInt ("IsPurchaseTrack_0", 1);  					// default 1st is purchased or unlocked
		PlayerPrefs.Save ();
		ShowTrack ();													//Display current track in store

		// Reapplies the paid unlock on each load, so balls or tracks added after the purchase are
		// also written as owned.
		if (PlayerPrefs.GetInt("Purchase_All_Balls", 0) == 1)
		{
			ButtonUnlockAll.SetActive (false);
			Unlock_All_Balls ();
		}

		// Stock keys are read here and written by the Add_ methods. The jump key is plural
		// ("TotalJumps") while the field is not, so any other code reading it must use the same
		// spelling.
		TotalLasers = PlayerPrefs.GetInt ("TotalLasers", 0);			//get stock of powerup & display it in text
		TotalGhosts = PlayerPrefs.GetInt ("TotalGhosts", 0);
		TotalJump = PlayerPrefs.GetInt ("TotalJumps", 0);

		TPriceLaser.text = PriceLaser.ToString ();						//set texts
		TPriceGhost.text = PriceGhost.ToString ();
		TPriceJump.text = PriceJump.ToString ();

		// Must run after the stock values are loaded, or every counter shows zero and the buy
		// button.
		Check_Laser ();													//check powerups & show either counter or buy
		Check_Ghost ();
		Check_Jump ();

		SelectSection_Ball ();											//initially show ball selection tab

		Ad.Show_Banner ();
	}


	/// <summary>
	/// Each tab method sets all three sections, colours and sprites, so the result does not depend
	/// on which tab was open before.
	/// </summary>
	public void SelectSection_Ball ()								//Select Ball Tab
	{
		SectionBall.SetActive (true);
		SectionTrack.SetActive (false);
		SectionPowerups.SetActive (false);

		TextHeader_Balls.color = ColText_Selected;					//assining Colors
		TextHeader_Tracks.color = ColText_NotSelected;
		TextHeader_Powerups.color = ColText_NotSelected;

		ImHeader_Balls.sprite = S_Selected;							//assigning sprites to tabs
		ImHeader_Tracks.sprite = S_NotSelected;
		ImHeader_Powerups.sprite = S_NotSelected;
	}


	public void SelectSection_Track ()								//Select Track Tab
	{
		SectionBall.SetActive (false);
		SectionTrack.SetActive (true);
		SectionPowerups.SetActive (false);

		TextHeader_Balls.color = ColText_NotSelected;				//assining Colors
		TextHeader_Tracks.color = ColText_Selected;
		TextHeader_Powerups.color = ColText_NotSelected;

		ImHeader_Balls.sprite = S_NotSelected;						//assigning sprites to tabs
		ImHeader_Tracks.sprite = S_Selected;
		ImHeader_Powerups.sprite = S_NotSelected;
	}



	public void SelectSection_Powerup ()							//Select Powerup Tab
	{
		SectionBall.SetActive (false);
		SectionTrack.SetActive (false);
		SectionPowerups.SetActive (true);

		TextHeader_Balls.color = ColText_NotSelected;				//assining Colors
		TextHeader_Tracks.color = ColText_NotSelected;
		TextHeader_Powerups.color = ColText_Selected;

		ImHeader_Balls.sprite = S_NotSelected;						//assigning sprites to tabs
		ImHeader_Tracks.sprite = S_NotSelected;
		ImHeader_Powerups.sprite = S_Selected;
	}

	/// <summary>
	/// Wraps from the last ball back to index 0.
	/// </summary>
	public void OnClick_Next_Ball ()								//next ball to show or display
	{
		CurrentBall++;
		if (CurrentBall >= TotalBalls)
		{
			CurrentBall = 0;
		}
		ShowBall ();
	}

	/// <summary>
	/// Wraps from index 0 to the last ball.
	/// </summary>
	public void OnClick_Previous_Ball ()							//previous ball to show or display
	{
		CurrentBall--;
		if (CurrentBall < 0)
		{
			CurrentBall = TotalBalls - 1;
		}
		ShowBall ();
	}


	/// <summary>
	/// Activates only the ball at CurrentBall, then picks one of three button states. Selected is
	/// checked before owned, because the selected ball is also owned and must show the "selected"
	/// state.
	/// </summary>
	void ShowBall ()												//shows current ball
	{
		for(i = 0; i < TotalBalls; i++)
		{
			if (i == CurrentBall)
			{
				Balls [i].SetActive (true);
			}
			else
			{
				Balls [i].SetActive (false);
			}

		}

																	//check ball status
		if (CurrentBall + 1 == SelectedBall)
		{
			BallisSelected ();
		}
		else if (PlayerPrefs.GetInt ("Ball_" + (CurrentBall + 1).ToString () + "_Status", 0) == 1)
		{
			BallisPurchased ();
		}																
		else
		{
			BallisNotPurchased ();
		}
	}

	void BallisSelected ()											//Ball is selected by player
	{
		Button_BallSelected.SetActive (true);

		Button_BallSelect.SetActive (false);
		Button_BallPurchase.SetActive (false);

		TextStatus_Ball.text = string.Empty;
		TextStatus_Ball.gameObject.SetActive (false);

		LockBall.SetActive (false);
	}


	void BallisPurchased ()											//Ball is not selected by player but purchased or unlocked
	{
		Button_BallSelected.SetActive (false);

		Button_BallSelect.SetActive (true);
		Button_BallPurchase.SetActive (false);

		TextStatus_Ball.text = string.Empty;
		TextStatus_Ball.gameObject.SetActive (false);

		LockBall.SetActive (false);
	}

	void BallisNotPurchased ()										//Ball locked, to purchase with coins
	{
		Button_BallSelected.SetActive (false);

		Button_BallSelect.SetActive (false);
		Button_BallPurchase.SetActive (true);

		TextStatus_Ball.text = PriceBall.ToString ();
		TextStatus_Ball.gameObject.SetActive (true);

		LockBall.SetActive (true);
	}

	/// <summary>
	/// Coins are read fresh from PlayerPrefs rather than cached, so earnings made elsewhere are
	/// counted. When the balance is short, nothing is deducted and the coins popup opens.
	/// </summary>
	public void OnClick_Purchase_Ball ()							//Purchase ball button
	{
		int coins = PlayerPrefs.GetInt("Credits" , 0);				//get coins

		// A price equal to the balance is allowed and leaves 0 coins.
		if (coins >= PriceBall)										//disect coins & give ball to player
		{
			coins -= PriceBall;
			PlayerPrefs.SetInt ("Credits", coins);

			// The ownership key uses the 1-based number. Example: CurrentBall 0 writes
			// "Ball_1_Status".
			PlayerPrefs.SetInt ("Ball_" + (CurrentBall + 1).ToString () + "_Status", 1);
			PlayerPrefs.Save ();

			// This flag is shared by balls, tracks and lasers, so the first-purchase event fires
			// once per install, whichever item comes first.
			if (PlayerPrefs.GetInt ("MadeFirstGameCoinPurchase", 0) == 0)
			{
				AnalyticsManager.LogEvent_GA ("FirstGameCoinPurchase", "Ball",  CurrentBall + 1);
				PlayerPrefs.SetInt ("MadeFirstGameCoinPurchase", 1);
				PlayerPrefs.Save ();
			}

			AnalyticsManager.LogEvent_GA ("ItemPurchased", "Ball_Theme",  CurrentBall + 1);

			// Selecting also calls ShowBall, which refreshes the buttons to the "selected" state.
			OnClick_Select_Ball ();								//Once purchased automatically select the ball
		}
		else
		{
			Popup_Coins.SetActive (true);
		}
	}


	public void OnClick_Select_Ball ()								//Select Ball button
	{
		// The value saved to "Selected_Ball" must stay 1-based to match Start and ShowBall.
		SelectedBall = CurrentBall + 1;								//+1 because selected ball is stored 1-based
		AnalyticsManager.LogEvent_GA ("ItemSelected", "Ball_Theme", SelectedBall);
		PlayerPrefs.SetInt ("Selected_Ball", SelectedBall);
		PlayerPrefs.Save ();
		ShowBall ();
	}


	/// <summary>
	/// Wraps from the last track back to index 0.
	/// </summary>
	public void OnClick_Next_Track ()								//next track to show or display
	{
		CurrentTrack++;
		if (CurrentTrack >= TotalTracks)
		{
			CurrentTrack = 0;
		}
		ShowTrack ();
	}

	/// <summary>
	/// Wraps from index 0 to the last track.
	/// </summary>
	public void OnClick_Previous_Track ()							//previous track to show or display
	{
		CurrentTrack--;
		if (CurrentTrack < 0)
		{
			CurrentTrack = TotalTracks - 1;
		}
		ShowTrack ();
	}


	/// <summary>
	/// Same three-state logic as ShowBall, except that the track indices are used directly with no
	/// offset.
	/// </summary>
	void ShowTrack ()												//shows current track
	{
		for(i = 0; i < TotalTracks; i++)
		{
			if (i == CurrentTrack)
			{
				Tracks [i].SetActive (true);
			}
			else
			{
				Tracks [i].SetActive (false);
			}
		}

																	//check track status
		if (CurrentTrack == SelectedTrack)
		{
			TrackisSelected ();
		}
		else if (PlayerPrefs.GetInt ("IsPurchaseTrack_" + CurrentTrack.ToString (), 0) == 1)
		{
			TrackisPurchased ();
		}																
		else
		{
			TrackisNotPurchased ();
		}
	}


	void TrackisSelected ()												//track is selected by player
	{
		Button_TrackSelected.SetActive (true);

		Button_TrackSelect.SetActive (false);
		Button_TrackPurchase.SetActive (false);

		TextStatus_Track.text = string.Empty;
		TextStatus_Track.gameObject.SetActive (false);

		LockTrack.SetActive (false);
	}


	void TrackisPurchased ()											//track is not selected by player but purchased or unlocked
	{
		Button_TrackSelected.SetActive (false);

		Button_TrackSelect.SetActive (true);
		Button_TrackPurchase.SetActive (false);

		TextStatus_Track.text = string.Empty;
		TextStatus_Track.gameObject.SetActive (false);

		LockTrack.SetActive (false);
	}

	void TrackisNotPurchased ()											//track locked, to purchase with coins
	{
		Button_TrackSelected.SetActive (false);

		Button_TrackSelect.SetActive (false);
		Button_TrackPurchase.SetActive (true);

		TextStatus_Track.text = PriceTrack.ToString ();
		TextStatus_Track.gameObject.SetActive (true);

		LockTrack.SetActive (true);
	}

	/// <summary>
	/// Mirrors the ball purchase. Analytics get the 0-based track index, whereas ball events get
	/// 1-based numbers.
	/// </summary>
	public void OnClick_Purchase_Track ()									//Purchase track button
	{
		int coins = PlayerPrefs.GetInt("Credits" , 0);						//get coins

		if (coins >= PriceTrack)											//disect coins & give track to player
		{
			coins -= PriceTrack;
			PlayerPrefs.SetInt ("Credits", coins);

			PlayerPrefs.SetInt ("IsPurchaseTrack_" + CurrentTrack.ToString (), 1);
			PlayerPrefs.Save ();
			if (PlayerPrefs.GetInt ("MadeFirstGameCoinPurchase", 0) == 0)
			{
				AnalyticsManager.LogEvent_GA ("FirstGameCoinPurchase", "Track",  CurrentTrack);
				PlayerPrefs.SetInt ("MadeFirstGameCoinPurchase", 1);
				PlayerPrefs.Save ();
			}

			AnalyticsManager.LogEvent_GA ("ItemPurchased", "Track_Theme",  CurrentTrack);

			OnClick_Select_Track ();										//Once purchased automatically select the track
		}
		else
		{
			Popup_Coins.SetActive (true);
		}

	}


	public void OnClick_Select_Track ()										//Select Track button
	{
		// No offset here: the 0-based index is stored directly.
		SelectedTrack = CurrentTrack;
		AnalyticsManager.LogEvent_GA ("ItemSelected", "Track_Theme", CurrentTrack);
		PlayerPrefs.SetInt ("Selected_Track", SelectedTrack);
		PlayerPrefs.Save ();
		ShowTrack ();
	}



	/// <summary>
	/// The first-purchase flag is set before the coins are deducted. Both are only reached after
	/// the balance check has passed.
	/// </summary>
	public void Buy_Laser ()									//Buy+ button of Laser Powerup
	{
		int coins = PlayerPrefs.GetInt("Credits" , 0);	//get current coins
		if (coins >= PriceLaser)							//add if coins available
		{
			if (PlayerPrefs.GetInt ("MadeFirstGameCoinPurchase", 0) == 0)
			{
				AnalyticsManager.LogEvent_GA ("FirstGameCoinPurchase", "Laser", 1);
				PlayerPrefs.SetInt ("MadeFirstGameCoinPurchase", 1);
				PlayerPrefs.Save ();
			}
			coins -= PriceLaser;

			PlayerPrefs.SetInt ("Credits", coins);
			PlayerPrefs.Save ();

			AnalyticsManager.LogEvent_GA ("ItemPurchased", "Laser", "Successfull");

			Add_Laser ();
		}
		else
		{
			Popup_Coins.SetActive (true);
		}
	}

	void Check_Laser ()											//check laser stock: if no stock than show buy+ else counter
	{
		if (TotalLasers == 0)
		{
			ImCounterLaser.SetActive (false);
			ImPlusLaser.SetActive (true);
		}
		else
		{
			ImCounterLaser.SetActive (true);
			ImPlusLaser.SetActive (false);

			TextCounterLaser.text = TotalLasers.ToString ();
		}
	}

	/// <summary>
	/// Each call adds exactly one unit. The new count is written to PlayerPrefs and saved.
	/// </summary>
	void Add_Laser ()
	{
		TotalLasers ++;											//increase stock
		PlayerPrefs.SetInt ("TotalLasers" , TotalLasers);
		PlayerPrefs.Save ();
		Check_Laser ();
	}








	/// <summary>
	/// Same flow as Buy_Laser, but without the analytics events.
	/// </summary>
	public void Buy_Ghost ()									//Buy+ button of Ghost Powerup
	{
		int coins = PlayerPrefs.GetInt("Credits" , 0);	//get current coins
		if (coins >= PriceGhost)							//add if coins available
		{
			coins -= PriceGhost;

			PlayerPrefs.SetInt ("Credits", coins);
			PlayerPrefs.Save ();

			Add_Ghost ();
		}
		else
		{
			Popup_Coins.SetActive (true);
		}
	}

	void Check_Ghost ()											//check Ghost stock: if no stock than show buy+ else counter
	{
		if (TotalGhosts == 0)
		{
			ImCounterGhost.SetActive (false);
			ImPlusGhost.SetActive (true);
		}
		else
		{
			ImCounterGhost.SetActive (true);
			ImPlusGhost.SetActive (false);

			TextCounterGhost.text = TotalGhosts.ToString ();
		}
	}

	void Add_Ghost ()
	{
		TotalGhosts ++;											//increase stock
		PlayerPrefs.SetInt ("TotalGhosts" , TotalGhosts);
		PlayerPrefs.Save ();
		Check_Ghost ();
	}






	/// <summary>
	/// Same flow as Buy_Laser, but without the analytics events.
	/// </summary>
	public void Buy_Jump ()										//Buy+ button of Jump Powerup
	{
		int coins = PlayerPrefs.GetInt("Credits" , 0);		//get current coins
		if (coins >= PriceJump)								//add if coins available
		{
			coins -= PriceJump;

			PlayerPrefs.SetInt ("Credits", coins);
			PlayerPrefs.Save ();

			Add_Jump ();
		}
		else
		{
			Popup_Coins.SetActive (true);
		}
	}

	void Check_Jump ()											//check Jump stock: if no stock than show buy+ else counter
	{
		if (TotalJump == 0)
		{
			ImCounterJump.SetActive (false);
			ImPlusJump.SetActive (true);
		}
		else
		{
			ImCounterJump.SetActive (true);
			ImPlusJump.SetActive (false);

			TextCounterJump.text = TotalJump.ToString ();
		}
	}

	void Add_Jump ()
	{
		TotalJump ++;											//increase stock
		PlayerPrefs.SetInt ("TotalJumps" , TotalJump);
		PlayerPrefs.Save ();
		Check_Jump ();
	}






	/// <summary>
	/// Level_Request is static so that it survives the scene load. It tells the next scene whether
	/// the player came through Play (true) or the menu button (false).
	/// </summary>
	public void OnClick_MainMenu ()								//Goes back to MainMenu
	{
		AnalyticsManager.LogEvent_GA ("Button_Click", "From_Store", "MainMenu");
		Level_Request = false;
		// Needs a Loading_Manager in the scene. If FindObjectOfType returns null, this line
		// throws.
		FindObjectOfType<Loading_Manager> ().Load_Level (1,0.1f, false, false);
	}

	public void OnClick_Play ()									//Goes back to MainMenu but with Play button active
	{
		AnalyticsManager.LogEvent_GA ("Button_Click", "From_Store", "Play");
		Level_Request = true;
		FindObjectOfType<Loading_Manager> ().Load_Level (1, 0.1f, false, false);
	}

	public void OnClick_Settings ()
	{
		AnalyticsManager.LogEvent_GA ("Button_Click", "From_Store", "Settings");
		FindObjectOfType<SettingsCanvas>().OpenSettings();
	}



	/// <summary>
	/// Only starts the purchase. Unlock_All_Balls is the public hook that applies the unlock once
	/// the purchase succeeds.
	/// </summary>
	public void OnClick_UnlockAll ()
	{
		FindObjectOfType<Unity_IAP> ().BuyUnlockAll ();
	}

	/// <summary>
	/// Writes ball keys 1..TotalBalls (1-based) and track keys 0..TotalTracks-1 (0-based), then
	/// redraws both sections. Repeated calls only rewrite the same values.
	/// </summary>
	public void Unlock_All_Balls ()
	{
		ButtonUnlockAll.SetActive (false);
		for (int i = 1; i <= TotalBalls; i++)
		{
			PlayerPrefs.SetInt ("Ball_" + i.ToString () + "_Status", 1);
		}
		for (int i = 0; i < TotalTracks; i++)
		{
			PlayerPrefs.SetInt ("IsPurchaseTrack_" + i.ToString (), 1);
		}
		PlayerPrefs.Save ();
		ShowBall ();
		ShowTrack ();
	}

	public void On_More_Games_Clicked (string EventName)
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Game+Studio");
		AnalyticsManager.LogEvent_GA ("PromotionClicks" , "MoreGames", "Store");
	}

	public void Track_VideoAd_Button ()
	{
		AnalyticsManager.LogEvent_GA ("RewardedVideo" , "Store_VideoAd_Button", "Click");
	}

	public void Track_VideoAd_PopupButton ()
	{
		AnalyticsManager.LogEvent_GA ("RewardedVideo" , "Store_NotEnoughCoins_Popup", "Click");
	}
}
