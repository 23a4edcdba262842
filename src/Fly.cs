/*
 * Moves the object in a straight line every frame and reverses it when it touches something tagged
 * "Map". A cooldown timer shared by Update and the collision handler limits how often it can
 * reverse.
 */
using UnityEngine;

public class Fly : MonoBehaviour {
    public float directionChangeCooldown;
    public float speed = 5;
    public Vector3 direction = new Vector3(-1, 0, 0);

    void Start() {

    }

    void Update() {
        transform.position += direction * speed * Time.deltaTime;

        if (directionChangeCooldown > 0.0f)
            directionChangeCooldown -= Time.deltaTime;
    }

    private void OnCollisionEnter2D(Collision2D col) {
        foreach (ContactPoint2D contact in col.contacts) {
            if (contact.collider.tag == "Map") {
                // After a flip, further Map contacts within 0.5 seconds are ignored, so a
                // collision with several contact points reverses only once.
                if (directionChangeCooldown < 0.01f) {
                    direction = -direction;
                    directionChangeCooldown = 0.5f;
                    // Mirrors the sprite along X to face the new way; Y and Z scale are reset to
                    // 1.
                    transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
                    break;
                }
            }
        }
    }
}
