/*
 * Wraps an annotation fill area entity from any of three schema databases in one version-neutral
 * object holding the ids of its outer boundary and inner boundaries. The three public constructors
 * read an existing schema item, turning each absent optional attribute into IfcId.Null or a null
 * collection, and all of them lead into one private constructor. Spawn goes the other way: it
 * picks the schema by db.Version, writes a new entity whose absent values are marked as null
 * entries, and wraps the new entity's id together with the caller's arguments.
 */
using Obtevia.MicroIfc;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
    public sealed class AnnotationFillArea : GeometricRepresentationItem
    {
        public readonly IfcId OuterBoundary;
        /// <summary>
        /// Null when the source item has no inner boundaries; an empty collection that is present
        /// is kept as given rather than turned into null.
        /// </summary>
        public readonly ReadOnlyCollection<IfcId> InnerBoundaries;

        override public RepresentationItemId RepresentationItemId => RepresentationItemId.AnnotationFillArea;


        public AnnotationFillArea(Ifc2x3.IfcAnnotationFillArea item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.OuterBoundary.HasValue ? item.OuterBoundary.Value : IfcId.Null, item.InnerBoundaries.HasValue ? item.InnerBoundaries.Value : null)
        { }
        public AnnotationFillArea(Ifc4.IfcAnnotationFillArea item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.OuterBoundary.HasValue ? item.OuterBoundary.Value : IfcId.Null, item.InnerBoundaries.HasValue ? item.InnerBoundaries.Value : null)
        { }
        public AnnotationFillArea(Ifc4x3Add2.IfcAnnotationFillArea item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.OuterBoundary.HasValue ? item.OuterBoundary.Value : IfcId.Null, item.InnerBoundaries.HasValue ? item.InnerBoundaries.Value : null)
        { }
        private AnnotationFillArea(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId outerBoundary, ReadOnlyCollection<IfcId> innerBoundaries) : base(version, ifcId)
        {
            OuterBoundary = outerBoundary;
            InnerBoundaries = innerBoundaries;
        }

        /// <summary>
        /// The null markers in the arguments decide what is written: IfcId.Null for outerBoundary
        /// and a null innerBoundaries each become a DataEntry.Null entry, and anything else becomes
        /// a DataEntry.Value entry. The returned wrapper holds the same collection reference the
        /// caller passed, not one read back from the database.
        /// </summary>
        public static AnnotationFillArea Spawn(Database db, IfcId outerBoundary, ReadOnlyCollection<IfcId> innerBoundaries)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = Ifc2x3.IfcAnnotationFillArea.Spawn(
                            db.Database2x3,
                            outerBoundary.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outerBoundary),
                            innerBoundaries == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, innerBoundaries));
                        return new AnnotationFillArea(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, outerBoundary, innerBoundaries);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = Ifc4.IfcAnnotationFillArea.Spawn(
                            db.Database4,
                            outerBoundary.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outerBoundary),
                            innerBoundaries == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, innerBoundaries));
                        return new AnnotationFillArea(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, outerBoundary, innerBoundaries);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = Ifc4x3Add2.IfcAnnotationFillArea.Spawn(
                            db.Database4x3Add2,
                            outerBoundary.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outerBoundary),
                            innerBoundaries == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, innerBoundaries));
                        return new AnnotationFillArea(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, outerBoundary, innerBoundaries);
                    }
                // Any version outside the three handled ones throws here, and nothing is written
                // to the database in that case.
                default: throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
