/*
 * Wraps an indexed poly curve in a version-neutral object. It holds a Points reference, an
 * optional list of segment references and an optional self-intersection flag. The constructors
 * read either schema's entity into nullable fields. Spawn writes one into the schema of db and
 * returns its wrapper.
 */
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
	/// <see cref="NotIfc.Ifc4.IfcIndexedPolyCurve"/>
	/// <see cref="NotIfc.Ifc4x3Add2.IfcIndexedPolyCurve"/>
	public sealed class IndexedPolyCurve : BoundedCurve
	{
		/// <summary>
		/// IfcId.Null when the attribute was absent on read.
		/// </summary>
		public readonly IfcId Points;
		/// <summary>
		/// Null when the source had no Segments, which is not the same as an empty list.
		/// </summary>
		public readonly ReadOnlyCollection<IfcId> Segments;
		/// <summary>
		/// Null when absent; unlike CurveBoundedSurface.ImplicitOuter, Spawn also accepts null
		/// here, so both read and created instances can hold it.
		/// </summary>
		public readonly Nullable<bool> SelfIntersect;
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.IndexedPolyCurve;

		public IndexedPolyCurve(Ifc4.IfcIndexedPolyCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Points.HasValue ? item.Points.Value : IfcId.Null, item.Segments.HasValue ? item.Segments.Value : null, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : null) { }
		public IndexedPolyCurve(Ifc4x3Add2.IfcIndexedPolyCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Points.HasValue ? item.Points.Value : IfcId.Null, item.Segments.HasValue ? item.Segments.Value : null, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : null) { }
		private IndexedPolyCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId points, ReadOnlyCollection<IfcId> segments, Nullable<bool> selfIntersect) : base(version, ifcId)
		{
			Points = points;
			Segments = segments;
			SelfIntersect = selfIntersect;
		}

		/// <summary>
		/// Every argument has a null form: an IfcId.Null points, a null segments list and a
		/// selfIntersect with no value each become Null entries.
		/// </summary>
		public static IndexedPolyCurve Spawn(Database db, IfcId points, ReadOnlyCollection<IfcId> segments, Nullable<bool> selfIntersect)
		{
			NotIfc.Ifc4.IfcIndexedPolyCurve ifc4;
			NotIfc.Ifc4x3Add2.IfcIndexedPolyCurve ifc4x3Add2;
			switch(db.Version)
			{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcIndexedPolyCurve does not exist.");
			// A selfIntersect with no value is written as DataEntry.Null with false beside it, and
			// the returned wrapper still keeps null, not false.
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: ifc4 = NotIfc.Ifc4.IfcIndexedPolyCurve.Spawn(db.Database4, points.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, points), segments == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments), selfIntersect.HasValue ? new Entry<bool>(DataEntry.Value, selfIntersect.Value) : new Entry<bool>(DataEntry.Null, false)); return new IndexedPolyCurve(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, points, segments, selfIntersect);
			// Same mapping as the Ifc4 branch, written into db.Database4x3Add2.
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: ifc4x3Add2 = NotIfc.Ifc4x3Add2.IfcIndexedPolyCurve.Spawn(db.Database4x3Add2, points.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, points), segments == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments), selfIntersect.HasValue ? new Entry<bool>(DataEntry.Value, selfIntersect.Value) : new Entry<bool>(DataEntry.Null, false)); return new IndexedPolyCurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, points, segments, selfIntersect);
			default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
