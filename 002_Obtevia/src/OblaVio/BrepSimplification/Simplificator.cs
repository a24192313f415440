/*
 * Simplifies a boundary representation in place, routing a generic Brep wrapper to an
 * exact-geometry path or a polygonal path according to the object it wraps. A readonly options
 * struct selects the steps, and a null options value means DefaultOpts. The exact path runs every
 * edit inside one edit scope in a fixed order: curves and surfaces to analytic forms, canonical
 * surface flags, topological edge and vertex removal, shrinking geometry and finally tolerance
 * recalculation. An optional face list limits the work to those faces and is changed by the call.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Obtevia;
using OblaVio.BrepVariants;
using System;
using System.Collections.Generic;
using System.Linq;
using static OblaVio.BrepSimplification.Simplificator;

namespace OblaVio.BrepSimplification
{
    public static class Simplificator
    {
        /// <summary>
        /// Being a struct, default(SimplificationOptions) has every flag false and so runs no step,
        /// unlike DefaultOpts.
        /// </summary>
        public readonly struct SimplificationOptions
        {
            public readonly bool SurfacesToCanonicalForm;
            public readonly bool CurvesToAnalytics;
            public readonly bool SurfacesToAnalytics;
            public readonly bool TopologicalEdgesAndVertices;
            public readonly bool MergeOnlySameCurveTypes;
            public readonly bool ShrinkGeometry;
            public readonly bool UpdateTolerances;

            /// <summary>
            /// For general documentation on each of the parameters, refer to <see href="https://www.teltazo.com/solidssharp_developer_edition/documentation/html/394e471f-c0b2-4ed1-9456-a6709600db45.htm"/>
            /// </summary>
            public SimplificationOptions(bool surfaceToCanonicalForm,
                bool curvesToAnalytics,
                bool surfacesToAnalytics,
                bool topologicalEdgesAndVertices,
                bool mergeOnlySameCurveTypes,
                bool shrinkGeometry,
                bool updateTolerances)
            {
                SurfacesToCanonicalForm = surfaceToCanonicalForm;
                CurvesToAnalytics = curvesToAnalytics;
                SurfacesToAnalytics = surfacesToAnalytics;
                TopologicalEdgesAndVertices = topologicalEdgesAndVertices;
                MergeOnlySameCurveTypes = mergeOnlySameCurveTypes;
                ShrinkGeometry = shrinkGeometry;
                UpdateTolerances = updateTolerances;
            }

            /// <summary>
            /// Turns on every step and lets merges join edges whose curves differ in type, since
            /// mergeOnlySameCurveTypes is false.
            /// </summary>
            public static SimplificationOptions DefaultOpts()
            {
                return new SimplificationOptions(surfaceToCanonicalForm: true,
                curvesToAnalytics: true,
                surfacesToAnalytics: true,
                topologicalEdgesAndVertices: true,
                mergeOnlySameCurveTypes: false,
                shrinkGeometry: true,
                updateTolerances: true);
            }
        }

        public static void Simplify(Brep brep, List<OblaVio.BrepVariants.Face> optFacesToSimplify = default, SimplificationOptions? opts = null) {
            if (brep.Get() is IwBrep iwBrep) {
                // The cast uses "as", so a face that does not wrap an IwFace becomes a null entry
                // rather than causing an exception.
                var optFaces = optFacesToSimplify?.Select(f => f.Get() as IwFace).ToList();
                Simplificator.Simplify(iwBrep, optFaces, opts: opts);
                return;
            } else if (brep.Get() is IwPolyBrep iwMesh) {
                var optFaces = optFacesToSimplify?.Select(f => f.Get() as IwPolyFace).ToList();
                Simplificator.Simplify(iwMesh, optFaces, opts);
                return;
            }
            // Reached only when the wrapped object is neither an IwBrep nor an IwPolyBrep.
            throw new Exception("incorrect type");
        }

        public static void Simplify(IwPolyBrep brep, List<IwPolyFace> optFacesToSimplify = default, SimplificationOptions? opts = null) {
            // The polygonal path acts only on the topological and tolerance flags, and it works on
            // the whole mesh.
            var options = opts ?? SimplificationOptions.DefaultOpts();
            if (options.TopologicalEdgesAndVertices) {
                brep.RemoveVerticesBetweenColinearEdges();
                brep.RemoveCoPlanarEdges();
            }
            if (options.UpdateTolerances) {
                brep.RecalculateTolerances();
            }
        }

        public static void Simplify(IwBrep brep, List<IwFace> optFacesToSimplify = default, in SimplificationOptions? opts = null)
        {
            // Disposing the scoper at the end of this block closes the edit session opened here,
            // after all the steps below.
            using (IwBrepEditScoper brepEditScoper = new IwBrepEditScoper(brep))
            {
                SimplificationOptions options = opts ?? SimplificationOptions.DefaultOpts();
                if (options.CurvesToAnalytics)
                {
                    brep.ConvertCurvesToAnalytics(optFacesToSimplify: optFacesToSimplify);
                }
                if (options.SurfacesToAnalytics)
                {
                    brep.ConvertSurfacesToAnalytics(optFacesToSimplify: optFacesToSimplify);
                }
                if (options.SurfacesToCanonicalForm)
                {
                    brep.ResetSwapUVAndInsideOutFlags(optFacesToSimplify);
                }
                if (options.TopologicalEdgesAndVertices)
                {
                    // Removing seams can aggregate faces, so the brep is then split at seams and
                    // the removal is run again.
                    brep.RemoveTopologicalEdgesAndVertices(facesToSimplify: optFacesToSimplify, mergeOnlySameCurveTypes: options.MergeOnlySameCurveTypes);
                    using IDisposableCollectionCheckout<List<IwFace>> checkOut = ObjectPool.CheckoutList(optFacesToSimplify?.Count ?? brep.FacesCount(), out List<IwFace> newSplices);
                    // First split the brep if simplification aggregates faces.
                    brep.SplitAtSeams(false, newSplices, false, true, optFacesToSimplify);

                    // Without a caller list, the second removal is limited to the freshly split
                    // faces. Otherwise the new faces are appended to the caller's own list, which
                    // the caller then sees.
                    if (optFacesToSimplify == null) {
                        optFacesToSimplify = newSplices;
                    } else {
                        optFacesToSimplify.AddRange(newSplices);
                    }
                    // Then remove verts/edges leftover from the split.
                    brep.RemoveTopologicalEdgesAndVertices(facesToSimplify: optFacesToSimplify, mergeOnlySameCurveTypes: options.MergeOnlySameCurveTypes);
                    // The pooled list must not outlive its checkout, so later steps get null
                    // again, as they would for a call made without a face list.
                    if (optFacesToSimplify == newSplices) {
                        optFacesToSimplify = null;
                    }
                    //after removing topological edges, the optionalFaces might have been merged into other faces and disposed.
                }
                // This also edits the caller's list, so it keeps only faces that still exist after
                // merging.
                optFacesToSimplify?.RemoveAll(f => f.IsDisposed);
                if (options.ShrinkGeometry)
                {
                    brep.ShrinkGeometry(optFacesToSimplify);
                }
                if (options.UpdateTolerances)
                {
                    brep.RecalculateTolerances();
                }
            }
        }

    }
}
