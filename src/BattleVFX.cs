using UnityEngine;

/// <summary>
/// Hides its effect object a short time after it is shown.
/// </summary>
public class BattleVFX : MonoBehaviour
{
    public float showTime = 0.5f;
    private float shownTime;

    void OnEnable()
    {
        shownTime = 0;
    }

    void Update()
    {
        shownTime += Time.deltaTime;
        if (shownTime >= showTime)
        {
            gameObject.SetActive(false);
        }
    }
}
