/*
 * Exercises IwVariationalCurve end to end. Each run builds a curve, sets the two stiffness values,
 * fills K, adds four point constraints and solves. Test1 does this ten times on four control
 * points and then shows the graphics window. TestSpeed repeats it for a given number of curves and
 * control points, and TimeTest times TestSpeed at several sizes.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Construction
{
    public class VariationalCurveTest
    {
        /// <summary>
        /// A timer report follows each TestSpeed call. The sizes range from many small curves to
        /// one curve with 8000 control points, which still falls in K's smallest size branch.
        /// </summary>
        public static void TimeTest()
        {
            var timer = new HiPerfTimer();
            
            timer.Start();
            TestSpeed(100, 100);            
            timer.ShowAndReStart("Variational Curve Speed Test NumCurves = 100, Num Points = 100");
            timer.ShowAndReStart("VBSpline Curve Speed Test");
            TestSpeed(1000, 20);            
            timer.ShowAndReStart("Variational Curve Speed Test NumCurves = 1000, Num Points = 20");
            timer.ShowAndReStart("VBSpline Curve Speed Test");
            TestSpeed(10, 800);            
            timer.ShowAndReStart("Variational Curve Speed Test NumCurves = 10, Num Points = 800");
            timer.ShowAndReStart("VBSpline Curve Speed Test");
            TestSpeed(1, 8000);            
            timer.ShowAndReStart("Variational Curve Speed Test NumCurves = 1, Num Points = 8000");
            timer.ShowAndReStart("VBSpline Curve Speed Test");
        }
        
        public static void Test1()
        {
            // Stiff0[i] and Stiff1[i] form the stretching and bending pair for run i, so run 4
            // uses 0.0001 and 1.0.
            double[] Stiff0 = { 1.0, 0.1, 1.0, 0.5, 0.0001, 1.0, 1.0, 1.0, 1.0, 1.0 };
            double[] Stiff1 = { 1.0, 1.0, 0.1, 0.5, 1.0, 0.0001, 0.01, 0.001, 0.0005, 0.0001 };
            
            for (int i = 0; i < 10; i++)
            {
                // Four control points give a single cubic span, so every row of K is integrated
                // rather than copied from the row above.
                var variationalCurve = new IwVariationalCurve(4, new IwExtent1d(0, 1, false), false);
                var interval = variationalCurve.SolvingCurve.NaturalInterval;
                
                variationalCurve.AlphaStreatchingStiffness = Stiff0[i];
                variationalCurve.BetaBendingStiffness = Stiff1[i];
                // Stiffness must be set before CalculateKMatrix reads it, and constraints must be
                // added afterwards, because K's band is overwritten there.
                variationalCurve.CalculateKMatrix();

                // Add some constraints
                var constraintParameters = new List<double>();
                var constraintPoints = new List<IwVector3d>();
                
                // Endpoints
                constraintParameters.Add(interval.Evaluate(0.1)); constraintPoints.Add(new IwVector3d(0, 0, 0));
                // The end constraints sit at 0.1 and 0.9 of the natural interval, not exactly at
                // the curve's ends.
                constraintParameters.Add(interval.Evaluate(0.9)); constraintPoints.Add(new IwVector3d(3, 0, 0));
                
                // Internal points
                constraintParameters.Add(interval.Evaluate(0.65)); constraintPoints.Add(new IwVector3d(2.2, 0.5, 0));
                constraintParameters.Add(interval.Evaluate(0.35)); constraintPoints.Add(new IwVector3d(0.8, 0.5, 0));
                
                variationalCurve.AddPointConstraints(constraintParameters, constraintPoints);

                var resultCurve = variationalCurve.CreateVariationalCurve();
            }
                        
            // Final Show call to trigger the visualization window
            Gfx.Show();
        }   
        
        public static void TestSpeed(int numCurves, int numPoints)
        {
             double[] Stiff0 = { 0.1, 0.1, 1.0, 0.5, 0.0001, 1.0, 1.0, 1.0, 1.0, 1.0 };
            double[] Stiff1 = { 0.1, 1.0, 0.1, 0.5, 1.0, 0.0001, 0.01, 0.001, 0.0005, 0.0001 };
            for (int i = 0; i < numCurves; i++)
            {
                var variationalCurve = new IwVariationalCurve(numPoints, new IwExtent1d(0, 1, false), false);
                var interval = variationalCurve.SolvingCurve.NaturalInterval;
                
                // i % 10 cycles through the ten stiffness pairs, so curve 13 uses pair 3, which is
                // 0.5 and 0.5.
                variationalCurve.AlphaStreatchingStiffness = Stiff0[i%10];
                variationalCurve.BetaBendingStiffness = Stiff1[i%10];
                // This is computed before the constraints below, since it assigns rather than adds
                // to K.
                variationalCurve.CalculateKMatrix();

                // Add some constraints
                var constraintParameters = new List<double>();
                var constraintPoints = new List<IwVector3d>();
                
                // Endpoints
                constraintParameters.Add(interval.Evaluate(0.1)); constraintPoints.Add(new IwVector3d(0, 0, 0));
                constraintParameters.Add(interval.Evaluate(0.9)); constraintPoints.Add(new IwVector3d(3, 0, 0));
                
                // Internal points
                constraintParameters.Add(interval.Evaluate(0.65)); constraintPoints.Add(new IwVector3d(2.2, 0.5, 0));
                constraintParameters.Add(interval.Evaluate(0.35)); constraintPoints.Add(new IwVector3d(0.8, 0.5, 0));
                
                variationalCurve.AddPointConstraints(constraintParameters, constraintPoints);
                var resultCurve = variationalCurve.CreateVariationalCurve();
            }
        }     
    }
}
