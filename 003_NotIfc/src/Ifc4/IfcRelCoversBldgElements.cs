using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Informal propositions that one building element is covered up by another building element.
	/// </summary>
	public sealed class IfcRelCoversBldgElements : IfcRelConnects
	{
		/// <summary>
		/// The link to the building element to which the covering is attached.
		/// </summary>
		public readonly Entry<IfcId> RelatingBuildingElement;

		/// <summary>
		/// The list of building element coverings related through the RelatingBuildingElement associated with the IfcRelCoversBldgElements. Each covering has its own placement and the dimensions related to the covered building element. The set might be used for coverings from plaster and molding or for ceiling tiles associated with the likely profile of a column.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> RelatedCoverings;

		/// <inheritdoc cref="IfcRelConnects"/>
		public override IfcClassId ClassId() { return IfcClassId.IfcRelCoversBldgElements; }

		/// <summary>
		/// Constructor for an <see cref="IfcRelCoversBldgElements"/>.
		/// It is automatically added to the <paramref name="database"/>.
		/// </summary>
		/// <param name="database">IfcDatabase that will hold the new instance</param>
		/// <param name="id">Id that the new instance should have, must not be null</param>
		/// <param name="globalId_1">Guid that the new instance should have, must not be null</param>
		/// <param name="ownerHistory_2">Reference to the owner history that is assigned to this instance. There must be an owner history assigned to every IfcRoot instance.</param>
		/// <param name="name_3">Name of this instance, if known. Please note, that this is NOT the GUID of the element or the GUID of the type of element.</param>
		/// <param name="description_4">A more detailed description of this instance if known. Please note, that this is an additional information to guide the user, but not a non-nunique identifier.</param>
		/// <param name="relatingBuildingElement_5">The link to the building element to which the covering is attached.</param>
		/// <param name="relatedCoverings_6">The list of building element coverings related through the RelatingBuildingElement associated with the IfcRelCoversBldgElements. Each covering has its own placement and the dimensions related to the covered building element. The set might be used for coverings from plaster and molding or for ceiling tiles associated with the likely profile of a column.</param>
		public IfcRelCoversBldgElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedCoverings_6, ComputeContentHash(name_3, description_4, relatingBuildingElement_5, relatedCoverings_6)) { AddToDatabase(); }

		// private constructor to set readonly hash
		private IfcRelCoversBldgElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatingBuildingElement = relatingBuildingElement_5;
			RelatedCoverings = relatedCoverings_6;
		}

		///<summary>
		/// Constructor for a new instance of an <see cref="IfcRelCoversBldgElements"/>.
		/// The new instance will have a new and unique id and guid.
		/// The new instance is automatically added to the given <see cref="IfcDatabase"/>.
		/// </summary>
		/// <param name="db">IfcDatabase that will hold the new instance.</param>
		/// <param name="globalId_1">Guid that the new instance should have, must not be null. (inherited from root)</param>
		/// <param name="ownerHistory_2">Reference to the owner history that is assigned to this instance. There must be an owner history assigned to every IfcRoot instance.</param>
		/// <param name="name_3">Name of this instance, if known. Please note, that this is NOT the GUID of the element or the GUID of the type of element.</param>
		/// <param name="description_4">A more detailed description of this instance if known. Please note, that this is an additional information to guide the user, but not a non-nunique identifier.</param>
		/// <param name="relatingBuildingElement_5">The link to the building element to which the covering is attached.</param>
		/// <param name="relatedCoverings_6">The list of building element coverings related through the RelatingBuildingElement associated with the IfcRelCoversBldgElements. Each covering has its own placement and the dimensions related to the covered building element. The set might be used for coverings from plaster and molding or for ceiling tiles associated with the likely profile of a column.</param>
		public static IfcRelCoversBldgElements Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6)
		{
			// Spawn refuses a guid already present in the database, because each guid must
			// identify one instance.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelCoversBldgElements.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// New ids are one above the current maximum, so they never reuse an existing id.
			return new IfcRelCoversBldgElements(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedCoverings_6);
		}

		/// <summary>
		/// A static method that tries to create an instance of the object from a list of strings in IFC data syntax.
		/// The first parameter must be parsable into a valid IfcId.
		/// The second parameter must be a valid QGuid.
		/// The list of strings given here is the list of 8 parameters that makes an instance specific.
		/// </summary>
		public static (bool, IfcBase) TryRelCoversBldgElementsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string s;
			bool success = true;
			// Missing trailing parameters are read as "$", the unset value, so a short list fails
			// or defaults per field rather than throwing.
			s = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
			{
				// A failed field is logged, given a null placeholder and parsing goes on, so one
				// call reports every bad field and still builds an instance.
				success = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelCoversBldgElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(s, out name_3))
			{
				success = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelCoversBldgElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(s, out description_4))
			{
				success = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelCoversBldgElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> relatingBuildingElement_5;
			if (!ImportIO.TryFromIfcString(s, out relatingBuildingElement_5))
			{
				success = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelCoversBldgElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				relatingBuildingElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6;
			if (!ImportIO.TryFromIfcString(s, out relatedCoverings_6))
			{
				success = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelCoversBldgElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// The fallback uses an empty collection rather than a null value so later code
				// that reads the collection has something to enumerate.
				relatedCoverings_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The instance is created and added to the database even when success is false; the
			// flag only tells the caller that some fields were replaced.
			return (success, new IfcRelCoversBldgElements(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedCoverings_6));
		}

		/// <summary>
		/// Returns a string that represents the current object in IFC syntax.
		/// Can be used for serialization.
		/// </summary>
		public override string ToString()
		{
			// Field order here follows the parameter order read by
			// TryRelCoversBldgElementsFromIfcString, so a written instance can be read back.
			return ImportIO.ToIfcString(IfcId) + "= IFCRELCOVERSBLDGELEMENTS(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.ToIfcString(RelatingBuildingElement) + "," +
				ImportIO.ToIfcString(RelatedCoverings) + ");";
		}

		/// <inheritdoc cref="IfcRelConnects"/>
		public override IfcId GetRelatingObjectId()
		{
			// The value is returned without checking Data, so an unset relating element comes back
			// as whatever id the entry holds.
			return RelatingBuildingElement.Value;
		}

		/// <inheritdoc cref="IfcRelConnects"/>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Null ids and an unset collection are skipped, so callers only ever see real
			// references.
			if (RelatedCoverings.Data == DataEntry.Value && RelatedCoverings.Value != null)
			{
				foreach (var id in RelatedCoverings.Value.Where(id => !id.IsNull))
					yield return id;
			}
		}


		/// <inheritdoc cref="IfcRelConnects"/>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base references come first, then the relating element, then the coverings.
			foreach (var item in base.ReferencedIfcIds())
				yield return item;
			// single optional references
			if (RelatingBuildingElement.Data == DataEntry.Value && !RelatingBuildingElement.Value.IsNull)
				yield return RelatingBuildingElement.Value;
			// multiple references
			if (RelatedCoverings.Data == DataEntry.Value && RelatedCoverings.Value != null)
			{
				foreach (var id in RelatedCoverings.Value.Where(id => !id.IsNull))
					yield return id;
			}
		}

		/// <inheritdoc cref="IfcRelConnects"/>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every reference is rewritten through the map, so the map must already hold each
			// referenced id before this runs.
			var new_IfcId = IfcId.IfcIdCopy(map);
			var new_OwnerHistory = OwnerHistory.IfcIdCopy(map);
			var new_Name = Name.IfcIdCopy(map);
			var new_Description = Description.IfcIdCopy(map);
			var new_RelatingBuildingElement = RelatingBuildingElement.IfcIdCopy(map);
			var new_RelatedCoverings = RelatedCoverings.IfcIdCopy(map);
			// The copy keeps the same GlobalId, so the target must not already hold that guid.
			new IfcRelCoversBldgElements(other, new_IfcId, GlobalId, new_OwnerHistory, new_Name, new_Description, new_RelatingBuildingElement, new_RelatedCoverings);
		}

		/// <inheritdoc cref="IfcRelConnects"/>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in the map has been copied or matched before; returning here keeps
			// shared and cyclic references from being copied twice.
			if (map.ContainsKey(IfcId)) return;
			// create local copies of the entry objects referenced by this instance
			var new_OwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var new_Name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var new_Description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var new_RelatingBuildingElement = RelatingBuildingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var new_RelatedCoverings = RelatedCoverings.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// A guid already used in the target is replaced with a new one so the copy never
			// collides with an unrelated instance.
			var new_GlobalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			var hash = ComputeContentHash(new_Name, new_Description, new_RelatingBuildingElement, new_RelatedCoverings);
			// The probe instance has no database and a null id, so it is only compared by content
			// hash and never added to the target.
			var existingEntries = target.ExistingIfcId(new IfcRelCoversBldgElements(null, IfcId.Null, new_GlobalId, new_OwnerHistory, new_Name, new_Description, new_RelatingBuildingElement, new_RelatedCoverings, hash));
			if (existingEntries != null)
			{
				// Candidates are checked in ascending id order so the same existing instance is
				// reused each time several match.
				foreach (var existingEntryId in existingEntries.OrderBy(x => x.Id))
				{
					var existingEntry = (IfcRelCoversBldgElements)target.GetObject(existingEntryId);
					// A matching hash alone is not enough; only an instance that is deeply equal,
					// add-ons included, is reused instead of copied.
					if (DeepEquals(thisAddOns, existingEntry, targetAddOns, false))
					{
						map.Add(IfcId, existingEntryId);
						return;
					}
				}
			}
			// create a deep copy of this instance in the target database
			var new_This = new IfcRelCoversBldgElements(target, new IfcId(target.MaxIfcId() + 1), new_GlobalId, new_OwnerHistory, new_Name, new_Description, new_RelatingBuildingElement, new_RelatedCoverings, hash);
			new_This.AddToDatabase();
			// The mapping is recorded before the add-ons are copied so those copies can resolve
			// this instance through the map.
			map.Add(IfcId, new_This.IfcId);
			if (thisAddOns.TryGetValue(IfcId, out var addons) && addons != null)
			{
				// call copy on all objects that were previously added as the add on relationship
				foreach (var item in addons.Select(id => Database.GetObject(id)).Where(x => x != null))
					item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, new_This.IfcId);
			}
		}

		/// <inheritdoc cref="IfcRelConnects"/>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <inheritdoc cref="IfcRelConnects"/>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			var doRespawn = false;
			// Without a live relating element the relationship is meaningless, so it is removed
			// outright when the element is missing, null or deprecated.
			if (!(RelatingBuildingElement.Data == DataEntry.Value && !RelatingBuildingElement.Value.IsNull && !deprecations.Contains(RelatingBuildingElement.Value)))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			// A relationship left with no coverings has nothing to link, so it is removed when the
			// collection is absent, empty or every covering is in deprecations; returning
			// IfcId.Null tells the caller it was deleted rather than kept.
			if (!(RelatedCoverings.Data == DataEntry.Value && RelatedCoverings.Value != null && RelatedCoverings.Value.Count > 0 && !RelatedCoverings.Value.All(id => deprecations.Contains(id))))
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			Entry<ReadOnlyCollection<IfcId>> new_RelatedCoverings = RelatedCoverings;
			// Only a partial loss of coverings needs a rebuilt instance; for example three
			// coverings with one deprecated leave a new set of two.
			if (RelatedCoverings.Value.Any(id => deprecations.Contains(id)))
			{
				new_RelatedCoverings = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedCoverings.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				doRespawn = true;
			}
			// A null return means the instance was untouched and keeps its id, as distinct from
			// IfcId.Null for a removal.
			if (!doRespawn) return null;
			// The old instance is removed before the replacement is added, and the replacement
			// keeps the same GlobalId, so the two never sit in the database together under one
			// guid.
			Database.RemoveObject(IfcId);
			// The content hash is readonly, so a changed covering set needs a new instance with a
			// fresh id rather than an edit in place.
			return new IfcRelCoversBldgElements(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingBuildingElement, new_RelatedCoverings).IfcId;
		}

		/// <inheritdoc cref="IIfcBase"/>
		public override bool SameData(IIfcBase item) { return item is IfcRelCoversBldgElements e && GlobalId == e.GlobalId && OwnerHistory == e.OwnerHistory && SameContent(e); }

		/// <inheritdoc cref="IIfcBase"/>
		public override bool SameContent(IIfcBase item) { return item is IfcRelCoversBldgElements e && Name == e.Name && Description == e.Description && RelatingBuildingElement == e.RelatingBuildingElement && RelatedCoverings.ContentEqualsExpressSet(e.RelatedCoverings); }

		/// <summary>
		/// Only content fields are hashed, leaving out id, guid and owner history, so copies with
		/// different identities can still match in ExistingIfcId.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6)
		{
			var hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(relatingBuildingElement_5);
			// The coverings are hashed as a set to agree with the set comparison in SameContent,
			// so reordered lists give the same hash.
			hash.AddExpressSet(relatedCoverings_6);
			return hash.Inverse;
		}

		/// <inheritdoc cref="IfcRelConnects"/>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
/// <inheritdoc />
public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
{
	// the first property Name of type Entry<IfcId> is optional, referenced only
	// the second property Description of type Entry<IfcId> is optional, referenced only
	// the third property RelatingBuildingElement of type Entry<IfcId> is mandatory, referenced only
	// the fourth property RelatedCoverings of type Entry<ReadOnlyCollection<IfcId>> is mandatory, referenced only
	var hash = new Obtevia.Crc32();
	hash.AddDeepHash(Database, Name, addOns);
	hash.AddDeepHash(Database, Description, addOns);
	hash.AddDeepHash(Database, RelatingBuildingElement, addOns);
	hash.AddDeepHashExpressSet(Database, RelatedCoverings, addOns);
	// Add-ons registered for this instance are folded into the hash, so two instances with equal
	// fields but different add-ons hash apart.
	var additionalData = addOns != null && addOns.TryGetValue(IfcId, out var addons) ? addons : null;
	hash.Add(Database.DeepHashExpressSet( additionalData, addOns, true));
	return hash.Inverse;
}
/// <inheritdoc />
public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
{
	if (item == null) return false;
	if (!(item is IfcRelCoversBldgElements typedItem)) return false;
	// the first property Name of type Entry<IfcId> is optional, referenced only
	// the second property Description of type Entry<IfcId> is optional, referenced only
	// the third property RelatingBuildingElement of type Entry<IfcId> is mandatory, referenced only
	// the fourth property RelatedCoverings of type Entry<ReadOnlyCollection<IfcId>> is mandatory, referenced only
	if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
	if (!Database.DeepEquals(Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
	if (!Database.DeepEquals(RelatingBuildingElement, thisAddOns, typedItem.Database, typedItem.RelatingBuildingElement, itemAddOns)) return false;
	if (!Database.DeepEqualsExpressSet(RelatedCoverings, thisAddOns, typedItem.Database, typedItem.RelatedCoverings, itemAddOns)) return false;
	// Add-ons are looked up under each instance's own id, since the two instances may live in
	// different databases with different ids.
	var additionalData = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addons) ? addons : null;
	var otherAdditionalData = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var otherAddons) ? otherAddons : null;
	if (!Database.DeepEqualsExpressSet(additionalData, thisAddOns, typedItem.Database, otherAdditionalData, itemAddOns, true)) return false;
	return true;
}
	}

}
