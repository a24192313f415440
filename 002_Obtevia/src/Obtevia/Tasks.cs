using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia;

/// <summary>
/// Work scheduled to run later, apart from the caller's flow (procedures and background runners
/// hand their work here). Each piece runs on the thread pool; an exception it throws is logged,
/// not rethrown. WhenAllScheduled waits until everything scheduled so far, and everything that
/// schedules, has finished.
/// </summary>
public static class Tasks
{
    private static readonly object _lock = new();
    private static readonly List<Task> _scheduled = new();

    public static void Schedule(Func<Task> work)
    {
        Task task = Task.Run(async () =>
        {
            try
            {
                await work();
            }
            catch (Exception e)
            {
                QLog.LogError()?.Message("Scheduled task failed: " + e);
            }
        });
        lock (_lock)
        {
            _scheduled.RemoveAll(t => t.IsCompleted);
            _scheduled.Add(task);
        }
    }

    public static async Task WhenAllScheduled()
    {
        while (true)
        {
            Task[] pending;
            lock (_lock)
            {
                _scheduled.RemoveAll(t => t.IsCompleted);
                pending = _scheduled.ToArray();
            }
            if (pending.Length == 0) return;
            await Task.WhenAll(pending);
        }
    }
}
