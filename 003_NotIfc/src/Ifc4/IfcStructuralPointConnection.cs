/*
 * Holds one structural point connection entity in an IfcDatabase: nine attributes, the last of
 * which, ConditionCoordinateSystem, is added here on top of IfcStructuralConnection. Objects are
 * built from parsed text, by Spawn, by geometry updates or by copying into another database. The
 * public constructor adds the object to its database and the private one does not, so
 * SpawnDeepCopyTo can build a throwaway probe for lookup. ComputeContentHash, SameContent,
 * DeepHash and DeepEquals all cover the same seven attributes; GlobalId and OwnerHistory stay out
 * of the content hash and content comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcStructuralPointConnection : IfcStructuralConnection
	{
		/// <summary>
		/// Lets callers tell the entity type apart without type tests.
		/// </summary>
		public override IfcClassId	ClassId() { return IfcClassId.IfcStructuralPointConnection; }
		
		/// <summary>
		/// Reference to another entity, or an unset entry; ReferencedIfcIds reports it only when it
		/// holds a value whose id is not null.
		/// </summary>
		public readonly Entry<IfcId> ConditionCoordinateSystem;
		
		/// <summary>
		/// Works out the content hash from the seven content attributes and then registers the
		/// object via AddToDatabase, so every object made through this constructor, including
		/// parsed and copied ones, ends up in the database passed in.
		/// </summary>
		public	IfcStructuralPointConnection(IfcDatabase database,
											 IfcId id,
											 Obtevia.QGuid globalId_1,
											 Entry<IfcId> ownerHistory_2,
											 Entry<IfcId> name_3,
											 Entry<IfcId> description_4,
											 Entry<IfcId> objectType_5,
											 Entry<IfcId> objectPlacement_6,
											 Entry<IfcId> representation_7,
											 Entry<IfcId> appliedCondition_8,
											 Entry<IfcId> conditionCoordinateSystem_9) :
			this (database,
				  id,
				  globalId_1,
				  ownerHistory_2,
				  name_3,
				  description_4,
				  objectType_5,
				  objectPlacement_6,
				  representation_7,
				  appliedCondition_8,
				  conditionCoordinateSystem_9,
				  ComputeContentHash(name_3,
									description_4,
									objectType_5,
									objectPlacement_6,
									representation_7,
									appliedCondition_8,
									conditionCoordinateSystem_9))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Takes a precomputed hash and never calls AddToDatabase, which lets SpawnDeepCopyTo build
		/// a probe with a null database and register a real object only when no match exists.
		/// </summary>
		private	IfcStructuralPointConnection(IfcDatabase database,
											 IfcId id,
											 Obtevia.QGuid globalId_1,
											 Entry<IfcId> ownerHistory_2,
											 Entry<IfcId> name_3,
											 Entry<IfcId> description_4,
											 Entry<IfcId> objectType_5,
											 Entry<IfcId> objectPlacement_6,
											 Entry<IfcId> representation_7,
											 Entry<IfcId> appliedCondition_8,
											 Entry<IfcId> conditionCoordinateSystem_9,
											 uint contentHash) :
			base (database,
				  id,
				  globalId_1,
				  ownerHistory_2,
				  name_3,
				  description_4,
				  objectType_5,
				  objectPlacement_6,
				  representation_7,
				  appliedCondition_8,
				  contentHash)
		{
			ConditionCoordinateSystem = conditionCoordinateSystem_9;
		}
		
		/// <summary>
		/// Creates a new object with the next free id in db; for example, if db.MaxIfcId() is 41
		/// the object gets id 42.
		/// </summary>
		public	static IfcStructuralPointConnection
			Spawn(IfcDatabase db,
				  Obtevia.QGuid globalId_1,
				  Entry<IfcId> ownerHistory_2,
				  Entry<IfcId> name_3,
				  Entry<IfcId> description_4,
				  Entry<IfcId> objectType_5,
				  Entry<IfcId> objectPlacement_6,
				  Entry<IfcId> representation_7,
				  Entry<IfcId> appliedCondition_8,
				  Entry<IfcId> conditionCoordinateSystem_9)
		{
			// A GlobalId already known to the database is refused by throwing, rather than by
			// creating a second object with the same guid.
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcStructuralPointConnection.Spawn : "
									+ "database already contains guid "
									+ globalId_1.IfcGuid);
			}
			
			return new IfcStructuralPointConnection
				(db,
				 new IfcId(db.MaxIfcId() + 1),
				 globalId_1,
				 ownerHistory_2,
				 name_3,
				 description_4,
				 objectType_5,
				 objectPlacement_6,
				 representation_7,
				 appliedCondition_8,
				 conditionCoordinateSystem_9);
		}
		
		/// <summary>
		/// Parses attributes from data[1] to data[8]; data[0] is not read here, the global id
		/// arriving as globalId_1 instead.
		/// </summary>
		public	static (bool, IfcBase) TryStructuralPointConnectionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			// A failed attribute does not stop the parse: its error is logged, a null entry is put
			// in its place, and the object is still built and added to the database, with false
			// returned as the first tuple item.
			var success = true;
			
			// A list shorter than nine items is read as if the missing attributes were the "$"
			// null token, so a short record parses with those attributes unset instead of
			// throwing.
			var ownerHistoryText = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ownerHistoryText, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointConnection " + id.ToIfcString() + " : " +
							  "Cannot parse Entry<IfcId> from " + ownerHistoryText);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			var nameText = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(nameText, out Entry<IfcId> name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointConnection " + id.ToIfcString() + " : " +
							  "Cannot parse Entry<IfcId> from " + nameText);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			var descriptionText = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(descriptionText, out Entry<IfcId> description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointConnection " + id.ToIfcString() + " : " +
							  "Cannot parse Entry<IfcId> from " + descriptionText);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			var objectTypeText = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(objectTypeText, out Entry<IfcId> objectType_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointConnection " + id.ToIfcString() + " : " +
							  "Cannot parse Entry<IfcId> from " + objectTypeText);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			var objectPlacementText = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(objectPlacementText, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointConnection " + id.ToIfcString() + " : " +
							  "Cannot parse Entry<IfcId> from " + objectPlacementText);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			var representationText = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(representationText, out Entry<IfcId> representation_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointConnection " + id.ToIfcString() + " : " +
							  "Cannot parse Entry<IfcId> from " + representationText);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			var appliedConditionText = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(appliedConditionText, out Entry<IfcId> appliedCondition_8))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointConnection " + id.ToIfcString() + " : " +
							  "Cannot parse Entry<IfcId> from " + appliedConditionText);
				appliedCondition_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			var conditionCoordinateSystemText = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(conditionCoordinateSystemText, out Entry<IfcId> conditionCoordinateSystem_9))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPointConnection " + id.ToIfcString() + " : " +
							  "Cannot parse Entry<IfcId> from " + conditionCoordinateSystemText);
				conditionCoordinateSystem_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			// Goes through the public constructor, so the object is registered in database whether
			// or not every attribute parsed.
			return (success,
					new IfcStructuralPointConnection(database,
														id,
														globalId_1,
														ownerHistory_2,
														name_3,
														description_4,
														objectType_5,
														objectPlacement_6,
														representation_7,
														appliedCondition_8,
														conditionCoordinateSystem_9));
		}
		
		/// <summary>
		/// Writes the entity back as a one-line record with the attributes in the order parsed;
		/// Name, Description and ObjectType go through SelectToIfcString with the database, while
		/// the others use plain ToIfcString.
		/// </summary>
		public	override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCSTRUCTURALPOINTCONNECTION(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				  Name.SelectToIfcString(Database) + "," +
				  Description.SelectToIfcString(Database) + "," +
				  ObjectType.SelectToIfcString(Database) + "," +
				ObjectPlacement.ToIfcString() + "," +
				Representation.ToIfcString() + "," +
				AppliedCondition.ToIfcString() + "," +
				ConditionCoordinateSystem.ToIfcString() + ");";
		}
		
		/// <summary>
		/// Builds a new object with the same IfcId and GlobalId, changing only placement and
		/// representation; a null id becomes an entry marked DataEntry.Null, any other becomes a
		/// value entry.
		/// </summary>
		public	override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcStructuralPointConnection(Database,
													IfcId,
													GlobalId,
													OwnerHistory,
													Name,
													Description,
													ObjectType,
													new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
													new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
													AppliedCondition,
													ConditionCoordinateSystem);
		}
		
		/// <summary>
		/// Yields the base class references first and then this type's own reference.
		/// </summary>
		public	override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
			{
				yield return i;
			}
			
			// Both checks are needed: an entry may be marked as a value yet hold a null id, and
			// such ids are not yielded.
			if (ConditionCoordinateSystem.Data == DataEntry.Value)
			{
				var id = ConditionCoordinateSystem.Value;
				if (!id.IsNull)
				{
					yield return ConditionCoordinateSystem.Value;
				}
			}
			
		}
		
		/// <summary>
		/// Copies into other by translating every reference through map; GlobalId is carried over
		/// unchanged, so the caller must make sure map already holds the target ids and that the
		/// guid does not clash in other.
		/// </summary>
		public	override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = IfcId.IfcIdCopy(map);
				
			var OwnerHistory_1 = OwnerHistory.IfcIdCopy(map);
				
			var Name_2 = Name.IfcIdCopy(map);
				
			var Description_3 = Description.IfcIdCopy(map);
				
			var ObjectType_4 = ObjectType.IfcIdCopy(map);
				
			var ObjectPlacement_5 = ObjectPlacement.IfcIdCopy(map);
				
			var Representation_6 = Representation.IfcIdCopy(map);
				
			var AppliedCondition_7 = AppliedCondition.IfcIdCopy(map);
				
			var ConditionCoordinateSystem_8 = ConditionCoordinateSystem.IfcIdCopy(map);
				
			// The result is not kept; the public constructor registers the copy in other.
			new IfcStructuralPointConnection
				(other,
				 newId,
				 GlobalId,
				 OwnerHistory_1,
				 Name_2,
				 Description_3,
				 ObjectType_4,
				 ObjectPlacement_5,
				 Representation_6,
				 AppliedCondition_7,
				 ConditionCoordinateSystem_8);
		}
		
		/// <summary>
		/// Copies this object and everything it references into target, reusing a matching object
		/// in target where one is found, and records the old-to-new id in map.
		/// </summary>
		public 	override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
											  Dictionary<IfcId, List<IfcId>> thisAddOns,
											  IfcDatabase target,
											  Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied or matched before, so shared references are
			// handled once and not duplicated.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first so their target ids are known before the
				// content hash and the lookup below use them.
				var newOwnerHistory_1 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				
				var newName_2 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				
				var newDescription_3 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				
				var newObjectType_4 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				
				var newObjectPlacement_5 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				
				var newRepresentation_6 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				
				var newAppliedCondition_7 = AppliedCondition.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				
				var newConditionCoordinateSystem_8 = ConditionCoordinateSystem.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				
				// Keeps the original guid unless target already uses it, in which case target
				// supplies a new one.
				var newGlobalId = target.GetIfcIdForGuid(GlobalId) != null
					? target.SpawnGuid() : GlobalId;
				
				var hash = ComputeContentHash(newName_2, newDescription_3, newObjectType_4, newObjectPlacement_5, newRepresentation_6, newAppliedCondition_7, newConditionCoordinateSystem_8);
				
				// The probe has no database and a null id and is never registered; it serves only
				// to look up objects in target by content.
				var existing = target.ExistingIfcId(new IfcStructuralPointConnection
													(null,
													 IfcId.Null,
													 newGlobalId,
													 newOwnerHistory_1,
													 newName_2,
													 newDescription_3,
													 newObjectType_4,
													 newObjectPlacement_5,
													 newRepresentation_6,
													 newAppliedCondition_7,
													 newConditionCoordinateSystem_8,
													 hash));
				if (existing != null)
				{
					// Candidates are checked in ascending id order, so when several match, the
					// lowest id wins and the result does not depend on enumeration order.
					foreach (var id in existing.OrderBy(x => x.Id))
					{
						var item = (IfcStructuralPointConnection)target.GetObject(id);
						
						// A match found here maps this id to the existing object and returns
						// early, so this object's add-ons are not spawned in that case.
						if (DeepEquals(thisAddOns, item, targetAddOns,
									   callAsAddOn:false))
						{
							map.Add(IfcId, id);
							return;
						}
					}
				}
				
				// Uses the private constructor with the hash already computed, then adds the
				// object explicitly.
				var newItem = new IfcStructuralPointConnection(target,
															   new IfcId(target.MaxIfcId() + 1),
															   newGlobalId,
															   newOwnerHistory_1,
															   newName_2,
															   newDescription_3,
															   newObjectType_4,
															   newObjectPlacement_5,
															   newRepresentation_6,
															   newAppliedCondition_7,
															   newConditionCoordinateSystem_8,
															   hash);
				newItem.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so an add-on that refers
				// back to this object finds its new id in map.
				map.Add(IfcId, newItem.IfcId);
				
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsL) && thisAddOnsL != null)
				{
					// Ids that resolve to no object in this database are skipped; each remaining
					// add-on is attached to the new item through hookId.
					foreach(var item2 in thisAddOnsL.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						item2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
					}
				}
			}
		}
		
		/// <summary>
		/// This type takes no action when spawned as an add-on, which fits AddOnTo returning no
		/// ids.
		/// </summary>
		public	override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
										   Dictionary<IfcId, List<IfcId>> thisAddOns,
										   IfcDatabase target,
										   Dictionary<IfcId, List<IfcId>> targetAddOns,
										   IfcId hookId)
		{
		}
		
		/// <summary>
		/// Full equality adds GlobalId and OwnerHistory to the content check, so two objects with
		/// the same content but different guids are equal in content only.
		/// </summary>
		public	override bool SameData(IIfcBase item)
		{
			if (item != null &&
				item is IfcStructuralPointConnection c &&
				GlobalId == c.GlobalId &&
				OwnerHistory == c.OwnerHistory)
			{
				return SameContent(c);
			}
			
			return false;
		}
		
		/// <summary>
		/// Compares the seven attributes covered by ComputeContentHash with ==, so objects equal
		/// here also get equal content hashes.
		/// </summary>
		public	override bool SameContent(IIfcBase item)
		{
			if (item != null &&
				item is IfcStructuralPointConnection c &&
				Name == c.Name &&
				Description == c.Description &&
				ObjectType == c.ObjectType &&
				ObjectPlacement == c.ObjectPlacement &&
				Representation == c.Representation &&
				AppliedCondition == c.AppliedCondition &&
				ConditionCoordinateSystem == c.ConditionCoordinateSystem)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Feeds the seven content attributes in a fixed order; changing the order or the set of
		/// attributes changes every hash and must match SameContent and the probe lookup.
		/// </summary>
		private	static uint ComputeContentHash(Entry<IfcId> name_3,
											   Entry<IfcId> description_4,
											   Entry<IfcId> objectType_5,
											   Entry<IfcId> objectPlacement_6,
											   Entry<IfcId> representation_7,
											   Entry<IfcId> appliedCondition_8,
											   Entry<IfcId> conditionCoordinateSystem_9)
		{
			var hash = new Obtevia.Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, objectPlacement_6);
			ImportIO.Add(hash, representation_7);
			ImportIO.Add(hash, appliedCondition_8);
			ImportIO.Add(hash, conditionCoordinateSystem_9);
			return hash.Inverse;
		}
		
		/// <summary>
		/// Objects of this type are never add-ons of another entity.
		/// </summary>
		public	override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Hashes the referenced objects through the database rather than their ids, so equal
		/// structures in different databases can hash the same, then mixes in the hash of this
		/// object's add-on set.
		/// </summary>
		public	override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, ObjectPlacement, addOns);
			hash.AddDeepHash(Database, Representation, addOns);
			hash.AddDeepHash(Database, AppliedCondition, addOns);
			hash.AddDeepHash(Database, ConditionCoordinateSystem, addOns);
			
			List<IfcId> thisAddOnsL = null;
			// With no add-on map, or no entry for this id, a null list is passed, so "no entry"
			// and "null entry" hash the same way.
			var hadAddOnsL = (addOns != null && addOns.TryGetValue(IfcId, out thisAddOnsL) && thisAddOnsL != null);
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, hadAddOnsL ? thisAddOnsL : null, addOns, callAsAddOn:true));
			return hash.Inverse;
		}
		
		/// <summary>
		/// Compares attribute by attribute, following references in each object's own database, and
		/// stops at the first difference; the attribute list matches DeepHash so deep-equal objects
		/// hash alike.
		/// </summary>
		public	override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			
			if (!(item is IfcStructuralPointConnection c))
			{
				return false;
			}
			
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, c.Database, c.Name, itemAddOns))
			{
				return false;
			}
			
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, c.Database, c.Description, itemAddOns))
			{
				return false;
			}
			
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, c.Database, c.ObjectType, itemAddOns))
			{
				return false;
			}
			
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, c.Database, c.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, c.Database, c.Representation, itemAddOns))
			{
				return false;
			}
			
			if (!ImportDeepComparison.DeepEquals(Database, AppliedCondition, thisAddOns, c.Database, c.AppliedCondition, itemAddOns))
			{
				return false;
			}
			
			if (!ImportDeepComparison.DeepEquals(Database, ConditionCoordinateSystem, thisAddOns, c.Database, c.ConditionCoordinateSystem, itemAddOns))
			{
				return false;
			}
			
			List<IfcId> thisAddOnsL = null;
			List<IfcId> itemAddOnsL = null;
			// Each side's add-on list is looked up with its own id in its own map; a missing entry
			// is treated as a null list, as in DeepHash.
			var hadAddOnsL = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOnsL) && thisAddOnsL != null);
			var itemHadAddOnsL = (itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out itemAddOnsL) && itemAddOnsL != null);
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, hadAddOnsL ? thisAddOnsL : null, thisAddOns, c.Database, itemHadAddOnsL ? itemAddOnsL : null, itemAddOns, callAsAddOn:true))
			{
				return false;
			}
			
			return true;
		}
	}
}
