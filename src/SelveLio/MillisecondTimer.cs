using System;
using System.Threading;

namespace SelveLio
{
    /// <summary>
    /// Raises Tick every Interval ms on a thread of its own while started. Dispose stops it; a
    /// later Start starts it again.
    /// </summary>
    public class MillisecondTimer : IDisposable
    {
        public int Interval = 100;
        public event EventHandler Tick;

        private volatile Thread thread;

        public void Start()
        {
            if (thread == null)
            {
                thread = new Thread(Run);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        public void Stop()
        {
            // The running thread sees that it is no longer the timer's thread and ends.
            thread = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private void Run()
        {
            while (thread == Thread.CurrentThread)
            {
                Thread.Sleep(Interval);

                EventHandler handler = Tick;
                if (handler != null && thread == Thread.CurrentThread)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }
    }
}
