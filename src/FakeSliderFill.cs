/*
 * Mirrors the slider's value into the image's fill amount every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FakeSliderFill : MonoBehaviour {

	public Slider powerSlider;
	public Image fakeFillImage;

	void Update () {
		fakeFillImage.fillAmount = powerSlider.value;
	} //Update
}
