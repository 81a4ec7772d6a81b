using UnityEngine;

public class DontDestroy_OnLOad : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Called from Start, so the object survives scene changes only once its first frame has
		// begun.
		DontDestroyOnLoad (gameObject);
	}
	
}
