using UnityEngine;

public class GameUtil
{
    /// <summary>
    /// Sets the active state only when the object exists and its state differs.
    /// </summary>
    public static void UpdateActive2Object(GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }
}
