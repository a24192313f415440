/*
 * Represents one flow treatment device entity inside an IfcDatabase and moves it between text,
 * databases and comparisons. Objects come from parsed field strings, from Spawn, or from copying.
 * The public constructor registers each new object in its database, while the protected one only
 * builds it, so callers of the protected one add it themselves. Cross-database copies remap ids
 * through a shared map and reuse an existing deep-equal entity when one is found. A content hash
 * over the six non-owner fields groups candidates, and DeepHash and DeepEquals do the exact
 * comparison.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable
namespace NotIfc.Ifc4
{
	//HEADER
	//BODY

	public class IfcFlowTreatmentDevice : IfcDistributionFlowElement
	{
		//FACTORY
		public override IfcClassId ClassId() => IfcClassId.IfcFlowTreatmentDevice;
		/// <summary>
		/// Computes the content hash from the six fields before chaining, then registers the
		/// finished object; every object made through this constructor, including parsed, copied
		/// and geometry-updated ones, is added to the given database.
		/// </summary>
		public IfcFlowTreatmentDevice(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8)
			: this(
				  database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,
				ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)
			)
		{
			AddToDatabase();//without id known, we couldn't add this by reference earlier
		}

		/// <summary>
		/// Builds the object without registering it, so it can serve as a lookup probe, even with a
		/// null database, or be added later by the caller.
		/// </summary>
		protected IfcFlowTreatmentDevice(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			uint contentHash)
			: base(
				  database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,
				  contentHash)
		{
		}

		public static IfcFlowTreatmentDevice Spawn(
			IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8) //don't spawn into add ons since we can't add ref yet
		{
			// A GUID already present in the database aborts the spawn with an exception rather
			// than creating a second entity with it.
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcFlowTreatmentDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one past the current maximum, so with a maximum of 41 the device gets
			// 42; the public constructor then adds it.
			return new IfcFlowTreatmentDevice(
				db,
				new IfcId(db.MaxIfcId() + 1),
				globalId_1,
				ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
		}



		//FROM IFC STRING

		//comma separated unnamed data from within the brackets to object
		public static (bool, IfcBase) TryFlowTreatmentDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Parsing does not stop at the first bad field: each failure logs an error, clears the
			// flag and substitutes a Null entry, and the object is still built and returned
			// alongside the flag.
			var succeeded = true;

			string entryString;
			// Index 0 is skipped because the global id arrives already parsed; a list shorter than
			// needed reads the missing fields as "$", so with five items ObjectPlacement,
			// Representation and Tag are all parsed from "$".
			entryString = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> ownerHistory_2))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowTreatmentDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryString = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> name_3))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowTreatmentDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryString);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryString = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> description_4))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowTreatmentDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryString);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryString = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> objectType_5))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowTreatmentDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryString);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryString = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> objectPlacement_6))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowTreatmentDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryString);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryString = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> representation_7))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowTreatmentDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryString);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			entryString = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> tag_8))
			{
				succeeded = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowTreatmentDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryString);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The public constructor is used, so even a partly failed parse leaves the object
			// registered in the database.
			return (succeeded, new IfcFlowTreatmentDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
		}




		//TO IFC STRING
		public override string ToString()
		{
			// Fields are written in the same order the parser reads them, with the global id
			// first; Name, Description, ObjectType and Tag go through SelectToIfcString with the
			// database, the others through ImportIO.
			return ImportIO.ToIfcString(IfcId) + "= IFCFLOWTREATMENTDEVICE("
			 + global::ImportIO.ToIfcString(GlobalId) + ","
			 + ImportIO.ToIfcString(OwnerHistory) + ","
			 + Name.SelectToIfcString(Database) + ","
			 + Description.SelectToIfcString(Database) + ","
			 + ObjectType.SelectToIfcString(Database) + ","
			 + ImportIO.ToIfcString(ObjectPlacement) + ","
			 + ImportIO.ToIfcString(Representation) + ","
			 + Tag.SelectToIfcString(Database)
			 + ");";
		}

		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// Returns a new object with the same IfcId and GUID, replacing only placement and
			// representation; a null id in either argument becomes a Null entry instead of a Value
			// entry.
			return new IfcFlowTreatmentDevice(
				Database,
				IfcId,
				GlobalId,
				OwnerHistory,
				Name,
				Description,
				ObjectType,
				new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
				new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
				Tag
			);
		}

		//REFERENCES

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// This type adds no references beyond the base class's.
			return base.ReferencedIfcIds();
		}


		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, this object's own included, is translated through the map, while the GUID
			// is kept as is; the public constructor then adds the copy to the other database.
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			new IfcFlowTreatmentDevice(
				other,
				id,
				GlobalId,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8
			);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entry already in the map means this device was already copied or matched in this
			// pass, so nothing is done again.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced entities are spawned first so their target-side ids are known before
				// the hash and the duplicate lookup are computed.
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// A GUID already taken in the target is replaced with a fresh one so the copy does
				// not collide.
				var globalId = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
				// The probe has no database and a null id; it exists only so the target can report
				// entities with matching content.
				var exist = target.ExistingIfcId(new IfcFlowTreatmentDevice(null, IfcId.Null, globalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash));
				if (exist != null)
				{
					// Candidates are tried in ascending id order. When several are deep-equal, the
					// lowest id is mapped and reused, and no new entity is created.
					var order = from x in exist orderby x.Id select x;
					foreach (var id in order)
					{
						var exists = (IfcFlowTreatmentDevice)target.GetObject(id);
						if (DeepEquals(thisAddOns, exists, targetAddOns, false))
						{
							map.Add(IfcId, id);
							return;
						}
					}
				}
				// With no match, a new entity gets the next free id in the target.
				var deepSpawn = new IfcFlowTreatmentDevice(
					target,
					new IfcId(target.MaxIfcId() + 1),
					globalId,
					ownerHistory_2,
					name_3,
					description_4,
					objectType_5,
					objectPlacement_6,
					representation_7,
					tag_8,
					contentHash
					);
				// Registration is explicit here because the protected constructor does not do it.
				deepSpawn.AddToDatabase();
				// The mapping is recorded before add-ons are spawned so they can resolve this
				// device's new id.
				map.Add(IfcId, deepSpawn.IfcId);
				//spawn up add-ons
				if (thisAddOns.TryGetValue(IfcId, out var myAddOns))
				{
					if (myAddOns != null)
					{
						// Add-on ids that do not resolve to an object in the source database are
						// skipped; each remaining add-on is attached with the new device's id as
						// its hook.
						foreach (var x in myAddOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						{
							x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, deepSpawn.IfcId);
						}
					}
				}
			}
		}
		/// <summary>
		/// Does nothing; this type reports no entities it is an add-on to, as AddOnTo returns an
		/// empty sequence.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		public override bool SameData(IIfcBase? item)
		{
			if (item != null)
			{
				if (item is IfcFlowTreatmentDevice other)
				{
					// Identity fields must match first: equal GUID and owner history, then the
					// remaining fields via SameContent.
					if ((GlobalId == other.GlobalId) && (OwnerHistory == other.OwnerHistory))
					{
						return SameContent(other);
					}
				}
			}
			return false;
		}
		public override bool SameContent(IIfcBase? item)
		{
			if (item != null)
			{
				if (item is IfcFlowTreatmentDevice other)
				{
					// Only the six content fields are compared, by entry, so two devices with
					// different GUIDs or owner histories but the same entries count as equal.
					if ((IfcClassId.IfcFlowTreatmentDevice == other.ClassId())
						&& (Name == other.Name)
						&& (Description == other.Description)
						&& (ObjectType == other.ObjectType)
						&& (ObjectPlacement == other.ObjectPlacement)
						&& (Representation == other.Representation)
						&& (Tag == other.Tag)
					)
					{
						return true;
					}
				}
			}
			return false;
		}

		static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8
			)
		{
			// The hash covers the same six fields that SameContent compares; the GUID is left out
			// as well, so a copy given a fresh GUID keeps its hash.
			var crc32 = new Crc32();
			//skip owner history since it does not have any impact on deep comparison
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(tag_8);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
		{
			// Each field is passed with this database to AddDeepHash, in the same order DeepEquals
			// checks them; owner history is left out.
			var myHash = new Crc32();
			// OwnerHistory -- Skip
			ImportDeepComparison.AddDeepHash(myHash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(myHash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(myHash, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(myHash, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(myHash, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(myHash, Database, Tag, addOns);

			//deep hash add on's 
			myHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns != null && addOns.TryGetValue(IfcId, out var myAddOns) ? myAddOns : null, addOns, true));
			// The add-on set, looked up by this device's id, is folded in last; with no add-on map
			// or no entry, null is passed as the set.
			return myHash.Inverse;
		}

		public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			// Like a hash, but exact
			if (item == null) return false;
			if (!(item is IfcFlowTreatmentDevice other)) return false;
			if (IfcClassId.IfcFlowTreatmentDevice != other.ClassId()) return false;
			// Each field is compared with the other object's field in that object's own database,
			// so the two may live in different databases; the first mismatch returns false.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;

			//deep check exist / eq add ons
			var targetAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var a) ? a : null;
			// Each side looks up its add-ons by its own id in its own map, and a missing map or
			// entry yields null before the sets are compared.
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var b) ? b : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, targetAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true)) return false;

			return true;
		}
	}
}
