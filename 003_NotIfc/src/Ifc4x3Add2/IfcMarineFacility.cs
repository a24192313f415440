/*
 * Represents a marine facility: the attributes inherited from IfcFacility plus a PredefinedType
 * enum entry. Instances come from the public constructor, from Spawn, or from the parser, and each
 * path registers the object in its database. Spawn refuses a global id the database already holds.
 * The parser reads attribute fields 1 to 9 and receives the global id separately. The content
 * hash, SameContent and the deep comparisons use the eight attributes from Name to PredefinedType
 * and leave out GlobalId and OwnerHistory, which only SameData checks. ToString writes every
 * attribute, and AddCopyTo copies every attribute into another database, remapping only the
 * references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMarineFacility : IfcFacility
    {
        /// <summary>
        /// Not a reference, so it is hashed as bytes and copied unchanged by AddCopyTo rather than
        /// remapped through the id map.
        /// </summary>
        public readonly Entry<IfcMarineFacilityTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcMarineFacility; }
        
        /// <summary>
        /// Hashes only the content attributes, without GlobalId and OwnerHistory, then registers
        /// the object. Two facilities that differ only in global id or owner history therefore get
        /// the same content hash.
        /// </summary>
        public IfcMarineFacility(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcMarineFacilityTypeEnum> predefinedType_10) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10, ComputeContentHash(
                name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10
            )) { AddToDatabase(); }
        
        /// <summary>
        /// Passes everything, including the precomputed hash, to IfcFacility and sets the one extra
        /// field without registering the object.
        /// </summary>
        IfcMarineFacility(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcMarineFacilityTypeEnum> predefinedType_10, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash)
        {
            // Assigned after the base constructor has run with a hash that already covers this
            // value.
            PredefinedType = predefinedType_10;
        }
    
        /// <summary>
        /// Unlike IfcMappedItem.Spawn, no lookup by content is made; the global id must be new. The
        /// id is one above the current maximum, and the public constructor registers the object.
        /// </summary>
        public static IfcMarineFacility Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcMarineFacilityTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                // The check runs before any object is created, so a rejected call constructs
                // nothing.
                throw new Exception("IfcMarineFacility.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcMarineFacility(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10);
        }

        /// <summary>
        /// Index 0 is not read here: the global id arrives already parsed as globalId_1, and
        /// parsing starts at index 1 with the owner history. Each missing field is read as "$". For
        /// example, a list of 8 entries leaves CompositionType and PredefinedType read from "$".
        /// </summary>
        public static (bool, IfcBase) TryMarineFacilityFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool valuesParsedCorrectly = true;
            string currentField;
            currentField = 1 < data.Count ? data[1] : "$";
            // A parse failure is logged with the entity id, replaced by a Null entry and recorded
            // in the returned flag. Later fields are still parsed, so every bad field in the
            // record is reported.
            if (!ImportIO.TryFromIfcString(currentField, out Entry<IfcId> ownerHistory_2))
            {
                valuesParsedCorrectly = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarineFacility " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + currentField);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            currentField = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(currentField, out Entry<IfcId> name_3))
            {
                valuesParsedCorrectly = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarineFacility " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + currentField);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            currentField = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(currentField, out Entry<IfcId> description_4))
            {
                valuesParsedCorrectly = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarineFacility " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + currentField);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            currentField = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(currentField, out Entry<IfcId> objectType_5))
            {
                valuesParsedCorrectly = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarineFacility " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + currentField);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            currentField = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(currentField, out Entry<IfcId> objectPlacement_6))
            {
                valuesParsedCorrectly = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarineFacility " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + currentField);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            currentField = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(currentField, out Entry<IfcId> representation_7))
            {
                valuesParsedCorrectly = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarineFacility " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + currentField);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            currentField = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(currentField, out Entry<IfcId> longName_8))
            {
                valuesParsedCorrectly = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarineFacility " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + currentField);
                longName_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            currentField = 8 < data.Count ? data[8] : "$";
            // Enum attributes use the same fallback, holding the enum's NULL member as the value
            // of the Null entry.
            if (!ImportIO.TryFromIfcString(currentField, out Entry<IfcElementCompositionEnum> compositionType_9))
            {
                valuesParsedCorrectly = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarineFacility " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + currentField);
                compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
            }
            currentField = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(currentField, out Entry<IfcMarineFacilityTypeEnum> predefinedType_10))
            {
                valuesParsedCorrectly = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMarineFacility " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcMarineFacilityTypeEnum> from " + currentField);
                predefinedType_10 = new Entry<IfcMarineFacilityTypeEnum>(DataEntry.Null, IfcMarineFacilityTypeEnum.NULL);
            }
            // The object is built and registered even when the flag is false, leaving it to the
            // caller to decide what to do with a partly parsed record.
            return (valuesParsedCorrectly, (IfcBase)(new IfcMarineFacility(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10)));
        }

        public override string ToString()
        {
            // Writes the id and then the attributes in the order of the parser's field indices 0
            // to 9. Name, Description, ObjectType and LongName go through SelectToIfcString with
            // the database. The global id, the other references and the enums use ToIfcString.
            return $"{IfcId.ToIfcString()}" +
                $"= IFCMARINEFACILITY(" +
                $"{GlobalId.ToIfcString()}," +
                $"{OwnerHistory.ToIfcString()}," +
                $"{Name.SelectToIfcString(Database)}," +
                $"{Description.SelectToIfcString(Database)}," +
                $"{ObjectType.SelectToIfcString(Database)}," +
                $"{ObjectPlacement.ToIfcString()}," +
                $"{Representation.ToIfcString()}," +
                $"{LongName.SelectToIfcString(Database)}," +
                $"{CompositionType.ToIfcString()}," +
                $"{PredefinedType.ToIfcString()}" +
            ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType holds no reference, so the references are exactly those the base
            // class reports.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// The own id and the seven reference entries are remapped through map. GlobalId,
        /// CompositionType and PredefinedType are plain values and are copied as they are, so the
        /// copy keeps the same global id in other. The public constructor registers it there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId idOther = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> longName_8 = ImportExtensions.IfcIdCopy(LongName, map);
            IfcMarineFacility itemCopy = new IfcMarineFacility(other, idOther, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, CompositionType, PredefinedType);
        }

        public override bool SameData(IIfcBase item)
        {
            // Identity check: global id and owner history must match before the content attributes
            // are compared.
            if (item is IfcMarineFacility i)
            {
                if (GlobalId != i.GlobalId) return false;
                if (OwnerHistory != i.OwnerHistory) return false;
                return SameContent(i);
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares the stored entries directly over the same eight attributes that
            // ComputeContentHash uses.
            if (item is IfcMarineFacility i)
            {
                if (Name != i.Name) return false;
                if (Description != i.Description) return false;
                if (ObjectType != i.ObjectType) return false;
                if (ObjectPlacement != i.ObjectPlacement) return false;
                if (Representation != i.Representation) return false;
                if (LongName != i.LongName) return false;
                if (CompositionType != i.CompositionType) return false;
                if (PredefinedType != i.PredefinedType) return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reference entries are added through ImportIO.Add. Each enum adds its Data marker as a
        /// byte, and adds its value byte only when Data is DataEntry.Value. For example, a Null
        /// PredefinedType adds one byte and a set one adds two, so the value held by a non-value
        /// entry never affects the hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcMarineFacilityTypeEnum> predefinedType_10)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, longName_8);
            crc.Add((byte) compositionType_9.Data);
            if (compositionType_9.Data == DataEntry.Value) crc.Add((byte) compositionType_9.Value);
            crc.Add((byte) predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte) predefinedType_10.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity attaches to nothing, so it has no add-on relations of its own.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the six references into the database instead of hashing their ids, and hashes
        /// the enums the same way as ComputeContentHash. It then folds in the add-on set for this
        /// id, or null when none is listed.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LongName, addOns);
            crc.Add((byte) CompositionType.Data);
            if (CompositionType.Data == DataEntry.Value) crc.Add((byte) CompositionType.Value);
            crc.Add((byte) PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte) PredefinedType.Value);
            List<IfcId> thisAggregates;
            if (addOns != null && addOns.TryGetValue(IfcId, out thisAggregates))
            {
                crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAggregates, addOns, true));
            }
            else
            {
                crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, null, addOns, true));
            }
            return crc.Inverse;
        }

        /// <summary>
        /// GlobalId and OwnerHistory are not compared, so facilities with different global ids can
        /// be deep-equal. References are compared by what they point to in each side's database,
        /// and enums by direct entry comparison.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcMarineFacility)) return false;
            IfcMarineFacility i = (IfcMarineFacility) item;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, i.Database, i.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, i.Database, i.LongName, itemAddOns)) return false;
            if (CompositionType != i.CompositionType) return false;
            if (PredefinedType != i.PredefinedType) return false;
            {
                List<IfcId> i1;
                // Add-on sets are compared in all four presence combinations; a side with no list
                // is passed as null, e.g. this side listed and the other absent compares the list
                // against null.
                if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out i1))
                {
                    List<IfcId> i2;
                    if (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out i2))
                    {
                        if (!SharedDeepComparison.DeepEqualsExpressSet(Database, i1, thisAddOns, i.Database, i2, itemAddOns, true)) return false;
                    }
                    else
                    {
                        if (!SharedDeepComparison.DeepEqualsExpressSet(Database, i1, thisAddOns, i.Database, null, itemAddOns, true)) return false;
                    }
                }
                else
                {
                    List<IfcId> i2;
                    if (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out i2))
                    {
                        if (!SharedDeepComparison.DeepEqualsExpressSet(Database, null, thisAddOns, i.Database, i2, itemAddOns, true)) return false;
                    }
                    else
                    {
                        if (!SharedDeepComparison.DeepEqualsExpressSet(Database, null, thisAddOns, i.Database, null, itemAddOns, true)) return false;
                    }
                }
            }
            return true;
        }
    } 
} 
