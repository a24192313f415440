/*
 * Holds a gradient curve read from an Ifc4x3Add2 model and creates new ones through Spawn. It adds
 * a base curve and an end point reference to the segments and self-intersect flag kept by the
 * composite curve base. Spawn only succeeds on Ifc4x3Add2 databases and returns a wrapper carrying
 * the identifier of the stored record.
 */
using NotIfc.Ifc4x3Add2;
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Geometry
{
	/// <summary>
	/// Definition from IAI: A gradient curve is a composite curve whose segments are defined along a base curve.
	/// </summary>
	public sealed class GradientCurve : CompositeCurve
	{
		public readonly IfcId BaseCurve;
		public readonly IfcId EndPoint;

		public override RepresentationItemId RepresentationItemId => RepresentationItemId.GradientCurve;

		/// <summary>
		/// The segment list is wrapped in a new ReadOnlyCollection when present and becomes null
		/// when absent; a missing SelfIntersect becomes LOGICAL.NULL.
		/// </summary>
		public GradientCurve(IfcGradientCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Segments.HasValue ? new ReadOnlyCollection<IfcId>(item.Segments.Value) : null,
			item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL,
			item.BaseCurve.HasValue ? item.BaseCurve.Value : IfcId.Null,
			item.EndPoint.HasValue ? item.EndPoint.Value : IfcId.Null)
		{
		}

		private GradientCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId> segments, LOGICAL selfIntersect, IfcId baseCurve, IfcId endPoint) : base(version, ifcId, segments, selfIntersect)
		{
			BaseCurve = baseCurve;
			EndPoint = endPoint;
		}

		public static GradientCurve Spawn(Database db, ReadOnlyCollection<IfcId> segments, LOGICAL selfIntersect, IfcId baseCurve, IfcId endPoint)
		{
			switch (db.Version)
			{
				case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { throw new System.Exception("Ifc2x3Tc1.IfcGradientCurve does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { throw new System.Exception("Ifc4Add2Tc1.IfcGradientCurve does not exist."); }
				case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
					{
						// A null segment list, LOGICAL.NULL and IfcId.Null each map to a Null
						// entry, so LOGICAL.NULL cannot be stored as an explicit value. The
						// returned wrapper keeps the caller's own arguments rather than values
						// read back from the store.
						var ifc23 = IfcGradientCurve.Spawn(db.Database4x3Add2, segments == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments),
							selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect),
							baseCurve.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, baseCurve),
							endPoint.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, endPoint));
						return new GradientCurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc23.IfcId, segments, selfIntersect, baseCurve, endPoint);
					}
				default: { throw new System.NotImplementedException(db.Version.ToString()); }
			}
		}
	}
}
