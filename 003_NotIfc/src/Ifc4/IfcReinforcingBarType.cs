/*
 * Holds one reinforcing-bar type record of an IfcDatabase: seven bar-specific attributes on top of
 * the inherited type attributes, plus a CRC content hash over every attribute except the global id
 * and owner history. Records enter a database in one of three ways: the public constructor, Spawn
 * (which allocates the next free id), or the parser TryReinforcingBarTypeFromIfcString (which
 * turns positional STEP attribute strings into typed entries). ToString writes the record back out
 * in the same attribute order the parser reads. AddCopyTo and SpawnDeepCopyTo move a record into
 * another database by remapping its referenced ids through a shared map, and SpawnDeepCopyTo
 * reuses an existing deep-equal record when the content hash finds candidates. SameData,
 * SameContent, DeepHash and DeepEquals give shallow and reference-following comparisons.
 */
using ImportIO = global::ImportIO;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
namespace NotIfc.Ifc4;
public sealed class IfcReinforcingBarType : IfcReinforcingElementType  {
	public override IfcClassId ClassId() { return IfcClassId.IfcReinforcingBarType; }
	/// <summary>
	/// Each Entry pairs a DataEntry state with a Value; the code here treats Value as meaningful
	/// only when Data is DataEntry.Value, as ReferencedIfcIds and ComputeContentHash check before
	/// reading it.
	/// </summary>
	public readonly Entry<IfcReinforcingBarTypeEnum> PredefinedType;
	public readonly Entry<double> NominalDiameter;
	public readonly Entry<double> CrossSectionArea;
	public readonly Entry<double> BarLength;
	public readonly Entry<IfcReinforcingBarSurfaceEnum> BarSurface;
	/// <summary>Reference</summary>
	public readonly Entry<IfcId> BendingShapeCode;
	/// <summary>
	/// Unlike HasPropertySets, this list is parsed and written through the Select variants of
	/// ImportIO. It is also hashed and compared with the plain Add and ContentEquals rather than
	/// the ExpressSet forms.
	/// </summary>
	public readonly Entry<ReadOnlyCollection<IfcId>> BendingParameters;

	/// <summary>
	/// Computes the content hash from the incoming attributes, chains to the private constructor to
	/// assign the fields, then registers the object. Every object built through this overload is
	/// therefore already in the given database, including those from the parser, Spawn and
	/// AddCopyTo.
	/// </summary>
	public IfcReinforcingBarType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingBarTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> barLength_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14, Entry<IfcId> bendingShapeCode_15, Entry<ReadOnlyCollection<IfcId>> bendingParameters_16)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, barLength_13, barSurface_14, bendingShapeCode_15, bendingParameters_16, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, barLength_13, barSurface_14, bendingShapeCode_15, bendingParameters_16)) {
		// Runs after the chained constructor has set every field, so the database receives a fully
		// populated object.
		AddToDatabase();
	}
	
	/// <summary>
	/// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo relies on this
	/// for its lookup probe, which has a null database, and for the new record, which it adds
	/// afterwards.
	/// </summary>
	private IfcReinforcingBarType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingBarTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> barLength_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14, Entry<IfcId> bendingShapeCode_15, Entry<ReadOnlyCollection<IfcId>> bendingParameters_16, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
		PredefinedType = predefinedType_10;
		NominalDiameter = nominalDiameter_11;
		CrossSectionArea = crossSectionArea_12;
		BarLength = barLength_13;
		BarSurface = barSurface_14;
		BendingShapeCode = bendingShapeCode_15;
		BendingParameters = bendingParameters_16;
	}
	
	/// <summary>
	/// Creates a fresh record with a new id, refusing a global id the database already knows.
	/// </summary>
	public static IfcReinforcingBarType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingBarTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> barLength_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14, Entry<IfcId> bendingShapeCode_15, Entry<ReadOnlyCollection<IfcId>> bendingParameters_16) {
		// The duplicate-guid check happens before any id is allocated, so a rejected call leaves
		// the database unchanged.
		if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcReinforcingBarType.Spawn : database already contains guid " + globalId_1.IfcGuid);
		// The new id is one past the current maximum; with MaxIfcId() returning 41 the record gets
		// id 42.
		return new IfcReinforcingBarType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, barLength_13, barSurface_14, bendingShapeCode_15, bendingParameters_16);
	}

	/// <summary>
	/// data holds the instance's attribute strings by position. Index 0 is not read here, because
	/// the global id arrives already parsed as globalId_1. Each later position is parsed into its
	/// typed entry. A failure logs an error, clears the returned flag and substitutes a Null-state
	/// entry, then parsing continues. As a result an object is always constructed and registered,
	/// and the bool only reports whether every attribute parsed.
	/// </summary>
	public static (bool, IfcBase) TryReinforcingBarTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
	{
		bool ret = true;
		string str;
		// Positions beyond the end of data are read as "$", the STEP unset marker. A list of 10
		// strings therefore leaves positions 10 to 15 to parse as unset.
		str = 1 < data.Count ? data[1] : "$";
		Entry<IfcId> entry_2;
		if (!ImportIO.TryFromIfcString(str, out entry_2))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			// Fallback entry for an unparsable reference: Null state with IfcId.Null, which
			// ReferencedIfcIds skips.
			entry_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		str = 2 < data.Count ? data[2] : "$";
		Entry<IfcId> entry_3;
		if (!ImportIO.TryFromIfcString(str, out entry_3))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			entry_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		str = 3 < data.Count ? data[3] : "$";
		Entry<IfcId> entry_4;
		if (!ImportIO.TryFromIfcString(str, out entry_4))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			entry_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		str = 4 < data.Count ? data[4] : "$";
		Entry<IfcId> entry_5;
		if (!ImportIO.TryFromIfcString(str, out entry_5))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			entry_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		str = 5 < data.Count ? data[5] : "$";
		Entry<ReadOnlyCollection<IfcId>> entry_6;
		if (!ImportIO.TryFromIfcString(str, out entry_6))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
			// Collections fall back to an empty collection rather than null, with Null state, so
			// later code never sees a null list from a parse failure.
			entry_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}

		str = 6 < data.Count ? data[6] : "$";
		Entry<ReadOnlyCollection<IfcId>> entry_7;
		if (!ImportIO.TryFromIfcString(str, out entry_7))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
			entry_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}

		str = 7 < data.Count ? data[7] : "$";
		Entry<IfcId> entry_8;
		if (!ImportIO.TryFromIfcString(str, out entry_8))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			entry_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		str = 8 < data.Count ? data[8] : "$";
		Entry<IfcId> entry_9;
		if (!ImportIO.TryFromIfcString(str, out entry_9))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			entry_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		str = 9 < data.Count ? data[9] : "$";
		Entry<IfcReinforcingBarTypeEnum> entry_10;
		if (!ImportIO.TryFromIfcString(str, out entry_10))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcReinforcingBarTypeEnum> from " + str);
			// Enum attributes fall back to the enum's NULL member in Null state. The hash then
			// adds only the state byte, not the value byte.
			entry_10 = new Entry<IfcReinforcingBarTypeEnum>(DataEntry.Null, IfcReinforcingBarTypeEnum.NULL);
		}

		str = 10 < data.Count ? data[10] : "$";
		Entry<double> entry_11;
		if (!ImportIO.TryFromIfcString(str, out entry_11))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
			// Numeric fallback is 0.0 in Null state, so a failed parse is distinguishable from an
			// explicit zero by its state.
			entry_11 = new Entry<double>(DataEntry.Null, 0.0);
		}

		str = 11 < data.Count ? data[11] : "$";
		Entry<double> entry_12;
		if (!ImportIO.TryFromIfcString(str, out entry_12))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
			entry_12 = new Entry<double>(DataEntry.Null, 0.0);
		}

		str = 12 < data.Count ? data[12] : "$";
		Entry<double> entry_13;
		if (!ImportIO.TryFromIfcString(str, out entry_13))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
			entry_13 = new Entry<double>(DataEntry.Null, 0.0);
		}

		str = 13 < data.Count ? data[13] : "$";
		Entry<IfcReinforcingBarSurfaceEnum> entry_14;
		if (!ImportIO.TryFromIfcString(str, out entry_14))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcReinforcingBarSurfaceEnum> from " + str);
			entry_14 = new Entry<IfcReinforcingBarSurfaceEnum>(DataEntry.Null, IfcReinforcingBarSurfaceEnum.NULL);
		}

		str = 14 < data.Count ? data[14] : "$";
		Entry<IfcId> entry_15;
		if (!ImportIO.TryFromIfcString(str, out entry_15))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
			entry_15 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		str = 15 < data.Count ? data[15] : "$";
		Entry<ReadOnlyCollection<IfcId>> entry_16;
		// This is the only attribute parsed with TrySelectFromIfcString, which also receives the
		// database.
		if (!ImportIO.TrySelectFromIfcString(str, database, out entry_16))
		{
			ret = false;
			Messages.Handle(Messages.Type.Error, "IfcReinforcingBarType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
			entry_16 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}

		// Built through the public constructor, so the parsed object is registered even when ret
		// is false.
		return (ret, new IfcReinforcingBarType(database, id, globalId_1, entry_2, entry_3, entry_4, entry_5, entry_6, entry_7, entry_8, entry_9, entry_10, entry_11, entry_12, entry_13, entry_14, entry_15, entry_16));
	}

	public override string ToString() {
		// Emits the instance as a STEP line, for example #42= IFCREINFORCINGBARTYPE(...);.
		// Attributes appear in the order the parser reads them, and the reference attributes go
		// through SelectToIfcString with this record's Database.
		return ImportIO.ToIfcString(IfcId) + "= IFCREINFORCINGBARTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(NominalDiameter) + "," + ImportIO.ToIfcString(CrossSectionArea) + "," + ImportIO.ToIfcString(BarLength) + "," + ImportIO.ToIfcString(BarSurface) + "," + ImportIO.SelectToIfcString(BendingShapeCode, Database) + "," + ImportIO.SelectToIfcString(BendingParameters, Database) + ");";
	}
	/// <summary>
	/// Lazily yields the inherited references first, then BendingShapeCode when set and non-null,
	/// then each non-null id in BendingParameters when that list is set.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds() {
		foreach (var id in base.ReferencedIfcIds()) yield return id;
		if (BendingShapeCode.Data == DataEntry.Value && BendingShapeCode.Value is IfcId bendingShapeCode && !bendingShapeCode.IsNull) yield return BendingShapeCode.Value;
		if (BendingParameters.Data == DataEntry.Value && BendingParameters.Value != null) foreach (var id in BendingParameters.Value.Where(id => !id.IsNull)) yield return id;
	}
	/// <summary>
	/// Recreates the record in other, with this record's own id and every id-bearing attribute
	/// passed through IfcIdCopy with map. The enums and doubles and the GlobalId are reused as they
	/// are, and the public constructor registers the copy in other.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
		var ifcId = this.IfcId.IfcIdCopy(map);
		var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		var name_3 = Name.IfcIdCopy(map);
		var description_4 = Description.IfcIdCopy(map);
		var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
		var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
		var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
		var tag_8 = Tag.IfcIdCopy(map);
		var elementType_9 = ElementType.IfcIdCopy(map);
		var bendingShapeCode_15 = BendingShapeCode.IfcIdCopy(map);
		var bendingParameters_16 = BendingParameters.IfcIdCopy(map);
		new IfcReinforcingBarType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, NominalDiameter, CrossSectionArea, BarLength, BarSurface, bendingShapeCode_15, bendingParameters_16);
	}
	/// <summary>
	/// A record already present in map is skipped, so revisiting it through another reference adds
	/// nothing.
	/// </summary>
	public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
		if (!map.ContainsKey(this.IfcId)) {
			// Referenced objects are spawned first, so their target-side ids are known before this
			// record's hash and lookup are built.
			var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var bendingShapeCode_15 = BendingShapeCode.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var bendingParameters_16 = BendingParameters.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Keeps the global id unless the target already uses it, in which case the target
			// supplies a new one.
			var qguid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			// The hash uses the target-side ids, so it can match records already stored in the
			// target.
			var contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, NominalDiameter, CrossSectionArea, BarLength, BarSurface, bendingShapeCode_15, bendingParameters_16);
			// An unregistered probe with a null database and IfcId.Null exists only to let
			// ExistingIfcId look up candidates by content.
			var found = target.ExistingIfcId(new IfcReinforcingBarType(null, IfcId.Null, qguid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, NominalDiameter, CrossSectionArea, BarLength, BarSurface, bendingShapeCode_15, bendingParameters_16, contentHash));
			if (found != null) {
				// Candidates are tried in ascending id order, so when several are deep-equal the
				// lowest id is reused and mapped.
				foreach (var id in found.OrderBy(x => x.Id)) {
					var o = (IfcReinforcingBarType)target.GetObject(id);
					// Candidates are compared with this source object's own add-ons against the
					// target's add-ons. A match maps this id to the existing record and stops
					// before anything new is created.
					if (DeepEquals(thisAddOns, o, targetAddOns, false)) {
						map.Add(this.IfcId, id);
						return;
					}
				}
			}
			// No match was found, so a new record is created with the next free target id and the
			// hash already computed.
			var ret = new IfcReinforcingBarType(target, new IfcId(target.MaxIfcId() + 1), qguid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, NominalDiameter, CrossSectionArea, BarLength, BarSurface, bendingShapeCode_15, bendingParameters_16, contentHash);
			ret.AddToDatabase();
			// The mapping is recorded before the add-ons are spawned, so add-ons that reach back
			// to this record find it in map.
			map.Add(this.IfcId, ret.IfcId);
			// Objects attached to this record in thisAddOns are spawned into the target with the
			// new record's id as their hook; ids that no longer resolve to an object are skipped.
			if (thisAddOns.TryGetValue(this.IfcId, out var allAddOn)) {
				if (allAddOn != null) foreach (var add in allAddOn.Select(id => Database.GetObject(id)).Where(x => x != null)) add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ret.IfcId);
			}
		}
	}
	/// <summary>
	/// Empty body: this type contributes nothing when reached as an add-on, and AddOnTo reports no
	/// hook ids for it.
	/// </summary>
	public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
	}
	/// <summary>
	/// Full equality: same global id and owner history, then every content attribute via
	/// SameContent.
	/// </summary>
	public override bool SameData(IIfcBase item) {
		if (item == null) return false;
		if (item is not IfcReinforcingBarType o) return false;
		if (GlobalId != o.GlobalId) return false;
		if (OwnerHistory != o.OwnerHistory) return false;
		if (!SameContent(o)) return false;
		return true;
	}
	/// <summary>
	/// Compares referenced ids shallowly, without resolving them. It covers the same attributes
	/// ComputeContentHash hashes: HasPropertySets is compared with the set form, matching
	/// AddExpressSet in the hash, and GlobalId and OwnerHistory are left out of both.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		if (item == null) return false;
		if (item is not IfcReinforcingBarType o) return false;
		if (Name != o.Name) return false;
		if (Description != o.Description) return false;
		if (ApplicableOccurrence != o.ApplicableOccurrence) return false;
		if (!HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets)) return false;
		if (!RepresentationMaps.ContentEquals(o.RepresentationMaps)) return false;
		if (Tag != o.Tag) return false;
		if (ElementType != o.ElementType) return false;
		if (PredefinedType != o.PredefinedType) return false;
		if (NominalDiameter != o.NominalDiameter) return false;
		if (CrossSectionArea != o.CrossSectionArea) return false;
		if (BarLength != o.BarLength) return false;
		if (BarSurface != o.BarSurface) return false;
		if (BendingShapeCode != o.BendingShapeCode) return false;
		if (!BendingParameters.ContentEquals(o.BendingParameters)) return false;
		return true;
	}
	/// <summary>
	/// Runs a CRC32 over the content attributes in a fixed order. For each enum the state byte is
	/// always added, but the value byte only when the state is Value, so unset entries hash the
	/// same whatever enum value they store.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcReinforcingBarTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> barLength_13, Entry<IfcReinforcingBarSurfaceEnum> barSurface_14, Entry<IfcId> bendingShapeCode_15, Entry<ReadOnlyCollection<IfcId>> bendingParameters_16) {
		var crc = new Crc32();
		crc.Add(name_3);
		crc.Add(description_4);
		crc.Add(applicableOccurrence_5);
		crc.AddExpressSet(hasPropertySets_6);
		crc.Add(representationMaps_7);
		crc.Add(tag_8);
		crc.Add(elementType_9);
		crc.Add((byte)predefinedType_10.Data);
		if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
		crc.Add(nominalDiameter_11);
		crc.Add(crossSectionArea_12);
		crc.Add(barLength_13);
		crc.Add((byte)barSurface_14.Data);
		if (barSurface_14.Data == DataEntry.Value) crc.Add((byte)barSurface_14.Value);
		crc.Add(bendingShapeCode_15);
		crc.Add(bendingParameters_16);
		return crc.Inverse;
	}
	public override IEnumerable<IfcId> AddOnTo() {
		return Enumerable.Empty<IfcId>();
	}
	/// <summary>
	/// Reference attributes are hashed through ImportDeepComparison with this record's Database and
	/// the add-on table, while the enums and doubles are hashed directly. The add-ons registered
	/// for this id are then folded in as a set.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
		var crcDeep = new Crc32();
		ImportDeepComparison.AddDeepHash(crcDeep, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crcDeep, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crcDeep, Database, ApplicableOccurrence, addOns);
		ImportDeepComparison.AddDeepHashExpressSet(crcDeep, Database, HasPropertySets, addOns);
		ImportDeepComparison.AddDeepHash(crcDeep, Database, RepresentationMaps, addOns);
		ImportDeepComparison.AddDeepHash(crcDeep, Database, Tag, addOns);
		ImportDeepComparison.AddDeepHash(crcDeep, Database, ElementType, addOns);
		crcDeep.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value) crcDeep.Add((byte)PredefinedType.Value);
		crcDeep.Add(NominalDiameter);
		crcDeep.Add(CrossSectionArea);
		crcDeep.Add(BarLength);
		crcDeep.Add((byte)BarSurface.Data);
		if (BarSurface.Data == DataEntry.Value) crcDeep.Add((byte)BarSurface.Value);
		ImportDeepComparison.AddDeepHash(crcDeep, Database, BendingShapeCode, addOns);
		ImportDeepComparison.AddDeepHash(crcDeep, Database, BendingParameters, addOns);
		// With no table, or no entry for this id, a null add-on list is passed on.
		var addon = addOns != null && addOns.TryGetValue(this.IfcId, out var val) ? val : null;
		crcDeep.Add(SharedDeepComparison.DeepHashExpressSet(Database, addon, addOns, true));
		return crcDeep.Inverse;
	}
	/// <summary>
	/// Checks attributes in declaration order and returns false at the first mismatch. References
	/// are resolved through each side's own database, while the enums and doubles compare directly.
	/// The two records' add-on lists are compared last, as sets.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
		if (item == null) return false;
		if (item is not IfcReinforcingBarType o) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns)) return false;
		if (PredefinedType != o.PredefinedType) return false;
		if (NominalDiameter != o.NominalDiameter) return false;
		if (CrossSectionArea != o.CrossSectionArea) return false;
		if (BarLength != o.BarLength) return false;
		if (BarSurface != o.BarSurface) return false;
		if (!ImportDeepComparison.DeepEquals(Database, BendingShapeCode, thisAddOns, o.Database, o.BendingShapeCode, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, BendingParameters, thisAddOns, o.Database, o.BendingParameters, itemAddOns)) return false;
		// Either add-on list is null when its table is null or has no entry for that record's id.
		var addOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var value) ? value : null;
		var oAddOn = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var value2) ? value2 : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, o.Database, oAddOn, itemAddOns, true);
	}
}
