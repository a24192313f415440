/*
 * Stores one building-element-part record in an IfcDatabase: it is parsed from text tokens,
 * spawned under a fresh id, written back as a text line, rebuilt with new geometry ids, and copied
 * into another database. Objects made through the public constructor register themselves in their
 * database; the private constructor only builds them, so callers that use it must call
 * AddToDatabase themselves. A CRC content hash covers every attribute except GlobalId and
 * OwnerHistory. SpawnDeepCopyTo uses that hash with DeepHash and DeepEquals, which compare
 * referenced entities by content, to reuse a matching entity in the target instead of adding a
 * duplicate.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using QGuid = Obtevia.QGuid;
using System.Linq;
using static NotIfc.ImportExtensions;
using static NotIfc.ImportDeepComparison;
using static ImportIO;
using static NotIfc.DataEntry;

namespace NotIfc.Ifc4
{
	#region Entity Types
	// Entity Type : IfcBuildingElementPart

	public sealed class IfcBuildingElementPart : IfcElementComponent
	{
		/// <summary>
		/// Each Entry pairs a DataEntry state with a value; the hashes below include the enum value
		/// only when the state is Value.
		/// </summary>
		public readonly Entry<IfcBuildingElementPartTypeEnum> PredefinedType;

	    public override IfcClassId ClassId() => IfcClassId.IfcBuildingElementPart;

		/// <summary>
		/// The content hash is computed from the attribute entries before the private constructor
		/// runs, then the object registers itself, so every instance built through this overload
		/// ends up in its database.
		/// </summary>
		public IfcBuildingElementPart(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementPartTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object, which lets SpawnDeepCopyTo
		/// build a lookup probe with a null database and register the real copy only after the
		/// duplicate check.
		/// </summary>
		private IfcBuildingElementPart(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementPartTypeEnum> predefinedType_9, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Fails if the guid is already known, and otherwise takes the next id after the current
		/// maximum, e.g. MaxIfcId() 41 gives id 42; registration happens inside the public
		/// constructor.
		/// </summary>
		public static IfcBuildingElementPart Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementPartTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcBuildingElementPart.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcBuildingElementPart(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Index 0 of data is not read here because the guid arrives already parsed as globalId_1.
		/// A token that fails to parse is logged, replaced by a Null entry and clears success, but
		/// the object is still built and registered, so the caller gets an instance plus a flag.
		/// </summary>
		public static (bool, IfcBase) TryBuildingElementPartFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;

			// Missing trailing tokens are read as "$"; with data.Count 3, indices 3 to 8 all fall
			// back to it.
			var token = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(token, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcBuildingElementPart {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {token}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

			token = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(token, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcBuildingElementPart {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {token}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

			token = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(token, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcBuildingElementPart {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {token}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

			token = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(token, out Entry<IfcId> objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcBuildingElementPart {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {token}"); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

			token = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(token, out Entry<IfcId> objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcBuildingElementPart {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {token}"); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

			token = 6 < data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(token, out Entry<IfcId> representation_7)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcBuildingElementPart {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {token}"); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

			token = 7 < data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(token, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcBuildingElementPart {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {token}"); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

			token = 8 < data.Count ? data[8] : "$";
			// A failed enum token falls back to the NULL member with a Null state, matching how
			// the id fields fall back to IfcId.Null.
			if(!ImportIO.TryFromIfcString(token, out Entry<IfcBuildingElementPartTypeEnum> predefinedType_9)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcBuildingElementPart {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcBuildingElementPartTypeEnum> from {token}"); predefinedType_9 = new Entry<IfcBuildingElementPartTypeEnum>(DataEntry.Null, IfcBuildingElementPartTypeEnum.NULL); }

			return (success, new IfcBuildingElementPart(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		/// <summary>
		/// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
		/// database, while the other references and the enum are written directly; the attribute
		/// order matches the parse order above.
		/// </summary>
		public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCBUILDINGELEMENTPART({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.ToIfcString(PredefinedType)});";
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// Each new entry is marked Null when its id is null and Value otherwise; going through
			// the public constructor recomputes the hash and calls AddToDatabase with the same
			// IfcId.
			return new IfcBuildingElementPart(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? Null : Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? Null : Value, representationId), Tag, PredefinedType);
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		/// <summary>
		/// Every id, including this entity's own, is translated through map, while GlobalId and
		/// PredefinedType are carried over unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId iIfcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> iOwnerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> iName = Name.IfcIdCopy(map);
			Entry<IfcId> iDescription = Description.IfcIdCopy(map);
			Entry<IfcId> iObjectType = ObjectType.IfcIdCopy(map);
			Entry<IfcId> iObjectPlacement = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> iRepresentation = Representation.IfcIdCopy(map);
			Entry<IfcId> iTag = Tag.IfcIdCopy(map);
			
			// These arguments select the public constructor, so the copy registers itself in other
			// and the local does not need to be kept.
			var item = new IfcBuildingElementPart(other, iIfcId, GlobalId, iOwnerHistory, iName, iDescription, iObjectType, iObjectPlacement, iRepresentation, iTag, PredefinedType);
		}
		/// <summary>
		/// Referenced entities are copied first, each returning its target id, so this entity's
		/// attributes point into the target. The result is either an existing equal entity or a new
		/// one, and map records which.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already in map was copied or matched earlier, so repeated visits through
			// shared references end here.
			if (map.ContainsKey(IfcId)) return;
			Entry<IfcId> iOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> iName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> iDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> iObjectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> iObjectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> iRepresentation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> iTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// The guid is kept unless the target already uses it, in which case the target
			// supplies a fresh one.
			var qGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			var contentHash = ComputeContentHash(iName, iDescription, iObjectType, iObjectPlacement, iRepresentation, iTag, PredefinedType);
			// The probe has a null database and an unset id, and it comes from the private
			// constructor, so it is never registered; it only serves as the lookup key for
			// candidate duplicates.
			var dupes = target.ExistingIfcId(new IfcBuildingElementPart(null, IfcId.Null, qGuid, iOwnerHistory, iName, iDescription, iObjectType, iObjectPlacement, iRepresentation, iTag, PredefinedType, contentHash));
			if(dupes!=null)
			{
				// Walking candidates in ascending id order makes the reused entity the same each
				// time several match.
				foreach(var dupeId in dupes.OrderBy(x=>x.Id))
				{
					var dupe = (IfcBuildingElementPart) target.GetObject(dupeId);
					// Candidates are confirmed with a full deep comparison, add-ons included,
					// before one is reused.
					if(!DeepEquals(thisAddOns, dupe, targetAddOns, false)) continue;
					map.Add(IfcId, dupeId); return;
				}
			}
			var tem = new IfcBuildingElementPart(target, new IfcId(target.MaxIfcId()+1), qGuid, iOwnerHistory, iName, iDescription, iObjectType, iObjectPlacement, iRepresentation, iTag, PredefinedType, contentHash);
			// The private constructor does not register, so this call is required. The map entry
			// is added before add-ons are spawned so that any reference they make back to this
			// entity resolves to the new id.
			tem.AddToDatabase();
			map.Add(IfcId, tem.IfcId);
			// Add-on ids attached to this entity are copied with the new id as their hook; ids
			// that do not resolve to an object in this database are skipped.
			if(thisAddOns.TryGetValue(IfcId, out var thisAddOnArray) && thisAddOnArray!=null)
			{
				foreach(var a in thisAddOnArray.Select(id=>Database.GetObject(id)).Where(x=>x!=null))
				a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, tem.IfcId);
			}
		}
		/// <summary>
		/// This type attaches to nothing, as AddOnTo below also shows, so being spawned as an
		/// add-on does nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Adds the GlobalId and OwnerHistory checks that SameContent and the content hash leave
		/// out.
		/// </summary>
		public override Boolean SameData(IIfcBase item)
		{
			if(item == null) return false;
			if(!(item is IfcBuildingElementPart i) || GlobalId!=i.GlobalId || OwnerHistory!= i.OwnerHistory) return false;
			return SameContent(i);
		}

        // returns true when the item is an entity with identical content to the current one
	    public override Boolean SameContent(IIfcBase item)
	    {
		    if(item == null) return false;
		    if(!(item is IfcBuildingElementPart i) || Name!=i.Name || Description!=i.Description || ObjectType!=i.ObjectType || ObjectPlacement!=i.ObjectPlacement || Representation!=i.Representation || Tag!=i.Tag) return false;
		    return PredefinedType == i.PredefinedType;
	    }
	    /// <summary>
	    /// Each entry is folded in through Crc32.Add. For the enum, the state byte always goes in,
	    /// but the value byte only when the state is Value, so two Null entries hash alike whatever
	    /// value they carry.
	    /// </summary>
	    private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBuildingElementPartTypeEnum> predefinedType_9)
	    {
		    var crc = new Crc32();
		    crc.Add(name_3);
		    crc.Add(description_4);
		    crc.Add(objectType_5);
		    crc.Add(objectPlacement_6);
		    crc.Add(representation_7);
		    crc.Add(tag_8);
		    crc.Add((byte) predefinedType_9.Data);
		    if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte) predefinedType_9.Value);
		    return crc.Inverse;
	    }
    
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// References are hashed by the content they resolve to rather than by id, so equal
		/// structures in databases with different ids hash alike; the add-on set for this entity is
		/// folded in last.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.Add((Byte) PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) crc.Add((Byte) PredefinedType.Value);
			// If there is no add-on map or no entry for this id, null is passed as the set.
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var thisAddOnArray) ? thisAddOnArray : null;
			crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Stops at the first difference. GlobalId and OwnerHistory are not compared, so an entity
		/// with another guid can still match, which is what lets SpawnDeepCopyTo reuse it.
		/// </summary>
		public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
		{
			if(item == null) return false;
			if(!(item is IfcBuildingElementPart i)) return false;
 			if(!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if(!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns)) return false;
			if(!Database.DeepEquals(Representation, thisAddOns, i.Database, i.Representation, itemAddOns)) return false;
			if(!Database.DeepEquals(Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
			if(PredefinedType != i.PredefinedType) return false;
			// Add-on lists are looked up under each side's own id, since the two objects may live
			// in different databases.
			var thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnArray) ? thisAddOnArray : null;
			var itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var itemAddOnArray) ? itemAddOnArray : null;
			return Database.DeepEqualsExpressSet(thisAddOns2, thisAddOns, i.Database, itemAddOns2, itemAddOns, true);
		}
	}
	#endregion
}
