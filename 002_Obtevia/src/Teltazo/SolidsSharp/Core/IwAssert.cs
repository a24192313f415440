/*
 * Static helpers for checking conditions, plus routines that gather machine and environment
 * details into in-memory text. NotNull calls Throw, which lists up to ten stack frames and then
 * throws a computation or invalid-data exception depending on the level. IsTrue, the zero checks,
 * NotZeroVector and RangeCheck all hand a failed condition to Fails, whose body is empty, so those
 * checks return normally. The two gathering routines write to a MemoryStream and close it.
 * UploadProgramStartRegistration runs at most once, and UploadErrorToFTP runs only while
 * m_uploadError is true.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
namespace Teltazo.SolidsSharp.Core
{
    public static class IwAssert
    {
        /// <summary>
        /// Given the text built in UploadErrorToFTP as outputFilename, returns a stream whose bytes
        /// are appended to the error data.
        /// </summary>
        public delegate MemoryStream ErrorInfoCallback(string outputFilename);

        /// <summary>
        /// Set when registration starts and again in its catch, so a second call does nothing even
        /// if the first one threw.
        /// </summary>
        private static bool m_registeredAlready = false;
        /// <summary>
        /// Gates UploadErrorToFTP: while false, it returns without doing anything.
        /// </summary>
        private static bool m_uploadError = false;
        public static bool DisableMessages;

        public static ErrorInfoCallback ErrorMemoryStream
        {
            get;
            set;
        }

        public static void IsTrue(bool assertValid)
        {
            if (!assertValid) Fails();
        }

        /// <summary>Fails with the message when the condition does not hold.</summary>
        public static void IsTrue(bool assertValid, string msg)
        {
            if (!assertValid) Fails(msg);
        }

        public static void IsTrueDebugThrow(bool assertValid) { }

        [DebuggerHidden]
        public static void NotNull(object obj)
        {
            if (obj == null)
                Throw(IwThrowExceptions.InvalidNullObject);
        }

        [DebuggerHidden]
        public static void GreaterThanZero(double dValue)
        {
            // Zero itself fails, because the test is <= 0.
            if (dValue <= 0.00) Fails();
        }

        [DebuggerHidden]
        public static void GreaterThanOrEqualToZero(double dValue)
        {
            if (dValue < 0.00) Fails();
        }

        [DebuggerHidden]
        public static void NotZeroVector(IwVector3d p1)
        {
            // A squared length below 1e-20 means a length below 1e-10.
            if (p1.LengthSquared() < 1e-20) Fails();
        }

        public static void Throw(IwThrowExceptions errorLevel)
        {
            // Caps how many stack frames are written into the message.
            int MAX_LENGTH = 10;
            var exc = new IwException("Assert Failure");
            var stackTrace = new StackTrace(0, true);
            var determinismMsg = new StringBuilder();
            determinismMsg.Append("IwAssert.Throw" + "********************************************************" + "\n");
            // Each frame is written as file(line,column): method, and frames with no symbol
            // information give a null file name and zero positions.
            for (var i = 0; i < Math.Min(stackTrace.FrameCount, MAX_LENGTH); i++)
            {
                var frame = stackTrace.GetFrame(i);
                determinismMsg.Append(frame.GetFileName());
                determinismMsg.Append("(");
                determinismMsg.Append(frame.GetFileLineNumber());
                determinismMsg.Append(",");
                determinismMsg.Append(frame.GetFileColumnNumber());
                determinismMsg.Append("):");
                determinismMsg.Append(" ");
                determinismMsg.Append(frame.GetMethod());
                determinismMsg.AppendLine();
            }

            var throwMsg = "IwAssert.Throw";
            // ComputationError throws IwComputationFailure, and every other level throws
            // IwInvalidDataException.
            switch (errorLevel)
            {
                case IwThrowExceptions.ComputationError: throw new IwComputationFailure(throwMsg);
                default: throw new IwInvalidDataException(throwMsg);
            }
        }

        public static void Fails()
        {
            Fails("");
        }

        public static void Fails(string msg)
        {
        }

        public static void UploadProgramStartRegistration()
        {
            if (!m_registeredAlready)
            {
                try
                {
                    // Set before any work, so the routine runs only once even if a later step
                    // throws.
                    m_registeredAlready = true;
                    var info = new StringBuilder();
                    info.Append(Environment.UserName);
                    info.Append("-");
                    info.Append(Environment.MachineName);
                    info.Append("-");
                    info.Append(DateTime.Now.Month);
                    info.Append("-");
                    info.Append(DateTime.Now.Day);
                    info.Append("-");
                    info.Append(DateTime.Now.Year);
                    info.Append("-");
                    info.Append(DateTime.Now.TimeOfDay);
                    var strInfo = info.ToString();

                    var errorInfoMem = new MemoryStream();
                    var streamWriter = new StreamWriter(errorInfoMem);

                    streamWriter.WriteLine(Environment.UserName);
                    streamWriter.WriteLine(Environment.MachineName);
                    streamWriter.WriteLine(Environment.OSVersion);
                    streamWriter.WriteLine(Environment.MachineName);
                    streamWriter.WriteLine("Number of cores: {0}", Environment.ProcessorCount);
                    streamWriter.WriteLine(System.Globalization.CultureInfo.GetCultureInfo("en-US").EnglishName);
                    streamWriter.WriteLine();
                    streamWriter.Flush();

                    // The stream is rewound and then closed together with its writer, so nothing
                    // outlives this block.
                    errorInfoMem.Seek(0, SeekOrigin.Begin);
                    errorInfoMem.Close();
                    streamWriter.Close();
                }
                catch (Exception)
                {
                    m_registeredAlready = true;
                }
            }
        }

        static void UploadErrorToFTP(object callStack)
        {
            if(m_uploadError)
            { 
                try
                {
                    var info = new StringBuilder();
                    info.Append(Environment.UserName);
                    info.Append(",");
                    info.Append(Environment.MachineName);
                    info.Append(",");
                    info.Append(DateTime.Now.Month);
                    info.Append("-");
                    info.Append(DateTime.Now.Day);
                    info.Append("-");
                    info.Append(DateTime.Now.Year);
                    info.Append("-");
                    info.Append(DateTime.Now.TimeOfDay);
                    var strInfo = info.ToString();

                    var errorInfoMem = new MemoryStream();
                    var streamWriter = new StreamWriter(errorInfoMem);
                    streamWriter.WriteLine(Environment.OSVersion);
                    streamWriter.WriteLine(Environment.MachineName);
                    streamWriter.WriteLine("Number of cores: {0}", Environment.ProcessorCount);
                    streamWriter.WriteLine(System.Globalization.CultureInfo.GetCultureInfo("en-US").EnglishName);
                    streamWriter.WriteLine();


                    // The call stack is written only when it was passed as a string, and any other
                    // object is ignored.
                    var callStackInfo = callStack as string;
                    if (callStackInfo != null)
                        streamWriter.Write(callStackInfo);

                    if (ErrorMemoryStream != null)
                    {
                        var dataInfo = ErrorMemoryStream(strInfo);
                        if (dataInfo != null)
                        {
                            // The writer's buffered text is flushed first, so it comes before the
                            // callback's raw bytes in the stream.
                            streamWriter.Flush();
                            // GetBuffer can be longer than the data, so only the first Length
                            // bytes are copied.
                            errorInfoMem.Write(dataInfo.GetBuffer(), 0, (int)dataInfo.Length);
                        }
                    }
                    streamWriter.Flush();

                    errorInfoMem.Seek(0, SeekOrigin.Begin);
                    errorInfoMem.Close();
                    streamWriter.Close();
                }
                catch (Exception) { /*no op*/ }
            }
        }

        /// <summary>
        /// Both bounds are inclusive: RangeCheck(0, 5, 5) passes, while RangeCheck(0, 6, 5) fails.
        /// </summary>
        [DebuggerHidden]
        public static void RangeCheck(int lower, int middle, int upper)
        {
            if (middle < lower || middle > upper) Fails();
        }

        [DebuggerHidden]
        public static void RangeCheck(double lower, double middle, double upper)
        {
            if (middle < lower || middle > upper) Fails();
        }


        public static void Warning(string message)
        {
        }
        public static void Message(string message)
        {
        }
    }

}
