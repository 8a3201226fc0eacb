// Stand-in for Android's main looper (android.os.Looper / Handler on the UI thread): one thread running a work queue,
// with a SynchronizationContext installed so that async void methods resume on it and are counted while they run,
// and a TaskScheduler that counts the tasks UI code starts (Task.Factory.StartNew) until they end.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Android.App
{
	internal static class UiThread
	{
		static readonly object gate = new object ();
		static readonly Queue<Action> queue = new Queue<Action> ();
		static Thread thread;
		static bool executing;
		static int operations;   // async void methods outstanding (OperationStarted/OperationCompleted)
		static int tasks;        // tasks started from UI code still running
		static UiSynchronizationContext context;
		internal static readonly UiTaskScheduler Scheduler = new UiTaskScheduler ();
		internal static readonly List<Exception> Errors = new List<Exception> ();

		internal static bool IsUiThread { get { return Thread.CurrentThread == thread; } }

		static void EnsureStarted ()
		{
			lock (gate) {
				if (thread != null)
					return;
				context = new UiSynchronizationContext ();
				thread = new Thread (Loop) { IsBackground = true, Name = "UI thread" };
				thread.Start ();
			}
		}

		static void Loop ()
		{
			SynchronizationContext.SetSynchronizationContext (context);
			while (true) {
				Action item;
				lock (gate) {
					while (queue.Count == 0) {
						executing = false;
						Monitor.PulseAll (gate);
						Monitor.Wait (gate);
					}
					item = queue.Dequeue ();
					executing = true;
				}
				// Run inside a task on the UI scheduler, so that tasks started by UI code are counted.
				var t = new Task (item);
				t.RunSynchronously (Scheduler);
				if (t.Exception != null)
					ReportError (t.Exception.InnerException);
			}
		}

		internal static void ReportError (Exception e)
		{
			lock (Errors)
				Errors.Add (e);
			Console.Error.WriteLine ("[android] unhandled exception on the UI thread: " + e);
		}

		internal static void Post (Action action)
		{
			EnsureStarted ();
			lock (gate) {
				queue.Enqueue (action);
				Monitor.PulseAll (gate);
			}
		}

		// Runs the action on the UI thread and waits for it; exceptions are rethrown to the caller.
		internal static void Send (Action action)
		{
			if (IsUiThread) {
				action ();
				return;
			}
			Exception error = null;
			using (var done = new ManualResetEventSlim ()) {
				Post (() => {
					try { action (); } catch (Exception e) { error = e; } finally { done.Set (); }
				});
				done.Wait ();
			}
			if (error != null)
				throw new AggregateException (error);
		}

		internal static T Send<T> (Func<T> func)
		{
			T result = default (T);
			Send (() => { result = func (); });
			return result;
		}

		internal static bool IsIdle {
			get { lock (gate) return IdleLocked; }
		}

		static bool IdleLocked { get { return queue.Count == 0 && !executing && operations == 0 && tasks == 0; } }

		// Waits until the queue is empty, nothing runs and no async operation or UI-started task is outstanding.
		internal static bool WaitIdle (TimeSpan timeout)
		{
			EnsureStarted ();
			var end = DateTime.UtcNow + timeout;
			lock (gate) {
				while (!IdleLocked) {
					var left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero)
						return false;
					Monitor.Wait (gate, left < TimeSpan.FromMilliseconds (50) ? left : TimeSpan.FromMilliseconds (50));
				}
				return true;
			}
		}

		internal static void OperationStarted () { lock (gate) operations++; }
		internal static void OperationCompleted () { lock (gate) { operations--; Monitor.PulseAll (gate); } }
		internal static void TaskStarted () { lock (gate) tasks++; }
		internal static void TaskEnded () { lock (gate) { tasks--; Monitor.PulseAll (gate); } }
	}

	internal sealed class UiSynchronizationContext : SynchronizationContext
	{
		public override void Post (SendOrPostCallback d, object state) { UiThread.Post (() => d (state)); }
		public override void Send (SendOrPostCallback d, object state) { UiThread.Send (() => d (state)); }
		public override void OperationStarted () { UiThread.OperationStarted (); }
		public override void OperationCompleted () { UiThread.OperationCompleted (); }
		public override SynchronizationContext CreateCopy () { return this; }
	}

	// Current scheduler while UI work runs: tasks queued to it run on the thread pool and are counted until they end.
	internal sealed class UiTaskScheduler : TaskScheduler
	{
		protected override void QueueTask (Task task)
		{
			UiThread.TaskStarted ();
			ThreadPool.UnsafeQueueUserWorkItem (_ => {
				try {
					TryExecuteTask (task);
				} finally {
					UiThread.TaskEnded ();
				}
			}, null);
		}

		protected override bool TryExecuteTaskInline (Task task, bool taskWasPreviouslyQueued)
		{
			return TryExecuteTask (task);
		}

		protected override IEnumerable<Task> GetScheduledTasks () { return null; }
	}
}
