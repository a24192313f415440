using System.Diagnostics;

namespace Obtevia
{
    /// <summary>
    /// A log scope with a name: while it is open, messages are logged in its area and indented one
    /// level deeper. Opening and closing are traced, the closing line with the elapsed time.
    /// </summary>
    public class NamedScope : LoggerScope
    {
        private readonly Stopwatch _stopwatch;

        public NamedScope(LoggerScope parent, QLogArea logAreaFlag, in string name) : base(parent, logAreaFlag, in name)
        {
            if (parent == null)
                return;
            QLog.Instance.Log(QLogLevel.Trace, LogArea, "Begin " + Name);
            IncreaseIndent();
            _stopwatch = Stopwatch.StartNew();
        }

        protected override void OnDisposeImpl()
        {
            if (_stopwatch == null)
                return;
            DecreaseIndent();
            QLog.Instance.Log(QLogLevel.Trace, LogArea, $"End {Name} ({_stopwatch.Elapsed.TotalMilliseconds:0.###} ms)");
        }
    }
}
