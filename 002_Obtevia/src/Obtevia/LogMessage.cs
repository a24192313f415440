using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obtevia.Log;

namespace Obtevia
{
    /// <summary>
    /// Level, area, UTC time and the logging context of one message.
    /// </summary>
    public class LogMessageHeader
    {
        public readonly QLogLevel LogLevel;
        public readonly QLogArea LogArea;
        public readonly DateTime TimeStamp;
        public readonly Context LogContext;

        public LogMessageHeader(QLogLevel logLevel, QLogArea logArea)
        {
            LogLevel = logLevel;
            LogArea = logArea;
            TimeStamp = DateTime.UtcNow;
            LogContext = Context.Current();
        }

        public override string ToString() => $"{TimeStamp:yyyy-MM-dd HH:mm:ss.fff} [{LogLevel}] [{LogArea}]";
    }

    /// <summary>
    /// One message handed to the log services, which write it as readable text or as JSON.
    /// </summary>
    public abstract class LogMessage
    {
        public readonly LogMessageHeader Header;

        protected LogMessage(LogMessageHeader header)
        {
            Header = header;
        }

        public abstract string ToReadableString();

        public abstract string ToJsonString();
    }

    /// <summary>
    /// A plain text message.
    /// </summary>
    public class TextLogMessage : LogMessage
    {
        public readonly string Message;

        public TextLogMessage(LogMessageHeader header, string message) : base(header)
        {
            Message = message;
        }

        public override string ToReadableString() => $"{Header} {Message}";

        public override string ToJsonString() => new JObject(
            new JProperty("time", Header.TimeStamp),
            new JProperty("level", Header.LogLevel.ToString()),
            new JProperty("area", Header.LogArea.ToString()),
            new JProperty("message", Message)).ToString(Formatting.None);
    }

    /// <summary>
    /// A recorded kernel operation; its JSON is the replay file's content.
    /// </summary>
    public class ReplayLogMessage : LogMessage
    {
        public readonly Replay Replay;

        public ReplayLogMessage(LogMessageHeader header, Replay replay) : base(header)
        {
            Replay = replay;
        }

        public override string ToReadableString() => $"{Header} Replay {Replay.ReplayName}";

        public override string ToJsonString() => Replay.GetReplayData().ToString(Formatting.Indented);
    }
}
