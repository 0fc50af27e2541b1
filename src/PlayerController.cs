/*
 * Drives the player: it moves forward each frame and latches onto a battery whose trigger it
 * enters. While the button is held and that battery is not empty, it orbits the battery and the
 * camera follows it. Leaving the x range −10 to 10, dropping below z 24 or touching a KillZone
 * destroys the player, which shows a break effect, disables this component and calls GameOver two
 * seconds later. GameManager resets it through OnGameStarted and OnGameCanceled.
 */
using UnityEngine;
using MTools;

public class PlayerController : MonoBehaviour
{
    public Battery currentBattery;
    public Transform gravityPivot;
    public LineRenderer line;
    public UiManager ui;
    public bool catched;
    public CameraController cameraController;
    public GameObject destroyPrefab;
    public GameObject avatar;
    public bool isKilled;

    private int direction = 1;

    public void Destroy()
    {
        if (TapticManager.IsSupported())
        {
            TapticManager.Notification(NotificationFeedback.Error);
        }

        avatar.SetActive(false);
        GameObject newObj = Instantiate(destroyPrefab, transform.position, transform.rotation);
        // This two-argument call resolves to Object.Destroy, which removes the effect after 2
        // seconds instead of recursing into this method.
        Destroy(newObj, 2);

        this.enabled = false;
        isKilled = true;

        ui.SwitchPanel(UiPanelType.Empty);
        // Invoke uses scaled time, so a zero time scale delays it.
        Invoke("GameOverDelayed", 2);
    }

    private void GameOverDelayed()
    {
        GameManager.Instance.GameOver();
    }

    public void OnGameCanceled()
    {
        transform.eulerAngles = new Vector3(0, -150, 0);
        avatar.SetActive(true);

        catched = false;
        direction = 1;
        // Disabled so that Update stops moving the player while on the menu.
        this.enabled = false;
        transform.position = new Vector3(0, 0, 25f);
        cameraController.transform.position = new Vector3(0, 0, 15.5f);
        currentBattery = null;
        isKilled = false;
        cameraController.SetTarget(transform);
    }

    public void OnGameStarted()
    {
        transform.eulerAngles = Vector3.zero;
        avatar.SetActive(true);

        catched = false;
        direction = 1;
        transform.position = new Vector3(0, 0, 25f);
        currentBattery = null;
        isKilled = false;
        this.enabled = true;
    }

    private void Update()
    {
        if (isKilled)
            return;

        if (transform.position.x < -10 || transform.position.x > 10 || transform.position.z < 24)
            Destroy();

        if (Input.GetMouseButtonDown(0) && currentBattery != null && !currentBattery.isEmpty)
        {
            catched = true;
            currentBattery.OnStartUsing();

            Vector3 relative = transform.InverseTransformPoint(currentBattery.transform.position);

            // Both branches choose the same way: a local x below 0 gives -1 and above 0 gives 1.
            // At exactly 0, or at equal z, the previous direction is kept.
            if (currentBattery.transform.position.z < transform.position.z)
            {
                if (relative.x < 0.0)
                {
                    print("Object is to the left");
                    direction = -1;
                }
                else if (relative.x > 0.0)
                {
                    print("Object is to the right");
                    direction = 1;
                }
            }
            else if (currentBattery.transform.position.z > transform.position.z)
            {
                if (relative.x < 0.0)
                {
                    print("Object is to the left back");
                    direction = -1;
                }
                else if (relative.x > 0.0)
                {
                    print("Object is to the right back");
                    direction = 1;
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            catched = false;

            if (currentBattery != null)
                currentBattery.OnStopUsing();
        }

        if (Input.GetMouseButton(0) && currentBattery != null && catched && !currentBattery.isEmpty)
        {
            line.SetPosition(0, line.transform.position);
            line.SetPosition(1, currentBattery.transform.position);
            line.enabled = true;

            gravityPivot.LookAt(currentBattery.transform.position);
            // Orbits at 250 degrees per second around the world up axis, with direction choosing
            // the sense.
            transform.RotateAround(currentBattery.transform.position, Vector3.up, 250 * direction * Time.deltaTime);

            // The position terms cancel, so this faces along the pivot's right axis times
            // -direction, which is a tangent to the orbit; Slerp eases toward it.
            Quaternion newDir = Quaternion.LookRotation(transform.position + gravityPivot.right * -direction - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, newDir, 1f * Time.smoothDeltaTime);
            cameraController.SetTarget(currentBattery.transform);
        }
        else
        {
            line.enabled = false;
            cameraController.SetTarget(transform);
            // Lerp clamps t at 1. At 60 fps t is about 0.5, moving half a unit per frame; at 30
            // fps or slower it moves a full unit.
            transform.position = Vector3.Lerp(transform.position, transform.position + transform.forward, 30f * Time.smoothDeltaTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Battery")
        {
            // Takes a new battery only when none is held, and never an empty one; the trigger
            // collider sits on a child of the battery object.
            if (currentBattery == null)
            {
                Battery newBattery = other.transform.parent.GetComponent<Battery>();

                if (!newBattery.isEmpty)
                    currentBattery = newBattery;
            }
        }
        else if (other.tag == "KillZone")
        {
            Destroy();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Battery")
        {
            // Clears only when leaving the held battery, so exiting another battery's trigger
            // leaves the hold intact.
            if (other.transform.parent.GetComponent<Battery>() == currentBattery)
            {
                catched = false;
                currentBattery = null;
            }
        }
    }
}
