/*
 * Holds the settings for building a blend curve through an ordered list of blend points. The
 * settings are the curve type, continuity, scale, accuracy, dimension, knot count,
 * parameterization, blending flags and spine-plane data. The constructors fill most settings from
 * their arguments plus fixed defaults: uniform parameterization, proportional blending on,
 * internal continuity 0 and zero spine-plane vectors. The setters then change single values in
 * place. Nothing here computes geometry; Draw and Dump only walk the stored points in list order
 * and hand off to each IwBlendPoint's own Draw and Dump.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using System;
using System.Collections.Generic;
using System.Text;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwBlendCurve
    {
        public IwBlendCurve(IwCurve crCurve)
        {
        }

        /// <summary>
        /// Two-point form: the start point goes to index 0 and the end point to index 1, so Draw
        /// and Dump visit start before end. Two-sided blend, middle bulge and inflection prevention
        /// are not assigned here and keep their field defaults of false, 0 and false.
        /// </summary>
        public IwBlendCurve(IwBlendCurveType eBlendCurveType, IwBlendPoint crStartPoint, IwBlendPoint crEndPoint, int lContinuity = 0, double dBlendScale = 1.0, byte lDimension = 3, double dAccuracy = 0.0, int lNumberOfKnots = 0, bool bComplement = false, bool bMirror = false)
        {
            m_eBlendCurveType = eBlendCurveType;
            m_dAccuracy = dAccuracy;
            m_lDimension = lDimension;
            m_dBlendScale = dBlendScale;
            m_lContinuity = lContinuity;
            m_lNumberOfKnots = lNumberOfKnots;
            m_bComplement = bComplement;
            m_bMirror = bMirror;
            m_bFairBlend = false;
            m_eParameterization = IwCurveParameterizationType.Uniform;
            m_lInternalContinuity = 0;
            m_bProportionalBlending = true;
            // The zero normal and zero point stay stored until SetSpinePlaneNormal and
            // SetSpinePlanePoint replace them.
            m_vSpinePlaneNormal = new IwVector3d(0, 0, 0);
            m_vSpinePlanePoint = new IwVector3d(0, 0, 0);

            m_vPoints.Add(crStartPoint);
            m_vPoints.Add(crEndPoint);
        }

        /// <summary>
        /// List form: points are appended in list order and the caller's list object itself is not
        /// kept. The IwBlendPoint objects in it are shared by reference, so later changes to those
        /// points show up here. An empty list gives a curve with no points, and m_bFairBlend is
        /// left at its default false.
        /// </summary>
        public IwBlendCurve(IwBlendCurveType eBlendCurveType, List<IwBlendPoint> rBlendPoints, int lContinuity = 0, double dBlendScale = 1.0, byte lDimension = 3, double dAccuracy = 0.0, int lNumberOfKnots = 0, bool bComplement = false, bool bMirror = false)
        {
            m_eBlendCurveType = eBlendCurveType;
            m_dAccuracy = dAccuracy;
            m_lDimension = lDimension;
            m_dBlendScale = dBlendScale;
            m_lContinuity = lContinuity;
            m_lNumberOfKnots = lNumberOfKnots;
            m_bComplement = bComplement;
            m_bMirror = bMirror;
            m_eParameterization = IwCurveParameterizationType.Uniform;
            m_lInternalContinuity = 0;
            m_bProportionalBlending = true;
            m_vSpinePlaneNormal = new IwVector3d(0, 0, 0);
            m_vSpinePlanePoint = new IwVector3d(0, 0, 0);

            m_vPoints.AddRange(rBlendPoints);
        }

        /// <summary>
        /// This setter and the ones below store the given value as-is, overwriting whatever a
        /// constructor or earlier call put there.
        /// </summary>
        public void SetTwoSidedBlend(bool bTwoSidedBlend)
        {
            m_bTwoSidedBlend = bTwoSidedBlend;
        }

        public void SetTwoSidedMiddleBulge(double dBulge)
        {
            m_dTwoSidedMiddleBulge = dBulge;
        }

        public void SetSpinePlaneNormal(IwVector3d sNorm)
        {
            m_vSpinePlaneNormal = sNorm;
        }

        public void SetSpinePlanePoint(IwVector3d sPoint)
        {
            m_vSpinePlanePoint = sPoint;
        }

        public void SetBlendScale(double dBlendScale)
        {
            m_dBlendScale = dBlendScale;
        }

        public void SetProportionalBlending(bool bProportional)
        {
            m_bProportionalBlending = bProportional;
        }

        public void SetFairBlend(bool bFairBlend)
        {
            m_bFairBlend = bFairBlend;
        }

        public void SetPreventInflection(bool bPreventInflection)
        {
            m_bPreventInflection = bPreventInflection;
        }

        public void SetContinuity(int lContinuity)
        {
            m_lContinuity = lContinuity;
        }

        public int GetContinuity()
        {
            return m_lContinuity;
        }

        public void SetInternalContinuity(int lInternalContinuity)
        {
            m_lInternalContinuity = lInternalContinuity;
        }

        public void SetParameterization(IwCurveParameterizationType eParameterization)
        {
            m_eParameterization = eParameterization;
        }

        public void SetBlendCurveType(IwBlendCurveType eType)
        {
            m_eBlendCurveType = eType;
        }

        public IwBlendCurveType GetBlendCurveType()
        {
            return m_eBlendCurveType;
        }

        public void SetAccuracy(double dAccuracy)
        {
            m_dAccuracy = dAccuracy;
        }

        public double GetAccuracy()
        {
            return m_dAccuracy;
        }

        /// <summary>
        /// Points are drawn in list order; with no points nothing is drawn.
        /// </summary>
        public void Draw()
        {
            for (int i = 0; i < m_vPoints.Count; i++)
            {
                m_vPoints[i].Draw();
            }
        }

        /// <summary>
        /// The header reports the point count under the label lNumSections, for example 2 after the
        /// two-point constructor. Because the built text already ends in a newline, WriteLine
        /// leaves a blank line before the per-point dumps.
        /// </summary>
        public void Dump()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"Blend Curve Type-{m_eBlendCurveType}, Continuity={m_lContinuity}, lNumSections={m_vPoints.Count}");
            sb.AppendLine("Blend points:");

            string message = sb.ToString();
            System.Console.WriteLine(message);

            for (int i = 0; i < m_vPoints.Count; i++)
            {
                m_vPoints[i].Dump();
            }
        }


        private IwBlendCurveType m_eBlendCurveType;
        /// <summary>
        /// Created with the object, so it is never null; the constructors append to it rather than
        /// replace it.
        /// </summary>
        private List<IwBlendPoint> m_vPoints = new List<IwBlendPoint>();
        private bool m_bTwoSidedBlend;
        private double m_dTwoSidedMiddleBulge;
        private IwCurveParameterizationType m_eParameterization;
        private double m_dAccuracy;
        private int m_lContinuity;
        private int m_lInternalContinuity;
        private int m_lNumberOfKnots;
        private bool m_bComplement;
        private bool m_bMirror;
        private bool m_bFairBlend;
        private bool m_bProportionalBlending;
        private bool m_bPreventInflection;
        private IwVector3d m_vSpinePlaneNormal;
        private IwVector3d m_vSpinePlanePoint;
        /// <summary>
        /// Both point-taking constructors overwrite these initializers, and their own parameter
        /// defaults are the same 1.0 and 3.
        /// </summary>
        private double m_dBlendScale = 1.0;
        private byte m_lDimension = 3;
    }
}
