/*
 * Models an actuator element that adds one enumerated PredefinedType to the attributes handled by
 * IfcDistributionControlElement, and keeps each instance registered in an IfcDatabase. Instances
 * come from TryActuatorFromIfcString during import, from Spawn (which refuses a guid already
 * present), or from AddCopyTo into another database, and the public constructor registers each
 * one. The content hash, SameContent, DeepHash and DeepEquals cover the descriptive attributes and
 * PredefinedType but leave out GlobalId and OwnerHistory, which only SameData adds. ToString
 * writes the attributes back in the same positional order that the parser reads them.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;

    public sealed class IfcActuator : IfcDistributionControlElement
    {
        /// <summary>
        /// Enumerated subtype that carries no reference, so ReferencedIfcIds ignores it and
        /// AddCopyTo passes it through unchanged.
        /// </summary>
        public readonly Entry<IfcActuatorTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcActuator;
        }

        /// <summary>
        /// Registering constructor: hashes only the content attributes (not the guid or owner
        /// history), passes everything to the private constructor, then adds the instance to
        /// database.
        /// </summary>
        public IfcActuator(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcActuatorTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Non-registering constructor that hands the shared attributes and the precomputed hash to
        /// the base class.
        /// </summary>
        private IfcActuator(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcActuatorTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Identity here is the guid rather than the content. A guid already mapped in db throws;
        /// otherwise a new record is created with id MaxIfcId()+1 and registered, so a highest id
        /// of 40 gives 41.
        /// </summary>
        public static IfcActuator Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcActuatorTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcActuator.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcActuator(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Reads positions 1 to 8; index 0 is not read here because the guid arrives as globalId_1.
        /// A missing position reads as "$", and each failure logs a warning, clears the flag and
        /// substitutes a Null entry, so a registered object is returned even when the flag is
        /// false.
        /// </summary>
        public static (bool, IfcBase) TryActuatorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string text;
            bool item = true;
            text = ((1 < data.Count) ? data[1] : "$");
            Entry<IfcId> entry;
            if (!ImportIO.TryFromIfcString(text, out entry))
            {
                item = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                entry = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((2 < data.Count) ? data[2] : "$");
            Entry<IfcId> entry2;
            if (!ImportIO.TryFromIfcString(text, out entry2))
            {
                item = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                entry2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((3 < data.Count) ? data[3] : "$");
            Entry<IfcId> entry3;
            if (!ImportIO.TryFromIfcString(text, out entry3))
            {
                item = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                entry3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((4 < data.Count) ? data[4] : "$");
            Entry<IfcId> entry4;
            if (!ImportIO.TryFromIfcString(text, out entry4))
            {
                item = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                entry4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((5 < data.Count) ? data[5] : "$");
            Entry<IfcId> entry5;
            if (!ImportIO.TryFromIfcString(text, out entry5))
            {
                item = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                entry5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((6 < data.Count) ? data[6] : "$");
            Entry<IfcId> entry6;
            if (!ImportIO.TryFromIfcString(text, out entry6))
            {
                item = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                entry6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((7 < data.Count) ? data[7] : "$");
            Entry<IfcId> entry7;
            if (!ImportIO.TryFromIfcString(text, out entry7))
            {
                item = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                entry7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((8 < data.Count) ? data[8] : "$");
            Entry<IfcActuatorTypeEnum> entry8;
            if (!ImportIO.TryFromIfcString(text, out entry8))
            {
                item = false;
                Messages.Handle(Messages.Type.Warning, "IfcActuator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcActuatorTypeEnum> from " + text);
                entry8 = new Entry<IfcActuatorTypeEnum>(DataEntry.Null, IfcActuatorTypeEnum.NULL);
            }
            // entry through entry8 are passed positionally: entry (data[1]) becomes OwnerHistory,
            // entry2 to entry7 become Name through Tag, and entry8 (data[8]) becomes
            // PredefinedType.
            return (item, new IfcActuator(database, id, globalId_1, entry, entry2, entry3, entry4, entry5, entry6, entry7, entry8));
        }

        public override string ToString()
        {
            // Emits GlobalId first, then the other attributes in parser order. Name, Description,
            // ObjectType and Tag go through SelectToIfcString with the database, while
            // OwnerHistory, ObjectPlacement, Representation and the enum use plain ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCACTUATOR(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// PredefinedType adds no ids, so the referenced set is exactly the base class's.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Translates the record's own id and all seven references through map, while GlobalId and
        /// PredefinedType are copied unchanged. The registering constructor inserts the copy into
        /// other without the guid check that Spawn makes.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> entry = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> entry2 = Name.IfcIdCopy(map);
            Entry<IfcId> entry3 = Description.IfcIdCopy(map);
            Entry<IfcId> entry4 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> entry5 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> entry6 = Representation.IfcIdCopy(map);
            Entry<IfcId> entry7 = Tag.IfcIdCopy(map);
            new IfcActuator(other, id, GlobalId, entry, entry2, entry3, entry4, entry5, entry6, entry7, PredefinedType);
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory equality on top of SameContent, so two records with
        /// identical content but different guids have the same content yet not the same data.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcActuator ifcActuator && GlobalId == ifcActuator.GlobalId && OwnerHistory == ifcActuator.OwnerHistory)
            {
                return SameContent(ifcActuator);
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcActuator ifcActuator && Name == ifcActuator.Name && Description == ifcActuator.Description && ObjectType == ifcActuator.ObjectType && ObjectPlacement == ifcActuator.ObjectPlacement && Representation == ifcActuator.Representation && Tag == ifcActuator.Tag)
            {
                return PredefinedType == ifcActuator.PredefinedType;
            }
            return false;
        }

        /// <summary>
        /// GlobalId and OwnerHistory are not hashed, so records that differ only in them share a
        /// hash. The enum always contributes its flag byte, and its value byte only when a value is
        /// set.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcActuatorTypeEnum> predefinedType_9)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_9.Value);
            }
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids; the add-on lists used by DeepHash and DeepEquals come from the addOns
        /// maps the caller supplies.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the same attributes in the same order as ComputeContentHash but follows each
        /// reference into Database and addOns, then appends the hash of this id's add-on list,
        /// passing null when addOns lacks the id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, (addOns != null && addOns.TryGetValue(IfcId, out var value)) ? value : null, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares Name through Tag deeply, then PredefinedType, then the two add-on lists,
        /// returning false at the first mismatch. GlobalId and OwnerHistory are not compared, so
        /// otherwise equal actuators with different guids match.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcActuator ifcActuator))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcActuator.Database, ifcActuator.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcActuator.Database, ifcActuator.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, ifcActuator.Database, ifcActuator.ObjectType, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, ifcActuator.Database, ifcActuator.ObjectPlacement, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, ifcActuator.Database, ifcActuator.Representation, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifcActuator.Database, ifcActuator.Tag, itemAddOns))
            {
                return false;
            }
            if (PredefinedType != ifcActuator.PredefinedType)
            {
                return false;
            }
            List<IfcId> value;
            // A missing map or a missing key yields null rather than an empty list, and
            // DeepEqualsExpressSet receives that null as is.
            List<IfcId> thisReferences = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out value)) ? value : null);
            List<IfcId> value2;
            List<IfcId> thatReferences = ((itemAddOns != null && itemAddOns.TryGetValue(ifcActuator.IfcId, out value2)) ? value2 : null);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisReferences, thisAddOns, ifcActuator.Database, thatReferences, itemAddOns, true);
        }
    }
}
