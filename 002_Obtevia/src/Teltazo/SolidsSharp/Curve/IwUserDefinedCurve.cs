using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// This class is not certified for production or customer use.
    /// </summary>
    public abstract partial class IwUserDefinedCurve : IwCurve
    {
        IwExtent1d m_vCurveInterval;
        double m_dInitialStepSize;
        double m_dMin3DStep;

        /// <summary>
        /// This constructor is used by methods that create user-defined curves.
        /// Contact Teltazo before using this method.
        /// </summary>
        /// <param name="lDimension"></param>
        /// <param name="dInitialStepSize"></param>
        /// <param name="dMin3DStep"></param>
        /// <param name="crCurveInterval"></param>
        public IwUserDefinedCurve(byte lDimension, double dInitialStepSize, double dMin3DStep, IwExtent1d crCurveInterval)
            : base(lDimension)
        {
            // Step values are stored here but are not read by any code in this class.
            m_dInitialStepSize = dInitialStepSize;
            m_dMin3DStep = dMin3DStep;
            m_vCurveInterval = crCurveInterval;
        }

        /// <summary>
        /// This method is not certified for use by customer applications.
        /// </summary>
        /// <returns></returns>
        public override IwExtent1d NaturalInterval
        {
            get { return m_paramMap.Interval(m_vCurveInterval); }
        }

        /// <summary>
        /// This method is not certified for use by customer applications.
        /// </summary>
        /// <param name="rKnots"></param>
        public override void GetKnots(List<double> rKnots)
        {
            // Reports only the interval ends as knots, clearing the caller's list first.
            rKnots.Clear();
            rKnots.Add(NaturalInterval.Min);
            rKnots.Add(NaturalInterval.Max);
        }

        /// <summary>
        /// This method is not certified for use by customer applications.
        /// </summary>
        /// <param name="rKnots"></param>
        /// <param name="pKnotMultiplicities"></param>
        public override void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
        {
            rKnots.Clear();
            pKnotMultiplicities.Clear();
            rKnots.Add(NaturalInterval.Min);
            rKnots.Add(NaturalInterval.Max);
            // Both ends get multiplicity 2, matching the two knots added above.
            pKnotMultiplicities.Add(2);
            pKnotMultiplicities.Add(2);
        }
    }
}
