/*
 * Defines one entity kind of an IFC 2x3 database: a point reaction with a guid, an owner history,
 * six reference entries and a global-or-local flag. The public constructor computes a CRC32
 * content hash over every attribute except guid and owner history, then registers the object
 * through AddToDatabase. Spawn and the string parser both create objects this way, and AddCopyTo
 * does the same in another database. ToString writes the entity back as one STEP line. SameData
 * and SameContent compare attributes directly, while DeepHash and DeepEquals resolve references
 * through the database and include add-on lists keyed by id.
 */
namespace NotIfc.Ifc2x3
{
	public sealed class IfcStructuralPointReaction : IfcStructuralReaction
	{
		public override IfcClassId ClassId() => IfcClassId.IfcStructuralPointReaction;

		/// <summary>
		/// Only this constructor registers the object. The hash is computed in the chaining
		/// expression, so it is ready before the base constructor runs, and AddToDatabase runs
		/// after both constructors finish.
		/// </summary>
		public IfcStructuralPointReaction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Receives the precomputed hash and does not register the object. Its only caller is the
		/// public constructor.
		/// </summary>
		IfcStructuralPointReaction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash)
		{
		}

		/// <summary>
		/// The new id is one above the database's current maximum, so a maximum of 41 gives 42. A
		/// guid that already resolves to an id throws, which keeps each guid unique in the
		/// database.
		/// </summary>
		public static IfcStructuralPointReaction Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new System.Exception("IfcStructuralPointReaction.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcStructuralPointReaction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9);
		}

		/// <summary>
		/// The guid arrives already parsed, so data[0] is not read and parsing starts at data[1]. A
		/// missing trailing item is read as "$": with data.Count of 5, items 5 to 8 all take that
		/// default. When an item fails to parse, an error is logged and a null entry is used, and
		/// parsing continues with the next field.
		/// </summary>
		public static (bool, IfcBase) TryStructuralPointReactionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			bool success = true;
			string t = (1 < data.Count) ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(t, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			t = (2 < data.Count) ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(t, out Entry<IfcId> name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			t = (3 < data.Count) ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(t, out Entry<IfcId> description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			t = (4 < data.Count) ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(t, out Entry<IfcId> objectType_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			t = (5 < data.Count) ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(t, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			t = (6 < data.Count) ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(t, out Entry<IfcId> representation_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			t = (7 < data.Count) ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(t, out Entry<IfcId> appliedLoad_8))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
				appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			t = (8 < data.Count) ? data[8] : "$";
			// The enum field falls back to IfcGlobalOrLocalEnum.NULL instead of IfcId.Null.
			if(!ImportIO.TryFromIfcString(t, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcGlobalOrLocalEnum> from " + t);
				globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
			}
			// The object is built and registered even when success is false, so the caller gets a
			// partly null entity together with the failure flag.
			return (success, new IfcStructuralPointReaction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9));
		}

		/// <summary>
		/// Name, Description and ObjectType are written with SelectToIfcString and the database,
		/// while the other references use plain ToIfcString. The field order follows the
		/// constructor's attribute order.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCSTRUCTURALPOINTREACTION(" + GlobalId.ToIfcString() + "," + 
				OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + 
				Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + 
				ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + 
				AppliedLoad.ToIfcString() + "," + GlobalOrLocal.ToIfcString() + ");";
		}

		/// <summary>
		/// This type adds no references beyond those the base class reports.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every id and reference entry is remapped through the map, while GlobalId and
		/// GlobalOrLocal are passed on unchanged. The new object is not kept, because the public
		/// constructor already registers it in the other database.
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
			Entry<IfcId> appliedLoad_8 = AppliedLoad.IfcIdCopy(map);
			new IfcStructuralPointReaction(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, GlobalOrLocal);
		}

		/// <summary>
		/// Equal guid and owner history are checked first, and only then the remaining content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcStructuralPointReaction i)
			{
				if (GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory)
				{
					return SameContent(i);
				}
			}
			return false;
		}

		/// <summary>
		/// Compares the same seven attributes that ComputeContentHash covers, so two objects equal
		/// here produce the same content hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcStructuralPointReaction i)
			{
				if (Name == i.Name && Description == i.Description && ObjectType == i.ObjectType && 
					ObjectPlacement == i.ObjectPlacement && Representation == i.Representation && 
					AppliedLoad == i.AppliedLoad && GlobalOrLocal == i.GlobalOrLocal)
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reference entries are hashed by ImportIO.Add. The enum adds its Data byte, and adds its
		/// value byte only when Data is Value, so an entry that holds no value contributes a single
		/// byte.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, appliedLoad_8);
			crc.Add((byte)globalOrLocal_9.Data);
			if (globalOrLocal_9.Data == DataEntry.Value)
			{
				crc.Add((byte)globalOrLocal_9.Value);
			}
			return crc.Inverse;
		}

		/// <summary>
		/// A point reaction attaches to no other entity as an add-on.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Works like the content hash, except each reference adds a deep hash of what it points
		/// to. The add-on list stored under this object's IfcId is hashed as a set. When addOns is
		/// null or has no entry for this id, null is passed instead.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, AppliedLoad, addOns);
			crc.Add((byte)GlobalOrLocal.Data);
			if (GlobalOrLocal.Data == DataEntry.Value)
			{
				crc.Add((byte)GlobalOrLocal.Value);
			}
			var addOns_ = addOns != null && addOns.TryGetValue(IfcId, out var t) ? t : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Returns false for null or another type, then compares attribute by attribute and stops
		/// at the first difference. References are compared across the two databases, and the enum
		/// is compared directly.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcStructuralPointReaction i))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, i.Database, i.Representation, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, i.Database, i.AppliedLoad, itemAddOns))
			{
				return false;
			}
			if (GlobalOrLocal != i.GlobalOrLocal)
			{
				return false;
			}
			// Each side looks up its add-on list under its own IfcId, because the two objects may
			// sit in different databases with different ids.
			var thisAddOns_ = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var y) ? y : null;
			var itemAddOns_ = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var z) ? z : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_, thisAddOns, i.Database, itemAddOns_, itemAddOns, true);
		}
	}
}
