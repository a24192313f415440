/*
 * Defines the copy procedure's input and its validation. The input is a set of parts plus a
 * TransformSRT transformation, stored by name through the base class. Validation requires an edit
 * session and collects every missing value instead of stopping at the first. The procedure also
 * reports that it can generate a preview.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using Obtevia.Procedures;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public static partial class Procs
    {
        public class CopyInput : ProcedureInput
        {
            public const string PartsName = "Parts";
            public const string TransformationName = "Transformation";

            public Parts? Parts
            {
                get => GetObject<Parts>(PartsName);
                set => Set(PartsName, value, ModifiedBy.Procedure);
            }

            public TransformSRT? Transformation
            {
                get => GetStruct<TransformSRT>(TransformationName);
                set => Set(TransformationName, value, ModifiedBy.Procedure);
            }

            /// <summary>
            /// Name and type pairs exposed through ParameterTypes. The transformation is a nullable
            /// struct, so validation can detect when it is missing.
            /// </summary>
            private static List<(string, Type)> _inputTypes = new List<(string, Type)> {
                    (TransformationName, typeof(TransformSRT?)),
                    (PartsName, typeof(Parts))

                };

            public override IReadOnlyList<(string, Type)> ParameterTypes => _inputTypes;

            protected override ProcedureInput GetEmpty() => new CopyInput();
        }

        private partial class CopyProcedure : Procedure
        {
            /// <summary>
            /// Preview state held by this procedure instance, starting empty.
            /// </summary>
            private CopyMovePreviewState _previewState = CopyMovePreviewState.CreateEmpty();

            public CopyProcedure() : base(Localization.ProceduresCopy)
            {
            }

            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput? procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                if (procedureInput == null)
                {
                    procedureInput = new CopyInput();
                }

                var input = procedureInput as CopyInput;

                if (Session.Mode != SessionMode.Edit)
                {
                    return new ProcedureValidation(input, false, Localization.ReadOnlySession);
                }

                var parameterValidations = new Dictionary<string, ParameterValidation>();

                var errorList = new List<string>();
                // Each missing value adds its message to errorList and, through Last(), the same
                // message to its parameter entry. With both missing, the overall message is the
                // two texts joined by a newline.
                if (input.Parts == null || !input.Parts.Any())
                {
                    errorList.Add(Localization.NoPartsSelected);
                    parameterValidations[CopyInput.PartsName] = new ParameterValidation(false, errorList.Last());
                }

                if (input.Transformation == null)
                {
                    errorList.Add(Localization.NoTransformationSpecified);
                    parameterValidations[CopyInput.TransformationName] = new ParameterValidation(false, errorList.Last());
                }

                if (!errorList.IsNullOrEmpty())
                {
                    return new ProcedureValidation(input, false, string.Join("\n", errorList), parameterValidations!);
                }
                // The valid result carries no message and no per-parameter entries.
                return new ProcedureValidation(input, true);
            }

            public override bool CanGeneratePreview => true;
        }

    }
}
