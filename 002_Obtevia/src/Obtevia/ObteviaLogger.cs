/*
 * Defines ordered log severity levels, bit-flag log areas and the QLogger interface. A logger
 * writes plain messages, replays and telemetry, checks whether a level is enabled for an area, and
 * opens named scopes tied to an area that end when disposed.
 */
using System;
using Obtevia.Telemetry;

namespace Obtevia
{
    public enum QLogLevel
    {
        None,
        Trace,
        /// <summary>
        /// Aliases share numbers: TelemetryDetailed equals Trace (1) and TelemetryBasic equals
        /// Information (3), so a value's name may come out as either alias.
        /// </summary>
        TelemetryDetailed = Trace,
        Debug,
        Information,
        TelemetryBasic = Information,
        Warning,
        Unreliable,
        /// <summary>
        /// Severities run None 0 through Critical 7, so Error (6) and its alias NoOutput sit just
        /// below Critical.
        /// </summary>
        Error,
        /// <summary>
        /// Severity from which a calculation gives no output: equal to Error.
        /// </summary>
        NoOutput = Error,
        Critical
    }

    [Flags]
    public enum QLogArea
    {
        eNone = 0,
        SolidsKernel = 1,
        SolidsExtensions = 2,
        SolidsAll = SolidsKernel | SolidsExtensions,
        Tonic = 4,
        DataOperations = 8,
        Calc = 16,
        Model = 32,
        UtilityApp = 64,
        DataAccess = 128,
        Testing = 256,
        ObteviaAPI = 512,
        ObteviaClient = 1024,
        ObteviaJobWorker = 2048,
        ObteviaExport = 4096,
        /// <summary>
        /// All ORs every area bit from 1 through 4096, which gives 8191; eNone is 0 and adds
        /// nothing.
        /// </summary>
        All = ObteviaAPI | ObteviaClient | ObteviaJobWorker | DataAccess | SolidsAll | Tonic | DataOperations | Calc | Model | UtilityApp | Testing | ObteviaExport,
    }

    public interface QLogger
    {
        void Log(QLogLevel logLevel, string message);
        void Log(Replay replay);
        void Log(QLogLevel logLevel, ITelemetry telemetry);

        bool IsEnabled(QLogLevel logLevel, QLogArea logAreaFlag);

        IDisposable BeginNamedScope(QLogArea logAreaFlag, string name);
    }
}
