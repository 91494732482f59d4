using System;
using UnityEngine;
using Item;
using System.Collections.Generic;
/// <summary>
/// Bag slot that shows icon, quality border, count and name of an item; an empty slot shows only
/// the gray border.
/// </summary>
public class BagItem : BaseUIContent
{
	private UISprite icon;
    private Dictionary<int, Transform> qualityBorders;
	private UILabel NumLabel;
    private UILabel NameLabel;

    private ItemInfo itemInfo;

    /// <summary>
    /// Tracks whether Awake or InitItem ran first; whichever runs second calls UpdateItem, so the
    /// slot draws once both the lookups and the data are set.
    /// </summary>
    private bool IsUpdate = false;

   private GameObject equips_kuang;
    public BagItem()
    {

    }

    public void InitItem(ItemInfo itemInfo)
    {
        this.itemInfo = itemInfo;

        if (IsUpdate == false)
        {
            IsUpdate = true;
          
        }
        else
        {
            UpdateItem();
        }
    }

    public void UpdateItem()
    {
        if (itemInfo != null)
        {
            // Expects the item id in the table; a missing entry makes data null and the next line
            // throws.
            itemData data = DataManager.Instance.GetData<itemData>(itemInfo.itemId);
            UpdateQualityBorder(data.quality);

            GameUtil.UpdateActive2Object(icon.gameObject, true);
            icon.spriteName = GetIconId(data.icon);

            if (NumLabel != null)
            {
                GameUtil.UpdateActive2Object(NumLabel.gameObject, true);
                NumLabel.text = itemInfo.count + "";
            }
            if (NameLabel != null)
            {
                GameUtil.UpdateActive2Object(NameLabel.gameObject, true);
                NameLabel.text = data.name;
               
            }
        }
        else 
        {
            if (NumLabel != null)
            {
                GameUtil.UpdateActive2Object(NumLabel.gameObject, false);
            }

            if (NameLabel != null)
            {
                GameUtil.UpdateActive2Object(NameLabel.gameObject, false);
            }
            GameUtil.UpdateActive2Object(icon.gameObject, false);
            // Quality 1 is the gray border used for an empty slot.
            UpdateQualityBorder(1);
        }
    }

    public void OnMouseClick()
    {
        if(itemInfo == null)
        {
            return;
        }
        itemData itemdata = DataManager.Instance.GetData<itemData>(itemInfo.itemId);
        if (itemdata == null)
        {
            return;
        }
        GameObject go = null;

        Params param = new Params();
		param.Set ("itemInfo", itemInfo);
		// Reuses the open ToolUse popup if there is one, else loads a new one.
		if (ToolUse.Instance != null)
        {
            go = ToolUse.Instance.gameObject;
        }
        else
        {
            go = AssetManager.GetInstances().GetGameObject(UIManager.POP_Path[UIManager.PopName.ToolUse]);
        	
        }

		UIManager.Instance.PopUI(go,param);



    }

    private void UpdateQualityBorder(int quality)
    {
        if (qualityBorders == null)
        {
            // Lets this run before Unity calls Awake; that Awake call may also call UpdateItem
            // once more.
            Awake();
        }
        foreach(var keyValue in qualityBorders)
        {
            if (keyValue.Key == quality)
            {
                keyValue.Value.gameObject.SetActive(true);
            }
            else
            {
                keyValue.Value.gameObject.SetActive(false);
            }
        }
    }

    //配置的图片路径格式 Textures/20036.png
    public static string GetIconId(string path)
    {
        // "Textures/20036.png" gives "20036". A path without '/' gives the fallback "2304", and
        // extra dirs use only the second part.
        string[] pathParts = path.Split('/');
        if (pathParts.Length > 1)
        {
            string[] fileNameParts = pathParts[1].Split('.');
            if (fileNameParts.Length > 0)
            {
                return fileNameParts[0];
            }
        }
        return "2304";
    }
    void Awake()
    {
        qualityBorders = new Dictionary<int, Transform>();
        // The keys are the quality values; a quality with no key hides every border.
        qualityBorders.Add(1, transform.Find("equidps_kuang/gray"));
        qualityBorders.Add(2, transform.Find("equidps_kuang/green"));
        qualityBorders.Add(3, transform.Find("equidps_kuang/blue"));
        qualityBorders.Add(4, transform.Find("equidps_kuang/purple"));
        qualityBorders.Add(5, transform.Find("equidps_kuang/orenge"));
        
        icon = transform.Find("equip_pic/Icon").GetComponent<UISprite>();

        if (transform.Find("NumLabel") != null)
        {
            NumLabel = transform.Find("NumLabel").GetComponent<UILabel>();
        }
        if (transform.Find("NameLabel") != null)
        {
            NameLabel = transform.Find("NameLabel").GetComponent<UILabel>();

        }

        if (IsUpdate == false)
        {
            
            IsUpdate = true;

        }
        else
        {
            UpdateItem();
        }

    }
    void Update()
    {
    }

    public void hideCountLabel()
    {
        NumLabel.gameObject.SetActive(false);
    }

    public ItemInfo GetItemInfo()
    {
        return itemInfo;
    }
}
