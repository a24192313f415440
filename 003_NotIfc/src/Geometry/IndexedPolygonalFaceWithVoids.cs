/*
 * Extends IndexedPolygonalFace with InnerCoordIndices, a nested list of index lists, while
 * CoordIndex stays in the base class. It reads from either schema and creates entities through
 * Spawn in the schema of db. The absence of each of the two lists is handled on its own.
 */
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
	/// <see cref="NotIfc.Ifc4.IfcIndexedPolygonalFaceWithVoids"/>
	/// <see cref="NotIfc.Ifc4x3Add2.IfcIndexedPolygonalFaceWithVoids"/>
	public sealed class IndexedPolygonalFaceWithVoids : IndexedPolygonalFace
	{
		/// <summary>
		/// Null when absent on read; an empty outer list is kept as given.
		/// </summary>
		public readonly ReadOnlyCollection<ReadOnlyCollection<int>> InnerCoordIndices;
		public override RepresentationItemId RepresentationItemId => RepresentationItemId.IndexedPolygonalFaceWithVoids;
		/// <summary>
		/// Both lists fall back to null independently, so a face can have CoordIndex without
		/// InnerCoordIndices or the reverse.
		/// </summary>
		public IndexedPolygonalFaceWithVoids(NotIfc.Ifc4.IfcIndexedPolygonalFaceWithVoids item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.CoordIndex.HasValue ? item.CoordIndex.Value : default, item.InnerCoordIndices.HasValue ? item.InnerCoordIndices.Value : default) {}
		public IndexedPolygonalFaceWithVoids(NotIfc.Ifc4x3Add2.IfcIndexedPolygonalFaceWithVoids item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.CoordIndex.HasValue ? item.CoordIndex.Value : default, item.InnerCoordIndices.HasValue ? item.InnerCoordIndices.Value : default) {}

		/// <summary>
		/// The outer index list goes to the base constructor; only the nested list is stored here.
		/// </summary>
		private IndexedPolygonalFaceWithVoids(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<int> coordIndex, ReadOnlyCollection<ReadOnlyCollection<int>> innerCoordIndices) : base(version, ifcId, coordIndex)
		{
			InnerCoordIndices = innerCoordIndices;
		}

		/// <summary>
		/// Only the whole nested list is checked for null; inner lists inside it are passed on as
		/// they are.
		/// </summary>
		public static IndexedPolygonalFaceWithVoids Spawn(Database db, ReadOnlyCollection<int> coordIndex, ReadOnlyCollection<ReadOnlyCollection<int>> innerCoordIndices)
		{
			NotIfc.Ifc4.IfcIndexedPolygonalFaceWithVoids ifc4;
			NotIfc.Ifc4x3Add2.IfcIndexedPolygonalFaceWithVoids ifc4x3Add2;
			switch(db.Version)
			{
			case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcIndexedPolygonalFaceWithVoids does not exist.");
			// The two Entry values are built separately, so a null coordIndex with
			// innerCoordIndices set yields one Null entry and one Value entry.
			case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: ifc4 = NotIfc.Ifc4.IfcIndexedPolygonalFaceWithVoids.Spawn(db.Database4, coordIndex == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, coordIndex), innerCoordIndices == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Value, innerCoordIndices)); return new IndexedPolygonalFaceWithVoids(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, coordIndex, innerCoordIndices);
			case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: ifc4x3Add2 = NotIfc.Ifc4x3Add2.IfcIndexedPolygonalFaceWithVoids.Spawn(db.Database4x3Add2, coordIndex == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, coordIndex), innerCoordIndices == null ? new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Value, innerCoordIndices)); return new IndexedPolygonalFaceWithVoids(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, coordIndex, innerCoordIndices);
			default: throw new NotImplementedException(db.Version.ToString());
			}
		}
	}
}
