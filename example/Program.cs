/*
 * Builds a small level out of blank boxes and drives it from standard input: each line names held
 * keys and a frame count, runs those frames, then prints the state of player, bug, items and
 * camera. Level is scene 0's builder, so each LoadScene(0) clears the scene and rebuilds it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

// The host's part: builds the level in code, with blank boxes for art, and runs the frame loop.
public static class Program {
    public static GameObject player, bug, cam;
    /// <summary>
    /// Counts Level calls; a rise by one shows the level restarted.
    /// </summary>
    public static int loads;

    /// <summary>
    /// The collider is centred on (x, y) with full width and height, so the floor at x = 5, width
    /// 32, spans x −11 to 21.
    /// </summary>
    public static GameObject Box(string tag, float x, float y, float width, float height) {
        var obj = new GameObject { tag = tag };
        obj.transform.position = new Vector3(x, y);
        obj.AddComponent<Collider2D>().size = new Vector2(width, height);
        return obj;
    }

    public static void Level() {
        loads++;
        // Only the floor is on layer 8, the layer groundMask selects; its top is at y = 0.
        Box("Map", 5, -0.5f, 32, 1).layer = 8;
        Box("Map", -10.5f, 2, 1, 5);
        Box("Map", 20.5f, 2, 1, 5);
        Box("Item", 3, 0.5f, 1, 1).AddComponent<Item>().score = 5;
        bug = Box("Bug", -4, 0.6f, 1, 1);
        bug.AddComponent<Fly>();
        player = Box("Player", 0, 0.5f, 1, 1);
        var move = player.AddComponent<PlayerMove>();
        move.body = player.AddComponent<Rigidbody2D>();
        move.anim = player.AddComponent<Animator>();
        move.groundMask = 1 << 8;
        move.jumpSpeed = 5;
        move.secondJumpSpeed = 3;
        move.groundRaycastDistance = 0.6f;
        player.AddComponent<PlayerBody>().text = new GameObject().AddComponent<TextMeshProUGUI>();
        cam = new GameObject();
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraFollow>().playerToFollow = player;
    }

    static string Show(Vector3 v) => $"({v.x:F2}, {v.y:F2}, {v.z:F2})";

    public static void Main() {
        SceneManager.builders[0] = Level;
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null) {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Each letter of the first word becomes a key, case ignored, so "wd" holds W and D and
            // "." holds none; any other letter makes Enum.Parse throw.
            var keys = words[0].Where(char.IsLetter).Select(c => Enum.Parse<KeyCode>(c + "", true)).ToArray();
            for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--) Engine.Frame(keys);
            var move = player.GetComponent<PlayerMove>();
            Console.WriteLine($"player {Show(player.transform.position)} v {Show(move.body.velocity)} onGround {move.onGround}"
                + $" jumped {move.jumped} doubleJumped {move.doubleJumped} '{player.GetComponent<PlayerBody>().text.text}' bug "
                + (Engine.scene.Contains(bug) ? Show(bug.transform.position) + " heading " + Show(bug.GetComponent<Fly>().direction) : "gone")
                + $" items {Engine.scene.Count(o => o.tag == "Item")} camera {Show(cam.transform.position)} loads {loads}");
        }
    }
}
