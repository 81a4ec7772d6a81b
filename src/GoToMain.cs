/*
 * Loads scene build index 1 asynchronously on start, yielding each frame until it completes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GoToMain : MonoBehaviour {

	void Start () {
		StartCoroutine ("Load_First_Level");
	}

	IEnumerator Load_First_Level () {
		AsyncOperation async = SceneManager.LoadSceneAsync (1);

		while (!async.isDone) {
			yield return null;
		}
	}
}
