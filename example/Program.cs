// The start: plays Unity, the player and the game server for the bag and the battle log, and prints
// what the screens show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Battle;
using Item;
using Newtonsoft.Json;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // "bag" needs at least a file, and words past the optional count are ignored. "battle"
        // below must have exactly a file.
        if (args.Length >= 2 && args[0] == "bag")
        {
            // The count is a slot index to click and defaults to -1, and RunBag clicks only for 0
            // or more. So "bag items.json" only lists the slots, while "bag items.json 2" also
            // clicks slot 2.
            RunBag(args[1], args.Length > 2 ? int.Parse(args[2]) : -1);
            return 0;
        }
        if (args.Length == 2 && args[0] == "battle")
        {
            RunBattle(args[1]);
            return 0;
        }
        // Return code 2 marks a bad command line; both runs return 0.
        Console.WriteLine("usage: bag FILE [N] | battle FILE");
        return 2;
    }

    static void RunBag(string file, int click)
    {
        List<ItemInfo> items = JsonConvert.DeserializeObject<List<ItemInfo>>(File.ReadAllText(file));
        Scenes.RegisterToolUse();
        BagScrollView bag = Scenes.OpenBag(items);
        // One line is printed per list entry, so a null entry in the JSON still gets its slot,
        // shown as empty.
        for (int i = 0; i < items.Count; i++)
        {
            Console.WriteLine("slot " + i + " " + Describe(Scenes.Slot(bag, i)));
        }
        if (click >= 0)
        {
            Console.WriteLine("click slot " + click);
            Scenes.Slot(bag, click).OnMouseClick();
            // ToolUse sets Instance in its Awake, so null means no popup was ever built, as when
            // only an empty slot was clicked. Instance stays set after that, so activeInHierarchy
            // tells whether the popup shows now.
            bool shows = ToolUse.Instance != null && ToolUse.Instance.gameObject.activeInHierarchy;
            Console.WriteLine(shows ? "ToolUse popup shows " + Describe(ToolUse.Instance.bagItem) : "no popup opened");
        }
    }

    static string Describe(BagItem slot)
    {
        Transform at = slot.transform;
        string text = "at (" + Number(at.localPosition.x) + ", " + Number(at.localPosition.y) + "), border " + Scenes.ShownBorder(slot);
        // Relies on the slot having children at these paths; Transform.Find returns null when a
        // name is missing.
        UISprite icon = at.Find("equip_pic/Icon").GetComponent<UISprite>();
        // An empty slot hides its icon, so only its position and border are printed and the labels
        // are not read.
        if (!icon.gameObject.activeSelf)
        {
            return text + ", empty";
        }
        return text + ", icon " + icon.spriteName + ", count " + at.Find("NumLabel").GetComponent<UILabel>().text
            + ", name " + at.Find("NameLabel").GetComponent<UILabel>().text;
    }

    static void RunBattle(string file)
    {
        BattleInfo battle = JsonConvert.DeserializeObject<BattleInfo>(File.ReadAllText(file));
        AthleticsLogView view = Scenes.BuildBattle();
        Params param = new Params();
        // PopUI passes param to the view's show, which is how the battle reaches the view.
        param.Set("战斗数据", battle);
        UIManager.Instance.PopUI(view.gameObject, param);
        // Frames to run are a base of 3000 plus every action's costTime in ms, with null actions
        // adding nothing. Two actions costing 800 and 1200 give 5000.
        int time = 3000;
        foreach (var action in battle.battleData.actions)
        {
            time += action == null ? 0 : action.costTime;
        }
        Scenes.RunFrames(time);

        Console.WriteLine("log:");
        foreach (string paragraph in view.uiTextList.paragraphs)
        {
            // Trailing newlines are dropped and inner ones indented, so a paragraph "A\nB\n"
            // prints as "  A" and "  B".
            Console.WriteLine("  " + paragraph.TrimEnd('\n').Replace("\n", "\n  "));
        }
        AthleticsLogViewHUD hud = view.attackHUD;
        foreach (Transform panel in new[] { hud.mainActorInfoLeftTr, hud.mercenaryInfoLeftTr, hud.mainActorInfoRightTr, hud.mercenaryInfoRightTr })
        {
            BattleRoleInfo info = panel.GetComponent<BattleRoleInfo>();
            // GetComponentInChildren searches the panel itself first, then its children depth
            // first, so the count is that of the first UI2DSpriteAnimation found.
            Console.WriteLine("panel " + panel.gameObject.name + ": " + Describe(info) + ", buff \"" + info.buffLabel.text
                + "\", hit VFX played " + panel.GetComponentInChildren<UI2DSpriteAnimation>().played);
            for (int i = 0; i < panel.childCount; i++)
            {
                // Only children that carry HUDText hold floating texts. Each is printed with the
                // name of the object its UIFollowTarget follows.
                HUDText hudText = panel.GetChild(i).GetComponent<HUDText>();
                if (hudText != null)
                {
                    Console.Write("  " + panel.GetChild(i).GetComponent<UIFollowTarget>().target.gameObject.name + ":");
                    for (int j = 0; j < hudText.texts.Count; j++)
                    {
                        // HUDText.Add appends to texts and colors together, so index j of each
                        // list belongs to the same entry.
                        Color c = hudText.colors[j];
                        Console.Write(" " + hudText.texts[j] + " (" + Number(c.r) + ", " + Number(c.g) + ", " + Number(c.b) + ")");
                    }
                    Console.WriteLine();
                }
            }
        }
        Console.WriteLine("cards:");
        for (int i = 0; i < hud.uiGrid.transform.childCount; i++)
        {
            Transform card = hud.uiGrid.transform.GetChild(i);
            Console.WriteLine("  " + card.gameObject.name + ": " + Describe(card.GetComponent<BattleRoleInfo>()));
        }
        // Reports whether closing left the window active in the hierarchy.
        view.On_Close_Click();
        Console.WriteLine("after close, the window shows: " + view.gameObject.activeInHierarchy);
    }

    static string Describe(BattleRoleInfo info)
    {
        // Bar values go through Number, so a half bar prints 0.5 and a full one 1.
        return info.nameLabel.text + ", hp " + info.hpLabel.text + ", hp bar " + Number(info.hpBar.value)
            + ", mp bar " + Number(info.mpBar.value) + ", dead " + info.deadIcon.gameObject.activeSelf
            + ", avatar \"" + info.img.mainTexture.name + "\"";
    }

    static string Number(float value)
    {
        // "0.##" keeps at most two decimals and drops trailing zeros: 1 gives "1", 0.5 gives "0.5"
        // and 2/3 gives "0.67". The invariant culture keeps the dot as the separator on any
        // machine.
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
