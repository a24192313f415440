/*
 * Holds one IFC4 communications appliance type record inside an IfcDatabase: it is parsed from the
 * fields of a STEP line, written back as one, created fresh with the next free id, and copied or
 * deep-copied into another database. Every construction first computes a CRC32 content hash over
 * the attributes from Name through PredefinedType; GlobalId and OwnerHistory are passed to the
 * base class but left out of it. The public constructor then registers the object with
 * AddToDatabase. The private one does not, so SpawnDeepCopyTo can build an unregistered probe to
 * look for an equal object already in the target before it adds a real copy. Comparison comes in
 * three strengths: SameData adds GlobalId and OwnerHistory to SameContent's attribute-by-id
 * checks, and DeepEquals follows references across databases, add-ons included.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4;

public sealed class IfcCommunicationsApplianceType : IfcFlowTerminalType {

	/// <summary>
	/// The only attribute this subclass stores itself; the Entry's Data flag says whether a value
	/// is present, and the other attributes go to the base constructor.
	/// </summary>
	public readonly Entry<IfcCommunicationsApplianceTypeEnum> PredefinedType;

	public override IfcClassId ClassId() =>IfcClassId.IfcCommunicationsApplianceType;

	/// <summary>
	/// Computes the content hash from the attributes before chaining, so the hash always matches
	/// the values stored; parsing, Spawn and AddCopyTo all come through here and therefore always
	/// register what they build.
	/// </summary>
	public IfcCommunicationsApplianceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_10)
	: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)){
		// Runs after the private constructor has set PredefinedType, so the object is complete
		// when the database sees it.
		this.AddToDatabase();
	}

	/// <summary>
	/// Takes a precomputed hash and does not register, which lets SpawnDeepCopyTo build a probe
	/// with a null database and register its real copy explicitly.
	/// </summary>
	private IfcCommunicationsApplianceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_10, uint contentHash)
	: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash){
		this.PredefinedType = predefinedType_10;
	}

	public static IfcCommunicationsApplianceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_10) {
		// A second object with the same GlobalId is refused with an exception instead of being
		// created.
		if (db.GetIfcIdForGuid(globalId_1) != null)
			throw new Exception("IfcCommunicationsApplianceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
		// The new id is one past the current maximum, e.g. #58 when the highest id is #57.
		return new IfcCommunicationsApplianceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
	}

	/// <summary>
	/// Reads attribute strings by position: index 1 is OwnerHistory through index 9 PredefinedType,
	/// and index 0 is not read because the GlobalId is passed in. A field that fails to parse is
	/// logged, sets the returned flag to false and falls back to a Null entry, so the object is
	/// still built and registered and the caller receives (false, object).
	/// </summary>
	public static (bool, IfcBase) TryCommunicationsApplianceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
		var result = true;
		// Missing trailing fields read as the STEP unset marker "$"; with only 8 entries, indexes
		// 8 and 9 both become "$".
		var tmp_0 = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(tmp_0, out Entry<IfcId> ownerHistory_2)) {
			result = false;
			Messages.Handle(Messages.Type.ERROR, $"IfcCommunicationsApplianceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + tmp_0);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);// stil continue with default!
		}
		var tmp_1 = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(tmp_1, out Entry<IfcId> name_3)) {
			result = false;
			Messages.Handle(Messages.Type.ERROR, $"IfcCommunicationsApplianceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + tmp_1);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);// stil continue with default!
		}
		var tmp_2 = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(tmp_2, out Entry<IfcId> description_4)) {
			result = false;
			Messages.Handle(Messages.Type.ERROR, $"IfcCommunicationsApplianceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + tmp_2);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);// stil continue with default!
		}
		var tmp_3 = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(tmp_3, out Entry<IfcId> applicableOccurrence_5)) {
			result = false;
			Messages.Handle(Messages.Type.ERROR, $"IfcCommunicationsApplianceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + tmp_3);
			applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);// stil continue with default!
		}
		var tmp_4 = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(tmp_4, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
			result = false;
			Messages.Handle(Messages.Type.ERROR, $"IfcCommunicationsApplianceType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + tmp_4);
			// Collection attributes fall back to the shared empty collection rather than null.
			hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);// stil continue with default!
		}
		var tmp_5 = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(tmp_5, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
			result = false;
			Messages.Handle(Messages.Type.ERROR, $"IfcCommunicationsApplianceType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + tmp_5);
			representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);// stil continue with default!
		}
		var tmp_6 = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(tmp_6, out Entry<IfcId> tag_8)) {
			result = false;
			Messages.Handle(Messages.Type.ERROR, $"IfcCommunicationsApplianceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + tmp_6);
			tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);// stil continue with default!
		}
		var tmp_7 = 8 < data.Count ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(tmp_7, out Entry<IfcId> elementType_9)) {
			result = false;
			Messages.Handle(Messages.Type.ERROR, $"IfcCommunicationsApplianceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from " + tmp_7);
			elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);// stil continue with default!
		}
		var tmp_8 = 9 < data.Count ? data[9] : "$";
		if (!ImportIO.TryFromIfcString(tmp_8, out Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_10)) {
			result = false;
			Messages.Handle(Messages.Type.ERROR, $"IfcCommunicationsApplianceType {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcCommunicationsApplianceTypeEnum> from " + tmp_8);
			predefinedType_10 = new Entry<IfcCommunicationsApplianceTypeEnum>(DataEntry.Null, IfcCommunicationsApplianceTypeEnum.NULL);// stil continue with default!
		}
		// Construction and registration happen whether or not every field parsed.
		return (result, new IfcCommunicationsApplianceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
	}

	/// <summary>
	/// Field order must match the parsing indexes; attributes written with SelectToIfcString get
	/// the database so the referenced value can be looked up.
	/// </summary>
	public override string ToString() =>this.IfcId.ToIfcString() + "= IFCCOMMUNICATIONSAPPLIANCETYPE(" +GlobalId.ToIfcString() +"," +OwnerHistory.ToIfcString() +"," +Name.SelectToIfcString(this.Database) +"," +Description.SelectToIfcString(this.Database) +"," +ApplicableOccurrence.SelectToIfcString(this.Database) +"," +HasPropertySets.ToIfcString() +"," +RepresentationMaps.ToIfcString() +"," +Tag.SelectToIfcString(this.Database) +"," +ElementType.SelectToIfcString(this.Database) +"," +PredefinedType.ToIfcString() + ");";

	/// <summary>
	/// PredefinedType is an enum and holds no id, so nothing is added to the base references.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() =>base.ReferencedIfcIds();

	/// <summary>
	/// Rewrites its own id and each referenced id through map, keeps GlobalId and PredefinedType
	/// unchanged, and registers the result in other through the public constructor.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
		var ifcId = this.IfcId.IfcIdCopy(map);
		var ownerHistory = OwnerHistory.IfcIdCopy(map);
		var name = Name.IfcIdCopy(map);
		var description = Description.IfcIdCopy(map);
		var applicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
		var hasPropertySets = HasPropertySets.IfcIdCopy(map);
		var representationMaps = RepresentationMaps.IfcIdCopy(map);
		var tag = Tag.IfcIdCopy(map);
		var elementType = ElementType.IfcIdCopy(map);
		var predefinedType = PredefinedType;
		new IfcCommunicationsApplianceType(other, ifcId, this.GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType);
	}

	public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
		// An object already in map was handled earlier, so an object reached by several references
		// is copied only once.
		if (!map.ContainsKey(this.IfcId)) {
			// Referenced objects are spawned into the target first, and their target ids are what
			// this copy stores.
			var ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var applicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var hasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var representationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var elementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Takes a fresh GUID only when the target already uses this one, so the Spawn
			// uniqueness rule also holds for copies.
			var globalId = target.GetIfcIdForGuid(GlobalId)!=null ? target.SpawnGuid() : GlobalId;
			var predefinedType = PredefinedType;
			// Hashing the remapped ids makes the hash comparable with objects already in the
			// target.
			var contentHash = ComputeContentHash(name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType);
			// The probe has a null database and IfcId.Null and is never registered; ExistingIfcId
			// gives the ids with a matching hash, or null.
			var existingIfcId = target.ExistingIfcId(new IfcCommunicationsApplianceType(null, IfcId.Null, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType, contentHash));
			if (existingIfcId != null) {
				// Ordering by Id makes the lowest matching id the one reused, so repeated runs
				// pick the same object.
				foreach (var existingIfcIdValue in existingIfcId.OrderBy(x => x.Id)) {
					var ifcCommunicationsApplianceType = (IfcCommunicationsApplianceType)target.GetObject(existingIfcIdValue)!;
					// Equal hashes can collide, so DeepEquals confirms the match, add-ons
					// included, before the existing object is reused without copying.
					if (DeepEquals(thisAddOns, ifcCommunicationsApplianceType, targetAddOns, false)) {
						map.Add(this.IfcId, existingIfcIdValue);
						return;
					}
				}
			}
			// No confirmed match, so a new object gets the next free target id.
			var copy = new IfcCommunicationsApplianceType(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType, contentHash);
			copy.AddToDatabase();
			// The mapping is recorded after registration so later references to this object
			// resolve to the copy.
			map.Add(this.IfcId, copy.IfcId);
			// Add-ons hooked on the original are spawned onto the copy's id; ids that no longer
			// resolve to an object are skipped.
			if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null) {
				foreach (var item in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
					item!.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
				}
			}
		}
	}

	/// <summary>
	/// Left empty, matching AddOnTo's empty result: this type is never hooked onto another object.
	/// </summary>
	public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
	}

	/// <summary>
	/// Checks identity fields first and only then compares content.
	/// </summary>
	public override bool SameData(IIfcBase item) {
		if (item is IfcCommunicationsApplianceType ifcCommunicationsApplianceType) {
			if (GlobalId == ifcCommunicationsApplianceType.GlobalId && OwnerHistory == ifcCommunicationsApplianceType.OwnerHistory) {
				return this.SameContent(ifcCommunicationsApplianceType);
			}
		}
		return false;
	}

	/// <summary>
	/// Compares referenced ids, not the referenced objects; HasPropertySets uses
	/// ContentEqualsExpressSet while RepresentationMaps uses ContentEquals, matching the
	/// AddExpressSet and Add calls in ComputeContentHash so equal content gives equal hashes.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		if (item is IfcCommunicationsApplianceType ifcCommunicationsApplianceType) {
			if (Name == ifcCommunicationsApplianceType.Name && Description == ifcCommunicationsApplianceType.Description && ApplicableOccurrence == ifcCommunicationsApplianceType.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, ifcCommunicationsApplianceType.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, ifcCommunicationsApplianceType.RepresentationMaps) && Tag == ifcCommunicationsApplianceType.Tag && ElementType == ifcCommunicationsApplianceType.ElementType && PredefinedType == ifcCommunicationsApplianceType.PredefinedType) {
				return true;
			}
		}
		return false;
	}

	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCommunicationsApplianceTypeEnum> predefinedType_10) {
		var c = new Crc32();
		ImportIO.Add(c, name_3);
		ImportIO.Add(c, description_4);
		ImportIO.Add(c, applicableOccurrence_5);
		ImportExtensions.AddExpressSet(c, hasPropertySets_6);
		ImportExtensions.Add(c, representationMaps_7);
		ImportIO.Add(c, tag_8);
		ImportIO.Add(c, elementType_9);
		// The Data flag byte goes in first and the enum byte only when a value is present, so a
		// Null entry and one holding a value hash differently.
		c.Add((byte)predefinedType_10.Data);
		if (predefinedType_10.Data == DataEntry.Value) {
			c.Add((byte)predefinedType_10.Value);
		}
		// Returned as Inverse, the value ExistingIfcId candidates are matched on.
		return c.Inverse;
	}

	public override IEnumerable<IfcId> AddOnTo() =>Enumerable.Empty<IfcId>();

	/// <summary>
	/// Unlike ComputeContentHash, hashes the referenced objects through the database, so equal
	/// structures in different databases with different ids hash alike.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
		var c = new Crc32();
		c.AddDeepHash(this.Database, Name, addOns);
		c.AddDeepHash(this.Database, Description, addOns);
		c.AddDeepHash(this.Database, ApplicableOccurrence, addOns);
		c.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
		c.AddDeepHash(this.Database, RepresentationMaps, addOns);
		c.AddDeepHash(this.Database, Tag, addOns);
		c.AddDeepHash(this.Database, ElementType, addOns);
		c.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) {
			c.Add((byte)PredefinedType.Value);
		}
		// Add-ons are looked up by this object's own id; with no dictionary or no entry, null is
		// hashed as the add-on set.
		var thisAddOns = addOns!=null && addOns.TryGetValue(this.IfcId, out var thisAddOnsValue) ? thisAddOnsValue : null;
		c.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
		return c.Inverse;
	}

	/// <summary>
	/// Returns false at the first difference, comparing referenced objects across the two databases
	/// in the same field order as DeepHash.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
		if (item == null) {
			return false;
		}
		if (!(item is IfcCommunicationsApplianceType ifcCommunicationsApplianceType)) {
			return false;
		}
		if (!this.Database.DeepEquals(Name, thisAddOns, ifcCommunicationsApplianceType.Database, ifcCommunicationsApplianceType.Name, itemAddOns)) {
			return false;
		}
		if (!this.Database.DeepEquals(Description, thisAddOns, ifcCommunicationsApplianceType.Database, ifcCommunicationsApplianceType.Description, itemAddOns)) {
			return false;
		}
		if (!this.Database.DeepEquals(ApplicableOccurrence, thisAddOns, ifcCommunicationsApplianceType.Database, ifcCommunicationsApplianceType.ApplicableOccurrence, itemAddOns)) {
			return false;
		}
		if (!this.Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, ifcCommunicationsApplianceType.Database, ifcCommunicationsApplianceType.HasPropertySets, itemAddOns)) {
			return false;
		}
		if (!this.Database.DeepEquals(RepresentationMaps, thisAddOns, ifcCommunicationsApplianceType.Database, ifcCommunicationsApplianceType.RepresentationMaps, itemAddOns)) {
			return false;
		}
		if (!this.Database.DeepEquals(Tag, thisAddOns, ifcCommunicationsApplianceType.Database, ifcCommunicationsApplianceType.Tag, itemAddOns)) {
			return false;
		}
		if (!this.Database.DeepEquals(ElementType, thisAddOns, ifcCommunicationsApplianceType.Database, ifcCommunicationsApplianceType.ElementType, itemAddOns)) {
			return false;
		}
		// A direct Entry comparison, since PredefinedType references nothing.
		if (PredefinedType != ifcCommunicationsApplianceType.PredefinedType) {
			return false;
		}
		// Each side's add-on list is looked up by its own id in its own dictionary, because the
		// two objects' ids usually differ across databases.
		var thisAddOnsValue = thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnsValueValue) ? thisAddOnsValueValue : null;
		var itemAddOnsValue = itemAddOns!=null && itemAddOns.TryGetValue(ifcCommunicationsApplianceType.IfcId, out var itemAddOnsValueValue) ? itemAddOnsValueValue : null;
		if (!this.Database.DeepEqualsExpressSet(thisAddOnsValue, thisAddOns, ifcCommunicationsApplianceType.Database, itemAddOnsValue, itemAddOns, true)) {
			return false;
		}
		return true;
	}
}
