/*
 * Holds one footing occurrence as an immutable record inside an IfcDatabase: the inherited
 * attributes plus an optional PredefinedType. New instances come by three routes that all end in
 * the public constructor. Spawn makes a fresh object with a new id, TryFootingFromIfcString builds
 * one from parsed STEP attribute strings, and AddCopyTo copies one into another database. That
 * constructor hashes the content attributes and then registers the object with AddToDatabase.
 * ToString writes the record back in the same attribute order the parser reads. SameData and
 * SameContent compare stored ids, while DeepHash and DeepEquals follow references and add-on lists
 * so that matching structures in different databases can compare equal.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcFooting : IfcBuiltElement
    {
        /// <summary>
        /// The only attribute this class adds to the base; its Data part says whether a value is
        /// present. It is an enum rather than an id, so AddCopyTo passes it through unchanged and
        /// every comparison checks it directly.
        /// </summary>
        public readonly Entry<IfcFootingTypeEnum> PredefinedType; // IfcFootingTypeEnum OPTIONAL
        #region IIfcBase
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFooting;
        }
        /// <summary>
        /// The content hash must exist before the base constructor runs, so it is computed as an
        /// argument of the chained call. Registration with AddToDatabase happens only here, after
        /// all fields are set, so every object made through this constructor ends up in the
        /// database.
        /// </summary>
        public IfcFooting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFootingTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Stores the fields without registering; only the public constructor adds the object to
        /// the database.
        /// </summary>
        private IfcFooting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFootingTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        /// <summary>
        /// Creates a new footing with the next free id: if MaxIfcId returns 41, the new object gets
        /// id 42. A GUID that is already in the database throws instead of creating a second entity
        /// with that GUID.
        /// </summary>
        public static IfcFooting Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFootingTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue == true)
            {
                throw new Exception("IfcFooting.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcFooting(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        /// <summary>
        /// data holds the raw attribute strings of one STEP record. Index 0 is the GlobalId, which
        /// the caller has already parsed into globalId_1, so reading starts at index 1. A failed
        /// attribute is logged, replaced by a Null entry, and parsing goes on, so one call reports
        /// every bad attribute. The object is built and registered even when success comes back
        /// false.
        /// </summary>
        public static (bool, IfcBase) TryFootingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            string str;
            // Missing trailing attributes are read as the STEP unset marker "$": with only 5
            // strings in data, indexes 5 to 8 all parse as "$".
            str = (1 < data.Count) ? (data[1]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (2 < data.Count) ? (data[2]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (3 < data.Count) ? (data[3]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (4 < data.Count) ? (data[4]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (5 < data.Count) ? (data[5]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (6 < data.Count) ? (data[6]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (7 < data.Count) ? (data[7]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (8 < data.Count) ? (data[8]) : "$";
            // The enum attribute falls back to a Null entry carrying IfcFootingTypeEnum.NULL,
            // matching the id fallbacks above.
            if (ImportIO.TryFromIfcString(str, out Entry<IfcFootingTypeEnum> predefinedType_9) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFooting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFootingTypeEnum> from " + str));
                predefinedType_9 = new Entry<IfcFootingTypeEnum>(DataEntry.Null, IfcFootingTypeEnum.NULL);
            }
            return (success, new IfcFooting(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        /// <summary>
        /// Emits the attributes in the order TryFootingFromIfcString reads them. Name, Description,
        /// ObjectType and Tag go through SelectToIfcString, which is given the database, while the
        /// plain references and the enum use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCFOOTING(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                ImportIO.ToIfcString(ObjectPlacement) + "," +
                ImportIO.ToIfcString(Representation) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + ");";
        }
        /// <summary>
        /// PredefinedType is not an id, so this class adds no references beyond those of the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Rebuilds this footing in other with each id translated through map, from this database's
        /// ids to the other's. GlobalId and PredefinedType are kept as they are. The public
        /// constructor registers the copy in other, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copy_id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            new IfcFooting(other, copy_id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }
        /// <summary>
        /// Extends SameContent with the identity attributes GlobalId and OwnerHistory. Null or a
        /// different class gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                IfcFooting itemT = item as IfcFooting;
                if (itemT != null)
                {
                    if (this.GlobalId != itemT.GlobalId)
                    {
                        return false;
                    }
                    if (this.OwnerHistory != itemT.OwnerHistory)
                    {
                        return false;
                    }
                    return SameContent(itemT);
                }
            }
            return false;
        }
        /// <summary>
        /// Compares stored ids, not the entities behind them: two footings whose Name entries point
        /// to different but identical entities are not equal here. The fields checked are the same
        /// ones ComputeContentHash uses, so equal content gives equal hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcFooting itemT = item as IfcFooting;
                if (itemT != null)
                {
                    if (this.Name != itemT.Name)
                    {
                        return false;
                    }
                    if (this.Description != itemT.Description)
                    {
                        return false;
                    }
                    if (this.ObjectType != itemT.ObjectType)
                    {
                        return false;
                    }
                    if (this.ObjectPlacement != itemT.ObjectPlacement)
                    {
                        return false;
                    }
                    if (this.Representation != itemT.Representation)
                    {
                        return false;
                    }
                    if (this.Tag != itemT.Tag)
                    {
                        return false;
                    }
                    if (this.PredefinedType != itemT.PredefinedType)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Hashes the SameContent fields in a fixed order; GlobalId and OwnerHistory stay out. For
        /// the enum, the Data state byte is always added and the value byte only when Data is
        /// Value, so two unset entries hash alike whatever their placeholder value.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFootingTypeEnum> predefinedType_9)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            crc.Add((byte)(predefinedType_9.Data));
            if (predefinedType_9.Data == DataEntry.Value)
            {
                crc.Add((byte)(predefinedType_9.Value));
            }
            return crc.Inverse;
        }
        #endregion
        #region IIfcObject
        /// <summary>
        /// A footing is never attached as an add-on to other entities, so this list is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        #endregion
        #region IIfcObjectDefinition
        #endregion
        #region IIfcProduct
        #endregion
        #region IIfcElement
        #endregion
        #region IIfcBuiltElement
        #endregion
        #region IIfcFooting
        #endregion
        #region IIfcBase
        /// <summary>
        /// Follows each referenced attribute into the database through AddDeepHash instead of
        /// hashing the raw ids. The result therefore depends on referenced content, not on id
        /// numbering. addOns maps an entity id to the ids attached to it. Finally the add-ons
        /// attached to this footing are hashed as an EXPRESS set. callAsAddOn is not read here.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)(PredefinedType.Data));
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)(PredefinedType.Value));
            }
            //// AddOn
            List<IfcId> addOnIds;
            // A null addOns or no entry for this id passes a null list, which is hashed like any
            // other input.
            List<IfcId> addOnIds_V = (addOns != null && addOns.TryGetValue(IfcId, out addOnIds)) ? addOnIds : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds_V, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks the same attributes in the same order as DeepHash, each side resolved in its own
        /// database. The first mismatch returns false. The add-on lists are then looked up by each
        /// side's own IfcId, because the two databases number their entities independently.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            var itemT = item as IfcFooting;
            if (itemT == null)
            {
                return false;
            }
            //attributes    
            if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemT.Database, itemT.Name, itemAddOns) == false) { return false; }
            if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemT.Database, itemT.Description, itemAddOns) == false) { return false; }
            if (ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemT.Database, itemT.ObjectType, itemAddOns) == false) { return false; }
            if (ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, itemT.Database, itemT.ObjectPlacement, itemAddOns) == false) { return false; }
            if (ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, itemT.Database, itemT.Representation, itemAddOns) == false) { return false; }
            if (ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemT.Database, itemT.Tag, itemAddOns) == false) { return false; }
            if (PredefinedType != itemT.PredefinedType) { return false; }
            //// AddOn equals
            List<IfcId> addOnIds;
            List<IfcId> addOnIds_V = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out addOnIds)) ? addOnIds : null;
            List<IfcId> itemAddOnIds;
            List<IfcId> addOnIds_V2 = (itemAddOns != null && itemAddOns.TryGetValue(itemT.IfcId, out itemAddOnIds)) ? itemAddOnIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIds_V, thisAddOns, itemT.Database, addOnIds_V2, itemAddOns, true);
        }
        #endregion
    }
}
