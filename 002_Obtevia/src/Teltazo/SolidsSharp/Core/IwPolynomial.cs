/*
 * Finds the real roots of polynomials up to degree four, with coefficients stored in ascending
 * order so that index i holds the coefficient of x^i. There are two families of solvers: one tests
 * coefficients against exact zero, and the other takes a caller-supplied zero tolerance. In both,
 * a zero leading coefficient hands the work to the next lower degree. The general cubic is reduced
 * to a depressed form and solved by Cardano's formula or its trigonometric form, and the general
 * quartic goes through a resolvent cubic and two quadratics. Roots are written unordered into a
 * caller-provided span whose capacity must cover the degree, and the count comes back through an
 * out parameter. The general cubic and quartic paths polish their roots with Newton steps in
 * AdjustRoots, whose sums go through the compensated PreciseSum.
 */
using System;
using OblaVio.MathUtilities;


namespace Teltazo.SolidsSharp.Core
{
    /**
        * @brief Class to provide methods for solving polynomial functions
        */


    public class IwPolynomial
    {
        /// <summary>
        /// Compensated (Neumaier-style) summation: adjust collects the low-order bits that each
        /// addition rounds away and is added back once at the end. Example {1e16, 1, -1e16}: 1e16 +
        /// 1 rounds to 1e16, so adjust gains 1; the last addition gives 0 with no error, and the
        /// result is 1 where a plain loop returns 0.
        /// </summary>
        public static double PreciseSum(Span<double> values, int length = -1)
        {
            double sum = 0, adjust = 0;

            // A length of -1 means the whole span; AdjustRoots relies on this default.
            if (length == -1)
            {
                length = values.Length;
            }

            for (int i = 0; i < length; i++)
            {
                double val = values[i];

                double new_sum = sum + val;

                // The rounding error is recovered by subtracting from the larger-magnitude operand
                // first, so the difference itself is computed exactly.
                if (Math.Abs(sum) >= Math.Abs(val))
                    adjust += sum - new_sum + val;
                else
                    adjust += val - new_sum + sum;

                sum = new_sum;
            }

            return sum + adjust;
        }

        //-------------------------------------------------------------------
        // Solve[a x + b == 0, x]
        public static void SolveLinearEqn(
            Span<double> coefficients,
            Span<double> solutions,
            out int numSolutions)
        {
            // Coefficients are ascending: index 0 is the constant term. When a is zero there is no
            // unique root, so zero solutions are reported even when b is also zero.
            double a = coefficients[1];
            double b = coefficients[0];

            if (a == 0)
            {
                numSolutions = 0;
                return;
            }

            solutions[0] = (-b) / a;
            numSolutions = 1;
        }

        // Solve[a x^2 + b x + c == 0, x]
        public static void SolveQuadraticEqn(
            Span<double> coefficients,
            Span<double> solutions,
            out int numSolutions)
        {

            double a = coefficients[2];
            double b = coefficients[1];
            double c = coefficients[0];

            // A zero leading coefficient passes the same span to the linear solver, which reads
            // only indices 0 and 1.
            if (a == 0)
            {
                SolveLinearEqn(coefficients, solutions, out numSolutions);
                return;
            }

            // With c = 0 the equation is x(ax + b) = 0. Slice(1, 2) gives {b, a} for the linear
            // part, and 0 is then appended after its root. If b is also 0, both entries are zero
            // and the count is 2.
            if (c == 0)
            {
                SolveLinearEqn(coefficients.Slice(1, 2), solutions, out int linear_numSolutions);
                numSolutions = linear_numSolutions + 1;
                solutions[linear_numSolutions] = 0;
                return;
            }

            // This is the plain b^2 - 4ac discriminant in unnormalized coefficients, so the 1e-10
            // window below depends on the scale of the coefficients.
            double discriminant = b * b - 4 * c * a;

            // less than 1e-10 
            if (discriminant <= 0 && discriminant >= -1e-10)
            {
                // Only zero or slightly negative discriminants collapse to the double root
                // -b/(2a); a small positive one still yields two roots.
                solutions[0] = (-b) / (2 * a);
                numSolutions = 1;
                return;
            }

            if (discriminant < 0)
            {
                numSolutions = 0;
                return;
            }

            double sqrt_discriminant = IwMath.Sqrt(discriminant);

            // Adding -b and the root with the same sign avoids cancellation, and the second root
            // comes from Vieta's product c/a as 2c/(...). Example x^2 - 3x + 2, coefficients {2,
            // -3, 1}: the discriminant is 1, the else branch gives 4/(3+1) = 1 and (3+1)/2 = 2.
            if (b > 0)
            {
                solutions[0] = (-b - sqrt_discriminant) / (2 * a);
                solutions[1] = (2 * c) / (-b - sqrt_discriminant);
            }
            else
            {
                solutions[0] = (2 * c) / (-b + sqrt_discriminant);
                solutions[1] = (-b + sqrt_discriminant) / (2 * a);
            }

            numSolutions = 2;
        }

        /// <summary>
        /// Solutions needs room for three entries. Only the general path below, not the degenerate
        /// early returns, is refined by AdjustRoots.
        /// </summary>
        public static void SolveCubicEqn(
            Span<double> coefficients,
            Span<double> solutions,
            out int numSolutions)
        {
            double a = coefficients[3];
            double b = coefficients[2];
            double c = coefficients[1];
            double d = coefficients[0];

            if (a == 0)
            {
                SolveQuadraticEqn(coefficients, solutions, out numSolutions);
                return;
            }

            // With d = 0 the cubic is x(ax^2 + bx + c). Slice(1, 3) gives {c, b, a}, and 0 is
            // appended after the quadratic roots.
            if (d == 0)
            {
                SolveQuadraticEqn(coefficients.Slice(1, 3), solutions, out int quadratic_numSolutions);
                numSolutions = quadratic_numSolutions + 1;
                solutions[quadratic_numSolutions] = 0;
                return;
            }

            // Dividing by a makes the cubic monic. Substituting x = y - a1/3 then gives y^3 + 3p y
            // + 2r = 0, so p and r are a third and a half of the usual depressed coefficients. The
            // variable q first holds a1^2 and is then reused for p^3.
            double a1 = b / a;
            double a2 = c / a;
            double a3 = d / a;

            double q = a1 * a1;

            double p = 1.0 / 3 * (-(1.0 / 3) * q + a2);
            double r = 1.0 / 2 * ((2.0 / 27) * a1 * q - (1.0 / 3) * a1 * a2 + a3);

            q = p * p * p;

            // This is the Cardano discriminant r^2 + p^3: near zero means repeated roots, negative
            // means three distinct real roots, and positive means one real root.
            double discriminant = r * r + q;

            if (DoubleCompare.Zero(discriminant, 1e-10))
            {
                // With r = 0 and p^3 = 0 the depressed cubic is y^3 = 0, a triple root.
                if (r == 0)
                {
                    solutions[0] = 0;
                    numSolutions = 1;
                }
                else
                {
                    // Here p = -qq^2 and r = -qq^3, so the depressed cubic factors as (y - 2qq)(y
                    // + qq)^2 and the double root is stored once.
                    double qq = IwMath.CubedRoot(-r);

                    solutions[0] = 2 * qq;
                    solutions[1] = -qq;

                    numSolutions = 2;
                }
            }
            else if (discriminant < 0)
            {
                // Trigonometric form: cos(3 fi) = -r / sqrt(-p^3) and t = 2 sqrt(-p). Example x^3
                // - 6x^2 + 11x - 6: p = -1/3 and r = 0, so fi = pi/6 and t is about 1.1547. The
                // roots are 1, 0 and -1, and shifting back by a1/3 = -2 turns them into 3, 2 and
                // 1.
                double fi = 1.0 / 3 * IwMath.ArcCosine(-r / IwMath.Sqrt(-q));
                double t = 2 * IwMath.Sqrt(-p);

                solutions[0] = t * Math.Cos(fi);
                solutions[1] = -t * Math.Cos(fi + Math.PI / 3);
                solutions[2] = -t * Math.Cos(fi - Math.PI / 3);

                numSolutions = 3;
            }
            else
            {
                // Cardano's formula for the single real root: s and t are real cube roots whose
                // sum solves the depressed cubic.
                double sqrt_discriminant = IwMath.Sqrt(discriminant);

                double s = IwMath.CubedRoot(sqrt_discriminant - r);
                double t = -IwMath.CubedRoot(sqrt_discriminant + r);

                solutions[0] = s + t;

                numSolutions = 1;
            }

            // This undoes the substitution x = y - a1/3 for every root found.
            double adjust = 1.0 / 3 * a1;

            for (int i = 0; i < numSolutions; i++)
            {
                solutions[i] -= adjust;
            }

            // The polynomial is rebuilt in ascending order from the original, unnormalized
            // coefficients, and 4 is its coefficient count.
            Span<double> poly = stackalloc double[] { d, c, b, a };

            AdjustRoots(solutions, numSolutions, poly, 4);
        }

        public static void SolveQuarticEqn(
            Span<double> coefficients,
            Span<double> solutions,
            out int numSolutions)
        {
            // The count must start at 0 because the AddSolution calls below append from it.
            numSolutions = 0;

            double a = coefficients[4];
            double b = coefficients[3];
            double c = coefficients[2];
            double d = coefficients[1];
            double e = coefficients[0];

            if (a == 0)
            {
                SolveCubicEqn(coefficients, solutions, out numSolutions);
                return;
            }

            // With no odd terms the quartic is quadratic in t = x^2. A t near zero gives the
            // single root 0, a negative t gives no real x, and a positive t gives +-sqrt(t),
            // deduplicated by AddSolution. This path skips AdjustRoots.
            if (b == 0 && d == 0)
            {
                Span<double> quadratic_coefficients = stackalloc double[] { e, c, a };
                Span<double> quadraticSolutions = stackalloc double[2];
                SolveQuadraticEqn(quadratic_coefficients, quadraticSolutions, out int quadratic_numSolutions);

                for (int i = 0; i < quadratic_numSolutions; i++)
                {
                    if (DoubleCompare.Zero(quadraticSolutions[i], 1e-10))
                    {
                        AddSolution(0, ref numSolutions, solutions);
                        continue;
                    }

                    if (quadraticSolutions[i] < 0)
                        continue;

                    double sqrt_solution = Math.Sqrt(quadraticSolutions[i]);

                    AddSolution(sqrt_solution, ref numSolutions, solutions);
                    AddSolution(-sqrt_solution, ref numSolutions, solutions);
                }
                return;
            }

            // With e = 0 the quartic is x times the cubic {d, c, b, a}. Zero is appended only if
            // the cubic did not already return exactly 0.
            if (e == 0)
            {
                SolveCubicEqn(coefficients.Slice(1, 4), solutions, out int cubic_numSolutions);

                bool zero_is_ok = false;

                // The loop's increment sets zero_is_ok from solutions[i] before advancing i, and
                // the condition stops at the first exact zero.
                for (int i = 0; i < cubic_numSolutions && !zero_is_ok; zero_is_ok = solutions[i] == 0, ++i) ;

                numSolutions = cubic_numSolutions;

                if (!zero_is_ok)
                {
                    numSolutions = cubic_numSolutions + 1;
                    solutions[cubic_numSolutions] = 0;
                }
                return;
            }

            // After normalizing, the substitution x = y - a1/4 gives y^4 + p y^2 + q y + s = 0.
            double a1 = b / a;
            double a2 = c / a;
            double a3 = d / a;
            double a4 = e / a;

            double r = a1 * a1;

            double p = (-(3.0 / 8) * r) + a2;
            double q = ((1.0 / 8) * r * a1) - ((1.0 / 2) * a1 * a2) + a3;
            double s = (-(3.0 / 256) * r * r) + ((1.0 / 16) * r * a2) - ((1.0 / 4) * a1 * a3) + a4;

            // With s = 0 this is y(y^3 + p y + q) = 0, so the cubic roots are collected and 0 is
            // added.
            if (s == 0)
            {
                Span<double> cubic_coefficients2 = stackalloc double[] { q, p, 0, 1 };
                Span<double> solve_cubic2 = stackalloc double[3];

                SolveCubicEqn(cubic_coefficients2, solve_cubic2, out int solve_cubic2_numSolutions);

                for (int i = 0; i < solve_cubic2_numSolutions; ++i)
                {
                    AddSolution(solve_cubic2[i], ref numSolutions, solutions);
                }
                AddSolution(0, ref numSolutions, solutions);
            }
            else
            {
                // This is the resolvent cubic z^3 - (p/2) z^2 - s z + (s p/2 - q^2/8) = 0. A real
                // root z of it splits the depressed quartic into two real quadratics.
                Span<double> cubic_coefficients = stackalloc double[4];
                cubic_coefficients[0] = (1.0 / 2) * s * p - (1.0 / 8) * q * q;
                cubic_coefficients[1] = -s;
                cubic_coefficients[2] = -(1.0 / 2) * p;
                cubic_coefficients[3] = 1;

                Span<double> solve_cubic = stackalloc double[3];
                SolveCubicEqn(cubic_coefficients, solve_cubic, out int solve_cubic_numSolutions);

                // A cubic always has a real root, so an empty result is reported through IwAssert
                // and the solution count stays 0.
                if (solve_cubic_numSolutions == 0)
                {
                    IwAssert.Fails("cannot find solution, while it should exist");
                    return;
                }

                // When there are three resolvent roots, the middle-indexed one is used.
                double z = solve_cubic_numSolutions == 3 ? solve_cubic[1] : solve_cubic[0];

                double u = z * z - s;
                double v = 2 * z - p;

                // The factorization needs sqrt(z^2 - s) and sqrt(2z - p) to be real. If either
                // radicand is negative, no roots are returned.
                if (u < 0 || v < 0)
                {
                    numSolutions = 0;
                    return;
                }

                u = IwMath.Sqrt(u);
                v = IwMath.Sqrt(v);

                Span<double> quadratic_coefficients = stackalloc double[3];

                quadratic_coefficients[0] = z - u;
                // The sign of v follows q so that the two factors y^2 +- v y + (z -+ u) multiply
                // back to the depressed quartic's q term.
                quadratic_coefficients[1] = q < 0 ? -v : v;
                quadratic_coefficients[2] = 1;

                Span<double> quadratic_solutions = stackalloc double[2];

                SolveQuadraticEqn(quadratic_coefficients, quadratic_solutions, out int quadratic_numSolutions);

                for (int i = 0; i < quadratic_numSolutions; ++i)
                {
                    AddSolution(quadratic_solutions[i], ref numSolutions, solutions);
                }

                quadratic_coefficients[0] = z + u;
                quadratic_coefficients[1] = q < 0 ? v : -v;
                quadratic_coefficients[2] = 1;

                SolveQuadraticEqn(quadratic_coefficients, quadratic_solutions, out quadratic_numSolutions);

                for (int i = 0; i < quadratic_numSolutions; ++i)
                {
                    AddSolution(quadratic_solutions[i], ref numSolutions, solutions);
                }
            }

            // This shifts back from y to x by subtracting a1/4, before Newton polishing against
            // the original quartic.
            double adjust2 = (1.0 / 4) * a1;

            for (int i = 0; i < numSolutions; i++)
            {
                solutions[i] -= adjust2;
            }

            Span<double> poly = stackalloc double[] { e, d, c, b, a };

            AdjustRoots(solutions, numSolutions, poly, 5);
        }

        /// <summary>
        /// Polishes each root in place with damped Newton iteration. Coefficients are ascending,
        /// coeffNum is the degree plus one, and solutions must hold numSolutions entries.
        /// </summary>
        static void AdjustRoots(Span<double> solutions, int numSolutions, Span<double> coefficients, int coeffNum)
        {
            Span<double> annCoeffsLoc = stackalloc double[coeffNum];
            Span<double> annCoeffsLoc2 = stackalloc double[coeffNum - 1];

            for (int i = 0; i < numSolutions; i++)
            {
                double z1 = solutions[i];
                double step;
                double lastStep = 0;
                double lastResidual = 0;
                double lastZ = 0;
                int iteration = 0;

                // The loop stops when the step falls below a relative 1e-10 of |z1| or after 20
                // iterations. When z1 is 0, only an exact zero step ends it early.
                do
                {
                    double z_pow = 1.0;

                    // A single pass builds the terms c[j] z^j of p(z) and the terms (j+1) c[j+1]
                    // z^j of p'(z), so the polynomial and its derivative come out of one set of
                    // powers.
                    for (int j = 0; j < coeffNum; j++)
                    {
                        annCoeffsLoc[j] = coefficients[j] * z_pow;

                        if (j != coeffNum - 1)
                        {
                            annCoeffsLoc2[j] = (1 + j) * coefficients[j + 1] * z_pow;
                        }

                        z_pow *= z1;
                    }

                    double sum = PreciseSum(annCoeffsLoc);
                    double sum2 = PreciseSum(annCoeffsLoc2);

                    // The loop stops on a vanishing residual, or on a flat derivative where a
                    // Newton step would blow up.
                    if (Math.Abs(sum) < 1e-20 || DoubleCompare.Zero(sum2, 1e-10))
                        break;

                    // If the residual grew, the code goes back to the last accepted point and
                    // retries with a step ten times smaller. Example: lastZ = 1 and lastStep = 0.5
                    // lead to a retry at 1 - 0.05 = 0.95. Repeated failures keep shrinking the
                    // step from the same point.
                    if (iteration != 0 && Math.Abs(lastResidual) < Math.Abs(sum))
                    {
                        z1 = lastZ;
                        lastStep *= 0.1;
                        step = lastStep;
                    }
                    else
                    {
                        // The step is only accepted, and its residual and starting point recorded,
                        // when the residual did not grow.
                        step = sum / sum2;
                        lastStep = step;
                        lastResidual = sum;
                        lastZ = z1;
                    }

                    z1 -= step;
                    iteration++;
                } while (Math.Abs(step) > 1e-10 * Math.Abs(z1) && iteration < 20);

                solutions[i] = z1;
            }
        }

        /// <summary>
        /// Coefficients are ascending, with index 2 as the x^2 term, and each zero test uses
        /// dZeroTolerance. No Newton polishing is done.
        /// </summary>
        public static void SolveQuadricEqn(
            Span<double> adCoefficients,
            double dZeroTolerance,
            out int rlNumSolutions,
            Span<double> adSolutions)
        {
            if (Math.Abs(adCoefficients[2]) < dZeroTolerance)
            {
                // This case is treated as linear: c1 x + c0 = 0.
                adSolutions[0] = -adCoefficients[0] / adCoefficients[1];
                rlNumSolutions = 1;
                return;
            }

            // A near-zero constant gives the root 0. If the linear term is also near zero, the
            // double root 0 is reported once.
            if (Math.Abs(adCoefficients[0]) < dZeroTolerance)
            {
                adSolutions[0] = 0;

                if (Math.Abs(adCoefficients[1]) < dZeroTolerance)
                {
                    rlNumSolutions = 1;
                    return;
                }

                adSolutions[1] = -adCoefficients[1] / adCoefficients[2];
                rlNumSolutions = 2;
                return;
            }

            // Normalized, x^2 + 2a x + b = 0, so x = -a +- sqrt(a^2 - b). Example x^2 - 3x + 2: a
            // = -1.5 and c = 0.25, giving the roots 2 and 1.
            double a = adCoefficients[1] / (2 * adCoefficients[2]);
            double b = adCoefficients[0] / adCoefficients[2];

            double c = a * a - b;

            // Small negative values of c, down to -1e-5, are still treated as a double root at -a,
            // independent of dZeroTolerance.
            if (Math.Abs(c) < dZeroTolerance || (c < 0 && Math.Abs(c) < 1e-5))
            {
                adSolutions[0] = -a;
                rlNumSolutions = 1;
                return;
            }

            if (c < 0)
            {
                rlNumSolutions = 0;
                return;
            }

            double d = IwMath.Sqrt(c);

            adSolutions[0] = d - a;
            adSolutions[1] = -d - a;

            rlNumSolutions = 2;
        }

        /// <summary>
        /// This is the same Cardano and trigonometric method as the exact-test cubic, but with
        /// tolerance checks, no d = 0 shortcut and no Newton polishing. AdSolutions needs room for
        /// three entries.
        /// </summary>
        public static void SolveCubicEqn(
            Span<double> adCoefficients,
            double dZeroTolerance,
            out int rlNumSolutions,
            Span<double> adSolutions)
        {
            // The quadratic solver writes into a local two-entry span, and only the roots it
            // reports are copied back.
            if (Math.Abs(adCoefficients[3]) < dZeroTolerance)
            {
                Span<double> coeffs = stackalloc double[3];

                coeffs[0] = adCoefficients[0];
                coeffs[1] = adCoefficients[1];
                coeffs[2] = adCoefficients[2];

                Span<double> solutions = stackalloc double[2];

                SolveQuadricEqn(coeffs, dZeroTolerance, out rlNumSolutions, solutions);

                for (int i = 0; i < rlNumSolutions; i++)
                    adSolutions[i] = solutions[i];

                return;
            }

            double a = adCoefficients[2] / adCoefficients[3];
            double b = adCoefficients[1] / adCoefficients[3];
            double c = adCoefficients[0] / adCoefficients[3];

            double q = a * a;

            double p = 1.0 / 3 * (-(1.0 / 3) * q + b);
            double r = 1.0 / 2 * ((2.0 / 27) * a * q - (1.0 / 3) * a * b + c);

            q = p * p * p;

            double discriminant = r * r + q;

            // Near-zero discriminant: a triple root at 0 if r is also near zero, otherwise the
            // pair 2qq and -qq.
            if (Math.Abs(discriminant) < dZeroTolerance)
            {
                if (Math.Abs(r) < dZeroTolerance)
                {
                    adSolutions[0] = 0;

                    rlNumSolutions = 1;
                }
                else
                {
                    double qq = IwMath.CubedRoot(-r);

                    adSolutions[0] = 2 * qq;

                    adSolutions[1] = -qq;

                    rlNumSolutions = 2;
                }
            }
            else if (discriminant < 0)
            {
                double fi = 1.0 / 3 * IwMath.ArcCosine(-r / IwMath.Sqrt(-q));
                double t = 2 * IwMath.Sqrt(-p);

                adSolutions[0] = t * Math.Cos(fi);
                adSolutions[1] = -t * Math.Cos(fi + Math.PI / 3);
                adSolutions[2] = -t * Math.Cos(fi - Math.PI / 3);

                rlNumSolutions = 3;
            }
            else
            {
                double sqrt_discriminant = IwMath.Sqrt(discriminant);

                double s = IwMath.CubedRoot(sqrt_discriminant - r);
                double t = -IwMath.CubedRoot(sqrt_discriminant + r);

                adSolutions[0] = s + t;

                rlNumSolutions = 1;
            }

            // This undoes the x = y - a/3 substitution for every root.
            double adjust = 1.0 / 3 * a;

            for (int i = 0; i < rlNumSolutions; i++)
            {
                adSolutions[i] -= adjust;
            }
        }

        // Add solution if it is not already present in the solutions array.
        static void AddSolution(double solution, ref int numSolutions, Span<double> solutions)
        {
            // With tolerance 1e-20 only practically identical values are merged, and the caller's
            // span must have room for one more entry.
            for (int i = 0; i < numSolutions; i++)
                if (DoubleCompare.Zero(solution - solutions[i], 1e-20))
                    return;

            solutions[numSolutions++] = solution;
        }

        public static void SolveQuarticEqn(
            Span<double> adCoefficients,
            double dZeroTolerance,
            out int rlNumSolutions,
            Span<double> adSolutions)
        {
            // The count starts at 0 because every branch appends through AddSolution.
            rlNumSolutions = 0;

            // For a near-zero leading term the cubic is solved on a copy, and its roots are
            // deduplicated into adSolutions.
            if (Math.Abs(adCoefficients[4]) < dZeroTolerance)
            {
                Span<double> coeffs = stackalloc double[4];

                coeffs[0] = adCoefficients[0];
                coeffs[1] = adCoefficients[1];
                coeffs[2] = adCoefficients[2];
                coeffs[3] = adCoefficients[3];

                Span<double> solutions = stackalloc double[3];

                SolveCubicEqn(coeffs, dZeroTolerance, out int numSolutions, solutions);

                for (int i = 0; i < numSolutions; i++)
                {
                    AddSolution(solutions[i], ref rlNumSolutions, adSolutions);
                }

                return;
            }

            double a = adCoefficients[3] / adCoefficients[4];
            double b = adCoefficients[2] / adCoefficients[4];
            double c = adCoefficients[1] / adCoefficients[4];
            double d = adCoefficients[0] / adCoefficients[4];

            // Normalized coefficients: a is the x^3 term and d the constant. With no odd terms the
            // quartic is quadratic in x^2, and it returns without shifting or polishing.
            if (Math.Abs(a) < dZeroTolerance && Math.Abs(c) < dZeroTolerance)
            {
                Span<double> coefficients = stackalloc double[3];

                coefficients[0] = d;
                coefficients[1] = b;
                coefficients[2] = 1;

                Span<double> solutions = stackalloc double[2];

                SolveQuadricEqn(coefficients, dZeroTolerance, out int numSolutions, solutions);

                for (int i = 0; i < numSolutions; i++)
                {
                    if (Math.Abs(solutions[i]) < dZeroTolerance)
                    {
                        AddSolution(0, ref rlNumSolutions, adSolutions);
                        continue;
                    }

                    if (solutions[i] < 0)
                        continue;

                    double sqrt_solution = Math.Sqrt(solutions[i]);

                    AddSolution(sqrt_solution, ref rlNumSolutions, adSolutions);
                    AddSolution(-sqrt_solution, ref rlNumSolutions, adSolutions);
                }

                return;
            }

            double r = a * a;

            double p = -((3.0 / 8) * r) + b;
            double q = ((1.0 / 8) * r * a) - ((1.0 / 2) * a * b) + c;
            double s = -((3.0 / 256) * r * r) + ((1.0 / 16) * r * b) - ((1.0 / 4) * a * c) + d;

            // With s near zero this is y(y^3 + p y + q) = 0, so the cubic roots and 0 are
            // collected.
            if (Math.Abs(s) < dZeroTolerance)
            {
                Span<double> coefficients = stackalloc double[4];
                coefficients[0] = q;
                coefficients[1] = p;
                coefficients[2] = 0;
                coefficients[3] = 1;

                Span<double> solutions = stackalloc double[3];

                SolveCubicEqn(coefficients, dZeroTolerance, out int numSolutions, solutions);

                for (int i = 0; i < numSolutions; i++)
                {
                    AddSolution(solutions[i], ref rlNumSolutions, adSolutions);
                }

                AddSolution(0, ref rlNumSolutions, adSolutions);
            }
            else
            {
                // This is the same resolvent cubic as in the exact-test quartic, built from the
                // normalized coefficients.
                Span<double> coefficients = stackalloc double[4];

                coefficients[0] = (1.0 / 2) * s * p - (1.0 / 8) * q * q;
                coefficients[1] = -s;
                coefficients[2] = -(1.0 / 2) * p;
                coefficients[3] = 1;

                Span<double> solutions = stackalloc double[3];

                SolveCubicEqn(coefficients, dZeroTolerance, out int numSolutions, solutions);

                // The tolerance cubic reports at least one root for a monic input, and the first
                // is always used here.
                double z = solutions[0];

                double u = z * z - s;
                double v = 2 * z - p;

                // Near-zero radicands are clamped to 0 so that rounding does not discard a real
                // factorization, while clearly negative ones yield no roots.
                if (Math.Abs(u) < dZeroTolerance)
                    u = 0;
                else if (u > 0)
                    u = IwMath.Sqrt(u);
                else
                {
                    rlNumSolutions = 0;
                    return;
                }

                if (Math.Abs(v) < dZeroTolerance)
                    v = 0;
                else if (v > 0)
                    v = IwMath.Sqrt(v);
                else
                {
                    rlNumSolutions = 0;
                    return;
                }

                Span<double> quadraticCoefficients = stackalloc double[3];
                Span<double> quadraticSolutions = stackalloc double[2];

                quadraticCoefficients[0] = z - u;
                quadraticCoefficients[1] = q < 0 ? -v : v;
                quadraticCoefficients[2] = 1;

                SolveQuadricEqn(quadraticCoefficients, dZeroTolerance, out numSolutions, quadraticSolutions);

                rlNumSolutions = 0;

                for (int i = 0; i < numSolutions; i++)
                {
                    AddSolution(quadraticSolutions[i], ref rlNumSolutions, adSolutions);
                }

                quadraticCoefficients[0] = z + u;
                quadraticCoefficients[1] = q < 0 ? v : -v;
                quadraticCoefficients[2] = 1;

                SolveQuadricEqn(quadraticCoefficients, dZeroTolerance, out numSolutions, quadraticSolutions);

                for (int i = 0; i < numSolutions; i++)
                {
                    AddSolution(quadraticSolutions[i], ref rlNumSolutions, adSolutions);
                }
            }

            // This undoes x = y - a/4, then polishes against the monic polynomial {d, c, b, a, 1},
            // which has the same roots as the original.
            double adjust = 1.0 / 4 * a;

            for (int i = 0; i < rlNumSolutions; i++)
            {
                adSolutions[i] -= adjust;
            }

            Span<double> polynomCoefficients = stackalloc double[5] { d, c, b, a, 1 };

            AdjustRoots(adSolutions, rlNumSolutions, polynomCoefficients, 5);
        }
    }
}
