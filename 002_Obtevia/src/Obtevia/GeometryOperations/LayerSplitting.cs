/*
 * Splits a solid into stacked plies by cutting it repeatedly at offsets from a reference surface
 * taken from the lead surfaces. SplitInPlies picks that reference and reverses the thickness order
 * when the opposing surface is chosen. It then sends surface bodies to offset-surface cuts and
 * polygonal bodies to parallel-plane cuts. Each SplitInLayers overload passes the uncut remainder
 * from one cut to the next and tags the pieces with layer indices.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio;
using OblaVio.BrepAnalysis;
using OblaVio.Booleans;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;
using OblaVio.SurfaceExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Surface;

namespace Obtevia.GeometryOperations
{
    public static class LayerSplitting
    {
        /// <summary>
        /// Returns pieces paired with their layerThicknesses index; a single thickness gives an
        /// uncut clone tagged 0, and a missing reference surface gives an empty list.
        /// </summary>
        public static List<(Brep, int)> SplitInPlies(this Brep brep, double[] layerThicknesses, LeadSurfaces leadSurfaces, LabeledBrep labeledBrep)
        {
            if(layerThicknesses.Length == 1)
                return new List<(Brep, int)>() { (brep.Clone(),0) };

            var booleanBase = leadSurfaces.GetBaseSurfaceForBooleans(labeledBrep);
            if (booleanBase.Surface == null)
                return new List<(Brep, int)>();
            // Cuts always start at the reference surface, so an opposing reference means walking
            // the thicknesses from the far end.
            var lThicknesses = booleanBase.OpposingChosen ? layerThicknesses.Reverse().ToArray() : layerThicknesses;

            // Polygonal bodies are cut by planes, so the reference is read as a plane through its
            // origin and Z axis; other geometry kinds give an empty list.
            var result = brep.Get() switch
            {
                IwBrep ib => SplitInLayers(ib, booleanBase.Surface, booleanBase.NormalIsOutward, lThicknesses).Select(bi => (new Brep(bi.Item1), ToCallerLayerIndex(bi.Item2))).ToList(),
                IwPolyBrep ibp => SplitInLayers(ibp, (booleanBase.Surface as IwPlane).Position.Origin, (booleanBase.Surface as IwPlane).Position.ZAxis, booleanBase.NormalIsOutward, lThicknesses).Select(bi => (new Brep(bi.Item1), ToCallerLayerIndex(bi.Item2))).ToList(),
                _ => new List<(Brep, int)>()
            };

            if (booleanBase.OpposingChosen)
                result.Reverse();

            return result;

            // Undoes the reversal: with 3 layers and the opposing surface chosen, slice index 0
            // becomes 2.
            int ToCallerLayerIndex(int index)
            {
                if (!booleanBase.OpposingChosen)
                    return index;
                return layerThicknesses.Length - index - 1;
            }
        }
        /// <summary>
        /// Makes nLayers - 1 cuts; whatever is still uncut after the last cut forms the final
        /// layer, and any index may hold several pieces.
        /// </summary>
        private static List<(IwBrep, int)> SplitInLayers(this IwBrep brep, IwSurface refSurface, bool refNormalOutward, double[] layerThicknesses)
        {
            var nLayers = layerThicknesses.Length;
            var bbox = brep.CalculateBoundingBox();
            if (bbox == null)
                return null;
            // Points from the bounding box let each offset surface be extended to cross the whole
            // body.
            var points = SurfaceExtensionTools.GetBBoxExtensions(bbox.Value, refSurface);

            var currentSplitBreps = new List<IwBrep> { brep };
            var result = new List<(IwBrep, int)>();
            double offsetDistance = 0.0;
            for (int i = 0; i < nLayers - 1; i++)
            {
                // Offsets accumulate against an outward normal: thicknesses 1, 2, 3 with an
                // outward normal give cuts at -1 and -3.
                offsetDistance = refNormalOutward ? offsetDistance - layerThicknesses[i] : offsetDistance + layerThicknesses[i];
                var offsetSurfaces = SurfaceExtensionTools.OffsetAndExtendSurface(refSurface, offsetDistance, points, 0.100, brep.Tolerance);
                if (offsetSurfaces.Count() != 1)
                    throw new InvalidOperationException("Failed to construct single offset surface in SplitInLayers");

                // Picks which side of this cut is the finished layer, the side of the reference
                // surface: with the reference normal outward the offset moves inward, so the layer
                // lies on the offset's positive normal side unless the offset's normal is flipped.
                var sideTarget = offsetSurfaces[0].NormalFlipped ? refNormalOutward ? SurfaceSide.NegativeNormal : SurfaceSide.PositiveNormal : refNormalOutward ? SurfaceSide.PositiveNormal : SurfaceSide.NegativeNormal;

                // Tolerance is capped at a tenth of the layer, e.g. 0.05 for a 0.5 ply.
                double layerTol = 0.1 * layerThicknesses[i];
                var datesList = currentSplitBreps.SelectMany(b => CutOperations.SliceBySurface(b, offsetSurfaces[0].OffsetSurface, Math.Min(b.Tolerance, layerTol))).ToList();
                currentSplitBreps.Clear();
                foreach (var (b, side) in datesList)
                {
                    // Pieces whose side cannot be classified are dropped.
                    if (side == SurfaceSide.Unknown)
                        continue;
                    if (side == sideTarget)
                    {
                        // Disconnected solids in one layer piece become separate entries sharing
                        // the index.
                        var splits = b.BreakIntoSeparateSolids();
                        foreach (var s in splits)
                            result.Add((s, i));
                    }
                    else
                        currentSplitBreps.Add(b);
                }
                // With nothing left to cut, the loop below adds nothing for the last index.
                if (currentSplitBreps.Count == 0)
                    break;
            }
            foreach (var b in currentSplitBreps)
            {
                result.AddRange(b.BreakIntoSeparateSolids().Select(b => (b, nLayers - 1)));
            }

            foreach (var b in result)
            {
                var iwb = b.Item1;
                // ShrinkGeometry is applied to every returned brep, last-layer pieces included.
                iwb.ShrinkGeometry(null);
            }

            return result;
        }

        /// <summary>
        /// Plane version of the layering: pieces are not separated into solids, the loop never
        /// stops early, and nothing is shrunk.
        /// </summary>
        private static List<(IwPolyBrep, int)> SplitInLayers(this IwPolyBrep brep, IwVector3d pointOnCutPlane, IwVector3d normalRefPlane, bool refNormalOutward, double[] layerThicknesses)
        {
            var nLayers = layerThicknesses.Length;

            var currentSplitBreps = new List<IwPolyBrep> { brep };
            var result = new List<(IwPolyBrep, int)>();
            for (int i = 0; i < nLayers - 1; i++)
            {
                var layerOffset = refNormalOutward ? -layerThicknesses[i] : layerThicknesses[i];
                // Reassigning the point moves each cut a further layer thickness along the normal,
                // or against it when the normal is outward.
                pointOnCutPlane = pointOnCutPlane + normalRefPlane * layerOffset;

                double layerTol = 0.1 * layerThicknesses[i];
                var datesList = currentSplitBreps.SelectMany(b => CutOperations.SliceByPlane(b, pointOnCutPlane, normalRefPlane, Math.Min(b.Tolerance, layerTol))).ToList();
                currentSplitBreps.Clear();
                foreach (var (b, side) in datesList)
                {
                    if (side == SurfaceSide.Unknown)
                        continue;
                    // Unlike the surface path, the side kept as the layer is always the positive
                    // normal side of the cut plane (the reference face's side when its normal
                    // points outward).
                    if (side == SurfaceSide.PositiveNormal)
                    {
                        result.Add((b, i));
                    }
                    else
                        currentSplitBreps.Add(b);
                }
            }
            // Everything beyond the last cut gets the final index.
            result.AddRange(currentSplitBreps.Select(b => (b, nLayers - 1)).ToList());
            return result;
        }
    }
}
