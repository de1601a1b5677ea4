using UnityEngine;

/// <summary>
/// Keeps a world object at a fixed offset from a point of the screen (anchor, in viewport units:
/// (0,0) bottom left, (1,1) top right), so it stays by that screen edge whatever the screen shape.
/// With no offset set, the offset is taken from where the object starts.
/// </summary>
public class Native2dAnchorOffset : MonoBehaviour
{
    public Vector2 anchor = new Vector2(0.5f, 0.5f);
    public Vector3 offset;

    void Start()
    {
        if (offset == Vector3.zero && Camera.main)
            offset = transform.position - AnchorPoint();
    }

    void Update()
    {
        if (!Camera.main)
            return;
        Vector3 pos = AnchorPoint() + offset;
        pos.z = transform.position.z;
        transform.position = pos;
    }

    Vector3 AnchorPoint()
    {
        Vector3 p = Camera.main.ScreenToWorldPoint(new Vector3(anchor.x * Screen.width, anchor.y * Screen.height, 0));
        p.z = 0;
        return p;
    }
}
