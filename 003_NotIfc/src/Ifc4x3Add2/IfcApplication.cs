/*
 * Represents an application record holding four references (developer, version, full name and
 * identifier), and handles its creation, parsing, text output, copying, hashing and comparison.
 * The private constructor stores the entries with a precomputed content hash; the public
 * constructor adds registration in the database. Spawn looks for an equal stored instance through
 * the content hash and attributes before allocating a new id. The parser maps positional strings
 * to the four attributes in order, substituting Null entries for missing or unparsable ones.
 * Shallow comparison uses the stored entries directly, while DeepHash and DeepEquals resolve them
 * through the database together with the add-on lists kept per instance id.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcApplication : IfcBase
    {
        /// <summary>
        /// ENTITY IfcApplication ATTRIBUTE ApplicationDeveloper : IfcOrganization
        /// </summary>
        public readonly Entry<IfcId> ApplicationDeveloper;

        /// <summary>
        /// ENTITY IfcApplication ATTRIBUTE Version : IfcLabel
        /// </summary>
        public readonly Entry<IfcId> Version;

        /// <summary>
        /// ENTITY IfcApplication ATTRIBUTE ApplicationFullName : IfcLabel
        /// </summary>
        public readonly Entry<IfcId> ApplicationFullName;

        /// <summary>
        /// ENTITY IfcApplication ATTRIBUTE ApplicationIdentifier : IfcIdentifier
        /// </summary>
        public readonly Entry<IfcId> ApplicationIdentifier;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcApplication;
        }

        /// <summary>
        /// Constructor for new instances
        /// </summary>
        /// <param name="database"></param>
        /// <param name="id"></param>
        /// <param name="applicationDeveloper_1"></param>
        /// <param name="version_2"></param>
        /// <param name="applicationFullName_3"></param>
        /// <param name="applicationIdentifier_4"></param>
        public IfcApplication(IfcDatabase database, IfcId id, Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4)
            : this(database, id, applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4, ComputeContentHash(applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4))
        {
            // Only this path registers; the private constructor is used unregistered for the probe
            // in Spawn.
            AddToDatabase();
        }

        /// <summary>
        /// Constructor copy given instance
        /// </summary>
        /// <param name="database"></param>
        /// <param name="id"></param>
        /// <param name="applicationDeveloper_1"></param>
        /// <param name="version_2"></param>
        /// <param name="applicationFullName_3"></param>
        /// <param name="applicationIdentifier_4"></param>
        /// <param name="contentHash"></param>
        private IfcApplication(IfcDatabase database, IfcId id, Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4, uint contentHash)
            : base(database, id, contentHash)
        {
            ApplicationDeveloper = applicationDeveloper_1;
            Version = version_2;
            ApplicationFullName = applicationFullName_3;
            ApplicationIdentifier = applicationIdentifier_4;
        }

        public static IfcApplication Spawn(IfcDatabase db, Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4)
        {
            var contentHash = ComputeContentHash(applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4);
            // The probe has a null database and IfcId.Null, so it is never stored and exists only
            // to let ExistingIfcId compare hash and attributes.
            var ifcIds = db.ExistingIfcId(new IfcApplication(null, IfcId.Null, applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4, contentHash));
            // Among several matches the smallest id is returned, e.g. #3 and #9 give #3; the cast
            // throws if the object under that id is of another class.
            if (null != ifcIds)
                return (IfcApplication)db.GetObject(new IfcId(ifcIds.Select(x => x.Id).Min()));

            // The new id is the current maximum plus one, e.g. 40 gives 41, and it reuses the hash
            // computed before the lookup.
            var newInstance = new IfcApplication(db, new IfcId(db.MaxIfcId() + 1), applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4, contentHash);
            // Explicit registration is required because the private constructor skips it.
            newInstance.AddToDatabase();
            return newInstance;
        }

        /// <summary>
        /// Reads data by position: 0 developer, 1 version, 2 full name, 3 identifier. With only two
        /// strings supplied, indices 2 and 3 are read as "$". Each failure logs an error naming the
        /// id and the offending string, substitutes a Null entry, clears Succeeded and lets the
        /// remaining attributes still be parsed.
        /// </summary>
        public static (bool Succeeded, IfcBase Instance) TryApplicationFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var success = true;
            string str;
            str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicationDeveloper_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcApplication " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                applicationDeveloper_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> version_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcApplication " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                version_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicationFullName_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcApplication " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                applicationFullName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicationIdentifier_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcApplication " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                applicationIdentifier_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The public constructor registers the instance under id even when some attributes
            // failed to parse.
            return (success, new IfcApplication(database, id, applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4));
        }

        public override string ToString()
        {
            // The developer reference is written with ToIfcString, while version, full name and
            // identifier go through SelectToIfcString with the database; the order matches the
            // parser's indices.
            return this.IfcId.ToIfcString() + "= IFCAPPLICATION(" +
                ApplicationDeveloper.ToIfcString() + "," +
                Version.SelectToIfcString(Database) + "," +
                ApplicationFullName.SelectToIfcString(Database) + "," +
                ApplicationIdentifier.SelectToIfcString(Database) +
                ");";
        }

        /// <summary>
        /// Yields up to four ids in declaration order, each only when its Data is DataEntry.Value
        /// and the id is not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (ApplicationDeveloper.Data == DataEntry.Value && !ApplicationDeveloper.Value.IsNull)
                yield return ApplicationDeveloper.Value;
            if (Version.Data == DataEntry.Value && !Version.Value.IsNull)
                yield return Version.Value;
            if (ApplicationFullName.Data == DataEntry.Value && !ApplicationFullName.Value.IsNull)
                yield return ApplicationFullName.Value;
            if (ApplicationIdentifier.Data == DataEntry.Value && !ApplicationIdentifier.Value.IsNull)
                yield return ApplicationIdentifier.Value;
        }

        /// <summary>
        /// Make instance a functional copy of the source instance
        /// </summary>
        /// <param name="map"></param>
        /// <param name="other">The database to copy into</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The own id and each reference are translated through map, so the copy refers to ids
            // in the target numbering; the public constructor then registers it in other.
            var id  = IfcId.IfcIdCopy(map);
            var applicationDeveloper_1 = ApplicationDeveloper.IfcIdCopy(map);
            var version_2 = Version.IfcIdCopy(map);
            var applicationFullName_3 = ApplicationFullName.IfcIdCopy(map);
            var applicationIdentifier_4 = ApplicationIdentifier.IfcIdCopy(map);
            new IfcApplication(other, id, applicationDeveloper_1, version_2, applicationFullName_3, applicationIdentifier_4);
        }

        public override bool SameData(IIfcBase item)
        {
            // Data equality is the same check as content equality for this class.
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (null != item && item is IfcApplication application)
            {
                // All four entries must match by Entry equality; there is no set attribute, so no
                // set-aware comparison is needed.
                return ApplicationDeveloper == application.ApplicationDeveloper &&
                    Version == application.Version &&
                    ApplicationFullName == application.ApplicationFullName &&
                    ApplicationIdentifier == application.ApplicationIdentifier;
            }
            return false;
        }
        /// <summary>
        /// CRC32 over the four entries in declaration order; it is stored in the base and drives
        /// duplicate lookup in Spawn, so it must agree with SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> applicationDeveloper_1, Entry<IfcId> version_2, Entry<IfcId> applicationFullName_3, Entry<IfcId> applicationIdentifier_4)
        {
            var cb = new Crc32();
            cb.Add(applicationDeveloper_1);
            cb.Add(version_2);
            cb.Add(applicationFullName_3);
            cb.Add(applicationIdentifier_4);
            return cb.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this instance reports nothing it is attached to as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Each reference is hashed through Database so the referenced instances contribute rather
        /// than just their ids; the add-on ids under this IfcId are then hashed as a set, with null
        /// when addOns is null or has no such key.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, ApplicationDeveloper, addOns);
            crc32.AddDeepHash(Database, Version, addOns);
            crc32.AddDeepHash(Database, ApplicationFullName, addOns);
            crc32.AddDeepHash(Database, ApplicationIdentifier, addOns);
            var myAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmpmyAddOns)) ? tmpmyAddOns : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns false on null or another class, then compares each attribute across the two
        /// databases in declaration order, stopping at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (null == item)
                return false;
            if (!(item is IfcApplication cls))
                return false;
            if (!Database.DeepEquals(ApplicationDeveloper, thisAddOns, cls.Database, cls.ApplicationDeveloper, itemAddOns))
                return false;
            if (!Database.DeepEquals(Version, thisAddOns, cls.Database, cls.Version, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicationFullName, thisAddOns, cls.Database, cls.ApplicationFullName, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicationIdentifier, thisAddOns, cls.Database, cls.ApplicationIdentifier, itemAddOns))
                return false;
            // Each side's add-on list is looked up by its own id in its own dictionary, so
            // instances in different databases with different ids can still compare equal.
            var myAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmpmyAddOns)) ? tmpmyAddOns : null;
            var anotherAddOns = (itemAddOns != null && itemAddOns.TryGetValue(cls.IfcId, out List<IfcId> tmpanotherAddOns)) ? tmpanotherAddOns : null;
            // The final step compares the two add-on lists as sets across both databases.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, cls.Database, anotherAddOns, itemAddOns, true);
        }
    }
}
