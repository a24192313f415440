/*
 * Records an application as four referenced attributes: developer, version, full name and
 * identifier. It supports parsing from positional strings, deduplicated creation, export, copying
 * and shallow and deep comparison. Objects made by the public constructor, by parsing or by
 * copying register in their database immediately. Spawn probes with an unregistered instance first
 * and reuses the lowest-id match. This entity never attaches to an owner as an add-on, so the deep
 * methods always include all four attributes. Other entities can still attach add-ons to it, and
 * those are folded in by id. The content hash, SameContent, DeepHash and DeepEquals all cover the
 * same four fields in the same order.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
#pragma warning disable
    public sealed class IfcApplication : IfcBase
    {
        /// <summary>
        /// Each attribute is an Entry that may be omitted or hold an id; readonly and set only in
        /// the constructor, so the content hash taken there stays valid for the object's life.
        /// </summary>
        public readonly Entry<IfcId> ApplicationDeveloper;
        public readonly Entry<IfcId> Version;
        public readonly Entry<IfcId> ApplicationFullName;
        public readonly Entry<IfcId> ApplicationIdentifier;

        public override IfcClassId ClassId() { return IfcClassId.IfcApplication; }

        public IfcApplication(IfcDatabase database, IfcId id, 
            Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4) 
            : this(database, id, applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4, 
                  ComputeContentHash(applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4)) { AddToDatabase(); }

        /// <summary>
        /// Stores the attributes and passes the precomputed hash to the base without registering,
        /// which lets Spawn build a probe with a null database.
        /// </summary>
        IfcApplication(IfcDatabase database, IfcId id, 
            Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4, uint contentHash) 
            : base(database, id, contentHash) { 
                ApplicationDeveloper = applicationDeveloper_1;
                Version = version_2;
                ApplicationFullName = applicationFullName_3;
                ApplicationIdentifier = applicationIdentifier_4;
        }

        /// <summary>
        /// Returns an existing equal application when ExistingIfcId yields anything non-null,
        /// choosing the smallest id (ids 8 and 4 give object 4). Otherwise it registers a new one
        /// at MaxIfcId() + 1, e.g. 51 when the maximum is 50.
        /// </summary>
        public static IfcApplication Spawn(IfcDatabase db,
                Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4)
        {            uint hash = ComputeContentHash(applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4);
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcApplication(null, IfcId.Null, 
                applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4, hash));
            if(existing != null) return (IfcApplication) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            IfcApplication spawned = new IfcApplication(db, new IfcId(db.MaxIfcId() + 1), 
                    applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4, hash);
            spawned.AddToDatabase();
            return spawned;
        }

        /// <summary>
        /// Reads four attributes by position, treating a missing one as "$". A parse failure logs
        /// an error, substitutes a Null entry and clears the success flag, but the object is still
        /// built and registered.
        /// </summary>
        public static (bool, IfcBase) TryApplicationFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) 
        {
            bool success = true;
            string s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicationDeveloper_1)) {
                success = false; Messages.Handle(Messages.Type.Error, "IfcApplication " 
                    + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                applicationDeveloper_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> version_2)) {
                success = false; Messages.Handle(Messages.Type.Error, "IfcApplication " 
                    + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                version_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicationFullName_3)) {
                success = false; Messages.Handle(Messages.Type.Error, "IfcApplication " 
                    + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                applicationFullName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicationIdentifier_4)) {
                success = false; Messages.Handle(Messages.Type.Error, "IfcApplication " 
                    + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                applicationIdentifier_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcApplication(database, id, applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4));
        }

        public override string ToString()
        {
            // Writes the id, the upper-case type name and the four attributes in order.
            // ApplicationDeveloper uses the plain writer; the other three go through the
            // select-aware writer with the database.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCAPPLICATION(" 
                + ImportIO.ToIfcString(ApplicationDeveloper) + ","
                + ImportIO.SelectToIfcString(Version, Database) + ","
                + ImportIO.SelectToIfcString(ApplicationFullName, Database) + ","
                + ImportIO.SelectToIfcString(ApplicationIdentifier, Database)
                + ");";
        }

        /// <summary>
        /// Yields an attribute's id only when its entry holds a value and that id is non-null, so
        /// it yields between zero and four ids, in declaration order.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (ApplicationDeveloper.Data == DataEntry.Value) {IfcId n = ApplicationDeveloper.Value; if (!n.IsNull) yield return ApplicationDeveloper.Value;}
            if (Version.Data == DataEntry.Value) {IfcId n = Version.Value; if (!n.IsNull) yield return Version.Value;}
            if (ApplicationFullName.Data == DataEntry.Value) {IfcId n = ApplicationFullName.Value; if (!n.IsNull) yield return ApplicationFullName.Value;}
            if (ApplicationIdentifier.Data == DataEntry.Value) {IfcId n = ApplicationIdentifier.Value; if (!n.IsNull) yield return ApplicationIdentifier.Value;}
            yield break;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Maps this id and all four attribute ids through map and builds the copy in other,
            // where the public constructor registers it.
            IfcId new_id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var new_ApplicationDeveloper_1 = ImportExtensions.IfcIdCopy(ApplicationDeveloper, map);
            var new_Version_2 = ImportExtensions.IfcIdCopy(Version, map);
            var new_ApplicationFullName_3 = ImportExtensions.IfcIdCopy(ApplicationFullName, map);
            var new_ApplicationIdentifier_4 = ImportExtensions.IfcIdCopy(ApplicationIdentifier, map);
           new IfcApplication(other, new_id, 
                    new_ApplicationDeveloper_1, new_Version_2, new_ApplicationFullName_3, new_ApplicationIdentifier_4);
        }

        public override bool SameData(IIfcBase item)  { return SameContent(item); }
        /// <summary>
        /// Compares the same four fields that ComputeContentHash covers, so objects equal here also
        /// share a content hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if(!(item is IfcApplication other)) return false;
            if (!(ApplicationDeveloper == other.ApplicationDeveloper)) return false;
            if (!(Version == other.Version)) return false;
            if (!(ApplicationFullName == other.ApplicationFullName)) return false;
            if (!(ApplicationIdentifier == other.ApplicationIdentifier)) return false;
            return true;
        }

        /// <summary>
        /// Adds the four attributes to a CRC32 in declaration order and returns Inverse; reordering
        /// the calls changes every stored hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, applicationDeveloper_1);
            ImportIO.Add(crc, version_2);
            ImportIO.Add(crc, applicationFullName_3);
            ImportIO.Add(crc, applicationIdentifier_4);
            return crc.Inverse;
        }

        /// <summary>
        /// Never attaches to an owner, so DeepHash and DeepEquals have no owner attribute to skip
        /// and ignore callAsAddOn.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the content behind all four references. It then adds the set hash of any add-ons
        /// stored under this object's id, marked with true as add-on calls. A null dictionary or a
        /// missing entry counts as no add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, ApplicationDeveloper, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Version, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ApplicationFullName, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ApplicationIdentifier, addOns);
            List<IfcId> addOnToList = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> value) 
                ? value : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnToList, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Walks the four attributes in the same order as DeepHash. It ends by comparing each
        /// side's add-on list, taken from that side's own dictionary, as a set.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if (!(item is IfcApplication other)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicationDeveloper, thisAddOns, other.Database, other.ApplicationDeveloper, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Version, thisAddOns, other.Database, other.Version, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicationFullName, thisAddOns, other.Database, other.ApplicationFullName, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicationIdentifier, thisAddOns, other.Database, other.ApplicationIdentifier, itemAddOns)) return false;
            List<IfcId> ownerAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> value) ? value : null;
            List<IfcId> otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherValue) ? otherValue : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownerAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
        }
    }
#pragma warning restore
}
