using System;
using System.Collections.Generic;

/// <summary>
/// Plain class, not a component. Observers are kept with their owner, so an owner removes all of
/// its observers at once.
/// </summary>
public class NotificationCenter
{
    static NotificationCenter m_Instance;
    public static NotificationCenter Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new NotificationCenter();
            }
            return m_Instance;
        }
    }

    class Observer
    {
        public Action<object> m_Action;
        public object m_Owner;
        public NotificationName m_Name;
    }

    List<Observer> m_Observers = new List<Observer>();

    public void addObserver(Action<object> Action, object Owner, NotificationName Name)
    {
        m_Observers.Add(new Observer { m_Action = Action, m_Owner = Owner, m_Name = Name });
    }

    public void RemoveObserver(object Owner)
    {
        m_Observers.RemoveAll(observer => observer.m_Owner == Owner);
    }

    public void DoNotificationCenter(NotificationName Name, object Data)
    {
        // A copy, since an observer may add or remove observers while it runs.
        foreach (Observer observer in m_Observers.ToArray())
        {
            if (observer.m_Name == Name)
            {
                observer.m_Action(Data);
            }
        }
    }
}
