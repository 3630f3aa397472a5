// Stands in for Silverlight's System.Windows.Threading: one loop on one thread runs the work handed to
// BeginInvoke and the ticks of started timers.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly Queue<Action> _work = new Queue<Action>();
        internal readonly List<DispatcherTimer> Timers = new List<DispatcherTimer>();

        public void BeginInvoke(Action a)
        {
            _work.Enqueue(a);
        }

        /// <summary>
        /// Runs the work, and waits for each started timer's tick, until nothing is pending.
        /// </summary>
        internal void RunUntilIdle()
        {
            while (_work.Count > 0 || Timers.Count > 0)
            {
                if (_work.Count > 0)
                {
                    _Run(_work.Dequeue());
                    continue;
                }
                DispatcherTimer next = Timers.OrderBy(t => t.Due).First();
                TimeSpan wait = next.Due - DateTime.UtcNow;
                if (wait > TimeSpan.Zero)
                    Thread.Sleep(wait);
                _Run(next.Fire);
            }
        }

        /// <summary>
        /// An exception raises Application.UnhandledException; left unhandled, it stops the host.
        /// </summary>
        private static void _Run(Action a)
        {
            try
            {
                a();
            }
            catch (Exception ex)
            {
                ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(ex);
                Application.Current.OnUnhandledException(e);
                if (!e.Handled)
                    ExceptionDispatchInfo.Throw(ex);
            }
        }
    }

    public class DispatcherTimer
    {
        private static List<DispatcherTimer> Timers => Deployment.Current.Dispatcher.Timers;
        internal DateTime Due;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            Due = DateTime.UtcNow + Interval;
            if (!Timers.Contains(this))
                Timers.Add(this);
        }

        public void Stop()
        {
            Timers.Remove(this);
        }

        internal void Fire()
        {
            Due = DateTime.UtcNow + Interval;
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
