/*
 * Runs a sequence of task generators one at a time through Tasks.Schedule, pulling the next
 * generator only after the previous task has finished. It can be paused, resumed or cancelled
 * between tasks. Nothing runs until Resume is first called. Every state change happens under
 * _lock, and _isContinuationScheduled marks a task in flight, so Resume and Cancel never start a
 * second chain.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Obtevia;

public class ConcurrentBackgroundTaskRunner
{
    private IEnumerator<Func<Task>> _subtaskGenerators;
    private Func<Task> _onCancel;
    private bool _isPaused;
    private bool _isCancellationRequested;
    /// <summary>
    /// True while a scheduled task's completion will call ScheduleNextTask. Resume and Cancel start
    /// the chain themselves only when it is false.
    /// </summary>
    private bool _isContinuationScheduled;
    public bool IsFinished { get; private set; }
    public int NumberOfFinishedTasks;
    private readonly Lock _lock = new();

    public ConcurrentBackgroundTaskRunner(IEnumerable<Func<Task>> subtaskGenerators)
    {
        _subtaskGenerators = subtaskGenerators.GetEnumerator();
    }

    public void Resume()
    {
        lock (_lock)
        {
            if (_isCancellationRequested || IsFinished)
                return;
            _isPaused = false;
            if (!_isContinuationScheduled)
                ScheduleNextTask();
        }
    }

    public void Pause()
    {
        lock (_lock)
        {
            if (_isCancellationRequested || IsFinished)
                return;
            // The pause takes effect after the running task finishes, when the next step sees the
            // flag and stops the chain.
            _isPaused = true;
        }
    }

    public void Cancel(Func<Task> onCancel = null)
    {
        lock (_lock)
        {
            // Repeated calls keep the first onCancel. Clearing the pause flag lets a paused runner
            // still reach the cancellation branch.
            if (_isCancellationRequested)
                return;
            _isCancellationRequested = true;
            _onCancel = onCancel;
            _isPaused = false;
            if (!_isContinuationScheduled)
                ScheduleNextTask();
        }
    }

    private void DisposeEnumerator()
    {
        _subtaskGenerators?.Dispose();
        _subtaskGenerators = null;
    }

    /// <summary>
    /// Must be called while holding _lock.
    /// </summary>
    private void ScheduleNextTask()
    {
        if (_isCancellationRequested)
        {
            if (_onCancel != null)
                Tasks.Schedule(_onCancel);
            _isContinuationScheduled = false;
            DisposeEnumerator();
            return;
        }

        if (_isPaused)
        {
            _isContinuationScheduled = false;
            return;
        }

        Func<Task> currentTaskGenerator = null;
        // An exception from MoveNext leaves no generator, which ends the sequence as if it had
        // been exhausted.
        try
        {
            if (_subtaskGenerators != null && _subtaskGenerators.MoveNext())
                currentTaskGenerator = _subtaskGenerators.Current;
        }
        catch (Exception)
        {
            // No-op
        }

        if (currentTaskGenerator != null)
        {
            Tasks.Schedule(async () =>
            {
                try
                {
                    // A task already queued when Cancel arrives is skipped, but its finally still
                    // counts it and moves on to the cancellation branch.
                    if (!_isCancellationRequested)
                        await currentTaskGenerator();
                }
                finally
                {
                    // This runs even when the generator throws, so a failing task still counts as
                    // finished and the chain continues.
                    lock (_lock)
                    {
                        NumberOfFinishedTasks++;
                        ScheduleNextTask();
                    }
                }
            });
            _isContinuationScheduled = true;
        }
        else
        {
            _isContinuationScheduled = false;
            // IsFinished is set only when the sequence runs out, not on cancellation.
            IsFinished = true;
            DisposeEnumerator();
        }
    }

    private class Lock;
}
