/*
 * Represents a vertex that has no attributes of its own, so in comparisons it is told apart only
 * by its class and any add-ons. Every vertex gets the same constant content hash, so Spawn's
 * lookup treats any existing plain vertex as a match and returns the one with the lowest id.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc
{
    namespace Ifc2x3
    {
        public class IfcVertex : IfcTopologicalRepresentationItem
        {
            public override IfcClassId ClassId()
            {
                return IfcClassId.IfcVertex;
            }

            public IfcVertex(IfcDatabase database, IfcId id) : this(database, id, ComputeContentHash())
            {
                AddToDatabase();
            }

            /// <summary>
            /// Protected and non-registering. The public constructor and Spawn's explicit
            /// AddToDatabase are the paths that register a vertex.
            /// </summary>
            protected IfcVertex(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash)
            {
            }

            public static IfcVertex Spawn(IfcDatabase db)
            {
                uint contentHash =
                    ComputeContentHash();
                // Return object if already exists
                IEnumerable<IfcId> existingIfc =
                    db.ExistingIfcId(
                        new IfcVertex(
                            null,
                            NotIfc.IfcId.Null,
                            contentHash));
                if (!(existingIfc is null))
                {
                    // With several matching vertices, the lowest id is returned.
                    return (IfcVertex)db.GetObject(new IfcId(existingIfc.Select(x => x.Id).Min()));
                }
                var ret = new IfcVertex(
                    db,
                    new IfcId(db.MaxIfcId() + 1),
                    contentHash);
                ret.AddToDatabase();
                return ret;
            }

            public static (bool, IfcBase) TryVertexFromIfcString(
                IfcDatabase database,
                IfcId id,
                QGuid globalId_1,
                List<string> data)
            {
                // There are no attributes to parse, so data is not read and the result always
                // reports success. The public constructor registers the new vertex.
                return (true, new IfcVertex(database, id));
            }

            public override string ToString()
            {
                // The attribute list is always empty.
                return this.IfcId.ToIfcString() + "= IFCVERTEX();";
            }

            public override IEnumerable<IfcId> ReferencedIfcIds()
            {
                return Enumerable.Empty<IfcId>();
            }

            public override void AddCopyTo(
                Dictionary<IfcId, IfcId> map,
                IfcDatabase other
                // end of fields
                )
            {
                // Setting up the to be copied parameters
                IfcId id_new = this.IfcId.IfcIdCopy(map);

                // The only thing to remap is the vertex's own id. The public constructor registers
                // the copy in other.
                new IfcVertex (
                    other,
                    id_new);
            }

            public override bool SameData(IIfcBase item)
            {
                return SameContent(item);
            }

            public override bool SameContent(IIfcBase item)
            {
                if (!(item is null) && item is IfcVertex item_2)
                {
                    // The class is not sealed, so this check rejects any subclass whose ClassId is
                    // not IfcVertex.
                    return IfcClassId.IfcVertex == item_2.ClassId();
                }
                return false;
            }

            static uint ComputeContentHash(
                // end of fields
                )
            {
                // A constant hash, so all vertices collide and telling them apart is left to
                // SameContent.
                return uint.MaxValue;
            }
            
            public override IEnumerable<IfcId> AddOnTo()
            {
                return Enumerable.Empty<IfcId>();
            }

            public override uint DeepHash(
                Dictionary<IfcId, List<IfcId>> addOns,
                bool callAsAddOn)
            {
                // Set up CRC
                Crc32 crc = new Crc32();

                // AddOn
                List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> value) ? value : null;
                // With no attributes, the deep hash comes only from this vertex's add-ons, which
                // are looked up by its own id.
                crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
                // Return CRC
                return crc.Inverse;
            }

            public override bool DeepEquals(
                    Dictionary<IfcId, List<IfcId>> thisAddOns,
                    IIfcBase item,
                    Dictionary<IfcId, List<IfcId>> itemAddOns,
                    bool callAsAddOn)
            {
                // Handle null
                if (item is null)
                {
                    return false;
                }
                if (!(item is IfcVertex item_2))
                {
                    return false;
                }
                // Rejects subclasses that report a different ClassId, as SameContent does.
                if (!(IfcClassId.IfcVertex == item_2.ClassId()))
                {
                    return false;
                }
                // AddOns
                List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisValue) ? thisValue : null;
                List<IfcId> itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(item_2.IfcId, out List<IfcId> itemValue) ? itemValue : null;
                // Two vertices are deep-equal exactly when their add-on lists compare equal.
                return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, item_2.Database, itemAddOnIds, itemAddOns, true);
            }
        }
    }
}
