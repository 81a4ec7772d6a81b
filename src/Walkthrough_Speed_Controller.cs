/*
 * Sets the spline walkthrough speed from the selected level and lets the player cycle it, naming
 * the choice in a text field. Awake sets the base speed, and half a second after Start the base is
 * read back and Normal is applied.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Walkthrough_Speed_Controller : MonoBehaviour {

	public Text TxtSpeed;


	int Speed_Type;

	float Current_Speed;
	float New_Speed;

	public float Level_Num;


	void Awake()
	{
		Level_Num = PlayerPrefs.GetInt ("Selected_Level", 1);

		// Level 1 is the default; level 10 gives 0.08 + 0.0013 = 0.0813, so Fast is about 0.122
		// and Slow about 0.041.
		Current_Speed = GetComponent<SplineAnimator> ().speed = 0.08f + Level_Num * 0.00013f;


	}


	void Start ()
	{
		Speed_Type = 0;

		Invoke ("Get_Speed", 0.5f);
	}

	void Get_Speed()
	{
		Current_Speed = GetComponent<SplineAnimator> ().speed;

		Apply_Next_Speed ();
	}






	/// <summary>
	/// Taps cycle Normal, Fast, Slow. Each scales the same Current_Speed, so changes never
	/// compound. Fast is 1.5 times the base.
	/// </summary>
	public void Apply_Next_Speed()
	{
		if (Speed_Type == 1) 
		{
			Speed_Type = 2;

			Apply_Speed_Fast ();
		}
		else if (Speed_Type == 2) 
		{
			Speed_Type = 0;

			Apply_Speed_Half ();
		}
		else
		{
			Speed_Type = 1;

			Apply_Speed_Normal ();
		}

	}


	void Apply_Speed_Normal()
	{
		New_Speed = Current_Speed;
		TxtSpeed.text = "Speed : Normal";

		GetComponent<SplineAnimator> ().speed = New_Speed;
	}
	void Apply_Speed_Half()
	{
		New_Speed = Current_Speed * 0.5f;
		TxtSpeed.text = "Speed : Slow";

		GetComponent<SplineAnimator> ().speed = New_Speed;
	}
	void Apply_Speed_Fast()
	{
		New_Speed = Current_Speed * 1.5f;
		TxtSpeed.text = "Speed : Fast";

		GetComponent<SplineAnimator> ().speed = New_Speed;
	}




}
