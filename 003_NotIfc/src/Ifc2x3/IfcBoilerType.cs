/*
 * Models an IFC 2x3 boiler type stored in an IfcDatabase and moves it between STEP text, the
 * database and other databases. Objects come from parsed attribute strings, from Spawn (which
 * rejects a GlobalId already in the database), or from AddCopyTo with remapped ids. The public
 * constructor computes a CRC32 content hash over every attribute except GlobalId and OwnerHistory
 * and then registers the object. The private constructor takes a precomputed hash and does not
 * register. SameData adds GlobalId and OwnerHistory checks on top of SameContent, while DeepHash
 * and DeepEquals pass each reference through the database together with the add-on map, and also
 * fold in this object's own add-on list.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using static ImportIO;
using static NotIfc.SharedDeepComparison;

namespace NotIfc.Ifc2x3
{
    /// <summary>A type of boiler, which can be referenced either indirectly by an IfcProduct occurrence or directly by an object type instance.</summary>
    /// <remarks><para>A boiler is an energy conversion device that converts chemical energy of a fuel into heat representing high temperature heat transfer media such as (superheated) steam or hot water.</para>
    /// <para>HISTORY: New entity in IFC Release 2x.</para></remarks>
    public sealed class IfcBoilerType : IfcEnergyConversionDeviceType
    {
        /// <summary>Identifies the predefined types of a boiler from which the type required may be set</summary>
        public readonly Entry<IfcBoilerTypeEnum> PredefinedType;

        /// <summary>
        /// Returns the class tag for this entity so callers can tell its concrete type without a
        /// type test.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBoilerType;
        }

        // constructor used in code

        /// <summary>Constructor.</summary>
        public IfcBoilerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10) :
         this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5,
             hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
             ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
             tag_8, elementType_9, predefinedType_10))
        {
            // Registration happens only here, after the chained private constructor has assigned
            // PredefinedType, so the object is complete when the database first sees it.
            AddToDatabase();
        }

        /// <summary>Private constructor used in copy constructor and database construction when contentHash is known.</summary>
        private IfcBoilerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10, uint contentHash) :
         base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5,
             hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            // PredefinedType is the only field this class adds; the base constructor receives the
            // inherited attributes and the already computed hash.
            PredefinedType = predefinedType_10;
        }

        //  construct and check version

        /// <summary>Factory method that checks if the GlobalId is unused and spawns IfcBoilerType.</summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static IfcBoilerType Spawn(
            IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10)
        {
            // A GlobalId that is already mapped to an id makes Spawn throw a plain Exception
            // instead of returning the existing object.
            IfcId? exists = db.GetIfcIdForGuid(globalId_1);
            if (exists != null) throw new Exception("IfcBoilerType.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one past the current maximum, for example 121 when the highest id is
            // 120. The public constructor then hashes and registers the object.
            return new IfcBoilerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1,
                ownerHistory_2, name_3, description_4, applicableOccurrence_5,
                hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        // import helper

        public static (bool, IfcBase) TryBoilerTypeFromIfcString(IfcDatabase database,
            IfcId id, QGuid globalId_1, List<string> data)
        {
            // The data list is indexed by attribute position. Index 0 is the GlobalId, which the
            // caller has already parsed into globalId_1, so parsing starts at index 1.
            bool success = true;
            string attr;
            // Attributes missing from the end of the list are read as "$", the STEP unset marker.
            // For example, a list of 5 strings leaves indexes 5 to 9 all as "$".
            attr = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> ownerHistory_2))
            {
                // A parse failure clears success, logs an error and substitutes a null entry.
                // Parsing then continues, so every bad attribute is reported in a single pass.
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBoilerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + attr);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            attr = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBoilerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + attr);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            attr = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBoilerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + attr);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            attr = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBoilerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + attr);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            attr = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(attr, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBoilerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + attr);
                // Collection attributes fall back to the shared empty id collection rather than a
                // null collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            attr = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(attr, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBoilerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + attr);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            attr = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBoilerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + attr);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            attr = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBoilerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + attr);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            attr = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(attr, out Entry<IfcBoilerTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.ERROR,
                    "IfcBoilerType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcBoilerTypeEnum> from " + attr);
                // The enum attribute falls back to its NULL member with a Null data state.
                predefinedType_10 = new Entry<IfcBoilerTypeEnum>(DataEntry.Null, IfcBoilerTypeEnum.NULL);
            }
            // The object is constructed, and therefore registered, even when success is false; the
            // caller decides what to do from the flag.
            return (success, new IfcBoilerType(database, id, globalId_1, ownerHistory_2, name_3, description_4,
                applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Builds the STEP line in attribute order. Name, Description, ApplicableOccurrence,
            // Tag and ElementType are written through SelectToIfcString with the database, while
            // GlobalId, OwnerHistory, both collections and the enum are written directly.
            return IfcId.ToIfcString() + "= IFCBOILERTYPE(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ApplicableOccurrence.SelectToIfcString(Database) + "," +
                HasPropertySets.ToIfcString() + "," +
                RepresentationMaps.ToIfcString() + "," +
                Tag.SelectToIfcString(Database) + "," +
                ElementType.SelectToIfcString(Database) + "," +
                PredefinedType.ToIfcString() + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum value and holds no ids, so the base list of references is
            // complete.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The map translates ids in this database into ids in other. Every reference,
            // including this object's own id, goes through it, while GlobalId and PredefinedType
            // are copied unchanged.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            // The public constructor hashes the copy and registers it in other, so the returned
            // instance is not needed.
            new IfcBoilerType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5,
                hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        public override bool SameData(IIfcBase item)
        {
            // SameData matches only when GlobalId and OwnerHistory agree and SameContent also
            // holds.
            if (item != null)
                if (item is IfcBoilerType o)
                    if (GlobalId == o.GlobalId)
                        if (OwnerHistory == o.OwnerHistory)
                            return SameContent(o);
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares the same fields that ComputeContentHash covers. HasPropertySets uses the
            // EXPRESS set comparison and RepresentationMaps uses plain ContentEquals, the same
            // split the hash makes between AddExpressSet and Add.
            if (item != null)
                if (item is IfcBoilerType o)
                    if (Name == o.Name)
                        if (Description == o.Description)
                            if (ApplicableOccurrence == o.ApplicableOccurrence)
                                if (HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets))
                                    if (RepresentationMaps.ContentEquals(o.RepresentationMaps))
                                        if (Tag == o.Tag)
                                            if (ElementType == o.ElementType)
                                                if (PredefinedType == o.PredefinedType)
                                                    return true;
            return false;
        }

        // --- DatabaseConstruction

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcBoilerTypeEnum> predefinedType_10)
        {
            // The content hash leaves out GlobalId and OwnerHistory, so two objects that differ
            // only in those attributes hash alike.
            Crc32 hashCode = new Crc32();
            hashCode.Add(name_3);
            hashCode.Add(description_4);
            hashCode.Add(applicableOccurrence_5);
            // Property sets are hashed with the set variant, mirroring ContentEqualsExpressSet in
            // SameContent.
            hashCode.AddExpressSet(hasPropertySets_6);
            hashCode.Add(representationMaps_7);
            hashCode.Add(tag_8);
            hashCode.Add(elementType_9);
            // The data state byte is always added, but the enum value is added only when the state
            // is Value, so null and unset entries hash by their state alone.
            hashCode.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) hashCode.Add((byte)predefinedType_10.Value);
            // The Inverse of the CRC accumulator is the value returned as the hash.
            return hashCode.Inverse;
        }

        // --- AddOn

        public override IEnumerable<IfcId> AddOnTo() { 
            // A boiler type is never an add-on to another object, so this returns an empty
            // sequence.
            return Enumerable.Empty<IfcId>(); }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Each reference is handed to AddDeepHash with the database and the add-on map, in the
            // same order and with the same set/non-set split that DeepEquals uses.
            Crc32 hashCode = new Crc32();
            hashCode.AddDeepHash((IfcDataStorage)Database, Name, addOns);
            hashCode.AddDeepHash((IfcDataStorage)Database, Description, addOns);
            hashCode.AddDeepHash((IfcDataStorage)Database, ApplicableOccurrence, addOns);
            hashCode.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hashCode.AddDeepHash((IfcDataStorage)Database, RepresentationMaps, addOns);
            hashCode.AddDeepHash((IfcDataStorage)Database, Tag, addOns);
            hashCode.AddDeepHash((IfcDataStorage)Database, ElementType, addOns);
            // The enum is hashed the same way as in ComputeContentHash: state byte first, then the
            // value byte only for a Value state.
            hashCode.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hashCode.Add((byte)PredefinedType.Value);

            // The add-on list stored under this object's id is folded in as a set. When the map is
            // null or has no entry for this id, a null list is passed instead.
            List<IfcId>? thisaddon = null;
            if ((addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId>? ta)) thisaddon = ta;
            hashCode.Add(Database.DeepHashExpressSet(thisaddon, addOns, true));

            return hashCode.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Fields are compared in the same order as DeepHash, and the method returns false at
            // the first mismatch.
            if (item == null) return false;
            if (!(item is IfcBoilerType)) return false;
            var o = item as IfcBoilerType;
            if (!((IfcDataStorage)Database).DeepEquals(Name, thisAddOns, (IfcDataStorage)o.Database, o.Name, itemAddOns)) return false;
            if (!((IfcDataStorage)Database).DeepEquals(Description, thisAddOns, (IfcDataStorage)o.Database, o.Description, itemAddOns)) return false;
            if (!((IfcDataStorage)Database).DeepEquals(ApplicableOccurrence, thisAddOns, (IfcDataStorage)o.Database, o.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns)) return false;
            if (!((IfcDataStorage)Database).DeepEquals(RepresentationMaps, thisAddOns, (IfcDataStorage)o.Database, o.RepresentationMaps, itemAddOns)) return false;
            if (!((IfcDataStorage)Database).DeepEquals(Tag, thisAddOns, (IfcDataStorage)o.Database, o.Tag, itemAddOns)) return false;
            if (!((IfcDataStorage)Database).DeepEquals(ElementType, thisAddOns, (IfcDataStorage)o.Database, o.ElementType, itemAddOns)) return false;
            // PredefinedType holds no reference, so it is compared directly with !=.
            if (PredefinedType != o.PredefinedType) return false;

            // Each side looks up its add-on list by its own id in its own map, and the two lists
            // are compared as a set.
            List<IfcId>? thisaddon = null;
            if ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId>? ta)) thisaddon = ta;
            List<IfcId>? itemaddon = null;
            if ((itemAddOns != null) && itemAddOns.TryGetValue(o.IfcId, out List<IfcId>? oa)) itemaddon = oa;
            if (!Database.DeepEqualsExpressSet(thisaddon, thisAddOns, o.Database, itemaddon, itemAddOns, true)) return false;

            return true;
        }
    }
}
