/*
 * Represents one IFC4 mechanical fastener type record in an IfcDatabase: three fields of its own
 * plus those it passes to the base constructor. A record is created by the public constructor,
 * which hashes and registers it; by Spawn, which picks a fresh id; or by parsing a list of STEP
 * field strings. ToString writes the record back as a STEP line. AddCopyTo and SpawnDeepCopyTo
 * copy it into another database through an id map shared across calls. SameData, SameContent,
 * ComputeContentHash, DeepHash and DeepEquals compare records, and the deep forms also follow
 * referenced records and add-ons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
#pragma warning disable 1591
	/// <summary>
	/// The content hash handed to the base covers every field except the guid and owner history,
	/// which is exactly the set SameContent compares; equal content therefore always gives equal
	/// hashes.
	/// </summary>
	public sealed class IfcMechanicalFastenerType : IfcElementComponentType
	{
		/// <summary>
		/// Each Entry pairs a DataEntry state with a value; when a field fails to parse, the state
		/// is DataEntry.Null and the value is IfcMechanicalFastenerTypeEnum.NULL.
		/// </summary>
		public readonly Entry<IfcMechanicalFastenerTypeEnum> PredefinedType;
		/// <summary>
		/// Stored as given and never range-checked here; a failed parse leaves DataEntry.Null with
		/// 0.0.
		/// </summary>
		public readonly Entry<double> NominalDiameter;
		public readonly Entry<double> NominalLength;
		public override IfcClassId ClassId() { return IfcClassId.IfcMechanicalFastenerType; }
		/// <summary>
		/// Registers the record in the database as it is built, after the hash has been computed
		/// from the content fields.
		/// </summary>
		public IfcMechanicalFastenerType(IfcDatabase database, IfcId id,  Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMechanicalFastenerTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> nominalLength_12)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, nominalLength_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, nominalLength_12)) { AddToDatabase(); }
		/// <summary>
		/// Does not register the record. SpawnDeepCopyTo uses it both for a throwaway lookup probe
		/// with a null database and for a copy that it then registers itself.
		/// </summary>
		IfcMechanicalFastenerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMechanicalFastenerTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> nominalLength_12, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
			NominalDiameter = nominalDiameter_11;
			NominalLength = nominalLength_12;
		}
		public static IfcMechanicalFastenerType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMechanicalFastenerTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> nominalLength_12) {
			// Guids must be unique per database, so a guid already present throws instead of
			// creating a second record.
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcMechanicalFastenerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum; for example, if MaxIfcId() is 41, the
			// record gets id 42.
			return new IfcMechanicalFastenerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, nominalLength_12); }
		public static (bool, IfcBase) TryMechanicalFastenerTypeFromIfcString(IfcDatabase database, IfcId id,  Obtevia.QGuid globalId_1, List<string> data)
		{
			// data[0] is not read here because the guid arrives already parsed. Element i of data
			// feeds attribute i+1, and any element past the end of the list is treated as "$", the
			// STEP unset marker.
			string str; bool success = true;
			// A field that fails to parse logs an error, clears success and falls back to a null
			// entry. Parsing then continues, so every error in the line is reported, not only the
			// first.
			str = data.Count > 1 ? data[1] : "$"; Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(str, out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = data.Count > 2 ? data[2] : "$"; Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(str, out name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = data.Count > 3 ? data[3] : "$"; Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(str, out description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = data.Count > 4 ? data[4] : "$"; Entry<IfcId> applicableOccurrence_5; if (!ImportIO.TryFromIfcString(str, out applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// Collection fields fall back to ImportIO.EmptyIfcIdCollection rather than null, so
			// later code can enumerate them without a null check.
			str = data.Count > 5 ? data[5] : "$"; Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if (!ImportIO.TryFromIfcString(str, out hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			str = data.Count > 6 ? data[6] : "$"; Entry<ReadOnlyCollection<IfcId>> representationMaps_7; if (!ImportIO.TryFromIfcString(str, out representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			str = data.Count > 7 ? data[7] : "$"; Entry<IfcId> tag_8; if (!ImportIO.TryFromIfcString(str, out tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = data.Count > 8 ? data[8] : "$"; Entry<IfcId> elementType_9; if (!ImportIO.TryFromIfcString(str, out elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// The enum falls back to its NULL member, so the hash and the comparisons see the same
			// value as for an explicit "$".
			str = data.Count > 9 ? data[9] : "$"; Entry<IfcMechanicalFastenerTypeEnum> predefinedType_10; if (!ImportIO.TryFromIfcString(str, out predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcMechanicalFastenerTypeEnum> from " + str); predefinedType_10 = new Entry<IfcMechanicalFastenerTypeEnum>(DataEntry.Null, IfcMechanicalFastenerTypeEnum.NULL); }
			// Numeric fields fall back to 0.0 under DataEntry.Null; because the state is kept, the
			// stored value is not a real zero diameter.
			str = data.Count > 10 ? data[10] : "$"; Entry<double> nominalDiameter_11; if (!ImportIO.TryFromIfcString(str, out nominalDiameter_11)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str); nominalDiameter_11 = new Entry<double>(DataEntry.Null, 0.0); }
			str = data.Count > 11 ? data[11] : "$"; Entry<double> nominalLength_12; if (!ImportIO.TryFromIfcString(str, out nominalLength_12)) { success = false; Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str); nominalLength_12 = new Entry<double>(DataEntry.Null, 0.0); }
			// The record is built through the registering constructor even when success is false,
			// so a partly parsed record still enters the database. The caller has to check the
			// flag.
			return (success, new IfcMechanicalFastenerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, nominalDiameter_11, nominalLength_12));
		}
		/// <summary>
		/// Fields are written in constructor order. Name, Description, ApplicableOccurrence, Tag
		/// and ElementType go through SelectToIfcString, which is also given the database.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCMECHANICALFASTENERTYPE(" + global::ImportIO.ToIfcString(GlobalId) + ","+ ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + ","+ ImportIO.SelectToIfcString(Description, Database) + ","+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","+ ImportIO.ToIfcString(HasPropertySets) + ","+ ImportIO.ToIfcString(RepresentationMaps) + ","+ ImportIO.SelectToIfcString(Tag, Database) + ","+ ImportIO.SelectToIfcString(ElementType, Database) + ","+ ImportIO.ToIfcString(PredefinedType) + ","+ ImportIO.ToIfcString(NominalDiameter) + ","+ ImportIO.ToIfcString(NominalLength) + ");"; }
		/// <summary>
		/// None of this type's own fields hold record ids, so the references the base reports are
		/// complete.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each referenced id is translated through map, so the records it points to must be
			// copied before this one for their new ids to be found.
			var id_copy = IfcId.IfcIdCopy(map);
			var ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map);
			var name_3_copy = Name.IfcIdCopy(map);
			var description_4_copy = Description.IfcIdCopy(map);
			var applicableOccurrence_5_copy = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6_copy = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7_copy = RepresentationMaps.IfcIdCopy(map);
			var tag_8_copy = Tag.IfcIdCopy(map);
			var elementType_9_copy = ElementType.IfcIdCopy(map);
			// The three own fields are copied unchanged because they hold no ids. The public
			// constructor recomputes the hash and registers the copy in other.
			new IfcMechanicalFastenerType(other, id_copy, GlobalId, ownerHistory_2_copy , name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, elementType_9_copy, PredefinedType, NominalDiameter, NominalLength);
		}
		public override void SpawnDeepCopyTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// map doubles as a visited set: a record already copied or matched is skipped, which
			// also stops repeated work when several records share it.
			if (map.ContainsKey(this.IfcId)) return; // already spawned
			// References are spawned first so that their target ids are known before this record's
			// content hash is computed from them.
			var ownerHistory_2_copy = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name_3_copy = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_4_copy = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var applicableOccurrence_5_copy = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var hasPropertySets_6_copy = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var representationMaps_7_copy = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var tag_8_copy = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var elementType_9_copy = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Guid
			// if the guid already exists in target, spawn a new guid.
			var guid = this.GlobalId;
			// A guid clash in the target gets a fresh guid instead of failing as Spawn would, so a
			// record can be copied next to one with the same guid.
			if (target.GetIfcIdForGuid(this.GlobalId) != null) guid = target.SpawnGuid();
			// The hash uses the copied ids, so it can equal the hash of a matching record already
			// in the target.
			var contentHash = ComputeContentHash(name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, elementType_9_copy, PredefinedType, NominalDiameter, NominalLength);
			// The probe is built with a null database and IfcId.Null through the non-registering
			// constructor, so it only serves as a lookup key for ExistingIfcId.
			var existing = target.ExistingIfcId(new IfcMechanicalFastenerType(null, IfcId.Null, guid, ownerHistory_2_copy , name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, elementType_9_copy, PredefinedType, NominalDiameter, NominalLength, contentHash));
			if (existing != null)
			{
				// Candidates are tried in ascending id order, so when several match, the lowest id
				// is always chosen.
				foreach (var existingId in existing.OrderBy(x => x.Id))
				{
					var existingIfc = (IfcMechanicalFastenerType) target.GetObject(existingId);
					// An equal hash alone does not decide a match; DeepEquals also compares
					// referenced data and add-ons across both databases.
					if (DeepEquals(thisAddOns, existingIfc, targetAddOns, callAsAddOn: false))
					{
						// A match is reused instead of copied, so this record's add-ons are not
						// spawned into the target.
						map.Add(this.IfcId, existingId);
						return;
					}
				}
			}
			var ifc =  new IfcMechanicalFastenerType(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_2_copy , name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, elementType_9_copy, PredefinedType, NominalDiameter, NominalLength, contentHash);
			// Registration comes before the map entry and the add-on step, so add-ons spawned
			// below can already find the new record in the target.
			ifc.AddToDatabase();
			map.Add(this.IfcId, ifc.IfcId);
			// Add-ons attached to this record are copied and hooked to the new id; ids that no
			// longer resolve in the source database are skipped.
			if (thisAddOns.TryGetValue(this.IfcId, out var thisAddOnIds) && thisAddOnIds != null)
				foreach (var addOn in thisAddOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifc.IfcId);
		}
		/// <summary>
		/// Has no body, consistent with AddOnTo returning nothing: this type is never an add-on to
		/// another record.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
		/// <summary>
		/// Adds the guid and owner history checks on top of SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcMechanicalFastenerType ifcItem)) return false;
			if (GlobalId != ifcItem.GlobalId) return false;
			if (OwnerHistory != ifcItem.OwnerHistory) return false;
			return SameContent(ifcItem);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcMechanicalFastenerType ifcItem)) return false;
			if (Name != ifcItem.Name) return false;
			if (Description != ifcItem.Description) return false;
			if (ApplicableOccurrence != ifcItem.ApplicableOccurrence) return false;
			// HasPropertySets uses the EXPRESS set comparison, and ComputeContentHash uses the
			// matching AddExpressSet, so compare and hash stay consistent. RepresentationMaps uses
			// the plain forms of both.
			if (!HasPropertySets.ContentEqualsExpressSet(ifcItem.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(ifcItem.RepresentationMaps)) return false;
			if (Tag != ifcItem.Tag) return false;
			if (ElementType != ifcItem.ElementType) return false;
			if (PredefinedType != ifcItem.PredefinedType) return false;
			if (NominalDiameter != ifcItem.NominalDiameter) return false;
			if (NominalLength != ifcItem.NominalLength) return false;
			return true;
		}
		/// <summary>
		/// Must follow SameContent field for field. If a field is compared but not hashed, equal
		/// records still hash alike; if it is hashed but not compared, equal records can hash
		/// differently and the reuse step in SpawnDeepCopyTo stops finding them.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMechanicalFastenerTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double>nominalLength_12)
		{
			var crc32 = new Obtevia.Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(applicableOccurrence_5);
			crc32.AddExpressSet(hasPropertySets_6);
			crc32.Add(representationMaps_7);
			crc32.Add(tag_8);
			crc32.Add(elementType_9);
			// The enum adds its state byte, then adds its value byte only when the state is Value;
			// an unset entry therefore adds a single byte whatever value it holds.
			crc32.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
			crc32.Add(nominalDiameter_11);
			crc32.Add(nominalLength_12);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Works like ComputeContentHash, but referenced records are hashed through the database
		/// together with their add-ons instead of by raw id, so equal structures in different
		/// databases hash alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc32.AddDeepHash(Database, RepresentationMaps, addOns);
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.AddDeepHash(Database, ElementType, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
			crc32.Add(NominalDiameter);
			crc32.Add(NominalLength);
			// If addOns is null or has no entry for this id, the list is null, and that null is
			// what gets hashed as the add-on part.
			var allAddOns = addOns?.TryGetValue(this.IfcId, out var x) == true ? x : null;
			crc32.Add(Database.DeepHashExpressSet(allAddOns, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// item may live in a different database; each reference is resolved in its own record's
		/// database before comparing.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcMechanicalFastenerType ifc)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, ifc.Database, ifc.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, ifc.Database, ifc.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, ifc.Database, ifc.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, ifc.Database, ifc.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, ifc.Database, ifc.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, ifc.Database, ifc.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, ifc.Database, ifc.ElementType, itemAddOns)) return false;
			if (PredefinedType != ifc.PredefinedType) return false;
			if (NominalDiameter != ifc.NominalDiameter) return false;
			if (NominalLength != ifc.NominalLength) return false;
			// Add-on lists are looked up per side and compared as sets, so two records match only
			// if their add-ons match as well.
			var thisAllAddOns = thisAddOns?.TryGetValue(this.IfcId, out var x) == true ? x : null;
			var itemAllAddOns = itemAddOns?.TryGetValue(ifc.IfcId, out var y) == true ? y : null;
			return Database.DeepEqualsExpressSet(thisAllAddOns, thisAddOns, ifc.Database, itemAllAddOns, itemAddOns, true);
		}
	}
}
