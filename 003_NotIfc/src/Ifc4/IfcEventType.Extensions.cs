/*
 * Adds the copying, comparison and hashing logic for event types. ReferencedIfcIds extends the
 * base list with the user-defined trigger reference. SpawnDeepCopyTo first spawns every referenced
 * object into the target, then uses ComputeContentHash and a probe instance to look for an
 * existing equivalent. It reuses a match only if DeepEquals agrees, and otherwise creates a new
 * object and carries its add-ons over. All copy paths record results in the shared map. DeepHash
 * and DeepEquals walk the same fields in the same order, so objects that compare equal also hash
 * equally.
 */
using System.Collections.Generic;
using Obtevia;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
public partial class IfcEventType : IfcTypeProcess
{
	public override IEnumerable<IfcId> ReferencedIfcIds() { 
	foreach (var i in base.ReferencedIfcIds()) 
	yield return i;
	// The trigger reference is yielded only when the entry carries a value and that id is not
	// null; other Data states add nothing.
	if (UserDefinedEventTriggerType.Data == DataEntry.Value) 
	{ 
	var id = UserDefinedEventTriggerType.Value;
	if (!id.IsNull) yield return UserDefinedEventTriggerType.Value;
	}
	}

	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
{
	// Each reference is passed through IfcIdCopy with the shared map, while GlobalId and the two
	// enum entries are reused unchanged. The public constructor registers the new object in other,
	// and nothing is added to map here.
	var copy_IfcId = this.IfcId.IfcIdCopy(map);
	var copy_OwnerHistory = OwnerHistory.IfcIdCopy(map);
	var copy_Name = Name.IfcIdCopy(map);
	var copy_Description = Description.IfcIdCopy(map);
	var copy_ApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
	var copy_HasPropertySets = HasPropertySets.IfcIdCopy(map);
	var copy_Identification = Identification.IfcIdCopy(map);
	var copy_LongDescription = LongDescription.IfcIdCopy(map);
	var copy_ProcessType = ProcessType.IfcIdCopy(map);
	var copy_UserDefinedEventTriggerType = UserDefinedEventTriggerType.IfcIdCopy(map);
	new IfcEventType(other, copy_IfcId, GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ApplicableOccurrence, copy_HasPropertySets, copy_Identification, copy_LongDescription, copy_ProcessType, PredefinedType, EventTriggerType, copy_UserDefinedEventTriggerType);
}




	public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
	{
		// The map doubles as a visited set: an object already copied or matched is skipped, so
		// repeated or cyclic calls spawn it only once.
		if (!map.ContainsKey(this.IfcId)) {
			// Referenced objects are spawned before this one so that their target ids exist; both
			// the content hash and the lookup below depend on those translated ids.
			var copy_OwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_Name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_Description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_ApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_HasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_Identification = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_LongDescription = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_ProcessType = ProcessType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var copy_UserDefinedEventTriggerType = UserDefinedEventTriggerType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// The original GlobalId is kept unless the target already uses it, in which case a
			// fresh one is drawn to avoid a clash.
			var copy_GlobalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			// The hash excludes GlobalId and OwnerHistory, so a target object with a different
			// guid or owner history can still be found as a candidate.
			var copy_ContentHash = ComputeContentHash(copy_Name, copy_Description, copy_ApplicableOccurrence, copy_HasPropertySets, copy_Identification, copy_LongDescription, copy_ProcessType, PredefinedType, EventTriggerType, copy_UserDefinedEventTriggerType);
			// The probe uses the private constructor with a null database and IfcId.Null, so it is
			// never registered; it exists only so ExistingIfcId can look up the hash and content.
			var existing = target.ExistingIfcId(new IfcEventType(null, NotIfc.IfcId.Null, copy_GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ApplicableOccurrence, copy_HasPropertySets, copy_Identification, copy_LongDescription, copy_ProcessType, PredefinedType, EventTriggerType, copy_UserDefinedEventTriggerType, copy_ContentHash));
			if (existing != null)
				foreach (var id in existing.OrderBy(x => x.Id))
				{
					var entry = (IfcEventType) target.GetObject(id);
					if (!DeepEquals(thisAddOns, entry, targetAddOns, false)) continue;
					map.Add(this.IfcId, id);
					return;
				}
			// The new id is one past the target's current maximum; for example, a maximum of 120
			// gives id 121.
			var copy = new IfcEventType(target, new NotIfc.IfcId(target.MaxIfcId() + 1), copy_GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ApplicableOccurrence, copy_HasPropertySets, copy_Identification, copy_LongDescription, copy_ProcessType, PredefinedType, EventTriggerType, copy_UserDefinedEventTriggerType, copy_ContentHash);
			// The private constructor does not register the object, so this explicit call is
			// required.
			copy.AddToDatabase();
			// The mapping is recorded before add-ons are spawned, so any add-on that refers back
			// to this object resolves to the copy instead of spawning it again.
			map.Add(this.IfcId, copy.IfcId);
			if (thisAddOns.TryGetValue(this.IfcId, out var addOnsOfThis) && addOnsOfThis != null)
				foreach (var addOn in addOnsOfThis.Select(id => Database.GetObject(id)).Where(x => x != null)) addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
		}
	}

	/// <summary>
	/// Event types attach to nothing as add-ons (AddOnTo is empty), so there is nothing to do when
	/// one is reached as an add-on.
	/// </summary>
	public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
	{
	}

	/// <summary>
	/// Full identity requires the same GlobalId and OwnerHistory on top of the content checks in
	/// SameContent.
	/// </summary>
	public override bool SameData(IIfcBase item)
{
	if (item is IfcEventType iItem)
	if (GlobalId == iItem.GlobalId)
	if (OwnerHistory == iItem.OwnerHistory)
	return ( SameContent(iItem));
	return false;
}

	public override bool SameContent(IIfcBase item)
	{
		if (item is IfcEventType iItem)
		if (Name == iItem.Name)
		if (Description == iItem.Description)
		if (ApplicableOccurrence == iItem.ApplicableOccurrence)
		if (HasPropertySets.ContentEqualsExpressSet(iItem.HasPropertySets))
		if (Identification == iItem.Identification)
		if (LongDescription == iItem.LongDescription)
		if (ProcessType == iItem.ProcessType)
		if (PredefinedType == iItem.PredefinedType)
		if (EventTriggerType == iItem.EventTriggerType)
		if (UserDefinedEventTriggerType == iItem.UserDefinedEventTriggerType)
		return true;
		return false;
	}

	

	/// <summary>
	/// The fields and their order must stay in line with SameContent and the probe lookup in
	/// SpawnDeepCopyTo. For each enum entry, the Data tag byte is hashed first and the value byte
	/// is hashed only when present. A Null entry and a Value entry therefore hash differently even
	/// if their stored enum values agree.
	/// </summary>
	static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcEventTypeEnum> predefinedType_10, Entry<IfcEventTriggerTypeEnum> eventTriggerType_11, Entry<IfcId> userDefinedEventTriggerType_12)
	{
		var crc32 = new Crc32();
		crc32.Add(name_3);
		crc32.Add(description_4);
		crc32.Add(applicableOccurrence_5);
		crc32.AddExpressSet(hasPropertySets_6);
		crc32.Add(identification_7);
		crc32.Add(longDescription_8);
		crc32.Add(processType_9);
		crc32.Add((byte)predefinedType_10.Data);
		if (predefinedType_10.Data == DataEntry.Value) {
			crc32.Add((byte)predefinedType_10.Value);
		}
		crc32.Add((byte)eventTriggerType_11.Data);
		if (eventTriggerType_11.Data == DataEntry.Value) {
			crc32.Add((byte)eventTriggerType_11.Value);
		}
		crc32.Add(userDefinedEventTriggerType_12);
		return crc32.Inverse;
	}



	public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// Instead of hashing raw ids, this follows references through Database, so equivalent
	/// structures in different databases can hash alike. The add-ons of this object are then folded
	/// in as a set.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		var crc32 = new Crc32();
		crc32.AddDeepHash(Database, Name, addOns);
		crc32.AddDeepHash(Database, Description, addOns);
		crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
		crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
		crc32.AddDeepHash(Database, Identification, addOns);
		crc32.AddDeepHash(Database, LongDescription, addOns);
		crc32.AddDeepHash(Database, ProcessType, addOns);
		crc32.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) {
			crc32.Add((byte)PredefinedType.Value);
		}
		crc32.Add((byte)EventTriggerType.Data);
		if (EventTriggerType.Data == DataEntry.Value) {
			crc32.Add((byte)EventTriggerType.Value);
		}
		crc32.AddDeepHash(Database, UserDefinedEventTriggerType, addOns);
		// A null addOns dictionary, or no entry for this object, hashes as no add-ons.
		var thisAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out var addOnsOfThis)) ? addOnsOfThis : null;
		crc32.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
		return crc32.Inverse;
	}

	/// <summary>
	/// The checks mirror DeepHash field by field. References are compared structurally across the
	/// two databases, and enums are compared directly.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (!(item is IfcEventType iItem)) return false;
		if (!Database.DeepEquals(Name, thisAddOns, iItem.Database, iItem.Name, itemAddOns)) return false;
		if (!Database.DeepEquals(Description, thisAddOns, iItem.Database, iItem.Description, itemAddOns)) return false;
		if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, iItem.Database, iItem.ApplicableOccurrence, itemAddOns)) return false;
		if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, iItem.Database, iItem.HasPropertySets, itemAddOns)) return false;
		if (!Database.DeepEquals(Identification, thisAddOns, iItem.Database, iItem.Identification, itemAddOns)) return false;
		if (!Database.DeepEquals(LongDescription, thisAddOns, iItem.Database, iItem.LongDescription, itemAddOns)) return false;
		if (!Database.DeepEquals(ProcessType, thisAddOns, iItem.Database, iItem.ProcessType, itemAddOns)) return false;
		if (PredefinedType != iItem.PredefinedType) return false;
		if (EventTriggerType != iItem.EventTriggerType) return false;
		if (!Database.DeepEquals(UserDefinedEventTriggerType, thisAddOns, iItem.Database, iItem.UserDefinedEventTriggerType, itemAddOns)) return false;
		// Each side looks up its own add-on list under its own IfcId; a list that is absent
		// becomes null before the set comparison.
		var thisAddOns2 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnsOfThis)) ? thisAddOnsOfThis : null;
		var itemAddOns2 = (itemAddOns != null && itemAddOns.TryGetValue(iItem.IfcId, out var itemAddOnsOfThis)) ? itemAddOnsOfThis : null;
		if (!Database.DeepEqualsExpressSet(thisAddOns2, thisAddOns, iItem.Database, itemAddOns2, itemAddOns, true)) return false;
		return true;
	}


}
} // namespace Ifc4
