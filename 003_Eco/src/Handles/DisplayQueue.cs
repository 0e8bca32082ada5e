using System.Collections.Generic;

namespace Eco.Handles
{
  /// <summary>
  /// The parts of a user interface waiting to be brought up to date. Each is told once, on the
  /// next DisplayAll, however often it was added; parts added while DisplayAll runs are told in
  /// the same call.
  /// </summary>
  public static class DisplayQueue
  {
    private static readonly object s_Lock = new object();
    private static List<INotifyOnIdle> s_Queue = new List<INotifyOnIdle>();

    /// <summary>
    /// Raised when the queue gets its first part, so that the owner of the user interface can
    /// arrange a DisplayAll.
    /// </summary>
    public static event DisplayQueueNotEmptyEventHandler OnQueueNotEmpty;

    /// <summary>
    /// Queues the part, unless it is already waiting.
    /// </summary>
    public static void Add(INotifyOnIdle item)
    {
      bool wasEmpty;
      lock (s_Lock)
      {
        if (s_Queue.Contains(item))
          return;
        wasEmpty = s_Queue.Count == 0;
        s_Queue.Add(item);
      }
      DisplayQueueNotEmptyEventHandler handler = OnQueueNotEmpty;
      if (wasEmpty && handler != null)
        handler();
    }

    /// <summary>
    /// Tells every waiting part, on this thread, until none waits.
    /// </summary>
    public static void DisplayAll()
    {
      while (true)
      {
        List<INotifyOnIdle> items;
        lock (s_Lock)
        {
          if (s_Queue.Count == 0)
            return;
          items = s_Queue;
          s_Queue = new List<INotifyOnIdle>();
        }
        foreach (INotifyOnIdle item in items)
          item.NotifyOnIdle();
      }
    }
  }
}
