using System;
using System.Collections.Generic;
using System.Linq;
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportExtensions;
using static ImportIO;
using static NotIfc.SharedExtensions;
using static Obtevia.Messages;
using static NotIfc.SharedDeepComparison;

namespace NotIfc.Ifc4
{
    public sealed class IfcStructuralResultGroup : IfcGroup
    {
        public readonly Entry<IfcAnalysisTheoryTypeEnum> TheoryType;
        public readonly Entry<IfcId> ResultForLoadGroup;
        public readonly Entry<bool> IsLinear;

        /// <summary>ClassId() returns IfcClassId.IfcStructuralResultGroup.
        /// This tag should be used instead of the type when passing classes in tags,
        /// for example when writing to an external binary file.</summary>
        public override IfcClassId ClassId() => IfcClassId.IfcStructuralResultGroup;


        /// <summary>This new instance is added to the database.
        /// </summary>
        public IfcStructuralResultGroup(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcAnalysisTheoryTypeEnum> theoryType_6,
            Entry<IfcId> resultForLoadGroup_7,
            Entry<bool> isLinear_8)
            : this(database, id,
                  globalId_1,
                  ownerHistory_2,
                  name_3,
                  description_4,
                  objectType_5,
                  theoryType_6,
                  resultForLoadGroup_7,
                  isLinear_8,
                  ComputeContentHash(name_3,
                      description_4,
                      objectType_5,
                      theoryType_6,
                      resultForLoadGroup_7,
                      isLinear_8))
        {
            // The public constructor always registers the instance, so it must not be used for
            // probes or copies that might be discarded.
            AddToDatabase();
        }


        /// <summary>
        /// This constructor takes a precomputed hash and does not add itself, so it serves both the
        /// database-less probe and copies that are added later.
        /// </summary>
        private IfcStructuralResultGroup(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcAnalysisTheoryTypeEnum> theoryType_6,
            Entry<IfcId> resultForLoadGroup_7,
            Entry<bool> isLinear_8,
            uint contentHash)
            : base(database, id,
                  globalId_1,
                  ownerHistory_2,
                  name_3,
                  description_4,
                  objectType_5,
                  contentHash)
        {
            TheoryType = theoryType_6;
            ResultForLoadGroup = resultForLoadGroup_7;
            IsLinear = isLinear_8;
        }


        /// <summary>The function Spawn creates a new instance,
        /// which the constructor adds to the database.
        /// The instance will be returned.
        /// </summary>
        public static IfcStructuralResultGroup Spawn(IfcDatabase db,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcAnalysisTheoryTypeEnum> theoryType_6,
            Entry<IfcId> resultForLoadGroup_7,
            Entry<bool> isLinear_8)
        {
            // A guid may appear only once per database, so a second instance with the same guid is
            // refused.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcStructuralResultGroup.Spawn : " +
                    "database already contains guid " + globalId_1.IfcGuid);
            // The id is one past the database maximum.
            return new IfcStructuralResultGroup(db, new IfcId(db.MaxIfcId() + 1),
                  globalId_1,
                  ownerHistory_2,
                  name_3,
                  description_4,
                  objectType_5,
                  theoryType_6,
                  resultForLoadGroup_7,
                  isLinear_8);
        }


        /// <summary>
        /// The function returns StructuralResultGroup parsed from strings.
        /// The functions returns whether all values were understood -,
        /// - as well as the parsed instance itself.
        /// </summary>
        public static (bool, IfcBase) TryStructuralResultGroupFromIfcString(
            IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string elem = "";

            bool allUnderstood = true;

            // A missing trailing field is read as "$", the unset marker, so short records parse
            // instead of failing.
            elem = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(elem, out Entry<IfcId> ownerHistory_2))
            {
                // Parsing goes on after a bad field; the field falls back to Null and the caller
                // learns from the returned flag that data was lost.
                allUnderstood = false;
                Handle(Obtevia.Messages.Type.WARNING, "IfcStructuralResultGroup " + id.ToIfcString() + " : " +
                    "Cannot parse Entry<IfcId> from " + elem);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            elem = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(elem, out Entry<IfcId> name_3))
            {
                allUnderstood = false;
                Handle(Obtevia.Messages.Type.WARNING, "IfcStructuralResultGroup " + id.ToIfcString() + " : " +
                    "Cannot parse Entry<IfcId> from " + elem);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            elem = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(elem, out Entry<IfcId> description_4))
            {
                allUnderstood = false;
                Handle(Obtevia.Messages.Type.WARNING, "IfcStructuralResultGroup " + id.ToIfcString() + " : " +
                    "Cannot parse Entry<IfcId> from " + elem);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            elem = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(elem, out Entry<IfcId> objectType_5))
            {
                allUnderstood = false;
                Handle(Obtevia.Messages.Type.WARNING, "IfcStructuralResultGroup " + id.ToIfcString() + " : " +
                    "Cannot parse Entry<IfcId> from " + elem);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            elem = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(elem, out Entry<IfcAnalysisTheoryTypeEnum> theoryType_6))
            {
                allUnderstood = false;
                Handle(Obtevia.Messages.Type.WARNING, "IfcStructuralResultGroup " + id.ToIfcString() + " : " +
                    "Cannot parse Entry<Ifc4.IfcAnalysisTheoryTypeEnum> from " + elem);
                theoryType_6 = new Entry<IfcAnalysisTheoryTypeEnum>(DataEntry.Null, IfcAnalysisTheoryTypeEnum.NULL);
            }

            elem = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(elem, out Entry<IfcId> resultForLoadGroup_7))
            {
                allUnderstood = false;
                Handle(Obtevia.Messages.Type.WARNING, "IfcStructuralResultGroup " + id.ToIfcString() + " : " +
                    "Cannot parse Entry<IfcId> from " + elem);
                resultForLoadGroup_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            elem = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(elem, out Entry<bool> isLinear_8))
            {
                allUnderstood = false;
                Handle(Obtevia.Messages.Type.WARNING, "IfcStructuralResultGroup " + id.ToIfcString() + " : " +
                    "Cannot parse Entry<bool> from " + elem);
                isLinear_8 = new Entry<bool>(DataEntry.Null, false);
            }

            // The instance is created and added even when some fields were not understood.
            var created = new IfcStructuralResultGroup(database, id,
                  globalId_1,
                  ownerHistory_2,
                  name_3,
                  description_4,
                  objectType_5,
                  theoryType_6,
                  resultForLoadGroup_7,
                  isLinear_8);
            return (allUnderstood, created);
        }

        /// <summary>ToString() returns a string that follows
        /// the data format of ifc files.
        /// </summary>
        public override string ToString()
        {
            // Name, Description and ObjectType are written through the database, because they are
            // select values that may need their referenced entity to be written.
            return IfcId.ToIfcString() + "= IFCSTRUCTURALRESULTGROUP(" +
                  GlobalId.ToIfcString() + "," +
                  OwnerHistory.ToIfcString() + "," +
                  Name.SelectToIfcString(Database) + "," +
                  Description.SelectToIfcString(Database) + "," +
                  ObjectType.SelectToIfcString(Database) + "," +
                  TheoryType.ToIfcString() + "," +
                  ResultForLoadGroup.ToIfcString() + "," +
                  IsLinear.ToIfcString() + ");";
        }


        /// <summary>The function is used to deliver links from a complex entity
        /// to simpler objects, referenced by entity id.
        /// All referenced ids are delivered including duplicates 
        /// and unset (0) ids (if they occur).
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
                yield return item;
            // Only a set, non-null reference is delivered here; base references may still include
            // duplicates and unset ids.
            if (ResultForLoadGroup.Data == DataEntry.Value)
            {
                var item = ResultForLoadGroup.Value;
                if (!item.IsNull)
                    yield return ResultForLoadGroup.Value;
            }
        }

        /// <summary>AddCopyTo adds a copy of this Entity to the other database,
        /// but does not establish any attributes 
        /// - that is done by calling SpawnContentsTo -
        /// The purpose of the method is to set up all objects
        /// before cross references are established.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Ids are translated through the map only; the referenced objects are expected to be
            // placed by a separate pass.
            var ifcId_1 = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var resultForLoadGroup_7 = ResultForLoadGroup.IfcIdCopy(map);

            new IfcStructuralResultGroup(other, ifcId_1,
                                GlobalId,
                                ownerHistory_2,
                                name_3,
                                description_4,
                                objectType_5,
                                TheoryType,
                                resultForLoadGroup_7,
                                IsLinear);
        }


        /// <summary>SpawnDeepCopyTo adds a copy of this Entity to the other database,
        /// but does not automatically call SpawnDeepCopyTo for linked entities.
        /// The purpose of the method is to make a copy of all underlying entities
        /// - typically before an object in the original database is modified.
        /// The built in function recursively calls all linked entities -
        /// add-ons are added at the end - so that an actual copy of all
        /// objects is made. The placement of add-ons is done at the end,
        /// after all relevant averted copies have been created.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already copied or mapped in this run; returning here keeps shared references
            // pointing at one copy and ends cycles.
            if (map.ContainsKey(IfcId)) return;
            // Referenced entities are spawned first so their target ids are in the map before the
            // content hash and the duplicate check use them.
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns,
                                    target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns,
                                    target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns,
                                    target, targetAddOns, map);
            var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns,
                                    target, targetAddOns, map);
            var resultForLoadGroup_7 = ResultForLoadGroup.IfcIdSpawn(Database, thisAddOns,
                                    target, targetAddOns, map);
            // The guid is kept when the target does not hold it yet; otherwise a fresh guid is
            // issued so guids stay unique in the target.
            var newGlobalId_1
                = target.GetIfcIdForGuid(GlobalId) == null
                ? GlobalId
                : target.SpawnGuid();

            var newContentHash = ComputeContentHash(name_3,
                      description_4,
                      objectType_5,
                      TheoryType,
                      resultForLoadGroup_7,
                      IsLinear);

            // The probe has no database and a null id and is never added; it only carries the
            // content hash and fields that ExistingIfcId matches against.
            var existing = target.ExistingIfcId(
                new IfcStructuralResultGroup(null, NotIfc.IfcId.Null,
                                newGlobalId_1,
                                ownerHistory_2,
                                name_3,
                                description_4,
                                objectType_5,
                                TheoryType,
                                resultForLoadGroup_7,
                                IsLinear, newContentHash)
            );
            if (existing != null)
            {
                // Candidates are tried in ascending id order so the same source always maps to the
                // same existing target entity when several match.
                foreach (var item in existing.OrderBy(x => x.Id))
                {
                    var object2 = (IfcStructuralResultGroup)target.GetObject(item);
                    // A hash match alone is not enough; only a deep comparison, including add-ons,
                    // lets this instance be mapped onto an existing entity instead of copied.
                    if (DeepEquals(thisAddOns, object2, targetAddOns, false))
                    {
                        map.Add(IfcId, item);
                        return;
                    }
                }
            }
            // The new id is one past the current maximum, so a target whose highest id is 41 gets
            // 42.
            var copy = new IfcStructuralResultGroup(target, new IfcId(target.MaxIfcId() + 1),
                              newGlobalId_1,
                              ownerHistory_2,
                              name_3,
                              description_4,
                              objectType_5,
                              TheoryType,
                              resultForLoadGroup_7,
                              IsLinear, newContentHash);
            // The instance is added only after no duplicate was found, so a matched entity never
            // leaves a half-made copy in the target.
            copy.AddToDatabase();
            map.Add(IfcId, copy.IfcId);
            // Add-ons are spawned after this copy is in the map, so they can hook onto copy.IfcId;
            // a null list is skipped.
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> list))
            {
                if (list != null)
                    foreach (var x in list.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
            }

        }

        /// <summary>SpawnAddOnTo adds all averted copies of AddOn's on this instance
        /// to the corresponding copy of this instance in the target database.
        /// Everything that hangs on *to* this instance (not *from*) 
        /// is transferred to the target.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>Same data is tested when an item is useful as a replacement of this.
        /// Some properties are not compared like Id and other,
        /// that are not defined in the corresponding IfcEntity.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralResultGroup))
                return false;
            var item2 = (IfcStructuralResultGroup)item;
            // SameData adds the guid and owner history to SameContent; SameContent leaves them out
            // so a copy with a new guid still counts as the same content.
            return GlobalId == item2.GlobalId
            && OwnerHistory == item2.OwnerHistory
                   && SameContent(item2);
        }
        
        /// <summary>Same content is tested when an item is useful as a replacement of this.
        /// Some properties are not compared like Id and other,
        /// that are not defined in the corresponding IfcEntity.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralResultGroup))
                return false;
            var item2 = (IfcStructuralResultGroup)item;
            return Name == item2.Name
            && Description == item2.Description
            && ObjectType == item2.ObjectType
            && TheoryType == item2.TheoryType
            && ResultForLoadGroup == item2.ResultForLoadGroup
            && IsLinear == item2.IsLinear;
        }
        /// <summary>
        /// The field order here must stay the same as in DeepHash and SameContent; reordering gives
        /// different hashes for the same data.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3,
                            Entry<IfcId> description_4,
                            Entry<IfcId> objectType_5,
                            Entry<IfcAnalysisTheoryTypeEnum> theoryType_6,
                            Entry<IfcId> resultForLoadGroup_7,
                            Entry<bool> isLinear_8)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            // The data state is hashed before the value, so an unset entry and a set entry differ
            // even when their stored value is equal.
            hash.Add((byte)theoryType_6.Data);
            if (theoryType_6.Data == DataEntry.Value)
            {
                // The enum value is added only when set, so unset entries hash the same whatever
                // value they hold.
                hash.Add((byte)theoryType_6.Value);
            }
            hash.Add(resultForLoadGroup_7);
            hash.Add(isLinear_8);
            return hash.Inverse;
        }

        /// <summary>AddOnTo returns an enumeration of ids of entity instances
        /// that use this instance as add-on.
        /// When spawning a deep copy of an expanded tree of instances linked to from this instance,
        /// the add-ons are copied to maintain their relationships.
        /// One such ad-on building block could be: IfcPropertySet <-> IfcRelDefinesByProperties
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>DeepHash returns a hash code computed from all data in this instance,
        /// including the data of linked entities recursively.
        /// This function is intended to be used when importing new data to a database,
        /// so that an entity may be filtered out when a duplicate already exists in the database.
        /// There also is a function DeepEquals that returns true or false
        /// depending on a deep comparison of two object structures.
        /// It should be noted that add-ons (typically IfcRelationship objects)
        /// that hang on something are not supposed to be included in the hash code.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            // Referenced entities are hashed by content rather than by id, so equal structures in
            // different databases give equal hashes.
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            // The same state-then-value pattern as the content hash keeps both hashes consistent
            // for this field.
            hash.Add((byte)TheoryType.Data);
            if (TheoryType.Data == DataEntry.Value)
            {
                hash.Add((byte)TheoryType.Value);
            }
            hash.AddDeepHash(Database, ResultForLoadGroup, addOns);
            hash.Add(IsLinear);
            // Add-ons hanging on this instance are hashed as a set, so their order in the list
            // does not change the result.
            List<IfcId> list = null;
            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list2))
                list = list2;
            hash.Add(Database.DeepHashExpressSet(list, addOns, true));
            return hash.Inverse;
        }
        
        /// <summary>
        /// DeepEquals determines whether all underlying data in this instance -
        /// including all recursively linked entities - is equivalent to what is found
        /// in another item. It is a precondition that the other item is an entity instance
        /// of the very same type.
        /// This function is intended to be used when importing new data to a database,
        /// so that an entity may be filtered out when a duplicate already exists in the database.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcStructuralResultGroup))
                return false;
            var item2 = (IfcStructuralResultGroup)item;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item2.Database, item2.Name, itemAddOns))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item2.Database, item2.Description, itemAddOns))
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item2.Database, item2.ObjectType, itemAddOns))
                return false;

            // The enum and the bool are compared directly, since they hold no references to other
            // entities.
            if (TheoryType != item2.TheoryType)
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, ResultForLoadGroup, thisAddOns, item2.Database, item2.ResultForLoadGroup, itemAddOns))
                return false;

            if (IsLinear != item2.IsLinear)
                return false;
            // A missing add-on entry on either side is passed as null and compared as an empty
            // set.
            List<IfcId> list = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list2))
                list = list2;
            List<IfcId> list4 = null;
            if (itemAddOns!= null && itemAddOns.TryGetValue(item2.IfcId, out List<IfcId> list6))
                list4 = list6;
            if (!Database.DeepEqualsExpressSet(list, thisAddOns, item2.Database, list4, itemAddOns, true))
                return false;
            return true;
        }

        /// <summary>ResultGroupFor is a list of all instances of the following class:
        /// IfcStructuralAnalysisModel
        /// with the following relation to this object:
        /// HasResults : SET[1:1] of IfcStructuralResultGroup 
        /// </summary>
        public IEnumerable<IfcStructuralAnalysisModel> ResultGroupFor =>
            from x in Database.GetAllEntitiesOfType(IfcClassId.IfcStructuralAnalysisModel)
            select (IfcStructuralAnalysisModel)x into model
            where model.HasResults.Data == DataEntry.Value && model.HasResults.Value != null && model.HasResults.Value.Contains(IfcId)
            select model;
    }
}
