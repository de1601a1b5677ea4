using UnityEngine;

/// <summary>
/// Drags a sprite in the room (through its collider). While it is dragged and flying back it draws
/// above the room's other sprites.
/// </summary>
public class SpriteDrag : UGUIDrag
{
    public int dragSortingOrder = 10;

    private int m_sortingOrder;
    private SpriteRenderer m_sprite;

    void Start()
    {
        m_sprite = dragTarget.GetComponent<SpriteRenderer>();
        OnBeginDragAction += (d, e) =>
        {
            if (m_sprite)
            {
                m_sortingOrder = m_sprite.sortingOrder;
                m_sprite.sortingOrder = dragSortingOrder;
            }
        };
        OnTweenOverAction += d =>
        {
            if (m_sprite)
                m_sprite.sortingOrder = m_sortingOrder;
        };
    }
}
