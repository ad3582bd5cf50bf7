/*
 * Polls keyboard, mouse and gamepad once per frame into public bool flags that other scripts read
 * through the static instance. Update first refreshes controller presence (JoystickJudge) and the
 * phone A button, then fills the movement, attack and press flags. Movement uses keys or analog
 * axes beyond ±0.7, and the D-pad flags use the cross axes beyond ±0.1. Last, it hides or shows
 * the WhenSelectF objects depending on selection or settings state elsewhere. The public Left,
 * Right and SetN methods let UI buttons move SelectSquare's SelectCount.
 */
using UnityEngine;

public class InputCenter : MonoBehaviour
{

    /// <summary>
    /// Singleton; only the first Awake registers, and a later copy keeps running without being
    /// reachable here.
    /// </summary>
    public static InputCenter instance;
    public bool IsPhoneControll;

    public GameObject InputButtonA;

    /// <summary>
    /// L, R, Up, Down, MouseL and MouseR stay true while held; Esc, InputE, JoyStickA and InputV
    /// are true only in the frame of the press, because they come from GetKeyDown.
    /// </summary>
    public bool L, R, Up, Down, MouseL, MouseR, Esc, InputE, JoyStickA;

    public bool JoystickUp, JoystickDown, JoystickLeft, JoystickRight;

    public bool InputV;

    /// <summary>
    /// Objects hidden while a plant, the shovel or the settings menu is active.
    /// </summary>
    public GameObject[] WhenSelectF;

    public AnimationCurve curve;

    public GameObject attackButton;

    /// <summary>
    /// Stays true for 10 seconds after the last controller input.
    /// </summary>
    public bool ConnectJoyStick;

    /// <summary>
    /// Seconds left before the controller counts as disconnected.
    /// </summary>
    float JoyStickTimer;

    void Awake()
    {
        if (instance == null) instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// The on-screen A button shows only under phone control and outside build index 0; when a
    /// CameraMove exists, the game must also have started.
    /// </summary>
    void PhoneUI()
    {
        if (CameraMove.instance != null)
        {
            if (IsPhoneControll && UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 0 && CameraMove.instance.IsStart)
            {
                InputButtonA.SetActive(true);
            }
            else
            {
                InputButtonA.SetActive(false);
            }

        }
        else
        {
            if (IsPhoneControll && UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 0)
            {
                InputButtonA.SetActive(true);
            }
            else
            {
                InputButtonA.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        JoystickJudge();
        PhoneUI();
        if (Input.GetKey(KeyCode.A) || Input.GetAxis("Horizontal") < -0.7f)

        {
            L = true;
        }
        else
        {
            L = false;
        }
        if (Input.GetKey(KeyCode.D) || Input.GetAxis("Horizontal") > 0.7f)
        {
            R = true;
        }
        else
        {
            R = false;
        }
        // Vertical is read with Up on the negative side and Down on the positive side.
        if (Input.GetKey(KeyCode.W) || Input.GetAxis("Vertical") < -0.7f)
        {
            Up = true;
        }
        else
        {
            Up = false;
        }
        if (Input.GetKey(KeyCode.S) || Input.GetAxis("Vertical") > 0.7f)
        {
            Down = true;
        }
        else
        {
            Down = false;
        }
        if (Input.GetMouseButton(0))
        {
            MouseL = true;
        }
        else
        {
            MouseL = false;
        }
        // MouseR doubles as the attack flag: it is set by the right mouse button, the on-screen
        // attack button or a held joystick button 0, which also sets the one-frame JoyStickA
        // below.
        if (Input.GetMouseButton(1) || AttackButton.instance.Attack || Input.GetKey(KeyCode.JoystickButton0))
        {
            MouseR = true;
        }
        else
        {
            MouseR = false;
        }
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton6))
        {
            Esc = true;
        }
        else
        {
            Esc = false;
        }
        if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.JoystickButton3))
        {
            InputE = true;
        }
        else
        {
            InputE = false;
        }
        if (Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            JoyStickA = true;
        }
        else
        {
            JoyStickA = false;
        }
        if (Input.GetKeyDown(KeyCode.V) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            InputV = true;
        }
        else
        {
            InputV = false;
        }

        // The D-pad uses a 0.1 threshold, far below the 0.7 used for movement, so light presses
        // register.
        if (Input.GetAxis("CrossVertical") > 0.1f)
            JoystickUp = true;
        else JoystickUp = false;

        if (Input.GetAxis("CrossVertical") < -0.1f)

            JoystickDown = true;
        else JoystickDown = false;
        if (Input.GetAxis("CrossHorizontal") > 0.1f)

            JoystickRight = true;
        else JoystickRight = false;

        if (Input.GetAxis("CrossHorizontal") < -0.1f)

            JoystickLeft = true;
        else JoystickLeft = false;

        // Without a PlantCenter, the settings menu or the scene named "Atalas" hides the objects
        // instead.
        if (PlantCenter.Instance!=null)
        {
            if (PlantCenter.Instance.IsSelect||Shovel.Instance.IsSelected||Setting.Instance.IsSetting)
            {
                for (int i = 0; i < WhenSelectF.Length; i++)
                {
                    WhenSelectF[i].SetActive(false);
                }
                
            }
            else
            {
                for (int i = 0; i < WhenSelectF.Length; i++)
                {
                    WhenSelectF[i].SetActive(true);
                }
                    
            }
        }
        else
        {
            if (Setting.Instance.IsSetting|| UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="Atalas")
            {
                for (int i = 0; i < WhenSelectF.Length; i++)
                {
                    WhenSelectF[i].SetActive(false);
                }

            }
            else
            {
                for (int i = 0; i < WhenSelectF.Length; i++)
                {
                    WhenSelectF[i].SetActive(true);
                }

            }
        }
            
    }

    void JoystickJudge()
    {
        if (JoyStickTimer>0)
        {
            JoyStickTimer -= Time.deltaTime;
        }


        // This is checked before this frame's input refreshes the timer, so ConnectJoyStick turns
        // true one frame after the first controller input and false 10 s after the last one.
        if (JoyStickTimer>0)
        {
            ConnectJoyStick = true;
        }
        else
        {
            ConnectJoyStick = false;
        }

        // Any non-zero axis or a press of joystick buttons 0 to 3 restarts the 10-second window.
        if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0 || Input.GetAxis("CrossVertical") != 0 
    || Input.GetAxis("CrossHorizontal") != 0 || Input.GetKeyDown(KeyCode.JoystickButton1) 
    || Input.GetKeyDown(KeyCode.JoystickButton2) || Input.GetKeyDown(KeyCode.JoystickButton3) || Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            JoyStickTimer = 10;
        }
    }

    /// <summary>
    /// Button hooks that step SelectSquare's SelectCount down or up.
    /// </summary>
    public void Left()
    {
        SelectSquare.Instance.SelectCount--;
    }
    public void Right()
    {
        SelectSquare.Instance.SelectCount++;
    }

    /// <summary>
    /// Set0 to Set8 put SelectCount directly at a fixed index.
    /// </summary>
    public void Set0()
    {
        SelectSquare.Instance.SelectCount = 0;
    }
    public void Set1()
    {
        SelectSquare.Instance.SelectCount = 1;
    }
    public void Set2()
    {
        SelectSquare.Instance.SelectCount = 2;
    }
    public void Set3()
    {
        SelectSquare.Instance.SelectCount = 3;
    }
    public void Set4()
    {
        SelectSquare.Instance.SelectCount = 4;
    }
    public void Set5()
    {
        SelectSquare.Instance.SelectCount = 5;
    }
    public void Set6()
    {
        SelectSquare.Instance.SelectCount = 6;
    }
    public void Set7()
    {
        SelectSquare.Instance.SelectCount = 7;
    }
    public void Set8()
    {
        SelectSquare.Instance.SelectCount = 8;
    }
}
