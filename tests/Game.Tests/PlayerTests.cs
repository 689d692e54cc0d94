/*
 * Checks the first-person player in the default "Outdoors" scene, where the player starts on flat
 * ground at height 400. The tests cover walking, swimming, climbing, jumping, mouse look, zoom,
 * animation flags, attack cooldown, death, respawn and healing. Each test moves the player through
 * typed commands such as "hold W 60" or "mouse 30 -20", or sets positions and calls components
 * directly. It then reads transforms, animator flags and UI values back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Play
{
    /// <summary>
    /// Movement and look live on separate objects: movement on "Player", pitch and zoom on the
    /// "Camera" child.
    /// </summary>
    static FirstPersonMovement Movement => Get<FirstPersonMovement>("Player");
    static Transform Camera => Find("Camera").transform;

    [Fact]
    public void WalkMovesForwardEased()
    {
        Run("hold W 1");
        // After one held step the player has moved, but by no more than 5/60. The expected value
        // reflects eased acceleration toward the speed reached over 60 steps.
        Assert.InRange(Player.transform.position.z, 0.001f, 5 / 60f);
        Run("hold W 60");
        Assert.InRange(Player.transform.position.z, 4, 6);
        // Walking must not change the height from the ground level of 400.
        Assert.Equal(400, Player.transform.position.y, 2);
    }

    [Fact]
    public void InWaterShiftRisesAndLeavingClearsUnderwater()
    {
        var decider = Get<Decider>("Planet");
        decider.planetType = Decider.PlanetTypes.Lush;
        decider.Decide();
        // Puts the player 5 units under the lush planet's water so that the next step marks them
        // underwater.
        Player.transform.position = new Vector3(125, decider.WaterLevel - 5, 125);
        Engine.Step();
        Assert.True(Movement.IsUnderwater);
        float y = Player.transform.position.y;
        // Holding Shift in water rises instead of sinking.
        Run("hold LeftShift 30");
        Assert.True(Player.transform.position.y > y);
        Player.transform.position = new Vector3(0, 400, 0);
        Engine.Step();
        Assert.False(Movement.IsUnderwater);
    }

    [Fact]
    public void OnTheLadderShiftClimbsAndWalkingOffClearsIt()
    {
        Player.transform.position = new Vector3(-9, 400, 4.8f);
        Run("hold LeftShift 30");
        // Shift on open ground does nothing to the height.
        Assert.Equal(400, Player.transform.position.y, 2);
        Run("hold W 20");
        // Walking onto the ladder sets the same IsUnderwater flag the water uses, and Shift then
        // climbs.
        Assert.True(Movement.IsUnderwater);
        Run("hold LeftShift 30");
        Assert.True(Player.transform.position.y > 400.5f);
        // Backing off the ladder clears the flag again.
        Run("hold S 40");
        Assert.False(Movement.IsUnderwater);
    }

    [Fact]
    public void JumpPushesUpOnlyWhileGrounded()
    {
        Run("hold Space", "wait 0.1");
        Assert.True(Player.transform.position.y > 400.2f);
        // Lifted to 410 and stopped in the air, the player is no longer grounded, so Space must
        // not add upward velocity.
        Player.transform.position = new Vector3(0, 410, 0);
        Get<Rigidbody>("Player").velocity = Vector3.zero;
        Run("wait 0.1", "hold Space");
        Assert.True(Get<Rigidbody>("Player").velocity.y < 0);
    }

    [Fact]
    public void MouseTurnsBodyAndCameraAndSensitivityZeroHoldsTheView()
    {
        Run("mouse 30 -20");
        Assert.Equal(30, Player.transform.eulerAngles.y, 2);
        // A mouse move of -20 in y pitches the camera down to a local x angle of +20.
        Assert.Equal(20, Camera.localEulerAngles.x, 2);
        Get<FirstPersonLook>("Camera").sensitivity = 0;
        Run("mouse 30 -20 5");
        // With sensitivity 0, a further mouse move leaves both yaw and pitch where they were.
        Assert.Equal(30, Player.transform.eulerAngles.y, 2);
        Assert.Equal(20, Camera.localEulerAngles.x, 2);
    }

    [Fact]
    public void PitchIsClampedAndTurnsOnFromLookingUp()
    {
        Run("mouse 0 -200");
        // -200 of pitch is clamped at 90, straight down.
        Assert.Equal(90, Camera.localEulerAngles.x, 2);
        Run("mouse 0 300");
        // +300 from 90 is clamped at -90, which reads back as 270 in Euler angles.
        Assert.Equal(270, Camera.localEulerAngles.x, 2);
        Run("mouse 0 -10");
        // -10 from -90 gives -80, read as 280. This shows the pitch moves again once it is off the
        // limit.
        Assert.Equal(280, Camera.localEulerAngles.x, 2);
    }

    [Fact]
    public void ScrollZoomsTowardMaxZoomWithinItsBounds()
    {
        var camera = Get<Camera>("Camera");
        Run("scroll 5");
        // Five scroll steps move the field of view a quarter of the way from 60 toward the 15
        // limit: 60 - 45 × 0.25 = 48.75.
        Assert.Equal(60 - 45 * 0.25f, camera.fieldOfView, 3);
        Run("scroll 100");
        // Large scrolls stop at the 15 and 60 bounds.
        Assert.Equal(15, camera.fieldOfView, 3);
        Run("scroll -100");
        Assert.Equal(60, camera.fieldOfView, 3);
    }

    [Fact]
    public void AnimationFlagsFollowWalkingAndFalling()
    {
        Animator body = Get<Animator>("Player"), hand = Get<Animator>("Hand");
        Input.SetKey(KeyCode.W, true);
        // Runs 5 frames with W held, without the hold command releasing it.
        Engine.Run(5);
        Assert.True(body.GetBool("IsRunning") && hand.GetBool("IsWalking"));
        Assert.False(body.GetBool("IsFalling") || hand.GetBool("IsFalling"));
        Input.SetKey(KeyCode.W, false);
        // Placed 20 above the ground with W released, the player falls, so running and walking
        // clear and both falling flags set.
        Player.transform.position = new Vector3(0, 420, 0);
        Run("wait 0.1");
        Assert.False(body.GetBool("IsRunning") || hand.GetBool("IsWalking"));
        Assert.True(body.GetBool("IsFalling") && hand.GetBool("IsFalling"));
    }

    [Fact]
    public void AttackWaitsOutItsCooldownOnTheSlider()
    {
        var hand = Get<Animator>("Hand");
        var slider = Get<Slider>("Attack Cooldown");
        Assert.False(slider.gameObject.activeSelf);
        // The second click lands within the cooldown and is ignored, so only one Attack trigger
        // fires.
        Run("click", "wait 0.3", "click");
        Assert.Single(hand.triggers, "Attack");
        Assert.True(slider.gameObject.activeSelf);
        // About 0.3 s have passed since the first click, and the slider shows the 0.2 to 0.3 left.
        Assert.InRange(slider.value, 0.2f, 0.3f);
        Run("wait 0.4");
        Assert.False(slider.gameObject.activeSelf);
        // After the cooldown, a right click also attacks.
        Run("click right");
        Assert.Equal(2, hand.triggers.Count(t => t == "Attack"));
    }

    [Fact]
    public void DeathFreesTheCursorAndRespawnBringsThePlayerBack()
    {
        Player.transform.position = new Vector3(5, 400, 5);
        Health.TakeDamage(20);
        Run("wait 0.1");
        // Health starts at 50, so 20 damage leaves 30 on the bar.
        Assert.Equal(30, Get<Slider>("Health Bar").value);
        Health.TakeDamage(130);
        Assert.True(Find("Death Menu").activeSelf);
        // Death disables movement, look, jump and the inventory, and frees the cursor for the
        // death menu.
        Assert.False(Movement.enabled || Get<FirstPersonLook>("Camera").enabled || Get<Jump>("Player").enabled || Inventory.enabled);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("button Respawn");
        Assert.Equal(50, Health.currentHeath);
        Assert.False(Find("Death Menu").activeSelf);
        Assert.True(Movement.enabled && Get<FirstPersonLook>("Camera").enabled && Get<Jump>("Player").enabled && Inventory.enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Respawn returns the player to the spawn point, not to the (5, 400, 5) set above.
        Assert.Equal(new Vector3(0, 400, 1), Player.transform.position);
    }

    [Fact]
    public void HealIsClampedAndEveryHitAtOrBelowZeroDiesAgain()
    {
        Health.Heal(30);
        // Healing 30 from the full 50 is capped at 50.
        Assert.Equal(50, Health.currentHeath);
        Health.Heal(-80);
        // A negative heal of -80 stops at 0 and does not trigger Die.
        Assert.Equal(0, Health.currentHeath);
        Health.Heal(10);
        Health.TakeDamage(10);
        Health.TakeDamage(5);
        Assert.Equal(-5, Health.currentHeath);
        // Heal 10, then take 10 down to 0, and 5 more down to -5. Each hit that ends at or below
        // zero fires Die, so there are two triggers.
        Assert.Equal(2, Get<Animator>("Player").triggers.Count(t => t == "Die"));
    }
}
