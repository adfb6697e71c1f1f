using System;
using System.Collections.Generic;

namespace Li.OnlineGame
{
    public class EventManager
    {
        private Dictionary<int, Action<int>> handlers = new Dictionary<int, Action<int>>();
        private Queue<int> events = new Queue<int>();
        public void AddEventHandler(int evt, Action<int> handler)
        {
            Action<int> old;
            handlers.TryGetValue(evt, out old);
            // Handlers for one event combine and run in the order added; adding the same handler
            // twice runs it twice.
            handlers[evt] = old + handler;
        } // end of AddEventHandler
        // may be called from any thread
        public void AddEvent(int evt)
        {
            lock (events)
                events.Enqueue(evt);
        } // end of AddEvent
        // dispatches the queued events on the calling thread
        public void ProcessEvent()
        {
            while (true)
            {
                int evt;
                lock (events)
                {
                    if (events.Count == 0) return;
                    // The lock is released before the handler runs, so a handler may call
                    // AddEvent, and such events are handled in this same call. Ids with no handler
                    // are dropped.
                    evt = events.Dequeue();
                }
                Action<int> handler;
                if (handlers.TryGetValue(evt, out handler))
                    handler(evt);
            }
        } // end of ProcessEvent
    } // end of class EventManager
} // end of namespace Li.OnlineGame
