using System;
using System.Collections.Generic;

namespace Li.OnlineGame
{
    public class TimerManager
    {
        class TimerInfo
        {
            public int id;
            public int interval;
            public int elapsed;
            public Action<int> handler;
        } // end of class TimerInfo
        private List<TimerInfo> timers = new List<TimerInfo>();
        private int lastId = 0;
        // handler(timerId) is called every ms milliseconds, from Update
        public int AddTimer(int ms, Action<int> handler)
        {
            TimerInfo t = new TimerInfo();
            // Ids start at 1 and are never reused.
            t.id = ++lastId;
            t.interval = ms;
            t.handler = handler;
            timers.Add(t);
            return t.id;
        } // end of AddTimer
        public void Update(int deltaTime)
        {
            // A copy is iterated, so a handler may add timers; new timers start counting on the
            // next Update.
            foreach (TimerInfo t in timers.ToArray())
            {
                t.elapsed += deltaTime;
                if (t.elapsed < t.interval) continue;
                // elapsed resets to 0 rather than dropping by the interval: a 5000 ms timer
                // reached at 5030 ms loses 30 ms, and one long delta fires it only once.
                t.elapsed = 0;
                t.handler(t.id);
            }
        } // end of Update
    } // end of class TimerManager
} // end of namespace Li.OnlineGame
