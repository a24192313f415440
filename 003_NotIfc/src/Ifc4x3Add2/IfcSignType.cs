/*
 * Represents a sign type entity that adds a PredefinedType enum to the attributes inherited from
 * IfcElementComponentType. The public constructor computes the content hash once, passes it to the
 * private constructor, then registers the finished object in its database. Spawn picks the next
 * free id and rejects a known GlobalId, while TrySignTypeFromIfcString builds the entity from
 * positional attribute strings and ToString writes it back as a STEP line. AddCopyTo rebuilds the
 * entity in another database with remapped ids, and SameData, SameContent, DeepHash and DeepEquals
 * compare entities at growing depth.
 */
using Obtevia;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// IfcSignType.
    /// </summary>
    public sealed class IfcSignType : IfcElementComponentType
    {
        /// <summary>
        /// Set once in the private constructor; it feeds ComputeContentHash, SameContent, DeepHash
        /// and DeepEquals, and because it is an enum it adds no referenced ids.
        /// </summary>
        public readonly Entry<IfcSignTypeEnum> PredefinedType;

        /// <summary>
        /// Lets callers tell the concrete entity kind apart without type checks.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSignType;
        }

        //create IfcSignType from all attributes and nested classes,
        //add it to the database (but add no nested classes, this is done elsewhere)
        //can be used by other Spawn methods from IIfcBase derived classes that use IfcSignType
        //or to spawn it directly
        public IfcSignType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSignTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }
        //extra private constructor with contentHash added (to avoid being calculated multiple times
        private IfcSignType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSignTypeEnum> predefinedType_10, uint contentHash)
            : base
            (
                database,
                id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                applicableOccurrence_5,
                hasPropertySets_6,
                representationMaps_7,
                tag_8,
                elementType_9,
                contentHash
            )
        {
            // The chained constructor, including this assignment, finishes before the public
            // constructor's body calls AddToDatabase, so the entity is registered only once
            // PredefinedType is set.
            PredefinedType = predefinedType_10;
        }

        //create IfcSignType and add it to the database
        //throw an exception if the IfcGuid is already present in the database
        //can be used by other Spawn methods from IIfcBase derived classes that use IfcSignType
        //or to spawn it directly
        public static IfcSignType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSignTypeEnum> predefinedType_10)
        {
            // A non-null id means the GlobalId already belongs to an entity in db, so a second
            // entity with that GUID is refused before any id is used up.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcSignType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum, e.g. a maximum of 120 gives 121; the
            // constructor adds the entity to db, so the next Spawn would get 122.
            return new IfcSignType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        public static (bool, IfcBase) TrySignTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string s;
            // Missing trailing entries are read as "$", the STEP unset marker; e.g. a list of 5
            // items makes indices 5 through 9 all read as "$".
            s = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> p_3;
            if (!ImportIO.TryFromIfcString(s, out p_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcSignType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                p_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> p_4;
            if (!ImportIO.TryFromIfcString(s, out p_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcSignType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                p_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> p_5;
            if (!ImportIO.TryFromIfcString(s, out p_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcSignType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                p_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> p_6;
            if (!ImportIO.TryFromIfcString(s, out p_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcSignType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                p_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> p_7;
            if (!ImportIO.TryFromIfcString(s, out p_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcSignType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // Collection attributes fall back to an empty collection, not a null one, so later
                // code can still enumerate them.
                p_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 6 < data.Count ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> p_8;
            if (!ImportIO.TryFromIfcString(s, out p_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcSignType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                p_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> p_9;
            if (!ImportIO.TryFromIfcString(s, out p_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcSignType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                p_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> p_10;
            if (!ImportIO.TryFromIfcString(s, out p_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcSignType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                p_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 9 < data.Count ? data[9] : "$";
            Entry<IfcSignTypeEnum> p_11;
            if (!ImportIO.TryFromIfcString(s, out p_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcSignType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcSignTypeEnum> from " + s);
                // The enum attribute falls back to the NULL member with a Null data tag.
                p_11 = new Entry<IfcSignTypeEnum>(DataEntry.Null, IfcSignTypeEnum.NULL);
            }
            // Parsed values are passed in the same positional order the constructor expects, so
            // the constructor also registers the entity in database.
            return (success, new IfcSignType(database, id, globalId_1, p_3, p_4, p_5, p_6, p_7, p_8, p_9, p_10, p_11));
        }

        public override string ToString()
        {
            // Produces a line of the form "#id= IFCSIGNTYPE(...);" with attributes in schema
            // order; the select-typed ones (Name, Description, ApplicableOccurrence, Tag,
            // ElementType) are written through SelectToIfcString with the Database.
            return ImportIO.ToIfcString(IfcId) + "= IFCSIGNTYPE" + "(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum, so the inherited references make up the whole list.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each stored id, including this entity's own, is translated through map with IfcIdCopy;
        /// GlobalId and PredefinedType carry no ids and are copied unchanged. The constructor call
        /// registers the copy in other, so its result needs no variable.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId i0 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> p_3 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> p_4 = Name.IfcIdCopy(map);
            Entry<IfcId> p_5 = Description.IfcIdCopy(map);
            Entry<IfcId> p_6 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> p_7 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> p_8 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> p_9 = Tag.IfcIdCopy(map);
            Entry<IfcId> p_10 = ElementType.IfcIdCopy(map);
            // ReSharper disable once ObjectCreationAsStatement
            new IfcSignType(other, i0, GlobalId, p_3, p_4, p_5, p_6, p_7, p_8, p_9, p_10, PredefinedType);
        }

        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                IfcSignType a = item as IfcSignType;
                if (a != null)
                {
                    // Identity fields are checked only here; the remaining attributes are left to
                    // SameContent, so SameData implies SameContent but not the reverse.
                    if (GlobalId == a.GlobalId && OwnerHistory == a.OwnerHistory)
                        return SameContent(a);
                }
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcSignType a = item as IfcSignType;
                if (a != null)
                {
                    // HasPropertySets uses the set form of the comparison while RepresentationMaps
                    // uses ContentEquals, the same split ComputeContentHash makes; PredefinedType
                    // is checked last.
                    if (Name == a.Name && Description == a.Description && ApplicableOccurrence == a.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(a.HasPropertySets) && RepresentationMaps.ContentEquals(a.RepresentationMaps) && Tag == a.Tag && ElementType == a.ElementType)
                        return PredefinedType == a.PredefinedType;
                }
            }
            return false;
        }

        //used by constructor
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSignTypeEnum> predefinedType_10)
        {
            // Leaves out GlobalId and OwnerHistory, just as SameContent does, so entities whose
            // content compares equal also get equal hashes.
            var newContent = new Crc32();
            ImportIO.Add(newContent, name_3);
            ImportIO.Add(newContent, description_4);
            ImportIO.Add(newContent, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(newContent, hasPropertySets_6);
            ImportExtensions.Add(newContent, representationMaps_7);
            ImportIO.Add(newContent, tag_8);
            ImportIO.Add(newContent, elementType_9);
            // The data tag byte goes in first and the enum byte only when the tag is Value, so
            // every null or unset PredefinedType hashes alike whatever its stored value.
            newContent.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                newContent.Add((byte)predefinedType_10.Value);
            // Inverse yields the finished checksum that is passed to the base constructor.
            return newContent.Inverse;
        }

        /// <summary>
        /// A sign type attaches itself to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this follows each reference into Database through AddDeepHash,
        /// so referenced entities count by content rather than by id. It then mixes in the hash of
        /// the add-ons recorded for this entity's IfcId in addOns.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Crc32();
            h.AddDeepHash(Database, Name, addOns);
            h.AddDeepHash(Database, Description, addOns);
            h.AddDeepHash(Database, ApplicableOccurrence, addOns);
            h.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            h.AddDeepHash(Database, RepresentationMaps, addOns);
            h.AddDeepHash(Database, Tag, addOns);
            h.AddDeepHash(Database, ElementType, addOns);
            h.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                h.Add((byte)PredefinedType.Value);
            List<IfcId> l_0;
            // With no addOns dictionary or no entry for this id, null is passed on as the add-on
            // list.
            l_0 = addOns != null && addOns.TryGetValue(IfcId, out var v_0) ? v_0 : null;
            h.Add(Database.DeepHashExpressSet(l_0, addOns, true));
            return h.Inverse;
        }

        /// <summary>
        /// Compares attribute by attribute across the two entities' databases and returns false at
        /// the first mismatch, in the same order DeepHash uses.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var v = item as IfcSignType;
            if (v == null)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, v.Database, v.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, v.Database, v.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, v.Database, v.ApplicableOccurrence, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, v.Database, v.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, v.Database, v.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, v.Database, v.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, v.Database, v.ElementType, itemAddOns))
                return false;
            // The enum needs no database lookup, so it is compared directly.
            if (PredefinedType != v.PredefinedType)
                return false;
            List<IfcId> l_6;
            // Add-on lists are looked up in each side's own dictionary under each side's own
            // IfcId, since the two entities may sit in different databases with different ids.
            l_6 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var v_6) ? v_6 : null;
            List<IfcId> l_7;
            l_7 = itemAddOns != null && itemAddOns.TryGetValue(v.IfcId, out var v_7) ? v_7 : null;
            // The add-on lists are compared last, with the set form of the comparison.
            return Database.DeepEqualsExpressSet(l_6, thisAddOns, v.Database, l_7, itemAddOns, true);
        }
    }
}
