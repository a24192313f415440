/*
 * Holds one cable carrier fitting type record in an IfcDatabase: the inherited type attributes,
 * including the HasPropertySets and RepresentationMaps id collections, plus a PredefinedType enum
 * entry. Spawn, the string parser and AddCopyTo all create instances through the public
 * constructor. That constructor hashes every attribute except GlobalId and OwnerHistory and then
 * calls AddToDatabase. HasPropertySets is handled by the ExpressSet variants in
 * ComputeContentHash, SameContent, DeepHash and DeepEquals, while RepresentationMaps uses the
 * plain ones. That split has to match in all four for objects that compare equal to also hash
 * alike.
 */
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcCableCarrierFittingType : IfcFlowFittingType
    {
        /// <summary>
        /// An Entry, so a DataEntry flag travels with the enum value; hashing reads the value only
        /// when the flag is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcCableCarrierFittingTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcCableCarrierFittingType; }

        /// <summary>
        /// Computes the content hash from the arguments before the base constructor runs, passes it
        /// through the private overload, and calls AddToDatabase only once PredefinedType is set.
        /// </summary>
        public IfcCableCarrierFittingType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10)
                : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
                ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }

        /// <summary>
        /// Does not add the object to the database; the public overload does that after this body
        /// has run.
        /// </summary>
        private IfcCableCarrierFittingType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10, uint contentHash)
                : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }
        
        /// <summary>
        /// Allocates the id one above the database's current maximum, so a database whose
        /// MaxIfcId() is 99 gives the new type id 100.
        /// </summary>
        public static IfcCableCarrierFittingType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10)
        {
            // Refuses a GlobalId that db already holds by throwing, so each guid is used by at
            // most one object created here.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcCableCarrierFittingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcCableCarrierFittingType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads ten attributes from data[1] to data[9] in attribute order, with data[0] not read.
        /// For example, with data.Count == 7, Tag, ElementType and PredefinedType are read from
        /// "$". The object is constructed and added in every case, and the returned bool is false
        /// if any field failed.
        /// </summary>
        public static (bool, IfcBase) TryCableCarrierFittingTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool isValid = true;
            string arg;
            // On a parse failure, an error is logged, isValid is cleared and a Null entry takes
            // the field's place so construction can continue.
            arg = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ownerHistory_2)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            arg = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name_3)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            arg = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description_4)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            arg = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> applicableOccurrence_5)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The collection fields fall back to a Null entry holding
            // ImportIO.EmptyIfcIdCollection, not IfcId.Null.
            arg = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);  hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            arg = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);  representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            arg = 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> tag_8)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            arg = 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> elementType_9)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + arg);  elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            // The enum field falls back to IfcCableCarrierFittingTypeEnum.NULL.
            arg = 9 < data.Count ? data[9] : "$"; if (!ImportIO.TryFromIfcString(arg, out Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10)) { isValid = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierFittingType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcCableCarrierFittingTypeEnum> from " + arg);  predefinedType_10 = new Entry<IfcCableCarrierFittingTypeEnum>(DataEntry.Null, IfcCableCarrierFittingTypeEnum.NULL); }
            return (isValid, new IfcCableCarrierFittingType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Emits the id, the record keyword and the ten attributes in order. Name, Description,
        /// ApplicableOccurrence, Tag and ElementType use SelectToIfcString with the Database;
        /// GlobalId, OwnerHistory, both collections and PredefinedType are written directly.
        /// </summary>
        public override string ToString()
            { return "" + IfcId.ToIfcString() + "= IFCCABLECARRIERFITTINGTYPE(" + $"{GlobalId.ToIfcString()},"  + $"{OwnerHistory.ToIfcString()},"  + $"{Name.SelectToIfcString(Database)}," + $"{Description.SelectToIfcString(Database)}," + $"{ApplicableOccurrence.SelectToIfcString(Database)}," + $"{HasPropertySets.ToIfcString()}," + $"{RepresentationMaps.ToIfcString()}," + $"{Tag.SelectToIfcString(Database)}," + $"{ElementType.SelectToIfcString(Database)}," + $"{PredefinedType.ToIfcString()});";
            }

        /// <summary>
        /// Adds nothing beyond the base list, since PredefinedType holds no ids.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Builds the copy in other with its IfcId and every id-bearing entry passed through map,
        /// while GlobalId and PredefinedType are reused as they are. The public constructor then
        /// hashes the remapped entries and adds the copy to other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            // The two collection entries are passed through map as well, in the same way as the
            // single references.
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            new IfcCableCarrierFittingType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Null or any other type gives false; otherwise GlobalId and OwnerHistory must match
        /// before the content comparison decides.
        /// </summary>
        public override bool SameData(IIfcBase? item)
        {
            if (item != null && item is IfcCableCarrierFittingType sameType)
                if (GlobalId == sameType.GlobalId && OwnerHistory == sameType.OwnerHistory)
                    return SameContent(sameType);
            return false;
        }

        /// <summary>
        /// Matches ComputeContentHash attribute for attribute. HasPropertySets is compared with
        /// ContentEqualsExpressSet and RepresentationMaps with ContentEquals, so changing either
        /// comparer means changing the matching hash call too.
        /// </summary>
        public override bool SameContent(IIfcBase? item)
        {
            if (item != null && item is IfcCableCarrierFittingType sameType)
                if (Name == sameType.Name && Description == sameType.Description
                        && ApplicableOccurrence == sameType.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(sameType.HasPropertySets)
                        && RepresentationMaps.ContentEquals(sameType.RepresentationMaps) && Tag == sameType.Tag
                        && ElementType == sameType.ElementType && PredefinedType == sameType.PredefinedType)
                return true;
            return false;
        }

        /// <summary>
        /// Excludes GlobalId and OwnerHistory, so two types that differ only there share a content
        /// hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10)
        {
            Obtevia.Crc32 hash = new Obtevia.Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            // AddExpressSet here pairs with ContentEqualsExpressSet in SameContent; the plain Add
            // for RepresentationMaps on the next line pairs with ContentEquals.
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            // Adds the flag byte and, only for DataEntry.Value, the enum byte. An unset
            // PredefinedType therefore hashes the same whatever enum value it stores.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                hash.Add((byte)predefinedType_10.Value);
            return hash.Inverse;
        }

        /// <summary>
        /// Attaches to no other objects as an add-on.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Hashes referenced objects through Database by their content, not by id, so the result
        /// does not depend on how ids were numbered. The hash of the add-on list stored under this
        /// IfcId is folded in last.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            // Uses the ExpressSet variant for HasPropertySets, keeping DeepHash consistent with
            // DeepEquals and the content hash.
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
                if (PredefinedType.Data == DataEntry.Value)
                    hash.Add((byte)PredefinedType.Value);
            // Without an addOns dictionary, or without an entry for this id, the linked set passed
            // on is null.
            var linkedIfcIds = (addOns != null && addOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId>? linkedIfcIds_)) ? linkedIfcIds_ : null;
            hash.Add(Database.DeepHashExpressSet(linkedIfcIds, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Returns at the first attribute that differs, following DeepHash's order. Each side
        /// resolves its references in its own Database, so objects from two databases can be
        /// compared.
        /// </summary>
        public override bool DeepEquals(
                System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? thisAddOns,
                IIfcBase? item,
                System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>>? itemAddOns,
                bool callAsAddOn)
        {
            if (item == null)
                return false;
            var castItem = item as IfcCableCarrierFittingType;
            if (castItem == null)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, castItem.Database, castItem.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, castItem.Database, castItem.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, castItem.Database, castItem.ApplicableOccurrence, itemAddOns))
                return false;
            // HasPropertySets is compared with the ExpressSet variant here as well, matching
            // DeepHashExpressSet in DeepHash.
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, castItem.Database, castItem.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, castItem.Database, castItem.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, castItem.Database, castItem.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, castItem.Database, castItem.ElementType, itemAddOns))
                return false;
            // PredefinedType holds no references, so entry equality is sufficient.
            if (PredefinedType != castItem.PredefinedType)
                return false;
            // Each side's add-on list is found under its own IfcId in its own dictionary, since
            // the ids of the two objects can differ.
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
