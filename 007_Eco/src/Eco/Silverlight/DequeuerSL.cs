/*
 * Keeps ElementHandle.EnsureAllBindingLists running on the Silverlight dispatcher while Active is
 * true. Turning Active on subscribes to DisplayQueue's not-empty event and starts a one-shot
 * DispatcherTimer. Each event restarts the timer, and each tick stops it and rebuilds binding
 * lists if still active. Turning Active off detaches both.
 */
using System;
using Eco.Handles;


namespace Eco.Silverlight
{
    public class DequeuerSL
    {

        #region DispatcherTimer

        private static readonly object c_ActiveLock = new object();
        private static System.Windows.Threading.DispatcherTimer _DispatcherTimer = new System.Windows.Threading.DispatcherTimer();

        private static void HookIdle()
        {
            ElementHandle.EnsureAllBindingLists();
            DisplayQueue.OnQueueNotEmpty += new DisplayQueueNotEmptyEventHandler(OnDisplayQueueNotEmpty);
            _DispatcherTimer.Stop();
            // Removing before adding leaves exactly one Tick handler even if HookIdle runs twice.
            _DispatcherTimer.Tick -= _DispatcherTimer_Tick;
            _DispatcherTimer.Tick += _DispatcherTimer_Tick;
            // Ten ticks is one microsecond, so the tick fires at the dispatcher's next
            // opportunity.
            _DispatcherTimer.Interval = new TimeSpan(10);
            _DispatcherTimer.Start();
        }

        private static void UnHookIdle()
        {
            DisplayQueue.OnQueueNotEmpty -= OnDisplayQueueNotEmpty;
            _DispatcherTimer.Tick -= _DispatcherTimer_Tick;
            _DispatcherTimer.Stop();
        }

        private static void OnDisplayQueueNotEmpty() { _DispatcherTimer.Start(); }

        private static void _DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer one-shot until the queue signals again.
            _DispatcherTimer.Stop();
            if (Active)
            {
                ElementHandle.EnsureAllBindingLists();
            }
        }
        
        #endregion

        private static bool c_Active = false;

        public static bool Active
        {
            get
            {
                return c_Active;
            }
            set
            {
                if (value == c_Active) return;
                lock (c_ActiveLock)
                {
                    // Rechecked under the lock so two racing setters cannot hook or unhook twice.
                    if (value == c_Active) return;
                    if (value) HookIdle(); else UnHookIdle();
                    c_Active = value;
                }
            }
        }
    }

}
