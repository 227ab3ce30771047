// Plays the host's part, which Unity's player does, for one level, "TheKnot", on the engine
// stand-in: loads the scene, builds the level as its scene would hold it, then plays three drags
// through the stand-in's input device, a frame at a time, printing the goals after each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const int GridPointLayer = 8, GoalLayer = 9, LineLayer = 10, TouchLayer = 11;
    const float Frame = 0.25f;
    static GridPathCreator[] goals;

    public static void Main()
    {
        // The project's settings: the level's layers, and a collision matrix in which the touch
        // meets only grid points.
        LayerMask.SetLayerName(GridPointLayer, "GridPoint");
        LayerMask.SetLayerName(GoalLayer, "Goal");
        LayerMask.SetLayerName(LineLayer, "Line");
        LayerMask.SetLayerName(TouchLayer, "Touch");
        for (int layer = 0; layer < 32; layer++)
        {
            if (layer != GridPointLayer) Physics2D.IgnoreLayerCollision(TouchLayer, layer);
        }

        new GameObject("SceneLoader").AddComponent<SceneLoader>().LoadScene("TheKnot");

        // The scene's objects, wired while inactive.
        GameObject camera = Inactive("Main Camera", 0f, 0f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        GameObject input = Inactive("InputManager", 0f, 0f);
        input.AddComponent<InputManager>();

        GameObject gridPointPrefab = PlayerLoop.CreatePrefab("GridPoint");
        gridPointPrefab.layer = GridPointLayer;
        gridPointPrefab.AddComponent<CircleCollider2D>().Set("radius", 0.25f);

        goals = new[] { Goal("RedA", "Red"), Goal("RedB", "Red"), Goal("BlueA", "Blue"), Goal("BlueB", "Blue") };
        GameObject grid = Inactive("Grid", -4f, 4f);
        grid.AddComponent<GridCreator>()
            .Set("objectoSpawn", gridPointPrefab)
            .Set("specialPoints", new[] { Snap(0, 0, goals[0]), Snap(0, 3, goals[1]), Snap(1, 3, goals[2]), Snap(4, 3, goals[3]) });

        GameObject touch = Inactive("GridPathManager", 0f, 0f);
        touch.layer = TouchLayer;
        touch.AddComponent<CircleCollider2D>().Set("radius", 0.25f).Set("isTrigger", true);
        touch.AddComponent<Rigidbody2D>();
        touch.AddComponent<GridPathManager>()
            .Set("gridPointLayer", LayerMask.GetMask("GridPoint"))
            .Set("goalPointLayer", LayerMask.GetMask("Goal"))
            .Set("lineLayer", LayerMask.GetMask("Line"));

        // As the scene loads: the grid is made, snapping the goals onto it, before the goals wake.
        camera.SetActive(true);
        input.SetActive(true);
        grid.SetActive(true);
        foreach (GridPathCreator goal in goals) goal.gameObject.SetActive(true);
        touch.SetActive(true);
        PlayerLoop.Step(Frame);

        // The mistaken drag comes first: once the Red pair is joined its line ends on both Red
        // goals, and a drag reaching one crosses that line, which clears the Red pair.
        Drag("A Blue drag that ends on a Red goal: it ends without joining", (1, 3), (0, 3));
        Drag("A Red drag over the grid to the other Red goal", (0, 0), (0, 1), (0, 2), (0, 3));
        Drag("A Blue drag over the grid to the other Blue goal", (1, 3), (2, 3), (3, 3), (4, 3));

        Console.WriteLine($"Active scene: {SceneManager.GetActiveScene().name}; saved last scene: {PlayerPrefs.GetString("TheKnot")}");
    }

    static GameObject Inactive(string name, float x, float y)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        gameObject.transform.position = new Vector2(x, y);
        return gameObject;
    }

    /// <summary>A goal: its collider, path creator, unlockable, line and a child edge collider.</summary>
    static GridPathCreator Goal(string name, string tag)
    {
        GameObject goal = Inactive(name, 0f, 0f);
        goal.tag = tag;
        goal.layer = GoalLayer;
        goal.AddComponent<CircleCollider2D>().Set("radius", 0.5f);
        var line = new GameObject(name + "Line") { layer = LineLayer };
        line.transform.SetParent(goal.transform);
        EdgeCollider2D edge = line.AddComponent<EdgeCollider2D>();
        goal.AddComponent<UnlockableObject>();
        LineRenderer lineRenderer = goal.AddComponent<LineRenderer>();
        return goal.AddComponent<GridPathCreator>().Set("lineRenderer", lineRenderer).Set("edgeCollider", edge);
    }

    static GridPoint Snap(int column, int row, GridPathCreator goal) =>
        new GridPoint { ColNum = column, RowNum = row, ObjectToSnapToThisPosition = goal.gameObject };

    /// <summary>Presses on the first grid cell, moves over the others a frame each, and releases.</summary>
    static void Drag(string title, params (int column, int row)[] cells)
    {
        Input.SetMouseButton(0, true);
        foreach ((int column, int row) in cells)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector2(-4f + 2f * column, 4f - 2f * row));
            PlayerLoop.Step(Frame);
        }
        Input.SetMouseButton(0, false);
        PlayerLoop.Step(Frame);

        Console.WriteLine(title + ":");
        foreach (GridPathCreator goal in goals)
        {
            LineRenderer line = goal.GetComponent<LineRenderer>();
            string path = string.Join(" ", Enumerable.Range(0, line.positionCount).Select(i => (Vector2)line.GetPosition(i)));
            string state = goal.GetComponent<UnlockableObject>().IsUnlocked ? "unlocked" : "locked";
            Console.WriteLine($"  {goal.name,-6} {goal.tag,-5} {state,-9} path {path}");
        }
    }
}
