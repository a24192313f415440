using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcLightFixture : IfcFlowTerminal
	{

		/// The predefined type categorizes specific kinds of the associated element, if the type is for example dependent on the performance or on the construction. If the predefined type is defined then the attribute shall be provided. The IfcPredefinedType depends on the instantiable subtype of IfcLightFixture. If more predefined types are needed which are not yet covered by the current implementation, these shall be added by using the further information reference in the next paragraph.
		public readonly Entry<IfcLightFixtureTypeEnum> PredefinedType;

  

		public override IfcClassId ClassId() { return IfcClassId.IfcLightFixture; }


		/// <summary>
		/// Public construction always registers the instance; the private overload exists for
		/// callers that must not register, or that already hold a hash.
		/// </summary>
		public IfcLightFixture(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLightFixtureTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{ 
			// Automatically add this instance to the database and be notified
			AddToDatabase();
		}


		private IfcLightFixture(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLightFixtureTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		} 
		

		public static IfcLightFixture Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLightFixtureTypeEnum> predefinedType_9)
		{
			// Spawn refuses a guid that the database already holds and throws instead of creating
			// a duplicate.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcLightFixture.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			else
			{
				// The public constructor computes the content hash and registers the new instance
				// with the database.
				IfcLightFixture lightFixture = new IfcLightFixture(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
				return lightFixture;
			}
		} 
		

		// from string
		public static (bool success, IfcBase result) TryLightFixtureFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			string txt;
			bool success = true;
			
			// IfcRoot.OwnerHistory
			txt = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			// A parse failure is reported and the attribute falls back to a null entry; parsing
			// goes on, so every bad attribute is reported and an object is still built, with
			// success set to false.
			if (!ImportIO.TryFromIfcString(txt, out ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLightFixture {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// IfcRoot.Name
			txt = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(txt, out name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLightFixture {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// IfcRoot.Description
			txt = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(txt, out description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLightFixture {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// IfcObject.ObjectType("Default name of instance of IfcLightFixture")
			txt = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(txt, out objectType_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLightFixture {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}"); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// IfcProduct.ObjectPlacement
			txt = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(txt, out objectPlacement_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLightFixture {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}"); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// IfcProduct.Representation
			txt = 6 < data.Count ? data[6] : "$";
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(txt, out representation_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLightFixture {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}"); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// IfcElement.Tag("Tag number or Bar Code")
			txt = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(txt, out tag_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLightFixture {id.ToIfcString()} : Cannot parse Entry<IfcId> from {txt}"); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// IfcLightFixture.PredefinedType
			txt = 8 < data.Count ? data[8] : "$";
			Entry<IfcLightFixtureTypeEnum> predefinedType_9;
			if (!ImportIO.TryFromIfcString(txt, out predefinedType_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcLightFixture {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcLightFixtureTypeEnum> from {txt}"); predefinedType_9 = new Entry<IfcLightFixtureTypeEnum>(DataEntry.Null, IfcLightFixtureTypeEnum.NULL); };
			// The object is created and registered even when some attribute failed to parse.
			IfcBase result = new IfcLightFixture(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
			return (success, result);
		}



		public override string ToString()
		{
			return
			IfcId.ToIfcString() + "= IFCLIGHTFIXTURE(" +
			GlobalId.ToIfcString() + "," +
			OwnerHistory.ToIfcString() + "," +
			Name.SelectToIfcString(Database) + "," +
			Description.SelectToIfcString(Database) + "," +
			ObjectType.SelectToIfcString(Database) + "," +
			ObjectPlacement.ToIfcString() + "," +
			Representation.ToIfcString() + "," +
			Tag.SelectToIfcString(Database) + "," +
			PredefinedType.ToIfcString() + ");";
		}


		/// <summary>
		/// Return a new instance where the attributes ObjectPlacement and Representation are updated.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// Identity, guid and the other attributes are kept; a null id gives a null entry, any
			// other id a value entry. The new instance is registered through the public
			// constructor.
			return new IfcLightFixture(Database,
									   IfcId,
									   GlobalId,
									   OwnerHistory,
									   Name,
									   Description,
									   ObjectType,
									   new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
									   new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
									   Tag,
									   PredefinedType);
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// add a copy to the other database using ifcId remapping
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every reference, the object's own id included, is translated through the map; the
			// GlobalId and enum are carried over unchanged.
			var _ifcId = IfcId.IfcIdCopy(map);
			var _ownerHistory = OwnerHistory.IfcIdCopy(map);
			var _name = Name.IfcIdCopy(map);
			var _description = Description.IfcIdCopy(map);
			var _objectType = ObjectType.IfcIdCopy(map);
			var _objectPlacement = ObjectPlacement.IfcIdCopy(map);
			var _representation = Representation.IfcIdCopy(map);
			var _tag = Tag.IfcIdCopy(map);
			// The constructor registers the copy with the target database, so the result need not
			// be kept.
			new IfcLightFixture(other, _ifcId, GlobalId, _ownerHistory, _name, _description, _objectType, _objectPlacement, _representation, _tag, PredefinedType);
		}

		/// <summary>
		/// Spawn a deep copy into the target
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Objects already in the map were copied or matched earlier; returning keeps a shared
			// object from being spawned twice.
			if (!map.ContainsKey(IfcId))
			{
				var _ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var _name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var _description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var _objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var _objectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var _representation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var _tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Find guid
				var _globalId = target.GetIfcIdForGuid(GlobalId).HasValue ?  target.SpawnGuid() : GlobalId ;
				// Hash is built from the remapped references (target ids), not this instance's
				// own, so it matches how an identical object already living in the target was
				// hashed; GlobalId and OwnerHistory stay out of it, as in the constructor path.
				var _hash = ComputeContentHash(
					_name, _description, _objectType, _objectPlacement, _representation, _tag, PredefinedType);
				// Probe instance with a null database and null id, built through the private
				// constructor so it is never added anywhere; it only serves to look up target
				// objects with equal content hash.
				var equal = target.ExistingIfcId(new IfcLightFixture(null, IfcId.Null, 
					_globalId, _ownerHistory, _name, _description, _objectType, _objectPlacement, _representation, _tag, PredefinedType, _hash));
				if(equal != null)
				{
					// Candidates are tried in ascending id order so the same source object always
					// reuses the same target object when several match; the first deep-equal one
					// wins and nothing new is created.
					foreach(var id in equal.OrderBy(x => x.Id))
					{
						var other = (IfcLightFixture)target.GetObject(id);
						// The hash match alone is not trusted: a full deep comparison, add-ons
						// included, decides reuse.
						if (DeepEquals(thisAddOns, other, targetAddOns, false))
						{
							map.Add(IfcId, id);
							return;
						}
					}
				}

				// Uses the private constructor, so the instance is not registered until
				// AddToDatabase below; the id is one past the current maximum of the target.
				var copy = new IfcLightFixture(target, new IfcId(target.MaxIfcId() + 1), _globalId, _ownerHistory, _name, _description, _objectType, _objectPlacement, _representation, _tag, PredefinedType, _hash);
				copy.AddToDatabase();
				// The map entry is written before add-ons are spawned so that add-ons referring
				// back to this object resolve to the copy.
				map.Add(IfcId, copy.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
				{
					foreach (var addon in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Use this for 'spawning versions'.
		///
		/// It's hook will be changed, together the all references made from the add-ons.
		/// Note that outgoing references are not copied.
		///
		/// Also, the value of this hook is deemed to be 'outside' of addOns.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}


		/// <summary>
		/// Return true if item has same numerical values despite potential different content hash.
		///
		/// NOTE: Do not modify! Is auto-generated based on the Express schema!
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is null) return false;
			// A different type never compares equal, even with matching attributes.
			if (!(item is IfcLightFixture other)) return false; // allow derived data to have different content hash
			// SameData adds GlobalId and OwnerHistory on top of SameContent, which leaves those
			// two out.
			if (GlobalId != other.GlobalId) return false;
			if (OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
		}

		/// <summary>
		/// Return true if item has same numerical values on attributes (besides possibly 'GlobalId', 'OwnerHistory').
		///
		/// NOTE: Do not modify! Is auto-generated based on the Express schema!
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			if (!(item is IfcLightFixture other)) return false; // allow derived data to have different content hash
			if (Name != other.Name) return false;
			if (Description != other.Description) return false;
			if (ObjectType != other.ObjectType) return false;
			if (ObjectPlacement != other.ObjectPlacement) return false;
			if (Representation != other.Representation) return false;
			if (Tag != other.Tag) return false;
			if (PredefinedType != other.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// Computes the content hash, note the algorithm must be the same in the constructors as in here.
		/// </summary>
		private static uint ComputeContentHash(
				Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLightFixtureTypeEnum> predefinedType_9)
		{
			var crc32 = new Obtevia.Crc32();
			// NOTE: We exclude 'GlobalId', 'OwnerHistory' from the content hash since those fields can differ.
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			ImportIO.Add(crc32, objectPlacement_6);
			ImportIO.Add(crc32, representation_7);
			ImportIO.Add(crc32, tag_8);
			// The Data flag is hashed before the value, so a null entry and a set entry hash
			// differently; the value byte is only added when one is present.
			crc32.Add((byte) predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte) predefinedType_9.Value);
			// Any change to the fields or their order here changes every stored content hash, so
			// deduplication against earlier hashes would stop matching.
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
				var crc32 = new Obtevia.Crc32();
				ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
				ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
				ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
				ImportDeepComparison.AddDeepHash(crc32, Database, ObjectPlacement, addOns);
				ImportDeepComparison.AddDeepHash(crc32, Database, Representation, addOns);
				ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
				// Same null-versus-value rule as the content hash for the enum attribute.
				crc32.Add((byte) PredefinedType.Data);
				if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte) PredefinedType.Value);
				// An object with no add-on entry, or a null add-on dictionary, contributes an
				// empty set instead of failing.
				var addOnAddOns = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
				// Attached add-ons are part of the deep hash, so two fixtures with equal
				// attributes but different add-ons hash apart.
				crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnAddOns, addOns, true));
				return crc32.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// request not equal if no valid item
			if (item is null) return false;
			if (!(item is IfcLightFixture other))
					return false; // not same type
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				return false;
			// The enum is compared by value directly, as it holds no references into either
			// database.
			if (PredefinedType != other.PredefinedType) return false;
			var addOnAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list1) ? list1 : null;
			var otherAddOnAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var list2) ? list2 : null;
			// Add-on sets are compared across both databases; a missing entry on either side is
			// treated as null.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnAddOns, thisAddOns, other.Database, otherAddOnAddOns, itemAddOns, true);
		}

	} // class

} //namespace
