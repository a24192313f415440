/*
 * Lifts the selected parts straight up by a distance given in meters. For each editable model, it
 * builds one vertical translation in model units. It then transforms the geometry of every leaf
 * product into a single GeometryTableModifications and applies that once per model. Exceptions are
 * collected per model, and cancellation is checked after each model is finished.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using Obtevia.Procedures;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia
{
    public static partial class Procs
    {
        #region Procedures

        private partial class LiftPartsProcedure : Procedure
        {
            public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput,
                ScopeFilters scopeFilters,
                Func<Task<bool>> isCanceledWithYield)
            {
                // A null input is replaced with an empty LiftPartsInput before being cast.
                procedureInput ??= new LiftPartsInput();
                var input = procedureInput as LiftPartsInput;

                var errors = new ErrorCollection(Name);
                var exceptions = new List<Exception>();

                var isCanceled = false;

                var partsPerModel = input.Parts.SplitPerModel();
                foreach (var (model, guidsForModel) in partsPerModel)
                {
                    if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                        continue;

                    try
                    {
                        var geometryTable = await model.GetGeometry();

                        var transformation =
                            new TransformSRT(new IwVector3d(0, 0, geometryTable.OneMeter * input.Meter.Value), IwVector3d.UnitX, IwVector3d.UnitY);
                        // All leaf changes accumulate in geomDiff and are applied in a single
                        // ApplyModification call below.
                        var geomDiff = GeometryTableModifications.StartFrom(geometryTable);
                        // The selection is expanded to leaf products under this model's scope
                        // filter, so only leaves get new geometry.
                        foreach (var part in CalculationUtilities.GetLeafProducts(guidsForModel, await model.GetRelationTable(), scopeFilters.GetScopeFilter(model)))
                        {
                            var geom =
                                await geomDiff.TransformGeometry(geometryTable.GetGeometry(part), transformation);
                            await geomDiff.AssignGeometry(geom, part, geometryTable);
                        }

                        await model.ApplyModification(geometryTableModifications: geomDiff);
                    }
                    catch (Exception ex)
                    {
                        exceptions.Add(ex);
                    }

                    // Cancellation is checked only after a model's modification has been applied,
                    // so a cancel stops before the next model, not during the current one.
                    if (await isCanceledWithYield())
                    {
                        isCanceled = true;
                        break;
                    }
                }

                // The Lifted message is returned even when some models produced errors or
                // exceptions; those travel separately in the result.
                var returnMessage = Localization.Lifted ?? "";
                var types = await IfcQueryUtils.GetTypes(partsPerModel);
                return new ProcedureExecutionResult(returnMessage, types, "", errors, exceptions, isCanceled);
            }
        }

        #endregion
    }
}
