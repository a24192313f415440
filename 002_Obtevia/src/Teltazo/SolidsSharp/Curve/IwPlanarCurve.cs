using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;
using System.Diagnostics.Contracts;

namespace Teltazo.SolidsSharp.Curve
{
	/// <summary>
	/// Base of 2D planar curves.
	/// </summary>
	public abstract class IwPlanarCurve : IwAnalyticCurve
	{
		/// <summary>
		/// The position
		/// </summary>
		protected IwAxis2Placement m_vPosition;

		/// <summary>
		/// Gets or Sets the positon of this curve
		/// </summary>
		/// <value>
		/// The position.
		/// </value>
		public IwAxis2Placement Position
		{
			get => m_vPosition;
			// The setter reorthonormalises through SetCanonical, and its success result is ignored
			// here.
			set => m_vPosition.SetCanonical(value.Origin, value.XAxis, value.YAxis);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="IwPlanarCurve"/> class.
		/// </summary>
		/// <param name="dimension">The dimension.</param>
		/// <param name="center">The center.</param>
		/// <param name="xAxis">The x axis.</param>
		/// <param name="yAxis">The y axis.</param>
		/// <exception cref="Core.IwException">Invalid values in IwPlanarCurve ctor</exception>
		public IwPlanarCurve(byte dimension, in IwVector3d center, in IwVector3d xAxis, in IwVector3d yAxis) : base(dimension)
		{
			// SetCanonical reports failure for axes that cannot form a placement, and the
			// constructor then throws.
			if (!m_vPosition.SetCanonical(center, xAxis, yAxis))
			{
				throw new IwException("Invalid values in IwPlanarCurve ctor");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IwPlanarCurve"/> class.
		/// </summary>
		/// <param name="sourceCurve">The source curve.</param>
		public IwPlanarCurve(IwPlanarCurve sourceCurve) : base(sourceCurve)
		{
			m_vPosition = sourceCurve.m_vPosition;
		}

		/// <summary>
		/// This constructor leaves the position unset for readers that fill it later from a stream.
		/// </summary>
		internal IwPlanarCurve() { }
		/// <summary>
		/// Returns the plane of this curve.
		/// </summary>
		/// <param name="d3DTolerance">The d3 d tolerance.</param>
		/// <param name="planePoint">The plane point.</param>
		/// <param name="planeNormal">The plane normal.</param>
		/// <returns></returns>
		public override bool IsPlanar(double d3DTolerance, out IwVector3d planePoint, out IwVector3d planeNormal)
		{
			// A planar curve is always planar, so the tolerance is ignored and the plane comes
			// from the placement.
			planePoint = Position.Origin;
			planeNormal = Position.ZAxis;
			planeNormal.Unitize();
			return true;
		}
		/// <summary>
		/// Changes the specified STEP curve's natural interval to the specified
		/// new STEP interval.
		/// </summary>
		/// <param name="newSTEPInterval">The new STEP interval.</param>
		public override void AdjustSTEPInterval(IwExtent1d newSTEPInterval)
		{
			IwPeriodicExtent1d periodicIntervals = new IwPeriodicExtent1d(newSTEPInterval.Min, newSTEPInterval.Max);
			// Skip the edit when the interval does not change.
			if (periodicIntervals.IsContainedBy(m_vAnalInterval) && m_vAnalInterval.IsContainedBy(periodicIntervals))
			{
				return;
			}
			using (IwAObject.EditScoper ES = new IwAObject.EditScoper(this))
			{
				m_vAnalInterval = periodicIntervals;
			}
		}
		/// <summary>
		/// Gets the pseudo box basis for the object.  
		/// </summary>
		/// <param name="interval">The interval.</param>
		/// <returns>IwBasis.</returns>
		public override IwBasis GetPseudoBoxBasis(in IwExtent1d interval)
		{
			return IwBasis.FromTransf(m_vPosition);
		}
		/// <summary>
		/// Writes this curve to an output stream.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="opts">The opts.</param>
		/// Serializing a curve enables persistence of a curve by writing the shape and all
		/// the other information about the curve to disk or to memory so that
		/// the curve can be reconstructed at a later time or in another program. 
		public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
		{
			base.WriteFields(writer, opts);
			// The placement is written with this curve's dimension, and ReadFields reads it back
			// with the same dimension after the base fields.
			SerializationUtilities.Write(writer, m_vPosition, Dimension);
		}
		/// <summary>
		/// Reads this curve from an input stream.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="opts">The opts.</param>
		public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
		{
			base.ReadFields(reader, opts);
			m_vPosition = SerializationUtilities.ReadAxis2Placement(reader, Dimension);
		}
		/// <summary>
		/// Pooleds the init.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="interval">The interval.</param>
		/// <param name="dimension">The dimension.</param>
		protected void PooledInit(in IwAxis2Placement position, in IwPeriodicExtent1d interval, byte dimension)
		{
			m_vPosition = position;
			// The position is set before the base reinitialisation, which takes the interval and
			// dimension.
			PooledInit(interval, dimension);
		}
	}
}
