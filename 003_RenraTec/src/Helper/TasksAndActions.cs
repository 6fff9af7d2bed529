using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenraTec.Helper
{
	
	public class TasksAndActions
	{
		public static void StartAndWaitAllThrottled(IEnumerable<Task> tasksToRun, int maxActionsToRunInParallel, CancellationToken cancellationToken = new CancellationToken())
		{
			StartAndWaitAllThrottled(tasksToRun, maxActionsToRunInParallel, -1, cancellationToken);
		}
		public static void StartAndWaitAllThrottled(IEnumerable<Task> tasksToRun, int maxActionsToRunInParallel, int timeoutInMilliseconds, CancellationToken cancellationToken = new CancellationToken())
		{
			// Convert to a list of tasks so that we don't enumerate over it multiple times needlessly.
			var tasks = tasksToRun.ToList();

			// The semaphore limits how many tasks run at once, and each completion releases one
			// slot. The tasks must not be started yet, because Task.Start throws on a task that
			// has already started.
			using (var throttler = new SemaphoreSlim(maxActionsToRunInParallel))
			{
				var postTaskTasks = new List<Task>();

				// Have each task notify the throttler when it completes so that it decrements the number of tasks currently running.
				tasks.ForEach(t => postTaskTasks.Add(t.ContinueWith(tsk => throttler.Release())));

				// Start running each task.
				foreach (var task in tasks)
				{
					// Increment the number of tasks currently running and wait if too many are running.
					throttler.Wait(timeoutInMilliseconds, cancellationToken);

					cancellationToken.ThrowIfCancellationRequested();

					task.Start();
				}


				// Wait for all of the provided tasks to complete.
				// We wait on the list of "post" tasks instead of the original tasks, otherwise there is a potential race condition where the throttler's using block is exited before some Tasks have had their "post" action completed, which references the throttler, resulting in an exception due to accessing a disposed object.
				Task.WaitAll(postTaskTasks.ToArray(),cancellationToken);
			}
		}

		public static async Task StartAndWaitAllThrottledAsync(IEnumerable<Task> tasksToRun, int maxTasksToRunInParallel, CancellationToken cancellationToken = new CancellationToken())
		{
			await StartAndWaitAllThrottledAsync(tasksToRun, maxTasksToRunInParallel, -1, cancellationToken);
		}
		/// <summary>
		/// Async form of the same throttling. The final WhenAll does not observe the token.
		/// </summary>
		public static async Task StartAndWaitAllThrottledAsync(IEnumerable<Task> tasksToRun, int maxTasksToRunInParallel, int timeoutInMilliseconds, CancellationToken cancellationToken = new CancellationToken())
		{
			// Convert to a list of tasks so that we don't enumerate over it multiple times needlessly.
			var tasks = tasksToRun.ToList();

			using (var throttler = new SemaphoreSlim(maxTasksToRunInParallel))
			{
				var postTaskTasks = new List<Task>();

				// Have each task notify the throttler when it completes so that it decrements the number of tasks currently running.
				tasks.ForEach(t => postTaskTasks.Add(t.ContinueWith(tsk => throttler.Release())));

				// Start running each task.
				foreach (var task in tasks)
				{
				// Increment the number of tasks currently running and wait if too many are running.
				await throttler.WaitAsync(timeoutInMilliseconds, cancellationToken);
				cancellationToken.ThrowIfCancellationRequested();
					task.Start();
				}

				// Wait for all of the provided tasks to complete.
				// We wait on the list of "post" tasks instead of the original tasks, otherwise there is a potential race condition where the throttler's using block is exited before some Tasks have had their "post" action completed, which references the throttler, resulting in an exception due to accessing a disposed object.
				await Task.WhenAll(postTaskTasks.ToArray());
			}
		}
		public static void DoSomethingALotWithActionsThrottled()
		{
			
		}
	}
}
