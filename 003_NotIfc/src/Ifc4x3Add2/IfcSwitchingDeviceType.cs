/*
 * Keeps one switching device type entity of the IFC 4x3 schema in an IfcDatabase, with its STEP
 * parsing and output, copying into another database, content hashing, and shallow and deep
 * comparison. The STEP reader reaches it through TrySwitchingDeviceTypeFromIfcString, Spawn
 * creates new ones, and AddCopyTo makes copies. All three end in the public constructor, which
 * hashes the non-identity attributes and registers the object. HasPropertySets is handled as an
 * EXPRESS set in every hash and comparison, RepresentationMaps as a plain collection, and the rest
 * as single entries. A new attribute must be added to the parser, constructors, ToString,
 * AddCopyTo, hashes and comparisons alike.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static ImportIO;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// ENTITY IfcSwitchingDeviceType
    /// </summary>
    public sealed class IfcSwitchingDeviceType : IfcFlowControllerType
    {
        /// <summary>
        /// The only attribute this class adds. When an entry's Data is not DataEntry.Value, both
        /// hashes ignore its Value.
        /// </summary>
        public readonly Entry<IfcSwitchingDeviceTypeEnum> PredefinedType; // IfcSwitchingDeviceTypeEnum
        public override IfcClassId ClassId() { return IfcClassId.IfcSwitchingDeviceType; }

        /// <summary>
        /// ComputeContentHash runs before the chained constructor so the base receives the hash.
        /// AddToDatabase follows once PredefinedType is set, so building an instance also registers
        /// it in database.
        /// </summary>
        public IfcSwitchingDeviceType(IfcDatabase database, IfcId id,  QGuid globalId_1,  Entry<IfcId> ownerHistory_2,  Entry<IfcId> name_3,  Entry<IfcId> description_4,  Entry<IfcId> applicableOccurrence_5,  Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,  Entry<ReadOnlyCollection<IfcId>> representationMaps_7,  Entry<IfcId> tag_8,  Entry<IfcId> elementType_9,  Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10) 
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Private, so every outside construction passes through the public constructor and is
        /// registered. It only forwards the precomputed hash to the base and sets PredefinedType.
        /// </summary>
        private IfcSwitchingDeviceType(IfcDatabase database, IfcId id,  QGuid globalId_1,  Entry<IfcId> ownerHistory_2,  Entry<IfcId> name_3,  Entry<IfcId> description_4,  Entry<IfcId> applicableOccurrence_5,  Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,  Entry<ReadOnlyCollection<IfcId>> representationMaps_7,  Entry<IfcId> tag_8,  Entry<IfcId> elementType_9,  Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
    		PredefinedType = predefinedType_10;
        }

        public static IfcSwitchingDeviceType Spawn(IfcDatabase db, QGuid globalId_1,  Entry<IfcId> ownerHistory_2,  Entry<IfcId> name_3,  Entry<IfcId> description_4,  Entry<IfcId> applicableOccurrence_5,  Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,  Entry<ReadOnlyCollection<IfcId>> representationMaps_7,  Entry<IfcId> tag_8,  Entry<IfcId> elementType_9,  Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10)
        {
            // Refuses a GlobalId that the database already maps to an id, keeping each guid on one
            // entity.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcSwitchingDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current highest. For example, MaxIfcId 41 gives 42.
            return new IfcSwitchingDeviceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Tags this parser with the class id and its method name, tying IFCSWITCHINGDEVICETYPE
        /// records to this class.
        /// </summary>
        [NotIfcFunctionAttribute(IfcClassId.IfcSwitchingDeviceType, "TrySwitchingDeviceTypeFromIfcString")]
        public static (bool Success, IfcBase Result) TrySwitchingDeviceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool success = true;
            // data lists the record's ten attributes in order. Index 0 is skipped because the
            // GlobalId is passed in already parsed, so the rest sit at indices 1 to 9. Missing
            // trailing attributes read as "$", the STEP unset marker. For example, a list of eight
            // items leaves ElementType and PredefinedType unset.
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                // Parsing continues after a failed field. The error is reported and the field
                // becomes a Null entry, so one call reports all bad attributes.
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // A collection that fails to parse falls back to a Null entry over
                // ImportIO.EmptyIfcIdCollection, so the entry never holds a null collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcSwitchingDeviceType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcSwitchingDeviceTypeEnum> from " + s);
                // The enum fallback stores IfcSwitchingDeviceTypeEnum.NULL with a Null flag.
                predefinedType_10 = new Entry<IfcSwitchingDeviceTypeEnum>(DataEntry.Null, IfcSwitchingDeviceTypeEnum.NULL);
            }
            // The object is built and registered even when success is false, and the caller
            // receives both.
            return (success, new IfcSwitchingDeviceType(database, id, globalId_1,  ownerHistory_2,  name_3,  description_4,  applicableOccurrence_5,  hasPropertySets_6,  representationMaps_7,  tag_8,  elementType_9,  predefinedType_10));
        }

        public override string ToString()
        {
            // Writes the attributes in the order the parser reads them. The two collections are
            // written from the entry alone, while the single references written with
            // SelectToIfcString are given the database.
            return this.IfcId.ToIfcString() 
                + "= IFCSWITCHINGDEVICETYPE(" 
                + GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + ","
                + Name.SelectToIfcString(Database) + ","
                + Description.SelectToIfcString(Database) + ","
                + ApplicableOccurrence.SelectToIfcString(Database) + ","
                + HasPropertySets.ToIfcString() + ","
                + RepresentationMaps.ToIfcString() + ","
                + Tag.SelectToIfcString(Database) + ","
                + ElementType.SelectToIfcString(Database) + ","
                + PredefinedType.ToIfcString() + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum, not a reference, so only the base's references are
            // returned.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The own id and every id-bearing attribute, both collections included, are translated
            // with the same map into the ids of other. GlobalId and PredefinedType pass unchanged.
            var idcopy = IfcId.IfcIdCopy(map);
            var ownerhistorycopy = OwnerHistory.IfcIdCopy(map);
            var namecopy = Name.IfcIdCopy(map);
            var descriptioncopy = Description.IfcIdCopy(map);
            var applicableoccurrencecopy = ApplicableOccurrence.IfcIdCopy(map);
            var haspropertysetscopy = HasPropertySets.IfcIdCopy(map);
            var representationmapscopy = RepresentationMaps.IfcIdCopy(map);
            var tagcopy = Tag.IfcIdCopy(map);
            var elementtypecopy = ElementType.IfcIdCopy(map);
            // Not stored, since the public constructor already adds the copy to other.
            new IfcSwitchingDeviceType(other, idcopy, GlobalId, ownerhistorycopy, namecopy, descriptioncopy, applicableoccurrencecopy, haspropertysetscopy, representationmapscopy, tagcopy, elementtypecopy, PredefinedType);
        }

        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcSwitchingDeviceType IfcSwitchingDeviceType)
                {
                    // Adds the identity attributes GlobalId and OwnerHistory on top of
                    // SameContent.
                    if (GlobalId == IfcSwitchingDeviceType.GlobalId && OwnerHistory == IfcSwitchingDeviceType.OwnerHistory)
                    {
                        return SameContent(IfcSwitchingDeviceType);
                    }
                }
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcSwitchingDeviceType IfcSwitchingDeviceType)
                {
                    // Matches ComputeContentHash field for field. HasPropertySets uses the set
                    // comparison and RepresentationMaps the plain one, mirroring AddExpressSet and
                    // Add in the hash, so equal objects hash equally.
                    if (Name == IfcSwitchingDeviceType.Name
                        && Description == IfcSwitchingDeviceType.Description
                        && ApplicableOccurrence == IfcSwitchingDeviceType.ApplicableOccurrence
                        && HasPropertySets.ContentEqualsExpressSet(IfcSwitchingDeviceType.HasPropertySets)
                        && RepresentationMaps.ContentEquals(IfcSwitchingDeviceType.RepresentationMaps)
                        && Tag == IfcSwitchingDeviceType.Tag
                        && ElementType == IfcSwitchingDeviceType.ElementType
                        && PredefinedType == IfcSwitchingDeviceType.PredefinedType)
                        return true;
                }
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3,  Entry<IfcId> description_4,  Entry<IfcId> applicableOccurrence_5,  Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,  Entry<ReadOnlyCollection<IfcId>> representationMaps_7,  Entry<IfcId> tag_8,  Entry<IfcId> elementType_9,  Entry<IfcSwitchingDeviceTypeEnum> predefinedType_10)
        {
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(applicableOccurrence_5);
            // HasPropertySets is hashed with the set variant, in line with ContentEqualsExpressSet
            // in SameContent.
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            crc32.Add(tag_8);
            crc32.Add(elementType_9);
            crc32.Add((byte)predefinedType_10.Data);
            // The enum value byte is added only when Data says a value is set, so unset entries
            // hash alike.
            if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // An empty result means this type is not attached as an add-on to any other entity.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var deepHash = new Crc32();
            // Each reference is hashed through ImportDeepComparison with the database and addOns,
            // so the hash reflects the referenced entities themselves and not their ids.
            ImportDeepComparison.AddDeepHash(deepHash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, ApplicableOccurrence, addOns);
            // HasPropertySets is set-hashed here too, matching DeepEqualsExpressSet in DeepEquals.
            ImportDeepComparison.AddDeepHashExpressSet(deepHash, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, ElementType, addOns);
            deepHash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) deepHash.Add((byte)PredefinedType.Value);
            // This entity's add-ons come from addOns by its own id. They are null when there is no
            // map or no entry, and they are then hashed as a set.
            var thisAddOnsList = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnsIds) ? thisAddOnsIds : null;
            deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnsList, addOns, true));
            return deepHash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcSwitchingDeviceType thisit)) return false;

            // Returns false at the first differing attribute. Each side resolves its references in
            // its own Database with its own add-on map, so the two objects may come from different
            // databases.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, thisit.Database, thisit.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, thisit.Database, thisit.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, thisit.Database, thisit.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, thisit.Database, thisit.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, thisit.Database, thisit.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, thisit.Database, thisit.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, thisit.Database, thisit.ElementType, itemAddOns)) return false;
            // The enum carries no reference, so direct entry equality is enough.
            if (PredefinedType != thisit.PredefinedType) return false;
            var thisAddOnsList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnsIds) ? thisAddOnsIds : null;
            // Each side's add-on list is looked up by its own id in its own map. The two lists are
            // compared as sets in the final step.
            var itAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(thisit.IfcId, out List<IfcId> itAddOnsIds) ? itAddOnsIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, thisit.Database, itAddOnsList, itemAddOns, true);
        }

    }

}
