using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwCompositeCurve
    {
        /// <summary>How the joined NURBS spaces the segments (null: their own parameter lengths).</summary>
        private IwKnotVectorGenerationType? m_eKnotGeneration;

        /// <summary>
        /// A composite of the curves (dimension the largest of theirs) whose joined NURBS
        /// (MakeCompositeNurb) gives the segments parameter lengths chosen by the knot generation
        /// type; GetNURBS scales these lengths alike onto the composite interval.
        /// </summary>
        public IwCompositeCurve(IwKnotVectorGenerationType eKnotGeneration, List<IwCurve> crCurves, bool bIsClosed = false,
            List<bool> cpSenses = null)
            : this(my_dimension(crCurves), crCurves, bIsClosed, cpSenses, null)
        {
            m_eKnotGeneration = eKnotGeneration;
        }

        private static byte my_dimension(List<IwCurve> curves)
        {
            byte dimension = 2;
            foreach (IwCurve curve in curves)
                dimension = Math.Max(dimension, curve.Dimension);
            return dimension;
        }

        /// <summary>
        /// Copies the segments' splines (in place in the list) with parameter lengths of the knot
        /// generation type: 1 each, the chord of each, or each one's approximate length over the
        /// average length. Nothing changes without a type.
        /// </summary>
        private void my_apply_knot_generation(List<IwBSplineCurve> splines)
        {
            if (m_eKnotGeneration is not IwKnotVectorGenerationType generation || splines.Count == 0)
                return;
            var lengths = new double[splines.Count];
            double total = 0.0;
            for (int i = 0; i < splines.Count; i++)
            {
                IwBSplineCurve spline = splines[i];
                lengths[i] = generation switch
                {
                    IwKnotVectorGenerationType.Uniform => 1.0,
                    IwKnotVectorGenerationType.ChordLength => spline.StartPoint.DistanceBetween(spline.EndPoint),
                    _ => spline.ApproximateLength(spline.NaturalInterval, 16),
                };
                total += lengths[i];
            }
            double average = total / splines.Count;
            for (int i = 0; i < splines.Count; i++)
            {
                double length = generation == IwKnotVectorGenerationType.RelativeChordLengthAverage && average > 0.0
                    ? lengths[i] / average : lengths[i];
                if (!(length > 0.0))
                    length = 1.0;
                var copy = new IwBSplineCurve(splines[i]);
                IwExtent1d interval = copy.NaturalInterval;
                copy.EditParameterization(new IwExtent1d(interval.Min, interval.Min + length));
                splines[i] = copy;
            }
        }
    }
}
