/*
 * Models a member type definition as a record in an IfcDatabase. On top of the base fields it
 * holds a predefined-type entry, and it can be built, parsed, written, copied and compared. It
 * works the same way as the member element. The public constructor hashes every non-identity field
 * and registers the object, and Spawn, the parser and AddCopyTo all use it. HasPropertySets is
 * compared, hashed and deep-compared through the set variants, while RepresentationMaps uses the
 * plain variants. SameContent and ComputeContentHash cover the same eight fields, and DeepHash and
 * DeepEquals follow references through each database and include the add-ons keyed by this
 * object's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMemberType : IfcBuiltElementType
    {
        // Attributes

        public readonly Entry<IfcMemberTypeEnum> PredefinedType;

        // Ifc methods

        public override IfcClassId ClassId() => IfcClassId.IfcMemberType;

        // IfcObject handling

        public IfcMemberType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMemberTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Registration happens only in the public constructor, after the private constructor
            // has assigned PredefinedType, so the database never holds a half-built object; the
            // private constructor alone does not register.
            AddToDatabase();
        }

        /// <summary>
        /// Receives the hash computed from the arguments by the static ComputeContentHash, because
        /// the fields are not yet set when the base constructor takes the hash.
        /// </summary>
        private IfcMemberType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMemberTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Builds a new type object with id MaxIfcId() + 1; for example, a database whose maximum
        /// id is 99 gives the new object id 100.
        /// </summary>
        public static IfcMemberType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMemberTypeEnum> predefinedType_10)
        {
            // A guid already known to the database raises an exception before any object is
            // created, so Spawn never registers a duplicate guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcMemberType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcMemberType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        // IfcMemberType members

        public static (bool, IfcBase) TryMemberTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // data[0] is skipped because the GlobalId is passed in already parsed; slots 1 to 9
            // map to OwnerHistory through PredefinedType in declaration order.
            string param;
            // success is cleared by any failed slot and never set back, while parsing carries on
            // so that every bad attribute is logged and filled.
            bool success = true;

            // OwnerHistory
            param = (1 < data.Count) ? data[1] : "$";
            // The slot read just above falls back to "$" when data is too short; with 7 items,
            // slots 7, 8 and 9 become "$", and the outcome for "$" is decided by TryFromIfcString.
            if (!param.TryFromIfcString(out Entry<IfcId> entryOwnerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMemberType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                // A failed single reference becomes a null entry holding IfcId.Null, so
                // construction can still proceed.
                entryOwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Name
            param = (2 < data.Count) ? data[2] : "$";
            if (!param.TryFromIfcString(out Entry<IfcId> entryName_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMemberType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                entryName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Description
            param = (3 < data.Count) ? data[3] : "$";
            if (!param.TryFromIfcString(out Entry<IfcId> entryDescription_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMemberType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                entryDescription_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // ApplicableOccurrence
            param = (4 < data.Count) ? data[4] : "$";
            if (!param.TryFromIfcString(out Entry<IfcId> entryApplicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMemberType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                entryApplicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // HasPropertySets
            param = (5 < data.Count) ? data[5] : "$";
            if (!param.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> entryHasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMemberType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + param);
                // A failed collection becomes a null entry holding ImportIO.EmptyIfcIdCollection
                // instead of a null collection.
                entryHasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // RepresentationMaps
            param = (6 < data.Count) ? data[6] : "$";
            if (!param.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> entryRepresentationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMemberType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + param);
                entryRepresentationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // Tag
            param = (7 < data.Count) ? data[7] : "$";
            if (!param.TryFromIfcString(out Entry<IfcId> entryTag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMemberType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                entryTag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // ElementType
            param = (8 < data.Count) ? data[8] : "$";
            if (!param.TryFromIfcString(out Entry<IfcId> entryElementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMemberType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                entryElementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // PredefinedType
            param = (9 < data.Count) ? data[9] : "$";
            // The enum slot falls back to IfcMemberTypeEnum.NULL with a null entry state.
            if (!param.TryFromIfcString(out Entry<IfcMemberTypeEnum> entryPredefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMemberType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcMemberTypeEnum> from " + param);
                entryPredefinedType_10 = new Entry<IfcMemberTypeEnum>(DataEntry.Null, IfcMemberTypeEnum.NULL);
            }
            // The object is created and registered even after failures, and the caller learns of
            // them only through the returned flag.
            return (success, new IfcMemberType(database, id, globalId_1, entryOwnerHistory_2, entryName_3, entryDescription_4, entryApplicableOccurrence_5, entryHasPropertySets_6, entryRepresentationMaps_7, entryTag_8, entryElementType_9, entryPredefinedType_10));
        }

        // IfcRoot handling

        public override string ToString()
        {
            // Fields are written in the parser's slot order. Name, Description,
            // ApplicableOccurrence, Tag and ElementType use SelectToIfcString with the database,
            // while OwnerHistory and both collections use plain ToIfcString.
            string result = IfcId.ToIfcString() + "= IFCMEMBERTYPE(";
            result += GlobalId.ToIfcString() + ",";
            result += OwnerHistory.ToIfcString() + ",";
            result += Name.SelectToIfcString(Database) + ",";
            result += Description.SelectToIfcString(Database) + ",";
            result += ApplicableOccurrence.SelectToIfcString(Database) + ",";
            result += HasPropertySets.ToIfcString() + ",";
            result += RepresentationMaps.ToIfcString() + ",";
            result += Tag.SelectToIfcString(Database) + ",";
            result += ElementType.SelectToIfcString(Database) + ",";
            // PredefinedType is the last field and closes the statement.
            result += PredefinedType.ToIfcString() + ");";
            return result;
        }

        // IfcDataStorage handling

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType holds no id, so the referenced ids are only those the base reports.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // This object's id and every reference, including each id inside the two collections,
            // are mapped through map, so map is expected to cover them; the result for an absent
            // key depends on IfcIdCopy.
            IfcId newId = IfcId.IfcIdCopy(map);
            Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> newName = Name.IfcIdCopy(map);
            Entry<IfcId> newDescription = Description.IfcIdCopy(map);
            Entry<IfcId> newApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> newHasPropertySets = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> newRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> newTag = Tag.IfcIdCopy(map);
            Entry<IfcId> newElementType = ElementType.IfcIdCopy(map);
            // GlobalId and PredefinedType are reused as they are, and the public constructor
            // registers the copy in other without returning it.
            new IfcMemberType(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
        }

        // Equality and hashing

        public override bool SameData(IIfcBase item)
        {
            // SameData adds the identity fields GlobalId and OwnerHistory to the SameContent
            // check.
            if (item is IfcMemberType that)
                return GlobalId == that.GlobalId && OwnerHistory == that.OwnerHistory && SameContent(that);
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // HasPropertySets goes through ContentEqualsExpressSet and RepresentationMaps through
            // ContentEquals. The choice per field matches the hash in ComputeContentHash and must
            // stay paired with it, or equal objects could hash differently.
            if (item is IfcMemberType that)
                return Name == that.Name
                    && Description == that.Description
                    && ApplicableOccurrence == that.ApplicableOccurrence
                    && HasPropertySets.ContentEqualsExpressSet(that.HasPropertySets)
                    && RepresentationMaps.ContentEquals(that.RepresentationMaps)
                    && Tag == that.Tag
                    && ElementType == that.ElementType
                    && PredefinedType == that.PredefinedType;
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMemberTypeEnum> predefinedType_10)
        {
            // The fields are hashed in the same order and with the same set or plain variants as
            // SameContent compares them.
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            // The set variant of Add is used for HasPropertySets, in line with
            // ContentEqualsExpressSet above.
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The enum adds its Data byte, and its value byte only when Data is Value; an entry in
            // Null state adds one byte whatever value it stores.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        // Deep comparison

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Each reference is hashed through the referenced data in Database rather than by raw id,
        /// so equivalent structures in different databases can produce the same hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
            // HasPropertySets uses the set hash, matching DeepEqualsExpressSet in DeepEquals,
            // while RepresentationMaps below uses the plain one.
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // This object's add-ons are found under its own id; with no dictionary or no entry,
            // null is passed to the set hash.
            List<IfcId> ownAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> found)) ? found : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Fields are checked in the same order and with the same set or plain variants as
            // DeepHash, stopping at the first mismatch.
            if (!(item is IfcMemberType that))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, that.Database, that.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, that.Database, that.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, that.Database, that.ApplicableOccurrence, itemAddOns))
                return false;
            // HasPropertySets is compared as a set, matching AddDeepHashExpressSet in DeepHash.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, that.Database, that.HasPropertySets, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, that.Database, that.RepresentationMaps, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, that.Database, that.Tag, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, that.Database, that.ElementType, itemAddOns))
                return false;
            // PredefinedType holds no reference and is compared directly.
            if (PredefinedType != that.PredefinedType)
                return false;
            // Each side's add-ons are read from its own dictionary under its own id, because the
            // two objects can belong to different databases.
            List<IfcId> thisOwnAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound)) ? thisFound : null;
            List<IfcId> itemOwnAddOns = (itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out List<IfcId> itemFound)) ? itemFound : null;
            // The attributes all matched, so the result depends on the two add-on sets alone.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisOwnAddOns, thisAddOns, that.Database, itemOwnAddOns, itemAddOns, true);
        }
    }
}
