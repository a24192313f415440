/*
 * Describes a point placed on a basis curve by a distance along it, with optional lateral,
 * vertical and longitudinal offsets, read from or written to an Ifc4x3Add2 model. Offsets are
 * nullable doubles, so an absent offset stays distinct from a zero offset, and the basis curve
 * becomes IfcId.Null when absent. Spawn stores the record first and returns a wrapper that reuses
 * the caller's arguments with the stored identifier.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;
using System.Linq;
using System.Text;


namespace NotIfc.Geometry
{
	/// <summary>
	/// Definition from IAI: A point by distance expression is a point defined on a curve by a distance along the curve and optional lateral, vertical and longitudinal offsets. It is used especially to place points on an alignment.
	/// </summary>
	public sealed class PointByDistanceExpression : Point
	{
		public readonly CurveMeasureSelect DistanceAlong;
		/// <summary>
		/// Null when the record leaves the offset unset; 0 means an explicit zero offset.
		/// </summary>
		public readonly double? OffsetLateral;
		public readonly double? OffsetVertical;
		public readonly double? OffsetLongitudinal;
		public readonly IfcId BasisCurve;

		public override RepresentationItemId RepresentationItemId => RepresentationItemId.PointByDistanceExpression;

		/// <summary>
		/// DistanceAlong is always converted through CurveMeasureSelect.From with the item's
		/// Database, while each missing offset becomes null.
		/// </summary>
		public PointByDistanceExpression(Ifc4x3Add2.IfcPointByDistanceExpression item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, CurveMeasureSelect.From(item.Database, item.DistanceAlong), item.OffsetLateral.HasValue ? item.OffsetLateral.Value : null, item.OffsetVertical.HasValue ? item.OffsetVertical.Value : null, item.OffsetLongitudinal.HasValue ? item.OffsetLongitudinal.Value : null, item.BasisCurve.HasValue ? item.BasisCurve.Value : IfcId.Null) { }
		private PointByDistanceExpression(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, CurveMeasureSelect distanceAlong, double? offsetLateral, double? offsetVertical, double? offsetLongitudinal, IfcId basisCurve) : base(version, ifcId)
		{
			DistanceAlong = distanceAlong;
			OffsetLateral = offsetLateral;
			OffsetVertical = offsetVertical;
			OffsetLongitudinal = offsetLongitudinal;
			BasisCurve = basisCurve;
		}

		public static PointByDistanceExpression Spawn(Database db, CurveMeasureSelect distanceAlong, double? offsetLateral, double? offsetVertical, 
			double? offsetLongitudinal, IfcId basisCurve)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { throw new System.Exception("Ifc2x3Tc1.IfcPointByDistanceExpression does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { throw new System.Exception("Ifc4Add2Tc1.IfcPointByDistanceExpression does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					{
						// Each null offset is written as a Null entry, so the record tells an
						// unset offset apart from 0. For example, offsetLateral 1.5 with
						// offsetVertical null stores 1.5 laterally and leaves the vertical offset
						// unset.
						var ifc23 = IfcPointByDistanceExpression.Spawn(db.Database4x3Add2, distanceAlong.Convert(db.Database4x3Add2),
							offsetLateral.HasValue ? new Entry<double>(DataEntry.Value, offsetLateral.Value) : new Entry<double>(DataEntry.Null, 0d),
							offsetVertical.HasValue ? new Entry<double>(DataEntry.Value, offsetVertical.Value) : new Entry<double>(DataEntry.Null, 0d),
							offsetLongitudinal.HasValue ? new Entry<double>(DataEntry.Value, offsetLongitudinal.Value) : new Entry<double>(DataEntry.Null, 0d),
							basisCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, basisCurve));
						return new PointByDistanceExpression(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc23.IfcId, distanceAlong, offsetLateral, offsetVertical, offsetLongitudinal, basisCurve);
					}
				default: { throw new System.NotImplementedException(db.Version.ToString()); }
			}
		}
	}
}
