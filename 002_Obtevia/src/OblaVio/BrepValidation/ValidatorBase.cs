/*
 * Gives each validator a shared entry point that checks the input type, filters defects by
 * severity and stops early according to the options. Validate wraps the private type check, which
 * hands a correctly typed object to the subclass's ProcessValidation. All of this is lazy, so
 * checks run only as the caller enumerates.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.BrepValidation
{
    public abstract class ValidatorBase<T> : IValidator
    {
        protected ValidatorOptions Options;
        protected DefectSeverity MaxDefectSeverity;

        public ValidatorBase(ValidatorOptions options, DefectSeverity maxDefectSeverity = DefectSeverity.Information)
        {
            Options = options;
            MaxDefectSeverity = maxDefectSeverity;
        }

        public IEnumerable<Defect> Validate(IwAObject obj)
        {
            foreach (var response in ProcessObjectValidation( obj ))
            {
                // A defect more severe than the limit is not yielded, but the stop rules below
                // still see it and can end the sequence.
                if (response.Severity <= MaxDefectSeverity)
                    yield return response;

                // A defect whose severity has underlying value 0 always ends the sequence,
                // whatever the options say.
                if (response.Severity == 0)
                    break;

                // When Options is null, none of the stop flags apply and the sequence runs to the
                // end, except for the severity-0 rule above.
                if (Options != null)
                {
                    if (Options.Get(ValidatorOptions.Option.StopOnFirstError) && response.Severity == DefectSeverity.Error)
                        break;

                    if (Options.Get(ValidatorOptions.Option.StopOnFirstWarning) && response.Severity == DefectSeverity.Warning)
                        break;

                    if (Options.Get(ValidatorOptions.Option.StopOnFirstInfo) &&
                        response.Severity == DefectSeverity.Information)
                        break;
                }
            }
        }

        private IEnumerable<Defect> ProcessObjectValidation(IwAObject obj)
        {
            // Null or wrongly typed input produces exactly one InvalidObject defect, and the
            // subclass is never called.
            if (obj == null || !(obj is T))
            {
                yield return new Defect(DefectType.InvalidObject, (IwObject)obj, null, "Input object is null or is not instance of "+typeof(T).Name);
                yield break;
            }

            foreach (var response in ProcessValidation((T) Convert.ChangeType( obj, typeof(T) )))
                yield return response;

        }

        protected abstract IEnumerable<Defect> ProcessValidation(T obj);
    }
}
