/*
 * Presents another curve as seen through a space deformer: a parameter is mapped back with
 * SourceParameter, the source curve is evaluated there, the point is deformed while the deformer
 * records its largest deformation, and FinishPoint gives the result. Knots are copied from the
 * source curve and mapped with MapSourceKnots.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    public class IwDeformedCurve : IwUserDefinedCurve
    {
        private IwCurve m_crCurve;
        private Construction.IwSpaceDeformer m_pSD;

        public IwDeformedCurve(byte lDimension,
                               double dInitialStepSize,
                               double dMin3DStep,
                               IwExtent1d crCurveInterval,
                               IwCurve crCurve,
                               Construction.IwSpaceDeformer pSD)
            : base(lDimension, dInitialStepSize, dMin3DStep, crCurveInterval)
        {
            m_crCurve = crCurve;
            m_pSD = pSD;

            // Resets the recorded maximum so CheckDeformationMagnitude reflects deformations made
            // after construction.
            m_pSD.ResetMaxDeform();
        }
        public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
        {

            m_crCurve.EvaluatePoint(SourceParameter(dParameter), out rPoint);
            rPoint = FinishPoint(m_pSD.DeformPointAndSetMaxDeform(rPoint));
        }

        public override void GetKnots(List<double> rKnots)
        {
            m_crCurve.GetKnots(rKnots);
            MapSourceKnots(rKnots, null);
        }

        public override void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
        {
            m_crCurve.GetKnots(rKnots, pKnotMultiplicities);
            MapSourceKnots(rKnots, pKnotMultiplicities);
        }

        /// <summary>
        /// True only when the largest recorded deformation is longer than dTol; an equal length
        /// gives false.
        /// </summary>
        public bool CheckDeformationMagnitude(double dTol)
        {
            if (m_pSD.GetMaxDeform().Length() > dTol)
                return true;

            return false;
        }
    }
}
