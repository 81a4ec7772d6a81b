/*
 * Spawns a copy of MusicMan each time this object awakes.
 */
using UnityEngine;

public class InstantiateMusic : MonoBehaviour
{
    public GameObject MusicMan;

    private void Awake()
    {
        Instantiate(MusicMan);
    }
}
