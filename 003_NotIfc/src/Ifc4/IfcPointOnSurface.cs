/*
 * Defines the point-on-surface entity as one surface reference plus two parameter entries, all
 * read-only after construction. The public constructor computes the content hash and registers the
 * object in its database at once. The private constructor only stores values, so it serves
 * unregistered probes and creation paths that register afterwards. Spawn reuses an existing match
 * or adds a new object, and TryPointOnSurfaceFromIfcString builds one from parsed attribute text.
 * ToString writes the attributes back in the same order, and ReferencedIfcIds reports the one
 * surface reference.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed partial class IfcPointOnSurface : IfcPoint
    {
        /// <summary>
        /// Each attribute is an Entry whose Data tag tells whether a value is present;
        /// ReferencedIfcIds checks that tag for DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcId> BasisSurface;
        public readonly Entry<double> PointParameterU;
        public readonly Entry<double> PointParameterV;

        public override IfcClassId ClassId() => IfcClassId.IfcPointOnSurface;

        /// <summary>
        /// Hashes the three entries and then registers itself through AddToDatabase, so
        /// constructing one with a database is enough to add it there.
        /// </summary>
        public IfcPointOnSurface(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> basisSurface_1,
            Entry<double> pointParameterU_2,
            Entry<double> pointParameterV_3
        )
            : this(
                  database,
                  id,
                  basisSurface_1,
                  pointParameterU_2,
                  pointParameterV_3,
                  ComputeContentHash(basisSurface_1, pointParameterU_2, pointParameterV_3)
              )
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register. The content hash is passed in so that callers who already computed it
        /// for a probe reuse the same value.
        /// </summary>
        private IfcPointOnSurface(
            IfcDatabase database,
            IfcId id,
            Entry<IfcId> basisSurface_1,
            Entry<double> pointParameterU_2,
            Entry<double> pointParameterV_3,
            uint contentHash
        )
            : base(database, id, contentHash)
        {
            BasisSurface = basisSurface_1;
            PointParameterU = pointParameterU_2;
            PointParameterV = pointParameterV_3;
        }

        /// <summary>
        /// Returns the existing object with the smallest id among those ExistingIfcId reports for
        /// the probe. There is no DeepEquals check, so a hash match is taken as equal here. A null
        /// result means no match, and a new object is then added at MaxIfcId()+1.
        /// </summary>
        public static IfcPointOnSurface Spawn(
            IfcDatabase db,
            Entry<IfcId> basisSurface_1,
            Entry<double> pointParameterU_2,
            Entry<double> pointParameterV_3
        )
        {
            uint contentHash = ComputeContentHash(
                basisSurface_1,
                pointParameterU_2,
                pointParameterV_3
            );
            IEnumerable<IfcId> result = db.ExistingIfcId(
                new IfcPointOnSurface(
                    database: null,
                    id: IfcId.Null,
                    basisSurface_1: basisSurface_1,
                    pointParameterU_2: pointParameterU_2,
                    pointParameterV_3: pointParameterV_3,
                    contentHash: contentHash
                )
            );
            if (result != null)
            {
                return (IfcPointOnSurface)
                    db.GetObject(new IfcId(result.Select((IfcId x) => x.Id).Min()));
            }

            IfcPointOnSurface ifcPointOnSurface = new(
                database: db,
                id: new IfcId(db.MaxIfcId() + 1),
                basisSurface_1: basisSurface_1,
                pointParameterU_2: pointParameterU_2,
                pointParameterV_3: pointParameterV_3,
                contentHash: contentHash
            );
            ifcPointOnSurface.AddToDatabase();
            return ifcPointOnSurface;
        }

        /// <summary>
        /// Parses up to three attribute strings in the order surface, U, V, and reads any missing
        /// position as "$". A failing attribute is logged, replaced with a Null entry and clears
        /// the success flag. The object is still built with the public constructor, so it is
        /// registered in database either way. For example, with only two strings, success requires
        /// "$" to parse as an Entry&lt;double&gt;.
        /// </summary>
        public static System.ValueTuple<bool, IfcBase> TryPointOnSurfaceFromIfcString(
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
                    $"IfcPointOnSurface {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg}"
                );
                entry = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            arg = ((1 < data.Count) ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> entry2))
            {
                item = false;

                Messages.Handle(
                    Messages.Type.Error,
                    $"IfcPointOnSurface {id.ToIfcString()} : Cannot parse Entry<double> from {arg}"
                );
                entry2 = new Entry<double>(DataEntry.Null, 0.0);
            }
            arg = ((2 < data.Count) ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(arg, out Entry<double> entry3))
            {
                item = false;

                Messages.Handle(
                    Messages.Type.Error,
                    $"IfcPointOnSurface {id.ToIfcString()} : Cannot parse Entry<double> from {arg}"
                );
                entry3 = new Entry<double>(DataEntry.Null, 0.0);
            }
            return new System.ValueTuple<bool, IfcBase>(
                item,
                new IfcPointOnSurface(
                    database: database,
                    id: id,
                    basisSurface_1: entry,
                    pointParameterU_2: entry2,
                    pointParameterV_3: entry3
                )
            );
        }

        /// <summary>
        /// Writes the id followed by the IFCPOINTONSURFACE record, with the three attributes in the
        /// order TryPointOnSurfaceFromIfcString reads them.
        /// </summary>
        public override string ToString()
        {
            return string.Concat(
                this.IfcId.ToIfcString()
                    + "= IFCPOINTONSURFACE("
                    + BasisSurface.ToIfcString()
                    + ","
                    + PointParameterU.ToIfcString()
                    + ","
                    + PointParameterV.ToIfcString()
                    + ");"
            );
        }

        /// <summary>
        /// Yields the surface id only when the entry holds a value and that id is not null, so the
        /// sequence has zero or one element.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (BasisSurface.Data == DataEntry.Value)
            {
                IfcId value = BasisSurface.Value;
                if (!value.IsNull)
                {
                    yield return BasisSurface.Value;
                }
            }
        }
    }
}
