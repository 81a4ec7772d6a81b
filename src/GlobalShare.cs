/*
 * Captures the screen into a texture, shows it as a preview sprite, and on request saves it to
 * persistent storage and opens Android's share sheet. PrepareScreenshot must run before
 * Share_Screenshot, because sharing encodes screenTexture.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;

public class GlobalShare : MonoBehaviour {

	public RectTransform LB;
	public RectTransform RT;

	public Camera CamUI;

	public Image Im;
	public Image ImFB;

	public GameObject ImObj;
	public GameObject ImObjFB;
	public GameObject FbLogin2;


	void Start () {
		ImObj.SetActive (false);
		ImObjFB.SetActive (false);
		FbLogin2.SetActive (false);
	}

	public void PrepareScreenshot () {
		ImObjFB.SetActive (false);
		StartCoroutine ("PrepareTheScreenshot");
		FbLogin2.SetActive (false);
	}

	int LB_X;
	int LB_Y;
	int RT_X;
	int RT_Y;
	int NewWidth;
	int NewHeight;

	public Texture2D screenTexture;

	IEnumerator PrepareTheScreenshot () {
		// Pixels are read only after the frame has finished rendering.
		yield return new WaitForEndOfFrame ();

		// The previous capture is destroyed so repeated captures don't keep old textures in
		// memory.
		if (screenTexture) Destroy (screenTexture);
		// Sized to the current screen, so a rotation or resize is reflected in the next capture.
		screenTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);

		screenTexture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply ();

		yield return new WaitForSeconds (0.02f);

		// The sprite covers the whole texture, with its pivot at the bottom-left.
		Im.sprite = Sprite.Create (screenTexture, new Rect (0.0f, 0.0f, screenTexture.width, screenTexture.height), new Vector2 (0, 0));

		ImObj.SetActive (true);
	}

	string destination;
	public void Share_Screenshot () {
		// Nothing is written or shared in the editor, since sharing relies on Android Java
		// classes.
		if (!Application.isEditor) {
			byte[] bytes;
			bytes = screenTexture.EncodeToPNG ();
			destination = Path.Combine (Application.persistentDataPath, "screencapture.jpg");
			File.WriteAllBytes (destination, bytes);
			Invoke ("OpenSharDialogue", 0.2f);
		}
	} //Share_Screenshot

	void OpenSharDialogue () {
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
		AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + destination);
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject> ("setType", "image/jpeg");
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("startActivity", intentObject);
	} //OpenSharDialogue
}
