/*
 * Checks the bag through the Scenes helpers and the stub engine: what a filled and an empty slot
 * show, and that clicking opens one ToolUse popup with the clicked item and then reuses it. It
 * also checks how the scroll view lays out its grid and what BagItem.GetIconId gives for several
 * path forms. Last, a slot must draw alike whether InitItem runs before or after its Awake. Icons,
 * names and borders come from the config tables, so each expected string follows from the item id
 * used.
 */
using System.Collections.Generic;
using Item;
using UnityEngine;
using Xunit;

public class BagTests : SceneTest
{
    static UISprite Icon(BagItem slot)
    {
        return slot.transform.Find("equip_pic/Icon").GetComponent<UISprite>();
    }

    static UILabel Label(BagItem slot, string name)
    {
        return slot.transform.Find(name).GetComponent<UILabel>();
    }

    [Fact]
    public void SlotShowsItsItemAndAnEmptySlotOnlyTheGrayBorder()
    {
        BagScrollView bag = Scenes.OpenBag(new List<ItemInfo> { new ItemInfo { itemId = 1003, count = 4 }, null });

        BagItem item = Scenes.Slot(bag, 0);
        Assert.Equal("blue", Scenes.ShownBorder(item));
        Assert.Equal("20038", Icon(item).spriteName);
        Assert.Equal("4", Label(item, "NumLabel").text);
        Assert.Equal("钢盾", Label(item, "NameLabel").text);

        BagItem empty = Scenes.Slot(bag, 1);
        Assert.Equal("gray", Scenes.ShownBorder(empty));
        Assert.False(Icon(empty).gameObject.activeSelf);
        Assert.False(Label(empty, "NumLabel").gameObject.activeSelf);
        Assert.False(Label(empty, "NameLabel").gameObject.activeSelf);
    }

    [Fact]
    public void ClickOpensToolUseWithThatItemAndReusesItAndAnEmptySlotOpensNone()
    {
        Scenes.RegisterToolUse();
        BagScrollView bag = Scenes.OpenBag(new List<ItemInfo> { new ItemInfo { itemId = 1002, count = 3 }, new ItemInfo { itemId = 1005, count = 1 }, null });

        // Slot 2 holds null. Instance is still null afterwards, so no ToolUse has awoken, because
        // ToolUse sets Instance only in its Awake.
        Scenes.Slot(bag, 2).OnMouseClick();
        Assert.Null(ToolUse.Instance);

        Scenes.Slot(bag, 0).OnMouseClick();
        ToolUse popup = ToolUse.Instance;
        Assert.True(popup.gameObject.activeInHierarchy);
        Assert.Equal("20037", Icon(popup.bagItem).spriteName);
        Assert.Equal("3", Label(popup.bagItem, "NumLabel").text);

        // A second click must give back the same popup object and change only the item it shows.
        Scenes.Slot(bag, 1).OnMouseClick();
        Assert.Same(popup, ToolUse.Instance);
        Assert.Equal("龙鳞甲", Label(popup.bagItem, "NameLabel").text);
        Assert.Equal("orenge", Scenes.ShownBorder(popup.bagItem));
    }

    [Fact]
    public void BagScrollViewRepositionsItsGrid()
    {
        List<ItemInfo> items = new List<ItemInfo>();
        for (int i = 0; i < 5; i++)
        {
            items.Add(new ItemInfo { itemId = 1001, count = 1 });
        }
        BagScrollView bag = Scenes.OpenBag(items);

        // UIGrid.Reposition puts a cell at column index % maxPerLine and row index / maxPerLine.
        // Slot 4 at x 0, y -100 means the fifth cell wrapped to a second row, for example with
        // four a row, 100 apart: 4 % 4 = 0 and 4 / 4 = 1.
        Assert.Equal(100, Scenes.Slot(bag, 1).transform.localPosition.x);
        Assert.Equal(0, Scenes.Slot(bag, 4).transform.localPosition.x);
        Assert.Equal(-100, Scenes.Slot(bag, 4).transform.localPosition.y);
        // The bag must also report IsReposition as false once it is open.
        Assert.False(bag.IsReposition);
    }

    [Fact]
    public void GetIconIdOnItsPathForms()
    {
        // Pins the result for each path form, including a bare file name and a deeper folder,
        // which do not give the number.
        Assert.Equal("20036", BagItem.GetIconId("Textures/20036.png"));
        Assert.Equal("20036", BagItem.GetIconId("Textures/20036"));
        Assert.Equal("2304", BagItem.GetIconId("20036.png"));
        Assert.Equal("icons", BagItem.GetIconId("Textures/icons/20036.png"));
    }

    [Fact]
    public void AwakeBeforeAndAfterInitItemBothDrawTheSlot()
    {
        ItemInfo info = new ItemInfo { itemId = 1004, count = 2 };
        GameObject hidden = new GameObject("Hidden");
        hidden.SetActive(false);
        // The parent is inactive, so under the stub's activation rules this slot's behaviours do
        // not awake until hidden.SetActive(true), and InitItem runs first. For awakeFirst, built
        // under an active parent, InitItem runs after Awake.
        BagItem initFirst = Scenes.BuildSlot(hidden.transform, "Slot");
        initFirst.InitItem(info);
        hidden.SetActive(true);

        BagItem awakeFirst = Scenes.BuildSlot(new GameObject("Shown").transform, "Slot");
        awakeFirst.InitItem(info);

        foreach (BagItem slot in new[] { initFirst, awakeFirst })
        {
            Assert.Equal("purple", Scenes.ShownBorder(slot));
            Assert.Equal("法杖", Label(slot, "NameLabel").text);
        }
    }
}
