/*
 * Wraps a composite curve on surface read from an Ifc4Add2Tc1 or an Ifc4x3Add2 model in one
 * version-neutral object, and creates new ones. Reading goes through the public constructors,
 * which unpack the schema entity's optional attributes. Writing goes through Spawn, which picks
 * the schema by db.Version, writes the entity there and then wraps it. The segment and
 * self-intersect values are stored by the CompositeCurve base.
 */
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
	/// <see cref="NotIfc.Ifc4.IfcCompositeCurveOnSurface"/>
	/// <see cref="NotIfc.Ifc4x3Add2.IfcCompositeCurveOnSurface"/>
	public class CompositeCurveOnSurface : CompositeCurve
	{
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.CompositeCurveOnSurface;
		/// <summary>
		/// An absent Segments attribute becomes default, which is null for this reference type. An
		/// absent SelfIntersect becomes LOGICAL.NULL, the same value Spawn treats as unset.
		/// </summary>
		public CompositeCurveOnSurface(NotIfc.Ifc4.IfcCompositeCurveOnSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Segments.HasValue ? item.Segments.Value : default, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL) {}
		public CompositeCurveOnSurface(NotIfc.Ifc4x3Add2.IfcCompositeCurveOnSurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Segments.HasValue ? item.Segments.Value : default, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL) {}

		/// <summary>
		/// Protected so that a subtype can pass its own version and id; every argument is forwarded
		/// to CompositeCurve.
		/// </summary>
		protected CompositeCurveOnSurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId> segments, LOGICAL selfIntersect) : base(version, ifcId, segments, selfIntersect) {}

		public static CompositeCurveOnSurface Spawn(Database db, ReadOnlyCollection<IfcId> segments, LOGICAL selfIntersect)
		{
			NotIfc.Ifc4.IfcCompositeCurveOnSurface ifc4;
			NotIfc.Ifc4x3Add2.IfcCompositeCurveOnSurface ifc4x3Add2;
			switch(db.Version)
			{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcCompositeCurveOnSurface does not exist.");
			// A null segments list or LOGICAL.NULL is written as a Null entry instead of a value.
			// The returned wrapper takes only its IfcId from the new entity; segments and
			// selfIntersect are the caller's own arguments.
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: ifc4 = NotIfc.Ifc4.IfcCompositeCurveOnSurface.Spawn(db.Database4, segments == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments), selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect)); return new CompositeCurveOnSurface(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, segments, selfIntersect);
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: ifc4x3Add2 = NotIfc.Ifc4x3Add2.IfcCompositeCurveOnSurface.Spawn(db.Database4x3Add2, segments == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments), selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect)); return new CompositeCurveOnSurface(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, segments, selfIntersect);
			// Any other version value throws NotImplementedException with the version name as its
			// message.
			default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
