/*
 * Draws one straight line between the points where the primary mouse button was pressed and
 * released.
 */
using UnityEngine;

public class KnitfLineController : MonoBehaviour
{
    private Vector3 pos1;
    private Vector3 pos2;
    LineRenderer myLineRenderer;

    // Start is called before the first frame update
    void Start()
    {
        myLineRenderer = this.GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A depth of 1 turns the screen point into a world point 1 unit in front of
            // Camera.main.
            pos1 = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1));
        }

        if (Input.GetMouseButtonUp(0))
        {
            pos2 = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1));
            // The LineRenderer needs at least two positions, and it keeps the last line until the
            // next release.
            myLineRenderer.SetPosition(0, pos1);
            myLineRenderer.SetPosition(1, pos2);
        }
    }
}
