/*
 * Defines the sub-contract resource entity of an IFC4 model held in an IfcDatabase; on top of the
 * inherited construction-resource attributes it adds only PredefinedType. Objects enter a database
 * in three ways: the public constructor hashes the content and registers the object, Spawn
 * allocates a fresh id, and the string parser reads positional attributes and falls back to null
 * entries on errors. ToString writes the attributes back in the order the parser reads them.
 * AddCopyTo and SpawnDeepCopyTo copy objects between databases and record old-to-new ids in a
 * shared map. SameData, SameContent, DeepHash and DeepEquals give comparisons of increasing depth.
 */
using Obtevia;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System;
using NotIfc;
using static ImportIO;

namespace NotIfc.Ifc4
{
	public sealed class IfcSubContractResource: IfcConstructionResource
	{
		/// <summary>
		/// The only attribute this class adds. It is an enum entry with no id inside, so copies
		/// carry it over unchanged. It takes part in the content hash, SameContent, DeepHash and
		/// DeepEquals.
		/// </summary>
		public readonly Entry<IfcSubContractResourceTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSubContractResource;
		}



		/// <summary>
		/// Computes the content hash from every attribute except GlobalId and OwnerHistory, passes
		/// it up the constructor chain, and then registers the finished object in the database.
		/// </summary>
		public IfcSubContractResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcSubContractResourceTypeEnum> predefinedType_11) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11))
		{
			// Only this constructor registers the object; the private one leaves that to the
			// caller, so SpawnDeepCopyTo can build an unregistered probe object.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a content hash computed beforehand, so callers that already hold the hash avoid a
		/// second pass.
		/// </summary>
		private IfcSubContractResource(IfcDatabase database,IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcSubContractResourceTypeEnum> predefinedType_11, uint contentHash) 
			: base(database,id,  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, contentHash)
		{
			PredefinedType=predefinedType_11;
		}


		public static IfcSubContractResource Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcSubContractResourceTypeEnum> predefinedType_11) 
		{
			// Spawning with a guid the database already knows is a hard error here, unlike
			// SpawnDeepCopyTo, which swaps in a fresh guid instead.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcSubContractResource.Spawn : database already contains guid "+globalId_1.IfcGuid);
			// The new id is one past the largest id in the database; if MaxIfcId returns 41, the
			// object gets 42.
			return new IfcSubContractResource(db ,new IfcId(db.MaxIfcId() + 1),  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11);
		}

		/// <summary>
		/// Position 0 of data is the global id, which the caller has already parsed into
		/// globalId_1, so reading starts at index 1. A failed attribute is logged, replaced by a
		/// null entry and marks the result unsuccessful, but parsing goes on, so the object is
		/// always built.
		/// </summary>
		public static (bool succes, IfcBase b) TrySubContractResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string text;
			bool succes_all=true;
			// A missing trailing position is read as "$". With only 9 strings in data,
			// BaseQuantity and PredefinedType both get "$".
			text= 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if(!ImportIO.TryFromIfcString(text, out ownerHistory_2))
			{
				succes_all=false;
				Messages.Handle(Messages.Type.Error, "IfcSubContractResource "+(ImportIO.ToIfcString(id))+" : Cannot parse Entry<IfcId> from "+text);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text= 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if(!ImportIO.TryFromIfcString(text, out name_3))
			{
				succes_all=false;
				Messages.Handle(Messages.Type.Error, "IfcSubContractResource "+(ImportIO.ToIfcString(id))+" : Cannot parse Entry<IfcId> from "+text);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text= 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if(!ImportIO.TryFromIfcString(text, out description_4))
			{
				succes_all=false;
				Messages.Handle(Messages.Type.Error, "IfcSubContractResource "+(ImportIO.ToIfcString(id))+" : Cannot parse Entry<IfcId> from "+text);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text= 4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if(!ImportIO.TryFromIfcString(text, out objectType_5))
			{
				succes_all=false;
				Messages.Handle(Messages.Type.Error, "IfcSubContractResource "+(ImportIO.ToIfcString(id))+" : Cannot parse Entry<IfcId> from "+text);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text= 5 < data.Count ? data[5] : "$";
			Entry<IfcId> identification_6;
			if(!ImportIO.TryFromIfcString(text, out identification_6))
			{
				succes_all=false;
				Messages.Handle(Messages.Type.Error, "IfcSubContractResource "+(ImportIO.ToIfcString(id))+" : Cannot parse Entry<IfcId> from "+text);
				identification_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text= 6 < data.Count ? data[6] : "$";
			Entry<IfcId> longDescription_7;
			if(!ImportIO.TryFromIfcString(text, out longDescription_7))
			{
				succes_all=false;
				Messages.Handle(Messages.Type.Error, "IfcSubContractResource "+(ImportIO.ToIfcString(id))+" : Cannot parse Entry<IfcId> from "+text);
				longDescription_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text= 7 < data.Count ? data[7] : "$";
			Entry<IfcId> usage_8;
			if(!ImportIO.TryFromIfcString(text, out usage_8))
			{
				succes_all=false;
				Messages.Handle(Messages.Type.Error, "IfcSubContractResource "+(ImportIO.ToIfcString(id))+" : Cannot parse Entry<IfcId> from "+text);
				usage_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text= 8 < data.Count ? data[8] : "$";
			Entry<ReadOnlyCollection<IfcId>> baseCosts_9;
			if(!ImportIO.TryFromIfcString(text, out baseCosts_9))
			{
				succes_all=false;
				Messages.Handle(Messages.Type.Error, "IfcSubContractResource "+(ImportIO.ToIfcString(id))+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+text);
				// The collection fallback is a null entry wrapping the shared empty id collection,
				// not a null reference.
				baseCosts_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text= 9 < data.Count ? data[9] : "$";
			Entry<IfcId> baseQuantity_10;
			if(!ImportIO.TryFromIfcString(text, out baseQuantity_10))
			{
				succes_all=false;
				Messages.Handle(Messages.Type.Error, "IfcSubContractResource "+(ImportIO.ToIfcString(id))+" : Cannot parse Entry<IfcId> from "+text);
				baseQuantity_10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text= 10 < data.Count ? data[10] : "$";
			Entry<IfcSubContractResourceTypeEnum> predefinedType_11;
			if(!ImportIO.TryFromIfcString(text, out predefinedType_11))
			{
				succes_all=false;
				Messages.Handle(Messages.Type.Error, "IfcSubContractResource "+(ImportIO.ToIfcString(id))+" : Cannot parse Entry<Ifc4.IfcSubContractResourceTypeEnum> from "+text);
				// The enum fallback uses the NULL member together with a null data tag.
				predefinedType_11 = new Entry<IfcSubContractResourceTypeEnum>(DataEntry.Null, IfcSubContractResourceTypeEnum.NULL);
			}
			// The object goes through the public constructor, so it is added to the database even
			// when some attributes failed; callers must check the flag.
			return (succes_all, new IfcSubContractResource(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11));
		}

		/// <summary>
		/// Name through LongDescription are written through SelectToIfcString with the database;
		/// the other attributes are written as plain entries. The attribute order here matches the
		/// parser's indices 0 to 10.
		/// </summary>
		public override string ToString()
		{
			string ownerHistory_2 = ImportIO.ToIfcString(OwnerHistory);
			string name_3 = ImportIO.SelectToIfcString(this.Name, this.Database);
			string description_4 = ImportIO.SelectToIfcString(this.Description, this.Database);
			string objectType_5 = ImportIO.SelectToIfcString(this.ObjectType, this.Database);
			string identification_6 = ImportIO.SelectToIfcString(this.Identification, this.Database);
			string longDescription_7 = ImportIO.SelectToIfcString(this.LongDescription, this.Database);
			string usage_8 = ImportIO.ToIfcString(Usage);
			string baseCosts_9 = ImportIO.ToIfcString(BaseCosts);
			string baseQuantity_10 = ImportIO.ToIfcString(BaseQuantity);
			string predefinedType_11 = ImportIO.ToIfcString(PredefinedType);
			return  $"{ImportIO.ToIfcString(IfcId)}= IFCSUBCONTRACTRESOURCE("
				+ $"{(global::ImportIO.ToIfcString(GlobalId))},"
				+ $"{ownerHistory_2},"
				+ $"{name_3},"
				+ $"{description_4},"
				+ $"{objectType_5},"
				+ $"{identification_6},"
				+ $"{longDescription_7},"
				+ $"{usage_8},"
				+ $"{baseCosts_9},"
				+ $"{baseQuantity_10},"
				+ $"{predefinedType_11});";
		}

		/// <summary>
		/// PredefinedType holds no id, so this entity references only what the base class reports.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Remaps this object's own id and each id-valued attribute through map. GlobalId and
		/// PredefinedType are kept as they are. The public constructor adds the copy to other.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId copyId =IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 =OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 =Name.IfcIdCopy(map);
			Entry<IfcId> description_4 =Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 =ObjectType.IfcIdCopy(map);
			Entry<IfcId> identification_6 =Identification.IfcIdCopy(map);
			Entry<IfcId> longDescription_7 =LongDescription.IfcIdCopy(map);
			Entry<IfcId> usage_8 =Usage.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> baseCosts_9 =BaseCosts.IfcIdCopy(map);
			Entry<IfcId> baseQuantity_10 =BaseQuantity.IfcIdCopy(map);
			new IfcSubContractResource(other, copyId , GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10 , PredefinedType);
		}

		public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied or matched, which stops repeated visits from
			// creating duplicates.
			if(map.ContainsKey(IfcId)) return;
			// Referenced objects are spawned into target first, so their target ids exist before
			// this object's hash and lookup use them.
			Entry<IfcId> ownerHistory_2 =OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> name_3 =Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> description_4 =Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> objectType_5 =ObjectType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> identification_6 =Identification.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> longDescription_7 =LongDescription.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> usage_8 =Usage.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> baseCosts_9 =BaseCosts.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> baseQuantity_10 =BaseQuantity.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			// Keeps the guid unless target already uses it, in which case target supplies a fresh
			// one.
			QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() :GlobalId;
			// The hash uses the remapped references, so it is comparable with the hashes of
			// objects already in target.
			uint computedContentHash = ComputeContentHash(name_3 , description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, PredefinedType);
			// Builds a probe with a null database and a null id, which is never registered, only
			// so target can look up objects with matching content.
			var existing = target.ExistingIfcId(new IfcSubContractResource(null, NotIfc.IfcId.Null , globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10 , PredefinedType , computedContentHash));
			// Checking candidates in ascending id order makes the match deterministic: when
			// several are deep-equal, the lowest id wins.
			if(existing != null) foreach(var x in existing.OrderBy(x => x.Id))
			{
				var other = (IfcSubContractResource)target.GetObject(x);
				// A deep-equal object in target is reused instead of copied, and only the id
				// mapping is recorded.
				if(DeepEquals(thisAddOns, other, targetAddOns, false))
				{
					map.Add(this.IfcId, x);
					return;
				}
			}
			// With no match, a new object gets the next free id in target and reuses the hash
			// computed above.
			var copy = new IfcSubContractResource(target ,new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, PredefinedType, computedContentHash);
			copy.AddToDatabase();
			// The mapping is recorded before the add-ons are spawned, so it is already in map
			// while they are processed.
			map.Add(this.IfcId, copy.IfcId);
			// Add-ons listed for this object are spawned onto the copy; ids that resolve to no
			// object are skipped.
			if(thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
				foreach(var y in addOns.Select(id => (IfcBase)Database.GetObject(id)).Where(x => x != null))
					y.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
		}

		/// <summary>
		/// Does nothing for this entity; likewise, AddOnTo below returns no ids.
		/// </summary>
		public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Extends SameContent with GlobalId and OwnerHistory. A null item or one of another type
		/// is never equal.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item == null) return false;
			var x=item as IfcSubContractResource;
			if(x == null) return false;
			if(GlobalId != x.GlobalId) return false;
			if(OwnerHistory != x.OwnerHistory) return false;
			return SameContent(x);
		}
		/// <summary>
		/// Compares the same attributes that ComputeContentHash uses. References are compared by id
		/// only, not by following them, and BaseCosts by element content.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) return false;
			var x=item as IfcSubContractResource;
			if(x == null) return false;
			if(Name != x.Name) return false;
			if(Description != x.Description) return false;
			if(ObjectType != x.ObjectType) return false;
			if(Identification != x.Identification) return false;
			if(LongDescription != x.LongDescription) return false;
			if(Usage != x.Usage) return false;
			if(!BaseCosts.ContentEquals(x.BaseCosts)) return false;
			if(BaseQuantity != x.BaseQuantity) return false;
			return PredefinedType == x.PredefinedType;
		}

		/// <summary>
		/// Each attribute is fed in a fixed order, and SameContent compares the same set, so equal
		/// content yields equal hashes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcSubContractResourceTypeEnum> predefinedType_11)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32 , name_3);
			ImportIO.Add(crc32 , description_4);
			ImportIO.Add(crc32 , objectType_5);
			ImportIO.Add(crc32 , identification_6);
			ImportIO.Add(crc32 , longDescription_7);
			ImportIO.Add(crc32 , usage_8);
			// The id collection goes through the extension overload, not the ImportIO one used for
			// single entries.
			ImportExtensions.Add(crc32 , baseCosts_9);
			ImportIO.Add(crc32 , baseQuantity_10);
			// The data tag is always hashed, and the value only when present, so a null entry adds
			// one byte and a set entry adds two; the two cases therefore hash differently.
			crc32 .Add((byte)predefinedType_11.Data);
			if (predefinedType_11.Data == DataEntry.Value)
			{
				crc32 .Add((byte) predefinedType_11.Value);
			}
return crc32 .Inverse;
		}


		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike the content hash, this follows each reference into the database with the add-on
		/// map, so structurally equal objects with different ids hash alike. GlobalId and
		/// OwnerHistory are left out.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32 , this.Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32 , this.Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32 , this.Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc32 , this.Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(crc32 , this.Database, LongDescription, addOns);
			ImportDeepComparison.AddDeepHash(crc32 , this.Database, Usage, addOns);
			ImportDeepComparison.AddDeepHash(crc32 , this.Database, BaseCosts, addOns);
			ImportDeepComparison.AddDeepHash(crc32 , this.Database, BaseQuantity, addOns);
			crc32 .Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc32 .Add((byte) PredefinedType.Value);
			}
List<IfcId> this324262;
			// The add-on list is null when no map is given or this id has no entry.
			List<IfcId> thisAddOns643562 = addOns != null && addOns.TryGetValue(this.IfcId, out this324262) ? this324262 : null;
			// The hash of this object's add-on set is mixed in last, so objects that differ only
			// in add-ons get different hashes.
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisAddOns643562, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Walks the attributes in the same order as DeepHash and returns false at the first
		/// difference. PredefinedType is compared directly because it holds no references.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			var x = item as IfcSubContractResource;
			if (x == null)
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, x.Database, x.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, x.Database, x.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, Identification, thisAddOns, x.Database, x.Identification, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, LongDescription, thisAddOns, x.Database, x.LongDescription, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, Usage, thisAddOns, x.Database, x.Usage, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, BaseCosts, thisAddOns, x.Database, x.BaseCosts, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, BaseQuantity, thisAddOns, x.Database, x.BaseQuantity, itemAddOns))
			{
				return false;
			}
			if (PredefinedType != x.PredefinedType)
			{
				return false;
			}
List<IfcId> this324262;
			// Add-on lists are looked up for each side's own id in that side's map; either list
			// may be null.
			List<IfcId> thisAddOns221506 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out this324262) ? this324262 : null;
			List<IfcId> itemAddOns221506; 
			List<IfcId> itemAddOns221756 = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out itemAddOns221506) ? itemAddOns221506 : null;
			// The two objects are deep-equal only if their add-on sets also match.
			if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns221506, thisAddOns, x.Database, itemAddOns221756, itemAddOns, true))
			{
				return false;
			}
			return true;
		}

	}
}
