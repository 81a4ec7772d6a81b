/*
 * Holds two public references on a GameObject and has no behavior of its own.
 */
using UnityEngine;


public class Track_Data : MonoBehaviour
{
    public Level_Details LD;
    public Spline S;
}
