/*
 * Turns an ExceptionTelemetry into the nested objects Json.NET serializes for an exception item.
 * ExceptionData holds the base type and the outer properties. ExceptionBaseData holds the problem
 * id, severity, version and one ExceptionDetails. ExceptionDetails holds the message, type name
 * and copied stack frames. Scalar values are read once at construction, so later changes to the
 * telemetry do not reach the payload, while the property dictionaries are shared by reference
 * rather than copied.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtevia.Telemetry
{
    /// <summary>
    /// System variables for a telemetry item.
    /// </summary>
    [Serializable]
    public class ExceptionData
    {
        [JsonProperty(PropertyName = "baseType")]
        public string BaseType;
        [JsonProperty(PropertyName = "baseData")]
        public ExceptionBaseData BaseData;
        [JsonProperty(PropertyName = "properties")]
        public Dictionary<string, string> Properties;

        public ExceptionData(ExceptionTelemetry exceptionTelemetry)
        {
            BaseType = ExceptionEnvelope.Type;
            BaseData = new ExceptionBaseData(exceptionTelemetry);
            Properties = exceptionTelemetry.DataProperties;
        }
    }

    [Serializable]
    public class ExceptionBaseData
    {
        [JsonProperty(PropertyName = "exceptions")]
        public ExceptionDetails[] Exceptions;
        [JsonProperty(PropertyName = "properties")]
        public Dictionary<string, string> Properties;
        [JsonProperty(PropertyName = "problemId")]
        public string ProblemId;
        [JsonProperty(PropertyName = "severityLevel")]
        public SeverityLevel SeverityLevel;
        /// <summary>
        /// Ver starts at 2 and no constructor here changes it.
        /// </summary>
        [JsonProperty(PropertyName = "ver")]
        public int Ver = 2;

        public ExceptionBaseData(ExceptionTelemetry exceptionTelemetry)
        {
            ProblemId = exceptionTelemetry.ProblemId;
            Properties = exceptionTelemetry.BaseDataProperties;
            SeverityLevel = exceptionTelemetry.SeverityLevel;

            var details = new ExceptionDetails(exceptionTelemetry.Message,
                                               exceptionTelemetry.TypeName,
                                               exceptionTelemetry.HasFullStack,
                                               exceptionTelemetry.ParsedStack);

            // Exceptions always holds exactly one entry, built from the telemetry's own exception;
            // no entry is added for an inner exception.
            Exceptions = new[] {details};
        }
    }

    /// <summary>
    /// Serializable twin of ExceptionTelemetry.StackFrame with JSON names; being a struct, it lives
    /// inside the array and is filled in place.
    /// </summary>
    [Serializable]
    public struct StackFrame
    {
        [JsonProperty(PropertyName = "level")]
        public int Level;
        [JsonProperty(PropertyName = "method")]
        public string Method;
        [JsonProperty(PropertyName = "assembly")]
        public string Assembly;
        [JsonProperty(PropertyName = "fileName")]
        public string FileName;
        [JsonProperty(PropertyName = "line")] public int Line;

        public void Assign(ExceptionTelemetry.StackFrame stackFrame)
        {
            Level = stackFrame.Level;
            Method = stackFrame.Method;
            Assembly = stackFrame.Assembly;
            FileName = stackFrame.FileName;
            Line = stackFrame.Line;
        }
    }

    [Serializable]
    public class ExceptionDetails
    {
        [JsonProperty(PropertyName = "message")]
        public string Message;
        [JsonProperty(PropertyName = "typeName")]
        public string TypeName;
        [JsonProperty(PropertyName = "hasFullStack")]
        public bool HasFullStack;
        [JsonProperty(PropertyName = "parsedStack")]
        public StackFrame[] ParsedStack;

        public ExceptionDetails(string message, string typeName, bool hasFullStack,
                                ExceptionTelemetry.StackFrame[] parsedStack)
        {
            Message = message;
            TypeName = typeName;
            HasFullStack = hasFullStack;
            // ParsedStack stays null unless a full stack is claimed and at least one frame is
            // given; for example, hasFullStack true with an empty array still leaves it null.
            ParsedStack = null;
            if(hasFullStack && parsedStack != null && parsedStack.Length != 0)
            {
                ParsedStack = new StackFrame[parsedStack.Length];
                for(int i = 0; i < parsedStack.Length; i++)
                {
                    // Assign is called on the array element itself; since StackFrame is a struct,
                    // calling it on a copied local would leave the array entry at its default
                    // values.
                    ParsedStack[i].Assign(parsedStack[i]);
                }
            }
        }
    }
}
