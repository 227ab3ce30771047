/*
 * Checks movement along ordered points and grid layouts. FollowPath moves a transform through
 * InvokeUnityEvent points, raising each point's event on arrival. GridCreator fills a parent with
 * prefab copies and gives special points their events and snapped objects. MoveToGridPoint steps a
 * mover by input to a linked neighbour only when that point is available.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PathAndGridTests : SceneTest
{
    [Fact]
    public void FollowPathVisitsEachPointInTurnThenEndsAfterDelay()
    {
        var log = new List<string>();
        GameObject mover = Make("Mover"), a = Make("A", 1f), b = Make("B", 1f, 1f), path = Make("Path");
        var points = new List<InvokeUnityEvent>
        {
            Add<InvokeUnityEvent>(a, "unityEvent", Event(() => log.Add("a"))),
            Add<InvokeUnityEvent>(b, "unityEvent", Event(() => log.Add("b"))),
        };
        FollowPath follow = Add<FollowPath>(path, "transformToMove", mover.transform, "points", points, "followSpeed", 4f,
            "onPathStart", Event(() => log.Add("start")), "onPathEnd", Event(() => log.Add("end")));
        foreach (GameObject go in new[] { mover, a, b, path }) go.SetActive(true);

        // Before SetFollowActive, a frame leaves the mover at the origin.
        Run(1);
        Assert.Equal(Vector3.zero, mover.transform.position);
        follow.SetFollowActive(true);
        // At followSpeed 4 and 0.25 s frames the mover covers 1 unit a frame, reaching A at (1, 0)
        // on the first and B at (1, 1) on the second.
        Run(2);
        Assert.Equal(new Vector3(1f, 1f), mover.transform.position);
        Assert.Equal(new[] { "start", "a", "b" }, log);
        Run(4);
        Assert.Equal("end", log[3]);
        // Twelve more frames add nothing, so the path does not restart after its end event.
        Run(12);
        Assert.Equal(4, log.Count);
    }

    [Fact]
    public void GridCreatorLaysOutColumnsDownwardAndSnapsSpecialPoints()
    {
        int created = 0;
        GameObject prefab = PlayerLoop.CreatePrefab("Cell"), grid = Make("Grid", 10f, 5f), pin = Make("Pin");
        var special = new[]
        {
            new GridPoint { ColNum = 2, RowNum = 1, OnPointCreate = Event(() => created++), ObjectToSnapToThisPosition = pin },
            new GridPoint { ColNum = 0, RowNum = 0, OnPointCreate = Event(() => created++) },
        };
        Add<GridCreator>(grid, "objectoSpawn", prefab, "specialPoints", special, "rows", 2, "columns", 3, "rowSpacing", 1f, "columnSpacing", 2f);
        grid.SetActive(true);

        // Children go column by column: index = column × 2 rows + row, with rows stepping down 1
        // from y = 5 and columns right 2 from x = 10. Child 1 is column 0, row 1 at (10, 4); child
        // 5 is column 2, row 1 at (14, 4), where the pin snaps.
        Assert.Equal(6, grid.transform.childCount);
        Assert.Equal(new Vector3(10f, 4f), grid.transform.GetChild(1).position);
        Assert.Equal(new Vector3(14f, 4f), grid.transform.GetChild(5).position);
        Assert.Equal(new Vector3(14f, 4f), pin.transform.position);
        Assert.Equal(2, created);
    }

    [Fact]
    public void LinkedGridMovesOnlyToAvailableLinkedPoints()
    {
        var log = new List<string>();
        AddInput();
        GameObject mover = Make("Mover"), a = Make("A"), b = Make("B", 1f), c = Make("C", 0f, 1f);
        LinkedGridPoint Point(GameObject go, bool available) => Add<LinkedGridPoint>(go, "isAvailable", available,
            "OnPointReachedUnityEvent", Event(() => log.Add(go.name + "+")), "OnPointLeftUnityEvent", Event(() => log.Add(go.name + "-")));
        LinkedGridPoint pa = Point(a, true), pb = Point(b, true), pc = Point(c, false);
        pa.rightPoint = pb;
        pa.topPoint = pc;
        Add<MoveToGridPoint>(mover, "CurrentGridPoint", pa);
        foreach (GameObject go in new[] { mover, a, b, c }) go.SetActive(true);

        // On the first frame the current point A fires its reached event and the other two fire
        // left events.
        Run(1);
        Assert.Equal(new[] { "A+", "B-", "C-" }, log);
        // Up leads to C, which is unavailable, so nothing is logged.
        Input.SetAxis("Vertical", 1f);
        Run(1);
        Input.SetAxis("Vertical", 0f);
        Run(1);
        Assert.Equal(3, log.Count);
        // Right leads to available B: A is left, B is reached and the mover ends at (1, 0).
        Input.SetAxis("Horizontal", 1f);
        Run(2);
        Assert.Equal(new[] { "A+", "B-", "C-", "A-", "B+" }, log);
        Assert.Equal(new Vector3(1f, 0f), mover.transform.position);
    }
}
