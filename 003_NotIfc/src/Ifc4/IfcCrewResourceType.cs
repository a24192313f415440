/*
 * Holds one crew resource type record in an IfcDatabase and covers its whole life there: parsing
 * it from split text fields, creating it with a fresh id, writing it back as one text line,
 * copying it into another database, and comparing or hashing it. Every construction path ends in
 * the private constructor. That constructor stores PredefinedType after the base class takes the
 * inherited attributes and a precomputed content hash. The public constructor computes that hash
 * and then registers the object. SameContent, ComputeContentHash, DeepHash and DeepEquals all walk
 * the same ten attributes in the same order and leave out GlobalId and OwnerHistory.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Concurrent;
using Messages = Obtevia.Messages;

namespace NotIfc.Ifc4
{
	public sealed class IfcCrewResourceType : IfcConstructionResourceType
	{
		/// <summary>
		/// The only attribute this class adds. The Entry holds a DataEntry tag and an enum value,
		/// and the value only counts when the tag is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcCrewResourceTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCrewResourceType;
		}
		/// <summary>
		/// Computes the content hash from the ten content attributes and then calls AddToDatabase.
		/// Every object built through this constructor, including the results of parsing, Spawn and
		/// AddCopyTo, is therefore already registered in its database.
		/// </summary>
		public IfcCrewResourceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcCrewResourceTypeEnum> predefinedType_12) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Takes a ready hash and does not register the object. This lets SpawnDeepCopyTo build an
		/// unregistered probe with a null database and later add the real copy itself.
		/// </summary>
		private IfcCrewResourceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcCrewResourceTypeEnum> predefinedType_12, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, contentHash)
		{
			PredefinedType = predefinedType_12;
		}
		public static IfcCrewResourceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcCrewResourceTypeEnum> predefinedType_12)
		{
			// Guids must be unique per database, so an existing guid throws rather than returning
			// the object that already has it.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcCrewResourceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one past the current maximum: a database whose largest id is 41 gives
			// the new object id 42.
			return new IfcCrewResourceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12);
		}
		/// <summary>
		/// Reads data[1] through data[11] in order into the owner history, name, description,
		/// applicable occurrence, property sets, identification, long description, resource type,
		/// base costs, base quantity and predefined type entries. data[0] is not read because the
		/// guid arrives already parsed. An index past the end of data is read as "$". A field that
		/// fails to parse logs an error, clears Success and is replaced by a null entry, or by an
		/// empty id collection for the two list fields. The object is therefore still built and
		/// registered even when Success is false.
		/// </summary>
		public static (bool Success, IfcBase Result) TryCrewResourceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool next = true;
			var globalId_1Str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(globalId_1Str, out Entry<IfcId> ownerHistory_2))
			{
				next = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {globalId_1Str}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var ownerHistory_2Str = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ownerHistory_2Str, out Entry<IfcId> name_3))
			{
				next = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ownerHistory_2Str}");
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var nameStr = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(nameStr, out Entry<IfcId> description_4))
			{
				next = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {nameStr}");
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var descriptionStr = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(descriptionStr, out Entry<IfcId> applicableOccurrence_5))
			{
				next = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {descriptionStr}");
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var applicableOccurrence_5Str = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(applicableOccurrence_5Str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				next = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {applicableOccurrence_5Str}");
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			var hasPropertySets_6Str = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(hasPropertySets_6Str, out Entry<IfcId> identification_7))
			{
				next = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {hasPropertySets_6Str}");
				identification_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var identification_7Str = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(identification_7Str, out Entry<IfcId> longDescription_8))
			{
				next = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {identification_7Str}");
				longDescription_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var longDescription_8Str = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(longDescription_8Str, out Entry<IfcId> resourceType_9))
			{
				next = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {longDescription_8Str}");
				resourceType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var resourceType_9Str = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(resourceType_9Str, out Entry<ReadOnlyCollection<IfcId>> baseCosts_10))
			{
				next = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {resourceType_9Str}");
				baseCosts_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			var baseCosts_10Str = data.Count > 10 ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(baseCosts_10Str, out Entry<IfcId> baseQuantity_11))
			{
				next = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {baseCosts_10Str}");
				baseQuantity_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var baseQuantity_11Str = data.Count > 11 ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(baseQuantity_11Str, out Entry<IfcCrewResourceTypeEnum> predefinedType_12))
			{
				next = false;
				Messages.Handle(Messages.Type.Error, $"IfcCrewResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcCrewResourceTypeEnum> from {baseQuantity_11Str}");
				predefinedType_12 = new Entry<IfcCrewResourceTypeEnum>(DataEntry.Null, IfcCrewResourceTypeEnum.NULL);
			}
			return (next, new IfcCrewResourceType( database,  id,  globalId_1,  ownerHistory_2,  name_3,  description_4,  applicableOccurrence_5,  hasPropertySets_6,  identification_7,  longDescription_8,  resourceType_9,  baseCosts_10,  baseQuantity_11,  predefinedType_12));
		}
		/// <summary>
		/// Writes one line: this object's id, "= IFCCREWRESOURCETYPE(", the twelve attributes from
		/// GlobalId to PredefinedType separated by commas, and ");". Select-typed attributes go
		/// through SelectToIfcString with the database; the others go through ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCCREWRESOURCETYPE(" 
				+ global::ImportIO.ToIfcString(GlobalId) + "," 
				+ ImportIO.ToIfcString(OwnerHistory) + "," 
				+ ImportIO.SelectToIfcString(Name, Database) + "," 
				+ ImportIO.SelectToIfcString(Description, Database) + "," 
				+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," 
				+ ImportIO.ToIfcString(HasPropertySets) + "," 
				+ ImportIO.SelectToIfcString(Identification, Database) + "," 
				+ ImportIO.SelectToIfcString(LongDescription, Database) + "," 
				+ ImportIO.SelectToIfcString(ResourceType, Database) + "," 
				+ ImportIO.ToIfcString(BaseCosts) + "," 
				+ ImportIO.ToIfcString(BaseQuantity) + "," 
				+ ImportIO.ToIfcString(PredefinedType) + ");";
		}
		/// <summary>
		/// PredefinedType holds an enum rather than an id, so this type adds no references beyond
		/// those of the base class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		
		/// <summary>
		/// Rebuilds this object in other, with every id-valued attribute translated through map and
		/// with GlobalId and PredefinedType kept unchanged. The public constructor registers the
		/// result in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
			var entry_2 =  OwnerHistory.IfcIdCopy(map);
			var entry__3 =  Name.IfcIdCopy(map);
			var entry__4 =  Description.IfcIdCopy(map);
			var entry__5 =  ApplicableOccurrence.IfcIdCopy(map);
			var entry__6 =  HasPropertySets.IfcIdCopy(map);
			var entry__7 =  Identification.IfcIdCopy(map);
			var entry__8 =  LongDescription.IfcIdCopy(map);
			var entry__9 =  ResourceType.IfcIdCopy(map);
			var entry__10 =  BaseCosts.IfcIdCopy(map);
			var entry__11 =  BaseQuantity.IfcIdCopy(map);
			var newObj = new IfcCrewResourceType(other, newIfcId, GlobalId, entry_2, entry__3, entry__4, entry__5, entry__6, entry__7, entry__8, entry__9, entry__10, entry__11, PredefinedType);
		}
		
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Does nothing when this id is already mapped, so an object reached twice during one
			// deep copy is copied at most once.
			if (!map.ContainsKey(this.IfcId))
			{
				// Referenced objects are spawned first, so the entries below already hold target
				// ids; both the content hash and the duplicate lookup are computed from them.
				var entry_2 =  OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry__3 =  Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry__4 =  Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry__5 =  ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry__6 =  HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry__7 =  Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry__8 =  LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry__9 =  ResourceType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry__10 =  BaseCosts.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry__11 =  BaseQuantity.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the source guid when the target has no object with it and otherwise asks
				// the target for a new one. This keeps the guid uniqueness that Spawn enforces.
				var newGuid = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
				var newHash = ComputeContentHash(entry__3, entry__4, entry__5, entry__6, entry__7, entry__8, entry__9, entry__10, entry__11, PredefinedType);
				// Builds a probe with a null database and IfcId.Null through the private
				// constructor, so the probe is never registered. ExistingIfcId gives back a
				// collection of candidate ids, or null when there are none.
				var existing = target.ExistingIfcId(new IfcCrewResourceType(null, IfcId.Null, newGuid, entry_2, entry__3, entry__4, entry__5, entry__6, entry__7, entry__8, entry__9, entry__10, entry__11, PredefinedType, newHash));
				if (existing != null)
				{
					// Candidates are tried in ascending Id order, so the same target object is
					// picked on every run. The first deep-equal candidate is mapped to, and no new
					// object is made.
					foreach (var item in existing.OrderBy( x => x.Id))
					{
						var itemInstance = (IfcCrewResourceType)target.GetObject(item);
						if (DeepEquals(thisAddOns, itemInstance, targetAddOns, false))
						{
							map.Add(this.IfcId, item);
							return;
						}
					}
				}
				// No equal object exists, so a new one gets the next free id and the hash already
				// computed. It must be registered explicitly because the private constructor does
				// not do so.
				var newObj = new IfcCrewResourceType(target, new IfcId(target.MaxIfcId()+1), newGuid, entry_2, entry__3, entry__4, entry__5, entry__6, entry__7, entry__8, entry__9, entry__10, entry__11, PredefinedType, newHash);
				newObj.AddToDatabase();
                map.Add(this.IfcId, newObj.IfcId);
                // Objects listed under this id in thisAddOns are looked up in the source database,
                // and missing ones are skipped. Each remaining one is spawned onto the new copy,
                // with the copy's id as the hook.
                if (thisAddOns.TryGetValue(this.IfcId, out var thisListOfAddOnIds))
                {
                    if (thisListOfAddOnIds != null)
                    {
                        foreach (var addOn in thisListOfAddOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObj.IfcId);
                        }
                    }
                }
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		
		/// <summary>
		/// Identity check: guid and owner history must both match before the content attributes are
		/// compared. A null item or one of another type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcCrewResourceType itemType)
				{
					if (GlobalId.Equals(itemType.GlobalId) && OwnerHistory == itemType.OwnerHistory)
					{
						return SameContent(itemType);
					}
				}
			}
			return false;
		}
		
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcCrewResourceType itemType)
				{
					// Compares the same ten attributes that ComputeContentHash reads.
					// HasPropertySets uses the express-set comparison and BaseCosts the plain one,
					// mirroring AddExpressSet versus Add in the hash.
					if (Name == itemType.Name && Description == itemType.Description && ApplicableOccurrence == itemType.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(itemType.HasPropertySets) && Identification == itemType.Identification && LongDescription == itemType.LongDescription && ResourceType == itemType.ResourceType && BaseCosts.ContentEquals(itemType.BaseCosts) && BaseQuantity == itemType.BaseQuantity && PredefinedType == itemType.PredefinedType)
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Feeds the ten content attributes into a CRC32 in a fixed order and leaves out GlobalId
		/// and OwnerHistory, so two objects that differ only in those get the same hash. The probe
		/// in SpawnDeepCopyTo carries this hash, so changing the order or the set of attributes
		/// here must be matched in SameContent.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcCrewResourceTypeEnum> predefinedType_12)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(identification_7);
			crc.Add(longDescription_8);
			crc.Add(resourceType_9);
			crc.Add(baseCosts_10);
			crc.Add(baseQuantity_11);
			// The tag byte is always added, but the enum byte only when a value is present. Two
			// entries tagged as null therefore hash the same whatever enum value they carry.
			crc.Add((byte)predefinedType_12.Data);
			if (predefinedType_12.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_12.Value);
			}
			return crc.Inverse;
		}
		/// <summary>
		/// Returns an empty sequence, so this type names no object it is attached to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Works like ComputeContentHash, except that each referenced id is hashed through the
		/// object it points to in Database rather than by the id itself. Add-ons are folded in
		/// last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, Identification, addOns);
			crc.AddDeepHash(Database, LongDescription, addOns);
			crc.AddDeepHash(Database, ResourceType, addOns);
			crc.AddDeepHash(Database, BaseCosts, addOns);
			crc.AddDeepHash(Database, BaseQuantity, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			
// The add-ons recorded for this id are hashed as one set and added to the CRC. The list is null
// when addOns is null or has no entry for this id.
var collectedSetIds = addOns != null && addOns.TryGetValue(IfcId, out var localList) ? localList : null;
crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, collectedSetIds, addOns, true));

			return crc.Inverse;
		}
		
		/// <summary>
		/// Determine if both item and this contain the same data and that all referenced IFC entities are equal
		/// </summary>
		/// <param name="item"></param>
		/// <returns>false if not the same instance</returns>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Checks the attributes in the same order as DeepHash and stops at the first
			// difference. Each reference is resolved in its own object's database, so the two
			// objects may live in different databases.
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcCrewResourceType itemInstance))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemInstance.Database, itemInstance.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemInstance.Database, itemInstance.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, itemInstance.Database, itemInstance.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, itemInstance.Database, itemInstance.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, itemInstance.Database, itemInstance.Identification, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, itemInstance.Database, itemInstance.LongDescription, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ResourceType, thisAddOns, itemInstance.Database, itemInstance.ResourceType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, itemInstance.Database, itemInstance.BaseCosts, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, itemInstance.Database, itemInstance.BaseQuantity, itemAddOns))
			{
				return false;
			}
			// PredefinedType holds no reference, so it is compared directly.
			if (PredefinedType != itemInstance.PredefinedType)
			{
				return false;
			}
			
// Finally, both objects' add-on lists must be equal as sets. Each list comes from its own
// dictionary and is null when absent.
var setList = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out var thisAsAddOnList) ? thisAsAddOnList : null;
var itemSetList = itemAddOns != null && itemAddOns.TryGetValue( itemInstance.IfcId, out var itemAsAddOnList) ? itemAsAddOnList : null;
return SharedDeepComparison.DeepEqualsExpressSet(Database, setList, thisAddOns, itemInstance.Database, itemSetList, itemAddOns, true);
		}
		
	}
}
