/*
 * Represents an IFC4 duct fitting type held in an IfcDatabase: the inherited flow fitting type
 * attributes plus a PredefinedType enum entry. Instances come from Spawn, which checks the guid
 * and picks a fresh id, from TryDuctFittingTypeFromIfcString, which parses a STEP attribute list,
 * or from AddCopyTo and SpawnDeepCopyTo, which copy into another database; ToString writes the
 * STEP line back out. A content hash over every attribute except GlobalId and OwnerHistory goes to
 * the base constructor. SpawnDeepCopyTo uses that hash with DeepEquals to reuse an equal entity
 * already in the target, and it shares a source-to-target id map with the other copy methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcDuctFittingType : IfcFlowFittingType
	{
        /// <summary>
        /// Holds no ids, so it never needs remapping when copying. It is written last in the STEP
        /// line and takes part in the hash and in every equality check.
        /// </summary>
        public readonly Entry<IfcDuctFittingTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcDuctFittingType; }

        /// <summary>
        /// Computes the content hash from the attribute entries, then registers the instance.
        /// GlobalId and OwnerHistory are not hashed, so two entities that differ only in those get
        /// the same hash.
        /// </summary>
        public IfcDuctFittingType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctFittingTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Runs after the chained constructor has assigned PredefinedType, so the entity is
            // complete when the database sees it.
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash and does not register the instance. SpawnDeepCopyTo relies on
        /// this to build an unregistered probe with a null database, and it registers its real copy
        /// itself.
        /// </summary>
        private IfcDuctFittingType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctFittingTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }
        /// <summary>
        /// Creates and registers a new entity with id MaxIfcId() + 1. For example, if the highest
        /// id is 41, the new entity gets 42.
        /// </summary>
        public static IfcDuctFittingType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctFittingTypeEnum> predefinedType_10)
        {
            // A guid that already maps to an id in the database is rejected, so no two entities
            // share a GlobalId through this path.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcDuctFittingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcDuctFittingType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        /// <summary>
        /// Parses the STEP attribute strings. Index 0 is the GlobalId, which the caller has already
        /// parsed into globalId_1, and index i holds attribute i+1. Each attribute that fails to
        /// parse logs an error, sets success to false and is replaced by a null entry, so an object
        /// is always returned. Because it goes through the public constructor, that object is
        /// registered even when success is false.
        /// </summary>
        public static (bool, IfcBase) TryDuctFittingTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // Missing trailing attributes count as "$", the STEP unset marker. For example, a list
            // with one element leaves every later attribute unset instead of throwing an index
            // error.
            var ownerHistory_2Str = 1 >= data.Count ? "$" : data[1];
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(ownerHistory_2Str, out ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ownerHistory_2Str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var name_3Str = 2 >= data.Count ? "$" : data[2];
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(name_3Str, out name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + name_3Str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var description_4Str = 3 >= data.Count ? "$" : data[3];
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(description_4Str, out description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + description_4Str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var applicableOccurrence_5Str = 4 >= data.Count ? "$" : data[4];
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(applicableOccurrence_5Str, out applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + applicableOccurrence_5Str);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var hasPropertySets_6Str = 5 >= data.Count ? "$" : data[5];
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(hasPropertySets_6Str, out hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + hasPropertySets_6Str);
                // The failure fallback for a collection attribute uses
                // ImportIO.EmptyIfcIdCollection, so later code that reads the collection does not
                // get a null one.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var representationMaps_7Str = 6 >= data.Count ? "$" : data[6];
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(representationMaps_7Str, out representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + representationMaps_7Str);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var tag_8Str = 7 >= data.Count ? "$" : data[7];
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(tag_8Str, out tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tag_8Str);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var elementType_9Str = 8 >= data.Count ? "$" : data[8];
            Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(elementType_9Str, out elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + elementType_9Str);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var predefinedType_10Str = 9 >= data.Count ? "$" : data[9];
            Entry<IfcDuctFittingTypeEnum> predefinedType_10;
            if (!ImportIO.TryFromIfcString(predefinedType_10Str, out predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctFittingType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcDuctFittingTypeEnum> from " + predefinedType_10Str);
                // An unparseable enum falls back to IfcDuctFittingTypeEnum.NULL with a null data
                // state.
                predefinedType_10 = new Entry<IfcDuctFittingTypeEnum>(DataEntry.Null, IfcDuctFittingTypeEnum.NULL);
            }
            // Uses the public constructor, so the content hash is computed and the entity is added
            // to the database here.
            return (success, new IfcDuctFittingType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
		/// <summary>
		/// Builds the STEP instance line. Name, Description, ApplicableOccurrence, Tag and
		/// ElementType are written with SelectToIfcString against the Database, while the id, guid,
		/// owner history, both collections and the enum are written directly.
		/// </summary>
		public override string ToString() { return IfcId.ToIfcString() + "= IFCDUCTFITTINGTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }
		/// <summary>
		/// Adds nothing to the base list, because the only attribute this type adds is an enum.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Translates this entity's id and each id-bearing attribute through map, then builds the
        /// copy in other with the same GlobalId. The public constructor registers it there, and
        /// PredefinedType is copied as is.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            new IfcDuctFittingType(other, newIfcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity already in map has already been copied or matched, so returning here stops
            // duplicates and endless recursion through cyclic references.
            if (map.ContainsKey(IfcId)) return;
            // Referenced entities are spawned first so their target ids are known. The content
            // hash and the match search below both work on these target-side references.
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source guid when the target does not use it yet, and otherwise asks the
            // target for a new one.
            var GlobalId = target.GetIfcIdForGuid(this.GlobalId) == null ? this.GlobalId : target.SpawnGuid();
            // Hashing the remapped references lets the value be compared with hashes of entities
            // already stored in the target.
            var contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
            // --- Find potential deep copies already in the target database, return if found.
            var potentialTargetIfcIds = target.ExistingIfcId(new IfcDuctFittingType(null, NotIfc.IfcId.Null, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
            if (potentialTargetIfcIds != null)
            {
                // ... prefer the lowest numbered id match
                foreach (var potentialTargetItem in potentialTargetIfcIds.Select(x => x).OrderBy(x => x.Id))
                {
                    var potentialTarget = (IfcDuctFittingType)target.GetObject(potentialTargetItem);
                    // On the first deep-equal candidate the source id is mapped to that candidate
                    // and no new entity is made. Add-ons are not spawned in that case.
                    if (DeepEquals(thisAddOns, potentialTarget, targetAddOns, false)) { map.Add(IfcId, potentialTargetItem); return; }
                }
            }
            // No equal entity exists, so a new one is created with the target's next id and
            // registered explicitly, since the private constructor does not register.
            var newInstance = new IfcDuctFittingType(target, new IfcId(target.MaxIfcId() + 1), GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
            newInstance.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned, so an add-on that refers
            // back to this entity resolves to the new id.
            map.Add(IfcId, newInstance.IfcId);
            // --- Now add-ons:
        	if (thisAddOns.TryGetValue(IfcId, out var sources) && sources != null) foreach (var x in sources.Select(id => Database.GetObject(id)).Where(x => x != null)) x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInstance.IfcId);
        }
        /// <summary>
        /// Empty body, because this type hooks onto nothing, which matches AddOnTo returning no
        /// ids.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Adds GlobalId and OwnerHistory to the comparison made by SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item) { var other = item as IfcDuctFittingType; return other != null && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other); } 
        /// <summary>
        /// Compares the same attributes as ComputeContentHash. HasPropertySets uses the express-set
        /// comparison and RepresentationMaps uses plain ContentEquals, the same split the hash
        /// makes between AddExpressSet and Add.
        /// </summary>
        public override bool SameContent(IIfcBase item) { var other = item as IfcDuctFittingType; return other != null && Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && RepresentationMaps.ContentEquals(other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType; }
        /// <summary>
        /// The hash depends only on the attributes passed in. This lets SpawnDeepCopyTo compute it
        /// for remapped values before any instance exists.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctFittingTypeEnum> predefinedType_10)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The data-state byte is added on every call, and the enum value byte only when the
            // state is Value. So an unset entry and a set entry hash differently even if the
            // stored enum numbers match.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            // Returns the finished value through Crc32.Inverse, the form stored as the content
            // hash.
            return crc.Inverse;
        }
        /// <summary>
        /// An empty result marks this type as never being an add-on of another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Mirrors ComputeContentHash but hashes referenced entities through AddDeepHash instead of
        /// their ids, so equal graphs in different databases hash alike. It then folds in the set
        /// hash of any add-ons attached to this id.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // The add-on list is null when there is no add-on map or no entry for this id. That
            // null is passed on to DeepHashExpressSet.
            var addOnList = addOns != null && addOns.TryGetValue(IfcId, out var addOnWithThis) ? addOnWithThis : null;
            crc.Add(Database.DeepHashExpressSet(addOnList, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Checks attributes in the same order as DeepHash and returns false at the first mismatch.
        /// PredefinedType is compared directly, and only after all attributes match are the two
        /// add-on lists compared as sets.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // A null item or an item of another type is never equal.
            if (item == null) return false;
            var other = item as IfcDuctFittingType;
            if (other == null) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            // Each side's add-on list is looked up in its own map, so the two entities can live in
            // different databases with separate add-on maps.
            var thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnThisList) ? addOnThisList : null;
            var otherAddOnList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var addOnOtherList) ? addOnOtherList : null;
            return Database.DeepEqualsExpressSet(thisAddOnList, thisAddOns, other.Database, otherAddOnList, itemAddOns, true);
        }
    }
}
