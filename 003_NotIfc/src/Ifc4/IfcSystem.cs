using System.Collections.Generic;
using System.Linq;
using System;
namespace NotIfc.Ifc4;
using Obtevia;

/// <summary>
/// The SYSTEM is an assemblage of elements or components that are functionally related in order to serve. The services are provided from one or more systems, to a building structures, specific spaces or zones.
/// </summary>
/// <remarks>
/// A system is generally comprised of distributed components or elements which are either directly associated to the building structure (BUILDINGSYSTEM), to a space or zone (ZONE). Furthermore a system may be nested in other systems through the IFCRELASSIGNSTOGROUP relationship.
/// 
/// <img src="https://standards.buildingsmart.org/MVD/RELEASE/IFC4/ADD2_TC1/HTML/annex/annex-b/figures/system.png" />
/// </remarks>
/// <seealso cref="IfcBuildingSystem"/>
/// <seealso cref="IfcDistributionSystem"/>
public class IfcSystem : IfcGroup
{
	/// <summary>
	/// Subclasses override this, so the ClassId checks in SameContent and DeepEquals can reject a
	/// derived type that passes the "is IfcSystem" test.
	/// </summary>
	public override IfcClassId ClassId() => IfcClassId.IfcSystem;

	/// <summary>
	/// Database constructor
	/// </summary>
	public IfcSystem(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
	:
	this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5))
	{
		// Associate this object with lists and other data structures in the database.
		AddToDatabase();
	}

	// Constructor without hash computation (specialized constructors reuse cached hash)
	protected IfcSystem(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash)
	: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
	{
	}

	/// <summary>
	/// Spawn a new IfcSystem with a new IfcId due to a user initiated change. (This is the only public constructor.)
	/// </summary>
	public static IfcSystem Spawn(IfcDatabase db,
		QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
	{
		// A GUID may appear only once per database, so a taken GUID is refused rather than given a
		// second IfcId.
		var match = db.GetIfcIdForGuid(globalId_1);
		if (match.HasValue)
		{
			// The guid already exists in the database, so a replica object with a new IfcId cannot be spawned.  SpawnGuid() might help.
			throw new Exception($"{nameof(IfcSystem)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}");
		}
		else
		{
			// The new id is one above the current maximum. Because the database constructor
			// registers the object, two Spawn calls must not overlap or both would get the same
			// id.
			return new IfcSystem(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
		}
	}

	/// <summary>
	/// data[0] is not read here because the GlobalId arrives already parsed as globalId_1. Fields 1
	/// to 4 are OwnerHistory, Name, Description and ObjectType, in that order.
	/// </summary>
	public static (bool, IfcBase) TrySystemFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
	{
		string field;
		var success = true;

		// A line with too few fields is read as "$", so missing trailing attributes become null
		// entries instead of an index error.
		field = data.Count > 1 ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> ownerHistory_2))
		{
			// A parse failure is reported and noted in the returned flag, but the object is still
			// built and added to the database with a null entry in that slot.
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // dummy value (should not be used)
		}
		
		field = data.Count > 2 ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> name_3))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
			name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // dummy value (should not be used)
		}
		
		field = data.Count > 3 ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> description_4))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
			description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // dummy value (should not be used)
		}
		
		field = data.Count > 4 ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> objectType_5))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcSystem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); // dummy value (should not be used)
		}

		// Every field is parsed before construction, because the content hash is computed once
		// from these values and stored.
		var value = new IfcSystem(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5);

		// Callers must check the flag. Even when it is false, the returned object is already
		// registered in the database.
		return (success, value);
	}



	
	public override string ToString()
	{
		// Generate IFC line
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/lexical/IfcSystem.htm">IFC4x2</a>: 
		/// <pre>
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.GlobalId : <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcglobalid.htm">IfcGloballyUniqueId</a> : globally unique id of this written instance. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.OwnerHistory : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcownerhistory.htm">IfcOwnerHistory</a> : owner history of this of this written instance. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.Name : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifclabel.htm">IfcLabel</a> : optionally defines a particular occurrence of this entity, which mayberecognizable by its name. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcroot.htm">IfcRoot</a>.Description : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifctext.htm">IfcText</a> : optionally defines a particular occurrence of this entity, which mayhave a descriptive name. 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcobject.htm">IfcObject</a>.ObjectType : optional <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifclabel.htm">IfcLabel</a> : is used to further define the objectified type (similar to e.g. topics or concepts), e.g. which subtype of wall if a general wall is defined. 
		/// </pre>
		/// This is the direct supertype: 
		/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcgroup.htm">IfcGroup</a>
		/// </summary>
		string ifcObjectId = ImportIO.ToIfcString(this.IfcId);
		// This is global::ImportIO rather than the ImportIO used on the other lines, so the
		// GlobalId overload is taken from the global namespace.
		string objGlobalId = global::ImportIO.ToIfcString(GlobalId);
		// OwnerHistory is written as a plain reference. Name, Description and ObjectType go
		// through SelectToIfcString, which also takes the database.
		string ownerHistory = ImportIO.ToIfcString(OwnerHistory);
		string name = ImportIO.SelectToIfcString(Name, Database);
		string description = ImportIO.SelectToIfcString(Description, Database);
		string objectType = ImportIO.SelectToIfcString(ObjectType, Database);

		// Attribute order must match the order TrySystemFromIfcString reads, or a written line
		// will not read back the same.
		string ifcLine = $"{ifcObjectId}= IFCSYSTEM({objGlobalId},{ownerHistory},{name},{description},{objectType});";
		return ifcLine;
	}

	/// <summary>
	/// IfcSystem adds no links of its own, so its references are exactly those of the base type.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

	/// <summary>
	/// The copy keeps the same GlobalId, so the target must not already hold that GUID. Every link
	/// id is translated through map, and the constructor registers the copy in other.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// Convert links to existing database to links in the other database.
		var copy_copy_ifcid = this.IfcId.IfcIdCopy(map);
		// All linked ids must already be in map before this call, so referenced objects have to be
		// copied first.
		var copy_copy_ownerhistory = OwnerHistory.IfcIdCopy(map);
		var copy_copy_name = Name.IfcIdCopy(map);
		var copy_copy_description = Description.IfcIdCopy(map);
		var copy_copy_objecttype = ObjectType.IfcIdCopy(map);
		
		var copy = new IfcSystem(other, copy_copy_ifcid, GlobalId,
			copy_copy_ownerhistory, copy_copy_name, copy_copy_description, copy_copy_objecttype);
	}

	/// <summary>
	/// The copy gets a fresh IfcId and, when needed, a fresh GUID. An existing target object with
	/// equal deep content is reused instead of duplicated, and map records the result either way.
	/// </summary>
	public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
	{
		// Part 1 : Copy link base classes Definer

		// Do not repeat any work
		if (map.ContainsKey(this.IfcId))
			return; // Already visited this id

		// Part 2 : Copy link EXPRESS LIST and SET

		// Part 3 : Copy link elements

		// Part 4 : Copy Entry<T> links
		var thisSourceDatabase = this.Database;
		// Note that this element's id is deliberately excluded from the thisAddOns and targetAddOns, since it cannot be an addon of itself.
		var spawn_OwnerHistory = OwnerHistory.IfcIdSpawn(thisSourceDatabase, thisAddOns, target, targetAddOns, map);
		// Linked objects are spawned first so their target-side ids are known. The content hash
		// and the duplicate search below both depend on those ids.
		var spawn_Name = Name.IfcIdSpawn(thisSourceDatabase, thisAddOns, target, targetAddOns, map);
		var spawn_Description = Description.IfcIdSpawn(thisSourceDatabase, thisAddOns, target, targetAddOns, map);
		var spawn_ObjectType = ObjectType.IfcIdSpawn(thisSourceDatabase, thisAddOns, target, targetAddOns, map);
		// The source GUID is kept unless the target already uses it. In that case a new GUID is
		// generated so the target keeps one object per GUID.
		var spawn_guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
		// The hash is built from the translated ids. For example, a Name pointing to source id 12
		// and spawned as target id 40 is hashed as 40, matching target objects that point to 40.
		var new_content_hash = ComputeContentHash(spawn_Name, spawn_Description, spawn_ObjectType);

		// Locate any previous spawn with the same content
		var search = target.ExistingIfcId(new IfcSystem(
			null, NotIfc.IfcId.Null, spawn_guid,
			spawn_OwnerHistory, spawn_Name, spawn_Description, spawn_ObjectType, new_content_hash));
		// The probe object is made with a null database through the constructor that skips
		// AddToDatabase, so it is never registered. It exists only to carry the hash and fields
		// for the lookup.
		if (search is not null)
		{
			// Candidates are visited in id order, so when several match, the lowest id is always
			// the one reused.
			foreach (var search_id in search.OrderBy(x => x.Id))
			{
				var compare = (IfcSystem)target.GetObject(search_id)!;
				// Equal hashes can collide, so each candidate is confirmed with a full deep
				// comparison that includes add-ons on both sides.
				if (DeepEquals(thisAddOns, compare, targetAddOns, false))
				{// Match found, so do not create a copy
					// Mark object as already copied
					map.Add(this.IfcId, search_id);
					return;
				}
			}
		}

		// Part 5 : Carry over denormalizations not defined by EXPRESS, but as custom denormalization to improve access speed or readability.
		// Section 5a : Calculate new object's IfcId.
		// Section 5b : Store the object in the new database.
		var spawn_ifcid = new IfcId(target.MaxIfcId() + 1);

		var spawn = new IfcSystem(target, spawn_ifcid, spawn_guid,
			spawn_OwnerHistory, spawn_Name, spawn_Description, spawn_ObjectType, new_content_hash);
		// Registration is explicit here because this constructor, unlike the database constructor,
		// does not call AddToDatabase.
		spawn.AddToDatabase();

		// Mark object as already copied
		map.Add(this.IfcId, spawn.IfcId);

#region SpawnDeepCopyTo Add Ons

		// The map entry is written before add-ons are copied. An add-on that links back to this
		// object then resolves to the new copy instead of starting another copy.
		if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId>? addons) && addons is not null)
		{
			// Copy any addons
			IEnumerable<IfcBase> addon_objects = addons.Select(id => this.Database.GetObject(id)!).Where(x => x is not null);
			foreach (var item in addon_objects)
			{
				// Each add-on is hooked onto the new target id, not the source id.
				item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
			}
		}
#endregion
	}

	/// <summary>
	/// IfcSystem is never copied as an add-on of another object, so this does nothing. AddOnTo
	/// below returns an empty set for the same reason.
	/// </summary>
	public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
	{
	}

	/// <summary>
	/// Identity equality is the GUID and OwnerHistory plus everything SameContent checks.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item is null) return false;
		if (item is not IfcSystem) return false;

		var i = (IfcSystem)item;

		// Check if GUID strings are identical
		if (!GlobalId.Equals(i.GlobalId)) return false;
		if (!OwnerHistory.Equals(i.OwnerHistory)) return false;

		// Links are compared as raw ids, so objects in different databases seldom match here.
		// DeepEquals is the comparison that works across databases.
		return SameContent(i);
	}

	public override bool SameContent(IIfcBase item)
	{
		if (item is null) return false;
		if (item is not IfcSystem) return false;

		var i = (IfcSystem)item;

		if (IfcClassId.IfcSystem != i.ClassId()) return false;
		if (!Name.Equals(i.Name)) return false;
		if (!Description.Equals(i.Description)) return false;
		if (!ObjectType.Equals(i.ObjectType)) return false;

		return true;
	}

	// Compute content-only hash (excludes GlobalId and OwnerHistory)
	// Uses same algorithm as SameContent for consistency
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
	{
		// Only Name, Description and ObjectType are hashed, the same fields SameContent compares.
		// Objects that are SameContent therefore always share this hash, whatever their GUID or
		// OwnerHistory.
		var hash = new Obtevia.Crc32();
		// Hash content fields using same algorithm as GetHashCode
		ImportIO.Add(hash, name_3);
		ImportIO.Add(hash, description_4);
		ImportIO.Add(hash, objectType_5);
			return hash.Inverse;
		}

#region DeepCopy/Compare/Hash Sourced from NotIfcDeepCompare.cs

public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// OwnerHistory is left out, like GlobalId, so two objects differing only in those produce the
	/// same deep hash.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
	{
		var hash = new Crc32();

		ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
		// Recursively hash secondary links (handles closed-world integrity)
		List<IfcId>? thisSetList;
		// An object with no add-on entry hashes an empty add-on set, so an absent key and an empty
		// list give the same result.
		thisSetList = addOns is not null && addOns.TryGetValue(this.IfcId, out var thisSets) ? thisSets : null;
	hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisSetList, addOns, true));

			return hash.Inverse;
	}

	/// <summary>
	/// callAsAddOn is not used here. The ClassId test below rejects subclasses of IfcSystem.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
	{
		if (item is null) return false;
		if (item is not IfcSystem) return false;

		var other = (IfcSystem)item;

		if (IfcClassId.IfcSystem != other.ClassId()) return false;

		// Recursively compare references (handles closed-world integrity)
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;

		// Recursively compare secondary links (handles closed-world integrity)
		List<IfcId>? thisSetList, itemSetList;
		thisSetList = thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var thisSets) ? thisSets : null;
		itemSetList = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out var itemSets) ? itemSets : null;
		// Add-on lists are compared as sets through SharedDeepComparison, with a missing key
		// treated like no add-ons.
		if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisSetList, thisAddOns, other.Database, itemSetList, itemAddOns, true)) return false;

		return true;
	}
#endregion

	// These properties perform reverse lookups on denormalized indices in the IfcDatabase.
	// Complexity is O(k) where k is the number of links in the index, independent of total entity count.
	public IEnumerable<Ifc4.IfcRelServicesBuildings> ServicesBuildings => Database.GetAllEntitiesOfType(IfcClassId.IfcRelServicesBuildings).Select(x => (Ifc4.IfcRelServicesBuildings)x).Where(x => x.RelatingSystem.Data == DataEntry.Value && x.RelatingSystem.Value == this.IfcId);
}
