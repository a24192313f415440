/*
 * Holds one cable carrier fitting record in an IfcDatabase: the inherited attributes plus a
 * PredefinedType enum entry. New objects come from Spawn, parsed ones from the string method, and
 * copies into another database from AddCopyTo. Each of these goes through the public constructor,
 * which hashes every attribute except GlobalId and OwnerHistory and then calls AddToDatabase.
 * SameContent, ComputeContentHash, DeepHash and DeepEquals all cover the same attributes in the
 * same order, so an attribute added to one must be added to all four.
 */
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcCableCarrierFitting : IfcFlowFitting
    {
        /// <summary>
        /// Kept as an Entry, so it carries a DataEntry flag next to the enum value. The hashing
        /// code reads the value only when that flag is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcCableCarrierFittingTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcCableCarrierFitting; }

        /// <summary>
        /// The content hash is computed from the arguments and handed through the private overload
        /// to base. AddToDatabase runs last, after PredefinedType has been assigned in the private
        /// body.
        /// </summary>
        public IfcCableCarrierFitting(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_9)
                : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
                ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        { AddToDatabase(); }

        /// <summary>
        /// Takes a hash that is already computed and does not call AddToDatabase, so only the
        /// public overload adds the object to the database.
        /// </summary>
        private IfcCableCarrierFitting(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_9, uint contentHash)
                : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        
        /// <summary>
        /// Creates a new fitting with the next id above the current maximum: if MaxIfcId() returns
        /// 41, the new object gets id 42.
        /// </summary>
        public static IfcCableCarrierFitting Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_9)
        {
            // A GlobalId that db already knows raises an exception, so no second object with the
            // same guid is created.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcCableCarrierFitting.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcCableCarrierFitting(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Reads OwnerHistory through PredefinedType from data[1] to data[8] in attribute order;
        /// the GlobalId arrives separately as globalId_1, and data[0] is not read. The object is
        /// built and added even when fields fail, and the returned bool reports whether all of them
        /// parsed.
        /// </summary>
        public static (bool, IfcBase) TryCableCarrierFittingFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool isValid = true;
            string arg;
            // Every field follows the same pattern. An index past the end of data is read as "$",
            // and a parse failure logs an error, clears isValid and falls back to a Null entry.
            // For example, with data.Count == 5, indices 5 to 8 are all read as "$".
            arg = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ownerHistory_2)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            arg = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name_3)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            arg = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description_4)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            arg = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> objectType_5)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            arg = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> objectPlacement_6)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            arg = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> representation_7)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            arg = 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> tag_8)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The enum field falls back to IfcCableCarrierFittingTypeEnum.NULL rather than
            // IfcId.Null.
            arg = 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcCableCarrierFittingTypeEnum> predefinedType_9)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcCableCarrierFittingTypeEnum> from " + arg);  predefinedType_9 = new Entry<IfcCableCarrierFittingTypeEnum>(DataEntry.Null, IfcCableCarrierFittingTypeEnum.NULL); }
            return (isValid, new IfcCableCarrierFitting(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Writes the record as its id, then the attributes in order, comma separated. Name,
        /// Description, ObjectType and Tag are written through SelectToIfcString with the Database;
        /// the others are written from their own value.
        /// </summary>
        public override string ToString()
            { return "" + IfcId.ToIfcString() + "= IFCCABLECARRIERFITTING(" + $"{GlobalId.ToIfcString()},"  + $"{OwnerHistory.ToIfcString()},"  + $"{Name.SelectToIfcString(Database)}," + $"{Description.SelectToIfcString(Database)}," + $"{ObjectType.SelectToIfcString(Database)}," + $"{ObjectPlacement.ToIfcString()},"  + $"{Representation.ToIfcString()},"  + $"{Tag.SelectToIfcString(Database)}," + $"{PredefinedType.ToIfcString()});";
            }

        /// <summary>
        /// PredefinedType is an enum and refers to no other object, so the base list is complete.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Rebuilds this fitting in other with its own IfcId and every id-bearing entry translated
        /// through map; GlobalId and PredefinedType carry over unchanged. Because the public
        /// constructor is used, the copy's content hash is computed from the remapped entries, and
        /// the copy is added to other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            new IfcCableCarrierFitting(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        /// <summary>
        /// Requires the same type and equal GlobalId and OwnerHistory, then defers to the content
        /// comparison; null or another type gives false.
        /// </summary>
        public override bool SameData(IIfcBase? item)
        {
            if (item != null && item is IfcCableCarrierFitting sameType)
                if (GlobalId == sameType.GlobalId && OwnerHistory == sameType.OwnerHistory)
                    return SameContent(sameType);
            return false;
        }

        /// <summary>
        /// Compares with == exactly the attributes ComputeContentHash covers, so objects that
        /// differ only in GlobalId or OwnerHistory still match here.
        /// </summary>
        public override bool SameContent(IIfcBase? item)
        {
            if (item != null && item is IfcCableCarrierFitting sameType)
                if (Name == sameType.Name && Description == sameType.Description
                        && ObjectType == sameType.ObjectType && ObjectPlacement == sameType.ObjectPlacement
                        && Representation == sameType.Representation && Tag == sameType.Tag
                        && PredefinedType == sameType.PredefinedType)
                return true;
            return false;
        }

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, so objects that differ only in those two get the
        /// same hash, in step with SameContent.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_9)
        {
            Obtevia.Crc32 hash = new Obtevia.Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            // The flag byte always goes in, but the value byte only when the flag is
            // DataEntry.Value. So an unset entry adds one byte and a set one adds two, whatever
            // enum value is stored.
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                hash.Add((byte)predefinedType_9.Value);
            return hash.Inverse;
        }

        /// <summary>
        /// This type attaches to no other objects as an add-on.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Hashes each referenced object by its content through Database rather than by raw id, so
        /// equivalent structures with different ids hash alike. The last step folds in the hash of
        /// the add-on list stored under this object's IfcId.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.Add((byte)PredefinedType.Data);
                if (PredefinedType.Data == DataEntry.Value)
                    hash.Add((byte)PredefinedType.Value);
            // A missing addOns dictionary or a missing entry for this id passes null on as the
            // linked set.
            var linkedIfcIds = (addOns != null && addOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId>? linkedIfcIds_)) ? linkedIfcIds_ : null;
            hash.Add(Database.DeepHashExpressSet(linkedIfcIds, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Checks the attributes in DeepHash's order and returns at the first difference. Each side
        /// resolves references in its own Database, so the two objects may live in different
        /// databases.
        /// </summary>
        public override bool DeepEquals(
                System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? thisAddOns,
                IIfcBase? item,
                System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? itemAddOns,
                bool callAsAddOn)
        {
            if (item == null)
                return false;
            var castItem = item as IfcCableCarrierFitting;
            if (castItem == null)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, castItem.Database, castItem.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, castItem.Database, castItem.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, castItem.Database, castItem.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, castItem.Database, castItem.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, castItem.Database, castItem.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, castItem.Database, castItem.Tag, itemAddOns))
                return false;
            // The enum refers to nothing, so plain entry equality is enough here.
            if (PredefinedType != castItem.PredefinedType)
                return false;
            // Add-on lists are looked up by each object's own IfcId in its own dictionary, because
            // ids need not match across the two sides.
            var linkedIfcIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId,
                    out System.Collections.Generic.List<IfcId>? linkedIfcIds_)) ?
                    linkedIfcIds_ : null;
            var itemlinkedIfcIds = (itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId,
                    out System.Collections.Generic.List<IfcId>? linkedIfcIds_x)) ?
                    linkedIfcIds_x : null;
            if (!Database.DeepEqualsExpressSet(linkedIfcIds, thisAddOns, castItem.Database, itemlinkedIfcIds, itemAddOns, true))
                return false;
            return true;
        }
    }

}
