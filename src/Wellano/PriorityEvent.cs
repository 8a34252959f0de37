using System;
using System.Collections.Generic;

namespace Wellano
{
    /// <summary>
    /// An event whose handlers run from the highest priority down; handlers of equal priority run
    /// in subscription order. Disposing a subscription removes its handler.
    /// </summary>
    public class PriorityEvent<T>
    {
        private List<KeyValuePair<int, EventHandler<T>>> handlerList = new List<KeyValuePair<int, EventHandler<T>>>();

        public IDisposable Subscribe(EventHandler<T> handler, int priority)
        {
            var entry = new KeyValuePair<int, EventHandler<T>>(priority, handler);

            // After the last handler of the same or a higher priority.
            var index = handlerList.FindLastIndex(e => e.Key >= priority) + 1;
            handlerList.Insert(index, entry);

            return new ActionDisposable(() => handlerList.Remove(entry));
        }

        public void Raise(object sender, T args)
        {
            // A copy, so handlers may subscribe or unsubscribe while the event runs.
            foreach (var entry in handlerList.ToArray())
            {
                entry.Value(sender, args);
            }
        }
    }

    /// <summary>
    /// Runs the action on the first Dispose only.
    /// </summary>
    public sealed class ActionDisposable : IDisposable
    {
        private Action action;

        public ActionDisposable(Action action)
        {
            this.action = action;
        }

        public void Dispose()
        {
            var a = action;
            action = null;
            a.SafeInvoke();
        }
    }
}
