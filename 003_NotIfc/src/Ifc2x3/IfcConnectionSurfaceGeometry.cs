/*
 * Represents an entity with two optional references, one on each side of a connection, and keeps
 * it in an IfcDatabase. Instances are found again by content: a CRC32 over the two references is
 * worked out before construction and passed to the base class. Spawn probes the database with an
 * unregistered instance and reuses the lowest matching id before it allocates a new one. The text
 * importer rebuilds the entity from its attribute strings, and ToString writes it back out in the
 * same attribute order. The deep hash and deep equality follow both references and any add-on
 * entities listed for this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    public sealed class IfcConnectionSurfaceGeometry : IfcConnectionGeometry
    {
        public readonly Entry<IfcId> SurfaceOnRelatingElement;
        public readonly Entry<IfcId> SurfaceOnRelatedElement;
        public override IfcClassId ClassId() => IfcClassId.IfcConnectionSurfaceGeometry;
        /// <summary>
        /// Computes the content hash from the two entries and then registers the new instance
        /// through AddToDatabase, so every object built with this constructor ends up in the given
        /// database.
        /// </summary>
        public IfcConnectionSurfaceGeometry(
                        IfcDatabase database, IfcId id,
            Entry<IfcId> surfaceOnRelatingElement_1,
                        Entry<IfcId> surfaceOnRelatedElement_2
            ) : this(database,id,
            surfaceOnRelatingElement_1,
                        surfaceOnRelatedElement_2,
                        ComputeContentHash(
                        surfaceOnRelatingElement_1,
                        surfaceOnRelatedElement_2
            )
            ) { AddToDatabase(); }

        /// <summary>
        /// Stores the fields and hands the precomputed hash to the base class but does not register
        /// the object. Spawn relies on this to build a lookup probe and to set up its own item
        /// before it adds that item.
        /// </summary>
        private IfcConnectionSurfaceGeometry(
                        IfcDatabase database, IfcId id,
            Entry<IfcId> surfaceOnRelatingElement_1,
                        Entry<IfcId> surfaceOnRelatedElement_2,
            uint contentHash) : base(database, id, contentHash)
        {
            SurfaceOnRelatingElement = surfaceOnRelatingElement_1;
            SurfaceOnRelatedElement = surfaceOnRelatedElement_2;
        }
        public static IfcConnectionSurfaceGeometry Spawn(IfcDatabase db,
            Entry<IfcId> surfaceOnRelatingElement_1,
                        Entry<IfcId> surfaceOnRelatedElement_2
            )
        {
            // The hash must come from the same two entries, in the same order, that the probe and
            // the new item carry, or the content lookup could miss an equal entity.
            var hash = ComputeContentHash(
                surfaceOnRelatingElement_1,
                                surfaceOnRelatedElement_2);
            // The probe has no database and IfcId.Null and is never added; it only carries the
            // content and hash for ExistingIfcId to match against.
            var existingIds = db.ExistingIfcId(
                                    new IfcConnectionSurfaceGeometry(null, IfcId.Null,
                    surfaceOnRelatingElement_1,
                                    surfaceOnRelatedElement_2,
                                    hash)
                                );
            if (existingIds != null)
            {
                // When several stored entities match, the one with the smallest id is returned.
                // For example, matches #12 and #40 give #12, so repeated Spawn calls with the same
                // entries hand back the same object.
                return (IfcConnectionSurfaceGeometry)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            }
            // A new entity takes the id one above the current maximum, so with a highest id of 57
            // it becomes 58. It is added only after construction finishes.
            var item = new IfcConnectionSurfaceGeometry(db,
                new IfcId(db.MaxIfcId() + 1),
                surfaceOnRelatingElement_1,
                                surfaceOnRelatedElement_2,
                                hash
                                );
            item.AddToDatabase();
            return item;
        }

        public static (bool success, IfcBase entity) TryConnectionSurfaceGeometryFromIfcString(
            IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            string str;
            // A missing trailing attribute is read as "$". A list with only one string therefore
            // parses the second reference from "$".
            str = (0 < data.Count) ? data[0] : "$";
            Entry<IfcId> surfaceOnRelatingElement_1;
            if (!ImportIO.TrySelectFromIfcString(str, database, out surfaceOnRelatingElement_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConnectionSurfaceGeometry {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {str}");
                // After a parse error the attribute falls back to a Null entry and parsing goes
                // on, so both attributes are checked and each failure is reported.
                surfaceOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> surfaceOnRelatedElement_2;
            if (!ImportIO.TrySelectFromIfcString(str, database, out surfaceOnRelatedElement_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcConnectionSurfaceGeometry {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {str}");
                surfaceOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The entity is built with the public constructor and so is added to the database even
            // when success is false; the caller gets the flag and the object together.
            return (success, new IfcConnectionSurfaceGeometry(database, id,
                surfaceOnRelatingElement_1,surfaceOnRelatedElement_2
                ));
        }

        public override string ToString()
        {
            // Writes the id, the class keyword and both references, comma-separated, in
            // constructor order, using the select form that the importer parses.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCCONNECTIONSURFACEGEOMETRY(" +
$"{ImportIO.SelectToIfcString(SurfaceOnRelatingElement, Database)}," +
$"{ImportIO.SelectToIfcString(SurfaceOnRelatedElement, Database)});";
        }

        /// <summary>
        /// Yields a reference only when its entry holds a value and that id is not null, relating
        /// side first. Null or unset entries add nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (SurfaceOnRelatingElement.Data == DataEntry.Value)
            {
                var entId = SurfaceOnRelatingElement.Value;
                if (!entId.IsNull)
                {
                    yield return SurfaceOnRelatingElement.Value;
                }
            }
            if (SurfaceOnRelatedElement.Data == DataEntry.Value)
            {
                var entId = SurfaceOnRelatedElement.Value;
                if (!entId.IsNull)
                {
                    yield return SurfaceOnRelatedElement.Value;
                }
            }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id, this entity's own included, is translated through the map that links source
            // ids to ids in the other database.
            var copyId = IfcId.IfcIdCopy(map);
            var surfaceOnRelatingElementCopyId = SurfaceOnRelatingElement.IfcIdCopy(map);
            var surfaceOnRelatedElementCopyId = SurfaceOnRelatedElement.IfcIdCopy(map);
            // The result is discarded because the public constructor already registers the copy in
            // the other database.
            var _ = new IfcConnectionSurfaceGeometry(other, copyId,
                surfaceOnRelatingElementCopyId,surfaceOnRelatedElementCopyId);
        }

        /// <summary>
        /// No attribute here is treated differently, so data equality is the same as content
        /// equality: same type and both entries equal by ==.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcConnectionSurfaceGeometry check)
            {
                return (SurfaceOnRelatingElement == check.SurfaceOnRelatingElement)
                     && (SurfaceOnRelatedElement == check.SurfaceOnRelatedElement);
            }
            else return false;
        }
        private static uint ComputeContentHash(Entry<IfcId> surfaceOnRelatingElement_1,
                        Entry<IfcId> surfaceOnRelatedElement_2)
        {
            var crc = new Crc32();
            crc.Add(surfaceOnRelatingElement_1);
            crc.Add(surfaceOnRelatedElement_2);
            return crc.Inverse;
        }
        /// <summary>
        /// Returns nothing, so this entity is never attached to another as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Folds in the deep hash of each referenced entity and then the hash of the add-ons filed
        /// under this id. The callAsAddOn flag does not change anything for this type.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,
                            bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, SurfaceOnRelatingElement, addOns);
            crc.AddDeepHash(Database, SurfaceOnRelatedElement, addOns);
            List<IfcId> childAddOns = null;
            if (addOns != null)
            {
                addOns.TryGetValue(this.IfcId, out childAddOns);
            }
            crc.Add(Database.DeepHashExpressSet(childAddOns,addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
                    bool callAsAddOn)
        {
            // Fails fast on null or another type, then compares each reference across the two
            // databases, then the add-on sets looked up under each side's own id.
            if (item == null) return false;
            if (item is not IfcConnectionSurfaceGeometry check) return false;
            if (!this.Database.DeepEquals(SurfaceOnRelatingElement, thisAddOns, check.Database, check.SurfaceOnRelatingElement, itemAddOns)) return false;
            if (!this.Database.DeepEquals(SurfaceOnRelatedElement, thisAddOns, check.Database, check.SurfaceOnRelatedElement, itemAddOns)) return false;
            List<IfcId> thisChildAddOns = null;
            List<IfcId> itemChildAddOns = null;
            if (thisAddOns != null)
            {
                thisAddOns.TryGetValue(this.IfcId, out thisChildAddOns);
            }
            if (itemAddOns != null)
            {
                itemAddOns.TryGetValue(check.IfcId, out itemChildAddOns);
            }
            return Database.DeepEqualsExpressSet(thisChildAddOns, thisAddOns, check.Database, itemChildAddOns, itemAddOns, true);
        }
    }

}
