/*
 * Represents a structural load group held in an IfcDatabase, and converts it from parsed record
 * fields and back to a text line. Objects enter the database through the public constructor. It
 * computes a content hash over every field except GlobalId and OwnerHistory and then calls
 * AddToDatabase; Spawn and the parser both go through it. SameContent, ComputeContentHash,
 * DeepHash and DeepEquals cover those same fields in the same order, so a field added to one must
 * be added to all four. The two read-only properties search the whole database for entities that
 * point back at this group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcStructuralLoadGroup : IfcGroup
    {

        /// <summary>
        /// Load group kind. This and the other two enum fields fall back to a Null entry holding
        /// the enum's NULL member when parsing fails.
        /// </summary>
        public readonly Entry<IfcLoadGroupTypeEnum> PredefinedType;
        public readonly Entry<IfcActionTypeEnum> ActionType;
        public readonly Entry<IfcActionSourceTypeEnum> ActionSource;
        /// <summary>
        /// Stored and compared as a double entry; a failed parse leaves it Null with value 0.
        /// </summary>
        public readonly Entry<double> Coefficient;
        /// <summary>
        /// Written through the database-aware select writer, and the only field this class adds to
        /// ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcId> Purpose;

        public override IfcClassId ClassId() => IfcClassId.IfcStructuralLoadGroup;
        /// <summary>
        /// Public entry point: the content hash is computed first, and the finished object is then
        /// passed to AddToDatabase before the constructor returns.
        /// </summary>
        public IfcStructuralLoadGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10) 
          : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10, ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Assigns fields only and does not call AddToDatabase, so a derived class can set its own
        /// fields before anything is registered.
        /// </summary>
        protected IfcStructuralLoadGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            PredefinedType = predefinedType_6;
            ActionType = actionType_7;
            ActionSource = actionSource_8;
            Coefficient = coefficient_9;
            Purpose = purpose_10;

        }
        /// <summary>
        /// Creates a group with a fresh id one above the current maximum; a database whose highest
        /// id is 41 gives 42. A guid that the database already maps to an id raises an exception
        /// rather than returning the existing entity.
        /// </summary>
        public static IfcStructuralLoadGroup Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null) 
                throw new Exception("IfcStructuralLoadGroup.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcStructuralLoadGroup(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10);
        }

        /// <summary>
        /// Builds a group from the split attribute strings of one record. Index 0 is not read here
        /// because the global id arrives already parsed as globalId_1. A missing index is read as
        /// "$", so a list of six strings reads ActionType, ActionSource, Coefficient and Purpose as
        /// "$". Each failed field logs a warning, sets success to false and gets a Null entry.
        /// Parsing then continues, so every bad field is reported.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadGroupFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string parseData;
            bool success = true;
            parseData = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseData);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            parseData = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseData);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            parseData = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseData);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            parseData = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseData);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            parseData = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<IfcLoadGroupTypeEnum> predefinedType_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcLoadGroupTypeEnum> from " + parseData);
                predefinedType_6 = new Entry<IfcLoadGroupTypeEnum>(DataEntry.Null, IfcLoadGroupTypeEnum.NULL);
            }
            parseData = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<IfcActionTypeEnum> actionType_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcActionTypeEnum> from " + parseData);
                actionType_7 = new Entry<IfcActionTypeEnum>(DataEntry.Null, IfcActionTypeEnum.NULL);
            }
            parseData = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<IfcActionSourceTypeEnum> actionSource_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcActionSourceTypeEnum> from " + parseData);
                actionSource_8 = new Entry<IfcActionSourceTypeEnum>(DataEntry.Null, IfcActionSourceTypeEnum.NULL);
            }
            parseData = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<double> coefficient_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + parseData);
                coefficient_9 = new Entry<double>(DataEntry.Null, 0);
            }
            parseData = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(parseData, out Entry<IfcId> purpose_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcStructuralLoadGroup " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parseData);
                purpose_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Goes through the public constructor, so the group is built and registered even when
            // success is false.
            return (success, new IfcStructuralLoadGroup(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, actionType_7, actionSource_8, coefficient_9, purpose_10));
        }
        public override string ToString()
        {
            // Writes attributes in the same index order the parser reads. Name, Description,
            // ObjectType and Purpose go through SelectToIfcString with the owning database;
            // GlobalId, OwnerHistory, the enums and Coefficient are written directly.
            return $"{IfcId.ToIfcString()}= IFCSTRUCTURALLOADGROUP({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(PredefinedType)},{ImportIO.ToIfcString(ActionType)},{ImportIO.ToIfcString(ActionSource)},{ImportIO.ToIfcString(Coefficient)},{ImportIO.SelectToIfcString(Purpose, Database)});";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {

            foreach (var referencedId in base.ReferencedIfcIds()) { yield return referencedId; }


            // Purpose is yielded after the base ids only when it holds a value whose id is not
            // null, so a Null or unset Purpose adds nothing.
            if (Purpose.Data == DataEntry.Value) { var id = Purpose.Value; if (!id.IsNull) yield return Purpose.Value; }
        }
        /// <summary>
        /// Recreates this group in another database. The own id and every IfcId-valued field are
        /// translated through map, while GlobalId, the three enums and Coefficient are reused
        /// unchanged. The public constructor registers the copy.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = IfcId.IfcIdCopy(map);
            var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var newName_3 = Name.IfcIdCopy(map);
            var newDescription_4 = Description.IfcIdCopy(map);
            var newObjectType_5 = ObjectType.IfcIdCopy(map);
            var newPurpose_10 = Purpose.IfcIdCopy(map);
            new IfcStructuralLoadGroup(other, newId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, PredefinedType, ActionType, ActionSource, Coefficient, newPurpose_10);
        }
        /// <summary>
        /// Full equality: GlobalId and OwnerHistory must match before the content comparison runs.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcStructuralLoadGroup attribute)
            {
                if (GlobalId != attribute.GlobalId) return false;
                if (OwnerHistory != attribute.OwnerHistory) return false;
                return SameContent(attribute);
            }
            return false;
        }

        /// <summary>
        /// Content equality that ignores GlobalId and OwnerHistory, over the same fields as
        /// ComputeContentHash. The ClassId check is needed because the type test also accepts
        /// derived classes, and those may report a different class id.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcStructuralLoadGroup attribute)
            {
                if (IfcClassId.IfcStructuralLoadGroup != attribute.ClassId()) return false;
                if (Name != attribute.Name) return false;
                if (Description != attribute.Description) return false;
                if (ObjectType != attribute.ObjectType) return false;
                if (PredefinedType != attribute.PredefinedType) return false;
                if (ActionType != attribute.ActionType) return false;
                if (ActionSource != attribute.ActionSource) return false;
                if (Coefficient != attribute.Coefficient) return false;
                if (Purpose != attribute.Purpose) return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Feeds the content fields to a Crc32 in declaration order. Each enum contributes its
        /// entry-state byte, and adds its value byte only when that state is Value, so a Null entry
        /// and a value entry feed different bytes. The result is hash.Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcLoadGroupTypeEnum> predefinedType_6, Entry<IfcActionTypeEnum> actionType_7, Entry<IfcActionSourceTypeEnum> actionSource_8, Entry<double> coefficient_9, Entry<IfcId> purpose_10)
        {
            var hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, objectType_5);
            hash.Add((byte)predefinedType_6.Data);
            if (predefinedType_6.Data == DataEntry.Value) hash.Add((byte)predefinedType_6.Value);
            hash.Add((byte)actionType_7.Data);
            if (actionType_7.Data == DataEntry.Value) hash.Add((byte)actionType_7.Value);
            hash.Add((byte)actionSource_8.Data);
            if (actionSource_8.Data == DataEntry.Value) hash.Add((byte)actionSource_8.Value);
            ImportIO.Add(hash, coefficient_9);
            ImportIO.Add(hash, purpose_10);
            return hash.Inverse;
        }

		#region DeepComparison

        // Do not add 'dependencyIds' in order to prevent infinite loops
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns no ids, so this group names no entity that it attaches to as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        // Changing this method will force users to reexport all their data. Therefore only add new comparison options at the end or use standardization routines.
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Name, Description, ObjectType and Purpose are hashed through AddDeepHash with the
            // database and add-on map. The enums follow the same state-then-value pattern as
            // ComputeContentHash, and Coefficient is added directly.
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            crc.Add((byte)ActionType.Data);
            if (ActionType.Data == DataEntry.Value) crc.Add((byte)ActionType.Value);
            crc.Add((byte)ActionSource.Data);
            if (ActionSource.Data == DataEntry.Value) crc.Add((byte)ActionSource.Value);
            crc.Add(Coefficient);
            crc.AddDeepHash(Database, Purpose, addOns);
            // Looks up add-ons registered under this group's id; a null map or a missing key gives
            // null. That null is still passed to DeepHashExpressSet, and its result is always
            // mixed in last.
            List<IfcId> addOnList = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            crc.Add(Database.DeepHashExpressSet(addOnList, addOns, true));
            return crc.Inverse;
        }
        // Changing this method will force users to reexport all their data.  Therefore only add new comparison options at the end or use standardization routines.
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Cheap null, type and class-id checks run first. The field comparisons then follow
            // DeepHash's order: reference fields are compared across both databases, and enum and
            // number fields are compared directly.
            if (item == null) return false;
            if (!(item is IfcStructuralLoadGroup typedItem)) return false;
            if (IfcClassId.IfcStructuralLoadGroup != typedItem.ClassId()) return false;

            if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns)) return false;
            if (PredefinedType != typedItem.PredefinedType) return false;
            if (ActionType != typedItem.ActionType) return false;
            if (ActionSource != typedItem.ActionSource) return false;
            if (Coefficient != typedItem.Coefficient) return false;
            if (!Database.DeepEquals(Purpose, thisAddOns, typedItem.Database, typedItem.Purpose, itemAddOns)) return false;
            // Each side's add-on list is looked up under its own id and is null when absent.
            // Comparing the two lists decides the final result.
            List<IfcId> thisList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> actualThisList)) ? actualThisList : null;
            List<IfcId> itemList = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> actualItemList)) ? actualItemList : null;
            return Database.DeepEqualsExpressSet(thisList, thisAddOns, typedItem.Database, itemList, itemAddOns, true);
        }
		# endregion DeepComparison

        /// <summary>
        /// Results included in this load group.For read only.
        /// </summary>
        public IEnumerable<IfcStructuralResultGroup> SourceOfResultGroup
        {
          // Scans every result group in the database on each enumeration and keeps those whose
          // ResultForLoadGroup holds this group's id. The query is lazy, so it reflects the
          // database at enumeration time, and its cost grows with the number of result groups.
          get => Database.GetAllEntitiesOfType(IfcClassId.IfcStructuralResultGroup).Select(x => (IfcStructuralResultGroup)x).Where(x =>  x.ResultForLoadGroup.Data == DataEntry.Value && x.ResultForLoadGroup.Value == IfcId);
        }
        /// <summary>
        /// Analysis models to which this load group belongs.For read only.
        /// </summary>
        public IEnumerable<IfcStructuralAnalysisModel> LoadGroupFor
        {
          // Same lazy scan over analysis models, keeping those whose LoadedBy has a value, is not
          // null, and contains this group's id.
          get => Database.GetAllEntitiesOfType(IfcClassId.IfcStructuralAnalysisModel).Select(x => (IfcStructuralAnalysisModel)x).Where(x =>  x.LoadedBy.Data == DataEntry.Value && x.LoadedBy.Value != null && x.LoadedBy.Value.Contains(IfcId));
        }

    }
}
