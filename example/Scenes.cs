// Unity's part: builds the scenes and the prefabs that the editor would, and runs the frames.
using System.Collections.Generic;
using Item;
using UnityEngine;

/// <summary>
/// Builds in code the object trees a scene or prefab asset would hold, named as the components
/// below look them up, so their code can run without the editor.
/// </summary>
public static class Scenes
{
    public static GameObject Child(Transform parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent;
        return child;
    }

    public static T Add<T>(Transform parent, string name) where T : Component, new()
    {
        // Every call makes a new child object, so two components added through it never share an
        // object.
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// Prefabs are assets: they stand under an inactive holder, so they get no Awake or Update.
    /// </summary>
    public static Transform PrefabHolder()
    {
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        return holder.transform;
    }

    public static void RunFrames(int ms)
    {
        // Runs a 16 ms frame per started 16 ms: 100 gives frames at 0, 16, 32, 48, 64, 80 and 96,
        // so seven; 17 gives two; zero or less gives none.
        for (int time = 0; time < ms; time += 16)
        {
            Engine.Frame(0.016f);
        }
    }

    public static BagItem BuildSlot(Transform parent, string name)
    {
        GameObject slot = Child(parent, name);
        Transform borders = Child(slot.transform, "equidps_kuang").transform;
        // The five borders are made in this order, so their child indexes follow it and
        // ShownBorder lists them in the same order.
        foreach (string border in new[] { "gray", "green", "blue", "purple", "orenge" })
        {
            Add<UISprite>(borders, border);
        }
        Add<UISprite>(Child(slot.transform, "equip_pic").transform, "Icon");
        Add<UILabel>(slot.transform, "NumLabel");
        Add<UILabel>(slot.transform, "NameLabel");
        // BagItem is attached only after all its child objects exist, so anything it looks up on
        // the slot is already there.
        return slot.AddComponent<BagItem>();
    }

    /// <summary>
    /// Registers the ToolUse popup prefab at its UIManager.POP_Path.
    /// </summary>
    public static void RegisterToolUse()
    {
        // Under the inactive holder the popup's Awake does not run, so ToolUse.Instance is not set
        // by this prefab itself.
        GameObject popup = Child(PrefabHolder(), "ToolUse");
        ToolUse toolUse = popup.AddComponent<ToolUse>();
        toolUse.bagItem = BuildSlot(popup.transform, "Slot");
        // Registering again replaces the prefab stored for the path, since Resources.Add writes by
        // key.
        Resources.Add(UIManager.POP_Path[UIManager.PopName.ToolUse], popup);
    }

    /// <summary>
    /// Builds the bag with a slot an entry (null for an empty one), fills the slots, shows the bag
    /// and lets the grid lay them out in one frame.
    /// </summary>
    public static BagScrollView OpenBag(List<ItemInfo> items)
    {
        GameObject root = new GameObject("Bag");
        // The root stays inactive until BagScrollView is attached, so nothing on it is woken
        // before every slot is built.
        root.SetActive(false);
        root.AddComponent<UIScrollView>();
        UIGrid grid = Add<UIGrid>(root.transform, "Grid");
        // With four to a row and the default 100 cells, slot index 5 lands in column 1, row 1, at
        // (100, -100).
        grid.maxPerLine = 4;
        for (int i = 0; i < items.Count; i++)
        {
            BuildSlot(grid.transform, "Slot" + i).InitItem(items[i]);
        }
        BagScrollView bag = root.AddComponent<BagScrollView>();
        root.SetActive(true);
        bag.IsReposition = true;
        Engine.Frame(0.016f);
        return bag;
    }

    public static BagItem Slot(BagScrollView bag, int index)
    {
        // Child order under the grid is build order, so index i is the slot built from items[i],
        // hidden slots included.
        return bag.grid.transform.GetChild(index).GetComponent<BagItem>();
    }

    /// <summary>
    /// The names of the quality borders the slot shows.
    /// </summary>
    public static string ShownBorder(BagItem slot)
    {
        // With gray and blue active this gives "gray blue"; with none active it gives an empty
        // string.
        List<string> shown = new List<string>();
        Transform borders = slot.transform.Find("equidps_kuang");
        for (int i = 0; i < borders.childCount; i++)
        {
            if (borders.GetChild(i).gameObject.activeSelf)
            {
                shown.Add(borders.GetChild(i).gameObject.name);
            }
        }
        return string.Join(" ", shown);
    }

    public static BattleRoleInfo BuildRolePanel(Transform parent, string name)
    {
        GameObject panel = Child(parent, name);
        // The panel's own sprite gets depth 5; the child widgets keep the default 0.
        panel.AddComponent<UISprite>().depth = 5;
        BattleRoleInfo info = panel.AddComponent<BattleRoleInfo>();
        info.nameLabel = Add<UILabel>(panel.transform, "Name");
        info.hpLabel = Add<UILabel>(panel.transform, "HP");
        info.buffLabel = Add<UILabel>(panel.transform, "Buff");
        info.hpBar = Add<UIProgressBar>(panel.transform, "HPBar");
        info.mpBar = Add<UIProgressBar>(panel.transform, "MPBar");
        info.mapBackground = Add<UISprite>(panel.transform, "MPBackground");
        // MPBackground starts hidden; the panel's code decides when to show it.
        info.mapBackground.gameObject.SetActive(false);
        info.img = Add<UITexture>(panel.transform, "Avatar");
        info.deadIcon = Add<UISprite>(panel.transform, "Dead");
        return info;
    }

    /// <summary>
    /// Builds the hidden battle log window with its four panels and role grid, and registers the
    /// prefabs that the panels load.
    /// </summary>
    public static AthleticsLogView BuildBattle()
    {
        Transform prefabs = PrefabHolder();
        // Each effect prefab is stored under the Resources path the battle code loads it from,
        // before the window that uses them exists.
        Resources.Add("UI/Battle/HUD Text", Add<HUDText>(prefabs, "HUD Text").gameObject);
        Resources.Add("Effect/Damage Effect", Add<UI2DSpriteAnimation>(prefabs, "Damage Effect").gameObject);
        Resources.Add("Effect/huixue", Add<Animator>(prefabs, "huixue").gameObject);

        GameObject window = new GameObject("AthleticsLogView");
        window.SetActive(false);
        AthleticsLogView view = window.AddComponent<AthleticsLogView>();
        view.uiTextList = Add<UITextList>(window.transform, "Log");
        // The win and loss icons are bare objects with no components.
        view.winIco = Child(window.transform, "WinIcon");
        view.loseIcon = Child(window.transform, "LoseIcon");
        AthleticsLogViewHUD hud = Add<AthleticsLogViewHUD>(window.transform, "HUD");
        view.attackHUD = hud;
        hud.mainActorInfoLeftTr = BuildRolePanel(hud.transform, "MainLeft").transform;
        hud.mainActorInfoRightTr = BuildRolePanel(hud.transform, "MainRight").transform;
        hud.mercenaryInfoLeftTr = BuildRolePanel(hud.transform, "MercenaryLeft").transform;
        hud.mercenaryInfoRightTr = BuildRolePanel(hud.transform, "MercenaryRight").transform;
        hud.uiScrollView = Add<UIScrollView>(hud.transform, "Roles");
        hud.uiGrid = Add<UIGrid>(hud.uiScrollView.transform, "Grid");
        // The two role panels built under the inactive holder serve as templates for the role
        // grid, while the four panels above live under the HUD.
        hud.battleRoleInfoLeft = BuildRolePanel(prefabs, "RoleLeft").gameObject;
        hud.battleRoleInfoRight = BuildRolePanel(prefabs, "RoleRight").gameObject;
        return view;
    }
}
