/*
 * Computes the definite integral of a scalar function supplied by an IwIntegFuncEvalObj.
 * IntegrateIt treats the integral as the one-component ODE y' = f(t), wraps the function in
 * IwODEEval and solves it with the adaptive IwODEIntegrator, taking both objects from pools.
 * QRomberg and QSimpsons build their results from successive Trapazoid stages. They read the
 * interval and tolerance from fields and share the running sum in m_dS, so one instance cannot run
 * two such integrations at once. PooledCreate reuses instances after resetting that state.
 */
namespace Teltazo.SolidsSharp.Performance
{
    using Teltazo.SolidsSharp.Core;
    using Obtevia;
    using System;

    public class IwIntegrator
    {
        /// <summary>
        /// IwODEIntegrator's step control reads SAFETY, PSHRNK, PGROW and ERRCON. ERRCON matches
        /// the fivefold growth cap there, since 0.9 × 0.000189^(−0.2) ≈ 0.9 × 5.56 ≈ 5.0. JMAX
        /// bounds the stages in QRomberg and QSimpsons, and K is the number of stages QRomberg
        /// extrapolates from.
        /// </summary>
        public static int IW_KMAXX = 8;
        public static int IW_IMAXX = (IW_KMAXX + 1);
        public static int JMAX = 20;
        public static int JMAXP = (JMAX + 1);
        public static int K = 4;
        public static double SAFETY = 0.9;
        public static double PGROW = -0.2;
        public static double PSHRNK = -0.25;
        public static double ERRCON = 0.000189;
        public static int MAXSTP = 0x2710;
        public static double TINY = 1E-30;
        public static double SAFE1 = 0.25;
        public static double SAFE2 = 0.7;
        public static double REDMAX = 1E-05;
        public static double REDMIN = 0.7;
        public static double SCALMX = 0.1;
        private double m_dA;
        private double m_dB;
        private IwIntegFuncEvalObj m_crFunctionEvaluator;
        private double m_dDesiredAccuracy;
        /// <summary>
        /// Holds the previous Trapazoid stage, which each later stage refines, so stages must run
        /// as 1, 2, 3… on one interval.
        /// </summary>
        private double m_dS;
        private int m_dRecursionLevel;

        public IwIntegrator(IwIntegFuncEvalObj crFunctionEvaluator)
        {
            this.m_crFunctionEvaluator = crFunctionEvaluator;
            this.m_dS = 0.0;
            this.m_dRecursionLevel = 0;
        }

        public void IntegrateIt(double dA, double dB, IwIntegratorAlgorithmType eIntegAlgorithm, double dDesiredAccuracy, out double rdResult)
        {
            // Limits that coincide within 1e-10 give zero before any solver is created.
            if (Math.Abs(dA - dB) < 1E-10)
            {
                rdResult = 0.0;
            }
            else
            {
                using (IwODEEval.PooledCreate(this.m_crFunctionEvaluator, out IwODEEval cr))
                {
                    // The single state value starts at zero, so after integrating y' = f(t) from
                    // dA to dB it holds the integral.
                    Span<double> ystart = stackalloc double[1];

                    using (IwODEIntegrator.PooledCreate(cr, 10000, 1E-20, out IwODEIntegrator pooledIntegrator))
                    {
                        int num;
                        int num2;
                        try
                        {
                            // The first trial step is a tenth of the interval and the minimum step
                            // is a hundred-millionth of it, both signed like dB − dA.
                            pooledIntegrator.RungeKuttaODEIntegrate(ystart, dA, dB, dDesiredAccuracy, (dB - dA) / 10.0, (dB - dA) / 100000000.0, out num, out num2, null);
                            rdResult = ystart[0];
                        }
                        catch
                        {
                            // An exception from the solver or the evaluator reaches the caller, so
                            // a failed integration is not taken for a zero integral.
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Neville interpolation through the points dXA/dYA[offset+1 .. offset+lN], evaluated at
        /// dX. rdY gets the value and rdDY the last correction added, which serves as its error
        /// estimate. The search starts at the tabulated point nearest dX, and each column adds the
        /// correction that keeps the path centred. Equal abscissae give a zero denominator, which
        /// is reported through IwAssert.Fails.
        /// </summary>
        public void PolynomialInterpolation(int offset, double[] dXA, double[] dYA, int lN, double dX, out double rdY, out double rdDY)
        {
            rdDY = 0.0;
            rdY = 0.0;
            IwAssert.IsTrue(lN <= 0x3e8);
            int index = 1;
            double num2 = Math.Abs(dX - dXA[offset + 1]);
            double[] destinationArray = new double[lN + 1];
            double[] numArray2 = new double[lN + 1];
            for (int i = 1; i <= lN; i++)
            {
                double num5;
                if ((num5 = Math.Abs(dX - dXA[offset + i])) < num2)
                {
                    index = i;
                    num2 = num5;
                }
                destinationArray[i] = dYA[offset + i];
                numArray2[i] = dYA[offset + i];
            }
            rdY = dYA[offset + index--];
            for (int m = 1; m < lN; m++)
            {
                for (int j = 1; j <= (lN - m); j++)
                {
                    double a;
                    double num6 = dXA[offset + j] - dX;
                    double num7 = dXA[(offset + j) + m] - dX;
                    double num8 = destinationArray[j + 1] - numArray2[j];
                    if ((a = num6 - num7) == 0)
                    {
                        IwAssert.Fails();
                    }
                    a = num8 / a;
                    numArray2[j] = num7 * a;
                    destinationArray[j] = num6 * a;
                }
                // Example: with lN = 4 and the nearest point at 2, index is 1. For m = 1, 2 < 3
                // takes destinationArray[2]. For m = 2, 2 < 2 fails, so numArray2[1] is taken and
                // index becomes 0. For m = 3, 0 < 1 takes destinationArray[1].
                rdDY = (2 * index) < (lN - m) ? destinationArray[index + 1] : numArray2[index--];
                rdY += rdDY;
            }
        }

        /// <summary>
        /// Stage lN of the trapezoid rule. Stage 1 averages the end values. Each later stage adds
        /// 2^(lN−2) midpoints and averages the result with m_dS. For lN = 3 the spacing is
        /// (dB−dA)/2 and the new points are dA + (dB−dA)/4 and dA + 3(dB−dA)/4.
        /// </summary>
        private void Trapazoid(double dA, double dB, int lN, out double rdResult)
        {
            int num;
            if (lN == 1)
            {
                double num10;
                double num11 = this.m_crFunctionEvaluator.Evaluate(dA);
                num10 = this.m_crFunctionEvaluator.Evaluate(dB);
                this.m_dS = (0.5 * (dB - dA)) * (num11 + num10);
                rdResult = this.m_dS;
            }
            else
            {
                num = 1;
                for (int i = 1; i < (lN - 1); i++)
                {
                    num = num << 1;
                }
                double num2 = num;
                double num3 = (dB - dA) / num2;
                double num4 = dA + (0.5 * num3);
                double num5 = 0.0;
                int num6 = 1;
                while (num6 <= num)
                {
                    num5 += this.m_crFunctionEvaluator.Evaluate(num4);
                    num6++;
                    num4 += num3;
                }
                this.m_dS = 0.5 * (this.m_dS + (((dB - dA) * num5) / num2));
                rdResult = this.m_dS;
            }
        }

        /// <summary>
        /// Romberg integration over [m_dA, m_dB]. dYA holds the squared relative step of each stage
        /// (1, 0.25, 0.0625…), so interpolating the last K stages at zero extrapolates the limit.
        /// The result is accepted once the error estimate is below 1e-10 plus the relative
        /// tolerance.
        /// </summary>
        private void QRomberg(out double rdResult)
        {
            double num5;
            double num6;
            double num8;
            double num12;
            rdResult = 0.0;
            double[] destinationArray = new double[JMAXP + 2];
            double[] dYA = new double[JMAXP + 2];
            double dA = this.m_dA;
            double dB = this.m_dB;
            double num = this.m_dA;
            double dX = this.m_dB;
            dYA[1] = 1.0;
            for (int i = 1; i <= JMAX; i++)
            {
                this.Trapazoid(num, dX, i, out destinationArray[i]);
                if (i >= K)
                {
                    this.PolynomialInterpolation(i - K, dYA, destinationArray, K, 0.0, out num8, out num12);
                    if (Math.Abs(num12) < (1E-10 + (this.m_dDesiredAccuracy * Math.Abs(num8))))
                    {
                        rdResult = num8;
                        return;
                    }
                }
                destinationArray[i + 1] = destinationArray[i];
                dYA[i + 1] = 0.25 * dYA[i];
                // If six stages have not converged and the depth allows, each half of the interval
                // is integrated recursively at half the tolerance. The fields are saved first and
                // restored afterwards.
                if ((i == 6) && (this.m_dRecursionLevel < 15))
                {
                    this.m_dRecursionLevel++;
                    double dDesiredAccuracy = this.m_dDesiredAccuracy;
                    this.m_dDesiredAccuracy /= 2.0;
                    double num9 = (num + dX) / 2.0;
                    this.m_dB = num9;
                    this.QRomberg(out num5);
                    this.m_dA = num9;
                    this.m_dB = dB;
                    this.QRomberg(out num6);
                    rdResult = num5 + num6;
                    this.m_dA = dA;
                    this.m_dB = dB;
                    this.m_dDesiredAccuracy = dDesiredAccuracy;
                    this.m_dRecursionLevel--;
                    return;
                }
            }
            IwAssert.Fails();
        }

        /// <summary>
        /// Simpson estimates are formed as (4·S_n − S_(n−1))/3 from successive trapezoid stages and
        /// accepted when two of them agree within the relative tolerance. The −1e30 starting values
        /// keep the first pass from meeting that test for any tolerance below about 1.3.
        /// </summary>
        private void QSimpsons(out double rdResult)
        {
            rdResult = 0.0;
            double a = this.m_dA;
            double dB = this.m_dB;
            double num3 = -1E+30;
            double num4 = -1E+30;
            for (int i = 1; i <= JMAX; i++)
            {
                double num5;
                this.Trapazoid(a, dB, i, out num5);
                double num2 = ((4.0 * num5) - num3) / 3.0;
                if (Math.Abs(num2 - num4) < (this.m_dDesiredAccuracy * Math.Abs(num4)))
                {
                    rdResult = num2;
                    return;
                }
                // A zero integral can never pass the relative test, so two zero estimates after
                // stage six are accepted instead.
                if (((num2 == 0.0) && (num4 == 0.0)) && (i > 6))
                {
                    rdResult = num2;
                    return;
                }
                num4 = num2;
                num3 = num5;
            }
            IwAssert.Fails();
        }

        /// <summary>
        /// Reuses a pooled instance when one exists and resets every field, so no interval,
        /// tolerance, sum or depth carries over from its previous use.
        /// </summary>
        public static ManagedObjectPool.Checkout PooledCreate(IwIntegFuncEvalObj crFunctionEvaluator, out IwIntegrator integrator)
        {
            ManagedObjectPool.Checkout checkout = ObjectPool.CheckoutObject<IwIntegrator>();
            if (checkout.Object == null)
            {
                checkout.Object = integrator = new IwIntegrator(crFunctionEvaluator);
            }
            else
            {
                integrator = checkout.Get<IwIntegrator>();
                integrator.m_crFunctionEvaluator = crFunctionEvaluator;
                integrator.m_dS = 0.0;
                integrator.m_dA = 0.0;
                integrator.m_dB = 0.0;
                integrator.m_dDesiredAccuracy = 0.0;
                integrator.m_dRecursionLevel = 0;
            }
            return checkout;
        }

    }
}
