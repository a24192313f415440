/*
 * Builds variational surfaces over a flat 10 by 10 bilinear base surface and draws the result next
 * to its input constraints, timing each stage. Test1 solves the same scene once for each of ten
 * stretching and bending stiffness pairs. Each pass adds point, point-with-normal and curve
 * constraints to a new IwVariationalSurface, then calls CreateVariationalSurface. TestPoints
 * instead builds the stiffness matrix explicitly, fits a grid of 121 height points and draws the
 * fitted surface. Both follow the same order: set stiffness, add constraints, solve, draw.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Curve;
using static System.Math;

namespace Teltazo.SolidsSharp.Construction
{
    public class VariationalSurfaceTest
    {

        /// <summary>
        /// Runs one full solve per stiffness scenario and draws each result before the next pass
        /// starts.
        /// </summary>
        public static void Test1()
        {
            //this test function computes all 10 stiffness scenarios
            double[] streatPercent = { 0.0, 0.1, 1.0, 0.5, 0.0001, 1.0, 1.0, 1.0, 1.0, 1.0 };
            // The two arrays are read in pairs by index, so scenario 0 uses stretch 0.0 with bend
            // 1.0 and scenario 9 uses stretch 1.0 with bend 0.0001; both arrays must keep the same
            // length.
            double[] bendPercent = { 1.0, 1.0, 0.1, 0.5, 1.0, 0.0001, 0.01, 0.001, 0.0005, 0.0001 };

            // The bound of 10 is fixed, not taken from the array length, so adding a scenario
            // means changing the arrays and this bound together.
            for (int sIndex = 0; sIndex < 10; sIndex++)
            {
                // timer is restarted at every ShowAndReStart, so each printed label covers only
                // the step since the previous label.
                HiPerfTimer timer = new HiPerfTimer();
                timer.Start();
                // A fresh flat base surface at z = 0 is created each pass, so no scenario reuses
                // another's solving surface.
                IwBSplineSurface.CreateBilinearSurface(new IwVector3d(0, 0, 0), new IwVector3d(10, 0, 0), new IwVector3d(0, 10, 0), new IwVector3d(10, 10, 0)).CopyAndAddAnalytics(out IwSurface srf);

                // subtimer starts after the base surface exists and is shown only once, after the
                // solve, so its total covers constraint setup plus solving.
                HiPerfTimer subtimer = new HiPerfTimer();
                subtimer.Start();

                IwVariationalSurface surface_variational = new IwVariationalSurface(3, 1, 4, 4, srf, 0.0001, false);
                surface_variational.m_curvePenaltyValue = (double)surface_variational.m_curvePenaltyValue * 1.0;

                IwExtent2d uvDomain = surface_variational.SolvingSurface.NaturalUVDomain;

                // Stiffness is set after construction and before any constraint is added.
                surface_variational.m_alphaStreatchingStiffness = streatPercent[sIndex];
                surface_variational.m_betaBendingStiffness = bendPercent[sIndex];

                List<IwVector3d> pts = new List<IwVector3d>();
                List<double> weight = new List<double>();

                IwVector3d normal = new IwVector3d(0, -1, 1);
                IwVector3d pt = new IwVector3d(5, 0, 0);
                // Weight 1.0 applies to both the position and the normal (0,-1,1) at the middle of
                // the y = 0 edge.
                surface_variational.AddPointWithOptionalNormalConstraint(pt, null, 1.0, normal, 1.0);
                IwVector3d tetPoint = new IwVector3d(5, 0, 0);
                // The normal is drawn in red at the same point it constrains, so the solved
                // surface can be checked against it by eye.
                Gfx.Red();
                normal.Draw(tetPoint);

                pt = new IwVector3d(10, 10, 0);
                // Each point gets a weight of 1.0 at the same index, so pts and weight stay equal
                // in length; AddPointConstraints receives the nine pairs together.
                pts.Add(pt);
                weight.Add(1.0);
                pt = new IwVector3d(0, 10, 0);
                pts.Add(pt);
                weight.Add(1.0);
                pt = new IwVector3d(10, 0, 0);
                pts.Add(pt);
                weight.Add(1.0);
                // Several of these points coincide with curve endpoints below, for example (0,0,2)
                // starts curveA0 and (3,0.9,2.2) ends curveE0, so the curves and points pull
                // toward the same positions.
                pt = new IwVector3d(0, 0, 2);
                pts.Add(pt);
                weight.Add(1.0);
                pt = new IwVector3d(5, 5.5, 2.0);
                pts.Add(pt);
                weight.Add(1.0);
                pt = new IwVector3d(5.5, 5.5, 4.0 / 2.0);
                pts.Add(pt);
                weight.Add(1.0);
                pt = new IwVector3d(9, 9, 2);
                pts.Add(pt);
                weight.Add(1.0);
                pt = new IwVector3d(8, 4, 2);
                pts.Add(pt);
                weight.Add(1.0);
                pt = new IwVector3d(3, 0.9, 2.2);
                pts.Add(pt);
                weight.Add(1.0);

                surface_variational.AddPointConstraints(pts, weight);
                timer.ShowAndReStart("Add Point Constraints");

                List<IwVector3d> intPoints = new List<IwVector3d>();
                List<IwVector3d> tangents = new List<IwVector3d>();

                List<IwVector3d> pts2 = new List<IwVector3d>();
                pts2.Add(new IwVector3d(5, 0, 0));
                pts2.Add(new IwVector3d(5.00001, 0, 0));
                pts2.Add(new IwVector3d(5.00002, 0, 0));
                pts2.Add(new IwVector3d(5.00003, 0, 0));
                pts2.Add(new IwVector3d(5.00004, 0, 0));
                pts2.Add(new IwVector3d(5.00005, 0, 0));
                IwBSplineCurve.CreateApproximatingCurve(6, IwCurveParameterizationType.Uniform, 3, 3, pts2, null, intPoints, null, out IwBSplineCurve curve0, false);

                IwCurve curve1;
                curve0.Copy(out curve1);
                IwAxis2Placement placement = new IwAxis2Placement(new IwVector3d(0, -1, 1));
                curve1.Transform(placement);

                IwRuledSurfaceCreator.CreateRuledSurface(curve0, curve1, IwSrfParamType.VDirection, 1e-10);

                // pts2 and intPoints are cleared and refilled before each curve, so every
                // CreateApproximatingCurve call receives exactly its own six points and two
                // vectors.
                pts2.Clear();

                // curveA0 runs from (0,0,2) to (5,5.5,2).
                pts2.Add(new IwVector3d(0, 0, 2));
                pts2.Add(new IwVector3d(1, 1.1, 2.2));
                pts2.Add(new IwVector3d(2, 2.2, 2.6));
                pts2.Add(new IwVector3d(3, 3.3, 2.8));
                pts2.Add(new IwVector3d(4, 4.4, 2.2));
                pts2.Add(new IwVector3d(5, 5.5, 2));

                intPoints.Clear();
                intPoints.Add(new IwVector3d(2, 10, 0));
                intPoints.Add(new IwVector3d(10, 10, 0));

                IwBSplineCurve.CreateApproximatingCurve(6, IwCurveParameterizationType.Uniform, 3, 3, pts2, null, intPoints, null, out IwBSplineCurve curveA0, false);

                pts2.Clear();
                // curveC0 starts at (5.5,5.5,2) and ends at (9,9,2), where curveD0 begins.
                pts2.Add(new IwVector3d(5.5, 5.5, 2));
                pts2.Add(new IwVector3d(6, 6.5, 2.2));
                pts2.Add(new IwVector3d(7, 6.9, 2.6));
                pts2.Add(new IwVector3d(8, 7.2, 2.8));
                pts2.Add(new IwVector3d(8, 8.3, 2.2));
                pts2.Add(new IwVector3d(9, 9, 2));

                intPoints.Clear();
                intPoints.Add(new IwVector3d(10, 3, 0));
                intPoints.Add(new IwVector3d(10, 0, 0));

                IwBSplineCurve.CreateApproximatingCurve(6, IwCurveParameterizationType.Uniform, 3, 3, pts2, null, intPoints, null, out IwBSplineCurve curveC0, false);

                pts2.Clear();
                // curveD0 runs from (9,9,2) to (8,4,2), where curveE0 begins, so C, D and E form
                // one chain.
                pts2.Add(new IwVector3d(9, 9, 2));
                pts2.Add(new IwVector3d(9, 8, 2.2));
                pts2.Add(new IwVector3d(9.5, 7, 2.3));
                pts2.Add(new IwVector3d(8, 6, 2.2));
                pts2.Add(new IwVector3d(9, 5, 2.2));
                pts2.Add(new IwVector3d(8, 4, 2));

                intPoints.Clear();
                intPoints.Add(new IwVector3d(0, -10, 0));
                intPoints.Add(new IwVector3d(0, -10, 0));

                IwBSplineCurve.CreateApproximatingCurve(6, IwCurveParameterizationType.Uniform, 3, 3, pts2, null, intPoints, null, out IwBSplineCurve curveD0, false);

                pts2.Clear();
                // curveE0 ends at (3,0.9,2.2), matching the last point constraint.
                pts2.Add(new IwVector3d(8, 4, 2));
                pts2.Add(new IwVector3d(8, 3, 1.8));
                pts2.Add(new IwVector3d(6, 2, 2.2));
                pts2.Add(new IwVector3d(5, 1, 2.3));
                pts2.Add(new IwVector3d(4, 1, 2.6));
                pts2.Add(new IwVector3d(3, 0.9, 2.2));

                intPoints.Clear();
                intPoints.Add(new IwVector3d(-5, 0, 0));
                intPoints.Add(new IwVector3d(-5, -2, 0));

                IwBSplineCurve.CreateApproximatingCurve(6, IwCurveParameterizationType.Uniform, 3, 3, pts2, null, intPoints, null, out IwBSplineCurve curveE0, false);

                curveA0.Copy(out IwCurve curveA1);
                IwAxis2Placement placement2 = new IwAxis2Placement(new IwVector3d(1, -1, 4));
                curveA1.Transform(placement2);

                IwSurface srfA2 = IwRuledSurfaceCreator.CreateRuledSurface(curveA0, curveA1 as IwBSplineCurve, IwSrfParamType.VDirection, 1e-10);

                srfA2 = null;

                //end of surface creation
                surface_variational.AddCurveWithOptionalNormalConstraint(curveA0, 1.0, srfA2, 0.001);

                // These three curves are added with only a weight of 1.0 and no surface or normal
                // term.
                surface_variational.AddCurveWithOptionalNormalConstraint(curveC0, 1.0);
                surface_variational.AddCurveWithOptionalNormalConstraint(curveD0, 1.0);
                surface_variational.AddCurveWithOptionalNormalConstraint(curveE0, 1.0);
                timer.ShowAndReStart("Add Curve/Normal Constraints");


                // The first argument is true in both tests; the four energy outputs are received
                // but not read here.
                IwBSplineSurface surface2 = surface_variational.CreateVariationalSurface(true, out double Es, out double Eb, out double Ep, out double Ept);
                timer.ShowAndReStart("Compute Surface");

                subtimer.ShowAndReStart("***************  Total Solver Time = ");

                // Constraint curves are drawn in red, the returned surface in yellow and the
                // solver's newSolvingSurface in purple, so they can be told apart.
                Gfx.Red();
                curveA0.Draw();
                curveC0.Draw();
                curveD0.Draw();
                curveE0.Draw();
                Gfx.Yellow();
                surface2.DrawWithKnots();
                Gfx.Purple();
                surface_variational.newSolvingSurface.DrawWithKnots();

                Gfx.Red();
                foreach (IwVector3d v3 in pts)
                    v3.Draw();

                // Show and Draw run inside the loop, so each scenario is displayed on its own
                // pass.
                Gfx.Show();
                Gfx.Draw();
            }

            Gfx.Show();
        }
        /// <summary>
        /// Fits a surface to a symmetric grid of heights with a single fixed stiffness setting.
        /// </summary>
        public static void TestPoints()
        {
            HiPerfTimer timer = new HiPerfTimer();
            timer.Start();

            IwBSplineSurface bilinear = IwBSplineSurface.CreateBilinearSurface(new IwVector3d(0, 0, 0), new IwVector3d(10, 0, 0), new IwVector3d(0, 10, 0), new IwVector3d(10, 10, 0));
            bilinear.CopyAndAddAnalytics(out IwSurface srf);

            HiPerfTimer subtimer = new HiPerfTimer();
            subtimer.Start();

            // Uses constructor arguments 5, 6, 6, 2 where Test1 uses 3, 1, 4, 4; the surface,
            // tolerance and final flag are the same.
            IwVariationalSurface surface_variational = new IwVariationalSurface(5, 6, 6, 2, srf, 0.0001, false);

            IwExtent2d uvDomain = surface_variational.SolvingSurface.NaturalUVDomain;

            surface_variational.m_alphaStreatchingStiffness = 0.01;
            surface_variational.m_betaBendingStiffness = 0.9;

            // The K matrix is built and timed on its own before any constraints are added, so its
            // cost appears as a separate label.
            surface_variational.CalculateKMatrix();
            timer.ShowAndReStart("Build K Matrix");


            List<IwVector3d> pts = new List<IwVector3d>();
            List<double> weight = new List<double>();


            IwExtent2d natUVDomain = bilinear.NaturalUVDomain;
            // The 11 heights rise from 0 to a peak of 2.04 at index 5 and fall back symmetrically.
            double[] zPtVal = { 0, 1, 1.5, 1.75, 2, 2.04, 2, 1.75, 1.5, 1, 0 };

            for (int j = 0; j <= 10; j++)
            {
                for (int i = 0; i <= 10; i++)
                {
                    // Both loop indices run 0 to 10, giving an 11 by 11 grid of 121 points at
                    // tenths of the base surface's parameter domain.
                    IwVector2d uv = natUVDomain.Evaluate(j / 10.0, i / 10.0);
                    bilinear.EvaluatePoint(uv, out IwVector3d pt);
                    // x and y come from the flat base surface and z is replaced by the sum of the
                    // two profile heights, so corners get 0 + 0 = 0, the middle of an edge gets 0
                    // + 2.04 = 2.04 and the center gets 2.04 + 2.04 = 4.08.
                    pt.z = zPtVal[i] + zPtVal[j];
                    pts.Add(pt);
                    weight.Add(1.0);
                }
            }

            // All 121 points go in with equal weight 1.0 in one call.
            surface_variational.AddPointConstraints(pts, weight);
            timer.ShowAndReStart("Add Point Constraints");

            IwBSplineSurface surface2 = surface_variational.CreateVariationalSurface(true, out double Es, out double Eb, out double Ep, out double Ept);
            timer.ShowAndReStart("Compute Surface");

            subtimer.ShowAndReStart("***************  Total Solver Time = ");

            Gfx.Red();
            Gfx.Cyan();
            Gfx.Blue();
            Gfx.Yellow();
            // The fitted surface is drawn in yellow and the target points in red.
            surface2.DrawWithKnots();

            Gfx.Red();
            foreach (IwVector3d v3 in pts)
                v3.Draw();

            Gfx.Show();
            Gfx.Draw();
        }

    }
}
