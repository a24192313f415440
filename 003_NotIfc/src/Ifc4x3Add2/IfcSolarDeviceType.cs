/*
 * Defines a solar device type entity record and the ways it is built, written out, copied and
 * compared. New instances come either from Spawn, which assigns the next free id, or from
 * TrySolarDeviceTypeFromIfcString, which parses a list of field strings. Both go through the
 * public constructor, which computes a content hash over the content fields and then registers the
 * object with its database. ToString writes the same field order that the parser reads.
 * SameContent, ComputeContentHash, DeepHash and DeepEquals all cover the same eight content
 * fields, and GlobalId and OwnerHistory are checked only by SameData.
 */
#pragma warning disable CS0108

using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2
{
    #region Entity IfcSolarDeviceType

    public sealed class IfcSolarDeviceType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// The only field this type adds to its base; it is compared, hashed and written like the
        /// inherited fields, and it is copied unchanged because it holds no ids.
        /// </summary>
        public readonly Entry<IfcSolarDeviceTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcSolarDeviceType; } 

        /// <summary>
        /// The chained call computes the hash from the eight content fields and leaves out GlobalId
        /// and OwnerHistory, so two objects that differ only in those fields get the same content
        /// hash.
        /// </summary>
        public IfcSolarDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSolarDeviceTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ))
        {
            // The body runs after the private constructor has set PredefinedType, so the object is
            // complete before it is added to the database.
            AddToDatabase();
        }

        /// <summary>
        /// This constructor does not register the object; within this class it is reached only
        /// through the public constructor.
        /// </summary>
        private IfcSolarDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSolarDeviceTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
        }

        public static IfcSolarDeviceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSolarDeviceTypeEnum> predefinedType_10)
        {
            // Reusing a GlobalId is an error here: Spawn throws instead of returning the existing
            // entity.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcSolarDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one past the current maximum, so a database whose highest id is 41
            // gives the new entity id 42; the public constructor adds it to db.
            return new IfcSolarDeviceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// The field strings are read from data[1] to data[9], and GlobalId arrives already parsed.
        /// A field that fails to parse is logged as an error, marks success false and is replaced
        /// by a null entry. Parsing then goes on, so the entity is always built and added to the
        /// database, even when the result reports failure.
        /// </summary>
        public static (bool, IfcBase) TrySolarDeviceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool success = true;
            // A short list counts as unset trailing fields: with data.Count of 5, indexes 5 to 9
            // are all parsed from "$".
            s = data.Count > 1 ? data[1] : "$";
            if( false == ImportIO.TryFromIfcString(s, out Entry<IfcId> fromIfcString2)) {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                fromIfcString2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            if( false == ImportIO.TryFromIfcString(s, out Entry<IfcId> fromIfcString3)) {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                fromIfcString3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            if( false == ImportIO.TryFromIfcString(s, out Entry<IfcId> fromIfcString4)) {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                fromIfcString4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 4 ? data[4] : "$";
            if( false == ImportIO.TryFromIfcString(s, out Entry<IfcId> fromIfcString5)) {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                fromIfcString5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 5 ? data[5] : "$";
            if( false == ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> fromIfcString6)) {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // Unparsable collections fall back to a null entry that still holds an empty
                // collection, so later code that reads the value does not see a missing list.
                fromIfcString6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = data.Count > 6 ? data[6] : "$";
            if( false == ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> fromIfcString7)) {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDeviceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                fromIfcString7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = data.Count > 7 ? data[7] : "$";
            if( false == ImportIO.TryFromIfcString(s, out Entry<IfcId> fromIfcString8)) {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                fromIfcString8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 8 ? data[8] : "$";
            if( false == ImportIO.TryFromIfcString(s, out Entry<IfcId> fromIfcString9)) {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDeviceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                fromIfcString9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = data.Count > 9 ? data[9] : "$";
            if( false == ImportIO.TryFromIfcString(s, out Entry<IfcSolarDeviceTypeEnum> fromIfcString10)) {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSolarDeviceType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcSolarDeviceTypeEnum> from " + s);
                // An enum that fails to parse becomes a null entry holding
                // IfcSolarDeviceTypeEnum.NULL.
                fromIfcString10 = new Entry<IfcSolarDeviceTypeEnum>(DataEntry.Null, IfcSolarDeviceTypeEnum.NULL);
            }
            // The caller gets the built object and the success flag together, so it can tell when
            // the object holds null replacements for bad fields.
            return (success, new IfcSolarDeviceType(database, id, globalId_1, fromIfcString2, fromIfcString3, fromIfcString4, fromIfcString5, fromIfcString6, fromIfcString7, fromIfcString8, fromIfcString9, fromIfcString10));
        }

        /// <summary>
        /// Writes the record as "#id= IFCSOLARDEVICETYPE(...);" with fields in the order the parser
        /// reads them. Name, Description, ApplicableOccurrence, Tag and ElementType are written
        /// through SelectToIfcString with the database, and the others are written directly.
        /// </summary>
        public override string ToString() { return ""
            + IfcId.ToIfcString() + "= IFCSOLARDEVICETYPE("
            + GlobalId.ToIfcString()
            + ","
            + OwnerHistory.ToIfcString()
            + ","
            + Name.SelectToIfcString(Database)
            + ","
            + Description.SelectToIfcString(Database)
            + ","
            + ApplicableOccurrence.SelectToIfcString(Database)
            + ","
            + HasPropertySets.ToIfcString()
            + ","
            + RepresentationMaps.ToIfcString()
            + ","
            + Tag.SelectToIfcString(Database)
            + ","
            + ElementType.SelectToIfcString(Database)
            + ","
            + PredefinedType.ToIfcString()
            + ");";
        }

        /// <summary>
        /// PredefinedType is an enum and holds no ids, so the base list is complete.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Translates each id-bearing field through map into ids for the other database. GlobalId
        /// and PredefinedType are passed on unchanged. The public constructor recomputes the
        /// content hash and registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var IfcId_980612C_0 = IfcId.IfcIdCopy(map);
            var OwnerHistory_980612C_1 = OwnerHistory.IfcIdCopy(map);
            var Name_980612C_2 = Name.IfcIdCopy(map);
            var Description_980612C_3 = Description.IfcIdCopy(map);
            var ApplicableOccurrence_980612C_4 = ApplicableOccurrence.IfcIdCopy(map);
            var HasPropertySets_980612C_5 = HasPropertySets.IfcIdCopy(map);
            var RepresentationMaps_980612C_6 = RepresentationMaps.IfcIdCopy(map);
            var Tag_980612C_7 = Tag.IfcIdCopy(map);
            var ElementType_980612C_8 = ElementType.IfcIdCopy(map);
            new IfcSolarDeviceType(other, IfcId_980612C_0, GlobalId, OwnerHistory_980612C_1, Name_980612C_2, Description_980612C_3, ApplicableOccurrence_980612C_4, HasPropertySets_980612C_5, RepresentationMaps_980612C_6, Tag_980612C_7, ElementType_980612C_8, PredefinedType);
        }

        /// <summary>
        /// Identity check: the same GlobalId and OwnerHistory, followed by the content check.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcSolarDeviceType IfcSolarDeviceType_44EEA62_2)) return false;
            if (GlobalId != IfcSolarDeviceType_44EEA62_2.GlobalId ) return false;
            if (OwnerHistory != IfcSolarDeviceType_44EEA62_2.OwnerHistory) return false;
            return SameContent(IfcSolarDeviceType_44EEA62_2);
        }

        /// <summary>
        /// HasPropertySets is compared with the set comparison ContentEqualsExpressSet, while
        /// RepresentationMaps uses ContentEquals, and ComputeContentHash uses the same split of
        /// AddExpressSet and Add.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcSolarDeviceType IfcSolarDeviceType_44EEA62_2)) return false;
            if (Name != IfcSolarDeviceType_44EEA62_2.Name) return false;
            if (Description != IfcSolarDeviceType_44EEA62_2.Description) return false;
            if (ApplicableOccurrence != IfcSolarDeviceType_44EEA62_2.ApplicableOccurrence) return false;
            if (!HasPropertySets.ContentEqualsExpressSet(IfcSolarDeviceType_44EEA62_2.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(IfcSolarDeviceType_44EEA62_2.RepresentationMaps)) return false;
            if (Tag != IfcSolarDeviceType_44EEA62_2.Tag) return false;
            if (ElementType != IfcSolarDeviceType_44EEA62_2.ElementType) return false;
            if (PredefinedType != IfcSolarDeviceType_44EEA62_2.PredefinedType) return false;
            return true;
        }

        /// <summary>
        /// Adds the fields in the same order and with the same set or list treatment as
        /// SameContent, and returns crc.Inverse as the hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSolarDeviceTypeEnum> predefinedType_10)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The entry state byte is always added, and the enum byte only when a value is
            // present, so an unset PredefinedType and a set one produce different input.
            crc.Add((byte)predefinedType_10.Data);
            if(predefinedType_10.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_10.Value); 
            return crc.Inverse;
        }

        /// <summary>Returns an enumerator that iterates over roots to which this item adds on to. This would be for example IfcWallType to which IfcProperty is one of.HasPropertySets.</summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // A solar device type is not an add-on to any other entity, so it names no roots.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this hash goes through the ids in Database with AddDeepHash, so
        /// the result depends on the referenced entities and not on the raw id numbers. It then
        /// adds a hash of the add-ons recorded under this entity's IfcId.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value); 
            // Uses null when no add-on map is given or this entity has no entry in it.
            List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> foundAddOns) ? foundAddOns : null;
            crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return crc.Inverse; 
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            // Walks the same fields as DeepHash, resolving each side's references in its own
            // database, so entities from two different databases can be compared.
            if (!(item is  IfcSolarDeviceType typedItem)) return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
            if (false == ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns)) return false;
            if (false == ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns)) return false;
            if (false == ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns)) return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns)) return false;
            if (false == ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns)) return false;
            // The enum holds no references, so plain equality is enough.
            if (PredefinedType != typedItem.PredefinedType) return false;
            // Each side looks up its add-on list under its own IfcId in its own map, and gets null
            // when the map or the entry is missing.
            List<IfcId> thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> foundThisAddOns) ? foundThisAddOns : null;
            List<IfcId> itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> foundItemAddOns) ? foundItemAddOns : null;
           return SharedDeepComparison.DeepEqualsExpressSet(
                Database, thisAddOns2, thisAddOns,
                typedItem.Database, itemAddOns2, itemAddOns, true 
            );
         }
    }
    #endregion

}
#pragma warning restore
