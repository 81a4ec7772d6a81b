using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day of the daily reward popup. DailyRewardManager sets its state; the look comes from the
/// manager's appearance fields.
/// </summary>
public class DailyRewardButton : MonoBehaviour {

	public int DayValue;
	public int RewardValue;

	public Text TxtReward;
	public Image ImBG;
	public Image ImCoin;

	public void CollectedReward () {
		DailyRewardManager DRM = FindObjectOfType<DailyRewardManager> ();
		Show (DRM.ColTextInactive, DRM.ColTBGInActive, DRM.SCoinInActive, DRM.SInActive);
	}

	public void CurrentReward () {
		DailyRewardManager DRM = FindObjectOfType<DailyRewardManager> ();
		Show (DRM.ColTextActive, DRM.ColTBGCurrent, DRM.SCoinActive, DRM.SActive);
	}

	public void NextReward () {
		DailyRewardManager DRM = FindObjectOfType<DailyRewardManager> ();
		Show (DRM.ColTextActive, DRM.ColTBGActive, DRM.SCoinActive, DRM.SActive);
	}

	void Show (Color ColText, Color ColBG, Sprite Coin, Sprite BG) {
		TxtReward.color = ColText;
		ImBG.color = ColBG;
		ImBG.sprite = BG;
		ImCoin.sprite = Coin;
	}
}
