/*
 * Fades a full-screen image from opaque toward transparent, then calls Load_Level on the first
 * Loading_Manager found. Outside test mode, Start schedules the fade at 0.5 s and the load at
 * Duration. In test mode, B1 and B2 appear and ContinueFromTester schedules the same pair. Invoke
 * takes method names as strings, so renaming those methods breaks the timers.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoToMainMenu : MonoBehaviour
{
    public Image Im;
    public float Speed;
    public float Duration;

    public Color Col_Trans;
    public Color Col_Opeq;

    private Color Target_Color;

    public bool Allow;

    public Button B1;
    public Button B2;

    public bool isTestMode;

    private void Start()
    {
        if (!isTestMode)
        {
            B1.gameObject.SetActive(false);
            B2.gameObject.SetActive(false);
        }
        else
        {
            B1.gameObject.SetActive(true);
            B2.gameObject.SetActive(true);
        }

        if (!isTestMode)
        {
            Invoke("Set_Screen_Trans", 0.5f);
            Invoke("Load_Now", Duration);
        }

        Target_Color = Col_Opeq;
        Im.color = Col_Opeq;
    }

    public void ContinueFromTester()
    {
        B1.interactable = false;
        B2.interactable = false;

        Invoke("Set_Screen_Trans", 0.5f);
        Invoke("Load_Now", Duration);
    }

    private void Update()
    {
        if (Allow)
        {
            // Lerp with Speed*deltaTime closes a share of the remaining gap each frame, so the
            // color nears Col_Trans without quite reaching it; Load_Now stops the fade and sets
            // the color exactly.
            Im.color = Color.Lerp(Im.color, Target_Color, Speed * Time.deltaTime);
        }
    }

    void Set_Screen_Opeq()
    {
        Target_Color = Col_Opeq;
    }

    void Set_Screen_Trans()
    {
        Target_Color = Col_Trans;
    }

    void Load_Now()
    {
        Allow = false;
        Im.color = Col_Trans;

        FindObjectOfType<Loading_Manager>().Load_Level(1, 0.1f, false, false);
    }
}
