using UnityEngine.EventSystems;

public static class InputUtil
{
    /// <summary>
    /// True while a UI object is being dragged (set by UGUIDrag), so world input can ignore it.
    /// </summary>
    public static bool isOnUI;

    /// <summary>
    /// True when the current pointer is over a UI object.
    /// </summary>
    public static bool CheckMouseOnUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }
}
