using UnityEngine;

public class CameraController : MonoBehaviour {

    public Transform target;
    public float lerpSpeed = 10.0f;

    public void SetTarget (Transform newTarget) {
        target = newTarget;
    }

    void Update () {

        // Moves only along z toward the target while keeping its own height and locking x to 0;
        // the frame time factor keeps the catch-up rate the same at any frame rate.
        this.transform.position = Vector3.Lerp (this.transform.position, new Vector3 (0, this.transform.position.y, target.position.z), lerpSpeed * Time.deltaTime);

    }
}
