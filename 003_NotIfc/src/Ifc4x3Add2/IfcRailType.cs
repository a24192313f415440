/*
 * Represents one IFCRAILTYPE record in an IfcDatabase, adding a PredefinedType enum to the
 * attributes that IfcBuiltElementType handles. Objects are created by Spawn, by
 * TryRailTypeFromIfcString or by AddCopyTo, and each of these calls the public constructor, which
 * hashes the content attributes and then registers the object with AddToDatabase. The parser reads
 * attributes by position from a list of strings, and ToString writes them back in that same order.
 * SameContent, ComputeContentHash, DeepHash and DeepEquals all walk the same eight attributes in
 * the same order, so changing or adding an attribute means changing each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;  using NotIfc.Ifc4x3Add2;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
    public sealed class IfcRailType : IfcBuiltElementType {
        /// <summary>
        /// Set once in the private constructor. Because it is an enum value and not an id, it is
        /// hashed and compared by value, and AddCopyTo copies it unchanged.
        /// </summary>
        public readonly Entry<IfcRailTypeEnum> PredefinedType;

        public override IfcClassId ClassId() {
            return IfcClassId.IfcRailType;
        }

        /// <summary>
        /// Computes the content hash before the object exists because the base constructor takes it
        /// as an argument. GlobalId and OwnerHistory are left out of the hash, so two rail types
        /// that differ only in those get the same content hash.
        /// </summary>
        public IfcRailType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Runs after the base and private constructor bodies have set every field, so
            // PredefinedType is already assigned when the object becomes visible in the database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes the precomputed hash and only assigns fields without registering the object. It is
        /// reached only through the public constructor.
        /// </summary>
        private IfcRailType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Returns a new NotIfc.Ifc4x3Add2.IfcRailType object that is associated to a database. After this method the IfcRailType can be accessed from its database.
        /// </summary>
        public static IfcRailType Spawn(IfcDatabase db, QGuid globalId_1,
            Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailTypeEnum> predefinedType_10)
        {
            // A guid may appear only once per database. A duplicate throws before any id is taken,
            // so nothing is added.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcRailType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum; for example, a database whose highest
            // id is 41 gives 42. The public constructor then adds the object to db.
            return new IfcRailType(db, new IfcId(db.MaxIfcId() + 1), globalId_1,
                ownerHistory_2, name_3, description_4,
                applicableOccurrence_5, hasPropertySets_6, representationMaps_7,
                tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Builds an object from attribute strings, reading attribute i from data[i] for i from 1
        /// to 9. data[0] is not read because the guid comes in as globalId_1. Indices past the end
        /// of the list read as "$"; for example, a list of 5 strings leaves attributes 5 to 9 to be
        /// parsed from "$". A field that fails to parse is reported through Messages, replaced with
        /// a null entry and clears valid. The remaining fields are still parsed, so every failure
        /// is reported in one pass.
        /// </summary>
        public static (bool, IfcBase) TryRailTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
        {
            string stringData;
            bool valid = true;

            stringData = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(stringData, out ownerHistory_2)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(stringData, out name_3)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(stringData, out description_4)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 4 ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(stringData, out applicableOccurrence_5)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 5 ? data[5] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(stringData, out hasPropertySets_6)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + stringData);
                // Collection attributes fall back to the shared empty collection rather than
                // IfcId.Null, so the entry still holds a collection, one with no items.
                hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            stringData = data.Count > 6 ? data[6] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(stringData, out representationMaps_7)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + stringData);
                representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            stringData = data.Count > 7 ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(stringData, out tag_8)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 8 ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(stringData, out elementType_9)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 9 ? data[9] : "$";
            Entry<IfcRailTypeEnum> predefinedType_10;
            if (!ImportIO.TryFromIfcString(stringData, out predefinedType_10)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcRailTypeEnum> from " + stringData);
                // An unparsable enum becomes a Null entry holding the NULL member, so
                // ComputeContentHash adds only its state byte.
                predefinedType_10 = new Entry<IfcRailTypeEnum>(DataEntry.Null, IfcRailTypeEnum.NULL);
            }
            // The object is constructed, and so added to the database, even when valid is false.
            // The caller decides from the flag what to do with it.
            return (valid, new IfcRailType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the record in the same attribute order that TryRailTypeFromIfcString reads. Name,
        /// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
        /// the database. The guid, OwnerHistory, both collections and the enum use plain
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCRAILTYPE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// PredefinedType holds no id, so the inherited list of referenced ids is returned
        /// unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates this object in other, translating every id through map, including the object's
        /// own id. GlobalId and PredefinedType are carried over unchanged. The copy registers
        /// itself in other through the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id_1 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            new IfcRailType(other, id_1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// GlobalId and OwnerHistory must match before the remaining attributes are handed to
        /// SameContent. A null item or one that is not an IfcRailType is never equal.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            var typed = item as IfcRailType;
            if (typed == null)
                return false;
            if (GlobalId != typed.GlobalId)
                return false;
            if (OwnerHistory != typed.OwnerHistory)
                return false;
            return SameContent(typed);
        }

        /// <summary>
        /// Covers exactly the attributes that feed ComputeContentHash, in the same order.
        /// HasPropertySets uses the set comparison and RepresentationMaps the plain collection
        /// comparison, the same split the hash uses.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var typed = item as IfcRailType;
            if (typed == null)
                return false;
            if (Name != typed.Name)
                return false;
            if (Description != typed.Description)
                return false;
            if (ApplicableOccurrence != typed.ApplicableOccurrence)
                return false;
            if (!HasPropertySets.ContentEqualsExpressSet(typed.HasPropertySets))
                return false;
            if (!RepresentationMaps.ContentEquals(typed.RepresentationMaps))
                return false;
            if (Tag != typed.Tag)
                return false;
            if (ElementType != typed.ElementType)
                return false;
            if (PredefinedType != typed.PredefinedType)
                return false;
            return true;
        }

        /// <summary>
        /// Feeds each content attribute into a CRC32 in a fixed order and returns crc.Inverse. The
        /// enum contributes its data-state byte, plus its value byte only when the state is
        /// DataEntry.Value. For example, a set PredefinedType adds two bytes and a Null one adds
        /// one byte.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailTypeEnum> predefinedType_10)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids, because this type does not attach itself as an add-on to any other
        /// object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the order of ComputeContentHash, but passes each reference through AddDeepHash
        /// together with the database, using the set variant for HasPropertySets. It then hashes
        /// the add-on list stored under this object's id. That list is null when addOns is null or
        /// has no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            List<IfcId> addOns_ = (addOns != null && addOns.TryGetValue(this.IfcId, out var value)) ? value : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Returns false at the first differing attribute. Reference attributes are compared across
        /// both databases with DeepEquals, HasPropertySets with DeepEqualsExpressSet, and the enum
        /// by value.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var typed = item as IfcRailType;
            if (typed == null)
                return false;
            if (!Database.DeepEquals(this.Name, thisAddOns, typed.Database, typed.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(this.Description, thisAddOns, typed.Database, typed.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(this.ApplicableOccurrence, thisAddOns, typed.Database, typed.ApplicableOccurrence, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, typed.Database, typed.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(this.RepresentationMaps, thisAddOns, typed.Database, typed.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(this.Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(this.ElementType, thisAddOns, typed.Database, typed.ElementType, itemAddOns))
                return false;
            if (this.PredefinedType != typed.PredefinedType)
                return false;
            // Each side looks up its add-on list under its own id, taking null when the dictionary
            // or the entry is missing. Both lists must match for the objects to be equal.
            List<IfcId> thisAddOns_ = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var value)) ? value : null;
            List<IfcId> itemAddOns_ = (itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var value_)) ? value_ : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns_, thisAddOns, typed.Database, itemAddOns_, itemAddOns, true))
                return false;
            return true;
        }
    }
}
