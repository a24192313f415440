/*
 * Holds a single-valued property entity that keeps references to a name, description, nominal
 * value and unit, with no guid or owner history. Spawn reuses an existing equivalent entity when
 * the database reports one and otherwise registers a new one. Parsing, writing, id listing,
 * copying and deep copying follow the same pattern as the other entity classes, reading fields
 * from index 0 of the data list. The nominal value and the unit are parsed as select references,
 * which need the database. A CRC32 content hash over all four fields drives the lookup of
 * equivalent entities, and a deep hash with DeepEquals compares whole reference graphs across
 * databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;

namespace NotIfc.Ifc4
{
	// GENERATED
	public sealed class IfcPropertySingleValue : IfcSimpleProperty, IPropertySingleValue
	{
		public readonly Entry<IfcId> NominalValue;
		public readonly Entry<IfcId> Unit;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPropertySingleValue;
		}

		/// <summary>
		/// Resolves the nominal value in the database. The result is null when the entry is absent,
		/// holds a Null id, or points to an object that is not an IValue.
		/// </summary>
		public IValue GetData { get { return NominalValue.Data == DataEntry.Value && !NominalValue.Value.IsNull ? Database.GetObject(NominalValue.Value) as IValue : null; } }
		/// <summary>
		/// Returns IfcId.Null when no unit is present; a present entry is returned as stored.
		/// </summary>
		public IfcId UnitIfcId { get { return Unit.Data == DataEntry.Value ? Unit.Value : IfcId.Null; } }

		// GENERATED constructor
		public IfcPropertySingleValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4)
			: this(database, id, name_1, description_2, nominalValue_3, unit_4, ComputeContentHash(name_1, description_2, nominalValue_3, unit_4))
		{
			// Only this constructor registers the object; the private one leaves that to its
			// caller.
			AddToDatabase();
		}
		private IfcPropertySingleValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4, uint contentHash)
			: base(database, id, name_1, description_2, contentHash)
		{
			this.NominalValue = nominalValue_3;
			this.Unit = unit_4;
		}

		/// <summary>Static constructor to spawn IfcPropertySingleValue from database</summary>
		public static IfcPropertySingleValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4)
		{
			// A detached probe carrying the computed hash is used to ask the database for
			// equivalent entities.
			uint contentHash = ComputeContentHash(name_1, description_2, nominalValue_3, unit_4);
			IEnumerable<IfcId> existingIfcIds = db.ExistingIfcId(new IfcPropertySingleValue(null, IfcId.Null, name_1, description_2, nominalValue_3, unit_4, contentHash));
			// When candidates come back, the one with the smallest id is returned and no new
			// entity is made; ids 40 and 17 yield entity 17.
			if (null != existingIfcIds)
				return (IfcPropertySingleValue)db.GetObject(new IfcId(existingIfcIds.Select((IfcId x) => x.Id).Min()));

			// Otherwise a new entity takes id MaxIfcId()+1 and is registered explicitly.
			IfcPropertySingleValue spawned = new IfcPropertySingleValue(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, nominalValue_3, unit_4, contentHash);
			spawned.AddToDatabase();
			return spawned;
		}

		// GENERATED FromIfcString
		public static (bool, IfcBase) TryPropertySingleValueFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var allOk = true;

			// With no global id field, the name is at index 0. Missing indexes read as "$", and
			// each failed parse logs an error, clears allOk and substitutes a Null entry.
			var s = (0 < data.Count) ? data[0] : "$";
			Entry<IfcId> name_1;
			if(!ImportIO.TryFromIfcString(s, out name_1))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySingleValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> description_2;
			if(!ImportIO.TryFromIfcString(s, out description_2))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySingleValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> nominalValue_3;
			// Select references are parsed against the database, unlike the plain entries above.
			if(!ImportIO.TrySelectFromIfcString(s, database, out nominalValue_3))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySingleValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				nominalValue_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> unit_4;
			if(!ImportIO.TrySelectFromIfcString(s, database, out unit_4))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertySingleValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				unit_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// The entity is built and registered even when a field failed to parse.
			return (allOk, new IfcPropertySingleValue(database, id, name_1, description_2, nominalValue_3, unit_4));
		}

		// GENERATED ToIfcString
		public override string ToString()
		{
			// Writes the four fields in parse order, each through SelectToIfcString.
			return this.IfcId.ToIfcString() + "= IFCPROPERTYSINGLEVALUE(" +
							Name.SelectToIfcString(Database) + "," +
							Description.SelectToIfcString(Database) + "," +
							NominalValue.SelectToIfcString(Database) + "," +
							Unit.SelectToIfcString(Database) + ");";
		}

		// GENERATED ReferencedIfcIds
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields the base class ids, then NominalValue, then Unit, skipping absent or Null
			// ones.
			foreach (var i in base.ReferencedIfcIds())
				yield return i;
			{
				var id = NominalValue;
				if (id.Data == DataEntry.Value && !id.Value.IsNull)
					yield return NominalValue.Value;
			}

			{
				var id = Unit;
				if (id.Data == DataEntry.Value && !id.Value.IsNull)
					yield return Unit.Value;
			}
		}

		// GENERATED AddCopyTo
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each reference is translated through map, and the public constructor registers the
			// copy in other.
			var ifcIdCopy = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> nameIfcIdCopy = Name.IfcIdCopy(map);
			Entry<IfcId> descriptionIfcIdCopy = Description.IfcIdCopy(map);
			Entry<IfcId> nominalValueIfcIdCopy = NominalValue.IfcIdCopy(map);
			Entry<IfcId> unitIfcIdCopy = Unit.IfcIdCopy(map);
			new IfcPropertySingleValue(other, ifcIdCopy, nameIfcIdCopy, descriptionIfcIdCopy, nominalValueIfcIdCopy, unitIfcIdCopy);
		}

		//GENERATED SpawnDeepCopyTo
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Referenced entities are copied first, so the hash and the probe use their target
			// ids. No guid step is needed here.
			if (!map.ContainsKey(this.IfcId))
			{
				var nameIfcIdSpawned = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var descriptionIfcIdSpawned = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var nominalValueIfcIdSpawned = NominalValue.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var unitIfcIdSpawned = Unit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				UInt32 contentHash = ComputeContentHash(nameIfcIdSpawned, descriptionIfcIdSpawned, nominalValueIfcIdSpawned, unitIfcIdSpawned);
				IEnumerable<IfcId> existingIfcIds = target.ExistingIfcId(new IfcPropertySingleValue(null, IfcId.Null, nameIfcIdSpawned, descriptionIfcIdSpawned, nominalValueIfcIdSpawned, unitIfcIdSpawned, contentHash));
				// The lowest-id candidate that is deep-equal is reused and mapped.
				if (null != existingIfcIds)
					foreach (var id in existingIfcIds.OrderBy((IfcId x) => x.Id))
					{
						var other = (IfcPropertySingleValue)target.GetObject(id);
						if (DeepEquals(thisAddOns, other, targetAddOns))
						{
							map.Add(this.IfcId, id);
							return;
						}
					}

				// With no match, the new entity is registered, mapped, and receives copies of the
				// source entity's add-ons.
				IfcPropertySingleValue spawned = new IfcPropertySingleValue(target, new IfcId(target.MaxIfcId() + 1), nameIfcIdSpawned, descriptionIfcIdSpawned, nominalValueIfcIdSpawned, unitIfcIdSpawned, contentHash);
				spawned.AddToDatabase();
				map.Add(this.IfcId, spawned.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
					if (null != addOns)
						foreach (var i in addOns.Select((id) => Database.GetObject(id)).Where((x) => null != x))
							i.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
			}
		}

		// GENERATED SpawnAddOnTo
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId /* owner */)
		{
		}

		// GENERATED SameData
		public override bool SameData(IIfcBase item)
		{
			// With no guid or owner history to compare, data equality is the same as content
			// equality.
			return this.SameContent(item);
		}

		// GENERATED SameContent
		public override bool SameContent(IIfcBase item)
		{
			// Every field is compared with ==; a property matches only when all four entries are
			// equal.
			if (item is IfcPropertySingleValue other)
				if (Name == other.Name)
					if (Description == other.Description)
						if (NominalValue == other.NominalValue)
							if (Unit == other.Unit)
								return true;

			return false;
		}

		// GENERATED ComputeContentHash
		private static UInt32 ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> nominalValue_3, Entry<IfcId> unit_4)
		{
			// Covers exactly the four fields SameContent compares.
			var crc32 = new Crc32(); // GENERATED name
			crc32.Add(name_1);
			crc32.Add(description_2);
			crc32.Add(nominalValue_3);
			crc32.Add(unit_4);
			return crc32.Inverse;
		}

		// GENERATED AddOnTo
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		// GENERATED DeepHash
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
		{
			// Hashes the referenced entities through the database, then adds the hash of this
			// entity's add-on list, or of null when none is recorded.
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, NominalValue, addOns);
			crc32.AddDeepHash(Database, Unit, addOns);
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, (null != addOns && addOns.TryGetValue(this.IfcId, out List<IfcId> myAddOns)) ? myAddOns : null, addOns, true));
			return crc32.Inverse;
		}

		// GENERATED DeepEquals
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
		{
			// Compares each reference across the two databases, stopping at the first mismatch,
			// then compares the two add-on lists.
			if (item == null) return false;
			if (item is IfcPropertySingleValue other)
			{
				if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, NominalValue, thisAddOns, (IfcDataStorage)other.Database, other.NominalValue, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Unit, thisAddOns, (IfcDataStorage)other.Database, other.Unit, itemAddOns)) return false;
				return 
					 SharedDeepComparison.DeepEqualsExpressSet(Database, (null != thisAddOns && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisMyAddOns)) ? thisMyAddOns : null, thisAddOns, 
					other.Database, (null != itemAddOns && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemMyAddOns)) ? itemMyAddOns : null, itemAddOns, 
					 true)
					;
			}
			return false;
		}
	}
}
