/*
 * Gives a faceted solid with inner voids one form across three schema versions. The reading
 * constructors take a schema entity, turn a missing outer shell into IfcId.Null and missing voids
 * into a null list, and pass version, id and outer shell to FacetedBrep while keeping the voids
 * here. Spawn writes a new entity into the database that matches db.Version and wraps the
 * identifier it returns. The class is sealed and its full constructor is private, so instances
 * come only from these paths.
 */
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;
using NotIfc.Ifc2x3;
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Geometry
{
    public sealed class FacetedBrepWithVoids : FacetedBrep
    {
        /// <summary>
        /// Identifiers of the void shells as given; null when the source entity had no value or
        /// when Spawn was called with null.
        /// </summary>
        public readonly ReadOnlyCollection<IfcId> Voids;

        public override RepresentationItemId RepresentationItemId
        {
            get
            {
                return RepresentationItemId.FacetedBrepWithVoids;
            }
        }


        /// <summary>
        /// The three constructors match line for line except for the schema type they read and the
        /// version they record.
        /// </summary>
        public FacetedBrepWithVoids(NotIfc.Ifc2x3.IfcFacetedBrepWithVoids item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, (item.Outer.HasValue) ? item.Outer.Value : IfcId.Null, (item.Voids.HasValue) ? item.Voids.Value : null) { }

        public FacetedBrepWithVoids(NotIfc.Ifc4.IfcFacetedBrepWithVoids item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, (item.Outer.HasValue) ? item.Outer.Value : IfcId.Null, (item.Voids.HasValue) ? item.Voids.Value : null) { }

        public FacetedBrepWithVoids(NotIfc.Ifc4x3Add2.IfcFacetedBrepWithVoids item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, (item.Outer.HasValue) ? item.Outer.Value : IfcId.Null, (item.Voids.HasValue) ? item.Voids.Value : null) { }

        /// <summary>
        /// The outer shell goes to FacetedBrep; only the voids are stored at this level.
        /// </summary>
        private FacetedBrepWithVoids(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId outer, ReadOnlyCollection<IfcId> voids) : base(version, ifcId, outer)
        {
            Voids = voids;
        }

        /// <summary>
        /// Example: for an Ifc2x3Tc1 database with a set outer id and voids holding two ids, both
        /// go in as Value entries, and the result holds the new IfcId plus the same two-id list.
        /// Either argument may be null, in which case a Null entry is written.
        /// </summary>
        public static FacetedBrepWithVoids Spawn(Database db, IfcId outer, ReadOnlyCollection<IfcId> voids)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        // IfcId.Null for outer and null for voids each become an explicit Null
                        // entry.
                        NotIfc.Ifc2x3.IfcFacetedBrepWithVoids facetedBrepWithVoids2x3 = NotIfc.Ifc2x3.IfcFacetedBrepWithVoids.Spawn(db.Database2x3,
                            (outer.IsNull) ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outer),
                            (voids == null) ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, voids));

                        // Only the IfcId comes from the created entity; outer and voids are the
                        // caller's own arguments.
                        return new FacetedBrepWithVoids(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, facetedBrepWithVoids2x3.IfcId, outer, voids);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        NotIfc.Ifc4.IfcFacetedBrepWithVoids facetedBrepWithVoids4 = NotIfc.Ifc4.IfcFacetedBrepWithVoids.Spawn(db.Database4,
                            (outer.IsNull) ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outer),
                            (voids == null) ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, voids));

                        return new FacetedBrepWithVoids(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, facetedBrepWithVoids4.IfcId, outer, voids);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        NotIfc.Ifc4x3Add2.IfcFacetedBrepWithVoids facetedBrepWithVoids4x3Add2 = NotIfc.Ifc4x3Add2.IfcFacetedBrepWithVoids.Spawn(db.Database4x3Add2,
                            (outer.IsNull) ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, outer),
                            (voids == null) ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, voids));

                        return new FacetedBrepWithVoids(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, facetedBrepWithVoids4x3Add2.IfcId, outer, voids);
                    }
                default:
                    // Versions other than these three raise NotImplementedException, with the
                    // version name as the message.
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }
    }
}
