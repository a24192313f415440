/*
 * Models a placed 2-D conic (ellipse, hyperbola, parabola or line) and a curve that runs over a
 * surface through a UV curve. Each conic has a canonical rational parameterization, and a rotation
 * angle (with cached sine and cosine) plus an origin place it. Transform2D updates that placement
 * and ComputeImplicitEquation turns it into six implicit coefficients. IntersectConic moves the
 * other conic into this conic's canonical frame, and IntersectImplicitConic substitutes this
 * conic's parameterization into the other's implicit equation to get canonical parameters, which
 * are then matched on the other conic by inversion. The curve on a surface evaluates its UV curve,
 * clamps the UV point into a domain and evaluates the surface there; edits go to the UV curve and
 * drop any cached NURBS, which MakeNurbCurve rebuilds by Hermite approximation.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwConic : IwCurve
    {
        /// <summary>
        /// Selects the canonical form, which decides the canonical interval, the derivative
        /// formulas, the implicit coefficients and which polynomial IntersectImplicitConic builds.
        /// </summary>
        private IwConicType m_eConicType;

        /// <summary>
        /// constructor
        /// </summary>
        public IwConic() : base((byte)2)
        {
        }

        /// <summary>
        /// Construct a canonical conic centered at the origin
        /// </summary>
        public IwConic(IwConicType eConicType, double dA, double dB)
            : base((byte)2)
        {
            // Create the conic
            // A conic can be represented by a 2D equation of the form:
            // A*x^2 + B*x*y + C*y^2 + D*x + E*y + F = 0
            m_eConicType = eConicType;
            // The placement starts as the identity (angle 0, sine 0, cosine 1, origin at zero), so
            // the conic lies in its own canonical frame until Transform2D moves it.
            m_dA = dA;
            m_dB = dB;
            m_vOrigin = new IwVector2d(0.0, 0.0);
            m_dTheta = 0.0;
            m_dSinTheta = 0.0;
            m_dCosTheta = 1.0;
        }
        /// <summary>
        /// Shape sizes read against the implicit forms in ComputeImplicitEquation: semi-axes along
        /// x and y for ellipse and hyperbola, the factor A of y^2 = 4Ax for the parabola, and the
        /// height of the line y = A; m_dB plays no part for parabola and line.
        /// </summary>
        double m_dA, m_dB;
        IwVector2d m_vOrigin;    // Origin for standard centered conic
        double m_dTheta;  // Rotation of the ellipse in radians
        /// <summary>
        /// EvaluateCanonical reads these cached values, not m_dTheta, so any change of m_dTheta
        /// must refresh both of them, as Transform2D does.
        /// </summary>
        double m_dSinTheta;  // Sine of the theta rotation angle
        double m_dCosTheta;  // Cosine of the theta rotation angle

        /// <summary>
        /// Query natural domain interval
        /// </summary>
        public override IwExtent1d NaturalInterval => m_paramMap.Interval(CanonicalInterval);

        /// <summary>
        /// The interval of the canonical parameter (the parameter of the rational forms).
        /// </summary>
        private IwExtent1d CanonicalInterval
        {
            get
            {
                IwExtent1d vInterval;

                // Parabola and line are unbounded, so their parameter is cut off at +-999. The
                // ellipse uses [-1, 3]: [-1, 1] is one half and (1, 3] is the other half through t
                // - 2. The hyperbola stops just short of +-1, where its denominator 1 - t^2 is
                // zero.
                if ((m_eConicType == IwConicType.Parabola) ||
                    (m_eConicType == IwConicType.Line))
                {
                    vInterval = new IwExtent1d(-999.0, 999.0, false);
                }
                else if (m_eConicType == IwConicType.Ellipse)
                {
                    vInterval = new IwExtent1d(-1.0, 3.0, false);
                }
                else
                {
                    vInterval = new IwExtent1d(-0.99999, 0.99999, false);
                }
                return vInterval;
            }
        }


        /// <summary>
        /// Evaluate
        /// </summary>
        private void EvaluateCanonical(double dParameter, int lNumDerivatives, Span<IwVector3d> aPointAndDerivatives)
        {
            // Evaluate the position
            EvaluateCanonicalPoint(dParameter, out aPointAndDerivatives[0]);


            // dX and dXSquared hold the parameter fed to the formulas; the ellipse branch may
            // shift it by -2 before use.
            double dXSquared = dParameter * dParameter;
            double dX = dParameter;

            // Only slot 0 is written when no derivatives are asked; the span must hold
            // lNumDerivatives + 1 entries.
            if (lNumDerivatives == 0)
            {
                return;
            }

            IwVector3d vFirstDerivative = new IwVector3d(0.0, 0.0, 0.0);
            IwVector3d vSecondDerivative = new IwVector3d(0.0, 0.0, 0.0);
            IwConicType gobEnum = m_eConicType;
            switch (gobEnum)
            {
                case IwConicType.Ellipse:
                    // let y be +ve, use symmetry
                    double dUpperFlag = 1.0;
                    // Past t = 1 the formulas run on s = t - 2 and both derivative components are
                    // negated, so the second half is the first half reflected through the center;
                    // t = 2.5 is evaluated as s = 0.5.
                    if (dParameter > 1.0)
                    {
                        dX = dParameter - 2.0;
                        dXSquared = dX * dX;
                        dUpperFlag = -1.0;
                    }
                    // den is (1 + t^2)^2. The first derivatives are those of x = A(1 - t^2)/(1 +
                    // t^2) and y = B*2t/(1 + t^2). At t = 0 this gives (0, 2B); at t = 1, den = 4
                    // and it gives (-A, 0).
                    double den = 1.0 + 2.0 * dXSquared + dXSquared * dXSquared;
                    // create a canonical ellipse... where x and y axes are aligned with the
                    // principle axes... and these are of length m_dA and m_dB
                    vFirstDerivative.x = dUpperFlag * m_dA * (-4.0 * dX) / den;
                    vFirstDerivative.y = dUpperFlag * m_dB * (2.0 * (1.0 - dXSquared)) / den;
                    double dDenSquared = den * den;
                    // dNum is the derivative of den, 4t + 4t^3, and feeds the quotient rule for
                    // the second derivatives below.
                    double dNum = 4.0 * dX + 4.0 * dX * dXSquared;
                    if (lNumDerivatives > 1)
                    {
                        vSecondDerivative.x =
                                           dUpperFlag * m_dA * (-4.0 * den + 4.0 * dX * dNum) / dDenSquared;
                        vSecondDerivative.y =
                          dUpperFlag * m_dB * (-4.0 * dX * den - (2.0 - 2.0 * dXSquared) * dNum) / dDenSquared;
                    }
                    break;

                case IwConicType.Hyperbola:
                    // dSqTerm is (1 - t^2)^2. The derivatives are those of x = A(1 + t^2)/(1 -
                    // t^2) and y = B*2t/(1 - t^2); they grow without bound as |t| nears 1, which
                    // is why the canonical interval ends at +-0.99999. At t = 0 the first
                    // derivative is (0, 2B).
                    double dSqTerm = 1.0 - 2.0 * dXSquared + dXSquared * dXSquared;
                    vFirstDerivative.x = m_dA * (+4.0 * dX) / dSqTerm;
                    vFirstDerivative.y = m_dB * (2.0 * (1.0 + dXSquared)) / dSqTerm;
                    dDenSquared = dSqTerm * dSqTerm;
                    // Derivative of dSqTerm, -4t + 4t^3, used by the quotient rule for the second
                    // derivatives.
                    double dNumTerm = -4.0 * dX + 4.0 * dX * dXSquared;
                    if (lNumDerivatives > 1)   // second...
                    {
                        vSecondDerivative.x = m_dA * (4.0 * dSqTerm - 4.0 * dX * dNumTerm) / dDenSquared;
                        vSecondDerivative.y =
                               m_dB * (+4.0 * dX * dSqTerm - (2.0 + 2.0 * dXSquared) * dNumTerm) / dDenSquared;
                    }
                    break;

                case IwConicType.Parabola:
                    // These are the derivatives of x = A t^2, y = 2A t, the parabola y^2 = 4Ax; at
                    // t = 1 the tangent is (2A, 2A).
                    vFirstDerivative.x = 2.0 * m_dA * dX;
                    vFirstDerivative.y = 2.0 * m_dA;
                    if (lNumDerivatives > 1)
                    {
                        // second...
                        vSecondDerivative.x = 2.0 * m_dA;
                        vSecondDerivative.y = 0.0;
                    }
                    break;

                case IwConicType.Line:
                    // The line is x = t at constant height, so the tangent is the unit x direction
                    // and the curvature term is zero.
                    vFirstDerivative.x = 1.0;
                    vFirstDerivative.y = 0.0;
                    if (lNumDerivatives > 1)
                    {
                        // second...
                        vSecondDerivative.x = 0.0;
                        vSecondDerivative.y = 0.0;
                    }
                    break;
            }

            // Now transform the cannonical ellipse to the global axis system
            if (m_dTheta != 0.0)
            {
                // Rotates derivative vectors only, by the cached sine and cosine: (x cos + y sin,
                // y cos - x sin), a clockwise turn by theta. The origin has no effect on
                // derivatives. The step is skipped at theta 0 because the cached values are then 0
                // and 1.
                vFirstDerivative = new IwVector3d((vFirstDerivative.x * m_dCosTheta) + (vFirstDerivative.y * m_dSinTheta),
                                (vFirstDerivative.y * m_dCosTheta) - (vFirstDerivative.x * m_dSinTheta), 0.0);

                if (lNumDerivatives > 1)
                {
                    vSecondDerivative = new IwVector3d((vSecondDerivative.x * m_dCosTheta) + (vSecondDerivative.y * m_dSinTheta),
                                    (vSecondDerivative.y * m_dCosTheta) - (vSecondDerivative.x * m_dSinTheta), 0.0);
                }
            }

            aPointAndDerivatives[1] = vFirstDerivative;
            // One derivative fills slots 0 and 1; two fill slots 0 to 2.
            if (lNumDerivatives == 1) return;

            aPointAndDerivatives[2] = vSecondDerivative;
            if (lNumDerivatives == 2) return;

            // Counts above two are not supported: slots 0 to 2 are filled, then the assertion is
            // raised.
            IwAssert.Message("Possible Problem");
            IwAssert.Fails();
        }


        /// <summary>
        /// Intersect a conic
        /// </summary>
        public void IntersectImplicitConic(Span<double> adConicCoeff, List<double> rIntersectionResults)
        {
            //
            // For canonical conics only (centered, axis aligned)
            //

            // Get the coefficients of the other conic
            // A*x^2 + B*x*y + C*y^2 + D*x + E*y + F = 0
            double dCoeffA = adConicCoeff[0];
            // The six values are the coefficients of the other conic, already expressed in this
            // conic's canonical frame; this conic's own origin and angle are not used here.
            double dCoeffB = adConicCoeff[1];
            double dCoeffC = adConicCoeff[2];
            double dCoeffD = adConicCoeff[3];
            double dCoeffE = adConicCoeff[4];
            double dCoeffF = adConicCoeff[5];

            // aadPolyCoeff[i] multiplies t^i after the canonical parameterization is substituted
            // and the denominators are cleared, so at most four roots come back.
            Span<double> aadPolyCoeff = stackalloc double[5];
            Span<double> adRootSolution = stackalloc double[4];
            double dZero = 0.0000000001;


            // Results are appended to rIntersectionResults, which is never cleared here. Only the
            // ellipse runs a second pass, for its reflected half.
            for (int iLoop = 0; iLoop <= 1; iLoop++)
            {
                // Only the ellipse has a second (lower) half
                if (iLoop == 1 && m_eConicType != IwConicType.Ellipse)
                {
                    break;
                }

                double dFlag = +1.0;
                if (iLoop == 1)
                {
                    dFlag = -1.0;
                }

                double dX, dXSquared, dY, dYSquared;
                // dY carries the x size m_dA and dX the y size m_dB, both times the half flag,
                // because the reflected ellipse half negates both coordinates.
                dY = m_dA * dFlag;
                dYSquared = dY * dY;

                dX = m_dB * dFlag;
                dXSquared = dX * dX;

                if (m_eConicType == IwConicType.Ellipse)
                {
                    // Substitutes x = a(1 - t^2)/(1 + t^2), y = b*2t/(1 + t^2) and multiplies by
                    // (1 + t^2)^2. Example: a = 2, b = 1 against x^2 + y^2 - 1 = 0 gives 3 - 6t^2
                    // + 3t^4 = 3(1 - t^2)^2, so t = +-1, the points (0, +-1).
                    aadPolyCoeff[0] = dCoeffA * dYSquared + dCoeffD * dY + dCoeffF;
                    aadPolyCoeff[1] = 2.0 * (dCoeffB * dY * dX + dCoeffE * dX);
                    aadPolyCoeff[2] = 2.0 * (-dCoeffA * dYSquared + 2.0 * dCoeffC * dXSquared + dCoeffF);
                    aadPolyCoeff[3] = 2.0 * (-dCoeffB * dY * dX + dCoeffE * dX);
                    aadPolyCoeff[4] = dCoeffA * dYSquared - dCoeffD * dY + dCoeffF;
                }
                else
                if (m_eConicType == IwConicType.Hyperbola)
                {
                    // Same substitution with x = a(1 + t^2)/(1 - t^2) and y = b*2t/(1 - t^2),
                    // multiplied by (1 - t^2)^2; the t^2 and t^3 terms change sign compared with
                    // the ellipse.
                    aadPolyCoeff[0] = dCoeffA * dYSquared + dCoeffD * dY + dCoeffF;
                    aadPolyCoeff[1] = 2.0 * (dCoeffB * dY * dX + dCoeffE * dX);
                    aadPolyCoeff[2] = 2.0 * (dCoeffA * dYSquared + 2.0 * dCoeffC * dXSquared - dCoeffF);
                    aadPolyCoeff[3] = 2.0 * (dCoeffB * dY * dX - dCoeffE * dX);
                    aadPolyCoeff[4] = dCoeffA * dYSquared - dCoeffD * dY + dCoeffF;
                }
                else
                if (m_eConicType == IwConicType.Parabola)
                {
                    // With x = a t^2 and y = 2a t the terms are already polynomial: A x^2 gives
                    // a^2 t^4, B x y gives 2B a^2 t^3, and so on down to F.
                    aadPolyCoeff[4] = dCoeffA * dYSquared;
                    aadPolyCoeff[3] = 2.0 * (dCoeffB * dYSquared);
                    aadPolyCoeff[2] = 4.0 * dCoeffC * dYSquared + dCoeffD * dY;
                    aadPolyCoeff[1] = 2.0 * dCoeffE * dY;
                    aadPolyCoeff[0] = dCoeffF;
                }
                else
                if (m_eConicType == IwConicType.Line)
                {
                    // With x = t and y = a the equation is only quadratic, so the two top
                    // coefficients are zero.
                    aadPolyCoeff[0] = dCoeffC * dYSquared + dCoeffE * dY + dCoeffF;
                    aadPolyCoeff[1] = dCoeffB * dY + dCoeffD;
                    aadPolyCoeff[2] = dCoeffA;
                    aadPolyCoeff[3] = 0;
                    aadPolyCoeff[4] = 0;
                }

                // Solve the characteristic equation
                IwPolynomial.SolveQuarticEqn(aadPolyCoeff, dZero, out int lRootSolutions, adRootSolution);


                // For each root solution
                for (int lDSLp = 0; lDSLp < lRootSolutions; lDSLp++)
                {
                    // Use only unit parameter space
                    if (m_eConicType == IwConicType.Ellipse)
                    {
                        // Ellipse roots must lie in [-1, 1], with a 1e-10 allowance for rounding.
                        if (Math.Abs(adRootSolution[lDSLp]) <= 1.0000000001)
                        {
                            if (dFlag < 0.0)
                            {
                                // Strictly inside only: the reflected half meets the first half at
                                // t = +-1, so the endpoints are already reported by the first
                                // pass. A root of 0.5 on this pass is stored as 2.5.
                                if (Math.Abs(adRootSolution[lDSLp]) < 1.0)
                                {
                                    adRootSolution[lDSLp] = adRootSolution[lDSLp] + 2.0;
                                    rIntersectionResults.Add(adRootSolution[lDSLp]);
                                }
                            }
                            else
                            {
                                rIntersectionResults.Add(adRootSolution[lDSLp]);
                            }
                        }
                    }
                    else
                    if (m_eConicType == IwConicType.Hyperbola)
                    {
                        IwExtent1d vInterval = CanonicalInterval;
                        // Roots within 1e-5 of the poles at +-1 are pulled onto the interval end;
                        // roots farther out fail the containment test below.
                        if (Math.Abs(adRootSolution[lDSLp]) < 1.00001)
                        {
                            adRootSolution[lDSLp] = vInterval.ClampValue(adRootSolution[lDSLp]);
                        }

                        if (vInterval.ContainsValue(adRootSolution[lDSLp], dZero))
                        {
                            rIntersectionResults.Add(adRootSolution[lDSLp]);
                        }
                    }
                    else
                    {
                        // Parabola and line keep roots inside +-999, with dZero as the tolerance.
                        if (CanonicalInterval.ContainsValue(adRootSolution[lDSLp], dZero)) { rIntersectionResults.Add(adRootSolution[lDSLp]); }
                    }
                }
            }
        } // IntersectImplicitConic


        /// <summary>
        /// Compute the implicit equation of the conic
        /// </summary>
        public void ComputeImplicitEquation(Span<double> adConicCoeff)
        {
            // Base coefficients of A x^2 + B xy + C y^2 + D x + E y + F = 0 for the unplaced
            // conic, in the same order as the output span.
            double dConic2Coeff0 = default, dConic2Coeff1 = default, dConic2Coeff2 = default;
            double dConic2Coeff3 = default, dConic2Coeff4 = default, dConic2Coeff5 = default;
            switch (m_eConicType)
            {
                case IwConicType.Ellipse:
                    // x^2/a^2 + y^2/b^2 - 1 = 0; the hyperbola below differs only in the sign of
                    // the y^2 term.
                    dConic2Coeff0 = 1.0 / (m_dA * m_dA);
                    dConic2Coeff1 = 0;
                    dConic2Coeff2 = 1.0 / (m_dB * m_dB);
                    dConic2Coeff3 = 0;
                    dConic2Coeff4 = 0;
                    dConic2Coeff5 = -1.0;
                    break;

                case IwConicType.Hyperbola:
                    dConic2Coeff0 = 1.0 / (m_dA * m_dA);
                    dConic2Coeff1 = 0;
                    dConic2Coeff2 = -1.0 / (m_dB * m_dB);
                    dConic2Coeff3 = 0;
                    dConic2Coeff4 = 0;
                    dConic2Coeff5 = -1.0;
                    break;

                // y^2 - 4Ax = 0, matching the parabola derivatives in EvaluateCanonical.
                case IwConicType.Parabola:
                    dConic2Coeff0 = 0;
                    dConic2Coeff1 = 0;
                    dConic2Coeff2 = 1.0;
                    dConic2Coeff3 = -4.0 * m_dA;
                    dConic2Coeff4 = 0;
                    dConic2Coeff5 = 0;
                    break;

                // -y/A + 1 = 0, that is the line y = A.
                case IwConicType.Line:
                    dConic2Coeff0 = 0;
                    dConic2Coeff1 = 0;
                    dConic2Coeff2 = 0;
                    dConic2Coeff3 = 0;
                    dConic2Coeff4 = -1.0 / m_dA;
                    dConic2Coeff5 = 1.0;
                    break;
            }

            // Recompute the constants as a function of theta and origin
            double dSinTheta = Math.Sin(-m_dTheta);
            // The quadratic form is rotated with the sine and cosine of -m_dTheta, matching the
            // clockwise turn used on derivatives.
            double dCosTheta = Math.Cos(-m_dTheta);
            double dSinTheta2 = dSinTheta * dSinTheta;
            double dCosTheta2 = dCosTheta * dCosTheta;
            double dSinThetaCosTheta = dSinTheta * dCosTheta;

            // The constant term is unchanged by rotation; only the quadratic and linear terms mix.
            double dConicCoeff0 = dConic2Coeff0 * dCosTheta2 - dConic2Coeff1 * dSinThetaCosTheta + dConic2Coeff2 * dSinTheta2;
            double dConicCoeff1 = 2.0 * dConic2Coeff0 * dSinThetaCosTheta + dConic2Coeff1 * dCosTheta2
              - dConic2Coeff1 * dSinTheta2 - 2.0 * dConic2Coeff2 * dSinThetaCosTheta;
            double dConicCoeff2 = dConic2Coeff0 * dSinTheta2 + dConic2Coeff1 * dSinThetaCosTheta + dConic2Coeff2 * dCosTheta2;
            double dConicCoeff3 = dConic2Coeff3 * dCosTheta - dConic2Coeff4 * dSinTheta;
            double dConicCoeff4 = dConic2Coeff3 * dSinTheta + dConic2Coeff4 * dCosTheta;
            double dConicCoeff5 = dConic2Coeff5;

            // Translate the origin to the new center
            double dX = -m_vOrigin.x;
            // Translation replaces x by x + dX and y by y + dY, with dX and dY the negated origin,
            // and expands the result into the six slots below.
            double dY = -m_vOrigin.y;
            adConicCoeff[0] = dConicCoeff0;
            adConicCoeff[1] = dConicCoeff1;
            adConicCoeff[2] = dConicCoeff2;
            // Example: ellipse a = 2, b = 1, theta 0, origin (1, 0) gives 0.25x^2 + y^2 - 0.5x -
            // 0.75 = 0, which holds at (3, 0).
            adConicCoeff[3] = 2 * dConicCoeff0 * dX + dConicCoeff1 * dY + dConicCoeff3;
            adConicCoeff[4] = dConicCoeff1 * dX + 2 * dConicCoeff2 * dY + dConicCoeff4;
            adConicCoeff[5] = dConicCoeff0 * dX * dX + dConicCoeff1 * dX * dY + dConicCoeff2 * dY * dY
              + dConicCoeff3 * dX + dConicCoeff4 * dY + dConicCoeff5;
        } // ComputeImplicitEquation


        /// <summary>
        /// Transfrom a 2-D conic
        /// </summary>
        public void Transform2D(double dCCWRotationAngleRadians, IwVector2d crTranslation)
        {
            // Apply the transform to the curve
            m_dTheta = m_dTheta - dCCWRotationAngleRadians;

            // Using sine and cosine of the negated angle makes the origin turn counterclockwise
            // about the global origin; for example (1, 0) turned by pi/2 becomes (0, 1), and then
            // the translation is added.
            double dCos = Math.Cos(-dCCWRotationAngleRadians);
            double dSin = Math.Sin(-dCCWRotationAngleRadians);

            IwVector2d vOrigin = new IwVector2d((m_vOrigin.x * dCos + m_vOrigin.y * dSin),
                                               (m_vOrigin.y * dCos - m_vOrigin.x * dSin));

            m_vOrigin = vOrigin + crTranslation;

            // Refreshes the cached values that EvaluateCanonical relies on.
            m_dCosTheta = Math.Cos(m_dTheta);
            m_dSinTheta = Math.Sin(m_dTheta);
        }


        /// <summary>
        /// Intersect with another conic
        /// </summary>
        public void IntersectConic(IwExtent1d crInterval, IwConic crOtherConic, IwExtent1d crOtherInterval, double dDistanceTolerance, List<IwSolution> rSolutions)
        {
            // The list is emptied first, so it holds only this call's solutions.
            rSolutions.Clear();

            Span<double> adCanonicalConic = stackalloc double[6];

            // Express the other conic in the canonical frame of this conic
            IwConic vConicB = new IwConic(crOtherConic.m_eConicType, crOtherConic.m_dA, crOtherConic.m_dB);
            // A fresh canonical copy has angle 0 and origin 0, so this call gives it exactly the
            // other conic's angle and origin.
            vConicB.Transform2D(-crOtherConic.m_dTheta, crOtherConic.m_vOrigin);
            // These two calls move the other conic into this conic's canonical frame: subtract
            // this origin, then undo this angle.
            vConicB.Transform2D(0.0, new IwVector2d(-m_vOrigin));
            vConicB.Transform2D(m_dTheta, new IwVector2d(0.0, 0.0));

            // Compute the implicit equation of the other conic
            vConicB.ComputeImplicitEquation(adCanonicalConic);

            // Parameters on this conic
            List<double> vParameters = new List<double>();
            // The results are canonical parameters of this conic, not parameters on the other
            // conic.
            IntersectImplicitConic(adCanonicalConic, vParameters);

            for (int iIndex = 0; iIndex < vParameters.Count; iIndex++)
            {
                // The roots are canonical parameters: they are mapped to this conic's parameter
                // and kept when inside the asked interval.
                double dParameter = m_paramMap.FromSource(vParameters[iIndex]);
                // Each parameter must fall inside both the requested interval and this conic's
                // natural interval, with a 1e-10 allowance.
                if (!crInterval.ContainsValue(dParameter, 1e-10) || !NaturalInterval.ContainsValue(dParameter, 1e-10))
                    continue;
                IwSolution vSolution = default;
                vSolution.m_vStart[0] = dParameter;

                // Find the matching parameter on the other conic
                EvaluatePoint(dParameter, out IwVector3d vPoint);
                // The partner parameter comes from inverting the point on the other conic in its
                // own placement; a root is dropped if the point is not found or lies outside
                // crOtherInterval.
                crOtherConic.InvertPointOnConic(vPoint, out bool bFound, out double dOtherParameter);
                if (bFound && crOtherInterval.ContainsValue(dOtherParameter, 1e-10))
                {
                    crOtherConic.EvaluatePoint(dOtherParameter, out IwVector3d vOtherPoint);
                    double dDistance = vOtherPoint.DistanceBetween(vPoint);
                    // The recorded solution value is the gap between the two evaluated points, so
                    // only points within dDistanceTolerance are kept.
                    if (!(dDistance > dDistanceTolerance))
                    {
                        vSolution.m_vStart[1] = dOtherParameter;
                        vSolution.m_vStart.m_dSolutionValue = dDistance;
                        rSolutions.Add(vSolution);
                    }
                }
            }
        }
    }


    /// <summary>
    /// The curve is the surface evaluated along a UV curve, so it has the UV curve's
    /// parameterization and knots; a NURBS form is built only on demand.
    /// </summary>
    public class IwCrvOnSurf : IwBSplineCurve
    {
        /// <summary>
        /// Target accuracy for MakeNurbCurve; it starts at 0, which selects a tolerance based on
        /// length.
        /// </summary>
        double m_dAccuracy;
        IwCurve m_pUVCurve;
        Surface.IwSurface? m_pSurface;
        IwExtent2d m_vUVDomain;
        /// <summary>
        /// Ownership: 0 shares the caller's UV curve and surface, 1 copies the UV curve, 2 copies
        /// both. Edits that change the UV curve assert when this is 0.
        /// </summary>
        int m_lOwnerFlag;

        // Constructors
        public IwCrvOnSurf(IwCurve rUVCurve,
            Surface.IwSurface rSurface, IwExtent2d? cpUVDomain,
            int? lOwnerFlag)
          : base((byte)3)
        {
            // References are stored first and then replaced by copies when the owner flag asks for
            // them.
            m_pUVCurve = rUVCurve;

            m_pSurface = rSurface;

            m_lOwnerFlag = 0;
            if (lOwnerFlag != null)
                m_lOwnerFlag = lOwnerFlag.Value;

            m_dAccuracy = 0.0;
            if (cpUVDomain != null)
                m_vUVDomain = cpUVDomain.Value;
            else
                m_vUVDomain = m_pSurface.PeriodicUVDomainUnbounded;

            // A missing domain defaults to the surface's periodic unbounded UV domain; a missing
            // flag means sharing.
            if ((m_lOwnerFlag == 1) || (m_lOwnerFlag == 2))
                rUVCurve.Copy(out m_pUVCurve);
            if (m_lOwnerFlag == 2)
                rSurface.Copy(out m_pSurface);
        }
        public IwCrvOnSurf(IwCurve rUVCurve,
          Surface.IwSurface rSurface)
          : base((byte)3)
        {
            m_pUVCurve = rUVCurve;
            m_pSurface = rSurface;
            m_lOwnerFlag = 0;
            m_dAccuracy = 0.0;
            m_vUVDomain = m_pSurface.PeriodicUVDomainUnbounded;
        }
        /// <summary>
        /// The copy starts on the source's objects and deep-copies those its owner flag says it
        /// owns; the accuracy is reset to 0.
        /// </summary>
        public IwCrvOnSurf(IwCrvOnSurf crCurveToCopy)
        : base((byte)3)
        {
            m_pUVCurve = crCurveToCopy.m_pUVCurve;
            m_pSurface = crCurveToCopy.m_pSurface;
            m_vUVDomain = crCurveToCopy.m_vUVDomain;
            m_lOwnerFlag = crCurveToCopy.m_lOwnerFlag;
            m_dAccuracy = 0.0;

            if ((m_lOwnerFlag == 1) || (m_lOwnerFlag == 2))
                m_pUVCurve.Copy(out m_pUVCurve);
            if (m_lOwnerFlag == 2)
                m_pSurface.Copy(out m_pSurface);
        }


        /// <summary>
        /// Clone <b>this</b> object 
        /// </summary>
        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
            => new IwCrvOnSurf(this);


        /// <summary>
        /// Edit this entity
        /// </summary>
        /// <param name="crNewParameterization">Domain interval of this object.</param>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            using (var scoper = new EditScoper(this, false))
            {
                // Any cached NURBS form is dropped because it was built for the old
                // parameterization.
                if (NurbsCurvePointer != null)
                {
                    NurbsCurve = null;
                }

                // With flag 0 the UV curve belongs to the caller, and changing it below would
                // affect every holder, so the assertion is raised.
                if (m_lOwnerFlag == 0)
                {
                    IwAssert.Fails();
                }
                // Dont need to modify the surface params u, v 

                m_pUVCurve.EditParameterization(crNewParameterization);
            }
        }


        /// <inheritdoc/>
        public override void Evaluate1st(double dParameter, bool bFromLeft,
          out IwVector3d point, out IwVector3d firstDerivative)
        {
            // Asks for one derivative, so the span holds the point and the first derivative.
            Span<IwVector3d> pointAndDerivatives = stackalloc IwVector3d[2];
            Evaluate(dParameter, 1, pointAndDerivatives);
            point = pointAndDerivatives[0];
            firstDerivative = pointAndDerivatives[1];
        }

        /// <summary>
        /// The surface at the UV curve's point, derivatives by the chain rule from the UV curve's
        /// (C' = Su u' + Sv v', C'' = Suu u'^2 + 2 Suv u'v' + Svv v'^2 + Su u'' + Sv v''), higher ones by differences.
        /// </summary>
        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            // Only up to second derivatives come from the chain rule, so the UV curve and surface
            // are asked for at most two.
            int analytic = Math.Min(lNumDerivatives, 2);
            Span<IwVector3d> uvDers = stackalloc IwVector3d[3];
            m_pUVCurve.Evaluate(dParameter, analytic, bFromLeft, uvDers);
            Span<IwVector3d> data = stackalloc IwVector3d[9];
            var s = new Obtevia.Utils.Span2d<IwVector3d>(data, 3, 3);
            // Only the point is clamped into the UV domain; the UV derivatives are used as
            // evaluated.
            IwVector2d uv = m_vUVDomain.ClampPoint2d(new IwVector2d(uvDers[0].x, uvDers[0].y));
            m_pSurface.Evaluate(uv, analytic, analytic, bFromLeft, bFromLeft, true, s);
            aPointAndDerivatives[0] = s[0, 0];
            if (analytic >= 1)
            {
                double u1 = uvDers[1].x, v1 = uvDers[1].y;
                // s[i, j] is the i-th u and j-th v partial derivative. Example: for u = t, v = 0
                // (u' = 1, v' = 0) this reduces to Su, and the second derivative to Suu.
                aPointAndDerivatives[1] = s[1, 0] * u1 + s[0, 1] * v1;
                if (analytic >= 2)
                    aPointAndDerivatives[2] = s[2, 0] * (u1 * u1) + s[1, 1] * (2.0 * u1 * v1) + s[0, 2] * (v1 * v1) + s[1, 0] * uvDers[2].x + s[0, 1] * uvDers[2].y;
            }
            // Slots beyond what the chain rule filled are completed from the lower ones; with at
            // most two derivatives nothing further is needed.
            FillDerivativesByDifferences(dParameter, 3, lNumDerivatives, aPointAndDerivatives);
        }


        /// <summary>
        /// Evaluate the position. It is good practice to use crParameterValue clamped to a valid parameterization.
        /// </summary>
        public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
        {
            IwVector3d vPoint = new();

            // Evaluate the UV curve value
            m_pUVCurve.EvaluatePoint(dParameter, out vPoint);
            // Only x and y of the UV curve's point are used as (u, v).
            IwVector2d vUV = new(vPoint.x, vPoint.y);

            // Clamp the result to the surface periodic domain where it closes up
            // Make it loop in u on a cylindrical or spherical surface for example
            vUV = m_vUVDomain.ClampPoint2d(vUV);

            // Evaluate the surface at the point
            rPoint = new IwVector3d();
            // Unlike Evaluate, this skips derivatives and fills only the position.
            m_pSurface.EvaluatePoint(vUV, out rPoint);
        }


        /// <summary>
        /// Query natural domain interval
        /// </summary>
        public override IwExtent1d NaturalInterval
          => m_pUVCurve.NaturalInterval;


        /// <summary>
        /// Query the curve degree
        /// wErrorCode degree of the curve
        /// </summary>
        public override int Degree
          => 3;


        /// <summary>
        /// Get the knots from the curve
        /// </summary>
        public override void GetKnots(List<double> rKnots)
          => m_pUVCurve.GetKnots(rKnots);


        /// <summary>
        /// Get the knots from the curve
        /// </summary>
        public override void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
          => m_pUVCurve.GetKnots(rKnots, pKnotMultiplicities);


        public IwCurve UVCurve
        {
            get
            {
                return m_pUVCurve;
            }
            private set { m_pUVCurve = value; }
        }


        public Surface.IwSurface BaseSurface
        {
            get
            {
                return m_pSurface;
            }

            private set { m_pSurface = value; }
        }


        public override bool IsAnalytic
          => false;


        /// <summary>
        /// Boundedness, rationality and knots all come from the UV curve, whose parameter this
        /// curve shares.
        /// </summary>
        public override bool IsBounded
          => m_pUVCurve.IsBounded;


        public override bool IsRational
          => m_pUVCurve.IsRational;


        public override void MakeNurbCurve()
        {
            // A cached NURBS form is kept until an edit clears it.
            if (NurbsCurvePointer != null)
                return;

            double dAccuracy = m_dAccuracy;
            // Without a set accuracy the tolerance is 1e-5 of the approximate length; a 200-unit
            // curve gets 2e-3.
            if (dAccuracy < 1e-10)
                dAccuracy = 1e-5 * ApproximateLength(NaturalInterval, 5);

            double deviation;
            IwBSplineCurve pCurve;

            IwCurve pUVCurve = m_pUVCurve;

            List<double> knots = new(32);
            pUVCurve.GetKnots(knots);
            // The approximation needs breakpoints: the UV curve's knots are used, and a Hermite UV
            // curve with none gets 0.3 and 0.6.
            if (knots.Count == 0)
                if (pUVCurve is IwHermiteCurve)
                { // A Hermite curve without knots gets two interior knots
                    knots.Add(0.3);
                    knots.Add(0.6);
                }
            ApproximateCurve(IwApproxAlgorithmType.Hermite, knots,
              dAccuracy, out deviation, out pCurve, false);
            IwAssert.NotNull(pCurve);

            // The approximation's NURBS form is taken over, then detached from the temporary curve
            // so that curve no longer holds it.
            NurbsCurve = pCurve.NurbsCurve;

            // Detach the NURBS data from the temporary curve
            pCurve.SetNurbCurvePointer(null, false);
        }


        /// <summary>
        /// Reverse the parameterization of the curve.
        /// </summary>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            using (var scoper = new EditScoper(this, false))
            {
                if (NurbsCurvePointer != null)
                {
                    // delete and set to NULL
                    NurbsCurve = null;
                }

                // Reversing changes the UV curve in place, which with flag 0 is the caller's
                // object.
                if (m_lOwnerFlag == 0)
                {
                    IwAssert.Fails();
                }
                // Don't need to modify the surface params u, v

                m_pUVCurve.ReverseParameterization(crOldInterval, ref rNewInterval);
            }
        }


        /// <summary>
        /// Accuracy of curve approximation
        /// </summary>
        private double Accuracy
        {
            set { m_dAccuracy = value; }
        }


        /// <summary>
        /// Transform this curve on a surface
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            using (var scoper = new EditScoper(this, false))
            {
                // Only the cache is always dropped; the UV curve lies in parameter space and is
                // not moved, so with flags 0 and 1 the geometry stays where it is.
                if (NurbsCurvePointer != null)
                {
                    // delete and set to NULL
                    NurbsCurve = null;
                }

                // Dont Transform the u-v curve or the surface 
                if (m_lOwnerFlag == 2)
                {
                    // We are the only owner of the surface there are no GeomRefs to the shared surface
                    m_pSurface.Transform(crRotateNMove, cpOptScale);
                }
            }
        }


        /// <summary>
        /// Trim the curve
        /// </summary>
        public override void Trim(ref IwExtent1d crTrimInterval)
        {
            using (var scoper = new EditScoper(this, false))
            {
                if (NurbsCurvePointer != null)
                {
                    // delete and set to NULL
                    NurbsCurve = null;
                }

                // Trimming changes the UV curve in place, so a shared one (flag 0) raises the
                // assertion; the surface is left as it is.
                if (m_lOwnerFlag == 0)
                {
                    IwAssert.Fails();
                }
                // Don't need to modify the surface params u, v 

                m_pUVCurve.Trim(ref crTrimInterval);
            }
        }
    };
}
