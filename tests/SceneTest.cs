using System;
using UnityEngine;
using Xunit;

// The stand-in engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Unloads the scene when a test ends: every root is deactivated and the open popup forgotten.
/// </summary>
public abstract class SceneTest : IDisposable
{
    public void Dispose()
    {
        foreach (GameObject gameObject in Engine.objects)
        {
            if (gameObject.transform.parent == null)
            {
                gameObject.SetActive(false);
            }
        }
        ToolUse.Instance = null;
    }
}
