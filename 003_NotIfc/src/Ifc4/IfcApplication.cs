using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
#pragma warning disable 1591
#pragma warning disable 0169
namespace NotIfc.Ifc4
{
    /// <summary>
    /// Holds four Entry&lt;IfcId&gt; attributes and registers itself in an IfcDatabase.
    /// Construction, parsing, copying between databases and equality checks all work from these
    /// same four fields. A CRC32 content hash built from the fields is passed to the base, so a
    /// database can look up entities with equal content before it allocates a new id.
    /// </summary>
    public sealed class IfcApplication : IfcBase
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcApplication; }
        /// <summary>
        /// Each field is an Entry&lt;IfcId&gt; whose Data says whether it carries a Value. The
        /// fields are readonly, so the content hash given to the base at construction keeps
        /// matching them.
        /// </summary>
        public readonly Entry<IfcId> ApplicationDeveloper;
        public readonly Entry<IfcId> Version;
        public readonly Entry<IfcId> ApplicationFullName;
        public readonly Entry<IfcId> ApplicationIdentifier;
        /// <summary>
        /// Computes the content hash itself and then adds the object to the database. Parsing and
        /// AddCopyTo use this path because their id is already decided; no duplicate check is made
        /// here.
        /// </summary>
        public IfcApplication(IfcDatabase database, IfcId id, Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4) : this(database, id, applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4, ComputeContentHash(applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Only stores the fields and hands the hash to the base, without adding the object to any
        /// database. This lets Spawn and SpawnDeepCopyTo build a probe with a null database and
        /// IfcId.Null just to query for matching content.
        /// </summary>
        private IfcApplication(IfcDatabase database, IfcId id, Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4, UInt32 contentHash) : base(database, id, contentHash)
        {
            ApplicationDeveloper = applicationDeveloper_1;
            Version = version_2;
            ApplicationFullName = applicationFullName_3;
            ApplicationIdentifier = applicationIdentifier_4;
        }
        /// <summary>
        /// Returns an existing entity with the same content if the database already holds one;
        /// otherwise it creates one under the next free id.
        /// </summary>
        public static IfcApplication Spawn(IfcDatabase db, Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4)
        {
            var contentHash = ComputeContentHash(applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4);
            // The probe object is never registered. ExistingIfcId returns either null or the ids
            // whose content matches.
            var existing = db.ExistingIfcId(new IfcApplication(null, IfcId.Null, applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4, contentHash));
            if (existing != null)
            {
                // When several ids match, the smallest is chosen, so repeated calls with the same
                // arguments return the same object. For example, matches #7 and #12 return #7.
                return (IfcApplication)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // The new id is one above the current maximum, so a maximum of 40 gives #41.
            // AddToDatabase must follow, because the private constructor does not register the
            // object.
            var item = new IfcApplication(db, new IfcId(db.MaxIfcId() + 1), applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4, contentHash);
            item.AddToDatabase();
            return item;
        }
        /// <summary>
        /// Parses an entity's attribute list into the four fields by position. A field that fails
        /// to parse is logged as an error and replaced with a Null entry, so the object is still
        /// built and registered through the public constructor. The returned flag is true only if
        /// all four fields parsed.
        /// </summary>
        public static (bool success, IfcBase ent) TryApplicationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            var ok = true;
            // A missing position is read as "$". With only two items in data, positions 2 and 3
            // both fall back to "$".
            s = data.Count > 0 ? data[0] : "$";
            Entry<IfcId> applicationDeveloper_1;
            if (!ImportIO.TryFromIfcString(s, out applicationDeveloper_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApplication " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                applicationDeveloper_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> version_2;
            if (!ImportIO.TryFromIfcString(s, out version_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApplication " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                version_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> applicationFullName_3;
            if (!ImportIO.TryFromIfcString(s, out applicationFullName_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApplication " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                applicationFullName_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> applicationIdentifier_4;
            if (!ImportIO.TryFromIfcString(s, out applicationIdentifier_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApplication " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                applicationIdentifier_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (ok, new IfcApplication(database, id, applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4));
        }
        public override string ToString()
        {
            // Writes the entity back in the same attribute order that parsing reads. The first
            // field uses its own ToIfcString, while the other three go through SelectToIfcString
            // with this entity's database.
            return this.IfcId.ToIfcString() + "= IFCAPPLICATION(" + ApplicationDeveloper.ToIfcString() + "," + ImportIO.SelectToIfcString(Version, Database) + "," + ImportIO.SelectToIfcString(ApplicationFullName, Database) + "," + ImportIO.SelectToIfcString(ApplicationIdentifier, Database) + ");";
        }
        /// <summary>
        /// Yields the ids of fields whose Data is Value and whose id is not null, in attribute
        /// order. Unset or null fields contribute nothing, so the sequence can be empty.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (ApplicationDeveloper.Data == DataEntry.Value)
            {
                if (!ApplicationDeveloper.Value.IsNull)
                {
                    yield return ApplicationDeveloper.Value;
                }
            }
            if (Version.Data == DataEntry.Value)
            {
                if (!Version.Value.IsNull)
                {
                    yield return Version.Value;
                }
            }
            if (ApplicationFullName.Data == DataEntry.Value)
            {
                if (!ApplicationFullName.Value.IsNull)
                {
                    yield return ApplicationFullName.Value;
                }
            }
            if (ApplicationIdentifier.Data == DataEntry.Value)
            {
                if (!ApplicationIdentifier.Value.IsNull)
                {
                    yield return ApplicationIdentifier.Value;
                }
            }
        }
        /// <summary>
        /// Copies this entity into another database, using the map to translate both its own id and
        /// each referenced id. The public constructor registers the copy under the translated id
        /// without any duplicate lookup.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var newApplicationDeveloper_1 = ApplicationDeveloper.IfcIdCopy(map);
            var newVersion_2 = Version.IfcIdCopy(map);
            var newApplicationFullName_3 = ApplicationFullName.IfcIdCopy(map);
            var newApplicationIdentifier_4 = ApplicationIdentifier.IfcIdCopy(map);
            new IfcApplication(other, newIfcId, newApplicationDeveloper_1, newVersion_2, newApplicationFullName_3, newApplicationIdentifier_4);

        }
        /// <summary>
        /// Does nothing if this id is already in the map, so each source entity is copied at most
        /// once per map. Referenced fields are spawned first so their target ids are known. A
        /// matching target entity is reused if one exists; otherwise a new one is created and its
        /// add-ons are spawned against it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                var newApplicationDeveloper_1 = ApplicationDeveloper.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var newVersion_2 = Version.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var newApplicationFullName_3 = ApplicationFullName.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                var newApplicationIdentifier_4 = ApplicationIdentifier.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                // The hash is computed over the translated references, because those are the ids
                // that entities stored in the target hold.
                var contentHash = ComputeContentHash(newApplicationDeveloper_1, newVersion_2, newApplicationFullName_3, newApplicationIdentifier_4);
                var existing = target.ExistingIfcId(new IfcApplication(null, IfcId.Null, newApplicationDeveloper_1, newVersion_2, newApplicationFullName_3, newApplicationIdentifier_4, contentHash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, so the lowest deep-equal match
                    // wins.
                    foreach (var existingId in existing.OrderBy(x => x.Id))
                    {
                        var existingItem = (IfcApplication)target.GetObject(existingId);
                        // Matching content hashes alone do not prove equality. DeepEquals compares
                        // this entity, in its own database, against the target candidate,
                        // including add-ons.
                        if (this.DeepEquals(thisAddOns, existingItem, targetAddOns, false)) // Ok, the two IfcApplication are identical
                        {
                            // Recording the mapping before returning lets later lookups of this
                            // source id reuse the found target entity.
                            map.Add(this.IfcId, existingId);
                            return;
                        }
                    }
                }
                var newItem = new IfcApplication(target, new IfcId(target.MaxIfcId() + 1), newApplicationDeveloper_1, newVersion_2, newApplicationFullName_3, newApplicationIdentifier_4, contentHash);
                newItem.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned. The add-ons receive the
                // new item's id as their hook.
                map.Add(this.IfcId, newItem.IfcId);
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns))
                {
                    if (addOns != null)
                    {
                        // Add-on ids that GetObject cannot resolve in the source database are
                        // skipped.
                        foreach (var addOn in addOns.Select(id => this.Database.GetObject(id)).Where(x => x != null))
                        {
                             addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Empty body: spawning this entity as an add-on has no effect. Correspondingly, AddOnTo
        /// returns no ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Delegates directly to SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }
        /// <summary>
        /// Compares the four fields with == on their Entry values, so referenced ids must match
        /// exactly; the content they point to is not followed. A null item or one of a different
        /// type gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcApplication others)
                {
                    return this.ApplicationDeveloper == others.ApplicationDeveloper
                        && this.Version == others.Version
                        && this.ApplicationFullName == others.ApplicationFullName
                        && this.ApplicationIdentifier == others.ApplicationIdentifier;
                }
            }
            return false;
        }
        /// <summary>
        /// Feeds the four fields into a CRC32 in attribute order and returns its Inverse. Swapping
        /// two values between fields therefore generally changes the hash.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, applicationDeveloper_1);
            ImportIO.Add(crc32, version_2);
            ImportIO.Add(crc32, applicationFullName_3);
            ImportIO.Add(crc32, applicationIdentifier_4);
            return crc32.Inverse;
        }
        /// <summary>
        /// This entity is never an add-on of anything, so the result is always empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Follows each reference through ImportDeepComparison instead of hashing raw ids. This
        /// lets structurally equal entities in different databases hash alike. The hash of the
        /// add-on set listed for this id is then mixed in; that set is taken as null when addOns is
        /// null or has no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, this.Database, this.ApplicationDeveloper, addOns);
            ImportDeepComparison.AddDeepHash(crc32, this.Database, this.Version, addOns);
            ImportDeepComparison.AddDeepHash(crc32, this.Database, this.ApplicationFullName, addOns);
            ImportDeepComparison.AddDeepHash(crc32, this.Database, this.ApplicationIdentifier, addOns);
            var thisIfcAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> ifcAddOns) ? ifcAddOns : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisIfcAddOns, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Compares field by field across the two databases and stops at the first mismatch. It
        /// then compares the add-on sets of both ids, each taken as null when absent. A null item
        /// or one of a different type returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is IfcApplication other)
            {
                if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicationDeveloper, thisAddOns, other.Database, other.ApplicationDeveloper, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(this.Database, this.Version, thisAddOns, other.Database, other.Version, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicationFullName, thisAddOns, other.Database, other.ApplicationFullName, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(this.Database, this.ApplicationIdentifier, thisAddOns, other.Database, other.ApplicationIdentifier, itemAddOns)) return false;
                var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisIfcAddOns) ? thisIfcAddOns : null;
                var otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherIfcAddOns) ? otherIfcAddOns : null;
                return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
            }
            else return false;
        }
    }
}
