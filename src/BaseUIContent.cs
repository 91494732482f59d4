using UnityEngine;

/// <summary>
/// A window or popup that UIManager shows with its params.
/// </summary>
public class BaseUIContent : MonoBehaviour
{
    public virtual void show(Params param)
    {
        gameObject.SetActive(true);
    }
}
