/*
 * Models the slab-type record of an Ifc4 database and moves it between text, databases and
 * comparisons. Instances come from Spawn, from the text parser or from the copy methods, and each
 * of these paths ends with the instance registered through AddToDatabase. The private constructor
 * alone builds an unregistered probe. ComputeContentHash and SameContent cover the same eight
 * fields and leave out GlobalId and OwnerHistory, while DeepHash and DeepEquals follow references
 * and add-on lists into the owning database. SpawnDeepCopyTo ties these together: it spawns the
 * references first, then reuses a deeply equal instance in the target or creates a new one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
using Obtevia;
using Messages = Obtevia.Messages;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// This class represents a slab type in an Ifc4 document.
    /// </summary>
    public sealed class IfcSlabType : IfcBuildingElementType
    {
        /// <summary>
        /// Identifies the predefined types of a slab type from which the type required may be set.
        /// </summary>
        public readonly Entry<IfcSlabTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcSlabType;

        /// <summary>
        /// Creates an IfcSlabType instance and adds it to the database.
        /// </summary>
        public IfcSlabType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSlabTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // The instance is registered only after the private constructor has stored the fields
            // and the hash. The private constructor skips this step, which is what lets it build
            // probes with a null database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes an already computed content hash, so SpawnDeepCopyTo can compute the hash once and
        /// use it for both the probe and the real copy. It stores the fields but never registers
        /// the instance.
        /// </summary>
        IfcSlabType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSlabTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
            PredefinedType = predefinedType_10;
        }
		
		public static IfcSlabType Spawn(
            IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcSlabTypeEnum> predefinedType_10) 
		{
			// An existing instance with this GlobalId is not reused: Spawn throws instead, so a
			// GlobalId is never added twice through this path.
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcSlabType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one above MaxIfcId, so a highest id of 40 gives 41. The public
			// constructor registers the instance.
			return new IfcSlabType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
        /// <summary>
        /// The guid arrives as a separate argument, so data[0] is skipped and attributes 1 to 9 are
        /// read in order. A field that fails to parse logs an error, falls back to a null entry and
        /// clears the flag. The instance is still built and registered, so the flag is the only
        /// sign of a partial record.
        /// </summary>
        public static (bool, IfcBase) TrySlabTypeFromIfcString(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            List<string> data) 
        {
			string arg;
			var notComplete = true;
			// An index past the end of data is read as "$" instead of throwing. With five strings,
			// for example, indexes 5 to 9 are all read as "$".
			arg = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> OwnerHistory_2))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				OwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			arg = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> Name_3))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				Name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			arg = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> Description_4))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				Description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			arg = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ApplicableOccurrence_5))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				ApplicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			arg = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<ReadOnlyCollection<IfcId>> HasPropertySets_6))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
				// A failed set attribute falls back to ImportIO.EmptyIfcIdCollection rather than
				// to null, so the value is non-null even though the entry is marked null.
				HasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			arg = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<ReadOnlyCollection<IfcId>> RepresentationMaps_7))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
				RepresentationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			arg = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> Tag_8))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				Tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			arg = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ElementType_9))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				ElementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			arg = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<Ifc4.IfcSlabTypeEnum> PredefinedType_10))
			{
				notComplete = false;
				Messages.Handle(Messages.Type.Error, "IfcSlabType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSlabTypeEnum> from " + arg);
				// The enum fallback pairs DataEntry.Null with IfcSlabTypeEnum.NULL. The content
				// hash ignores that value because the entry is not DataEntry.Value.
				PredefinedType_10 = new Entry<IfcSlabTypeEnum>(DataEntry.Null, IfcSlabTypeEnum.NULL);
			}
            // The first element is true only when every field parsed. The second element is the
            // registered instance in either case.
            return (notComplete, new IfcSlabType(
                database,
                id,
                globalId_1,
                OwnerHistory_2,
                Name_3,
                Description_4,
                ApplicableOccurrence_5,
                HasPropertySets_6,
                RepresentationMaps_7,
                Tag_8,
                ElementType_9,
                PredefinedType_10));
		}

        /// <summary>
        /// Writes the id, the entity keyword and the ten attributes in the order the parser reads
        /// them. The select-typed attributes go through SelectToIfcString together with the owning
        /// Database, which the plain overloads do not receive.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCSLABTYPE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                ImportIO.ToIfcString(HasPropertySets) + "," +
                ImportIO.ToIfcString(RepresentationMaps) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.SelectToIfcString(ElementType, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + ");";


        /// <summary>
        /// Nothing is added to the base list, since PredefinedType is an enum and not an id
        /// reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();


        /// <summary>
        /// Ids are translated through map with IfcIdCopy. GlobalId and PredefinedType are kept as
        /// they are, and the public constructor registers the copy in other. No entry is added to
        /// map here.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_13 = OwnerHistory.IfcIdCopy(map);
            var name_14 = Name.IfcIdCopy(map);
            var description_15 = Description.IfcIdCopy(map);
            var applicableOccurrence_16 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_17 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_18 = RepresentationMaps.IfcIdCopy(map);
            var tag_19 = Tag.IfcIdCopy(map);
            var elementType_20 = ElementType.IfcIdCopy(map);
            new IfcSlabType(
                other,
                id,
                GlobalId,
                ownerHistory_13,
                name_14,
                description_15,
                applicableOccurrence_16,
                hasPropertySets_17,
                representationMaps_18,
                tag_19,
                elementType_20,
                PredefinedType);
        }





        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Does nothing once this id is mapped, so an instance referenced by several objects is
            // copied only once.
            if (!map.ContainsKey(IfcId))
            {
                // To resolve wanted id's.
                var ownerHistory_13 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_14 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_15 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var applicableOccurrence_16 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hasPropertySets_17 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representationMaps_18 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_19 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var elementType_20 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // GlobalId is kept unless target already maps it; in that case target.SpawnGuid
                // supplies the guid, so the copy does not reuse a guid target already holds.
                var globalId_22 = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();

                // The hash is taken from the spawned target ids rather than the source ids, so it
                // can be compared with instances already in target.
                var contentHash = ComputeContentHash(name_14, description_15, applicableOccurrence_16, hasPropertySets_17, representationMaps_18, tag_19, elementType_20, PredefinedType);

                // Partial build for comparison.
                var check = new IfcSlabType(null, IfcId.Null,
                    globalId_22,
                    ownerHistory_13,
                    name_14,
                    description_15,
                    applicableOccurrence_16,
                    hasPropertySets_17,
                    representationMaps_18,
                    tag_19,
                    elementType_20,
                    PredefinedType,
                    contentHash);

				// Test if there is an already existing similar instance.
				var test = target.ExistingIfcId(check);
				if (test != null)
				{
					// Candidates are tried in ascending id order, and the first deeply equal one,
					// add-ons included, is reused. A candidate that is not an IfcSlabType arrives
					// as null, and DeepEquals rejects it.
					foreach (var item in test.OrderBy(x => x.Id))
					{
						var o = target.GetObject(item) as IfcSlabType;
						if(DeepEquals(thisAddOns, o, targetAddOns, false))
						{
							// Mapping to the existing id and returning skips both creation and the
							// add-on step, because the match already compared the add-on lists.
							map.Add(IfcId, item);
							return;
						}
					}
				}

                // Create if not.
                var copy = new IfcSlabType(
                    target,
                    new IfcId(target.MaxIfcId() + 1),
                    globalId_22,
                        ownerHistory_13,
                        name_14,
                        description_15,
                        applicableOccurrence_16,
                        hasPropertySets_17,
                        representationMaps_18,
                        tag_19,
                        elementType_20,
                    PredefinedType,
                    contentHash);
                // The copy is registered and mapped before its add-ons are spawned, so any later
                // lookup of this id through map finds the copy.
                copy.AddToDatabase();
                map.Add(IfcId, copy.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out var addOns))
                {
                    if (addOns != null)
                    {
                        // Add-on ids whose object the source Database cannot return are dropped.
                        // Each remaining add-on is spawned with the copy's id as its hook.
                        var itemAddOns = addOns.Select(id => Database.GetObject(id)).Where(x => x != null);
                        foreach (var addOn in itemAddOns)
                        {
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// AddOnTo is empty, and this override does nothing when called.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {

        }

        public override bool SameData(IIfcBase item) 
        {
            // Checks identity on top of content: GlobalId and OwnerHistory must also match, and
            // the content hash leaves both of these out.
            if (item is IfcSlabType t && GlobalId == t.GlobalId && OwnerHistory == t.OwnerHistory)
            {
                return SameContent(t);
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
		{
			// Must test the same fields as ComputeContentHash and treat them the same way:
			// HasPropertySets uses the ExpressSet variant on both sides and RepresentationMaps
			// does not. If the two drift apart, equal content could hash differently.
			if (item is IfcSlabType t
			&& Name == t.Name
			&& Description == t.Description
			&& ApplicableOccurrence == t.ApplicableOccurrence
			&& HasPropertySets.ContentEqualsExpressSet(t.HasPropertySets)
			&& RepresentationMaps.ContentEquals(t.RepresentationMaps)
			&& Tag == t.Tag
			&& ElementType == t.ElementType
			&& PredefinedType == t.PredefinedType)
			return true;

			return false;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSlabTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The data-state byte is always added, and the enum byte only for DataEntry.Value. Two
			// null entries therefore hash alike whatever enum value they carry.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			// The result is the inverted CRC. The probe in SpawnDeepCopyTo relies on this matching
			// the hash that the public constructor computes from the same values.
			return crc.Inverse;
		}


        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike the content hash, each reference is hashed through the object it points to in
        /// Database, and this instance's own add-on list is folded in as a set.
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
            {
                h.Add((byte)PredefinedType.Value);
            }
            // With a null addOns map, or no entry for this id, a null list is hashed.
            var aAddOns = addOns != null && addOns.TryGetValue(IfcId, out var thisList) ? thisList : null;
            h.Add(Database.DeepHashExpressSet(aAddOns, addOns, true));
            return h.Inverse;
        }
        /// <summary>
        /// Returns false for null, for another type, or at the first field that differs. References
        /// are resolved in their own databases, so the ids may differ as long as the referenced
        /// objects are deeply equal. The add-on lists of both sides are compared last, as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (item is IfcSlabType typed)
            {
                if (!Database.DeepEquals(Name, thisAddOns, typed.Database, typed.Name, itemAddOns))
                {
                    return false;
                }
                if (!Database.DeepEquals(Description, thisAddOns, typed.Database, typed.Description, itemAddOns))
                {
                    return false;
                }
                if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, typed.Database, typed.ApplicableOccurrence, itemAddOns))
                {
                    return false;
                }
                if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, typed.Database, typed.HasPropertySets, itemAddOns))
                {
                    return false;
                }
                if (!Database.DeepEquals(RepresentationMaps, thisAddOns, typed.Database, typed.RepresentationMaps, itemAddOns))
                {
                    return false;
                }
                if (!Database.DeepEquals(Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns))
                {
                    return false;
                }
                if (!Database.DeepEquals(ElementType, thisAddOns, typed.Database, typed.ElementType, itemAddOns))
                {
                    return false;
                }
                if (PredefinedType != typed.PredefinedType)
                {
                    return false;
                }
                var thisThisAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisList) ? thisList : null;
                var otherThisAddOns = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var otherList) ? otherList : null;
                return Database.DeepEqualsExpressSet(thisThisAddOns, thisAddOns, typed.Database, otherThisAddOns, itemAddOns, true);
            }
            return false;
        }
    }
}
