/*
 * Holds one library-reference record of an IFC 2x3 model, whose Location, ItemReference and Name
 * entries are kept by the IfcExternalReference base and passed to it by the constructors. Objects
 * are registered by the public constructor, or reused or created by Spawn, and they are parsed
 * from three STEP attribute strings and written back by ToString in the same order. The type
 * contributes no add-on ids of its own. ReferenceIntoLibrary walks the link in the other
 * direction, finding the library-information records whose LibraryReference set lists this
 * object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcLibraryReference : IfcExternalReference, IIfcLibrarySelect, IEquatable<IIfcBase>
    {
        #region Object Creation

        public override IfcClassId ClassId() => IfcClassId.IfcLibraryReference;

        /// <summary>
        /// Hashes the three entries, hands them and the hash to the base, then registers the
        /// object, so parsed and copied objects land in their database.
        /// </summary>
        public IfcLibraryReference(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> itemReference_2, Entry<IfcId> name_3)
            : this(database, id, location_1, itemReference_2, name_3, ComputeContentHash(location_1, itemReference_2, name_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores nothing itself and does not register, which Spawn relies on for its probe with a
        /// null database and IfcId.Null.
        /// </summary>
        private IfcLibraryReference(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> itemReference_2, Entry<IfcId> name_3, uint contentHash)
            : base(database, id, location_1, itemReference_2, name_3, contentHash)
        {
        }

        /// <summary>
        /// Reuses the matching object with the smallest Id if one exists; otherwise it registers a
        /// new one at the current maximum id plus one, e.g. 18 when the highest id is 17.
        /// </summary>
        public static IfcLibraryReference Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> itemReference_2, Entry<IfcId> name_3)
        {
            var contentHash = ComputeContentHash(location_1, itemReference_2, name_3);
            var existing = db.ExistingIfcId(new IfcLibraryReference(null, IfcId.Null, location_1, itemReference_2, name_3, contentHash));
            if (existing != null)
            {
                return (IfcLibraryReference)db.GetObject(new IfcId(existing.Min(x => x.Id)));
            }
            var newItem = new IfcLibraryReference(db, new IfcId(db.MaxIfcId() + 1), location_1, itemReference_2, name_3, contentHash);
            newItem.AddToDatabase();
            return newItem;
        }

        /// <summary>
        /// Each of the three attributes defaults to "$" when data is too short and falls back to a
        /// null entry with an error message when it fails to parse; the object is built and
        /// registered either way, and Success reports whether every attribute parsed.
        /// </summary>
        public static (bool Success, IfcBase Result) TryLibraryReferenceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool result = true;
            string attribute_0 = data.Count > 0 ? data[0] : "$";
            if (!(ImportIO.TryFromIfcString(attribute_0, out Entry<IfcId> attributeAsIfcIdEntry_0)))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcLibraryReference {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_0}");
                attributeAsIfcIdEntry_0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string attribute_1 = data.Count > 1 ? data[1] : "$";
            if (!(ImportIO.TryFromIfcString(attribute_1, out Entry<IfcId> attributeAsIfcIdEntry_1)))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcLibraryReference {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_1}");
                attributeAsIfcIdEntry_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string attribute_2 = data.Count > 2 ? data[2] : "$";
            if (!(ImportIO.TryFromIfcString(attribute_2, out Entry<IfcId> attributeAsIfcIdEntry_2)))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcLibraryReference {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_2}");
                attributeAsIfcIdEntry_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (result, new IfcLibraryReference(database, id, attributeAsIfcIdEntry_0, attributeAsIfcIdEntry_1, attributeAsIfcIdEntry_2));
        }
        #endregion Object Creation


        public override string ToString()
        {
            // All three attributes are written with SelectToIfcString against the database, in the
            // order the parser reads them.
            string result = $"{ImportIO.ToIfcString(IfcId)}= IFCLIBRARYREFERENCE(";
            result += $"{ImportIO.SelectToIfcString(Location, Database)},";
            result += $"{ImportIO.SelectToIfcString(ItemReference, Database)},";
            result += $"{ImportIO.SelectToIfcString(Name, Database)}";
            result += ");";
            return result;
        }

        /// <summary>
        /// Returns exactly what the base class reports; this class adds no references of its own.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Maps this id and the three referenced entries through map and rebuilds the object in
        /// other with the public constructor, which registers it there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy_this_IfcId = SharedExtensions.IfcIdCopy(IfcId, map);
            var newInstance_Location = ImportExtensions.IfcIdCopy(Location, map);
            var newInstance_ItemReference = ImportExtensions.IfcIdCopy(ItemReference, map);
            var newInstance_Name = ImportExtensions.IfcIdCopy(Name, map);
            IfcLibraryReference copy = new IfcLibraryReference(other,
                    copy_this_IfcId,
                    newInstance_Location,
                    newInstance_ItemReference,
                    newInstance_Name);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// True only for another IfcLibraryReference whose three entries are equal by ==; null or
        /// any other type gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is null)
                && typeof(IfcLibraryReference).IsAssignableFrom(item.GetType())
                && item is IfcLibraryReference ifcLibraryReference
                && Location == ifcLibraryReference.Location
                && ItemReference == ifcLibraryReference.ItemReference
                && Name == ifcLibraryReference.Name
            )
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Runs a CRC32 over Location, ItemReference and Name in that order and returns its
        /// Inverse; changing the order would change every object's hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> itemReference_2, Entry<IfcId> name_3)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, location_1);
            ImportIO.Add(crc, itemReference_2);
            ImportIO.Add(crc, name_3);
            return crc.Inverse;
        }
        /// <summary>
        /// A library reference contributes no add-on ids, so DeepHash and DeepEquals have no set to
        /// skip when callAsAddOn is set.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Deep-hashes the three references in order, then the add-on id list stored for this
        /// IfcId, passing null when addOns is null or has no entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var mine = new Crc32();
            ImportDeepComparison.AddDeepHash(mine, Database, Location, addOns);
            ImportDeepComparison.AddDeepHash(mine, Database, ItemReference, addOns);
            ImportDeepComparison.AddDeepHash(mine, Database, Name, addOns);
            mine.Add(
                SharedDeepComparison.DeepHashExpressSet(Database, (addOns is null || !(addOns.TryGetValue(IfcId, out var tryGetValue_0))) ? null : tryGetValue_0, addOns, true)
                );
            return mine.Inverse;
        }
        /// <summary>
        /// Compares the three references through each side's database and stops at the first
        /// difference, then compares the two sides' add-on lists as sets; null or another type
        /// gives false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (typeof(IfcLibraryReference).IsAssignableFrom(item.GetType())
                && item is IfcLibraryReference itemIfcLibraryReference)
            {
                if (!ImportDeepComparison.DeepEquals(Database, Location, thisAddOns, itemIfcLibraryReference.Database, itemIfcLibraryReference.Location, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, ItemReference, thisAddOns, itemIfcLibraryReference.Database, itemIfcLibraryReference.ItemReference, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemIfcLibraryReference.Database, itemIfcLibraryReference.Name, itemAddOns))
                {
                    return false;
                }
                return SharedDeepComparison.DeepEqualsExpressSet(Database,
                            (thisAddOns is null || !(thisAddOns.TryGetValue(IfcId, out var thisTryGetValue_0))) ? null : thisTryGetValue_0,
                            thisAddOns,
                            itemIfcLibraryReference.Database,
                            (itemAddOns is null || !(itemAddOns.TryGetValue(itemIfcLibraryReference.IfcId, out var itemTryGetValue_0))) ? null : itemTryGetValue_0,
                            itemAddOns,
                            true);
            }
            return false;
        }

        /// <summary>
        /// Scans every IfcLibraryInformation in this object's database and keeps those whose
        /// LibraryReference is set, non-null and contains this IfcId; the query is lazy, so it
        /// reflects the database when iterated rather than when the property is read, and each
        /// enumeration repeats the scan.
        /// </summary>
        public IEnumerable<IfcLibraryInformation> ReferenceIntoLibrary =>
            Database.GetAllEntitiesOfType(IfcClassId.IfcLibraryInformation)
            .Select(x => (IfcLibraryInformation)x)
            .Where(x => x.LibraryReference.Data == DataEntry.Value
                        && !(x.LibraryReference.Value is null)
                        && x.LibraryReference.Value.Contains(IfcId)
            );
    }
}
