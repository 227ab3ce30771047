/*
 * Tests how goals are linked on a touch-driven grid. Each test builds GridPathCreator goals and
 * then either drags a touch collider across grid points or feeds points straight to AddToPoints.
 * It then reads back the drawn LineRenderer positions and the unlock state. Goal builds one goal,
 * Line reads its path, and Drag holds a press over several frames before releasing it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TheKnotTests : SceneTest
{
    /// <summary>A goal: its collider on the Goal layer, unlockable, line and child edge collider on the Line layer.</summary>
    static GridPathCreator Goal(string name, string tag, float x, float y)
    {
        GameObject goal = Make(name, x, y);
        goal.tag = tag;
        goal.layer = 9;
        goal.AddComponent<CircleCollider2D>();
        // The line child is created at the goal's own position under the goal's transform, so its
        // EdgeCollider2D stays with the goal.
        GameObject line = Make(name + "Line", x, y, goal.transform);
        line.layer = 10;
        line.SetActive(true);
        goal.AddComponent<UnlockableObject>();
        // The LineRenderer sits on the goal while the EdgeCollider2D sits on the child, so a drawn
        // line is found on layer 10, apart from the goal's circle on layer 9.
        return Add<GridPathCreator>(goal, "lineRenderer", goal.AddComponent<LineRenderer>(), "edgeCollider", line.AddComponent<EdgeCollider2D>());
    }

    static Vector2[] Line(GridPathCreator goal)
    {
        LineRenderer line = goal.GetComponent<LineRenderer>();
        // Dropping z lets the path be compared directly with Vector2 arrays; a renderer with no
        // positions gives an empty array.
        return Enumerable.Range(0, line.positionCount).Select(i => (Vector2)line.GetPosition(i)).ToArray();
    }

    static void Drag(params Vector2[] points)
    {
        foreach (Vector2 point in points)
        {
            // Each point is held for one frame so the touch reaches the points one after another;
            // only the release after the loop ends the drag.
            Touch(point, true);
            Run(1);
        }
        Input.SetMouseButton(0, false);
        Run(1);
    }

    [Fact]
    public void DragsJoinGoalsOfOneTagCrossingClearsAndAnotherTagEndsTheDrag()
    {
        // A 3 x 3 grid two units apart, down and right from the origin; the touch meets only grid points.
        LayerMask.SetLayerName(8, "GridPoint");
        // Layer 8 is skipped so that the touch on layer 11 keeps exactly one colliding pair.
        for (int layer = 0; layer < 32; layer++) if (layer != 8) Physics2D.IgnoreLayerCollision(11, layer);
        AddInput();
        GameObject gridPoint = PlayerLoop.CreatePrefab("GridPoint");
        gridPoint.layer = 8;
        gridPoint.AddComponent<CircleCollider2D>().Set("radius", 0.25f);
        Add<GridCreator>(Make("Grid"), "objectoSpawn", gridPoint, "rows", 3, "columns", 3).gameObject.SetActive(true);
        // The goals sit at the middle of each grid edge, Red across the middle row and Blue down
        // the middle column, so any Red and Blue paths must meet at (2, -2).
        GridPathCreator[] goals = { Goal("Red1", "Red", 0, -2), Goal("Red2", "Red", 4, -2), Goal("Blue1", "Blue", 2, 0), Goal("Blue2", "Blue", 2, -4) };
        GameObject touch = Make("Touch");
        touch.layer = 11;
        touch.AddComponent<CircleCollider2D>().Set("radius", 0.25f).Set("isTrigger", true);
        // These masks match the layers Goal gives to goals (9) and to their lines (10).
        Add<GridPathManager>(touch, "goalPointLayer", (LayerMask)(1 << 9), "lineLayer", (LayerMask)(1 << 10));
        foreach (GridPathCreator goal in goals) goal.gameObject.SetActive(true);
        touch.SetActive(true);

        // Red1 to Red2 through the centre records three points, unlocks both Red goals and saves
        // Red2's state under its name plus "State".
        Drag(new Vector2(0, -2), new Vector2(2, -2), new Vector2(4, -2));
        Assert.Equal(new[] { new Vector2(0, -2), new Vector2(2, -2), new Vector2(4, -2) }, Line(goals[0]));
        Assert.True(goals.Take(2).All(goal => goal.GetComponent<UnlockableObject>().IsUnlocked));
        Assert.Equal("Unlocked", PlayerPrefs.GetString("Red2State"));

        // Blue crosses the Red line, then reaches a Red goal, which ends its drag.
        Drag(new Vector2(2, 0), new Vector2(2, -2), new Vector2(4, -2), new Vector2(4, -4));
        // Crossing the Red line cuts Red1's path back to its start point and relocks both Red
        // goals. Blue's path stops at (2, -2) because reaching Red2 at (4, -2) ends the drag, so
        // (4, -4) is never added.
        Assert.Equal(new[] { new Vector2(0, -2) }, Line(goals[0]));
        Assert.True(goals.All(goal => !goal.GetComponent<UnlockableObject>().IsUnlocked));
        Assert.Equal(new[] { new Vector2(2, 0), new Vector2(2, -2) }, Line(goals[2]));
    }

    [Fact]
    public void PathRefusesDiagonalAndFarPointsAndCutsBackOnARevisit()
    {
        GridPathCreator goal = Goal("Red", "Red", 0, 0);
        goal.gameObject.SetActive(true);
        Transform right = Make("Right", 2, 0).transform;

        goal.AddToPoints(goal.transform);
        // A diagonal neighbour at (2, -2) and a point three steps away at (6, 0) are both refused,
        // so only start, Right and Next count toward the length of 3.
        goal.AddToPoints(Make("Diagonal", 2, -2).transform);
        goal.AddToPoints(Make("Far", 6, 0).transform);
        goal.AddToPoints(right);
        goal.AddToPoints(Make("Next", 4, 0).transform);
        Assert.Equal(3, Line(goal).Length);
        // Adding Right again cuts the path back to Right and drops Next.
        goal.AddToPoints(right);

        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(2, 0) }, Line(goal));
    }
}
