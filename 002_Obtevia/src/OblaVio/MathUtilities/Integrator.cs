/*
 * Integrates a one-variable function from startPrm to endPrm by treating it as dy/dx = f(x) with y
 * starting at 0 and stepping y with Cash-Karp Runge-Kutta steps of adaptive size.
 * RungeKuttaODEIntegrate runs the outer loop, clipping the last step to land on endPrm.
 * RungeKutta5thOrderStep retries a step with smaller h until the scaled error estimate is at most
 * 1 and proposes the next h. RungeKuttaCashKarpAdvance evaluates the function inside [x, x+h] and
 * returns the new y and a relative error.
 */
using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;

namespace OblaVio.MathUtilities
{
    public class Integrator
    {
        private readonly IwIntegFuncEvalObj _integFunction;
        /// <summary>
        /// Limits how many accepted steps the outer loop may take before it gives up.
        /// </summary>
        private readonly int _maxStep = 10000;

        public Integrator(IwIntegFuncEvalObj integFunction)
        {
            _integFunction = integFunction;
        }

        /// <summary>
        /// Expects at least one value, since the first element seeds the maximum.
        /// </summary>
        private static double MaxMagnitude(params double[] funcValues)
        {
            double max = Math.Abs(funcValues[0]);
            for (int i = 1; i < funcValues.Length; ++i)
            {
                max = Math.Max(max, Math.Abs(funcValues[i]));
            }

            return max;
        }

        /// <summary>
        /// Because f depends only on x, the stages are plain evaluations at x plus fractions of h;
        /// the weights with a zero coefficient need no evaluation.
        /// </summary>
        private (double, double) RungeKuttaCashKarpAdvance(double y, double dydx, double x, double h)
        {
            const double a3 = 3.0 / 10.0;
            const double a4 = 3.0 / 5.0;
            const double a5 = 1.0;
            const double a6 = 7.0 / 8.0;

            const double c1 = 37.0 / 378.0;
            const double c3 = 250.0 / 621.0;
            const double c4 = 125.0 / 594.0;
            const double c6 = 512.0 / 1771.0;

            // Each dc is the fifth-order weight minus the embedded lower-order weight, so the
            // weighted sum gives the error estimate.
            const double dc1 = c1 - (2825.0 / 27648.0);
            const double dc3 = c3 - (18575.0 / 48384.0);
            const double dc4 = c4 - (13525.0 / 55296.0);
            const double dc5 = -(277.0 / 14336.0);
            const double dc6 = c6 - 0.25;

            // Evaluate the function at an offset ...
            double y2 = _integFunction.Evaluate(x + (a3 * h));
            double y3 = _integFunction.Evaluate(x + (a4 * h));
            double y4 = _integFunction.Evaluate(x + (a5 * h));
            double y5 = _integFunction.Evaluate(x + (a6 * h));

            double max_mag = MaxMagnitude(dydx, y2, y3, y4, y5);
            double secondorder = (c1 * dydx) + (c3 * y2) + (c4 * y3) + (c6 * y5);
            double Fifthordercorr = h * secondorder;
            double Fifthorder = y + Fifthordercorr;

            double error = h * ((dc1 * dydx) + (dc3 * y2) + (dc4 * y3) + (dc5 * y4) + (dc6 * y5));

            // The error is made relative to the size of y plus the largest change one step could
            // add.
            double fix = Math.Abs(y) + Math.Abs(h * max_mag);
            if (fix.Zero(1e-20) && error.Zero(1e-10))
            {
                return (Fifthorder, 0);
            }

            // When that scale is near zero but the error is not, a large fixed value is returned
            // instead of dividing by almost nothing.
            if (fix.Zero(1e-20) && (!error.Zero(1e-10)))
            {
                return (Fifthorder, 1.234567e6);
            }

            return (Fifthorder, Math.Abs(error / fix));
        }

        /// <summary>
        /// Compute the integral of a function over parameters from startPrm to 
        /// endPrm.
        /// </summary>
        /// <param name="startPrm"></param>
        /// <param name="endPrm"></param>
        /// <param name="relAccuracy"></param>
        /// <param name="suggestedStep"></param>
        /// <param name="minStep"></param>
        /// <returns></returns>
        public double RungeKuttaODEIntegrate(double startPrm, double endPrm, double relAccuracy,
                                                   double suggestedStep, double minStep)
        {
            if (IwMath.AreSame(startPrm, endPrm) || suggestedStep.Zero())
            {
                return 0.0;
            }

            double x = startPrm;
            double h = IwMath.Sign(suggestedStep, endPrm - startPrm);
            double y = 0.0;
            for (int step = 0; step < _maxStep; ++step)
            {
                double dydx = _integFunction.Evaluate(x);
                // The product is positive only if x + h lies outside the span, so h is clipped to
                // end exactly at endPrm; e.g. start 0, end 1, x 0.8, h 0.3 gives 0.1 * 1.1 > 0, so
                // h becomes 0.2.
                if (((x + h - endPrm) * (x + h - startPrm)) > 0.0)
                {
                    h = endPrm - x;
                }

                RungeKutta5thOrderStep(ref y, dydx, ref x, h, relAccuracy, out double hnext);
                // Done once x has reached or passed endPrm in the direction of integration.
                if ((x - endPrm) * (endPrm - startPrm) >= 0.0)
                {
                    return y;
                }

                if (Math.Abs(hnext) <= minStep)
                {
                    IwAssert.Fails();
                }

                h = hnext;
            }

            IwAssert.Fails("Integrator: Reached the maximum number of iterations");
            return y;
        }

        private void RungeKutta5thOrderStep(ref double y, double dydx, ref double x, double suggestedStep, double relAccuracy,
                                                  out double hnext)
        {
            double h = suggestedStep;
            double err = 0.0;
            while (true)
            {
                (double newyy, double newerr) = RungeKuttaCashKarpAdvance(y, dydx, x, h);
                err = newerr / relAccuracy;
                if (err <= 1.0)
                {
                    y = newyy;
                    break;
                }

                // A rejected step shrinks h, but by at most a factor of 10 for either sign of h.
                double t = h * IwIntegrator.SAFETY * Math.Pow(err, IwIntegrator.PSHRNK);
                // Truncation error too large, reduce stepsize (but no more
                // than a factor of 10).
                h = (h >= 0.0) ? Math.Max(t, 0.1 * h) : Math.Min(t, 0.1 * h);
            }

            // A very small error lets the next step grow fivefold; otherwise a power law of the
            // error sets it.
            if (err <= IwIntegrator.ERRCON)
            {
                hnext = 5.0 * h;
            }
            else
            {
                double t = h * IwIntegrator.SAFETY * Math.Pow(err, IwIntegrator.PGROW);
                // No more than factor of 5 increase
                hnext = t;
            }

            // x only advances by the h of the accepted step, which may be smaller than the
            // suggested one.
            x += h;
        }
    }
}
