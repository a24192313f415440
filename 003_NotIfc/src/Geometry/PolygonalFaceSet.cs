/*
 * Wraps a polygonal face set from IFC4 or IFC4x3. It holds the coordinate list id, an optional
 * closed flag, the face ids and an optional point index list. The reading constructors map each
 * absent attribute to IfcId.Null or null. Spawn turns those same markers into Null entries while
 * creating the entity in the database that matches db.Version. Coordinates is handled by the
 * TessellatedFaceSet base; the other three attributes live here.
 */
using System;
using Obtevia.MicroIfc;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
    public sealed class PolygonalFaceSet : TessellatedFaceSet
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.PolygonalFaceSet;
        /// <summary>
        /// Null when the entity leaves Closed unset, which is distinct from false.
        /// </summary>
        public readonly bool? Closed;
        /// <summary>
        /// Null when absent; the wrapper keeps the collection reference it was given.
        /// </summary>
        public readonly ReadOnlyCollection<IfcId> Faces;
        /// <summary>
        /// Null when absent; Spawn writes null as a Null entry.
        /// </summary>
        public readonly ReadOnlyCollection<int> PnIndex;

        public PolygonalFaceSet(Ifc4.IfcPolygonalFaceSet item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Coordinates.HasValue ? item.Coordinates.Value : IfcId.Null, item.Closed.HasValue ? item.Closed.Value : null, item.Faces.HasValue ? item.Faces.Value : null, item.PnIndex.HasValue ? item.PnIndex.Value : null) { }
        public PolygonalFaceSet(Ifc4x3Add2.IfcPolygonalFaceSet item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Coordinates.HasValue ? item.Coordinates.Value : IfcId.Null, item.Closed.HasValue ? item.Closed.Value : null, item.Faces.HasValue ? item.Faces.Value : null, item.PnIndex.HasValue ? item.PnIndex.Value : null) { }
        /// <summary>
        /// Coordinates goes to the TessellatedFaceSet base; closed, faces and pnIndex are stored on
        /// this type.
        /// </summary>
        private PolygonalFaceSet(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId coordinates, bool? closed, ReadOnlyCollection<IfcId> faces, ReadOnlyCollection<int> pnIndex) : base(version, ifcId, coordinates)
        {
            Closed = closed;
            Faces = faces;
            PnIndex = pnIndex;
        }

        /// <summary>
        /// All four attributes are optional: IfcId.Null for coordinates and null for the others are
        /// written as Null entries. Example: closed = true gives a Value entry holding true, while
        /// closed = null gives a Null-flagged entry.
        /// </summary>
        public static PolygonalFaceSet Spawn(Database db, IfcId coordinates, bool? closed, ReadOnlyCollection<IfcId> faces, ReadOnlyCollection<int> pnIndex)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcPolygonalFaceSet does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    // The IFC4 and IFC4x3 cases differ only in the database and entity type they
                    // use. A change to any argument here must be mirrored in the other case.
                    Ifc4.IfcPolygonalFaceSet ic = Ifc4.IfcPolygonalFaceSet.Spawn(db.Database4, coordinates.IsNull ? new Entry<IfcId>(DataEntry.Null) : new Entry<IfcId>(DataEntry.Value, coordinates), closed.HasValue ? new Entry<bool>(DataEntry.Value, closed.Value) : new Entry<bool>(DataEntry.Null, false), faces == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, faces), pnIndex == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, pnIndex));
                    return new PolygonalFaceSet(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ic.IfcId, coordinates, closed, faces, pnIndex);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    Ifc4x3Add2.IfcPolygonalFaceSet i = Ifc4x3Add2.IfcPolygonalFaceSet.Spawn(db.Database4x3Add2, coordinates.IsNull ? new Entry<IfcId>(DataEntry.Null) : new Entry<IfcId>(DataEntry.Value, coordinates), closed.HasValue ? new Entry<bool>(DataEntry.Value, closed.Value) : new Entry<bool>(DataEntry.Null, false), faces == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, faces), pnIndex == null ? new Entry<ReadOnlyCollection<int>>(DataEntry.Null) : new Entry<ReadOnlyCollection<int>>(DataEntry.Value, pnIndex));
                    return new PolygonalFaceSet(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i.IfcId, coordinates, closed, faces, pnIndex);
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
