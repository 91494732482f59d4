using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows and hides the popups; POP_Path gives each popup's prefab path.
/// </summary>
public class UIManager
{
    public static UIManager Instance = new UIManager();

    public enum PopName
    {
        ToolUse
    }

    public static Dictionary<PopName, string> POP_Path = new Dictionary<PopName, string>
    {
        { PopName.ToolUse, "UI/ToolUse" }
    };

    public void PopUI(GameObject go, Params param)
    {
        go.GetComponent<BaseUIContent>().show(param);
    }

    public void HidePop(GameObject go)
    {
        go.SetActive(false);
    }
}
