/*
 * Turns the player's upper body, and an optional root, from mouse axes or a screen drag while a UI
 * element reports the screen held, and draws a centred crosshair. Each Update accumulates yaw and
 * pitch in rotationX and rotationY, and it follows one tracked touch as a drag from a lagging
 * anchor. The angles are then wrapped, clamped and applied relative to the upper body's rotation,
 * which is captured half a second after Start. Turning while the player has no movement input
 * marks the player as idle.
 */
using UnityEngine;

public class MouseLooking_TC : MonoBehaviour
{

    [HideInInspector]
    public bool turnOfCrossHair = true;

    public float sensitivityX = 1.0F;
    public float sensitivityY = 1.0F;

    public float minimumX = -360f;
    public float maximumX = 360f;

    public float minimumY = -60f;
    public float maximumY = 60f;

    float rotationX = 0F;
    float rotationY = 0F;
    float rotationXtemp = 0F;
    float rotationYtemp = 0F;

    Quaternion originalRotation;

    public float delayMouse = 1f;
    float stunY = 0;

    Vector2 controllerPositionTemp;
    Vector2 controllerPositionNext;

    int index = -1;
    public int dir = 1;

    public Texture2D tex;

    Rect bounds;
    int width;

    public Transform root;
    public Transform RotateUpperBody;

    public bool ScreenPressed;

    Ray ray;
    RaycastHit hit;
    public Texture2D crosshairImage;

    PlayerController ref_PlayerController;
    

    void Awake()
    {
        if(ref_PlayerController == null)
        {
            ref_PlayerController = FindObjectOfType<PlayerController>();
        }
    }
    void OnGUI()
    {
        if (turnOfCrossHair)
        {

            // Drawn at half the texture size, so subtracting a quarter of each size centres it on
            // screen.
            float xMin = (Screen.width / 2) - (crosshairImage.width / 4);
            float yMin = (Screen.height / 2) - (crosshairImage.height / 4);
            GUI.DrawTexture(new Rect(xMin, yMin, crosshairImage.width / 2, crosshairImage.height / 2), crosshairImage);
        }
    }

    void Start()
    {
        Invoke("SetOriginalRot", 0.5f);
       
    }

    public void On_ImagePointerDown()
    {
        ScreenPressed = true;
    }
    public void On_ImagePointerUP()
    {
        ScreenPressed = false;
    }


    void SetOriginalRot()
    {
        originalRotation = RotateUpperBody.localRotation;
    }

    void Update()
    {
        // Screen released: drop the tracked touch and leave the body as it is.
        if (ScreenPressed == false)
        {
            index = -1;
            return;
        }

        if (Input.touchCount <= 0)
        {
            index = -1;
        }
        // sensitivityY always follows sensitivityX, so the inspector Y value is overwritten.
        sensitivityY = sensitivityX;

        // Stun pitch decays 1/20 of the way to zero each frame: 10, then 9.5, then 9.025.
        stunY += (0 - stunY) / 20;

        // Mouse axes are ignored while paused; touch drags still run, but they scale by deltaTime,
        // which is then 0.
        if (Time.timeScale > 0)
        {
            rotationX += UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X") * sensitivityX;
            rotationY += UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse Y") * sensitivityY;
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.touches[i];

            // Skips touches in the leftmost twelfth of the screen: for a width of 1200 the bound
            // is 600 - 500 = 100.
            if (touch.position.x < (Screen.width / 2) - Screen.width / 2.4f)
            {
                continue;
            }

            if (touch.phase == TouchPhase.Began)
            {
                controllerPositionNext = new Vector2(touch.position.x, Screen.height - touch.position.y);
                controllerPositionTemp = controllerPositionNext;
                index = i;
            }
            else
            {
                if (index == i)
                {
                    controllerPositionNext = new Vector2(touch.position.x, Screen.height - touch.position.y);
                    Vector2 movedist = controllerPositionNext - controllerPositionTemp;
                    // Replaces any mouse-axis change from above this frame. The angle becomes last
                    // frame's value plus the drag since the anchor, times sensitivity and
                    // deltaTime; screen y is inverted first, and dir flips the vertical direction.
                    rotationX = rotationXtemp + movedist.x * sensitivityX * Time.deltaTime;
                    rotationY = rotationYtemp - dir * movedist.y * sensitivityY * Time.deltaTime;
                    // The anchor moves 30% toward the finger each frame, so a finger held still
                    // stops turning within a few frames.
                    controllerPositionTemp = Vector2.Lerp(controllerPositionTemp, controllerPositionNext, 0.3f);
                }
                else
                {
                    continue;
                }

                // When the tracked finger lifts, re-anchor to a remaining finger and return before
                // the angles are applied this frame.
                if (touch.phase == TouchPhase.Ended)
                {
                    if (Input.touchCount == 2 && index == 0)
                    {
                        controllerPositionNext = new Vector2(Input.touches[1].position.x, Screen.height - Input.touches[1].position.y);
                        controllerPositionTemp = controllerPositionNext;
                        index = 0;
                        return;
                    }
                    else if (Input.touchCount == 1)
                    {
                        controllerPositionNext = new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y);

                        controllerPositionTemp = controllerPositionNext;
                        index = 0;
                        return;
                    }
                }

                // Only the tracked touch is processed; touches after it are not looked at.
                break;
            }
        }

        // A single touch not yet tracked as index 0 is adopted with a fresh anchor, so it causes
        // no jump.
        if (Input.touchCount == 1 && index != 0)
        {
            controllerPositionNext = new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y);

            controllerPositionTemp = controllerPositionNext;
            index = 0;
        }

       
        // A full turn either way resets yaw and its stored copy to 0, so the next drag starts from
        // 0.
        if (rotationX >= 360)
        {
            rotationX = 0;
            rotationXtemp = 0;
        }

        if (rotationX <= -360)
        {
            rotationX = 0;
            rotationXtemp = 0;
        }


        
        rotationX = ClampAngle(rotationX, minimumX, maximumX);
        rotationY = ClampAngle(rotationY, minimumY, maximumY);

        Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
        Quaternion yQuaternion = Quaternion.AngleAxis(rotationY + stunY, Vector3.left);

        // With a root, the upper body takes only yaw and the root only pitch; otherwise both go on
        // the upper body with roll removed.
        if (root != null) { 

			RotateUpperBody.localRotation = originalRotation * xQuaternion;
			RotateUpperBody.localEulerAngles = new Vector3(0, RotateUpperBody.localEulerAngles.y, 0);

			root.localRotation = originalRotation * yQuaternion;
			root.localEulerAngles = new Vector3(root.localEulerAngles.x, 0, 0);
		}
		else
		{
			RotateUpperBody.localRotation = originalRotation * xQuaternion * yQuaternion;
			RotateUpperBody.localEulerAngles = new Vector3(RotateUpperBody.localEulerAngles.x, RotateUpperBody.localEulerAngles.y, 0);
		}

        // rotationX and rotationY are accumulated totals, so this holds whenever the aim is off
        // zero, not only while turning.
        if (rotationX !=0 || rotationY !=0)
        {
            if (ref_PlayerController.horizontal == 0 && ref_PlayerController.vertical == 0)
            {
                ref_PlayerController.RobotIsIdle = true;
            }
        }
      
        // Saved as the base for next frame's touch drag.
        rotationXtemp = rotationX;
        rotationYtemp = rotationY;
    }

    void Stun(float val)
    {
        stunY = val;
    }
    /// <summary>
    /// Wraps by one turn at most, then clamps; the default X limits of ±360 leave yaw effectively
    /// unlimited, while pitch stays within ±60.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }

}
