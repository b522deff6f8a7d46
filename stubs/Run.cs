// Replacement for the Run / MonoBehaviourSingleton timer helper that src/CoroutineHelper.cs belongs to:
// Run.After runs an action once after some game time, through a coroutine on CoroutineHelper.Instance.
using System;
using System.Collections;
using UnityEngine;

public class Run
{
    public bool isDone;
    public bool abort;
    public Action onGUIaction;

    public static Run After(float delay, Action action)
    {
        Run run = new Run();
        CoroutineHelper.Instance.StartCoroutine(run.AfterCoroutine(delay, action));
        return run;
    }

    IEnumerator AfterCoroutine(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        if (!abort)
        {
            action();
        }
        isDone = true;
    }
}

/// <summary>Instance creates its GameObject with the component on first use in each scene.</summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null || instance.gameObject.scene != Engine.scene)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
