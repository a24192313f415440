/*
 * Keeps a process-wide snapshot of log, web-request, memory and frame-rate figures in Instance,
 * which Gather refreshes from the other components.
 */
using System;
using System.Threading;

namespace Obtevia
{
	public class StatMonitor
	{
		public struct QWebRequestStat
		{
			public int ActiveRequestCount;
			public int PostponedRequestCount;
			public int TotalRequestCount;
			public int DroppedRequest;
			public int FailedRequest;

			public void Add( QWebRequestStat s )
			{
				ActiveRequestCount += s.ActiveRequestCount;
				PostponedRequestCount += s.PostponedRequestCount;
				TotalRequestCount += s.TotalRequestCount;
				DroppedRequest += s.DroppedRequest;
				FailedRequest += s.FailedRequest;
			}

			public void Reset()
			{
				ActiveRequestCount = 0;
				PostponedRequestCount = 0;
				DroppedRequest = 0;
				FailedRequest = 0;
			}
		}

		public struct QWebRequestBytesStat
		{
			public long BytesSent, BytesReceived;

			public void AddBytes( long bytesSent, long bytesReceived )
			{
				// Interlocked keeps concurrent additions to these fields atomic.
				Interlocked.Add(ref BytesSent, bytesSent);
				Interlocked.Add(ref BytesReceived, bytesReceived);
			}
		}

		public struct QLogStat
		{
			public int ActiveQueueCount;
			public int ShadowQueueCount;
		}

		public struct QMemoryStat
		{
			public long TotalMemory;
			public long PeakMemory;
		}

		public static StatMonitor Instance = new StatMonitor();
		public QMemoryStat MemoryStat;
		public QLogStat LogStat;
		public QWebRequestStat WebRequestStat;
		public QWebRequestBytesStat WebRequestBytesStat;

		public double FramesPerSecond;

		public static void Gather()
		{
			Instance.LogStat = QLog.GetStat();
			Instance.WebRequestStat = RequestManager.GetStat();
			Instance.GetMemory();

			// A null frame rate is stored as 0.
			Instance.FramesPerSecond = FPSCounter.Instance.GetFPS() ?? 0;
		}

		private void GetMemory()
		{
			// Whole MiB by integer division, so 5,500,000 bytes gives 5; passing false means no
			// collection is forced before measuring.
			MemoryStat.TotalMemory = GC.GetTotalMemory(false) / 1024 / 1024;
			// Running maximum over all Gather calls.
			MemoryStat.PeakMemory = Math.Max(MemoryStat.TotalMemory, MemoryStat.PeakMemory);
		}
	}
}
