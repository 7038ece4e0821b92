// Stand-in for the host's background worker (Puzzle.Predefine.Tools), which no registry serves here.
using System;
using System.Threading;
using System.Windows.Threading;

namespace Puzzle.Predefine.Tools
{
    /// <summary>
    /// Runs an action again and again while resumed, on the dispatcher of the thread that called
    /// Start, and waits while paused. Pause and Resume may come from any thread; Stop ends it.
    /// </summary>
    public class Worker
    {
        private readonly ManualResetEvent _resumed = new ManualResetEvent(true);
        private volatile bool _stopped;

        public void Start(Action action)
        {
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            _stopped = false;
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    _resumed.WaitOne();
                    if (_stopped || dispatcher.HasShutdownStarted)
                        return;
                    dispatcher.Invoke(action, DispatcherPriority.Background);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Pause()
        {
            _resumed.Reset();
        }

        public void Resume()
        {
            _resumed.Set();
        }

        public void Stop()
        {
            _stopped = true;
            _resumed.Set();
        }
    }
}
