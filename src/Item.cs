using UnityEngine;

public class Item : MonoBehaviour {
    /// <summary>
    /// Added to the player's score when this item is picked up.
    /// </summary>
    public int score;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
