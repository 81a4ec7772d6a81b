using UnityEngine;

/// <summary>
/// Empty component; UI_Manager holds a reference to it and calls nothing.
/// </summary>
public class Camera_Rotation : MonoBehaviour {

}
