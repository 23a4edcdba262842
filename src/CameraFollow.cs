/*
 * Moves the camera each frame so the followed object stays framed. It works in two stages: first
 * it finds the object's position as a fraction of the screen and pushes the camera toward it only
 * when that position leaves the bounds rectangle. Then it always drifts the camera toward the
 * object on X and Y.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFollow : MonoBehaviour {
    public GameObject playerToFollow;
    private new Camera camera;
    /// <summary>
    /// Screen fractions from 0 to 1; the defaults keep the object between 20% and 80% of width and
    /// height.
    /// </summary>
    public Rect bounds = new Rect(0.2f, 0.2f, 0.6f, 0.6f);
    public float catchUpSpeed = 1.0f;
    public float followSpeedRel = 1.0f;

    void Start() {
        camera = GetComponent<Camera>();
    }

    void Update() {
        if (playerToFollow == null) return;

        Vector3 rel = camera.WorldToScreenPoint(playerToFollow.transform.position);
        // Dividing by the screen size turns pixel coordinates into the same 0 to 1 fractions that
        // bounds uses.
        Vector2 relS = new Vector2(rel.x / Screen.width, rel.y / Screen.height);

        if (bounds.xMin > relS.x) {
            // Negative when the object is left of the box; at 0.1 with xMin 0.2 on a 1920-wide
            // screen the push is -192, then scaled by catchUpSpeed and the frame time.
            float delta = relS.x - bounds.xMin;
            transform.position += new Vector3(delta * Screen.width, 0) * catchUpSpeed * Time.deltaTime;
        } else if (bounds.xMax < relS.x) {
            float delta = relS.x - bounds.xMax;
            transform.position += new Vector3(delta * Screen.width, 0) * catchUpSpeed * Time.deltaTime;
        }

        if (bounds.yMin > relS.y) {
            float delta = relS.y - bounds.yMin;
            transform.position += new Vector3(0, delta * Screen.height) * catchUpSpeed * Time.deltaTime;
        } else if (bounds.yMax < relS.y) {
            float delta = relS.y - bounds.yMax;
            transform.position += new Vector3(0, delta * Screen.height) * catchUpSpeed * Time.deltaTime;
        }

        {
            Vector3 delta = playerToFollow.transform.position - transform.position;
            // Z is dropped so the drift never moves the camera to the object's depth.
            delta.z = 0;

            transform.position += delta * followSpeedRel * Time.deltaTime;
        }
    }
}
