/*
 * Represents one construction material resource record in an IfcDatabase and covers its whole life
 * cycle there: creation with a fresh id, parsing from a list of STEP field strings, writing back
 * as a STEP line, and copying into another database. Each constructor path computes a CRC32
 * content hash over every field except the global id and owner history; SameContent compares that
 * same set of fields. Deep copying spawns referenced records first, then reuses a deep-equal
 * record already in the target before creating a new one, and finally spawns any add-ons that hang
 * off this record.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4
{
	public sealed class IfcConstructionMaterialResource : IfcConstructionResource
	{
		/// <summary>
		/// The enum entry is hashed and compared by value, not as an id, so it is never remapped
		/// when copying between databases.
		/// </summary>
		public readonly Entry<IfcConstructionMaterialResourceTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcConstructionMaterialResource;
		}
		/// <summary>
		/// Computes the content hash and then registers the record; the body runs only after the
		/// private constructor has set PredefinedType, so the fully built object is what gets added
		/// to the database.
		/// </summary>
		public IfcConstructionMaterialResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_11)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the record, so callers such as SpawnDeepCopyTo can build a throwaway
		/// candidate or choose when AddToDatabase runs.
		/// </summary>
		IfcConstructionMaterialResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_11, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, contentHash)
		{
			PredefinedType = predefinedType_11;
		}

		/// <summary>
		/// Rejects a guid the database already maps to an id. Otherwise the new id is one past the
		/// current maximum; for example, a maximum of 41 gives id 42.
		/// </summary>
		public static IfcConstructionMaterialResource Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_11)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcConstructionMaterialResource.Spawn : database already contains guid " + globalId_1.IfcGuid);
			else
				return new IfcConstructionMaterialResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11);
		}
		/// <summary>
		/// Parses positional fields 1 to 10 of data in order. Index 0 is never read, because the
		/// global id arrives already parsed. A field past the end of the list is treated as "$",
		/// the STEP unset marker. A failed field logs an error, takes a null entry and clears the
		/// returned flag, but parsing continues, so a record is always built and returned.
		/// </summary>
		public static (bool parsed, IfcBase obj) TryConstructionMaterialResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool result = true;
			string strGlobalId_1 = (1 < data.Count) ? data[1] : "$";
			// The entry parsed from data[1] is passed to the constructor as the owner history
			// argument.
			if (!ImportIO.TryFromIfcString(strGlobalId_1, out Entry<IfcId> globalId_2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strGlobalId_1);
				globalId_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string strRadius = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(strRadius, out Entry<IfcId> name))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strRadius);
				name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string strMajorRadius = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(strMajorRadius, out Entry<IfcId> description_1))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strMajorRadius);
				description_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string strMinorRadius = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(strMinorRadius, out Entry<IfcId> objectType_1))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strMinorRadius);
				objectType_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string strOwnerHistory_21 = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(strOwnerHistory_21, out Entry<IfcId> identification))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strOwnerHistory_21);
				identification = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string strName_21 = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(strName_21, out Entry<IfcId> longDescription_1))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strName_21);
				longDescription_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string strDescription_41 = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(strDescription_41, out Entry<IfcId> usage_1))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strDescription_41);
				usage_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string strObjectType_41 = (8 < data.Count) ? data[8] : "$";
			// BaseCosts is a list of ids; on failure it falls back to
			// ImportIO.EmptyIfcIdCollection rather than a null id.
			if (!ImportIO.TryFromIfcString(strObjectType_41, out Entry<ReadOnlyCollection<IfcId>> baseCosts_1))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + strObjectType_41);
				baseCosts_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			string strTag = (9 < data.Count) ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(strTag, out Entry<IfcId> baseQuantity))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + strTag);
				baseQuantity = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string strPredefinedType = (10 < data.Count) ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(strPredefinedType, out Entry<IfcConstructionMaterialResourceTypeEnum> ifcConstructionMaterialResourceTypeEnum))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcConstructionMaterialResourceTypeEnum> from " + strPredefinedType);
				ifcConstructionMaterialResourceTypeEnum = new Entry<IfcConstructionMaterialResourceTypeEnum>(DataEntry.Null, IfcConstructionMaterialResourceTypeEnum.NULL);
			}
			// Uses the public constructor, so the parsed record is added to the database even when
			// the flag is false.
			return (result, new IfcConstructionMaterialResource(database, id, globalId_1, globalId_2, name, description_1, objectType_1, identification, longDescription_1, usage_1, baseCosts_1, baseQuantity, ifcConstructionMaterialResourceTypeEnum));
		}
		/// <summary>
		/// Produces one STEP instance line with the fields in the same order the parser reads them.
		/// The five text-like fields go through SelectToIfcString with the database, while the
		/// others use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCCONSTRUCTIONMATERIALRESOURCE(" + GlobalId.ToIfcString()
				+ "," + OwnerHistory.ToIfcString()
				+ "," + Name.SelectToIfcString(Database)
				+ "," + Description.SelectToIfcString(Database)
				+ "," + ObjectType.SelectToIfcString(Database)
				+ "," + Identification.SelectToIfcString(Database)
				+ "," + LongDescription.SelectToIfcString(Database)
				+ "," + Usage.ToIfcString()
				+ "," + BaseCosts.ToIfcString()
				+ "," + BaseQuantity.ToIfcString()
				+ "," + PredefinedType.ToIfcString()
				+ ");";
		}
		/// <summary>
		/// PredefinedType holds no id, so this type adds nothing to the ids its base reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Rewrites this record's id and every id-valued field through map, keeps GlobalId and
		/// PredefinedType unchanged, and registers the copy in other through the public
		/// constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId new_id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_ = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_1 = Name.IfcIdCopy(map);
			Entry<IfcId> description_1 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_1 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> identification_1 = Identification.IfcIdCopy(map);
			Entry<IfcId> longDescription_1 = LongDescription.IfcIdCopy(map);
			Entry<IfcId> usage_1 = Usage.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> baseCosts_ = BaseCosts.IfcIdCopy(map);
			Entry<IfcId> baseQuantity_ = BaseQuantity.IfcIdCopy(map);
			new IfcConstructionMaterialResource(other, new_id, GlobalId, ownerHistory_, name_1, description_1, objectType_1, identification_1, longDescription_1, usage_1, baseCosts_, baseQuantity_, PredefinedType);
		}
		/// <summary>
		/// Does nothing if this record already has an entry in map. Otherwise it spawns each
		/// referenced record into target first, so the remapped ids exist before the content hash
		/// and candidate search use them.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				Entry<IfcId> owner_ = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectType_ = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> identification_ = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> longDescription_ = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> usage_ = Usage.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> baseCosts_ = BaseCosts.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> baseQuantity_ = BaseQuantity.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the original guid unless target already uses it, in which case a fresh
				// guid is drawn.
				QGuid guid = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;
				uint contentHash = ComputeContentHash(name_, description, objectType_, identification_, longDescription_, usage_, baseCosts_, baseQuantity_, PredefinedType);
				// The candidate is built with no database and a null id only so it can be passed
				// to ExistingIfcId; it is never registered.
				IEnumerable<IfcId> existing_ids = target.ExistingIfcId(new IfcConstructionMaterialResource(null, NotIfc.IfcId.Null, guid, owner_, name_, description, objectType_, identification_, longDescription_, usage_, baseCosts_, baseQuantity_, PredefinedType, contentHash));
				if (existing_ids != null)
					foreach (IfcId existing_id in existing_ids.OrderBy(x => x.Id))
					{
						IfcConstructionMaterialResource short_list_item = (IfcConstructionMaterialResource)target.GetObject(existing_id);
						if (DeepEquals(thisAddOns, short_list_item, targetAddOns, false))
						{
							map.Add(IfcId, existing_id);
							return;
						}
					}
				// No match was found, so a new record is created with the next free id. The
				// private constructor does not register, which is why AddToDatabase follows
				// explicitly.
				IfcConstructionMaterialResource item = new IfcConstructionMaterialResource(target, new IfcId(target.MaxIfcId() + 1), guid, owner_, name_, description, objectType_, identification_, longDescription_, usage_, baseCosts_, baseQuantity_, PredefinedType, contentHash);
				item.AddToDatabase();
				map.Add(IfcId, item.IfcId);
				// Add-ons are spawned after the map entry exists and are hooked to the new id. Ids
				// that resolve to no object in the source database are skipped.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
					foreach (IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
					}
			}
		}
		/// <summary>
		/// Intentionally empty: AddOnTo returns no ids, so this type never attaches itself to
		/// another record.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Equal only when the other item is the same type, has the same GlobalId and OwnerHistory,
		/// and passes SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null && item is IfcConstructionMaterialResource item_as_this)
				if (GlobalId == item_as_this.GlobalId)
					if (OwnerHistory == item_as_this.OwnerHistory)
						return SameContent(item_as_this);
			return false;
		}

		/// <summary>
		/// Compares the same fields the content hash covers. BaseCosts uses ContentEquals because
		/// it is a collection, while the other fields use ==.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcConstructionMaterialResource item_as_this)
				if (Name == item_as_this.Name)
					if (Description == item_as_this.Description)
						if (ObjectType == item_as_this.ObjectType)
							if (Identification == item_as_this.Identification)
								if (LongDescription == item_as_this.LongDescription)
									if (Usage == item_as_this.Usage)
										if (BaseCosts.ContentEquals(item_as_this.BaseCosts))
											if (BaseQuantity == item_as_this.BaseQuantity)
												return PredefinedType == item_as_this.PredefinedType;
			return false;
		}

		/// <summary>
		/// Feeds the fields in a fixed order, so swapping two values changes the hash. The enum
		/// adds its entry tag byte, plus its value byte only when the tag is Value. As a result,
		/// two unset entries hash the same whatever their stored value is.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_11)
		{
			Crc32 crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(identification_6);
			crc32.Add(longDescription_7);
			crc32.Add(usage_8);
			crc32.Add(baseCosts_9);
			crc32.Add(baseQuantity_10);
			crc32.Add((byte)predefinedType_11.Data);
			if (predefinedType_11.Data == DataEntry.Value)
				crc32.Add((byte)predefinedType_11.Value);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Unlike ComputeContentHash, this hashes the records the id fields point to, through
		/// AddDeepHash, and then the set of this record's add-ons. The enum is hashed with the same
		/// tag-then-value scheme.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, Identification, addOns);
			crc32.AddDeepHash(Database, LongDescription, addOns);
			crc32.AddDeepHash(Database, Usage, addOns);
			crc32.AddDeepHash(Database, BaseCosts, addOns);
			crc32.AddDeepHash(Database, BaseQuantity, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc32.Add((byte)PredefinedType.Value);
			List<IfcId> addOns_for_id = null, subOns_for_id = null;
			// When addOns is null or has no entry for this id, a null list is passed, so the
			// add-on part is hashed as absent.
			if (addOns != null && addOns.TryGetValue(IfcId, out addOns_for_id))
				subOns_for_id = addOns_for_id;
			crc32.Add(Database.DeepHashExpressSet(subOns_for_id, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Each id field is compared by resolving it in its own database, because the two records
		/// may live in different databases. The first mismatch returns false. The add-on sets are
		/// compared last, and a missing entry on either side becomes a null list.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is IfcConstructionMaterialResource item_as_this)
			{
				if (!Database.DeepEquals(Name, thisAddOns, item_as_this.Database, item_as_this.Name, itemAddOns)) return false;
				if (!Database.DeepEquals(Description, thisAddOns, item_as_this.Database, item_as_this.Description, itemAddOns)) return false;
				if (!Database.DeepEquals(ObjectType, thisAddOns, item_as_this.Database, item_as_this.ObjectType, itemAddOns)) return false;
				if (!Database.DeepEquals(Identification, thisAddOns, item_as_this.Database, item_as_this.Identification, itemAddOns)) return false;
				if (!Database.DeepEquals(LongDescription, thisAddOns, item_as_this.Database, item_as_this.LongDescription, itemAddOns)) return false;
				if (!Database.DeepEquals(Usage, thisAddOns, item_as_this.Database, item_as_this.Usage, itemAddOns)) return false;
				if (!Database.DeepEquals(BaseCosts, thisAddOns, item_as_this.Database, item_as_this.BaseCosts, itemAddOns)) return false;
				if (!Database.DeepEquals(BaseQuantity, thisAddOns, item_as_this.Database, item_as_this.BaseQuantity, itemAddOns)) return false;
				if (PredefinedType != item_as_this.PredefinedType) return false;
				List<IfcId> thisSubOns_for_id = null, itemSubOns_for_id = null;
				if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOns_for_id))
					thisSubOns_for_id = thisAddOns_for_id;
				if (itemAddOns != null && itemAddOns.TryGetValue(item_as_this.IfcId, out List<IfcId> itemAddOns_for_id))
					itemSubOns_for_id = itemAddOns_for_id;
				return Database.DeepEqualsExpressSet(thisSubOns_for_id, thisAddOns, item_as_this.Database, itemSubOns_for_id, itemAddOns, true);
			}
			return false;
		}
	}

}
