// Stand-in for Android's main (UI) thread and its message queue: one thread runs, in order, all the work the app posts to it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace AndroidDevice
{
	/// <summary>
	/// The main thread. It is also the SynchronizationContext of that thread, so an await started
	/// there continues there. An exception escaping a posted piece of work is reported to Crashed
	/// (Android would end the app) and the loop goes on.
	/// </summary>
	public sealed class MainLoop : SynchronizationContext
	{
		readonly object gate = new object ();
		readonly Queue<Action> queue = new Queue<Action> ();
		readonly Thread thread;
		bool busy;
		bool stopped;
		long lastWork = Environment.TickCount64;

		public Action<Exception> Crashed;

		public MainLoop ()
		{
			thread = new Thread (Loop) { IsBackground = true, Name = "main" };
			thread.Start ();
		}

		public bool IsCurrent
		{
			get { return Thread.CurrentThread == thread; }
		}

		public override void Post (SendOrPostCallback d, object state)
		{
			Enqueue (() => d (state));
		}

		public override void Send (SendOrPostCallback d, object state)
		{
			Invoke (() => { d (state); return true; });
		}

		public override SynchronizationContext CreateCopy ()
		{
			return this;
		}

		public void Enqueue (Action action)
		{
			lock (gate)
			{
				queue.Enqueue (action);
				Monitor.PulseAll (gate);
			}
		}

		/// <summary>
		/// Runs f on the main thread and waits for its result; an exception thrown by f is thrown here.
		/// </summary>
		public T Invoke<T> (Func<T> f)
		{
			if (IsCurrent)
				return f ();
			T result = default (T);
			Exception error = null;
			using (var done = new ManualResetEventSlim ())
			{
				Enqueue (() => {
					try { result = f (); }
					catch (Exception e) { error = e; }
					finally { done.Set (); }
				});
				done.Wait ();
			}
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (error).Throw ();
			return result;
		}

		/// <summary>
		/// Waits until nothing has run for quietMs, nothing is queued and no web request is open, or
		/// until maxMs have passed. Returns whether it settled.
		/// </summary>
		public bool WaitSettled (int quietMs, int maxMs)
		{
			var watch = Stopwatch.StartNew ();
			while (true)
			{
				lock (gate)
				{
					if (queue.Count == 0 && !busy && HttpWatch.Open == 0 && Environment.TickCount64 - lastWork >= quietMs)
						return true;
				}
				if (watch.ElapsedMilliseconds > maxMs)
					return false;
				Thread.Sleep (20);
			}
		}

		public void Stop ()
		{
			Enqueue (() => stopped = true);
		}

		void Loop ()
		{
			SetSynchronizationContext (this);
			while (!stopped)
			{
				Action action;
				lock (gate)
				{
					while (queue.Count == 0)
						Monitor.Wait (gate);
					action = queue.Dequeue ();
					busy = true;
				}
				try
				{
					action ();
				}
				catch (Exception e)
				{
					Crashed?.Invoke (e);
				}
				lock (gate)
				{
					busy = false;
					lastWork = Environment.TickCount64;
				}
			}
		}
	}

	/// <summary>
	/// Counts the web requests in flight (through .NET's HttpClient diagnostics), so the device can
	/// wait for the app's loads before it shows a screen.
	/// </summary>
	sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
	{
		static int open;
		static IDisposable subscription;

		public static int Open
		{
			get { return Volatile.Read (ref open); }
		}

		public static void Install ()
		{
			if (subscription == null)
				subscription = DiagnosticListener.AllListeners.Subscribe (new HttpWatch ());
		}

		public void OnNext (DiagnosticListener listener)
		{
			if (listener.Name == "HttpHandlerDiagnosticListener")
				listener.Subscribe (this, name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
		}

		public void OnNext (KeyValuePair<string, object> e)
		{
			if (e.Key == "System.Net.Http.Request")
				Interlocked.Increment (ref open);
			else if (e.Key == "System.Net.Http.Response")
				Interlocked.Decrement (ref open);
		}

		public void OnError (Exception error)
		{
		}

		public void OnCompleted ()
		{
		}
	}
}
