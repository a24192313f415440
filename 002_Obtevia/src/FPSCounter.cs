/*
 * Estimates frames per second over a sliding window of roughly one second. Each measurement is
 * added to a pending bucket, which is pushed onto a queue once it spans at least 0.1 s. The oldest
 * buckets are then dropped while the remaining time still reaches a second. One shared instance is
 * exposed through Instance.
 */
using System.Collections.Generic;

public class FPSCounter
{

    private readonly double _maxRecentTime = 0.1;
    private readonly double _maxTotalTime = 1.0;
    private readonly Queue<(double time, int frames)> _queue =
        new Queue<(double time, int frames)>();
    private int _queuedFrames = 0;
    private double _queuedTime = 0.0;
    private int _recentFrames = 0;
    private double _recentTime = 0.0;
    private static FPSCounter _perf = new FPSCounter();

    public static FPSCounter Instance
    {
        get
        {
            return _perf;
        }
    }

    public void AddMeasurement(double elapsedTime, int nbFrames)
    {
        _recentTime += elapsedTime;
        _recentFrames += nbFrames;
        // Commit the recent measurements to queue when their time is over
        if (_recentTime >= _maxRecentTime)
        {
            _queue.Enqueue((_recentTime, _recentFrames));
            _queuedTime += _recentTime;
            _queuedFrames += _recentFrames;
            _recentTime = 0.0;
            _recentFrames = 0;
        }

        // Trim measures too old
        trimBufferData();

    }

    private void trimBufferData()
    {
        while (_queue.Count > 0)
        {
            var data = _queue.Peek();
            // Drop the oldest bucket only if the window would still cover a full second without
            // it: with 1.05 s queued, 0.02 s recent and an oldest bucket of 0.1 s, only 0.97 s
            // would remain, so that bucket is kept.
            bool tooOld = _recentTime + _queuedTime - data.time >= _maxTotalTime;
            if (tooOld)
            {
                _queuedTime -= data.time;
                _queuedFrames -= data.frames;
                _queue.Dequeue();
            }
            else
                break;
        }
    }

    public double? GetFPS()
    {
        double totalTime = _recentTime + _queuedTime;
        int totalFrames = _recentFrames + _queuedFrames;
        if (totalTime < 1E-15)
            return 1000000; //test if zero, return 1000000 => this shouldn't happen
        return totalFrames / totalTime;
    }

}
