/*
 * Holds one library-information record of an IFC 2x3 model: four single references and a set of
 * library-reference ids, each wrapped in an Entry that says whether a value is present. Objects
 * enter a database through the public constructor, which registers the new object, or through
 * Spawn, which first looks for an object with equal content and reuses it. The parser builds an
 * object from the raw attribute strings of one STEP line, and ToString writes it back in the same
 * order. The content hash, SameContent, ReferencedIfcIds and the copy logic all visit the
 * attributes in that one order. The deep hash and deep comparison also fold in the id lists that
 * an add-on dictionary holds under this object's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcLibraryInformation : IfcBase, IIfcLibrarySelect, IEquatable<IIfcBase>
    {
        #region Fields
        /// <summary>
        /// Name, Version, Publisher and VersionDate each hold a single IfcId; an entry counts as a
        /// reference only when its Data is DataEntry.Value and the id is not null.
        /// </summary>
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Version;
        public readonly Entry<IfcId> Publisher;
        public readonly Entry<IfcId> VersionDate;
        /// <summary>
        /// Treated as an unordered set: equality and hashing go through the ExpressSet helpers, and
        /// its non-null ids are what AddOnTo reports.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> LibraryReference;
        #endregion Fields

        #region Object Creation

        public override IfcClassId ClassId() => IfcClassId.IfcLibraryInformation;

        /// <summary>
        /// Computes the content hash from the same five entries before chaining, then calls
        /// AddToDatabase, so every object made this way is added to the given database, including
        /// those built by the parser and by AddCopyTo.
        /// </summary>
        public IfcLibraryInformation(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<ReadOnlyCollection<IfcId>> libraryReference_5)
            : this(database, id, name_1, version_2, publisher_3, versionDate_4, libraryReference_5, ComputeContentHash(name_1, version_2, publisher_3, versionDate_4, libraryReference_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only stores the entries and passes the precomputed hash to the base; it does not
        /// register, which lets Spawn build a throwaway probe with a null database and IfcId.Null.
        /// </summary>
        private IfcLibraryInformation(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<ReadOnlyCollection<IfcId>> libraryReference_5, uint contentHash)
            : base(database, id, contentHash)
        {
            Name = name_1;
            Version = version_2;
            Publisher = publisher_3;
            VersionDate = versionDate_4;
            LibraryReference = libraryReference_5;
        }

        /// <summary>
        /// Returns the existing object when the database already holds one with equal content, and
        /// otherwise creates and registers a new one, so two calls with the same entries yield one
        /// object.
        /// </summary>
        public static IfcLibraryInformation Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<ReadOnlyCollection<IfcId>> libraryReference_5)
        {
            var contentHash = ComputeContentHash(name_1, version_2, publisher_3, versionDate_4, libraryReference_5);
            // The probe carries the same content hash the real object would have, and it is not
            // added to any database.
            var existing = db.ExistingIfcId(new IfcLibraryInformation(null, IfcId.Null, name_1, version_2, publisher_3, versionDate_4, libraryReference_5, contentHash));
            if (existing != null)
            {
                // When several matches exist, the one with the smallest Id wins; for example,
                // matches 12 and 7 return object 7.
                return (IfcLibraryInformation)db.GetObject(new IfcId(existing.Min(x => x.Id)));
            }
            // The new id is one above the current maximum, e.g. 41 when the highest id is 40; the
            // private constructor is used so the explicit AddToDatabase below is the only
            // registration.
            var newItem = new IfcLibraryInformation(db, new IfcId(db.MaxIfcId() + 1), name_1, version_2, publisher_3, versionDate_4, libraryReference_5, contentHash);
            newItem.AddToDatabase();
            return newItem;
        }

        /// <summary>
        /// Parses the five attributes in schema order from data; a failed attribute is reported
        /// through Messages, replaced by a null entry and parsing continues, so an object is always
        /// returned and Success is false when any attribute failed.
        /// </summary>
        public static (bool Success, IfcBase Result) TryLibraryInformationFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool result = true;
            // A missing trailing attribute is read as "$", the STEP marker for an unset value; a
            // list of two strings, for example, leaves attributes 2 to 4 to be parsed from "$".
            string attribute_0 = data.Count > 0 ? data[0] : "$";
            if (!(ImportIO.TryFromIfcString(attribute_0, out Entry<IfcId> attributeAsIfcIdEntry_0)))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcLibraryInformation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_0}");
                attributeAsIfcIdEntry_0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string attribute_1 = data.Count > 1 ? data[1] : "$";
            if (!(ImportIO.TryFromIfcString(attribute_1, out Entry<IfcId> attributeAsIfcIdEntry_1)))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcLibraryInformation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_1}");
                attributeAsIfcIdEntry_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string attribute_2 = data.Count > 2 ? data[2] : "$";
            if (!(ImportIO.TryFromIfcString(attribute_2, out Entry<IfcId> attributeAsIfcIdEntry_2)))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcLibraryInformation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_2}");
                attributeAsIfcIdEntry_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string attribute_3 = data.Count > 3 ? data[3] : "$";
            if (!(ImportIO.TryFromIfcString(attribute_3, out Entry<IfcId> attributeAsIfcIdEntry_3)))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcLibraryInformation {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {attribute_3}");
                attributeAsIfcIdEntry_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string attribute_4 = data.Count > 4 ? data[4] : "$";
            if (!(ImportIO.TryFromIfcString(attribute_4, out Entry<ReadOnlyCollection<IfcId>> attributeAsIfcIdEntry_4)))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcLibraryInformation {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {attribute_4}");
                // The set fallback keeps a non-null, empty collection as its value beside
                // DataEntry.Null.
                attributeAsIfcIdEntry_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // Goes through the public constructor, so the parsed object is registered under the
            // given id even when Success is false.
            return (result, new IfcLibraryInformation(database, id, attributeAsIfcIdEntry_0, attributeAsIfcIdEntry_1, attributeAsIfcIdEntry_2, attributeAsIfcIdEntry_3, attributeAsIfcIdEntry_4));
        }
        #endregion Object Creation


        public override string ToString()
        {
            // Writes the form "<id>= IFCLIBRARYINFORMATION(...);" with the attributes in the order
            // the parser reads them; Name and Version go through SelectToIfcString with the
            // database, the rest through ToIfcString.
            string result = $"{ImportIO.ToIfcString(IfcId)}= IFCLIBRARYINFORMATION(";
            result += $"{ImportIO.SelectToIfcString(Name, Database)},";
            result += $"{ImportIO.SelectToIfcString(Version, Database)},";
            result += $"{ImportIO.ToIfcString(Publisher)},";
            result += $"{ImportIO.ToIfcString(VersionDate)},";
            result += $"{ImportIO.ToIfcString(LibraryReference)}";
            result += ");";
            return result;
        }

        /// <summary>
        /// Yields the ids this object points to in attribute order, skipping entries whose Data is
        /// not Value and null ids; duplicates are not removed, so an id held by both Name and the
        /// set is yielded twice.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value && Name.Value is IfcId valueOfName1 && !valueOfName1.IsNull)
            {
                yield return Name.Value;
            }
            if (Version.Data == DataEntry.Value && Version.Value is IfcId valueOfVersion2 && !valueOfVersion2.IsNull)
            {
                yield return Version.Value;
            }
            if (Publisher.Data == DataEntry.Value && Publisher.Value is IfcId valueOfPublisher3 && !valueOfPublisher3.IsNull)
            {
                yield return Publisher.Value;
            }
            if (VersionDate.Data == DataEntry.Value && VersionDate.Value is IfcId valueOfVersionDate4 && !valueOfVersionDate4.IsNull)
            {
                yield return VersionDate.Value;
            }
            if (LibraryReference.Data == DataEntry.Value
                && LibraryReference.Value is ReadOnlyCollection<IfcId> valueOfLibraryReference5)
            {
                // Null ids inside the set are skipped one by one while the rest of the set is
                // still yielded.
                foreach (IfcId iid in LibraryReference.Value.Where(id => !id.IsNull))
                {
                    yield return iid;
                }
            }
        }

        /// <summary>
        /// Translates this object's id and every referenced entry through map and builds the copy
        /// in other with the public constructor, which registers it there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy_this_IfcId = SharedExtensions.IfcIdCopy(IfcId, map);
            var newInstance_Name = ImportExtensions.IfcIdCopy(Name, map);
            var newInstance_Version = ImportExtensions.IfcIdCopy(Version, map);
            var newInstance_Publisher = ImportExtensions.IfcIdCopy(Publisher, map);
            var newInstance_VersionDate = ImportExtensions.IfcIdCopy(VersionDate, map);
            var newInstance_LibraryReference = ImportExtensions.IfcIdCopy(LibraryReference, map);
            IfcLibraryInformation copy = new IfcLibraryInformation(other,
                    copy_this_IfcId,
                    newInstance_Name,
                    newInstance_Version,
                    newInstance_Publisher,
                    newInstance_VersionDate,
                    newInstance_LibraryReference);
        }

        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            // True only for another IfcLibraryInformation whose four single entries are equal by
            // == and whose LibraryReference sets match by ContentEqualsExpressSet; null and other
            // types give false.
            if (!(item is null)
                && typeof(IfcLibraryInformation).IsAssignableFrom(item.GetType())
                && item is IfcLibraryInformation ifcLibraryInformation
                && Name == ifcLibraryInformation.Name
                && Version == ifcLibraryInformation.Version
                && Publisher == ifcLibraryInformation.Publisher
                && VersionDate == ifcLibraryInformation.VersionDate
                && ImportExtensions.ContentEqualsExpressSet(LibraryReference, ifcLibraryInformation.LibraryReference)
            )
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Feeds the entries into one CRC32 in the fixed order Name, Version, Publisher,
        /// VersionDate, LibraryReference and returns its Inverse; reordering these calls would
        /// change the hash of every object.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> version_2, Entry<IfcId> publisher_3, Entry<IfcId> versionDate_4, Entry<ReadOnlyCollection<IfcId>> libraryReference_5)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_1);
            ImportIO.Add(crc, version_2);
            ImportIO.Add(crc, publisher_3);
            ImportIO.Add(crc, versionDate_4);
            ImportExtensions.AddExpressSet(crc, libraryReference_5);
            return crc.Inverse;
        }
        /// <summary>
        /// Reports the non-null ids in LibraryReference; a set holding ids 5, 9 and a null id gives
        /// 5 and 9, and an unset or null set gives an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (LibraryReference.Data == DataEntry.Value && LibraryReference.Value is ReadOnlyCollection<IfcId> libraryInformation_LibraryReference
                && !(libraryInformation_LibraryReference is null)
            )
            {
                return libraryInformation_LibraryReference.Where(id => !id.IsNull);
            }
            else
            {
                return Enumerable.Empty<IfcId>();
            }
        }
        /// <summary>
        /// Hashes the four single references through AddDeepHash, then the LibraryReference set
        /// unless callAsAddOn is set, then the deep hash of the id list stored for this object in
        /// addOns, and returns the Inverse.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var mine = new Crc32();
            ImportDeepComparison.AddDeepHash(mine, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(mine, Database, Version, addOns);
            ImportDeepComparison.AddDeepHash(mine, Database, Publisher, addOns);
            ImportDeepComparison.AddDeepHash(mine, Database, VersionDate, addOns);
            // With callAsAddOn the set, which holds the ids AddOnTo reports, is left out;
            // DeepEquals skips it under the same flag, so hashing and equality leave out the same
            // data.
            if (!(callAsAddOn))
            {
                ImportDeepComparison.AddDeepHashExpressSet(mine, Database, LibraryReference, addOns);
            }
            // A null addOns or a missing entry for this IfcId passes null as the list to
            // DeepHashExpressSet.
            mine.Add(
                SharedDeepComparison.DeepHashExpressSet(Database, (addOns is null || !(addOns.TryGetValue(IfcId, out var tryGetValue_0))) ? null : tryGetValue_0, addOns, true)
                );
            return mine.Inverse;
        }
        /// <summary>
        /// Compares attribute by attribute in hash order and returns false at the first difference,
        /// resolving references through each side's own database and add-on map; null or a
        /// different type gives false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (typeof(IfcLibraryInformation).IsAssignableFrom(item.GetType())
                && item is IfcLibraryInformation itemIfcLibraryInformation)
            {
                if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemIfcLibraryInformation.Database, itemIfcLibraryInformation.Name, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, Version, thisAddOns, itemIfcLibraryInformation.Database, itemIfcLibraryInformation.Version, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, Publisher, thisAddOns, itemIfcLibraryInformation.Database, itemIfcLibraryInformation.Publisher, itemAddOns))
                {
                    return false;
                }
                if (!ImportDeepComparison.DeepEquals(Database, VersionDate, thisAddOns, itemIfcLibraryInformation.Database, itemIfcLibraryInformation.VersionDate, itemAddOns))
                {
                    return false;
                }
                if (!(callAsAddOn)
                    && !ImportDeepComparison.DeepEqualsExpressSet(Database, LibraryReference, thisAddOns, itemIfcLibraryInformation.Database, itemIfcLibraryInformation.LibraryReference, itemAddOns))
                {
                    return false;
                }
                // Last, the add-on id lists stored for each side under its own IfcId are compared
                // as sets; a missing dictionary or entry passes null for that side.
                return SharedDeepComparison.DeepEqualsExpressSet(Database,
                            (thisAddOns is null || !(thisAddOns.TryGetValue(IfcId, out var thisTryGetValue_0))) ? null : thisTryGetValue_0,
                            thisAddOns,
                            itemIfcLibraryInformation.Database,
                            (itemAddOns is null || !(itemAddOns.TryGetValue(itemIfcLibraryInformation.IfcId, out var itemTryGetValue_0))) ? null : itemTryGetValue_0,
                            itemAddOns,
                            true);
            }
            return false;
        }
    }
}
