/*
 * Defines the polygon-bounded half space as a half-space solid plus a position reference and a
 * polygonal boundary reference; the base class holds the base surface and agreement flag. The
 * public constructor computes the content hash over all four entries and registers the object
 * immediately. The private constructor only stores values, serving probes that have no database
 * and creation paths that register afterwards. Spawn finds or adds an object in a database, and
 * the parse method builds one from four attribute strings. ToString and ReferencedIfcIds expose
 * the attributes in that same order.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed partial class IfcPolygonalBoundedHalfSpace : IfcHalfSpaceSolid
    {
        /// <summary>
        /// Only Position and PolygonalBoundary are stored here; BaseSurface and AgreementFlag are
        /// passed to IfcHalfSpaceSolid and kept there.
        /// </summary>
        public readonly Entry<IfcId> Position;
        public readonly Entry<IfcId> PolygonalBoundary;

        public override IfcClassId ClassId() => IfcClassId.IfcPolygonalBoundedHalfSpace;

        /// <summary>
        /// Computes the hash over all four entries, including the two inherited ones, and then
        /// registers the object in database.
        /// </summary>
        public IfcPolygonalBoundedHalfSpace(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> baseSurface_1,
            Entry<bool> agreementFlag_2,
            Entry<IfcId> position_3,
            Entry<IfcId> polygonalBoundary_4
        )
            : this(
                  database,
                  id,
                  baseSurface_1,
                  agreementFlag_2,
                  position_3,
                  polygonalBoundary_4,
                  ComputeContentHash(baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4)
              )
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores values without registering. The caller supplies the hash, so a probe and the
        /// object built after it share one computation.
        /// </summary>
        private IfcPolygonalBoundedHalfSpace(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> baseSurface_1,
            Entry<bool> agreementFlag_2,
            Entry<IfcId> position_3,
            Entry<IfcId> polygonalBoundary_4,
            uint contentHash
        )
            : base(database, id, baseSurface_1, agreementFlag_2, contentHash)
        {
            Position = position_3;
            PolygonalBoundary = polygonalBoundary_4;
        }

        /// <summary>
        /// Any result from ExistingIfcId is treated as a match, and the object with the lowest id
        /// is returned without a DeepEquals check. Only a null result leads to a new object at
        /// MaxIfcId()+1. That object is added explicitly because the private constructor does not
        /// register.
        /// </summary>
        public static IfcPolygonalBoundedHalfSpace Spawn(
            IfcDatabase db,
            Entry<IfcId> baseSurface_1,
            Entry<bool> agreementFlag_2,
            Entry<IfcId> position_3,
            Entry<IfcId> polygonalBoundary_4
        )
        {
            uint contentHash = ComputeContentHash(baseSurface_1, agreementFlag_2, position_3, polygonalBoundary_4);
            IEnumerable<IfcId> result = db.ExistingIfcId(
                new IfcPolygonalBoundedHalfSpace(
                    database: null,
                    id: IfcId.Null,
                    baseSurface_1: baseSurface_1,
                    agreementFlag_2: agreementFlag_2,
                    position_3: position_3,
                    polygonalBoundary_4: polygonalBoundary_4,
                    contentHash: contentHash
                )
            );
            if (result != null)
            {
                return (IfcPolygonalBoundedHalfSpace)
                    db.GetObject(new IfcId(result.Select((IfcId x) => x.Id).Min()));
            }

            IfcPolygonalBoundedHalfSpace ifcPolygonalBoundedHalfSpace = new(
                database: db,
                id: new IfcId(db.MaxIfcId() + 1),
                baseSurface_1: baseSurface_1,
                agreementFlag_2: agreementFlag_2,
                position_3: position_3,
                polygonalBoundary_4: polygonalBoundary_4,
                contentHash: contentHash
            );
            ifcPolygonalBoundedHalfSpace.AddToDatabase();
            return ifcPolygonalBoundedHalfSpace;
        }

        /// <summary>
        /// Reads positions 0 to 3 as base surface, flag, position and boundary, and reads any
        /// position beyond data.Count as "$". A failed parse logs an error, substitutes a Null
        /// entry (false for the flag) and clears the success flag. The object is still created and
        /// registered through the public constructor. For example, with a list of three strings,
        /// the boundary is parsed from "$".
        /// </summary>
        public static System.ValueTuple<bool, IfcBase> TryPolygonalBoundedHalfSpaceFromIfcString(
            IfcDatabase database,
            IfcId id,
            QGuid c,
            List<string> data
        )
        {
            string arg = "$";
            bool item = true;
            arg = ((0 < data.Count) ? data[0] : "$");
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> entry))
            {
                item = false;

                Messages.Handle(
                    Messages.Type.Error,
                    $"IfcPolygonalBoundedHalfSpace {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg}"
                );
                entry = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            arg = ((1 < data.Count) ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(arg, out Entry<bool> entry2))
            {
                item = false;

                Messages.Handle(
                    Messages.Type.Error,
                    $"IfcPolygonalBoundedHalfSpace {id.ToIfcString()} : Cannot parse Entry<bool> from {arg}"
                );
                entry2 = new Entry<bool>(DataEntry.Null, value: false);
            }
            arg = ((2 < data.Count) ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> entry3))
            {
                item = false;

                Messages.Handle(
                    Messages.Type.Error,
                    $"IfcPolygonalBoundedHalfSpace {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg}"
                );
                entry3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            arg = ((3 < data.Count) ? data[3] : "$");
            if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> entry4))
            {
                item = false;

                Messages.Handle(
                    Messages.Type.Error,
                    $"IfcPolygonalBoundedHalfSpace {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg}"
                );
                entry4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return new System.ValueTuple<bool, IfcBase>(
                item,
                new IfcPolygonalBoundedHalfSpace(
                    database: database,
                    id: id,
                    baseSurface_1: entry,
                    agreementFlag_2: entry2,
                    position_3: entry3,
                    polygonalBoundary_4: entry4
                )
            );
        }

        /// <summary>
        /// Writes the id and the IFCPOLYGONALBOUNDEDHALFSPACE record, with attributes in the order
        /// the parse method reads them.
        /// </summary>
        public override string ToString()
        {
            return string.Concat(
                this.IfcId.ToIfcString()
                    + "= IFCPOLYGONALBOUNDEDHALFSPACE("
                    + BaseSurface.ToIfcString()
                    + ","
                    + AgreementFlag.ToIfcString()
                    + ","
                    + Position.ToIfcString()
                    + ","
                    + PolygonalBoundary.ToIfcString()
                    + ");"
            );
        }

        /// <summary>
        /// Yields the base class's references first, then Position and PolygonalBoundary, each only
        /// when its entry holds a non-null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId item in base.ReferencedIfcIds())
            {
                yield return item;
            }

            if (Position.Data == DataEntry.Value)
            {
                IfcId value = Position.Value;
                if (!value.IsNull)
                {
                    yield return Position.Value;
                }
            }

            if (PolygonalBoundary.Data == DataEntry.Value)
            {
                IfcId value = PolygonalBoundary.Value;
                if (!value.IsNull)
                {
                    yield return PolygonalBoundary.Value;
                }
            }
        }
    }
}
