using Item;

/// <summary>
/// Popup that shows the clicked item in its own bag slot.
/// </summary>
public class ToolUse : BaseUIContent
{
    public static ToolUse Instance;

    public BagItem bagItem;

    void Awake()
    {
        Instance = this;
    }

    public override void show(Params param)
    {
        base.show(param);
        bagItem.InitItem(param.Get("itemInfo") as ItemInfo);
    }
}
