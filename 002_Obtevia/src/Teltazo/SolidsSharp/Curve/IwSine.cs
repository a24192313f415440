using System;
using System.Buffers;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Planar sine curve whose parameter is an angle in degrees; a parameter range of exactly 360
    /// counts as one full period.
    /// </summary>
    public partial class IwSine : IwPlanarCurve
    {
        // Members
        private double _phaseDeg;
        private double _frequency;
        private double _amplitude;

        /// <summary>
        /// Constructor giving the start and end angles in degrees
        /// </summary>
        /// <param name="xAxis"></param>
        /// <param name="yAxis"></param>
        public IwSine(in IwVector3d origin, in IwVector3d xAxis, in IwVector3d yAxis, double phaseDeg, double frequency, double amplitude, double startAngle, double endAngle) : base((byte)IwConstants.IwCurveDimension._2d, in origin, in xAxis, in yAxis)
        {
            _phaseDeg = phaseDeg;
            _frequency = frequency;
            _amplitude = amplitude;
            // Start and end angles form a periodic interval in degrees.
            m_vAnalInterval = new IwPeriodicExtent1d(startAngle, endAngle);
        }

        /// <summary>
        /// Constructor curve as a copy
        /// </summary>
        /// <param name="other"></param>
        public IwSine(IwSine other)
        {
            _phaseDeg = other._phaseDeg;
            _frequency = other._frequency;
            _amplitude = other._amplitude;
            m_vAnalInterval = other.m_vAnalInterval;
            m_vPosition = other.m_vPosition;
            m_lDim = other.m_lDim;
        }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = default)
        {
            return new IwSine(this);
        }

        /// <summary>
        /// Returns true if the curve is periodic over the given interval
        /// </summary>
        /// <param name="interval"></param>
        /// <returns></returns>
        public override bool IsPeriodic(IwExtent1d interval)
        {
            // Periodicity depends only on the interval length, within 1e-10 of 360, not on where
            // it starts or on the frequency.
            if (DoubleCompare.Equal(interval.Length, 360, 1e-10))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Apply a transformation to the curve.  This will transform all points
        /// on the curve.
        /// </summary>
        /// <param name="crRotateNMove"></param>
        /// <param name="cpOptScale"></param>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            // A scale keeps the curve a sine when it stretches the frame's X and Y axes without
            // turning them: the parameter follows the stretch of X (interval times kx, frequency
            // over kx), the amplitude the stretch of Y; the origin is scaled as a point.
            if (cpOptScale is IwVector3d scale)
                my_apply_scale(scale);
            IwAxis2Placement newPosition = new IwAxis2Placement(false);
            m_vPosition.TransformAxis2Placement(crRotateNMove, ref newPosition);
            // The placement is transformed into a new object and then swapped in, so the old
            // placement is not overwritten while still being read.
            m_vPosition = newPosition;
        }
        #region Read/Write Implementation

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            writer.Write(_phaseDeg);
            writer.Write(_frequency);
            writer.Write(_amplitude);
            // The field order here must match ReadFields exactly: phase, frequency, amplitude,
            // then interval.
            SerializationUtilities.Write(writer, in m_vAnalInterval);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);
            _phaseDeg = reader.ReadDouble();
            _frequency = reader.ReadDouble();
            _amplitude = reader.ReadDouble();
            m_vAnalInterval = SerializationUtilities.ReadPeriodicExtent1d(reader);
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eSine;
        }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwSine().Init(reader, opts);
        }
        #endregion

        /// <summary>
        /// Copies curve pool object from a curve
        /// </summary>
        /// <returns></returns>
        public override ManagedObjectPool.Checkout PooledCopy(out IwCurve copy)
        {
            var checkout = ObjectPool.CheckoutObject<IwSine>();
            // An empty pool slot is filled with a fresh copy; a reused object is reset from this
            // curve through PooledInit.
            if (checkout.Object == null)
            {
                checkout.Object = copy = (new IwSine(this));
            }
            else
            {
                var casted = checkout.Get<IwSine>();
                casted.PooledInit(this);
                copy = casted;
            }

            // The caller owns the checkout and returns the copy to the pool by disposing it.
            return checkout;
        }

        public override IwExtent1d GetUnboundInterval()
        {
            return new IwExtent1d(-1.234567e+06, 1.234567e+06);
        }
        protected IwSine()
        {
        }

    }
}
