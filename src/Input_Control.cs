/*
 * Aims and shoots the ball. Start reads saved prefs for level, lasers, input type and sensitivity,
 * then puts the ball's body to sleep. Each frame, Update turns Ball_Follower from button flags or
 * swipe lag. While the body sleeps, Update draws the prediction line, re-enables the sliders and,
 * once per shot, runs the rest checks. The flag for those checks is set by Shoot_Ball.
 * OnSliderChange copies the active slider into Image_Power.fillAmount, which Shoot_Ball turns into
 * force after On_Shoot_Click confirms the ball is at rest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Input_Control : MonoBehaviour
{
    public float MinForce = 1f;
    public float MaxForce = 25f;
    public float ReflectionLength = 1f;
    public float GuidedLineMax = 7f;
    public float GuidedLineMin = 3f;
    public Transform Ball;
    public Transform Ball_Follower;

    [HideInInspector]
    public float Rotation_Sensitivity;
    /// <summary>
    /// Set by Shoot_Ball and cleared in Update on the first frame the body sleeps again, so the
    /// rest checks run once per shot.
    /// </summary>
    private bool Do_Check;

    [HideInInspector]
    public int Shoot_Count;

    public GameObject Power_Parent;
    public Image Image_Power;
    public GameObject Arrow_Gizmos;
    [HideInInspector]
    public bool IsCompleted;
    private bool Go_Forward;

    public GameObject Audio_Hit;

    [HideInInspector]
    public Vector3 Last_Position;
    AudioSource Hit_Sound;

    public UI_Manager UM;

    public bool AllowStoringReplay;

    /// <summary>
    /// Set by the left and right buttons; when both are held, right wins in Update.
    /// </summary>
    [HideInInspector]
    public bool isRight, isLeft;
    public bool ChangePowerColor;

    [HideInInspector]
    public bool ContinueAfterFail;

    public float UpAngle;
    public float UpSpeed;
    [HideInInspector]
    public bool isUp, isDown;

    public enum Input_Type
    {
        Buttons = 0,
        Swipe = 1,
    }
    /// <summary>
    /// Changed by SetInput_Buttons and SetInput_Swipe, which also save it to the InputType pref.
    /// </summary>
    public Input_Type inputType;

    public GameObject SwipeArea;
    public Transform BallVector;

    [HideInInspector]
    public Rigidbody BallR;

    // Prediction Line.
    [Header("Predction Line")]
    public Transform OutputVector;
    public Transform EndVector;
    public LineRenderer LR;
    /// <summary>
    /// Yaw in degrees of the reflected direction, rebuilt each frame the forward ray hits.
    /// </summary>
    private float ReflY;
    private SphereCollider SC;
    [HideInInspector]
    public bool isPredctionLine;

    public Transform HitDetector;            
    public Transform HitBallPosition;
    /// <summary>
    /// Ground clearance under the ball minus 0.001, compared with the clearance under OutputVector
    /// to flag an aim point on higher ground.
    /// </summary>
    [HideInInspector]
    public float AllowedGroundDistance;
    [HideInInspector]
    public bool AimingOnElevation;

    public float StartDistance;

    public Image ArrowGismoz;



    private float BasePower;

    private RaycastHit RH1;
    private RaycastHit RH2;
    private RaycastHit RH3;
    private RaycastHit RH4;

    public enum GuidedLine_Status
    {
        ShowLine = 0,
        HideLineOnly = 1,
        HideEntireSystem = 2,
    }
    public GuidedLine_Status guidedLineStatus;

    public GameObject ExtraShotsPrompt;
    public Blocking_Prevention BPr;
    public ForceMode FM;

    public Slider SliderLeft;
    public Slider SliderRight;

    public bool isPhysicsTest;

    // Swipe Controls
    [Header("Swipe Controls")]
    public float LerpSpeed;
    public float MinSwipeH;
    public float MinSwipeV;
    public bool IsAllowedVerticalSwipe;
    public Vector3 SwipeStartPos;
    public Vector3 SwipeCurrentPos;
    /// <summary>
    /// Signed horizontal lag between the pointer and the trailing SwipeTargetPos; its size sets
    /// next frame's chase speed and drives yaw.
    /// </summary>
    public float SwipeDistanceH;
    public float SwipeDistanceV;
    public float SwipeDistanceHMax;
    public float SwipeDistanceVMax;
    public bool isSwipeArea;
    public Vector3 SwipeTargetPos;
    public Camera SwipeCamera;
    public Image ImPower_Left, ImPower_Right;

    public GameObject ButtonsHorizontal, ButtonsVertical;

    public CanvasGroup SliderLeftCG, SliderRightCG;
    public Image SliderLeftGlow, SliderRightGlow;
    public Color ColOpeq, ColTrans;

    void Start()
    {
        // Vertical aim is unlocked only on levels above 2.
        if(PlayerPrefs.GetInt("Selected_Level", 0) > 2)
        {
            IsAllowedVerticalSwipe = true;
        }
        else
        {
            IsAllowedVerticalSwipe = false;
        }

        BallR = Ball.GetComponent<Rigidbody>();

        // Prediction Line or Laser
        int Check = PlayerPrefs.GetInt("TotalLasers", 0);
        // Each Start with lasers left uses up one and turns the prediction line on for this
        // session.
        if (Check > 0)
        {
            EnablePredctinoLine();
            Check = Check - 1;

            PlayerPrefs.SetInt("TotalLasers", Check);
            PlayerPrefs.Save();
        }
        else
        {
            DisablePredictionLine();
        }

        ContinueAfterFail = false;

        GameObject Temp = GameObject.Instantiate(Audio_Hit, Vector3.zero, Quaternion.identity) as GameObject;
        Hit_Sound = Temp.GetComponent<AudioSource>();

        // Keeps the screen awake during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Power_Parent.SetActive(false);

        Invoke("Get_Last_Position", 1);

        // Pref values other than 0 and 1 leave inputType as set in the Inspector.
        if(PlayerPrefs.GetInt("InputType", 0) == 0)
        {
            SetInput_Buttons();
        }
        else if (PlayerPrefs.GetInt("InputType", 0) == 1)
        {
            SetInput_Swipe();
        }

        // Integer pref (default 50), used as degrees per second of yaw in button mode.
        Rotation_Sensitivity = PlayerPrefs.GetInt("InputSensitivity", 50);

        // Prediction Line
        SC = OutputVector.GetComponent<SphereCollider>();

        SliderLeft.value = 0;
        SliderRight.value = 0;


        // A sleeping body lets Update's resting branch run at once, enabling the sliders and the
        // prediction line.
        BallR.Sleep();
    }

    public void TouchAreaIn()
    {
        SwipeStartPos = SwipeCamera.ScreenToWorldPoint(Input.mousePosition);
        // The target starts at the touch point, so lag is zero and nothing turns until the pointer
        // moves.
        SwipeTargetPos = SwipeStartPos;
        isSwipeArea = true;
    }

    public void TouchAreaOut()
    {
        isSwipeArea = false;
    }

    void Get_Last_Position()
    {
        Last_Position = Ball.position;
    }

    public void MakeUp_True()
    {
        isUp = true;
    }

    public void MakeUp_False()
    {
        isUp = false;
    }

    public void MakeDown_True()
    {
        isDown = true;
    }

    public void MakeDown_False()
    {
        isDown = false;
    }

    public void SetInput_Buttons()
    {
        inputType = Input_Type.Buttons;
        ButtonsHorizontal.SetActive(true);

        // Vertical buttons follow the same level rule as vertical swipe in Start.
        if (PlayerPrefs.GetInt("Selected_Level", 0) > 2)
        {
            ButtonsVertical.SetActive(true);
        }
        else
        {
            ButtonsVertical.SetActive(false);
        }

        SwipeArea.SetActive(false);

        PlayerPrefs.SetInt("InputType", 0);
        PlayerPrefs.Save();

        isSwipeArea = false;
    }

    public void SetInput_Swipe()
    {
        inputType = Input_Type.Swipe;
        ButtonsHorizontal.SetActive(false);
        ButtonsVertical.SetActive(false);

        SwipeArea.SetActive(true);

        PlayerPrefs.SetInt("InputType", 1);
        PlayerPrefs.Save();
    }

    public void CheckForInsrutionsAfterPause()
    {
        if(GetComponent<Instruction_Manager>().isInstructionShowing == false)
        {
            GetComponent<Instruction_Manager>().CheckForInstructions();
        }
    }

    void Update()
    {
        // Works on a copy of the follower's Euler angles and writes it back once, after both input
        // modes.
        Vector3 ECP = Ball_Follower.eulerAngles;

        if(inputType == Input_Type.Buttons)
        {
            if (isUp == true)
            {
                // MoveTowardsAngle moves pitch toward UpAngle at UpSpeed degrees per second and
                // stops there; isUp wins over isDown.
                ECP.x = Mathf.MoveTowardsAngle(ECP.x, UpAngle, UpSpeed * Time.deltaTime);
            }
            else if (isDown == true)
            {
                ECP.x = Mathf.MoveTowardsAngle(ECP.x, -UpAngle, UpSpeed * Time.deltaTime);
            }

            if (isRight == true)
            {
                ECP.y += Rotation_Sensitivity * Time.deltaTime;
            }
            else if (isLeft == true)
            {
                ECP.y -= Rotation_Sensitivity * Time.deltaTime;
            }
        }
        else if(inputType == Input_Type.Swipe)
        {
            // Pressing the right mouse button restarts the swipe at the pointer; releasing it
            // snaps current and target back to the start, zeroing the lag.
            if(Input.GetKeyDown(KeyCode.Mouse1) == true)
            {
                SwipeStartPos = SwipeCamera.ScreenToWorldPoint(Input.mousePosition);
                SwipeTargetPos = SwipeStartPos;
            }

            if(Input.GetKeyUp(KeyCode.Mouse1) == true)
            {
                SwipeCurrentPos = SwipeStartPos;
                SwipeTargetPos = SwipeCurrentPos;
            }

            if(isSwipeArea == true)
            {
                SwipeCurrentPos = SwipeCamera.ScreenToWorldPoint(Input.mousePosition);

                // The chase step scales with last frame's absolute lag, so large drags catch up
                // faster; e.g. LerpSpeed 10, dt 0.02, lag 0.5 gives a 0.1 step.
                if(SwipeDistanceH > 0)
                {
                    SwipeTargetPos.x = Mathf.MoveTowards(SwipeTargetPos.x, SwipeCurrentPos.x, LerpSpeed * Time.deltaTime * SwipeDistanceH);
                }
                else
                {
                    SwipeTargetPos.x = Mathf.MoveTowards(SwipeTargetPos.x, SwipeCurrentPos.x, LerpSpeed * Time.deltaTime * -SwipeDistanceH);
                }

                SwipeDistanceH = SwipeCurrentPos.x - SwipeTargetPos.x;

                // The cap applies only to positive lag; negative lag keeps its full size.
                if(SwipeDistanceH > SwipeDistanceHMax)
                {
                    SwipeDistanceH = SwipeDistanceHMax;
                }

                // Lag within ±MinSwipeH is a dead zone. Outside it, both branches add
                // Rotation_Sensitivity*dt*lag*0.5 to yaw, e.g. 50*0.02*0.4*0.5 = 0.2 degrees.
                if (SwipeDistanceH > MinSwipeH)
                {
                    ECP.y += Rotation_Sensitivity * Time.deltaTime * SwipeDistanceH * 0.5f;
                }
                else if(SwipeDistanceH < -MinSwipeH)
                {
                    ECP.y -= Rotation_Sensitivity * Time.deltaTime * -SwipeDistanceH * 0.5f;
                }

                if(IsAllowedVerticalSwipe == true)
                {
                    // Vertical lag is measured before the target moves, while horizontal lag is
                    // measured after.
                    SwipeDistanceV = SwipeCurrentPos.y - SwipeTargetPos.y;
                    if(SwipeDistanceV > 0)
                    {
                        SwipeTargetPos.y = Mathf.MoveTowards(SwipeTargetPos.y, SwipeCurrentPos.y, LerpSpeed * Time.deltaTime * SwipeDistanceV);
                    }
                    else
                    {
                        SwipeTargetPos.y = Mathf.MoveTowards(SwipeTargetPos.y, SwipeCurrentPos.y, LerpSpeed * Time.deltaTime * -SwipeDistanceV);
                    }

                    if(SwipeDistanceV > SwipeDistanceVMax)
                    {
                        SwipeDistanceV = SwipeDistanceVMax;
                    }

                    // An upward drag tilts toward -UpAngle and a downward drag toward +UpAngle,
                    // the reverse of the isUp button. Speed is scaled by 0.4 times the lag.
                    if (SwipeDistanceV > MinSwipeV)
                    {
                        ECP.x = Mathf.MoveTowardsAngle(ECP.x, -UpAngle, UpSpeed * Time.deltaTime * SwipeDistanceV * 0.4f);
                    }
                    else if (SwipeDistanceV < -MinSwipeV)
                    {
                        ECP.x = Mathf.MoveTowardsAngle(ECP.x, UpAngle, UpSpeed * Time.deltaTime * -SwipeDistanceV * 0.4f);
                    }
                }
            }
        }

        Ball_Follower.eulerAngles = ECP;

        // Resting branch: updates the prediction line and, once per shot, runs the post-shot
        // checks.
        if (BallR.IsSleeping() == true)
        {
            if (isPredctionLine == true && IsCompleted == false)
            {
                ControlPredctionLine();
            }

            if (Do_Check == true)
            {
                // Recording starts only on the first rest while AllowStoringReplay is set, because
                // the flag is cleared right after.
                if(AllowStoringReplay == true)
                {
                    Camera.main.GetComponent<Replay_System>().Start_Recording_Replay();
                    AllowStoringReplay = false;
                }

                // Running out of shots before the level is completed opens the failed panel.
                if (GetComponent<UI_Manager>().Shots_Left == 0 && IsCompleted == false)
                {
                    GetComponent<UI_Manager>().Open_Panel_Level_Failed();
                }

                Get_Last_Position();
                Arrow_Gizmos.SetActive(true);

                Do_Check = false;

                // With exactly two shots left, no earlier continue and an ad ready from either
                // source, the extra-shots prompt is shown.
                if (UM.Shots_Left == 2 && ContinueAfterFail == false && IsCompleted == false)
                {
                    if (Advertisement.IsReady() == true || Ad.isAdmobRewardedLoaded == true)
                    {
                        ExtraShotsPrompt.SetActive(true);
                    }
                }

                if (IsCompleted == false)
                {
                    Enable_Transparency();
                }

                CheckForInsrutionsAfterPause();

                // In physics test mode, a Ball_Ghost from Resources is left at each resting
                // position.
                if(isPhysicsTest == true)
                {
                    GameObject Ghost = Resources.Load("Ball_Ghost") as GameObject;
                    Instantiate(Ghost, Ball.position, Ball.rotation);
                }
            }

            // The sliders are re-enabled on every frame the ball rests. This also undoes
            // DisableSliders when no shot was fired.
            SliderLeftCG.alpha = 1;
            SliderRightCG.alpha = 1;

            SliderLeftCG.interactable =  true;
            SliderRightCG.interactable = true;

            SliderLeft.interactable =  true;
            SliderRight.interactable = true;
        }
        else
        {
            // While the ball moves, the slider for the saved ControlSide drains toward 0 at 5
            // units per second.
            if(PlayerPrefs.GetInt("ControlSide", 0) == 0)
            {
                SliderLeft.value = Mathf.MoveTowards(SliderLeft.value, 0, 5 * Time.deltaTime);
            }
            else
            {
                SliderRight.value = Mathf.MoveTowards(SliderRight.value, 0, 5 * Time.deltaTime);
            }
        }

        //***************** Prediction Line *********************//
        if (isPredctionLine == true)
        {
            // ShowLine shows the line and the marker with the marker's collider off. HideLineOnly
            // keeps the marker with its collider on. HideEntireSystem turns everything off.
            if (guidedLineStatus == GuidedLine_Status.ShowLine)
            {
                LR.gameObject.SetActive(true);
                OutputVector.gameObject.SetActive(true);
                SC.enabled = false;
            }
            else if(guidedLineStatus == GuidedLine_Status.HideLineOnly)
            {
                OutputVector.gameObject.SetActive(true);
                SC.enabled = true;
                LR.gameObject.SetActive(false);
            }
            else if(guidedLineStatus == GuidedLine_Status.HideEntireSystem)
            {
                LR.gameObject.SetActive(false);
                OutputVector.gameObject.SetActive(false);
                SC.enabled = false;
            }
        }
        //***************** Prediction Line *********************//
    }

    /// <summary>
    /// Fires only from rest and only when the active slider is above 0.05. The sliders are disabled
    /// either way, once now and again after 0.1 s.
    /// </summary>
    public void On_Shoot_Click()
    {
        // Allow Shooting.
        if (BallR.IsSleeping() == true)
        {
            if(PlayerPrefs.GetInt("ControlSide", 0) == 0)
            {
                if(SliderLeft.value > 0.05f)
                {
                    Shoot_Ball();
                }
            }
            else
            {
                if(SliderRight.value > 0.05f)
                {
                    Shoot_Ball();
                }
            }

            DisableSliders();
            Invoke("DisableSliders", 0.1f);
        }
    }

    private void DisableSliders()
    {
        SliderLeft.interactable = false;
        SliderRight.interactable = false;

        SliderLeftCG.alpha = 0.6f;
        SliderRightCG.alpha = 0.6f;

        SliderLeftCG.interactable = false;
        SliderRightCG.interactable = false;
    }

    /// <summary>
    /// Mirrors the slider for the saved ControlSide into Image_Power.fillAmount, which Shoot_Ball
    /// reads as power.
    /// </summary>
    public void OnSliderChange()
    {
        if (PlayerPrefs.GetInt("ControlSide", 0) == 0)
        {
            Image_Power.fillAmount = SliderLeft.value;
        }
        else
        {
            Image_Power.fillAmount = SliderRight.value;
        }
    }

    void Shoot_Ball()
    {
        Hit_Sound.volume = PlayerPrefs.GetFloat("AudioVolume");
        Hit_Sound.Play();

        Arrow_Gizmos.SetActive(false);

        Power_Parent.SetActive(false);

        Shoot_Count = 0;

        // Arms the once-per-shot checks that Update runs when the ball next rests.
        Do_Check = true;

        Disable_Transparency();

        // Only GameMode 0 spends shots: Shots_Left drops by one and ShotsRequired rises by one.
        if (PlayerPrefs.GetInt("GameMode", 0) == 0)
        {
            GetComponent<UI_Manager>().Shots_Left = GetComponent<UI_Manager>().Shots_Left - 1;
            GetComponent<UI_Manager>().ShotsRequired = GetComponent<UI_Manager>().ShotsRequired + 1;
        }

        if (PlayerPrefs.GetInt("Instructions_Shoot", 0) == 0)
        {
            GetComponent<Instruction_Manager>().OnClick_Shoot();
        }

        // A fill below 0.4 uses 65% of the force range. With MinForce 1 and MaxForce 25, fill 0.3
        // gives 1 + 15.6*0.3 = 5.68 and fill 0.5 gives 1 + 24*0.5 = 13. Force jumps from 7.08 at
        // 0.39 to 10.6 at 0.4.
        if (Image_Power.fillAmount < 0.4f)
        {
            BasePower = (MaxForce - MinForce) * 0.65f;
        }
        else if (Image_Power.fillAmount >= 0.4f)
        {
            BasePower = MaxForce - MinForce;
        }

        // Force goes along BallVector.forward with the ForceMode in FM. Spin is set to the unit
        // vector OutputVector.forward, so its magnitude is 1 rad/s.
        BallR.AddForce(BallVector.forward * (MinForce + (BasePower * Image_Power.fillAmount)), FM);
        BallR.angularVelocity = OutputVector.forward;

        // After the shot the line is hidden; the marker and its collider stay only when the aim
        // point was not on higher ground.
        if(isPredctionLine == true)
        {
            if(AimingOnElevation == true)
            {
                guidedLineStatus = GuidedLine_Status.HideEntireSystem;
            }
            else
            {
                guidedLineStatus = GuidedLine_Status.HideLineOnly;
            }
        }
    }

    public void RightPressed()
    {
        isRight = true;
    }

    public void RightReleased()
    {
        isRight = false;
    }

    public void LeftPressed()
    {
        isLeft = true;
    }

    public void LeftReleased()
    {
        isLeft = false;
    }

    void EnablePredctinoLine()
    {
        isPredctionLine = true;
        // Hides the arrow image by setting its alpha to zero while the prediction line is in use.
        Color C4 = ArrowGismoz.color;
        C4.a = 0;
        ArrowGismoz.color = C4;
    }

    void DisablePredictionLine()
    {
        isPredctionLine = false;
    }

    /// <summary>
    /// Runs from Update only while the ball rests, a laser is active and the level is not
    /// completed.
    /// </summary>
    void ControlPredctionLine()
    {
        // Check Ground and Get Elevation.
        if (BallR.IsSleeping() == true)
        {
            guidedLineStatus = GuidedLine_Status.ShowLine;

            // Casts forward up to GuidedLineMax, only against layer mask 512.
            if (Physics.Raycast(BallVector.position, BallVector.forward, out RH1, GuidedLineMax, 512))
            {
                // Rotation
                Vector3 V3 = Vector3.Reflect(BallVector.forward, RH1.normal);
                // Turns the reflected direction into a yaw about Y, ignoring its Y part. (1,0,0)
                // gives 90 - 0 = 90, facing +X; (0,0,1) gives 90 - 90 = 0, facing +Z.
                ReflY = (90 - Mathf.Atan2(V3.z, V3.x) * Mathf.Rad2Deg);

                // HitDetector sits on the hit point facing back at the ball, and OutputVector
                // takes HitBallPosition's position.
                HitDetector.position = RH1.point;
                HitDetector.LookAt(BallVector);

                OutputVector.position = HitBallPosition.position;

                OutputVector.eulerAngles = new Vector3(0, ReflY, 0);

                // The line runs from StartDistance ahead of the ball to the marker, then on to
                // EndVector.
                LR.SetPosition(0, BallVector.position + (StartDistance * BallVector.forward));
                LR.SetPosition(1, OutputVector.position);

                // Both downward rays reach 1 unit. If either misses, the previous
                // AllowedGroundDistance or AimingOnElevation value stays.
                if (Physics.Raycast(BallVector.position, -Vector3.up, out RH2, 1f))
                {
                    // The 0.001 margin keeps ground at the same height from counting as elevation.
                    AllowedGroundDistance = RH2.distance - 0.001f;
                }

                if (Physics.Raycast(OutputVector.position, -Vector3.up, out RH3, 1f))
                {
                    if (RH3.distance < AllowedGroundDistance)
                    {
                        AimingOnElevation = true;
                    }
                    else
                    {
                        AimingOnElevation = false;
                    }
                }

                // EndVector stops where the reflected ray hits within ReflectionLength; otherwise
                // it goes to local (0,0,ReflectionLength).
                if (Physics.Raycast(OutputVector.position, OutputVector.forward, out RH4, ReflectionLength))
                {
                    EndVector.position = RH4.point;
                }
                else
                {
                    EndVector.localPosition = new Vector3(0, 0, ReflectionLength);
                }
                LR.SetPosition(2, EndVector.position);
            }
            else
            {
                // Direction Line.
                LR.SetPosition(0, BallVector.position);
                // With no hit, points 1 and 2 coincide, so the three-point line draws a single
                // segment of length GuidedLineMin.
                LR.SetPosition(1, BallVector.position + (BallVector.forward * GuidedLineMin));
                LR.SetPosition(2, BallVector.position + (BallVector.forward * GuidedLineMin));
            }
        }
    }

    /// <summary>
    /// BPr is active while the ball rests and inactive from each shot until it rests again.
    /// </summary>
    void Enable_Transparency()
    {
        BPr.IsActive = true;
    }

    void Disable_Transparency()
    {
        BPr.IsActive = false;
    }
}
