/*
 * Models one waste-terminal type record held by id in an in-memory IfcDatabase. A record is built
 * in one of three ways: by parsing a list of attribute strings, by Spawn with a fresh guid, or by
 * copying from another database. The public constructor registers every such object with its
 * database. A content hash over all attributes except GlobalId and OwnerHistory is computed before
 * construction and passed down, and SameContent compares exactly that attribute set. ToString
 * writes the attributes back in the order the parser reads them, while DeepHash and DeepEquals
 * follow referenced ids through the database and then fold in add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcWasteTerminalType : IfcFlowTerminalType
    {
        /// <summary>
        /// Enum attribute paired with its Data state; it holds no id, so AddCopyTo copies it
        /// unchanged and ReferencedIfcIds has nothing to yield for it.
        /// </summary>
        public readonly Entry<IfcWasteTerminalTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcWasteTerminalType; }

        /// <summary>
        /// Computes the content hash from attributes 3 to 10 and then calls AddToDatabase, so every
        /// object built through this constructor, including parser and copy results, ends up
        /// registered in the given database.
        /// </summary>
        public IfcWasteTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWasteTerminalTypeEnum> predefinedType_10)
          : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, IfcWasteTerminalType.ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }

        /// <summary>
        /// Only stores the hash and the fields and does not register, leaving that step to the
        /// public constructor.
        /// </summary>
        private IfcWasteTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWasteTerminalTypeEnum> predefinedType_10, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Throws when the database already maps this guid to an id rather than returning the
        /// existing object; otherwise the new id is one above the current maximum, e.g. a maximum
        /// of 41 gives id 42, and the public constructor registers it.
        /// </summary>
        public static IfcWasteTerminalType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWasteTerminalTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcWasteTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcWasteTerminalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads attributes by position: data[0] is not read because the guid arrives already
        /// parsed as globalId_1, so data[1] to data[9] map to OwnerHistory through PredefinedType.
        /// A position past the end is parsed as if it were "$", so with 5 strings HasPropertySets
        /// through PredefinedType all read "$".
        /// </summary>
        public static System.ValueTuple<bool, IfcBase> TryWasteTerminalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string ifcString;
            // ok only ever goes from true to false, so one bad attribute marks the whole record
            // while the later attributes are still parsed and reported.
            bool ok = true;
            ifcString = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(ifcString, out ownerHistory_2)) {
                ok     = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(ifcString, out name_3)) {
                ok     = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(ifcString, out description_4)) {
                ok     = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(ifcString, out applicableOccurrence_5)) {
                ok     = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 5 < data.Count ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(ifcString, out hasPropertySets_6)) {
                ok     = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString);
                // A failed collection parse falls back to the shared empty id collection, not
                // null, so later hashing and comparison still get a collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            ifcString = 6 < data.Count ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(ifcString, out representationMaps_7)) {
                ok     = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            ifcString = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(ifcString, out tag_8)) {
                ok     = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(ifcString, out elementType_9)) {
                ok     = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = 9 < data.Count ? data[9] : "$";
            Entry<IfcWasteTerminalTypeEnum> predefinedType_10;
            if (!ImportIO.TryFromIfcString(ifcString, out predefinedType_10)) {
                ok     = false;
                Messages.Handle(Messages.Type.Error, "IfcWasteTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcWasteTerminalTypeEnum> from " + ifcString);
                // A failed enum parse falls back to the NULL member with Null Data.
                predefinedType_10 = new Entry<IfcWasteTerminalTypeEnum>(DataEntry.Null, IfcWasteTerminalTypeEnum.NULL);
            }
            // The object is already registered through the public constructor even when ok is
            // false; the bool only tells the caller whether every attribute parsed.
            return (ok, new IfcWasteTerminalType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // GlobalId comes first, then the attributes in parser order. Name, Description,
            // ApplicableOccurrence, Tag and ElementType go through SelectToIfcString, which is
            // given the database; OwnerHistory, the two collections and PredefinedType use
            // ToIfcString.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCWASTETERMINALTYPE(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + ImportIO.ToIfcString(this.OwnerHistory) + "," + ImportIO.SelectToIfcString(this.Name, this.Database) + "," + ImportIO.SelectToIfcString(this.Description, this.Database) + "," + ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database) + "," + ImportIO.ToIfcString(this.HasPropertySets) + "," + ImportIO.ToIfcString(this.RepresentationMaps) + "," + ImportIO.SelectToIfcString(this.Tag, this.Database) + "," + ImportIO.SelectToIfcString(this.ElementType, this.Database) + "," + ImportIO.ToIfcString(this.PredefinedType) + ");";
        }

        /// <summary>
        /// Adds no ids of its own; PredefinedType is an enum, so only the ids the base class
        /// reports are yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // do not change format here
            foreach (var i in base.ReferencedIfcIds()) yield return i;
        } // end of ReferencedIfcIds()

        /// <summary>
        /// Builds the copy in the other database with this object's own id and every id attribute
        /// remapped through map, keeps GlobalId unchanged, and lets the public constructor register
        /// the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = this.HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = this.RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = this.Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = this.ElementType.IfcIdCopy(map);
            Entry<IfcWasteTerminalTypeEnum> predefinedType_10 = this.PredefinedType;
            new IfcWasteTerminalType(other, id, this.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Data equality requires GlobalId and OwnerHistory to match on top of SameContent; null or
        /// any other type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null) {
                IfcWasteTerminalType q = item as IfcWasteTerminalType;
                if (q != null) {
                    //    do not change format here
                    if ((this.GlobalId == q.GlobalId) && (this.OwnerHistory == q.OwnerHistory))
                        return this.SameContent(q);
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the same attributes ComputeContentHash covers. HasPropertySets goes through
        /// ContentEqualsExpressSet and RepresentationMaps through ContentEquals, matching
        /// AddExpressSet and Add in the hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null) {
                IfcWasteTerminalType q = item as IfcWasteTerminalType;
                if (q != null) {
                    //    do not change format here
                    if ((this.Name == q.Name) && (this.Description == q.Description) && (this.ApplicableOccurrence == q.ApplicableOccurrence) && this.HasPropertySets.ContentEqualsExpressSet(q.HasPropertySets) && this.RepresentationMaps.ContentEquals(q.RepresentationMaps) && (this.Tag == q.Tag) && (this.ElementType == q.ElementType)) {
                        //    do not change format here
                        if ((this.PredefinedType == q.PredefinedType)) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Feeds the attributes in SameContent's order; GlobalId and OwnerHistory are left out, so
        /// two records differing only there hash alike.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWasteTerminalTypeEnum> predefinedType_10)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            // The Data state byte comes first, and the value byte is added only for Value: a Null
            // entry adds one byte, a set value adds two, so the two cases hash differently.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this entity names nothing it is attached to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Follows the same attribute order as ComputeContentHash, but each referenced id is hashed
        /// through the database by what it points to, using addOns. The add-on list recorded for
        /// this id is then hashed as a set and folded in; that list is null when addOns is null or
        /// has no entry for this id.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(this.Database, this.Name, addOns);
            crc.AddDeepHash(this.Database, this.Description, addOns);
            crc.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
            crc.AddDeepHash(this.Database, this.RepresentationMaps, addOns);
            crc.AddDeepHash(this.Database, this.Tag, addOns);
            crc.AddDeepHash(this.Database, this.ElementType, addOns);
            //    do not change format here
            crc.Add((byte)this.PredefinedType.Data);
            if (this.PredefinedType.Data == DataEntry.Value) crc.Add((byte)this.PredefinedType.Value);
            List<IfcId> addList = (addOns != null) && addOns.TryGetValue(this.IfcId, out addList) ? addList : null;
            crc.Add(this.Database.DeepHashExpressSet(addList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks attributes in DeepHash's order and stops at the first difference. Each comparison
        /// resolves this side in this.Database and the other side in it.Database, since the two
        /// objects can live in different databases. It ends by comparing both objects' add-on lists
        /// as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            IfcWasteTerminalType it = item as IfcWasteTerminalType;
            if (it == null) return false;
            //    do not change format here
            if (!this.Database.DeepEquals(this.Name, thisAddOns, it.Database, it.Name, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Description, thisAddOns, it.Database, it.Description, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.ApplicableOccurrence, thisAddOns, it.Database, it.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, it.Database, it.HasPropertySets, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.RepresentationMaps, thisAddOns, it.Database, it.RepresentationMaps, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.Tag, thisAddOns, it.Database, it.Tag, itemAddOns)) return false;
            if (!this.Database.DeepEquals(this.ElementType, thisAddOns, it.Database, it.ElementType, itemAddOns)) return false;
            //    do not change format here
            if (this.PredefinedType != it.PredefinedType) return false;
            List<IfcId> addList = (thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out addList) ? addList : null;
            List<IfcId> itemList = (itemAddOns != null) && itemAddOns.TryGetValue(it.IfcId, out itemList) ? itemList : null;
            return this.Database.DeepEqualsExpressSet(addList, thisAddOns, it.Database, itemList, itemAddOns, true);
        }
    }
}
