using System;
using System.Collections.Generic;

namespace Obtevia
{
    /// <summary>
    /// Base of the log outputs registered with QLog.AddService. A service takes the messages at or
    /// above its level whose area shares a bit with its areas, and, when it names message types,
    /// only messages of those types.
    /// </summary>
    public abstract class QLogService : IDisposable
    {
        public QLogLevel LogLevel { get; set; }
        public QLogArea LogArea { get; set; }
        private readonly List<Type> _supportedMessageTypes;

        protected QLogService(QLogLevel logLevel, QLogArea logArea, List<Type> supportedMessageTypes)
        {
            LogLevel = logLevel;
            LogArea = logArea;
            _supportedMessageTypes = supportedMessageTypes;
        }

        public bool IsEnabled(QLogLevel level, QLogArea area)
            => level != QLogLevel.None && level >= LogLevel && (area & LogArea) != 0;

        public bool Supports(LogMessage message)
        {
            if (_supportedMessageTypes == null)
                return true;
            var type = message.GetType();
            foreach (var supported in _supportedMessageTypes)
            {
                if (supported.IsAssignableFrom(type))
                    return true;
            }
            return false;
        }

        public void Log(LogMessage message)
        {
            if (IsEnabled(message.Header.LogLevel, message.Header.LogArea) && Supports(message))
                LogImpl(message);
        }

        protected abstract void LogImpl(LogMessage msg);

        public abstract void Dispose(bool disposing);

        public abstract void Dispose();
    }

    /// <summary>
    /// A service that prints each message as one line of readable text.
    /// </summary>
    public abstract class TextLogService : QLogService
    {
        protected TextLogService(QLogLevel logLevel, QLogArea logArea, List<Type> supportedMessageTypes)
            : base(logLevel, logArea, supportedMessageTypes) { }

        protected override void LogImpl(LogMessage msg)
        {
            lock (this)
                PrintImpl(msg, msg.ToReadableString());
        }

        protected abstract void PrintImpl(LogMessage msg, string str);
    }
}
