using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BaseEventListenersWithSenders<D>
{
    private class SenderListener<D>
    {
        /// <summary>
        /// Set only by the first registration for a sender; later registrations for that sender
        /// keep this flag.
        /// </summary>
        public bool IsOneTimeOnly;

        /// <summary>
        /// Starts as an empty delegate, so invoking it never hits null.
        /// </summary>
        public Action<D> Action = d =>
        {
        };
    }

    protected Hashtable listeners = new Hashtable();
    protected List<object> senders = new List<object>();

    public bool HasListeners => listeners.Count > 0;

    protected void AddListenerWithSender(object sender, Action<D> listener, bool isOneTimeOnly)
    {
        SenderListener<D> senderListener;
        // Each sender holds one combined delegate; adding again for the same sender appends to it.
        if (listeners.ContainsKey(sender))
        {
            senderListener = listeners[sender] as SenderListener<D>;
        }
        else
        {
            listeners.Add(sender, new SenderListener<D> {IsOneTimeOnly = isOneTimeOnly});
            senders.Add(sender);
            senderListener = listeners[sender] as SenderListener<D>;
        }
        if (senderListener != null)
        {
            senderListener.Action += listener;
        }
    }

    protected void NotifyListeners(D data)
    {
        // A copy is walked, so listeners may add senders while they run and dropped senders can
        // leave the list.
        foreach (var sender in senders.ToArray())
        {
            // Destroyed MonoBehaviours convert to false through Unity's bool check, so their
            // listeners are skipped and removed; other senders only need to be non-null.
            var validSender = sender != null &&
                              (!(sender is MonoBehaviour) || sender as MonoBehaviour);
            var listener = listeners[sender] as SenderListener<D>;
            if (validSender && listener != null)
            {
                listener.Action(data);
            }

            // Invalid senders, missing entries and one-time listeners are dropped, from both lists.
            if (!validSender || listener == null || listener.IsOneTimeOnly)
            {
                listeners.Remove(sender);
                senders.Remove(sender);
            }
        }
    }
}

/// <summary>
///  Simple event delegator supplying multiple listeners with a sender object as reference
/// </summary>
public class EventListenersWithSenders : BaseEventListenersWithSenders<object>
{
    public void AddListenerWithSender(object sender, Action listener, bool isOneTimeOnly = true)
    {
        // Wraps the parameterless action to fit the object-typed base; the data passed is always
        // null.
        AddListenerWithSender(sender, o => listener(), isOneTimeOnly);
    }

    public void NotifyListeners()
    {
        NotifyListeners(null);
    }
}

// Same as class above with data.
public class EventListenersWithSenders<D> : BaseEventListenersWithSenders<D>
{
    public void AddListenerWithSender(object sender, Action<D> listener, bool isOneTimeOnly = true)
    {
        base.AddListenerWithSender(sender, listener, isOneTimeOnly);
    }

    public void NotifyListeners(D data)
    {
        base.NotifyListeners(data);
    }
}
