/*
 * DisableNow eases Im's color toward ColTrance each frame. After 3.5 s the starting color is
 * restored and the object is deactivated, ready to be shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOutOverlay : MonoBehaviour {

	public Image Im;
	public Color ColTrance;
	public float Speed;

	Color DefaultCol;

	public bool IsOver;

	void Start () {
		DefaultCol = Im.color;
		IsOver = false;
	}

	void Update () {
		if (IsOver == true) {
			Im.color = Color.Lerp (Im.color, ColTrance, Speed * Time.deltaTime);
		}
	}

	public void DisableNow () {
		IsOver = true;
		Invoke ("DisableIt", 3.5f);
	} //DisableNow - Fir UI_MANAGER Script

	void DisableIt () {
		IsOver = false;
		Im.color = DefaultCol;
		gameObject.SetActive (false);
	}//DisableIt
}
