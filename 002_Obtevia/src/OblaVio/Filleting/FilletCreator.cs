using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Fillet;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace OblaVio.Filleting
{
    public static class FilletCreator
    {
        /// <summary>
        /// Edges are filleted together in one executive; a replay records input, edge indices,
        /// radius and result when logging is enabled. Returns false, with no result recorded, when
        /// the executive reports an error; the brep may then be partly changed.
        /// </summary>
        public static bool CreateFillets(this IwBrep brep, List<IwEdge> edges, double radius, bool usePureAnalytics)
        {
            using var replay = ReplayFactory.MakeReplay(FilletReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions) as FilletReplay;

            if (replay != null)
            {
                replay.SetInputBrep(brep);
                var allEdges = brep.GetEdges();
                // Indices are taken against the brep's own edge list, so edges outside it record
                // -1.
                replay.OperatedEdgesIndices = edges.Select(e=> allEdges.IndexOf(e)).ToList();
                replay.Radius = radius;
            }

            // Create a circular cross section fillet surface generator
            var crossSectionGenerator = new IwCircularCrossSectionFSG(false, 1.0e-3, false, false);

            // Create the fillet executive (owns fillet creation)
            var filletExecutive = new IwFilletExecutive(brep, false, usePureAnalytics);

            // Loop thru the edges to fillet
            foreach (var edge in edges)
            {
                // Get edgeuese of edge, favor interior egdeuses
                var edgeuse = edge.PrimaryEdgeuse;
                // An edgeuse on the infinite region's shell faces outward, so its mate on the
                // interior side is used instead.
                if (edgeuse.Shell.Region == edgeuse.Shell.Brep.InfiniteRegion)
                {
                    edgeuse = edgeuse.Mate;
                }

                // The fillet generator needs a same-orientation edgeuse, so an opposite one is
                // replaced by its radial.
                if (edgeuse.Orientation == IwOrientationType.OppositeOrientation)
                {
                    edgeuse = edgeuse.Radial;
                }

                // Build a IwConstantRadiusFS for this edgeuse. We use the brep tolerance,
                // a 30 degree start angle, a 2 degree end angle, and no override of radius
                double startAngle = 0.5235987755982988;
                double endAngle = 0.03490658503988659;
                var filletSurfGen = new IwConstantRadiusFS(brep.Tolerance, startAngle, endAngle, radius, edgeuse, null);
                filletSurfGen.SetFilletSurfaceGenerator(crossSectionGenerator);
                filletExecutive.LoadFilletSolver(filletSurfGen);
            }

            // Create the fillet corners and roundoff.
            var error = new IwFilletErrorInfo();
            // Corners must be created after all solvers are loaded and before filleting runs.
            filletExecutive.CreateFilletCorners(false, error);

            // This call will create all the fillets
            bool filleted = filletExecutive.DoFilleting(error) == IwStatus.Success && error.m_lErrorCode == 0;

            if (filleted)
                replay?.SetResult(brep);
            return filleted;
        }

        public static BrepVariants.Brep FilletEdges(this BrepVariants.Brep brep, List<int> edgeIndices,
            double radius)
        {
            // Empty or non-IwBrep input, or a radius within tolerance of zero, returns the input
            // unchanged.
            if (brep.IsEmpty() ||!brep.Is<IwBrep>() || DoubleCompare.Zero(radius, brep.Get<IwBrep>().Tolerance))
            {
                return brep;
            }

            // Filleting works on a copy, so the input brep stays unmodified; indices must be valid
            // for the copy's edge list. A failed filleting returns an empty brep.
            var iwBrep = new IwBrep(brep.Get<IwBrep>());
            var allEdges = iwBrep.GetEdges();
            var edges = edgeIndices.Select(i => allEdges[i]).ToList();
            if (!CreateFillets(iwBrep, edges, radius, true))
                return BrepVariants.Brep.Empty();

            return (BrepVariants.Brep)iwBrep;
        }
    }
}
