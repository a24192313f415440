using System;
using System.ComponentModel;
using System.Threading;

namespace Teltazo.SolidsSharp.Core;

public class IwCanceledImportException : System.Exception
{
    public IwCanceledImportException()
    {
    }
}

/// <summary>
/// Provides a mechanism to expose and calculate progress along a task that can be split on multiple sub-tasks.
/// TaskPercentDone goes from 0% to 100% for the current task.
/// OverallPercentDone goes from 0% to 100% between multiple tasks and outer-tasks.
/// Exposes Thread-safety mechanism.
/// </summary>
public abstract class IwProgressTracker {

    //! Mechanism to check for calls that are not thread-safe
    public bool NotThreadSafeCallback { get; set; }

    //! Current operation
    public string CurrentOuterTaskName { get; set; }

    //! Current operation
    public IwExtent1d RangeOfCurrentOuterTask { get; set; }

    //! Current sub-operation
    public string CurrentTaskName { get; set; }

    //! Current sub-operation
    public IwExtent1d RangeOfCurrentTask
    {
        get => m_rangeOfCurrentTask;
        set => m_rangeOfCurrentTask = value;
    }
    /// <summary>
    /// This is a public field that backs RangeOfCurrentTask, so it can be written directly without
    /// going through the property.
    /// </summary>
    public IwExtent1d m_rangeOfCurrentTask;


    //! Percentage of the current sub-task that has been completed,
    // from 0.0 to 100.0 (arbitrarily)
    public double TaskPercentDone { get; set; }

    //! Percentage of the overall task that has been completed,
    // from 0.0 to 100.0 (arbitrarily). This should include the
    // completion percentage of all the sub-tasks that have completed up to
    // this point as well as the current task's completion percentage.
    // This number is passed to reportProgress on the BackgroundWorker (if used).
    public double OverallPercentDone { get; set; }

    //! Progress tracker supports multithreading in such a way that (NotThreadSafeCallback = false),
    // this will allow calling UpdateCurrentTaskPercentageThreaded from non-main threads.
    // As normally progress tracker serves to notify the main thread about progress status and it's main thread is busy executing work,
    // it will call, UpdateProgress and SetCancel with a "not thread-safe" notation within it's function call.
    // These calls are the caller's responsibility to make sure it is being invoked from the main thread.
    public BackgroundWorker worker;

    /// <summary>
    /// Constructor
    /// </summary>
    public IwProgressTracker()
    {
        RangeOfCurrentOuterTask = new IwExtent1d(0.0, 100.0);
        RangeOfCurrentTask = new IwExtent1d(0.0, 100.0);
        TaskPercentDone = 0.0;
        OverallPercentDone = 0.0;
        worker = null;
    }

    /// <summary>
    /// Constructor
    /// Progress tracker supports BackgroundWorker, it will periodically invoke 
    /// </summary>
    /// <param name="worker">Worker that receives the progress reports.</param>
    public IwProgressTracker(BackgroundWorker worker)
    {
        RangeOfCurrentOuterTask = new IwExtent1d(0.0, 100.0);
        RangeOfCurrentTask = new IwExtent1d(0.0, 100.0);
        TaskPercentDone = 0.0;
        OverallPercentDone = 0.0;
        this.worker = worker;
    }


    /// <summary>
    /// Overridable Progress Notify. Called whenever progress is updated.
    /// </summary>
    public abstract void ProgressNotify(string outerTaskName, string taskName, double taskPercentDone, double overallPercentDone);

    /// <summary>
    /// SetCurrentOuterTask sets the name of the current outer task, such as "Step 1/2: Processing CAD file",
    /// and the associated range of percentages of the overall process that this outer task corresponds to.
    /// For example, Step1/2 might correspond to 0-50, and Step 2/2 to 50-100.
    /// </summary>
    public void SetCurrentOuterTask(string outerTaskName, double minPercent, double maxPercent)
    {
        CurrentOuterTaskName = outerTaskName;
        RangeOfCurrentOuterTask = new IwExtent1d(minPercent, maxPercent);
    }

    /// <summary>
    /// SetCurrentTask sets the name of the current task, such as "Tessellating 50,000 faces",
    /// and the associated range of percentages of the overall process that this task corresponds to.
    /// For example, tesselation might correspond to the range 10-50, meaning those tasks occupy 40% of the overall process
    /// </summary>
    public void SetCurrentTask(string taskName, double minPercent, double maxPercent)
    {
        CurrentTaskName = taskName;
        RangeOfCurrentTask = new IwExtent1d(minPercent, maxPercent);
        TaskPercentDone = 0.0;
        // Overall progress jumps to the task's start, even if the previous task ended below it.
        OverallPercentDone = minPercent;
    }

    /// <summary>
    /// Advances the current task to its end in small steps when NotThreadSafeCallback is set,
    /// calling the Progress callback along the way.
    /// </summary>
    public void ItterateToTaskEnd()
    {
        if (NotThreadSafeCallback)
        {
            // 1000 steps of 0.001 each go through the integer-percent filter, so at most about 100
            // notifications are raised.
            for (var i = 0; i < 1000; i++)
            {
                UpdateCurrentTaskPercentage((i + 1.0) / 1000.0);
            }
        }
    }

    /// <summary>
    /// Thread-safe interface to setting the progress in a multi-theaded environment,
    /// Application can dispatch the events when UpdateProgress is called to call this function.
    /// This function only has an effect where NotThreadSafeCallback is false.
    /// </summary>
    public void UpdateCurrentTaskPercentageThreaded(double completionRatio)
    {
        if (!NotThreadSafeCallback)
        {
            // The truncation to whole percents limits notifications to one per percent step. For
            // example, a change from 12.4 to 12.9 produces no notify.
            var curProgress = (int)TaskPercentDone;
            TaskPercentDone = completionRatio * 100.0;
            var curProgressNew = (int)TaskPercentDone;

            // The task range maps the ratio into overall percent, and that result is then scaled
            // as a 0..1 fraction of the outer range. For example, a task range of 10-50 at 0.5
            // gives 30, and an outer range of 0-50 then gives 15.
            var withinTaskPercent = RangeOfCurrentTask.Evaluate(completionRatio);
            OverallPercentDone = RangeOfCurrentOuterTask.Evaluate(withinTaskPercent / 100.0);

            // Only forward progress is reported on this path, so a lower ratio updates the fields
            // without notifying.
            if (curProgress != curProgressNew)
            {
                if (curProgress < curProgressNew)
                {
                    ProgressNotify(CurrentOuterTaskName, CurrentTaskName, TaskPercentDone, OverallPercentDone);
                }
            }
        }
    }

    /// <summary>
    /// If optOverallPercent is not set, it sets the TaskPercentDone.
    /// If optOverallPercent is set, it directly reports it as the overall percent done.
    /// </summary>
    public void UpdateCurrentTaskPercentage(double completionRatio, double? optOverallPercent = null)
    {
        if (optOverallPercent == null)
        {
            var curProgress = (int)TaskPercentDone;
            TaskPercentDone = completionRatio * 100.0;
            var curProgressNew = (int)TaskPercentDone;

            var withinTaskPercent = RangeOfCurrentTask.Evaluate(completionRatio);
            OverallPercentDone = RangeOfCurrentOuterTask.Evaluate(withinTaskPercent / 100.0);

            // Unlike the threaded variant, this path also notifies when progress goes backwards.
            if (curProgress != curProgressNew)
            {
                ProgressNotify(CurrentOuterTaskName, CurrentTaskName, TaskPercentDone, OverallPercentDone);
            }
        }
        else
        {
            var overallPercent = optOverallPercent.Value;

            // TaskPercentDone is left untouched here, and the explicit overall value is not
            // stored.
            ProgressNotify(CurrentOuterTaskName, CurrentTaskName, TaskPercentDone, overallPercent);
        }
    }

    /// <summary>
    /// Marquee indicates that progress being reported is indeterminate.
    /// </summary>
    public virtual void SetMarquee(bool enableMarquee) { _ = enableMarquee; }
}


public class IwProgressPrinter : IwProgressTracker
{
    /// <summary>
    /// Consctructor
    /// </summary>
    public IwProgressPrinter(BackgroundWorker worker) : base(worker) { }

    /// <summary>
    /// Consctructor
    /// </summary>
    public IwProgressPrinter() { }
    
    /// <summary>
    /// Overridable Progress Notify. Called whenever progress is updated.
    /// </summary>
    public override void ProgressNotify(string outerTaskName, string taskName, double taskPercentDone, double overallPercentDone)
    {
        if (worker != null)
        {
            // Both percentages are truncated to whole numbers for the report.
            worker.ReportProgress((int)overallPercentDone, ((int)taskPercentDone).ToString() + "% of " + taskName);
            // The short sleep after each report yields the thread so the worker's progress handler
            // gets a chance to run.
            Thread.Sleep(1);
        }
    }
}
