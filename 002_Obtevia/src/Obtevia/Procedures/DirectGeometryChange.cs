/*
 * Applies edits to brep instances of a model by routing every change through a
 * GeometryTableModifications diff and a GeometryMetaDataModifications diff. Each operation has a
 * Model-based overload that reads the geometry and metadata tables, starts fresh diffs, delegates
 * to a diff-based overload and then commits both diffs with model.ApplyModification. The
 * diff-based overloads can also be called directly, so several edits can share one pair of diffs
 * and one commit. For each instance the brep is read through the diff and passed to a
 * caller-supplied operation. An equal result skips the instance, a non-empty result changes it and
 * an empty result deletes it, and product metadata can optionally be detached afterwards.
 * Per-instance failures are added to the ErrorCollection instead of aborting the remaining
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using static Obtevia.GeometryTable;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Utils;

namespace Obtevia.Procedures
{
    public static class DirectGeometryChange
    {
        /// <summary>
        /// Builds a fresh pair of diffs, with fspTracker handed to StartFrom, and runs the
        /// diff-based overload. ApplyModification runs even when errors were added, so instances
        /// that succeeded are committed alongside the ones that failed.
        /// </summary>
        public static async Task ExecuteFaceOperation(IEnumerable<FullSubentPath> inputFaces, Func<Brep, List<int>, TransformSRT, InstancePath, Task<Brep>> faceOperation, Model model, ErrorCollection errors, FSPTracker fspTracker = null, bool detachMetadata = true)
        {
            GeometryTable geometry = await model.GetGeometry();
            GeometryTableModifications geomDiff = GeometryTableModifications.StartFrom(geometry, fspTracker);
            GeometryMetaDataModifications geomMetaDiff = GeometryMetaDataModifications.StartNew();
            await ExecuteFaceOperation(inputFaces, faceOperation, await model.GetGeometryMetaData(), geomDiff, geomMetaDiff, errors, detachMetadata);
            await model.ApplyModification(geomDiff, geomMetaDiff);
        }
        /// <summary>
        /// Calls faceOperation once per brep instance with all requested faces of that instance,
        /// not once per face.
        /// </summary>
        public static async Task ExecuteFaceOperation(IEnumerable<FullSubentPath> inputFaces, Func<Brep, List<int>, TransformSRT, InstancePath, Task<Brep>> faceOperation, GeometryMetaDataTable geometryMetaData, GeometryTableModifications geomDiff, GeometryMetaDataModifications geomMetaDiff, ErrorCollection errors, bool detachMetadata = true)
        {
            // check input
            foreach (var fsp in inputFaces.Where(fsp => fsp.SubentId.Type != SubentId.EType.Face))
                errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteFaceOperation: input entity is not a face", productGuid: fsp.InstancePath.ProductGuid));
            // Non-face subentities were already reported above and are dropped here. Grouping uses
            // InstancePath equality, so three faces, two on path A and one on path B, give two
            // groups and two faceOperation calls.
            var groupedByBrepInstance = inputFaces
                .Where(fsp => fsp.SubentId.Type == SubentId.EType.Face)
                .GroupBy(fsp => fsp.InstancePath, fsp => fsp.SubentId, (path, faceIds) => new { Path = path, FaceIds = faceIds.ToList() });
            foreach (var group in groupedByBrepInstance)
            {
                InstancePath originalPath = group.Path;
                // Every branch inside this if ends in continue or an error plus continue, so the
                // error after the if is reached only for leaves that are not BrepGeometry.
                if (originalPath.Leaf() is BrepGeometry)
                {
                    try
                    {
                        // get tracked brep
                        Brep inputBrep = await geomDiff.GetTrackedBrep(originalPath);
                        // The brep is read through geomDiff rather than from the leaf, so it comes
                        // from the same diff that ChangeBrep and DeleteBrep write to. An empty
                        // brep is reported and skipped before faceOperation is called.
                        if (inputBrep.IsEmpty())
                        {
                            errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteFaceOperation: input brep is empty", productGuid: originalPath.ProductGuid));
                            continue;
                        }
                        // map faceIds
                        List<SubentId> mappedFaceIds = new();
                        // The incoming face ids are translated into ids on the tracked brep and
                        // added to mappedFaceIds. When the mapping fails, the instance is skipped
                        // without calling the operation.
                        if (!await geomDiff.TryGetMappedSubentities(originalPath, group.FaceIds, mappedFaceIds))
                        {
                            errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteFaceOperation: could not map subentities", productGuid: originalPath.ProductGuid));
                            continue;
                        }
                        // Only the integer Id of each mapped SubentId is passed. The brep stays in
                        // leaf coordinates, and LeafToWorld lets the operation relate it to world
                        // space.
                        Brep newBrep = await faceOperation(inputBrep, mappedFaceIds.Select(id => id.Id).ToList(), originalPath.LeafToWorld(), group.Path);
                        // An equal result records nothing in either diff and leaves the metadata
                        // attached.
                        if (newBrep.Equals(inputBrep)) continue;// unchanged
                        // A non-empty result replaces the instance's brep, while an empty result
                        // deletes the instance.
                        if (!newBrep.IsEmpty()) // delete/change instance in geometry tracker
                        {
                            if (!await geomDiff.ChangeBrep(originalPath, newBrep))
                            {
                                errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteFaceOperation: could not perform brep change", productGuid: originalPath.ProductGuid));
                                continue;
                            }
                        }
                        else
                        {
                            if (!await geomDiff.DeleteBrep(originalPath))
                            {
                                errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteFaceOperation: could not perform brep delete", productGuid: originalPath.ProductGuid));
                                continue;
                            }
                        }
                        // Metadata is detached only after the change or delete succeeded, because
                        // the failure branches above continue before reaching this line.
                        if (detachMetadata) geomMetaDiff.DetachAllMetadata(originalPath.ProductGuid, geometryMetaData);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        // The exception is caught per group, so the remaining groups are still
                        // processed. Only the message is recorded, at Critical level.
                        errors.AddError(new CalculationError(QLogLevel.Critical, $"Exception in ExecuteFaceOperation: " + ex.Message, productGuid: originalPath.ProductGuid));
                        continue;
                    }
                }
                errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteFaceOperation: input geometry is not a brep", productGuid: originalPath.ProductGuid));
            }
        }
        /// <summary>
        /// Same wrapper pattern as the face variant: fresh diffs, delegate, then one
        /// ApplyModification that runs regardless of errors.
        /// </summary>
        public static async Task ExecuteBrepOperation(IEnumerable<InstancePath> brepInstances, Func<Brep, TransformSRT, InstancePath, Task<Brep>> brepOperation, Model model, ErrorCollection errors, FSPTracker fspTracker = null, bool detachMetadata = true)
        {
            GeometryTable geometry = await model.GetGeometry();
            GeometryTableModifications geomDiff = GeometryTableModifications.StartFrom(geometry, fspTracker);
            GeometryMetaDataModifications geomMetaDiff = GeometryMetaDataModifications.StartNew();
            await ExecuteBrepOperation(brepInstances, brepOperation, await model.GetGeometryMetaData(), geomDiff, geomMetaDiff, errors, detachMetadata);
            await model.ApplyModification(geomDiff, geomMetaDiff);
        }
        /// <summary>
        /// Paths are not grouped or de-duplicated, so a path that appears twice is processed twice.
        /// </summary>
        public static async Task ExecuteBrepOperation(IEnumerable<InstancePath> brepInstances, Func<Brep, TransformSRT, InstancePath, Task<Brep>> brepOperation, GeometryMetaDataTable geometryMetaData, GeometryTableModifications geomDiff, GeometryMetaDataModifications geomMetaDiff, ErrorCollection errors, bool detachMetadata = true)
        {
            foreach (var originalPath in brepInstances)
            {
                // Leaves that are not breps skip the try block and fall through to the error at
                // the end of the loop body.
                if (originalPath.Leaf() is BrepGeometry)
                {
                    try
                    {
                        // get tracked brep
                        Brep inputBrep = await geomDiff.GetTrackedBrep(originalPath);
                        // An empty input is reported before brepOperation runs, so the operation
                        // never receives an empty brep.
                        if (inputBrep.IsEmpty())
                        {
                            errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteBrepOperation: input brep is empty", productGuid: originalPath.ProductGuid));
                            continue;
                        }
                        // The operation receives the whole brep, its leaf-to-world transform and
                        // the path, and returns the replacement in the same leaf coordinates that
                        // ChangeBrep stores.
                        Brep newBrep = await brepOperation(inputBrep, originalPath.LeafToWorld(), originalPath);
                        if (newBrep.Equals(inputBrep)) continue;// unchanged
                        // An empty return value is treated as a request to delete the instance.
                        if (!newBrep.IsEmpty()) // delete/change instance in geometry tracker
                        {
                            if (!await geomDiff.ChangeBrep(originalPath, newBrep))
                            {
                                errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteBrepOperation: could not perform brep change", productGuid: originalPath.ProductGuid));
                                continue;
                            }
                        }
                        else
                        {
                            if (!await geomDiff.DeleteBrep(originalPath))
                            {
                                errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteFaceOperation: could not perform brep delete", productGuid: originalPath.ProductGuid));
                                continue;
                            }
                        }
                        // Reached only after a successful change or delete, so instances that fail
                        // keep their metadata.
                        if (detachMetadata) geomMetaDiff.DetachAllMetadata(originalPath.ProductGuid, geometryMetaData);
                        continue;
                    }
                    catch (Exception ex)
                    {
                        // A failure in one instance is logged as Critical and the loop moves on to
                        // the next path.
                        errors.AddError(new CalculationError(QLogLevel.Critical, $"Exception in ExecuteBrepOperation: " + ex.Message, productGuid: originalPath.ProductGuid));
                        continue;
                    }
                }
                errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteBrepOperation: input geometry is not a brep", productGuid: originalPath.ProductGuid));
            }
        }
        /// <summary>
        /// Wraps a single guid in a sequence so it goes through the batched overload and its single
        /// ApplyModification.
        /// </summary>
        public static async Task ExecuteTransformOperation(QGuid productGuid, TransformSRT transform, Model model, FSPTracker fspTracker = null)
        { await ExecuteTransformOperation(productGuid.ToEnumerable(), transform, model, fspTracker); }
        /// <summary>
        /// Both tables are read once, and all products share one pair of diffs, so the whole batch
        /// is committed together at the end.
        /// </summary>
        public static async Task ExecuteTransformOperation(IEnumerable<QGuid> productGuids, TransformSRT transform, Model model, FSPTracker fspTracker = null)
        {
            GeometryTable geomTable = await model.GetGeometry();
            GeometryMetaDataTable geomMetaData = await model.GetGeometryMetaData();
            GeometryTableModifications geomDiff = GeometryTableModifications.StartFrom(geomTable, fspTracker);
            GeometryMetaDataModifications geomMetaDiff = GeometryMetaDataModifications.StartNew();
            // transform instances (does not change surface Id's)
            foreach (QGuid productGuid in productGuids)
                await ExecuteTransformOperation(productGuid, transform, geomTable, geomMetaData, geomDiff, geomMetaDiff);
            await model.ApplyModification(geomDiff, geomMetaDiff);
        }
        /// <summary>
        /// Geometry is transformed before metadata for the same product. geomTable is the original
        /// table read from the model, not the diff.
        /// </summary>
        public static async Task ExecuteTransformOperation(QGuid productGuid, TransformSRT transform, GeometryTable geomTable, GeometryMetaDataTable geomMetaData, GeometryTableModifications geomDiff, GeometryMetaDataModifications geomMetaDiff)
        {
            // transform instances (does not change surface Id's)
            await geomDiff.TransformGeometryFor(productGuid, transform, geomTable);
            // Metadata is transformed with the same TransformSRT, so geometry and metadata stay
            // aligned after the commit.
            await MetaDataUtils.TransformMetaData(productGuid, transform, geomMetaData, geomMetaDiff);
        }
        /// <summary>
        /// Wrapper that commits the deletions, and any metadata detachment, in one
        /// ApplyModification call.
        /// </summary>
        public static async Task DeleteBreps(List<InstancePath> brepInstances, Model model, ErrorCollection errors, FSPTracker fspTracker = null, bool detachMetadata = true)
        {
            GeometryTable geometry = await model.GetGeometry();
            GeometryTableModifications geomDiff = GeometryTableModifications.StartFrom(geometry, fspTracker);
            GeometryMetaDataModifications geomMetaDiff = GeometryMetaDataModifications.StartNew();
            await DeleteBreps(brepInstances, await model.GetGeometryMetaData(), geomDiff, geomMetaDiff, errors, detachMetadata);
            await model.ApplyModification(geomDiff, geomMetaDiff);
        }
        /// <summary>
        /// Unlike the operation-based methods, there is no emptiness check and no exception
        /// handling here, so an exception from DeleteBrep propagates to the caller.
        /// </summary>
        public static async Task DeleteBreps(List<InstancePath> brepInstances, GeometryMetaDataTable geometryMetaData, GeometryTableModifications geomDiff, GeometryMetaDataModifications geomMetaDiff, ErrorCollection errors, bool detachMetadata = true)
        {
            // perform changes
            foreach (InstancePath path in brepInstances)
            {
                // A failed delete is reported and the product's metadata is left attached, while a
                // successful delete detaches it only when detachMetadata is true.
                if (path.Leaf() is BrepGeometry)
                {
                    if (!await geomDiff.DeleteBrep(path))
                        errors.AddError(new CalculationError(QLogLevel.Error, $"DeleteBreps: could not delete brep", productGuid: path.ProductGuid));
                    else if (detachMetadata)
                        geomMetaDiff.DetachAllMetadata(path.ProductGuid, geometryMetaData);
                }
                else
                    errors.AddError(new CalculationError(QLogLevel.Error, "DeleteBreps: input geometry is not a brep", productGuid: path.ProductGuid));
            }
        }
        /// <summary>
        /// Single-tool Boolean-style wrapper. The tool is deleted by default, and both blank and
        /// tool metadata are detached by default.
        /// </summary>
        public static async Task ExecuteBinaryBrepOperation(InstancePath blankPath, InstancePath toolPath, Func<Brep, Brep, Brep> binaryBrepOperation, Model model, ErrorCollection errors, FSPTracker fspTracker = null, bool deleteTool = true, bool detachMetadataBlank = true, bool detachMetadataTool = true)
        {
            GeometryTable geometry = await model.GetGeometry();
            GeometryTableModifications geomDiff = GeometryTableModifications.StartFrom(geometry, fspTracker);
            GeometryMetaDataModifications geomMetaDiff = GeometryMetaDataModifications.StartNew();
            await ExecuteBinaryBrepOperation(blankPath, toolPath, binaryBrepOperation, await model.GetGeometryMetaData(), geomDiff, geomMetaDiff, errors, deleteTool, detachMetadataBlank, detachMetadataTool);
            await model.ApplyModification(geomDiff, geomMetaDiff);
        }
        /// <summary>
        /// All validation returns before any diff change, so an invalid input leaves both diffs
        /// untouched.
        /// </summary>
        public static async Task ExecuteBinaryBrepOperation(InstancePath blankPath, InstancePath toolPath, Func<Brep, Brep, Brep> binaryBrepOperation, GeometryMetaDataTable geometryMetaData, GeometryTableModifications geomDiff, GeometryMetaDataModifications geomMetaDiff, ErrorCollection errors, bool deleteTool = true, bool detachMetadataBlank = true, bool detachMetadataTool = true)
        {
            // check whether the input is valid
            if (blankPath.Leaf() is not BrepGeometry)
            { errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteBinaryBrepOperation: blank geometry is not a brep", productGuid: blankPath.ProductGuid)); return; }
            // A tool leaf that is not a brep is logged as Critical, while the same problem on the
            // blank is logged as Error.
            if (toolPath.Leaf() is not BrepGeometry toolBrepGeo)
            { errors.AddError(new CalculationError(QLogLevel.Critical, "ExecuteBinaryBrepOperation: tool geometry is not a brep", productGuid: toolPath.ProductGuid)); return; }
            // The tool brep is read from the leaf geometry directly, whereas the blank is read
            // later through geomDiff.
            Brep toolBrepLocalRenderOnly = await toolBrepGeo.GetBrep();
            if (toolBrepLocalRenderOnly.IsEmpty()) 
            { errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteBinaryBrepOperation: tool brep is empty", productGuid: toolPath.ProductGuid)); return; }

            // perform operation try catch wrapped
            try
            {
                // The tool brep is stored in its own leaf coordinates, and this transform carries
                // it toward world space.
                TransformSRT toolToWorld = toolPath.LeafToWorld();
                // The tool's leaf-to-world transform is combined with the inverse of the blank's
                // leaf-to-world transform to map tool-local coordinates into blank-local
                // coordinates. For example, with a blank translated by (10,0,0) and a tool by
                // (12,0,0) and no rotation or scale, this maps the tool by (2,0,0).
                TransformSRT toolToBlank = toolToWorld.ConcatenateBefore(blankPath.LeafToWorld().Invert());
                // This read sits inside the try block, so an exception from GetTrackedBrep is
                // caught and reported as Critical.
                Brep blankBrep = await geomDiff.GetTrackedBrep(blankPath);
                if (blankBrep.IsEmpty())
                { errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteBinaryBrepOperation: blank brep is empty", productGuid: blankPath.ProductGuid)); return; }
                // The operation runs synchronously on the blank and a transformed clone of the
                // tool. Its result is already in blank coordinates and can be stored directly.
                Brep newBrepInBlanksCoordinates = binaryBrepOperation(blankBrep, toolBrepLocalRenderOnly.GetTransformedClone(toolToBlank));
                // An unchanged blank returns early, so the tool is not deleted and no metadata is
                // detached.
                if (newBrepInBlanksCoordinates.Equals(blankBrep)) return;
                if (!newBrepInBlanksCoordinates.IsEmpty()) // change existing instance
                {
                    if (!await geomDiff.ChangeBrep(blankPath, newBrepInBlanksCoordinates))
                    {
                        errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteBrepOperation: could not perform brep change", productGuid: blankPath.ProductGuid));
                        return;
                    }
                }
                else // delete existing instance
                {
                    if (!await geomDiff.DeleteBrep(blankPath))
                    {
                        errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteFaceOperation: could not perform blank brep delete", productGuid: blankPath.ProductGuid));
                        return;
                    }
                }
                // Reached only after the blank change or delete succeeded.
                if (detachMetadataBlank) geomMetaDiff.DetachAllMetadata(blankPath.ProductGuid, geometryMetaData);
                // The tool is removed only after the blank was updated. If the tool delete fails,
                // the blank change stays recorded in the diff.
                if (deleteTool) // delete tool instance and metadata
                {
                    if (!await geomDiff.DeleteBrep(toolPath))
                    {
                        errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteFaceOperation: could not perform tool brep delete", productGuid: toolPath.ProductGuid));
                        return;
                    }
                    if (detachMetadataTool) geomMetaDiff.DetachAllMetadata(toolPath.ProductGuid, geometryMetaData);
                }
            }
            catch (Exception ex)
            {
                // The exception is attributed to the tool's product guid.
                errors.AddError(new CalculationError(QLogLevel.Critical, $"Exception in ExecuteBinaryBrepOperation: " + ex.Message, productGuid: toolPath.ProductGuid));
            }
        }

        /// <summary>
        /// Multi-tool wrapper with the same fresh-diffs, delegate and single-commit pattern.
        /// </summary>
        public static async Task ExecuteBinaryBrepOperation(InstancePath blankPath, List<InstancePath> toolPaths, Func<Brep, List<Brep>, Brep> binaryBrepOperation, Model model, ErrorCollection errors, FSPTracker fspTracker = null, bool deleteTool = true, bool detachMetadataBlank = true, bool detachMetadataTool = true)
        {
            GeometryTable geometry = await model.GetGeometry();
            GeometryTableModifications geomDiff = GeometryTableModifications.StartFrom(geometry, fspTracker);
            GeometryMetaDataModifications geomMetaDiff = GeometryMetaDataModifications.StartNew();
            await ExecuteBinaryBrepOperation(blankPath, toolPaths, binaryBrepOperation, 
                await model.GetGeometryMetaData(),
                geomDiff,
                geomMetaDiff,
                errors, deleteTool, detachMetadataBlank, detachMetadataTool);
            await model.ApplyModification(geomDiff, geomMetaDiff);
        }
        /// <summary>
        /// Every tool is validated and transformed before the operation runs, so one bad tool
        /// aborts the whole call with no diff changes. The blank read happens outside the try
        /// block, so its exceptions propagate.
        /// </summary>
        public static async Task ExecuteBinaryBrepOperation(InstancePath blankPath, List<InstancePath> toolPaths, Func<Brep, List<Brep>, Brep> binaryBrepOperation, GeometryMetaDataTable geometryMetaData, GeometryTableModifications geomDiff, GeometryMetaDataModifications geomMetaDiff, ErrorCollection errors, bool deleteTool = true, bool detachMetadataBlank = true, bool detachMetadataTool = true)
        {
            // check whether the input is valid
            if (blankPath.Leaf() is not BrepGeometry)
            { errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteBinaryBrepOperation: blank geometry is not a brep", productGuid: blankPath.ProductGuid)); return; }
            // Unlike the single-tool variant, the blank is fetched before the tools are checked.
            Brep blankBrep = await geomDiff.GetTrackedBrep(blankPath);
            if (blankBrep.IsEmpty())
            { errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteBinaryBrepOperation: blank brep is empty", productGuid: blankPath.ProductGuid)); return; }
            // The list is pre-sized to the tool count because each valid tool adds exactly one
            // brep.
            List<Brep> toolBreps = new(toolPaths.Count);
            foreach(InstancePath toolPath in toolPaths)
            {
                if (toolPath.Leaf() is not BrepGeometry toolBrepGeo)
                { errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteBinaryBrepOperation: tool geometry is not a brep", productGuid: toolPath.ProductGuid)); return; }
                // As in the single-tool variant, each tool brep comes from the leaf geometry
                // rather than from geomDiff.
                Brep toolBrepLocalRenderOnly = await toolBrepGeo.GetBrep();
                if (toolBrepLocalRenderOnly.IsEmpty())
                { errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteBinaryBrepOperation: tool brep is empty", productGuid: toolPath.ProductGuid)); return; }
                // This is the same tool-to-blank mapping as in the single-tool variant, computed
                // per tool, so every tool in the list shares the blank's coordinate frame.
                toolBreps.Add(toolBrepLocalRenderOnly.GetTransformedClone(toolPath.LeafToWorld().ConcatenateBefore(blankPath.LeafToWorld().Invert())));
            }

            // perform operation try catch wrapped
            try
            {
                // The operation receives the tools in the same order as toolPaths.
                Brep newBrepInBlanksCoordinates = binaryBrepOperation(blankBrep,toolBreps);
                // An equal result returns before any tool deletion, so all tools and their
                // metadata are kept.
                if (newBrepInBlanksCoordinates.Equals(blankBrep)) return;
                if (!newBrepInBlanksCoordinates.IsEmpty()) // change existing instance
                {
                    if (!await geomDiff.ChangeBrep(blankPath, newBrepInBlanksCoordinates))
                    {
                        errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteBrepOperation: could not perform brep change", productGuid: blankPath.ProductGuid));
                        return;
                    }
                }
                else // delete existing instance
                {
                    if (!await geomDiff.DeleteBrep(blankPath))
                    {
                        errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteFaceOperation: could not perform blank brep delete", productGuid: blankPath.ProductGuid));
                        return;
                    }
                }
                // Runs only after the blank change or delete succeeded.
                if (detachMetadataBlank) geomMetaDiff.DetachAllMetadata(blankPath.ProductGuid, geometryMetaData);

                if (deleteTool) // delete tool instances and metadata
                {
                    // Tools are deleted in list order. The first failed delete stops the loop, so
                    // earlier tools stay deleted in the diff and later ones are kept.
                    foreach (var toolPath in toolPaths)
                    {
                        if (!await geomDiff.DeleteBrep(toolPath))
                        {
                            errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteFaceOperation: could not perform tool brep delete", productGuid: toolPath.ProductGuid));
                            return;
                        }
                        if (detachMetadataTool) geomMetaDiff.DetachAllMetadata(toolPath.ProductGuid, geometryMetaData);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the single-tool variant, the exception is attributed to the blank's
                // product guid.
                errors.AddError(new CalculationError(QLogLevel.Critical, $"Exception in ExecuteBinaryBrepOperation: " + ex.Message, productGuid: blankPath.ProductGuid));
            }
        }


    }
}
