/*
 * Checks the example level's scripts through the stub engine: walking and facing, jumps, stomping
 * and side hits on the bug, item pickup, bug patrol and camera follow. Each test starts from a
 * fresh LoadScene(0) plus one frame, so every script's Start has run, and reads objects through
 * Program's static fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests {
    /// <summary>
    /// Re-read on each use, so they follow the player a restart creates.
    /// </summary>
    GameObject player => Program.player;
    PlayerMove move => player.GetComponent<PlayerMove>();
    PlayerBody body => player.GetComponent<PlayerBody>();

    public GameTests() {
        SceneManager.builders[0] = Program.Level;
        SceneManager.LoadScene(0);
        Run(1);
    }

    static void Run(int frames, params KeyCode[] keys) {
        for (int i = 0; i < frames; i++) Engine.Frame(keys);
    }

    [Fact]
    public void Walking() {
        Run(10, KeyCode.D);
        Assert.True(player.transform.position.x > 0.1f && move.anim.GetBool("walk"));
        Run(1, KeyCode.A);
        Assert.Equal(-1, player.transform.localScale.x);
        Run(1);
        Assert.False(move.anim.GetBool("walk"));
        Assert.Equal(0, move.body.velocity.x);
    }

    [Fact]
    public void JumpAndDoubleJumpUntilLanding() {
        move.maxSpeed = 4.5f;
        Run(1, KeyCode.W);
        // jumpSpeed is 5, so the jump is expected to be capped at maxSpeed 4.5.
        Assert.Equal(4.5f, move.velocity.y, 3);
        Run(5);
        Run(1, KeyCode.W);
        Assert.Equal(4.5f, move.velocity.y, 3);
        Run(1);
        Run(1, KeyCode.W);
        Assert.True(move.velocity.y < 4.5f);
        Run(120);
        Assert.False(move.jumped || move.doubleJumped);
    }

    [Fact]
    public void Stomp() {
        player.transform.position = Program.bug.transform.position + new Vector3(0, 1.05f);
        Run(10);
        Assert.DoesNotContain(Program.bug, Engine.scene);
        Assert.Equal("Score: 10", body.text.text);
    }

    [Fact]
    public void SideHitRestarts() {
        var (old, loads) = (player, Program.loads);
        // Edges start 0.3 apart (1.3 − 1); the bug's leftward step of 5/60 per frame closes that
        // within 4 of the 10 frames.
        Program.bug.transform.position = new Vector3(1.3f, 0.6f);
        Run(10);
        Assert.DoesNotContain(old, Engine.scene);
        Assert.Equal(loads + 1, Program.loads);
    }

    [Fact]
    public void Items() {
        // At x = −1 its edge meets the player's at −0.5: zero overlap, which still counts as
        // contact; lacking an Item component it should vanish without scoring.
        var rock = Program.Box("Item", -1, 0.5f, 1, 1);
        Run(1);
        Assert.DoesNotContain(rock, Engine.scene);
        Assert.Equal(0, body.score);
        Run(40, KeyCode.D);
        Assert.Equal("Score: 5", body.text.text);
        Assert.DoesNotContain(Engine.scene, o => o.tag == "Item");
    }

    [Fact]
    public void BugPatrol() {
        var bug = Program.bug;
        float x = bug.transform.position.x;
        Run(1);
        Assert.Equal(x - 5 / 60f, bug.transform.position.x, 3);
        Run(70);
        Assert.Equal(-1, bug.transform.localScale.x);
        Run(3);
        // Its left edge at −10.1 overlaps the wall's inner face at −10 by 0.1, so the bug should
        // turn right.
        bug.transform.position = new Vector3(-9.6f, 0.6f);
        Run(1);
        Assert.Equal(1, bug.GetComponent<Fly>().direction.x);
    }

    [Fact]
    public void CameraFollows() {
        var camera = Program.cam.transform;
        player.transform.position = new Vector3(5, 4);
        Run(1);
        Assert.True(camera.position.x > 0.5f && camera.position.y > 0.5f);
        Assert.Equal(-10, camera.position.z);
        Program.cam.GetComponent<CameraFollow>().playerToFollow = null;
        var still = camera.position;
        Run(1);
        Assert.Equal(still, camera.position);
    }
}
