using System;
using System.Collections.Generic;
using System.Threading;
using Obtevia.Telemetry;

namespace Obtevia
{
    /// <summary>
    /// The process-wide logger. Messages go to the registered log services whose level and area
    /// accept them; with no service registered nothing is enabled and nothing is built. Messages
    /// logged while the services are busy (a service that logs from inside its own LogImpl, or
    /// another thread) wait in the queue and are handed on right after.
    /// </summary>
    public sealed class QLog : QLogger
    {
        /// <summary>
        /// What LogError(), LogWarning() and the like hand out when their level is enabled:
        /// Message writes the text at that level in the current scope's area.
        /// </summary>
        public readonly struct Entry
        {
            public readonly QLogLevel Level;
            public readonly QLogArea Area;

            public Entry(QLogLevel level, QLogArea area)
            {
                Level = level;
                Area = area;
            }

            public void Message(string message) => Instance.Log(Level, Area, message);
        }

        public static QLog Instance { get; } = new QLog();

        public readonly LogScopeProvider LogScopeProvider;

        private readonly object _servicesLock = new object();
        private QLogService[] _services = Array.Empty<QLogService>();

        private readonly object _queueLock = new object();
        private Queue<Obtevia.LogMessage> _activeQueue = new Queue<Obtevia.LogMessage>();
        private Queue<Obtevia.LogMessage> _shadowQueue = new Queue<Obtevia.LogMessage>();
        private int _dispatching;

        private QLog()
        {
            LogScopeProvider = new LogScopeProvider();
        }

        #region services

        public static void AddService(QLogService service)
        {
            lock (Instance._servicesLock)
            {
                var services = new List<QLogService>(Instance._services) { service };
                Instance._services = services.ToArray();
            }
        }

        public static bool RemoveService(QLogService service)
        {
            lock (Instance._servicesLock)
            {
                var services = new List<QLogService>(Instance._services);
                var removed = services.Remove(service);
                Instance._services = services.ToArray();
                return removed;
            }
        }

        #endregion

        #region static entry points

        public static Entry? LogTrace() => LogMessage(QLogLevel.Trace);
        public static Entry? LogDebug() => LogMessage(QLogLevel.Debug);
        public static Entry? LogInformation() => LogMessage(QLogLevel.Information);
        public static Entry? LogWarning() => LogMessage(QLogLevel.Warning);
        public static Entry? LogError() => LogMessage(QLogLevel.Error);
        public static Entry? LogCritical() => LogMessage(QLogLevel.Critical);

        /// <summary>
        /// Null when no service takes messages of this level in the current scope's area, so
        /// "QLog.LogWarning()?.Message(text)" builds no text that nobody reads.
        /// </summary>
        public static Entry? LogMessage(QLogLevel level)
        {
            var area = Instance.LogScopeProvider.EffectiveLogArea();
            return Instance.IsEnabled(level, area) ? new Entry(level, area) : null;
        }

        public static void LogTelemetry(QLogLevel level, ITelemetry telemetry) => Instance.Log(level, telemetry);

        /// <summary>
        /// Opens a named scope under the current one; dispose it to close it.
        /// </summary>
        public static IDisposable NamedScope(QLogArea area, string name) => Instance.BeginNamedScope(area, name);

        /// <summary>
        /// A named scope that also records a telemetry event under its name.
        /// </summary>
        public static IDisposable TelemetryScope(QLogArea area, string name, Dictionary<string, object> parameters = null)
            => new TelemetryLoggerScope(Instance.LogScopeProvider.Current, area, name, parameters);

        public static StatMonitor.QLogStat GetStat()
        {
            lock (Instance._queueLock)
            {
                return new StatMonitor.QLogStat
                {
                    ActiveQueueCount = Instance._activeQueue.Count,
                    ShadowQueueCount = Instance._shadowQueue.Count
                };
            }
        }

        #endregion

        #region QLogger

        public bool IsEnabled(QLogLevel logLevel, QLogArea logAreaFlag)
        {
            foreach (var service in _services)
            {
                if (service.IsEnabled(logLevel, logAreaFlag))
                    return true;
            }
            return false;
        }

        public void Log(QLogLevel logLevel, string message) => Log(logLevel, LogScopeProvider.EffectiveLogArea(), message);

        public void Log(QLogLevel logLevel, QLogArea area, string message)
        {
            if (!IsEnabled(logLevel, area))
                return;
            var indent = LogScopeProvider.Current?.TextIndent ?? "";
            Enqueue(new TextLogMessage(new LogMessageHeader(logLevel, area), indent + message));
        }

        public void Log(Replay replay)
        {
            if (!IsEnabled(replay.Level, replay.Area))
                return;
            Enqueue(new ReplayLogMessage(new LogMessageHeader(replay.Level, replay.Area), replay));
        }

        public void Log(QLogLevel logLevel, ITelemetry telemetry)
        {
            var header = telemetry.Header ?? new LogMessageHeader(logLevel, LogScopeProvider.EffectiveLogArea());
            if (!IsEnabled(logLevel, header.LogArea))
                return;
            Enqueue(new TelemetryLogMessage(header, telemetry));
        }

        public IDisposable BeginNamedScope(QLogArea logAreaFlag, string name)
            => new Obtevia.NamedScope(LogScopeProvider.Current, logAreaFlag, name);

        #endregion

        /// <summary>
        /// Hands every queued message to the services.
        /// </summary>
        public void FlushQueue() => Dispatch();

        private void Enqueue(Obtevia.LogMessage message)
        {
            lock (_queueLock)
                _activeQueue.Enqueue(message);
            Dispatch();
        }

        /// <summary>
        /// Only one thread dispatches at a time; it swaps the queues and drains the shadow one
        /// until no message is left, so messages queued meanwhile are not lost.
        /// </summary>
        private void Dispatch()
        {
            if (Interlocked.CompareExchange(ref _dispatching, 1, 0) != 0)
                return;
            try
            {
                while (true)
                {
                    lock (_queueLock)
                    {
                        if (_activeQueue.Count == 0)
                            return;
                        (_activeQueue, _shadowQueue) = (_shadowQueue, _activeQueue);
                    }
                    while (true)
                    {
                        Obtevia.LogMessage message;
                        lock (_queueLock)
                        {
                            if (_shadowQueue.Count == 0)
                                break;
                            message = _shadowQueue.Dequeue();
                        }
                        foreach (var service in _services)
                            service.Log(message);
                    }
                }
            }
            finally
            {
                Volatile.Write(ref _dispatching, 0);
                // A message queued between the last check and the release is handed on here.
                bool pending;
                lock (_queueLock)
                    pending = _activeQueue.Count > 0;
                if (pending)
                    Dispatch();
            }
        }
    }

    /// <summary>
    /// Keeps the innermost open scope of each asynchronous flow. Scopes push themselves when they
    /// open and remove themselves when they close, giving the current scope back to their parent.
    /// </summary>
    public class LogScopeProvider
    {
        private readonly LoggerScope _root = new NamedScope(null, QLogArea.All, "Root");
        private readonly AsyncLocal<LoggerScope> _current = new AsyncLocal<LoggerScope>();

        public LoggerScope Current => _current.Value ?? _root;

        public void Push(LoggerScope scope) => _current.Value = scope;

        public void RemoveScope(LoggerScope scope, LoggerScope parent)
        {
            if (ReferenceEquals(_current.Value, scope))
                _current.Value = ReferenceEquals(parent, _root) ? null : parent;
        }

        /// <summary>
        /// The area of the innermost scope; All outside of any scope.
        /// </summary>
        public QLogArea EffectiveLogArea() => Current.LogArea;
    }
}
