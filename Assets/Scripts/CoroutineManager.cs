/*
 * Runs coroutines for code that is not a component, on one component that the Instance getter adds
 * to the GameManager object on first use. Named coroutines are kept in a dictionary, so starting
 * one under a name in use stops the old one. Delayed actions are not tracked and cannot be stopped
 * by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager m_Instance;
    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }

            return m_Instance;
        }
    }

    Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

    public void AddCoroutine(string name, IEnumerator action)
    {
        RemoveCoroutine(name);
        // Removing first means a reused name stops the earlier coroutine, and Add never meets a
        // duplicate key.
        Coroutine coroutine = StartCoroutine(action);
        m_Coroutines.Add(name, coroutine);
    }

    public void RemoveCoroutine(string name)
    {
        Coroutine coroutine;
        if (m_Coroutines.TryGetValue(name, out coroutine))
        {
            StopCoroutine(coroutine);
            m_Coroutines.Remove(name);
        }
    }

    public void DelayStart(int Frame, Action Action)
    {
        StartCoroutine(Delay(Frame, Action));
    }

    public void DelayStart(float Time, Action Action)
    {
        StartCoroutine(Delay(Time, Action));
    }

    IEnumerator Delay(int Frame, Action Action)
    {
        // With Frame 0 or less, the action runs inside the StartCoroutine call, before DelayStart
        // returns.
        for (int i = 0; i < Frame; i++)
        {
            yield return null;
        }
        Action();
    }

    IEnumerator Delay(float Time, Action Action)
    {
        yield return new WaitForSeconds(Time);
        Action();
    }
}
