/*
 * Wraps an outer boundary curve entity from either the IFC4 or the IFC4x3 schema in one
 * version-neutral type. The public constructors read an existing entity and turn each absent
 * attribute into null or LOGICAL.NULL. Spawn writes a new entity into the database that matches
 * db.Version and wraps the id that comes back. Both paths end in the private constructor, which
 * hands everything to BoundaryCurve.
 */
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
    public sealed class OuterBoundaryCurve : BoundaryCurve
    {
        public override RepresentationItemId RepresentationItemId => RepresentationItemId.OuterBoundaryCurve;

        /// <summary>
        /// An absent Segments list becomes null and an absent SelfIntersect becomes LOGICAL.NULL.
        /// Spawn uses the same markers to write Null entries, so values read here can be passed
        /// back to Spawn unchanged.
        /// </summary>
        public OuterBoundaryCurve(Ifc4.IfcOuterBoundaryCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Segments.HasValue ? item.Segments.Value : null, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL) { }
        public OuterBoundaryCurve(Ifc4x3Add2.IfcOuterBoundaryCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Segments.HasValue ? item.Segments.Value : null, item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL) { }

        /// <summary>
        /// Pairs the version with the id of an entity from that same schema. Both public
        /// constructors and Spawn keep this pairing.
        /// </summary>
        private OuterBoundaryCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId> segments, LOGICAL selfIntersect) : base(version, ifcId, segments, selfIntersect) { }

        /// <summary>
        /// db.Version must name a schema that defines this entity. Ifc2x3Tc1 throws Exception and
        /// any unlisted version throws NotImplementedException, in both cases before anything is
        /// written.
        /// </summary>
        public static OuterBoundaryCurve Spawn(Database db, ReadOnlyCollection<IfcId> segments, LOGICAL selfIntersect)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: throw new Exception("Ifc2x3Tc1.IfcOuterBoundaryCurve does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    // A null segments list or LOGICAL.NULL is written as a Null-flagged entry
                    // rather than as a value. Reading the entity back through the constructor
                    // therefore yields the same null markers.
                    Ifc4.IfcOuterBoundaryCurve ic = Ifc4.IfcOuterBoundaryCurve.Spawn(db.Database4, segments == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments), selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect));
                    return new OuterBoundaryCurve(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ic.IfcId, segments, selfIntersect);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    Ifc4x3Add2.IfcOuterBoundaryCurve i = Ifc4x3Add2.IfcOuterBoundaryCurve.Spawn(db.Database4x3Add2, segments == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments), selfIntersect == LOGICAL.NULL ? new Entry<LOGICAL>(DataEntry.Null) : new Entry<LOGICAL>(DataEntry.Value, selfIntersect));
                    return new OuterBoundaryCurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i.IfcId, segments, selfIntersect);
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
