// Stand-in for the NGUI toolkit, not the real one: the widgets this project calls, keeping what they
// would show readable instead of drawing it.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UIScrollView : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 100;
    public float cellHeight = 100;
    /// <summary>Cells in a row; 0 keeps every cell in one row.</summary>
    public int maxPerLine;
    public bool repositionNow;

    /// <summary>Places the active children one cell apart, in child order.</summary>
    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                int column = maxPerLine > 0 ? index % maxPerLine : index;
                int row = maxPerLine > 0 ? index / maxPerLine : 0;
                child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, 0);
                index++;
            }
        }
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }
}

public class UITextList : MonoBehaviour
{
    public List<string> paragraphs = new List<string>();

    public void Add(string text)
    {
        paragraphs.Add(text);
    }
}

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
}

public class UI2DSpriteAnimation : MonoBehaviour
{
    /// <summary>How often Play ran, for the host to read.</summary>
    public int played;

    public void Play()
    {
        played++;
    }
}

/// <summary>Floating texts: each entry's text and colour stay readable.</summary>
public class HUDText : MonoBehaviour
{
    public List<string> texts = new List<string>();
    public List<Color> colors = new List<Color>();

    public void Add(object obj, Color c, float stayDuration)
    {
        texts.Add(obj.ToString());
        colors.Add(c);
    }
}
