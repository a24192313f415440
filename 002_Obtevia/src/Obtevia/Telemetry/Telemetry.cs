using System;
using System.Collections.Generic;

namespace Obtevia.Telemetry
{
	/// <summary>
	/// Base object for telemetry clients.
	/// </summary>
	public abstract class BaseTelemetry : ITelemetry
	{
		public LogMessageHeader Header {get;set;}
		public string Name;
		public Dictionary<string, string> DataProperties;
		public Dictionary<string, string> BaseDataProperties;
		
		public BaseTelemetry(LogMessageHeader header)
		{
			DataProperties = new Dictionary<string, string>();
			BaseDataProperties = new Dictionary<string, string>();
			Header = header;
		}

		/// <summary>
		/// Constructor which takes a name as its parameter.
		/// </summary>
		/// <param name="name"></param>
		public BaseTelemetry(LogMessageHeader header, string name)
		{
			Name = name;
			DataProperties = new Dictionary<string, string>();
			BaseDataProperties = new Dictionary<string, string>();
			Header = header;
		}
		
		public string ToReadableString()
		{
			return $"Name: {Name}";
		}
		
		public abstract IEnvelope ToEnvelope();
		
		/// <summary>
		/// None, Trace and Debug all become Verbose, and Unreliable is reported as Error. Any
		/// undefined level value throws.
		/// </summary>
		public static SeverityLevel Convert(QLogLevel level)
		{
			return level switch
			{
				QLogLevel.None => SeverityLevel.Verbose,
				QLogLevel.Trace => SeverityLevel.Verbose,
				QLogLevel.Debug => SeverityLevel.Verbose,
				QLogLevel.Information => SeverityLevel.Information,
				QLogLevel.Warning => SeverityLevel.Warning,
				QLogLevel.Unreliable => SeverityLevel.Error,
				QLogLevel.Error => SeverityLevel.Error,
				QLogLevel.Critical => SeverityLevel.Critical,
				_ => throw new ArgumentException("Unknown LogLevel")
			};
		}
	}

	/// <summary>
	/// Telemetry object used to track events. 
	/// </summary>
	public class EventTelemetry : BaseTelemetry
	{
		public double Value;
		public Dictionary<string, double> Metrics;

		/// <summary>
		/// Constructor.
		/// </summary>
		public EventTelemetry(LogMessageHeader header) : base(header)
		{
			Metrics = new Dictionary<string, double>();
		}

		/// <summary>
		/// Constructor which takes a name as its parameter.
		/// </summary>
		/// <param name="name"></param>
		public EventTelemetry(LogMessageHeader header, string name) : base(header, name)
		{
			Metrics = new Dictionary<string, double>();
		}

		/// <summary>
		/// Creates a new EventEnvelope instance with the correct telemetry object set.
		/// </summary>
		/// <returns></returns>
		public override IEnvelope ToEnvelope()
		{
			return new EventEnvelope(this);
		}
	}

	/// <summary>
	/// Exception information.
	/// </summary>
	public class ExceptionTelemetry : BaseTelemetry
	{
		/// <summary>
		/// Structure representing a single stack frame.
		/// </summary>
		public struct StackFrame
		{
			/// <summary>
			/// Function call depth.
			/// </summary>
			public int Level;
			/// <summary>
			/// Full name of the type declaring the method.
			/// </summary>
			public string Method;
			/// <summary>
			/// Full name of the assembly declaring the method.
			/// </summary>
			public string Assembly;
			/// <summary>
			/// Source file where the method is defined.
			/// </summary>
			public string FileName;
			/// <summary>
			/// Line number in the source file.
			/// </summary>
			public int Line;
		}

		/// <summary>
		/// Severity level of this exception.
		/// </summary>
		public SeverityLevel SeverityLevel;

		/// <summary>
		/// Exception class name.
		/// </summary>
		public string TypeName;

		/// <summary>
		/// Exception's message.
		/// </summary>
		public string Message;

		/// <summary>
		/// Exception ID.
		/// </summary>
		public string ProblemId;

		/// <summary>
		/// Whether parsed stack frames are available.
		/// </summary>
		public bool HasFullStack;

		/// <summary>
		/// Structure with stack frame values.
		/// </summary>
		public StackFrame[] ParsedStack;

		/// <summary>
		/// Constructor which takes an Exception as its parameter.
		/// </summary>
		/// <param name="exception">The exception that occured</param>
		public ExceptionTelemetry(LogMessageHeader header, Exception exception) : base(header)
		{
			// Passing a null exception throws here.
			Message = exception.Message;
			TypeName = exception.GetType().FullName;
			ProblemId = null;
			HasFullStack = false;
			ParsedStack = null;
			SeverityLevel = Convert(header.LogLevel);
			
			// The stack trace is built from the exception, not the current thread, so it shows
			// where the exception was thrown.
			var trace = new System.Diagnostics.StackTrace(exception);
			var frames = trace.GetFrames();
			
			if(frames != null && frames.Length > 0)
			{
				// Set problem ID to top frame
				var topFrame = frames[0];
				if (topFrame != null)
				{
					var topMethod = topFrame.GetMethod();
					if (topMethod != null && topMethod.DeclaringType != null)
					{
						string className = topMethod.DeclaringType.FullName;
						ProblemId = $"{TypeName} at {className}";
					}
					else
					{
						ProblemId = $"{TypeName} at <Unknown>";
					}

					// Set stack frames
					HasFullStack = true;
					// At most 100 frames are kept; a deeper stack is cut off and the deepest
					// frames are dropped.
					int framesCount = Math.Min(StackFramesLimit, frames.Length);
					ParsedStack = new StackFrame[framesCount];

					for (int i = 0; i < framesCount; i++)
					{
						var frame = frames[i];

						// Level is the index in the kept array, with 0 being the throw site.
						ParsedStack[i].Level = i;

						var declaringType = frame.GetMethod()?.DeclaringType;
						ParsedStack[i].Method = declaringType?.FullName  ?? "<Unknown>";
						ParsedStack[i].Assembly = declaringType?.Assembly.FullName  ?? "<Unknown>";
						ParsedStack[i].FileName = frame.GetFileName() ?? "<Unknown>";
						// Returns 0 when no symbol file is available.
						ParsedStack[i].Line = frame.GetFileLineNumber();
					}
				}

				// This applies only when the top frame was null, so the raw trace text is sent in
				// place of parsed frames.
				if (!HasFullStack && !string.IsNullOrEmpty(exception.StackTrace))
				{
					BaseDataProperties ??= new Dictionary<string, string>();
					BaseDataProperties["stackTrace"] = trace.ToString();
				}
			}

			if (exception.InnerException != null)
			{
				BaseDataProperties ??= new Dictionary<string, string>();
				// Only the message of the first inner exception is kept; its type and stack are
				// not.
				BaseDataProperties["innerException"] = exception.InnerException.Message;
			}
		}

		public override IEnvelope ToEnvelope()
		{
			return new ExceptionEnvelope(this);
		}

		private const int StackFramesLimit = 100;
	}


	/// <summary>
	/// Represents a Request telemetry item.
	/// </summary>
	public class RequestTelemetry : BaseTelemetry
	{
		public Dictionary<string, double> Measurements;
		
        public string Id;
        
        public string Url;
		
        public TimeSpan Duration;
		
        public string ResponseCode;
		
		public bool Success;

		public DateTimeOffset StartTime;

		/// <summary>
		/// The url becomes the telemetry name as well. Each instance gets a new random Id.
		/// </summary>
		public RequestTelemetry(LogMessageHeader header, string url, DateTimeOffset startTime, TimeSpan duration, string responseCode, bool success) : base(header, url)
		{
			Id = Guid.NewGuid().ToString();
			Url = url;
			Duration = duration;
			ResponseCode = responseCode;
			Success = success;
			StartTime = startTime;
		}


		public override IEnvelope ToEnvelope()
		{
			return new RequestEnvelope(this);
		}
	}
	
	/// <summary>
	/// Represents a trace telemetry log item.
	/// </summary>
	public class TraceTelemetry : BaseTelemetry
	{
		/// <summary>
		/// Contains extra key/value data.
		/// </summary>
		public Dictionary<string, double> Measurements;
		
		public string Message;

		/// <summary>
		/// The message doubles as the Name.
		/// </summary>
		public TraceTelemetry(LogMessageHeader header, string message)
			: base(header, message)
		{
			Message = message;
		}

		/// <summary>
		/// Creates a TraceEnvelope instance and sets the appropriate
		/// Telemetry property.
		/// </summary>
		/// <returns></returns>
		public override IEnvelope ToEnvelope()
		{
			return new TraceEnvelope(this);
		}
	}
}
