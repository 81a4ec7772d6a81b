/*
 * Spawns Env on the first Awake only; the static flag makes later Awakes, including after scene
 * reloads, skip it.
 */
using UnityEngine;

public class Instantiate_Environment : MonoBehaviour
{
    public static bool isLoaded;
    public GameObject Env;

	private void Awake ()
    {
        if(isLoaded == false)
        {
            isLoaded = true;
            Instantiate(Env);
        }
	}
}
