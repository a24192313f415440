/*
 * Defines the fan-type entity for the IFC4 schema and moves its data through parsing, writing,
 * copying and comparison. TryFanTypeFromIfcString turns split STEP attribute strings into an
 * instance, and ToString writes one back. A content hash of every attribute except GlobalId and
 * OwnerHistory is computed at construction and passed to the base class. SpawnDeepCopyTo uses that
 * hash with DeepHash and DeepEquals to reuse a matching entity in the target database before it
 * creates a new one. The shared id map records which source ids already have a target.
 */
using System.Collections.Generic;
using System;
using Obtevia;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4
{
    using static ImportIO;
    using NotIfc;
    /// <summary>
    /// Entity type whose only own attribute is PredefinedType; every other attribute is held by the
    /// base class.
    /// </summary>
    public sealed class IfcFanType : IfcFlowMovingDeviceType
	{
		/// <summary>
		/// Held as an Entry, so it keeps a Null/Value tag as well as the enum value;
		/// ComputeContentHash and DeepHash read both.
		/// </summary>
		public readonly Entry<IfcFanTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcFanType;
		/// <summary>
		/// Public constructor: it computes the content hash from the attributes, delegates to the
		/// private constructor, then calls AddToDatabase. Every caller that uses it therefore puts
		/// the new instance into the given database.
		/// </summary>
		public IfcFanType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFanTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}
        /// <summary>
        /// Private constructor that takes a precomputed hash and does not call AddToDatabase.
        /// SpawnDeepCopyTo relies on this to build a detached probe with a null database and to
        /// build its copy before adding it explicitly.
        /// </summary>
        private IfcFanType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFanTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
			PredefinedType = predefinedType_10;
		}
	    /// <summary>
	    /// Creates a new entity with the next free id in db; for example, if MaxIfcId() returns 41,
	    /// the new entity gets id 42.
	    /// </summary>
	    public static IfcFanType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFanTypeEnum> predefinedType_10)
		{
			// A GlobalId may map to only one entity in a database, so a duplicate guid is rejected
			// with an exception rather than given a fresh guid.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcFanType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcFanType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Builds an entity from its STEP attribute strings. data[0] is skipped because the global
		/// id arrives as a separate parameter, and attributes 1 to 9 fill the remaining fields in
		/// order. If parsing fails, the method logs an error, marks the result as failed and
		/// substitutes a Null entry, so an instance is always created and added to the database;
		/// callers must check the bool.
		/// </summary>
		public static (bool,IfcBase) TryFanTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			// A short record is padded with "$", the STEP null token. With only 5 items in data,
			// indexes 5 to 9 all parse as "$".
			var str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFanType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFanType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFanType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFanType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + str);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFanType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				// Collection attributes fall back to an empty collection rather than a null
				// reference, which keeps the later hashing and comparison steps free of null
				// checks on the value.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFanType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFanType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + str);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFanType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from " + str);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcFanTypeEnum> predefinedType_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFanType "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4.IfcFanTypeEnum> from " + str);
				// The enum uses its own NULL member as the placeholder value for a Null entry.
				predefinedType_10 = new Entry<IfcFanTypeEnum>(DataEntry.Null, IfcFanTypeEnum.NULL);
			}
			return (success, new IfcFanType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		/// <summary>
		/// Writes the entity as one STEP data line. Select-typed attributes go through
		/// SelectToIfcString with the database, while OwnerHistory, the collections and the enum
		/// use plain ToIfcString.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCFANTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";

		/// <summary>
		/// PredefinedType is an enum and holds no reference, so this type adds no ids to those the
		/// base class reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Copies the entity into another database with every id attribute rewritten through map,
		/// including its own id. GlobalId and PredefinedType are kept unchanged, and the public
		/// constructor adds the copy to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId iIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> iOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> iName = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> iDescription = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> iApplicableOccurrence = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			Entry<ReadOnlyCollection<IfcId>> iHasPropertySets = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			Entry<ReadOnlyCollection<IfcId>> iRepresentationMaps = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			Entry<IfcId> iTag = ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> iElementType = ImportExtensions.IfcIdCopy(ElementType, map);
			var copy = new IfcFanType(other, iIfcId, GlobalId, iOwnerHistory, iName, iDescription, iApplicableOccurrence, iHasPropertySets, iRepresentationMaps, iTag, iElementType, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has a target counterpart, so the call does nothing; this also
			// stops repeated work when the same entity is reached again.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced entities are spawned first, so each attribute already holds its
				// target-side id before the hash and the duplicate search use it.
				Entry<IfcId> iOwnerHistory = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> iName = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> iDescription = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> iApplicableOccurrence = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> iHasPropertySets = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> iRepresentationMaps = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> iTag = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> iElementType = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
				// A guid that is already taken in target is replaced by a newly spawned one, so
				// the copy never clashes with an existing entity's guid.
				QGuid iGlobalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				uint hash = ComputeContentHash(iName, iDescription, iApplicableOccurrence, iHasPropertySets, iRepresentationMaps, iTag, iElementType, PredefinedType);
				// Builds a detached probe with a null database and a Null id, used only to look up
				// target entities with matching content; it is never added to any database.
				var ifcIds = target.ExistingIfcId(new IfcFanType(null, NotIfc.IfcId.Null, iGlobalId, iOwnerHistory, iName, iDescription, iApplicableOccurrence, iHasPropertySets, iRepresentationMaps, iTag, iElementType, PredefinedType, hash));
				if (ifcIds != null)
				{
					// Candidates are checked in ascending id order, so when several match, the
					// lowest id is reused and the result is the same on every run.
					foreach (var ifcId in ifcIds.OrderBy(x=>x.Id))
					{
						var other = (IfcFanType)target.GetObject(ifcId);
						// A match must also agree on deep content, including add-ons, and not only
						// on the hash. When one is found, the source id maps to it and no add-ons
						// are copied.
						if (DeepEquals(thisAddOns,other,targetAddOns,false))
						{
							map.Add(IfcId, ifcId);
							return;
						}
					}
				}
				// No match was found, so a new entity gets the next free id in target.
				var copy = new IfcFanType(target, new IfcId(target.MaxIfcId() + 1), iGlobalId, iOwnerHistory, iName, iDescription, iApplicableOccurrence, iHasPropertySets, iRepresentationMaps, iTag, iElementType, PredefinedType, hash);
				copy.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so a recursive visit back to
				// this entity stops at the ContainsKey check.
				map.Add(IfcId, copy.IfcId);
				if(thisAddOns.TryGetValue(IfcId,out List<IfcId> list) && list!= null)
				{
					// Each add-on still present in the source database spawns into target with the
					// copy's id as its hook.
					foreach (var x in list.Select(id=>Database.GetObject(id)).Where(x=>x!=null))
					{
						x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Does nothing for this type, in line with AddOnTo returning no ids.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Identity comparison: GlobalId and OwnerHistory must match, and then the remaining
		/// attributes are checked by SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
        {
			if(item != null && item is IfcFanType other)
			{ 
				if(GlobalId==other.GlobalId && OwnerHistory == other.OwnerHistory)
				{
					return SameContent(other);
				}
			}
			return false;
		}
		/// <summary>
		/// Compares only the attributes that feed ComputeContentHash, so two entities that are
		/// equal here produce the same content hash. HasPropertySets uses the set comparison and
		/// RepresentationMaps the plain one, matching how each is hashed.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item != null && item is IfcFanType other)
			{ 
				if(Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets,other.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps,other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType)
				{
					return true;
				}
	  		}
			return false;
		}
		/// <summary>
		/// CRC32 over the attributes in a fixed order, excluding GlobalId and OwnerHistory.
		/// Changing the order or the set/plain choice for a field also changes which target
		/// entities SpawnDeepCopyTo can reuse.
		/// </summary>
		static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFanTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The Null/Value tag is hashed first, and the value only when it is present, so every
			// Null entry hashes the same whatever placeholder it holds.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
            {
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}

		/// <summary>
		/// This type is not attached to any other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Like ComputeContentHash, but each referenced entity contributes its own deep hash
		/// resolved through Database. The hash of this entity's add-on list is appended last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns,bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			// Both branches add a value, so an entity without add-ons still hashes a fixed term
			// for the empty case instead of skipping it.
			if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> insideList))
            {
				crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, insideList, addOns, true));
			}
			else
            {
				crc.Add(SharedDeepComparison.DeepHashExpressSet(Database,null, addOns, true));
			}
			return crc.Inverse;
		}
		/// <summary>
		/// Compares the attributes in the same order as DeepHash, stopping at the first mismatch.
		/// Referenced entities are compared through each side's own database, which lets the two
		/// sides live in different databases.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns,IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcFanType other))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
			{ 
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
			{ 
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
			{ 
				return false;
			}
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
			{ 
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
			{ 
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
			{ 
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
			{ 
				return false;
			}
			if (PredefinedType != other.PredefinedType)
			{ 
				return false;
			}
			// A missing add-on dictionary or a missing entry both give a null list, so "no
			// add-ons" compares the same way on both sides.
			List<IfcId> thisList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> outList) ? outList : null;
			List<IfcId> thatList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> outList2) ? outList2 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, other.Database, thatList, itemAddOns, true))
			{ 
				return false;
			}
			return true;
		}
	}
}
