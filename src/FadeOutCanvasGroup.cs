/*
 * DisableNow blocks input at once, Update then fades alpha to 0 at Speed per second, and the
 * object is deactivated after 2 s.
 */
using UnityEngine;

public class FadeOutCanvasGroup : MonoBehaviour {

	public CanvasGroup CG;
	public float Speed;
	public bool IsOver;

	void Start () {
		IsOver = false;
	}

	void Update () {
		if (IsOver == true) {
			CG.alpha = Mathf.MoveTowards (CG.alpha, 0f, Speed * Time.deltaTime);
		}
	}

	public void DisableNow () {
		IsOver = true;
		CG.interactable = false;
		GetComponent<UnityEngine.UI.GraphicRaycaster> ().enabled = false;
		Invoke ("DisableIt", 2f);
	} //DisableNow - Fir UI_MANAGER Script

	void DisableIt () {
		gameObject.SetActive (false);
	}//DisableIt
}
