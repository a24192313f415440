/*
 * Represents a composite curve in one form for three IFC schema versions. The public constructors
 * read a version-specific entity, put null or LOGICAL.NULL in place of absent attributes, and pass
 * it to the protected constructor. Spawn writes a new entity into the schema database that matches
 * db.Version, then wraps its new IfcId.
 */
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
    public class CompositeCurve : BoundedCurve
    {
        /// <summary>
        /// Null when the source entity had no segments value; callers must check before iterating.
        /// </summary>
        public readonly ReadOnlyCollection<IfcId> Segments;
        /// <summary>
        /// Holds LOGICAL.NULL when the source attribute was unset.
        /// </summary>
        public readonly LOGICAL SelfIntersect;
        
        public override RepresentationItemId RepresentationItemId
        {
            get
            {
                return RepresentationItemId.CompositeCurve;
            }
        }
        
        /// <summary>
        /// The same mapping is repeated for each schema version; only the IfcVersion tag and the
        /// source entity type differ.
        /// </summary>
        public CompositeCurve(Ifc2x3.IfcCompositeCurve item)
          : this(
            Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
            item.IfcId,
            item.Segments.HasValue ? item.Segments.Value : null,
            item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL
          )
        {
        }

        public CompositeCurve(Ifc4.IfcCompositeCurve item)
          : this(
            Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
            item.IfcId,
            item.Segments.HasValue ? item.Segments.Value : null,
            item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL
          )
        {
        }
        
        public CompositeCurve(Ifc4x3Add2.IfcCompositeCurve item)
          : this(
            Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
            item.IfcId,
            item.Segments.HasValue ? item.Segments.Value : null,
            item.SelfIntersect.HasValue ? item.SelfIntersect.Value : LOGICAL.NULL
          )
        {
        }
        
        /// <summary>
        /// Only the constructors call this; it stores the arguments as given, without copying or
        /// validating them.
        /// </summary>
        protected CompositeCurve(
            Obtevia.MicroIfc.IfcVersion version,
            IfcId ifcId,
            ReadOnlyCollection<IfcId> segments,
            LOGICAL selfIntersect
            )
          : base(version, ifcId)
        {
            this.Segments = segments;
            this.SelfIntersect = selfIntersect;
        }
        
        /// <summary>
        /// Requires db.Version to be one of the three handled versions; the returned wrapper reuses
        /// the caller's segments and selfIntersect arguments rather than reading them back from the
        /// database.
        /// </summary>
        public static CompositeCurve Spawn(
            Database db,
            ReadOnlyCollection<IfcId> segments,
            LOGICAL selfIntersect
          )
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // A null segments collection becomes a Null entry. A selfIntersect whose byte
                    // value is zero also becomes a Null entry; any other value is stored as a
                    // Value entry.
                    var item2x3 = Ifc2x3.IfcCompositeCurve.Spawn(
                      db.Database2x3,
                      (segments == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                      new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments)),
                      ((byte)selfIntersect == 0 ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) :
                      new Entry<LOGICAL>(DataEntry.Value, selfIntersect))
                    );
                    // The wrapper takes the IfcId assigned by the database, so it refers to the
                    // entity just written.
                    return new CompositeCurve(
                        Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item2x3.IfcId, segments, selfIntersect);
                
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var item4 = Ifc4.IfcCompositeCurve.Spawn(
                      db.Database4,
                      (segments == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                      new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments)),
                      ((byte)selfIntersect == 0 ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) :
                      new Entry<LOGICAL>(DataEntry.Value, selfIntersect))
                    );
                    return new CompositeCurve(
                        Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item4.IfcId, segments, selfIntersect);
                        
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var item4x3Add2 = Ifc4x3Add2.IfcCompositeCurve.Spawn(
                      db.Database4x3Add2,
                      (segments == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) :
                      new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, segments)),
                      ((byte)selfIntersect == 0 ? new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL) :
                      new Entry<LOGICAL>(DataEntry.Value, selfIntersect))
                    );
                    return new CompositeCurve(
                        Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item4x3Add2.IfcId, segments, selfIntersect);
                
                // Any other version is rejected, and the exception message names that version.
                default:
                    throw new System.NotImplementedException($"{db.Version}");
            }
        }
    }
}
