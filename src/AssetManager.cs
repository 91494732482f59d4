using UnityEngine;

/// <summary>
/// Loads assets and prefabs by their Resources path.
/// </summary>
public class AssetManager
{
    private static AssetManager instance = new AssetManager();

    public static AssetManager GetInstances()
    {
        return instance;
    }

    public GameObject GetGameObject(string path)
    {
        return Object.Instantiate(Resources.Load<GameObject>(path)) as GameObject;
    }

    public T GetAsset<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }
}
