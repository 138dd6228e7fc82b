/*
 * Tests of player movement. They cover click-to-walk paths over grid cells, which way the robot
 * sprite faces, axis input that stops once the player leaves the movable ground, and
 * PositionMarkerBoundry's lower limit on y.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MovementTests : Play
{
    [Fact]
    public void AClickOnGroundWalksCellByCellAndTheRobotFacesTheWay()
    {
        // Samples 150 frames of 0.02 s, which is 3 seconds, recording each position and robot
        // sprite.
        Do("click " + Cell(3, -2));
        var steps = new List<Vector3>();
        var robot = Get<SpriteRenderer>("Screen");
        var sprites = new List<string>();
        for (int frame = 0; frame < 150; frame++)
        {
            Do("wait 0.02");
            steps.Add(Player.position);
            sprites.Add(robot.sprite.name);
        }
        // The walk to (3, -2) steps diagonally through (1, -1) and (2, -2). It ends facing right,
        // which is a flipped sprite.
        Assert.Contains(steps, p => IsAt(p, 1, -1));
        Assert.Contains(steps, p => IsAt(p, 2, -2));
        Assert.True(IsAt(Player.position, 3, -2));
        Assert.Contains("eb_Down_Right", sprites);
        Assert.Equal("eb_Right", robot.sprite.name);
        Assert.True(robot.flipX);
    }

    [Fact]
    public void AClickOffTheGroundLeavesTheMarkerAndAWalkUpLeftFacesLeft()
    {
        // The point (6.1, 2.9) is off the ground, so neither the player nor the marker moves from
        // cell (0, 0).
        Do("click 6.1 2.9", "wait 2");
        Assert.True(IsAt(Player.position, 0, 0));
        Assert.True(IsAt(GameObject.Find("positionMarker").transform.position, 0, 0));

        Do("click " + Cell(2, -1), "wait 2", "click " + Cell(0, 1), "wait 2");
        Assert.True(IsAt(Player.position, 0, 1));
        var robot = Get<SpriteRenderer>("Screen");
        Assert.Equal("eb_Up_Left", robot.sprite.name);
        Assert.False(robot.flipX);
    }

    [Fact]
    public void TheAxesMoveThePlayerUntilItLeavesTheMovableGround()
    {
        float x = Player.position.x;
        Do("move 1 0 0.5");
        // Half a second of full axis input covers 1.8 to 2.05 units, about 3.6 to 4.1 units per
        // second.
        Assert.InRange(Player.position.x - x, 1.8f, 2.05f);
        Assert.True(Get<SpriteRenderer>("Screen").flipX);

        // Past x 6.15 the player is off the movable ground, and opposite input no longer moves it.
        Do("move 1 0 1.5");
        x = Player.position.x;
        Assert.True(x > 6.15f);
        Do("move -1 0 0.5");
        Assert.Equal(x, Player.position.x);
    }

    [Fact]
    public void PositionMarkerBoundryKeepsItsObjectAtOrAboveOneSeventyFive()
    {
        var low = new GameObject("low");
        low.transform.position = new Vector3(1, 0.5f);
        low.AddComponent<PositionMarkerBoundry>();
        var high = new GameObject("high");
        high.transform.position = new Vector3(1, 2);
        high.AddComponent<PositionMarkerBoundry>();
        Do("wait 0.1");
        // The object at y 0.5 is raised to 1.75, while the one at y 2 is left where it is.
        Assert.Equal(1.75f, low.transform.position.y);
        Assert.Equal(2f, high.transform.position.y);
    }
}
