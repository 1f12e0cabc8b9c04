/*
 * Each test rebuilds level1, plays a sequence of commands and asserts on positions, velocities,
 * sprite names or the active scene, pinning the numbers the level scripts produce. The helpers
 * look objects up by name in the running engine, so each one reads the state as of the last
 * command.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One test a job, through the start's levels and commands; the engine's state is static, so one class.
public class jobs
{
    static GameObject player => GameObject.Find("player");
    static Vector2 velocity => speed("player");
    static Vector2 speed(string name) => GameObject.Find(name).GetComponent<Rigidbody2D>().velocity;
    static string sprite => player.GetComponent<SpriteRenderer>().sprite.name;
    static Vector3 at(string name) => GameObject.Find(name).transform.position;

    /// <summary>
    /// Each call restarts level1, so the steps in a later play count from a fresh level, not from
    /// where the previous call stopped.
    /// </summary>
    static void play(params string[] commands)
    {
        Program.Start();
        foreach (var command in commands)
        {
            Program.Command(command);
        }
    }

    [Fact]
    public void runs_left_and_right_slower_in_the_air()
    {
        play("10 left");
        Assert.Equal(-5, velocity.x);
        play("1 jump", "1 right");
        Assert.Equal(3.25, velocity.x, 3);
    }

    [Fact]
    public void jumps_from_the_ground()
    {
        play("1 jump", "20");
        // 0.42 s is the 21 steps of 0.02 s that the two commands run, so the expected value is the
        // jump speed of 10 less 21 steps of gravity.
        Assert.Equal(10 - 9.81 * 0.42, velocity.y, 2);
        Assert.True(at("player").y > 3);
    }

    [Fact]
    public void dashes_out_of_the_cannon()
    {
        // Each tuple pairs the input held during the dash with the velocity expected 14 steps
        // later; one more step is then expected to stop the player.
        foreach (var (input, x, y) in new[] { ("", 0, 35), ("right", 40, 0), ("jump", 40, 35) })
        {
            play("1 jump", "1 dash " + input, "14");
            Assert.Equal(new Vector2(x, y), velocity);
            Assert.Equal("outofcannon", sprite);
            Program.Command("1");
            Assert.Equal(new Vector2(0, 0), velocity);
        }
    }

    [Fact]
    public void slides_down_a_wall_and_jumps_off_it()
    {
        play("266 right", "1 jump", "1 dash", "15", "40 right");
        // The wall's left face is at x 30, so 29.5 is the centre of the 1-wide player pressed
        // against it.
        Assert.Equal(29.5, at("player").x, 3);
        // One step of gravity, 9.81 times 0.02, on top of a speed of -5.
        Assert.Equal(-5 - 9.81 * 0.02, velocity.y, 3);
        Program.Command("1 jump right");
        Assert.Equal(new Vector2(-10, 10 / 1.5f - 9.81f * 0.02f), velocity);
    }

    [Fact]
    public void calls_the_cannon_back()
    {
        play("1 jump", "1 dash", "15", "120", "1 reset");
        // Going from 11.5 to 6.5 over 50 steps is 5 units in 1 s.
        Assert.Equal(11.5, at("resetcannon(Clone)").y, 3);
        Program.Command("50");
        Assert.Equal(6.5, at("resetcannon(Clone)").y, 3);
        Program.Command("60");
        Assert.Null(GameObject.Find("resetcannon(Clone)"));
        Assert.Equal("incannon", sprite);
        Program.Command("1 jump");
        Program.Command("1 dash");
        Assert.Equal(35, velocity.y);
    }

    [Fact]
    public void camera_follows_the_player()
    {
        play("1 jump", "10 right");
        // The camera is expected at the player's position, 10 back along z.
        Assert.Equal(at("player") + new Vector3(0, 0, -10), at("camera"));
    }

    [Fact]
    public void conveyor_pushes_while_the_player_stands_on_it()
    {
        play("40 right");
        // 7 is bm.speed 5 plus the conveyor's leftorright 2 set in Program; after 30 more steps
        // right the speed is expected back at 5.
        Assert.Equal(7, velocity.x);
        Program.Command("30 right");
        Assert.Equal(5, velocity.x);
    }

    [Fact]
    public void jump_mod_platform_jumps_higher_until_left()
    {
        play("120 right", "1 jump");
        // 15 is the newjumpforce set in Program less one step of gravity, while the stored
        // jumpHeight stays at 10.
        Assert.Equal(15 - 9.81 * 0.02, velocity.y, 3);
        Assert.Equal(10, player.GetComponent<bettermovement>().jumpHeight);
    }

    [Fact]
    public void falling_platform_sinks_and_falls_through_the_ground()
    {
        play("150 right", "1 jump", "40 right", "55");
        Assert.True(at("fallingplat").y < 2);
        Program.Command("30");
        Assert.True(at("fallingplat").y < -1);
        // y 0.5 is the 1-high player standing on the ground's top at 0.
        Assert.Equal(0.5, at("player").y, 3);
    }

    [Fact]
    public void kill_zone_reloads_the_level()
    {
        play("45 left");
        Assert.Equal("level1", SceneManager.GetActiveScene().name);
        Assert.Equal(-0.5, at("player").x, 3);
    }

    [Fact]
    public void exit_loads_the_next_level()
    {
        play("600 right");
        Assert.Equal("level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void moving_platforms_turn_back_and_start_on_landing()
    {
        play("50");
        // Since play restarts the level, the second check is 150 steps from a fresh level1, not
        // 200.
        Assert.Equal(Vector2.up, speed("passiveplatform"));
        play("150");
        Assert.Equal(Vector2.down, speed("passiveplatform"));
        Assert.Equal(new Vector2(0, 0), speed("liftplatform"));
        play("150", "490 right", "1 jump", "40 right", "60");
        // 2 is the lift's speed set in Program.
        Assert.Equal(new Vector2(0, 2), speed("liftplatform"));
    }

    [Fact]
    public void trigger_starts_its_platform()
    {
        play("400 right");
        Assert.Equal(new Vector2(0, 0), speed("startedplatform"));
        Program.Command("20 right");
        Assert.Equal(Vector2.right, speed("startedplatform"));
        Program.Command("20 left");
        Program.Command("100");
        Program.Command("20 right");
        Assert.Equal(Vector2.left, speed("startedplatform"));
    }

    [Fact]
    public void moves_that_the_code_refuses_do_nothing()
    {
        // Each play checks one refused move: a dash before jumping, a second dash, a reset before
        // any dash, and a wall jump.
        play("1 dash");
        Assert.Equal("incannon", sprite);
        play("1 jump", "1 dash", "15", "1 dash");
        Assert.True(velocity.y < 0);
        play("1 reset");
        Assert.Null(GameObject.Find("resetcannon(Clone)"));
        play("270 right", "1 jump", "30 right", "1 jump right");
        Assert.Equal(0, velocity.x);
    }
}
