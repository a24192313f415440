using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    /// <summary>
    /// The record of one kernel operation: its inputs, settings and result, as JSON. A replay is
    /// created through ReplayFactory only when its level and area are being logged, filled by the
    /// operation, and written to the log services as a ReplayLogMessage when it is disposed.
    /// </summary>
    public abstract class Replay : IDisposable
    {
        /// <summary>
        /// JSON key of the factory name that ReplayFactory reads back to find the creator.
        /// </summary>
        public const string FactoryNameKey = "ReplayFactory";

        public static string Name => "Replay";

        public readonly QLogLevel Level;
        public readonly QLogArea Area;
        public string ReplayName { get; set; }
        public virtual string ReplayExtension => ".json";
        private bool _disposed;

        protected Replay(QLogLevel level, QLogArea area)
        {
            Level = level;
            Area = area;
            ReplayName = GetType().Name;
        }

        public abstract string GetFactoryName();

        protected abstract void GetReplayDataImpl(JObject result);

        public JObject GetReplayData()
        {
            var result = new JObject(new JProperty(FactoryNameKey, GetFactoryName()));
            GetReplayDataImpl(result);
            return result;
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            QLog.Instance.Log(this);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Makes the replays and readers of one kind, registered under the kind's factory name.
    /// </summary>
    public abstract class ReplayCreator
    {
        public readonly string Name;

        protected ReplayCreator(string name)
        {
            Name = name;
        }

        public abstract Replay MakeReplay(QLogLevel level, QLogArea area);

        public abstract ReplayReader MakeReplayReader(JObject data);
    }

    /// <summary>
    /// Reads a stored replay and fills the player that runs it again.
    /// </summary>
    public abstract class ReplayReader
    {
        public JObject JsonObject { get; }

        protected ReplayReader(JObject data)
        {
            JsonObject = data;
        }

        /// <summary>
        /// Reads the operation's data into the player; false when the data is incomplete.
        /// </summary>
        public abstract bool Parse();

        public abstract ReplayPlayer GetReplayPlayer(bool createIfNotExists);
    }

    /// <summary>
    /// Runs a parsed replay's operation again and checks the result against the recorded one.
    /// </summary>
    public abstract class ReplayPlayer
    {
        public readonly ReplayReader Reader;

        protected ReplayPlayer(ReplayReader reader)
        {
            Reader = reader;
        }

        public JObject ReplayContent => Reader?.JsonObject;

        public abstract Task<bool> RunReplay();

        public abstract bool ValidateResult();

        public virtual string Log() => string.Empty;

        public virtual string ReplayDataContents() => ReplayContent?.ToString() ?? string.Empty;
    }

    /// <summary>
    /// Finds the creators of every replay kind in this assembly and makes replays and readers by
    /// factory name.
    /// </summary>
    public static class ReplayFactory
    {
        private static readonly Lazy<Dictionary<string, ReplayCreator>> _creators = new(FindCreators);

        private static Dictionary<string, ReplayCreator> FindCreators()
        {
            var creators = new Dictionary<string, ReplayCreator>();
            var types = typeof(ReplayCreator).Assembly.GetTypes()
                .Where(t => typeof(ReplayCreator).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
            foreach (var type in types)
            {
                var creator = (ReplayCreator)Activator.CreateInstance(type);
                creators[creator.Name] = creator;
            }
            return creators;
        }

        public static IReadOnlyCollection<string> Names => _creators.Value.Keys;

        /// <summary>
        /// Null when nothing logs replays at this level and area, so recording costs nothing then,
        /// and when no creator has this name.
        /// </summary>
        public static Replay MakeReplay(string name, QLogLevel level, QLogArea area)
        {
            if (!QLog.Instance.IsEnabled(level, area))
                return null;
            return _creators.Value.TryGetValue(name, out var creator) ? creator.MakeReplay(level, area) : null;
        }

        /// <summary>
        /// The reader for a stored replay, chosen by the factory name it carries; null when the
        /// name is missing or unknown.
        /// </summary>
        public static ReplayReader MakeReplayReader(JObject data)
        {
            var name = data?[Replay.FactoryNameKey]?.ToString();
            if (name == null || !_creators.Value.TryGetValue(name, out var creator))
                return null;
            return creator.MakeReplayReader(data);
        }

        public static ReplayReader MakeReplayReader(string json) => MakeReplayReader(JObject.Parse(json));
    }
}
