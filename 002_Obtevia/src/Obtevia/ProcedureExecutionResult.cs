/*
 * Carries the outcome of one procedure run back to its caller as an immutable record. It holds the
 * description, the success message, the affected IFC types as one string, optional error and
 * exception collections and a cancel flag.
 */
using Obtevia.CalculationBasis;
using System;
using System.Collections.Generic;

namespace Obtevia
{
    public static partial class Procs
    {
        public class ProcedureExecutionResult
        {
            public readonly string SuccessMessage;
            public readonly string Description;
            public readonly string AffectedIfcTypes;
            public readonly ErrorCollection Errors;
            public readonly IList<Exception> Exceptions;
            public readonly bool IsCanceled;

            /// <summary>
            /// Errors and exceptions default to null, so readers must allow for a missing
            /// collection.
            /// </summary>
            public ProcedureExecutionResult(string description, string affectedIfcTypes, string successMessage, ErrorCollection errors = null, IList<Exception> exceptions = null, bool isCanceled = false)
            {
                Description = description;
                AffectedIfcTypes = affectedIfcTypes;
                SuccessMessage = successMessage;
                Errors = errors;
                Exceptions = exceptions;
                IsCanceled = isCanceled;
            }
        }
    }
}
