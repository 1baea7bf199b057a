using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class IPlayerController : MonoBehaviour
{
    [Header("IPlayerControleler")]
    public bool debugLogs = true;

    private Queue<Func<IEnumerator>> eventQueue = new Queue<Func<IEnumerator>>();
    private IEnumerator eventQueueCoroutine;

    protected IPlayerController() {}

    public virtual string ID { get; set; }
    public virtual string Name { get { return name; } }

    public void Sync(Action onReady)
    {
        StartCoroutine(WaitForQueue(onReady));
    }

    IEnumerator WaitForQueue(Action onComplete)
    {
        bool waiting;
        DebugLog("[WaitForQueue]");
        Func<IEnumerator> wait = () => { waiting = false; return null; };

        do
        {
            waiting = true;
            QueueEvent(wait);

            while (waiting)
            {
                // Stopping the queue clears it: queue the wait again, to run once the queue runs again.
                if (!eventQueue.Contains(wait)) QueueEvent(wait);
                yield return null;
            }
        }
        while (eventQueue.Count > 0);

        DebugLog("[WaitForQueue] Finished");
        onComplete();
    }

    protected void DebugLog(string message, bool force = false)
    {
#if UNITY_EDITOR
        if (!debugLogs && !force) return;
        Debug.Log(message);
#endif
    }

    protected void DebugLogWarning(string message, bool force = false)
    {
#if UNITY_EDITOR
        if (!debugLogs && !force) return;
        Debug.LogWarning(message);
#endif
    }

    protected void QueueEvent(Func<IEnumerator> e)
    {
        eventQueue.Enqueue(e);
    }

    protected void StartEventQueue()
    {
        if (eventQueueCoroutine == null)
        {
            eventQueue.Clear();
            UnityExtensions.SafeCoroutine(this, eventQueueCoroutine = ProcessEventQueue());
        }
    }

    protected void StopEventQueue()
    {
        if (eventQueueCoroutine != null)
        {
            StopCoroutine(eventQueueCoroutine);
            eventQueueCoroutine = null;
        }

        eventQueue.Clear();
    }

    IEnumerator ProcessEventQueue()
    {
        while (true)
        {
            if (eventQueue.Count == 0)
            {
                yield return null;
            }
            else
            {
                var coroutine = eventQueue.Dequeue()();

                if (coroutine != null)
                {
                    while (coroutine.MoveNext())
                        yield return coroutine.Current;
                }
            }
        }
    }

    protected virtual void OnDisable()
    {
        StopEventQueue();
    }

    protected virtual void OnEnable()
    {
        StartEventQueue();
    }

    public abstract void SelectCard(eCardStat stat, Action<Card> onComplete);
    public abstract void SelectCardAndStat(Action<Card, eCardStat> onComplete);
}
