using Teltazo.SolidsSharp.Core;
using OblaVio.MathUtilities;
using System;
using System.Diagnostics.Contracts;

namespace Teltazo.SolidsSharp.Curve
{
	/// <summary>
	/// Planar curve which defines a parabola in two or three dimensions.
	/// </summary>
	/// The curve is defined by its position (i.e., plane),
	/// focal distance, and a valid parameter interval.
	public partial class IwParabola : IwPlanarCurve
	{
		private double m_dFocalDist;

		#region ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="IwParabola"/> class.
		/// </summary>
		/// <param name="center">The center.</param>
		/// <param name="xAxis">The x axis.</param>
		/// <param name="yAxis">The y axis.</param>
		/// <param name="startParam">The start param.</param>
		/// <param name="endParam">The end param.</param>
		/// <param name="focalDist">The focal dist.</param>
		/// <param name="dimension">The dimension.</param>
		/// <exception cref="Core.IwException">Invalid values in IwParabola ctor</exception>
		public IwParabola(in IwVector3d center,
					in IwVector3d xAxis,
					in IwVector3d yAxis,
					double startParam, double endParam,
					double focalDist,
					byte dimension) : base(dimension, center, xAxis, yAxis)
		{
			// Focal distances that are zero or negative, within 1e-10, are rejected because the
			// analytic length and shape scale by this value.
			if (DoubleCompare.LessOrEqual(focalDist, 0.0, 1e-10))
			{
				throw new IwException("Invalid values in IwParabola ctor");
			}
			m_vAnalInterval = new IwPeriodicExtent1d(startParam, endParam);

			m_dFocalDist = focalDist;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IwParabola"/> class.
		/// </summary>
		/// <param name="crSourceCurve">The cr source curve.</param>
		public IwParabola(IwParabola crSourceCurve) : base(crSourceCurve)
		{
			m_dFocalDist = crSourceCurve.m_dFocalDist;
		}

		/// <summary>
		/// Gets the canonical.
		/// </summary>
		/// <param name="rOrigin">The r origin.</param>
		/// <param name="rdFocalDist">The RD focal dist.</param>
		public void GetCanonical(out IwAxis2Placement rOrigin, out double rdFocalDist)
		{
			rOrigin = m_vPosition;
			rdFocalDist = m_dFocalDist;
		}
		#endregion ctor
		/// <summary>
		/// Gets the focal dist.
		/// </summary>
		/// <value>
		/// The focal dist.
		/// </value>
		public double FocalDist => m_dFocalDist;
		/// <summary>
		/// Computes lower and upper bound curve intervals.
		/// </summary>
		/// <returns>IwExtent1d.</returns>
		public override IwExtent1d GetUnboundInterval()
		{
			// This wide fixed range stands for an unbounded parameter interval. CreateCanonical
			// uses the same limits.
			return new IwExtent1d(-1.234567e+06, 1.234567e+06);
		}
		/// <summary>
		/// Clones the impl.
		/// </summary>
		/// <param name="opts">The opts.</param>
		/// <returns>IwObject.</returns>
		protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
		{
			return new IwParabola(this);
		}

		/// <summary>
		/// Create a IwParabola which is a copy of this curve without 
		/// the restrictions imposed by the natural interval. 
		/// This curve's natural interval is not modified.
		/// </summary>
		/// <returns>IwCurve.</returns>
		public override IwCurve UnboundCopy()
		{
			IwAxis2Placement pos = Position;
			// The canonical parabola is built with dimension 3, whatever this curve's own
			// dimension is.
			return CreateCanonical(pos, m_dFocalDist);
		}
		/// <summary>
		/// Creates the canonical.
		/// </summary>
		/// <param name="placement">The placement.</param>
		/// <param name="focalDist">The focal dist.</param>
		/// <returns>IwParabola.</returns>
		public static IwParabola CreateCanonical(in IwAxis2Placement placement, double focalDist)
		{
			IwAxis2Placement plac = placement;
			IwVector3d pos = plac.Origin;
			IwVector3d xdir = placement.XAxis;
			IwVector3d ydir = placement.YAxis;

			IwParabola parbola = new IwParabola(pos,
				xdir, ydir,
				-1.234567e+06, 1.234567e+06,
				focalDist, 3);
			return parbola;
		}
		/// <summary>
		/// Reverses the parameterization.
		/// </summary>
		/// <param name="crOldInterval">The cr old interval.</param>
		/// <param name="rNewInterval">The r new interval.</param>
		public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
		{
			// Negating and swapping the ends maps t to -t. For example, [1, 3] becomes [-3, -1].
			rNewInterval = new IwExtent1d(-crOldInterval.Max, -crOldInterval.Min);
			m_vAnalInterval = m_vAnalInterval.GetInvertedInterval();
			// Flip the y axis of the position so the reversed curve keeps its shape.
			IwVector3d negYDir = -m_vPosition.YAxis;
			m_vPosition.SetCanonical(m_vPosition.Origin, m_vPosition.XAxis, negYDir);
		}
		/// <summary>
		/// Computes the arc length of this curve over the passed interval analytically.
		/// </summary>
		/// <param name="interval">The interval.</param>
		/// <returns>System.Double.</returns>
		protected double ComputeLengthAnalytically(IwExtent1d interval)
		{
			double max = interval.Max;
			double min = interval.Min;

			// The closed form is f·(asinh(max) − asinh(min) + max·√(max²+1) − min·√(min²+1)), with
			// the logarithm written out for asinh. For f = 1 over [0, 1], this gives about 0.881 +
			// 1.414 = 2.296.
			double length = m_dFocalDist * ((Math.Log(Math.Sqrt(max * max + 1) + max)
				- Math.Log(Math.Sqrt(min * min + 1) + min))
				+ (max * Math.Sqrt(max * max + 1) - min * Math.Sqrt(min * min + 1)));
			return length;
		}

		/// <summary>
		/// Calculates the length of this curve along the specified interval.
		/// </summary>
		/// <param name="interval">The interval over which the length is required.</param>
		/// <param name="desiredAccuracy">Desired accuracy of the returned result in units of distance.</param>
		/// <param name="length">A reference to the length of this curve.</param>
		public override void Length(IwExtent1d interval, double desiredAccuracy, out double length)
		{
			length = ComputeLengthAnalytically(interval);
			// If the closed form yields NaN, the base class's general length computation is used
			// instead.
			if (Double.IsNaN(length))
			{
				base.Length(interval, desiredAccuracy, out length);
			}
		}
		/// <summary>
		///  Returns the analytic length of the passed interval, or an approximation
		///  from sample points on the curve when that cannot be computed.
		/// </summary>
		/// <param name="interval">The interval.</param>
		/// <param name="numberOfSamplePoints">The number of sample points.</param>
		/// <returns>System.Double.</returns>
		public override double ApproximateLength(IwExtent1d interval, int numberOfSamplePoints)
		{
			double length = ComputeLengthAnalytically(interval);
			if (!Double.IsNaN(length))
			{
				return length;
			}
			else
				return base.ApproximateLength(interval, numberOfSamplePoints);
		}
		#region Serialization
		/// <summary>
		/// Writes the fields.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="opts">The opts.</param>
		public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
		{
			base.WriteFields(writer, opts);
			writer.Write(m_dFocalDist);
			// The natural interval is written after the focal distance, and ReadFields must read
			// them back in that order.
			SerializationUtilities.Write(writer, NaturalInterval);
		}
		/// <summary>
		/// Reads the fields.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="opts">The opts.</param>
		public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
		{
			base.ReadFields(reader, opts);
			m_dFocalDist = reader.ReadDouble();
			var naturalIvl = SerializationUtilities.ReadExtent1d(reader);
			// The interval is rebuilt directly rather than through the constructor, so the focal
			// distance check is not applied on read.
			m_vAnalInterval = new IwPeriodicExtent1d(naturalIvl.Min, naturalIvl.Max);
		}
		/// <summary>
		/// Object type to allow SerializableObject conversion.
		/// </summary>
		/// <returns>SerializationType.</returns>
		public override SerializationType ObjectType()
		{
			return SerializationType.eParabola;
		}
		/// <summary>
		/// Prevents a default instance of the <see cref="IwParabola"/> class from being created.
		/// </summary>
		private IwParabola() { }
		/// <summary>
		/// Reads the specified opts.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="opts">The opts.</param>
		/// <returns>IwObject.</returns>
		public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
		{
			// The private parameterless constructor leaves the fields unset, and Init fills them
			// from the stream.
			return new IwParabola().Init(reader, opts);
		}
		#endregion
		/// <summary>
		/// Pooleds the create.
		/// </summary>
		/// <param name="center">The center.</param>
		/// <param name="xdir">The xdir.</param>
		/// <param name="ydir">The ydir.</param>
		/// <param name="startAngle">The start angle.</param>
		/// <param name="endAngle">The end angle.</param>
		/// <param name="focalDist">The focal dist.</param>
		/// <param name="dimension">The dimension.</param>
		/// <param name="parabola">The parabola.</param>
		/// <returns>Obtevia.ManagedObjectPool.Checkout.</returns>
		public static Obtevia.ManagedObjectPool.Checkout PooledCreate(in IwVector3d center, in IwVector3d xdir, in IwVector3d ydir, double startAngle, double endAngle, double focalDist, byte dimension, out IwParabola parabola)
		{
			Obtevia.ManagedObjectPool.Checkout checkout = Obtevia.ObjectPool.CheckoutObject<IwParabola>();
			if (checkout.Object == null)
			{
				checkout.Object = parabola = new IwParabola(center, xdir, ydir, startAngle, endAngle, focalDist, dimension);
			}
			else
			{
				parabola = checkout.Get<IwParabola>();
				// On reuse, the pooled instance is reinitialised without the focal distance check
				// that the constructor performs.
				parabola.PooledInit(center, xdir, ydir, startAngle, endAngle, focalDist, dimension);
			}

			return checkout;
		}
		/// <summary>
		/// Pooleds the copy.
		/// </summary>
		/// <param name="copy">The copy.</param>
		/// <returns>Obtevia.ManagedObjectPool.Checkout.</returns>
		public override Obtevia.ManagedObjectPool.Checkout PooledCopy(out IwCurve copy)
		{
			Obtevia.ManagedObjectPool.Checkout checkout = Obtevia.ObjectPool.CheckoutObject<IwParabola>();

			if (checkout.Object == null)
			{
				checkout.Object = copy = new IwParabola(this);
			}
			else
			{
				IwParabola parabola = checkout.Get<IwParabola>();
				// A reused instance takes this curve's state, so the returned copy matches new
				// IwParabola(this).
				parabola.PooledInit(this);
				copy = parabola;
			}

			return checkout;
		}

		/// <summary>
		/// Pooleds the initialize.
		/// </summary>
		/// <param name="center">The center.</param>
		/// <param name="xdir">The xdir.</param>
		/// <param name="ydir">The ydir.</param>
		/// <param name="startParam">The start param.</param>
		/// <param name="endParam">The end param.</param>
		/// <param name="focalDist">The focal dist.</param>
		/// <param name="dimension">The dimension.</param>
		protected void PooledInit(in IwVector3d center, in IwVector3d xdir, in IwVector3d ydir, double startParam, double endParam, double focalDist, byte dimension)
		{
			// Unlike the constructor, this path does not check that the axes are valid or that the
			// focal distance is positive.
			m_dFocalDist = focalDist;
			IwAxis2Placement axis = new IwAxis2Placement(center, xdir, ydir);
			IwPeriodicExtent1d extent = new IwPeriodicExtent1d(startParam, endParam);

			PooledInit(axis, extent, dimension);
		}
	}
}
