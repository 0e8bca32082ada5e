/*
 * Runs queued actions one at a time on a single background thread and reports back through the
 * dispatcher captured when the service is created. When async handling is off, a task runs at once
 * on the caller's thread. When it is on, tasks are added to a list guarded by a lock on that list,
 * an auto-reset event wakes the worker, and the worker thread is started on demand. The worker
 * takes tasks from the front of the list and runs each while event delaying is active. It collects
 * exceptions and posts queue-formed, queue-dissolved and exception events to the main thread.
 * Deactivation sets a kill flag, empties the queue and signals the event so the loop can exit.
 */
using System;
using System.Collections.Generic;
using Eco.Services;
using System.Threading;
using System.Windows;
using Eco.Framework;

namespace Eco.Services.Impl
{
  public class AsyncSupportServiceImpl
    : EcoSpacePart, IAsyncSupportService
  {
    /// <summary>
    /// A FIFO queue: tasks are appended by callers and removed from index 0 by the worker, always
    /// under a lock on this list.
    /// </summary>
    private readonly List<Action> _asyncTasksTodo = new List<Action>();
    /// <summary>
    /// Filled under its own lock by the worker; this class never removes entries from it.
    /// </summary>
    private readonly List<Exception> _asyncExceptions = new List<Exception>();
    private Thread _threadForAsyncOperations;
    private Action _currentTask;
    private bool _killed = false;
    private System.Windows.Threading.Dispatcher _dispatcherForMainThread;
    /// <summary>
    /// Several Set calls made while the worker is busy collapse into one pending signal. This is
    /// enough because the worker rechecks the list before it waits.
    /// </summary>
    private AutoResetEvent _todoEvents = new AutoResetEvent(false);
    /// <summary>
    /// Goes from 0 to 1 when a queue-formed event is posted and back to 0 when a queue-dissolved
    /// event is posted, so each burst of tasks raises each event once.
    /// </summary>
    private int _queueCounter;
    private bool _asyncHandlingON = false;

    /// <summary>
    /// CurrentDispatcher belongs to the constructing thread, so that thread is where main-thread
    /// notifications will run. The thread created here is not started.
    /// </summary>
    internal AsyncSupportServiceImpl()
    {
      _threadForAsyncOperations = new Thread(MainLoop);
      _dispatcherForMainThread = System.Windows.Threading.Dispatcher.CurrentDispatcher;
    }

    /// <summary>
    /// Called while the queue lock is held. A Thread object cannot be restarted, so a thread that
    /// has ended, or was never started, is replaced by a new one.
    /// </summary>
    private void EnsureThreadStarted()
    {
      if (!_threadForAsyncOperations.IsAlive)
      {
        _threadForAsyncOperations = new Thread(MainLoop);
        _threadForAsyncOperations.Start();
      }
    }

    protected override void DoActivate()
    {
      _killed = false;
    }

    protected override void DoDeactivate()
    {
      // The kill flag is set first. The Set then wakes a worker that is waiting, so it can see the
      // flag without waiting out its one-second timeout. A task that is already running still
      // finishes.
      _killed = true;
      lock (_asyncTasksTodo)
      {
        _asyncTasksTodo.Clear();
        _todoEvents.Set();
      }
    }

    public void TurnOffAsyncHandling()
    {
      // The mode can only change while the worker thread is not alive.
      if (_asyncHandlingON)
      {
        if (_threadForAsyncOperations.IsAlive)
          throw new Exception("Must turn off AsyncHandling before using it");
        _asyncHandlingON = false;
      }
    }

    public void TurnOnAsyncHandling()
    {
      if (!_asyncHandlingON)
      {
        if (_threadForAsyncOperations.IsAlive)
          throw new Exception("Must turn on AsyncHandling before using it");
        _asyncHandlingON = true;
      }
    }

    public event EventHandler AsyncExceptionsEvent;

    public event EventHandler AsyncQueuHasFormedEvent;

    public event EventHandler AsyncQueuDissolvedEvent;

    /// <summary>
    /// The event is raised on the main thread, not on the worker.
    /// </summary>
    private void NotifyAbout_AsyncExceptions()
    {
      DispatchTaskToMainThread(() =>
        {
          if (AsyncExceptionsEvent != null)
            AsyncExceptionsEvent(this, EventArgs.Empty);
        });
    }

    private void NotifyAbout_QueueFormed()
    {
      Action task = null;
      // Called by the worker while it holds the queue lock; only the first task of a burst posts
      // the event.
      if (this._queueCounter == 0)
      {
        this._queueCounter++;
        task = () =>
          {
            if (AsyncQueuHasFormedEvent != null)
              AsyncQueuHasFormedEvent(this, EventArgs.Empty);
          };
          
        DispatchTaskToMainThread(task);
      }
    }

    private void NotifyAbout_QueueDissolved()
    {
      System.Action task = null;
      // Posts the event only if a queue-formed event was posted earlier.
      if (this._queueCounter > 0)
      {
        this._queueCounter = 0;
        task = () =>
          {
            if (AsyncQueuDissolvedEvent != null)
              AsyncQueuDissolvedEvent(this, EventArgs.Empty);
          };
          DispatchTaskToMainThread(task);
      }
    }

    public void PerformTaskAsync(Action task)
    {
      // With handling off, the task runs on the caller's thread. Its exceptions go to the caller
      // and are not added to AsyncExceptions.
      if (!_asyncHandlingON)
      {
        task();
        return;
      }

      lock (_asyncTasksTodo)
      {
        _asyncTasksTodo.Add(task);
        _todoEvents.Set();
        EnsureThreadStarted();
      }
    }

    public void PerformTaskNowIfInAsyncThread(Action task)
    {
      // CurrentContextIsAsync is true whenever handling is off, so in that case the task also runs
      // inline.
      if (this.CurrentContextIsAsync)
        task();
      else
        this.PerformTaskAsync(task);
    }

    public List<Exception> AsyncExceptions
    {
      get { return _asyncExceptions; }
    }

    public void DispatchTaskToMainThread(Action task)
    {
      // BeginInvoke returns without waiting; the task runs later on the main thread at Normal
      // priority.
      _dispatcherForMainThread.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, task);
    }

    public List<Action> AsyncTasksTodo
    {
      get { return _asyncTasksTodo; }
    }

    public Action CurrentAsyncTask
    {
      get { return _currentTask; }
    }

    public Thread ThreadForAsyncOperations
    {
      get
      {
        return _threadForAsyncOperations;
      }
    }

    public bool CurrentContextIsAsync
    {
      get
      {
        // With handling off, every thread counts as the async context.
        return (_asyncHandlingON) ? (Thread.CurrentThread == _threadForAsyncOperations) : true;
      }
    }

    private void MainLoop()
    {
      bool moreTodo;
      while (!_killed)
      {
        moreTodo = false;
        lock (_asyncTasksTodo)
        {
          // The task is removed under the lock but run outside it, so callers can keep queuing
          // while it runs.
          if (_asyncTasksTodo.Count > 0)
          {
            NotifyAbout_QueueFormed();
            _currentTask = _asyncTasksTodo[0];
            _asyncTasksTodo.RemoveAt(0);
          }
          else
          {
            _currentTask = null;
          }
        }
        if (_currentTask != null)
        {
          bool hasExceptions = false;
          try
          {
            // Stopping the delay in the finally block keeps the start and stop paired even when
            // the task throws. The exception then reaches the outer catch.
            Eco.Subscription.Publisher.StartDelayingEvents();

            try
            {
              _currentTask();
            }
            finally
            {
              Eco.Subscription.Publisher.StopDelayingEvents(_dispatcherForMainThread);
            }
          }
          catch (Exception e)
          {
            lock (_asyncExceptions)
            {
              _asyncExceptions.Add(e);
              hasExceptions = true;
            }
          }
          // The exception notification is posted after the lock on the exception list has been
          // released.
          if (hasExceptions)
            NotifyAbout_AsyncExceptions();
        }
        lock (_asyncTasksTodo)
        {
          moreTodo = _asyncTasksTodo.Count > 0;
        }
        // When the queue is empty, the worker waits up to 1000 ms or until signalled. The timeout
        // lets the loop recheck the kill flag.
        if (!moreTodo)
        {
          NotifyAbout_QueueDissolved();
          _todoEvents.WaitOne(1000);
        }
      }
    }
  }
}
