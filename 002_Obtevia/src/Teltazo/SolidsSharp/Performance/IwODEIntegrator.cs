/*
 * Integrates a system y' = f(x, y), with f supplied by an IwODEIntegFuncEvalObj, using adaptive
 * step size. RungeKuttaODEIntegrate copies the caller's 0-based values into 1-based lists whose
 * slot 0 is unused, then steps from x1 toward x2. At each step it evaluates the derivatives,
 * builds an error scale and shortens the step so it ends on x2. RungeKutta5thOrderStep repeats
 * RungeKuttaCashKarpAdvance with smaller steps until the scaled error is within eps, then proposes
 * the next step size. Scratch lists are checked out from ObjectPool within each call.
 */
namespace Teltazo.SolidsSharp.Performance
{
    using Teltazo.SolidsSharp.Core;
    using Obtevia;
    using System;
    using System.Collections.Generic;

    public class IwODEIntegrator
    {
        /// <summary>
        /// 0x2710 is 10000, the same step budget the field initializer and the two-argument
        /// PooledCreate use.
        /// </summary>
        private const int MaxStepDefault = 0x2710;
        /// <summary>
        /// m_lMaxStep caps the number of steps in one RungeKuttaODEIntegrate call. m_dTiny is added
        /// to every error scale, so a component whose value and derivative are both zero still
        /// gives a nonzero divisor.
        /// </summary>
        private int m_lMaxStep = 0x2710;
        private double m_dTiny = 1E-20;
        private IwODEIntegFuncEvalObj m_crFunctionEvaluator;
        /// <summary>
        /// Set to zero at the start of each RungeKuttaODEIntegrate call.
        /// </summary>
        public int m_lRecursionDepth;

        public IwODEIntegrator(IwODEIntegFuncEvalObj crFunctionEvaluator, int lMaxStep, double dTiny)
        {
            this.m_crFunctionEvaluator = crFunctionEvaluator;
            this.m_lMaxStep = lMaxStep;
            this.m_dTiny = dTiny;
        }

        /// <summary>
        /// Keeps the default step budget and tiny value from the field initializers.
        /// </summary>
        public IwODEIntegrator(IwODEIntegFuncEvalObj crFunctionEvaluator)
        {
            this.m_crFunctionEvaluator = crFunctionEvaluator;
        }

        /// <summary>
        /// Takes one accepted step from x, starting with trial size htry. y, dydx and yscal are
        /// 1-based, with slot 0 skipped because nN = Count − 1. list3 receives the trial solution
        /// and list its error. On return, y and x have been advanced, hdid is the step actually
        /// taken and hnext the suggested next step.
        /// </summary>
        public void RungeKutta5thOrderStep(List<double> y, List<double> dydx, ref double x, double htry, double eps, List<double> yscal, out double hdid, out double hnext)
        {
            hdid = 0.0;
            hnext = 0.0;
            int lIndex = 1;
            List<double> list;
            using (ObjectPool.CheckoutList(y.Count, out list, null))
            {
                ArrayListUtils.SetSize(list, y.Count);
                List<double> list3;
                using (ObjectPool.CheckoutList(y.Count, out list3, null))
                {
                    ArrayListUtils.SetSize(list3, y.Count);
                    double nN = y.Count - 1;
                    double dS = htry;
                    double num2;
                    while (true)
                    {
                        this.RungeKuttaCashKarpAdvance(y, dydx, x, dS, list3, list);
                        num2 = 0.0;
                        lIndex = 1;
                        while (lIndex <= nN)
                        {
                            // Scales near zero are raised to 1e-10 in the caller's yscal list
                            // itself, which keeps the division bounded.
                            if (Math.Abs(yscal[lIndex]) < 1E-10)
                            {
                                yscal[lIndex] = 1E-10;
                            }
                            num2 = Math.Max(num2, Math.Abs(list[lIndex] / yscal[lIndex]));
                            lIndex++;
                        }
                        // num2 becomes the worst ratio of component error to scale, divided by
                        // eps. A value of 1 or less accepts the step.
                        num2 /= eps;
                        if (num2 <= 1.0)
                        {
                            break;
                        }
                        // On rejection the step shrinks by SAFETY·err^(−0.25), but never by more
                        // than a factor of ten, and keeps its sign. For err 16 the factor is 0.9 ×
                        // 0.5 = 0.45. For err 10000 it would be 0.09, so 0.1 is used. A step too
                        // small to move x is reported through IwAssert.Fails.
                        double num3 = (IwIntegrator.SAFETY * dS) * Math.Pow(num2, IwIntegrator.PSHRNK);
                        dS = (dS >= 0.0) ? Math.Max(num3, 0.1 * dS) : Math.Min(num3, 0.1 * dS);
                        if (IwMath.AreSame(x + dS, x))
                        {
                            IwAssert.Fails();
                        }
                    }
                    // On acceptance the next step grows by SAFETY·err^(−0.2), and at or below
                    // ERRCON that factor would exceed 5, so 5 is used. For err 0.5 the factor is
                    // 0.9 × 1.149 ≈ 1.03.
                    if (num2 > IwIntegrator.ERRCON)
                    {
                        hnext = (IwIntegrator.SAFETY * dS) * Math.Pow(num2, IwIntegrator.PGROW);
                    }
                    else
                    {
                        hnext = 5.0 * dS;
                    }
                    hdid = dS;
                    x = x + dS;
                    lIndex = 1;
                    while (lIndex <= nN)
                    {
                        y[lIndex] = list3[lIndex];
                        lIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Performs one Cash–Karp stage sequence. Starting from y and dydx at x, it evaluates the
        /// derivative at x + c·h for c = 0.2, 0.3, 0.6, 1 and 0.875, reusing yout for each
        /// intermediate state. Finally yout gets the fifth-order result and yerrout its difference
        /// from the embedded fourth-order result. yout and yerrout must already hold y.Count
        /// entries.
        /// </summary>
        public void RungeKuttaCashKarpAdvance(List<double> y, List<double> dydx, double x, double h, List<double> yout, List<double> yerrout)
        {
            double num13 = 0.2;
            double num14 = 0.3;
            double num15 = 0.6;
            double num16 = 1.0;
            double num17 = 0.875;
            double num18 = 0.2;
            double num20 = 0.075;
            double num21 = 0.225;
            double num22 = 0.3;
            double num23 = -0.9;
            double num24 = 1.2;
            double num25 = -0.2037037037037037;
            double num26 = 2.5;
            double num27 = -2.5925925925925926;
            double num28 = 1.2962962962962963;
            double num29 = 0.029495804398148147;
            double num30 = 0.341796875;
            double num31 = 0.041594328703703706;
            double num32 = 0.40034541377314814;
            double num33 = 0.061767578125;
            double num34 = 0.09788359788359788;
            double num35 = 0.4025764895330113;
            double num36 = 0.21043771043771045;
            double num37 = 0.2891022021456804;
            double num43 = -0.019321986607142856;
            // Each error weight is the fifth-order weight minus the fourth-order one. num43 is
            // given directly because the stage at x + h has no fifth-order weight, and the stage
            // at x + 0.2h feeds only later stages.
            double num41 = num34 - 0.10217737268518519;
            double num40 = num35 - 0.38390790343915343;
            double num39 = num36 - 0.24459273726851852;
            double num38 = num37 - 0.25;
            // An empty y is reported through IwAssert.Fails. With one entry only slot 0 exists, so
            // every loop is skipped.
            if (y.Count < 1)
            {
                IwAssert.Fails();
            }
            int num = y.Count - 1;
            List<double> list;
            using (ObjectPool.CheckoutList(y.Count, out list, null))
            {
                ArrayListUtils.SetSize(list, y.Count);
                List<double> list3;
                using (ObjectPool.CheckoutList(y.Count, out list3, null))
                {
                    ArrayListUtils.SetSize(list3, y.Count);
                    List<double> list5;
                    using (ObjectPool.CheckoutList(y.Count, out list5, null))
                    {
                        ArrayListUtils.SetSize(list5, y.Count);
                        List<double> list7;
                        using (ObjectPool.CheckoutList(y.Count, out list7, null))
                        {
                            ArrayListUtils.SetSize(list7, y.Count);
                            List<double> list9;
                            using (ObjectPool.CheckoutList(y.Count, out list9, null))
                            {
                                ArrayListUtils.SetSize(list9, y.Count);
                                List<double> list11;
                                using (ObjectPool.CheckoutList(y.Count, out list11, null))
                                {
                                    ArrayListUtils.SetSize(list11, y.Count);
                                    int num12 = 1;
                                    while (num12 <= num)
                                    {
                                        yout[num12] = y[num12] + ((num18 * h) * dydx[num12]);
                                        num12++;
                                    }
                                    this.m_crFunctionEvaluator.Evaluate(x + (num13 * h), yout, list);
                                    num12 = 1;
                                    while (num12 <= num)
                                    {
                                        yout[num12] = y[num12] + (h * ((num20 * dydx[num12]) + (num21 * list[num12])));
                                        num12++;
                                    }
                                    this.m_crFunctionEvaluator.Evaluate(x + (num14 * h), yout, list3);
                                    num12 = 1;
                                    while (num12 <= num)
                                    {
                                        yout[num12] = y[num12] + (h * (((num22 * dydx[num12]) + (num23 * list[num12])) + (num24 * list3[num12])));
                                        num12++;
                                    }
                                    this.m_crFunctionEvaluator.Evaluate(x + (num15 * h), yout, list5);
                                    num12 = 1;
                                    while (num12 <= num)
                                    {
                                        yout[num12] = y[num12] + (h * ((((num25 * dydx[num12]) + (num26 * list[num12])) + (num27 * list3[num12])) + (num28 * list5[num12])));
                                        num12++;
                                    }
                                    this.m_crFunctionEvaluator.Evaluate(x + (num16 * h), yout, list7);
                                    num12 = 1;
                                    while (num12 <= num)
                                    {
                                        yout[num12] = y[num12] + (h * (((((num29 * dydx[num12]) + (num30 * list[num12])) + (num31 * list3[num12])) + (num32 * list5[num12])) + (num33 * list7[num12])));
                                        num12++;
                                    }
                                    this.m_crFunctionEvaluator.Evaluate(x + (num17 * h), yout, list9);
                                    num12 = 1;
                                    while (num12 <= num)
                                    {
                                        // The final fifth-order combination leaves out list7, the
                                        // stage at x + h, which enters only the error estimate.
                                        yout[num12] = y[num12] + (h * ((((num34 * dydx[num12]) + (num35 * list3[num12])) + (num36 * list5[num12])) + (num37 * list9[num12])));
                                        num12++;
                                    }
                                    num12 = 1;
                                    while (num12 <= num)
                                    {
                                        yerrout[num12] = h * ((((num41 * dydx[num12]) + (num40 * list3[num12])) + (num39 * list5[num12])) + (num43 * list7[num12]) + (num38 * list9[num12]));
                                        num12++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Integrates from x1 to x2, starting from ystart, which is 0-based. The 1-based state
        /// list3 is loaded from ystart, and ystart receives the final values.
        /// Returns immediately when x1 equals x2 or h1 equals 1e-10.
        /// </summary>
        public void RungeKuttaODEIntegrate(Span<double> ystart, double x1, double x2, double eps, double h1, double hmin, out int nok, out int nbad, List<double> pYScale)
        {
            nok = 0;
            nbad = 0;
            if (IwMath.AreSame(x1, x2) || IwMath.AreSame(h1, 1E-10))
            {
                return;
            }
            this.m_lRecursionDepth = 0;
            int lN = ystart.Length;
            List<double> list;
            using (ObjectPool.CheckoutList(ystart.Length + 1, out list, null))
            {
                ArrayListUtils.SetSize(list, ystart.Length + 1);
                List<double> list3;
                using (ObjectPool.CheckoutList(ystart.Length + 1, out list3, null))
                {
                    ArrayListUtils.SetSize(list3, ystart.Length + 1);
                    List<double> list5;
                    using (ObjectPool.CheckoutList(ystart.Length + 1, out list5, null))
                    {
                        ArrayListUtils.SetSize(list5, ystart.Length + 1);
                        double a = x1;
                        // The trial step comes from h1 and the direction x2 − x1 through
                        // IwMath.Sign.
                        double num2 = IwMath.Sign(h1, x2 - x1);
                        nok = nbad = 0;
                        for (int i2 = 1; i2 <= lN; i2++)
                        {
                            list3[i2] = ystart[i2 - 1];
                        }
                        for (int i = 1; i <= this.m_lMaxStep; i++)
                        {
                            double num12;
                            double num13;
                            // The derivatives at the current point serve both for the error scale
                            // and as dydx for the step.
                            this.m_crFunctionEvaluator.Evaluate(a, list3, list5);
                            int num3 = 1;
                            while (num3 <= lN)
                            {
                                // Each component's scale is |y| + |h·y'| + m_dTiny, so eps is
                                // relative to the solution's size and its expected change over one
                                // step. When pYScale is given, its 0-based entries set a floor.
                                list[num3] = (Math.Abs(list3[num3]) + Math.Abs(list5[num3] * num2)) + this.m_dTiny;
                                if (pYScale != null)
                                {
                                    list[num3] = Math.Max(list[num3], pYScale[num3 - 1]);
                                }
                                num3++;
                            }
                            // The product is positive only when a + h falls outside [x1, x2], and
                            // then the step is cut to land exactly on x2. With x1 = 0, x2 = 1, a =
                            // 0.95 and h = 0.1, (1.05 − 1)(1.05 − 0) = 0.0525 > 0, so h becomes
                            // 0.05.
                            if (((a + num2) - x2) * ((a + num2) - x1) > 0.0)
                            {
                                num2 = x2 - a;
                            }
                            this.RungeKutta5thOrderStep(list3, list5, ref a, num2, eps, list, out num13, out num12);
                            // nok counts steps taken at their trial size, and nbad counts steps
                            // the stepper had to shrink.
                            if (num13 == num2)
                            {
                                nok++;
                            }
                            else
                            {
                                nbad++;
                            }
                            // This holds once a has reached or passed x2 in the direction of
                            // integration, and the 1-based state is then copied back into ystart.
                            if (((a - x2) * (x2 - x1)) >= 0.0)
                            {
                                num3 = 1;
                                while (num3 <= lN)
                                {
                                    ystart[num3 - 1] = list3[num3];
                                    num3++;
                                }
                                return;
                            }
                            // A suggested next step with magnitude at or below hmin is reported
                            // through IwAssert.Fails.
                            if (Math.Abs(num12) <= hmin)
                            {
                                IwAssert.Fails();
                            }
                            num2 = num12;
                        }
                        // Reached after m_lMaxStep steps without reaching x2, and ystart still
                        // holds its starting values.
                        IwAssert.Message("Possible Problem");
                    }
                }
            }
            IwAssert.Message("Possible Problem");
            IwAssert.Fails();
        }

        /// <summary>
        /// Reuses a pooled instance when one exists and rebinds its evaluator, step budget and tiny
        /// value. RungeKuttaODEIntegrate clears m_lRecursionDepth itself.
        /// </summary>
        public static ManagedObjectPool.Checkout PooledCreate(IwODEIntegFuncEvalObj crFunctionEvaluator, int lMaxStep, double dTiny, out IwODEIntegrator integrator)
        {
            ManagedObjectPool.Checkout checkout = ObjectPool.CheckoutObject<IwODEIntegrator>();
            if (checkout.Object == null)
            {
                checkout.Object = integrator = new IwODEIntegrator(crFunctionEvaluator, lMaxStep, dTiny);
            }
            else
            {
                integrator = checkout.Get<IwODEIntegrator>();
                integrator.m_crFunctionEvaluator = crFunctionEvaluator;
                integrator.m_lMaxStep = lMaxStep;
                integrator.m_dTiny = dTiny;
            }
            return checkout;
        }

        /// <summary>
        /// Works like the other overload but uses the defaults 10000 and 1e-20, the values a new
        /// instance gets from its field initializers.
        /// </summary>
        public static ManagedObjectPool.Checkout PooledCreate(IwODEIntegFuncEvalObj crFunctionEvaluator, out IwODEIntegrator integrator)
        {
            ManagedObjectPool.Checkout checkout = ObjectPool.CheckoutObject<IwODEIntegrator>();
            if (checkout.Object == null)
            {
                checkout.Object = integrator = new IwODEIntegrator(crFunctionEvaluator);
            }
            else
            {
                integrator = checkout.Get<IwODEIntegrator>();
                integrator.m_crFunctionEvaluator = crFunctionEvaluator;
                integrator.m_lMaxStep = 0x2710;
                integrator.m_dTiny = 1E-20;
            }
            return checkout;
        }
    }
}
