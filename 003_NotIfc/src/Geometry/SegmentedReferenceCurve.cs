using System;
using System.Collections.ObjectModel;
using NotIfc.IfcCommon;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
	/// <summary>
	/// <para>
	/// A [composite curve]CompositeCurve] consisting of [composite curve segments]CompositeCurveSegment, which sense
	/// is dependant on the track sense ([TRACK=SAME_SENSE] or [=OPPOSITE_SENSE]) of the curve segments.
	/// Each of the composite curve segments is either an [IfcAlignmentSegment], [IfcGradientCurve], or any other
	/// curve with the additional composite curve segment properties. The geometric representation of an
	/// [IfcSegmentedReferenceCurve] must be given by an [IfcCompositeCurve], and fulfil the following segment
	/// specific criteria:
	/// </para>
	/// <para>
	/// - first segment starts at the origin of the coordinate system given in the representation context HISTORY New
	/// entity in IFC Release 4.
	/// </para>
	/// <para>
	/// (version 4x3_add2 or higher)
	/// </para>
	/// </summary>
	public sealed class SegmentedReferenceCurve : CompositeCurve
	{
		/// <summary>
		/// <para>
		/// Defines the underlying geometry of the reference curve. It can consist of the following entities:
		/// [IfcAlignmentCurve]AlignmentCurve],[IfcGradientCurve]GradientCurve], [IfcCartesianPoint]CartesianPoint],
		/// [IfcLine]Line], [IfcPolyline]Polyline], [IfcCircle]Circle], [IfcClothoid]Clothoid],
		/// [IfcPolynomialCurve]PolynomialCurve], [IfcBSplineCurve]BSplineCurve] or [IfcBSplineCurveWithKnots]BSplineCurveWithKnots]. It depends
		/// on the geometric representation item being used which parameterization applies:
		/// - [IfcSegmentedReferenceCurve] with [IfcCompositeCurveSegment] delivering [IfcAlignmentCurve] as
		/// BaseCurve
		/// From the base curve the parameterization by length (true length) along the whole curve is adopted, including the
		/// parameterization from the horizontal alignment, vertical alignment and relative or sloped cant alignment.
		/// - [IfcSegmentedReferenceCurve] with [IfcCompositeCurveSegment] delivering in turn an [IfcGradientCurve]
		/// before the length parameterization is applies. The BaseCurve can only deliver the horizontal alignment. 
		/// From the base curve the parameterization by measured length from the horizontal alignment is adopted and used during
		/// creation of the [IfcGradientCurve].
		/// </para>
		/// <para>
		/// If BaseCurve= IfcAlignmentCurve then the parameterization by station is still valid. The composite curve will be created
		/// as IfcGradientCurve starting with the transition segment. As the [IfcAlignmentCurve] is in this case also derived from an
		/// [IfcCompositeCurve], the transition segments of the alignment and the composite curve coincide.
		/// </para>
		/// </summary>
		public readonly IfcId BaseCurve; // IfcCurve

		/// <summary>
		/// <para>
		/// For horizontal alignments EndPoint is optional. If not given, the parameterization by the station of the compositeCurveSegments is used.
		/// </para>
		/// <para>
		/// If EndPoint is given, then the parameterization proceeds until reaching the length indicated by EndPoint.
		/// </para>
		/// <para>
		/// If the parameterization by the end point of the last segment than the end point of the base curve, or if no end point is defined for a gradient curve 
		/// the base curve is extended linearly using the last gradient (cf. IfcGradientCurve).
		/// </para>
		/// <para>
		/// If EndPoint is less than the last of the end points of all the segments of the base curve, the base curve is trimmed. The returned composite curve 
		/// contains zero length segments for segments exceeding the end point.
		/// </para>
		/// </summary>
		public readonly IfcId EndPoint; // IfcCurveMeasureSelect

		public override RepresentationItemId RepresentationItemId { get { return RepresentationItemId.SegmentedReferenceCurve; } }

		/// <summary>
		/// Reading constructor for the newest schema. Absent Segments becomes null, absent
		/// SelfIntersect becomes LOGICAL.NULL, and absent BaseCurve or EndPoint becomes IfcId.Null.
		/// Spawn treats exactly these values as "omit".
		/// </summary>
		public SegmentedReferenceCurve(Ifc4x3Add2.IfcSegmentedReferenceCurve item)
			: this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, (item.Segments.HasValue ? item.Segments.Value : null), (item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL), (item.BaseCurve.HasValue ? item.BaseCurve.Value : IfcId.Null), (item.EndPoint.HasValue ? item.EndPoint.Value : IfcId.Null))
		{
		}

		/// <summary>
		/// Segments and SelfIntersect belong to CompositeCurve and go to the base. Only BaseCurve
		/// and EndPoint are stored here.
		/// </summary>
		SegmentedReferenceCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId> segments, LOGICAL selfIntersect, IfcId baseCurve, IfcId endPoint)
			: base(version, ifcId, segments, selfIntersect)
		{
			this.BaseCurve = baseCurve;
			this.EndPoint = endPoint;
		}

		/// <summary>
		/// Creates the curve in an Ifc4x3Add2 model; every other version throws. LOGICAL.NULL
		/// stands for "attribute not given", so it is written as an absent entry, never as a
		/// logical value. A null collection or IfcId.Null likewise leaves its attribute unset.
		/// </summary>
		public static SegmentedReferenceCurve Spawn(Database db, ReadOnlyCollection<IfcId> segments, LOGICAL selfIntersect, IfcId baseCurve, IfcId endPoint)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw (new Exception("Ifc2x3Tc1.IfcSegmentedReferenceCurve does not exist.")); // IFC2X3
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: throw (new Exception("Ifc4Add2Tc1.IfcSegmentedReferenceCurve does not exist.")); // IFC4
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: // IFC4X3_ADD2
				{
					// Entries are positional. Inherited Segments and SelfIntersect come first,
					// then BaseCurve and EndPoint, matching the reading constructor. BaseCurve and
					// EndPoint are both IfcId, so swapping them would still compile.
					Ifc4x3Add2.IfcSegmentedReferenceCurve item = Ifc4x3Add2.IfcSegmentedReferenceCurve.Spawn(db.Database4x3Add2,
						((segments != null) ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null)),
						((selfIntersect != LOGICAL.NULL) ? new Entry<LOGICAL>(DataEntry.Value, selfIntersect) : new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL)),
						((!baseCurve.IsNull) ? new Entry<IfcId>(DataEntry.Value, baseCurve) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)),
						((!endPoint.IsNull) ? new Entry<IfcId>(DataEntry.Value, endPoint) : new Entry<IfcId>(DataEntry.Null, IfcId.Null))
					);
					// The wrapper keeps the caller's sentinels, so reading back gives the same
					// null/IfcId.Null markers.
					return (new SegmentedReferenceCurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, segments, selfIntersect, baseCurve, endPoint));
				}
				default: throw (new NotImplementedException(db.Version.ToString()));
			}
		}
	}
}
