/*
 * Drives the player's car with the scene helpers in Play. The tests check that the car stays still
 * outside the game section, and that it moves and steers by buttons and keys once the game runs.
 * They also cover reversing when both buttons are held, backing off a wall, and the follow camera
 * tracking, zooming and shaking. Each test calls Play.Start first, which builds the scene on a new
 * save folder.
 */
using UnityEngine;
using Xunit;

public class DriveTests
{
    [Fact]
    public void TheCarDrivesOnlyInTheGameAndSteersByButtonsAndKeys()
    {
        Play.Start();
        Engine.Frames(30);
        // Thirty frames in the menu section leave the car at the origin. It moves only after
        // RunGame switches to the game section.
        Assert.Equal(Vector3.zero, Play.Car().transform.position);
        Play.RunGame(60);
        ScrCarController car = Play.Car();
        Assert.True(car.transform.position.z > 3);
        Assert.True(car.speedFactor > 0.5f);
        // The test pairs 1 with -1 as the press and release of one steering button, held here for
        // 20 frames.
        ScrChracterManager.instance.ControlSelectedCar(1);
        Engine.Frames(20);
        ScrChracterManager.instance.ControlSelectedCar(-1);
        float y = car.transform.eulerAngles.y;
        Assert.InRange(y, 10, 90);
        Assert.True(car.transform.position.x > 0);
        // The left arrow steers the other way. Twenty frames of it must take more than 10 degrees
        // off the heading, and one frame after release the left flag is cleared.
        Engine.KeyDown(KeyCode.LeftArrow);
        Engine.Frames(20);
        Engine.KeyUp(KeyCode.LeftArrow);
        Engine.Frames(1);
        Assert.True(car.transform.eulerAngles.y < y - 10);
        Assert.False(car.left);
    }

    [Fact]
    public void BothButtonsReverseTowardTheFirstPressed()
    {
        Play.Start();
        Play.RunGame(60);
        // Button 2 is pressed one frame before button 1. Holding both for 60 frames must put the
        // car in reverse with negative speed and rotateSign -1.
        ScrChracterManager.instance.ControlSelectedCar(2);
        Engine.Frames(1);
        ScrChracterManager.instance.ControlSelectedCar(1);
        Engine.Frames(60);
        ScrCarController car = Play.Car();
        Assert.Equal(-1, car.forwardSign);
        Assert.True(car.speed < 0);
        Assert.Equal(-1, car.rotateSign);
    }

    [Fact]
    public void AHeadOnWallStopsTheCarThenItBacksUp()
    {
        Play.Start();
        Play.RunGame(1);
        // HitWall leaves the car just as blockedByWall turns true, and at that moment forwardSign
        // is 0.
        ScrCarController car = Play.HitWall();
        Assert.True(car.blockedByWall);
        Assert.Equal(0, car.forwardSign);
        float x = car.transform.position.x;
        // After 70 frames the car is backing up to lower x. After 60 more it drives forward again
        // with the block cleared.
        Engine.Frames(70);
        Assert.Equal(-1, car.forwardSign);
        Assert.True(car.transform.position.x < x);
        Engine.Frames(60);
        Assert.Equal(1, car.forwardSign);
        Assert.False(car.blockedByWall);
    }

    [Fact]
    public void BothButtonsAtAWallBackUpAndSteeringComesBack()
    {
        Play.Start();
        Play.RunGame(1);
        ScrCarController car = Play.HitWall();
        // Both buttons are pressed at the wall. Releasing button 2 after the block lifts leaves
        // button 1, which must steer with rotateSign 1.
        ScrChracterManager.instance.ControlSelectedCar(1);
        ScrChracterManager.instance.ControlSelectedCar(2);
        Engine.Frames(130);
        Assert.False(car.blockedByWall);
        ScrChracterManager.instance.ControlSelectedCar(-2);
        Engine.Frames(1);
        Assert.Equal(1, car.rotateSign);
    }

    [Fact]
    public void TheCameraFollowsWidensNarrowsAndShakes()
    {
        Play.Start();
        Play.RunGame(120);
        ScrCameraController cam = ScrCameraController.instance;
        Vector3 car = Play.Car().transform.position;
        Assert.InRange(cam.transform.position.z, car.z + cam.dist - 1, car.z + cam.dist + 1);
        Assert.True(cam.cam.fieldOfView > cam.minFov + 5);
        // Setting isBusted must narrow the view to more than 5 below minFov within 120 frames.
        ScrGameManager.instance.isBusted = true;
        Engine.Frames(120);
        Assert.True(cam.cam.fieldOfView < cam.minFov - 5);
        Quaternion before = cam.transform.rotation;
        cam.CameraShok_Oncrash();
        Engine.Frames(10);
        Assert.NotEqual(before, cam.transform.rotation);
        Engine.Frames(70);
        Assert.InRange(cam.cam.transform.eulerAngles.x, 37f, 43f);
        cam.CameraOnCrash(true);
        Assert.True(cam.animator.GetBool("crash"));
    }
}
