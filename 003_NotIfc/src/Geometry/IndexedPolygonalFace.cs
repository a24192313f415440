/*
 * Wraps one polygonal face, given as integer coordinate indices, in a version-neutral object. It
 * can be read from Ifc4Add2Tc1 or Ifc4x3Add2 entities, or created through Spawn in the schema that
 * db selects. The protected constructor lets IndexedPolygonalFaceWithVoids reuse the CoordIndex
 * storage.
 */
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
	/// <see cref="NotIfc.Ifc4.IfcIndexedPolygonalFace"/>
	/// <see cref="NotIfc.Ifc4x3Add2.IfcIndexedPolygonalFace"/>
	public class IndexedPolygonalFace : NotIfc.Geometry.TessellatedItem
	{
		/// <summary>
		/// Stored as given; null when the source attribute was absent.
		/// </summary>
		public readonly ReadOnlyCollection<int> CoordIndex;
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.IndexedPolygonalFace;
		/// <summary>
		/// default for a ReadOnlyCollection is null, so a missing CoordIndex gives a null list, not
		/// an empty one.
		/// </summary>
		public IndexedPolygonalFace(NotIfc.Ifc4.IfcIndexedPolygonalFace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.CoordIndex.HasValue ? item.CoordIndex.Value : default) {}
		public IndexedPolygonalFace(NotIfc.Ifc4x3Add2.IfcIndexedPolygonalFace item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.CoordIndex.HasValue ? item.CoordIndex.Value : default) {}

		/// <summary>
		/// Protected so the voids subtype can pass its own version and id while keeping CoordIndex
		/// here.
		/// </summary>
		protected IndexedPolygonalFace(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<int> coordIndex) : base(version, ifcId)
		{
			CoordIndex = coordIndex;
		}

		/// <summary>
		/// A null coordIndex is written as a Null entry, and the returned object holds the same
		/// collection instance the caller passed.
		/// </summary>
		public static IndexedPolygonalFace Spawn(Database db, ReadOnlyCollection<int> coordIndex)
		{
			NotIfc.Ifc4.IfcIndexedPolygonalFace ifc4;
			NotIfc.Ifc4x3Add2.IfcIndexedPolygonalFace ifc4x3Add2;
			switch(db.Version)
			{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcIndexedPolygonalFace does not exist.");
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: ifc4 = NotIfc.Ifc4.IfcIndexedPolygonalFace.Spawn(db.Database4, coordIndex == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, coordIndex)); return new IndexedPolygonalFace(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, coordIndex);
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: ifc4x3Add2 = NotIfc.Ifc4x3Add2.IfcIndexedPolygonalFace.Spawn(db.Database4x3Add2, coordIndex == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, coordIndex)); return new IndexedPolygonalFace(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, coordIndex);
			default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
