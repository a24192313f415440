/*
 * Writes each message to an optional TextWriter, tagged with the caller's method, file name and
 * line; without a writer, reporting does nothing.
 */
using System.IO;

namespace OblaVio.BrepCompare
{
    public struct Reporter
    {
        public Reporter(TextWriter writer)
        {
            Writer = writer;
        }

        public TextWriter Writer { get; set; }

        public void Report(string message)
        {
            if (Writer == null)
                return;

            // Frame 1 is the method that called Report, not Report itself.
            var stackTrace = new System.Diagnostics.StackFrame(1, true);
            Writer.WriteLine(message + " [in " + stackTrace.GetMethod().Name + " " + string.Format("at {0}:{1}]", Path.GetFileName(stackTrace.GetFileName()), stackTrace.GetFileLineNumber()));
        }
    }
}
