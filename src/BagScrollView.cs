using UnityEngine;


/// <summary>
/// Lays out the child grid again when IsReposition is set, either on enable or on the next frame.
/// </summary>
public class BagScrollView : MonoBehaviour
{

    public bool IsReposition = false;
    public UIGrid grid;
    public UIScrollView scrollView;


    public BagScrollView()
    {

    }

    void Awake()
    {
        grid = transform.GetComponentInChildren<UIGrid>();
        scrollView = transform.GetComponent<UIScrollView>();
        if (grid == null)
        {

            Debug.LogError("ScrollView下必须挂载Grid");
        }
    }

    void OnEnable()
    {
        if (IsReposition)
        {

            // Reposition runs at once and repositionNow asks the grid for one more pass, since
            // children added this frame may not be laid out yet.
            grid.Reposition();

            grid.repositionNow = true;
            IsReposition = false;
        }

    }

    void Update()
    {
        if (IsReposition)
        {

            grid.Reposition();


            grid.repositionNow = true;


            IsReposition = false;



        }
    }

}
