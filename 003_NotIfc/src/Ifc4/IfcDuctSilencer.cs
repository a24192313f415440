/*
 * Models a duct silencer entity in an IFC database: the inherited product fields plus a
 * predefined-type enum entry, parsed from STEP argument strings and written back as a STEP line.
 * The public constructor computes a CRC32 content hash over the content fields and registers the
 * object with its database. The private constructor skips registration, which lets SpawnDeepCopyTo
 * build a detached probe object for lookup. Copying into another database first spawns the
 * referenced entities, then reuses an equal existing entity or adds a new one, and finally copies
 * any add-on children hooked to this entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcDuctSilencer : IfcFlowTreatmentDevice
	{
		/// <summary>
		/// Entry wrapper around the enum, so the value can be null or set; it is compared, hashed
		/// and copied as is, never remapped through an id map.
		/// </summary>
		public readonly Entry<IfcDuctSilencerTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcDuctSilencer;
		}

		/// <summary>
		/// Routes through the private constructor with a freshly computed hash, then registers the
		/// object, so every object built this way ends up in the given database.
		/// </summary>
		public IfcDuctSilencer(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSilencerTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Leaves the object unregistered; a null database is accepted here, as SpawnDeepCopyTo's
		/// probe shows.
		/// </summary>
		IfcDuctSilencer(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSilencerTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Takes the next free id as MaxIfcId()+1, so with ids up to 41 the new entity gets 42. It
		/// throws instead of allowing a second entity with the same GlobalId.
		/// </summary>
		public static IfcDuctSilencer Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSilencerTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcDuctSilencer.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcDuctSilencer(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// data[0] holds the GlobalId, which is parsed by the caller and passed in, so the fields
		/// start at index 1 and end with the enum at index 8. A missing trailing item is read as
		/// "$", the STEP null. A field that fails to parse is logged, replaced with a null entry
		/// and clears the success flag. The entity is still built and registered either way, and
		/// the returned bool tells the caller whether every field parsed.
		/// </summary>
		public static (bool, IfcBase) TryDuctSilencerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool s = true;
			string arg_1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(arg_1, out Entry<IfcId> a_1))
			{
				s = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDuctSilencer)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg_1}");
				a_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string arg_2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(arg_2, out Entry<IfcId> a_2))
			{
				s = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDuctSilencer)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg_2}");
				a_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string arg_3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(arg_3, out Entry<IfcId> a_3))
			{
				s = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDuctSilencer)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg_3}");
				a_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string arg_4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(arg_4, out Entry<IfcId> a_4))
			{
				s = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDuctSilencer)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg_4}");
				a_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string arg_5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(arg_5, out Entry<IfcId> a_5))
			{
				s = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDuctSilencer)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg_5}");
				a_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string arg_6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(arg_6, out Entry<IfcId> a_6))
			{
				s = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDuctSilencer)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg_6}");
				a_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string arg_7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(arg_7, out Entry<IfcId> a_7))
			{
				s = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDuctSilencer)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg_7}");
				a_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string arg_8 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(arg_8, out Entry<IfcDuctSilencerTypeEnum> a_8))
			{
				s = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcDuctSilencer)} {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcDuctSilencerTypeEnum> from {arg_8}");
				a_8 = new Entry<IfcDuctSilencerTypeEnum>(DataEntry.Null, IfcDuctSilencerTypeEnum.NULL);
			}
			return (s, new IfcDuctSilencer(database, id, globalId_1, a_1, a_2, a_3, a_4, a_5, a_6, a_7, a_8));
		}

		/// <summary>
		/// The select-typed fields (Name, Description, ObjectType, Tag) need the database to
		/// resolve what they point at, while plain id fields and the enum serialize on their own.
		/// </summary>
		public override string ToString()
		{
			return $"{IfcId.ToIfcString()}= {nameof(IfcDuctSilencer).ToUpperInvariant()}(" +
				$"{GlobalId.ToIfcString()}," +
				$"{OwnerHistory.ToIfcString()}," +
				$"{Name.SelectToIfcString(Database)}," +
				$"{Description.SelectToIfcString(Database)}," +
				$"{ObjectType.SelectToIfcString(Database)}," +
				$"{ObjectPlacement.ToIfcString()}," +
				$"{Representation.ToIfcString()}," +
				$"{Tag.SelectToIfcString(Database)}," +
				$"{PredefinedType.ToIfcString()});";
		}

		/// <summary>
		/// The method parameters come in as representation then placement, but the constructor
		/// takes placement before representation, hence the swapped order below. A null id becomes
		/// a null-state entry rather than a value. The replacement keeps this IfcId and goes
		/// through the public constructor, so its hash is recomputed and it is registered again.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcDuctSilencer(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}

		/// <summary>
		/// The enum field holds no id, so only the inherited references apply.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds ()
		{
			return base.ReferencedIfcIds ();
		}

		/// <summary>
		/// Every id-valued field is translated through the map; GlobalId and PredefinedType carry
		/// over unchanged. The new object registers itself in the other database, so the discarded
		/// result is intended.
		/// </summary>
		public override void AddCopyTo (Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var new_IfcId = IfcId.IfcIdCopy (map);
			var new_OwnerHistory = OwnerHistory.IfcIdCopy (map);
			var new_Name = Name.IfcIdCopy (map);
			var new_Description = Description.IfcIdCopy (map);
			var new_ObjectType = ObjectType.IfcIdCopy (map);
			var new_ObjectPlacement = ObjectPlacement.IfcIdCopy (map);
			var new_Representation = Representation.IfcIdCopy (map);
			var new_Tag = Tag.IfcIdCopy (map);

			new IfcDuctSilencer (other, new_IfcId, GlobalId, new_OwnerHistory, new_Name, new_Description, new_ObjectType, new_ObjectPlacement, new_Representation, new_Tag, PredefinedType);
		}

		public override void SpawnDeepCopyTo (Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already in the map was copied earlier, so shared or repeated references
			// produce only one copy.
			if (map.ContainsKey (IfcId)) return;
			
			// Referenced entities are spawned first so their ids in the target are known before
			// this entity's hash and fields are built.
			var new_OwnerHistory = OwnerHistory.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var new_Name = Name.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var new_Description = Description.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var new_ObjectType = ObjectType.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var new_ObjectPlacement = ObjectPlacement.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var new_Representation = Representation.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			var new_Tag = Tag.IfcIdSpawn (Database, thisAddOns, target, targetAddOns, map);
			
			QGuid new_GlobalId;
			// A GlobalId already present in the target would clash, so a new one is generated;
			// otherwise the id is kept.
			if (target.GetIfcIdForGuid (GlobalId).HasValue)
				new_GlobalId = target.SpawnGuid ();
			else
				new_GlobalId = GlobalId;

			uint contentHash = ComputeContentHash (new_Name, new_Description, new_ObjectType, new_ObjectPlacement, new_Representation, new_Tag, PredefinedType);
		
			// The detached probe has no database and a null id; it only serves to look up
			// candidates with matching content in the target.
			if (target.ExistingIfcId (new IfcDuctSilencer (null, IfcId.Null, new_GlobalId, new_OwnerHistory, new_Name, new_Description, new_ObjectType, new_ObjectPlacement, new_Representation, new_Tag, PredefinedType, contentHash)) is IEnumerable<IfcId> existed)
			{
				// Candidates are tried in ascending id order, so when several match, the lowest id
				// is reused every time.
				foreach (var existedIfcId in existed.OrderBy(x => x.Id))
				{
					var existingItem = (IfcDuctSilencer)target.GetObject (existedIfcId);
					if (DeepEquals (thisAddOns, existingItem, targetAddOns, false))
					{
						map.Add (IfcId, existedIfcId);
						return;
					}
				}
			}

			// No equal entity exists, so a new one is added under the target's next free id, then
			// recorded in the map before its add-ons are copied.
			var newIfcProduct = new IfcDuctSilencer (target, new IfcId (target.MaxIfcId () + 1), new_GlobalId, new_OwnerHistory, new_Name, new_Description, new_ObjectType, new_ObjectPlacement, new_Representation, new_Tag, PredefinedType, contentHash);
			newIfcProduct.AddToDatabase ();
			map.Add (IfcId, newIfcProduct.IfcId);

			// Add-on children hooked to this entity in the source are spawned into the target and
			// attached to the new id; ids that no longer resolve to an object are skipped.
			if (thisAddOns.TryGetValue (IfcId, out var childIds) && childIds != null)
			{
				foreach (var childIfcBase in childIds.Select (id => Database.GetObject(id)).Where (x => x != null))
					childIfcBase.SpawnAddOnTo (map, thisAddOns, target, targetAddOns, newIfcProduct.IfcId);
			}
		}

		public override void SpawnAddOnTo (Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		
		}

		/// <summary>
		/// Identity check: GlobalId and OwnerHistory must also match, on top of everything
		/// SameContent compares.
		/// </summary>
		public override bool SameData (IIfcBase item)
		{
			if (item is IfcDuctSilencer i && GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory)
				return SameContent (i);
			return false;
		}

		/// <summary>
		/// Shallow check on the content fields only, comparing entries and ids directly without
		/// following references.
		/// </summary>
		public override bool SameContent (IIfcBase item)
		{
			if (item is IfcDuctSilencer i && Name == i.Name && Description == i.Description && ObjectType == i.ObjectType && ObjectPlacement == i.ObjectPlacement && Representation == i.Representation && Tag == i.Tag &&
				PredefinedType == i.PredefinedType)
				return true;
			return false;
		}

		/// <summary>
		/// GlobalId and OwnerHistory are left out, so two entities that differ only in those fields
		/// hash the same. The enum adds its state byte and, only when set, its value byte: a null
		/// entry adds one byte, a set one adds two.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSilencerTypeEnum> predefinedType_9)
		{
			var test = new Crc32();
			test.Add(name_3);
			test.Add(description_4);
			test.Add(objectType_5);
			test.Add(objectPlacement_6);
			test.Add(representation_7);
			test.Add(tag_8);
			test.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				test.Add((byte)predefinedType_9.Value);
			return test.Inverse;
		}

		/// <summary>
		/// This entity attaches to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo ()
		{
			return Enumerable.Empty<IfcId> ();
		}

		/// <summary>
		/// Same field set as the content hash, but each reference is hashed through the entity it
		/// points to. The add-on children are then folded in as one set hash, so equal structures
		/// in different databases with different ids can hash alike.
		/// </summary>
		public override uint DeepHash (Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var test = new Crc32();
			test.AddDeepHash(Database, Name, addOns);
			test.AddDeepHash(Database, Description, addOns);
			test.AddDeepHash(Database, ObjectType, addOns);
			test.AddDeepHash(Database, ObjectPlacement, addOns);
			test.AddDeepHash(Database, Representation, addOns);
			test.AddDeepHash(Database, Tag, addOns);
			test.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) test.Add((byte)PredefinedType.Value);
			var thisChildIds = (addOns != null && addOns.TryGetValue(IfcId, out var tmp_childIds)) ? tmp_childIds : null;
			test.Add(Database.DeepHashExpressSet(thisChildIds, addOns, true));
			return test.Inverse;
		}

		/// <summary>
		/// Field-by-field structural comparison across two databases that stops at the first
		/// difference; each entity's add-on children are then compared as a set, and a missing
		/// dictionary or entry counts as no children.
		/// </summary>
		public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcDuctSilencer c)) return false;
			if (!Database.DeepEquals (Name, thisAddOns, c.Database, c.Name, itemAddOns)) return false;
			if (!Database.DeepEquals (Description, thisAddOns, c.Database, c.Description, itemAddOns)) return false;
			if (!Database.DeepEquals (ObjectType, thisAddOns, c.Database, c.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals (ObjectPlacement, thisAddOns, c.Database, c.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals (Representation, thisAddOns, c.Database, c.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals (Tag, thisAddOns, c.Database, c.Tag, itemAddOns)) return false;
			if (PredefinedType != c.PredefinedType) return false;
			var thisChildIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmp_childIds)) ? tmp_childIds : null;
			var itemChildIds = (itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out var tmp_childIds2)) ? tmp_childIds2 : null;
			if (!Database.DeepEqualsExpressSet(thisChildIds, thisAddOns, c.Database, itemChildIds, itemAddOns, true)) return false;
			return true;
		}
	}
}
