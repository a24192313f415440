using System.Collections.Generic;
using System.Threading;

namespace Obtevia.Log
{
    /// <summary>
    /// Who and what a log message or telemetry item belongs to: session, user, device, current
    /// operation and free properties. Each asynchronous flow sees the context set for it, or the
    /// process-wide default one.
    /// </summary>
    public class Context
    {
        private static readonly Context _default = new Context();
        private static readonly AsyncLocal<Context> _current = new AsyncLocal<Context>();

        public Session Session = new Session();
        public User User = new User();
        public Device Device = new Device();
        public Operation Operation = new Operation();
        public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

        public static Context Current() => _current.Value ?? _default;

        /// <summary>
        /// The process-wide context, current wherever no other was set.
        /// </summary>
        public static Context Instance => _default;

        /// <summary>
        /// Makes context the current one of this asynchronous flow; null goes back to the default.
        /// </summary>
        public static void SetCurrent(Context context) => _current.Value = context;

        public Dictionary<string, string> GetProperties()
        {
            lock (Properties)
                return new Dictionary<string, string>(Properties);
        }

        /// <summary>
        /// The context as envelope tags, under the tag names the monitoring service reads. Unset
        /// values are left out.
        /// </summary>
        public Dictionary<string, string> GetTags()
        {
            var tags = new Dictionary<string, string>();
            void Add(string key, string value)
            {
                if (!string.IsNullOrEmpty(value))
                    tags[key] = value;
            }
            Add("ai.session.id", Session?.Id);
            Add("ai.user.id", User?.Id);
            Add("ai.device.id", Device?.Id);
            Add("ai.device.locale", Device?.Locale);
            Add("ai.device.model", Device?.Model);
            Add("ai.device.oemName", Device?.OemName);
            Add("ai.device.os", Device?.OperatingSystem);
            Add("ai.device.type", Device?.Type);
            Add("ai.operation.id", Operation?.Id);
            Add("ai.operation.name", Operation?.Name);
            return tags;
        }
    }
}
