/*
 * Scrolls this renderer's texture horizontally, wrapping the offset to 0 once it passes 1; Speed 1
 * moves it 0.1 per second.
 */
using UnityEngine;

public class TilingAnimation : MonoBehaviour {

	public float Speed;
	public float CurrentOffset;

	void Update () 
	{
		if (CurrentOffset > 1)
			CurrentOffset = 0;
		
		CurrentOffset += Speed * 0.1f * Time.deltaTime;


		GetComponent<Renderer> ().material.mainTextureOffset = new Vector2 (CurrentOffset, 0);

	}


}
