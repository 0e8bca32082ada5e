using System;

namespace Eco.Services
{
	/// <summary>
	/// Runs tasks asynchronously, and tells whether the current context is such a task.
	/// </summary>
	public interface IAsyncSupportService
	{
		/// <summary>
		/// True on the thread that runs the asynchronous tasks, and everywhere when asynchronous
		/// handling is off.
		/// </summary>
		bool CurrentContextIsAsync { get; }

		/// <summary>
		/// Queues the task to run after the tasks queued before it; with asynchronous handling off
		/// it runs at once.
		/// </summary>
		void PerformTaskAsync(Action task);

		/// <summary>
		/// Runs the task at once when called from an asynchronous task, and queues it otherwise.
		/// </summary>
		void PerformTaskNowIfInAsyncThread(Action task);

		/// <summary>
		/// Runs the task on the main thread, after what that thread is doing.
		/// </summary>
		void DispatchTaskToMainThread(Action task);
	}
}
