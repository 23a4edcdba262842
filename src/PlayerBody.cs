/*
 * Handles what the player touches: it stomps "Bug" objects from above or dies, and it collects
 * "Item" objects for points shown in the score text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class PlayerBody : MonoBehaviour {
	public TMPro.TextMeshProUGUI text;

	public int score = 0;

	private void OnCollisionEnter2D(Collision2D col) {
		foreach (ContactPoint2D contact in col.contacts) {
			if (contact.collider.tag == "Bug") {

				Vector3 dir = (contact.collider.gameObject.transform.position - transform.position).normalized;
				// The unit vector to the bug points mostly downward only when the bug is below the
				// player, which counts as a stomp.
				if (dir.y < -0.7f) {
					Destroy(contact.collider.gameObject);
					AddScore(10);
					break;
				}

				// Any other bug contact removes the player and reloads the scene at build index 0.
				Destroy(gameObject);
				SceneManager.LoadScene(0);
				break;
			}

			if (contact.collider.tag == "Item") {
				Item item = contact.collider.gameObject.GetComponent<Item>();

				if (item != null) {
					AddScore(item.score);
				}

                Destroy(contact.collider.gameObject);
                break;
			}
		}
	}

	private void AddScore(int score) {
		this.score += score;
		text.text = "Score: " + this.score;
	}
}
