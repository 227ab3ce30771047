/*
 * Builds a grid of prefab clones under this object each time it is enabled. Columns run left to
 * right and rows run top to bottom, starting at this object's position. As each cell is made,
 * every special point whose column and row match that cell fires its event and can snap a chosen
 * object onto the cell.
 */
using UnityEngine;
using UnityEngine.Events;

public class GridCreator : MonoBehaviour
{
    [SerializeField]
    GameObject objectoSpawn;
    [SerializeField, Tooltip("Points to invoke Unity Events on creation for "),]
    GridPoint[] specialPoints;
    [SerializeField]
    int rows, columns;
    [SerializeField]
    float rowSpacing, columnSpacing;

    public GridCreator()
    {
        rows = 5;
        columns = 5;
        rowSpacing = 2f;
        columnSpacing = 2f;
    }

    public void CreateGrid()
    {
        // Held as a Vector2, so every clone is placed at z 0.
        Vector2 initialPosition = transform.position;
        for (int ii = 0; ii < columns; ii++)
        {

            for (int jj = 0; jj < rows; jj++)
            {
                Transform gridItem = Instantiate(objectoSpawn, initialPosition, objectoSpawn.transform.rotation).transform;
                gridItem.SetParent(transform);

                // Each row steps down by rowSpacing; for example, with spacing 2 from y 0 the rows
                // sit at 0, -2 and -4.
                initialPosition += Vector2.down * rowSpacing;
                // All special points are checked for every cell, so several entries with the same
                // column and row all fire.
                foreach (GridPoint point in specialPoints)
                {
                    if (point.ColNum == ii && point.RowNum == jj)
                    {
                        point.OnPointCreate.Invoke();
                        if (point.ObjectToSnapToThisPosition)
                        {
                            point.ObjectToSnapToThisPosition.transform.position = gridItem.position;
                        }
                    }
                }
            }

            initialPosition += Vector2.right * columnSpacing;
            // Sends y back to the top row before the next column, while x keeps growing by
            // columnSpacing; for example, columns with spacing 2 sit at x 0, 2 and 4.
            initialPosition = new Vector2(initialPosition.x, transform.position.y);
        }
    }

    void OnEnable()
    {
        // Each enable adds a whole new set of cells next to any cells left from earlier enables.
        CreateGrid();
    }
}
