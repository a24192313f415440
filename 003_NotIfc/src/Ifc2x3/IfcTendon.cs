/*
 * Holds one tendon record in an IFC2x3 model database: a GlobalId, nine inherited reference fields
 * and eight tendon attributes (a type enum and seven doubles), each wrapped in Entry. Records are
 * created by Spawn, by parsing a STEP argument list in TryTendonFromIfcString, or by AddCopyTo.
 * All three paths go through the public constructor, which hashes the content, sets the fields and
 * registers the record in its database. ToString writes the record back as a STEP line. SameData
 * and SameContent compare raw field values, while DeepHash and DeepEquals follow references
 * through each record's own database and also fold in add-on records.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3 {
	public sealed class IfcTendon : IfcReinforcingElement {

		/// <summary>
		/// The eight fields below hold plain values rather than ids, so ReferencedIfcIds and
		/// AddCopyTo leave them untouched.
		/// </summary>
		public readonly Entry<IfcTendonTypeEnum> PredefinedType;
		public readonly Entry<double> NominalDiameter;
		public readonly Entry<double> CrossSectionArea;
		public readonly Entry<double> TensionForce;
		public readonly Entry<double> PreStress;
		public readonly Entry<double> FrictionCoefficient;
		public readonly Entry<double> AnchorageSlip;
		public readonly Entry<double> MinCurvatureRadius;

		/// <summary>
		/// Lets callers dispatch on the entity kind without a type test.
		/// </summary>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcTendon;
		}
		/// <summary>
		/// Computes the content hash from every attribute except GlobalId and OwnerHistory and
		/// passes it to the private constructor, so the base class receives the hash before any
		/// tendon field is assigned.
		/// </summary>
		public IfcTendon(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17) 
			:this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17)) {

			// Registration runs last, after the private constructor has set every field, so the
			// database never holds a partly built record; each caller of this constructor
			// therefore adds a record to the given database.
			AddToDatabase();
		}
		/// <summary>
		/// Only sets fields; it takes a precomputed hash and does no registration, which keeps
		/// hashing and registering in the public overload.
		/// </summary>
		private IfcTendon(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17, uint contentHash)
			:base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, contentHash) {
			PredefinedType = predefinedType_10;
			NominalDiameter = nominalDiameter_11;
			CrossSectionArea = crossSectionArea_12;
			TensionForce = tensionForce_13;
			PreStress = preStress_14;
			FrictionCoefficient = frictionCoefficient_15;
			AnchorageSlip = anchorageSlip_16;
			MinCurvatureRadius = minCurvatureRadius_17;
		}
		/// <summary>
		/// Creates a brand-new record with a fresh id in db, as opposed to the parse and copy
		/// paths, which supply their own id.
		/// </summary>
		public static IfcTendon Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17) {
			// A GlobalId may map to only one record per database, so a second Spawn with the same
			// guid throws instead of creating a duplicate.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcTendon.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The new id is one past the current maximum; for example, with a highest id of 120
			// the tendon gets 121.
			return new IfcTendon(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17);
		}
		/// <summary>
		/// Parses the argument list of one IFCTENDON line. Index 0 is skipped because the caller
		/// has already turned it into globalId_1; indices 1 to 16 map in order to the other sixteen
		/// attributes. Parsing never aborts: a bad field is logged and replaced by a Null entry,
		/// and the record is still built and registered, with the returned flag set to false.
		/// </summary>
		public static (bool, IfcBase) TryTendonFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data) {
			// Cleared by any field that fails to parse, and never set back to true.
			bool good = true;
			string dataValue;
			// A short list is padded with "$", the STEP marker for an unset value; if data has
			// only 10 items, indices 10 to 16 all read as "$".
			dataValue = ( ( 1 < data.Count ) ? data[1] : "$" );
			Entry<IfcId> ownerHistory_2;
			// On failure the field becomes a Null entry holding IfcId.Null, so later code can rely
			// on the variable being assigned; every block below follows the same pattern with a
			// fallback suited to its type.
			if (!ImportIO.TryFromIfcString(dataValue, out ownerHistory_2)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			dataValue = ( ( 2 < data.Count ) ? data[2] : "$" );
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(dataValue, out name_3)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			dataValue = ( ( 3 < data.Count ) ? data[3] : "$" );
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(dataValue, out description_4)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			dataValue = ( ( 4 < data.Count ) ? data[4] : "$" );
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(dataValue, out objectType_5)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			dataValue = ( ( 5 < data.Count ) ? data[5] : "$" );
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(dataValue, out objectPlacement_6)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			dataValue = ( ( 6 < data.Count ) ? data[6] : "$" );
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(dataValue, out representation_7)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			dataValue = ( ( 7 < data.Count ) ? data[7] : "$" );
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(dataValue, out tag_8)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			dataValue = ( ( 8 < data.Count ) ? data[8] : "$" );
			Entry<IfcId> steelGrade_9;
			if (!ImportIO.TryFromIfcString(dataValue, out steelGrade_9)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue); steelGrade_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			dataValue = ( ( 9 < data.Count ) ? data[9] : "$" );
			Entry<IfcTendonTypeEnum> predefinedType_10;
			// The enum fallback is a Null entry holding IfcTendonTypeEnum.NULL.
			if (!ImportIO.TryFromIfcString(dataValue, out predefinedType_10)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcTendonTypeEnum> from " + dataValue); predefinedType_10 = new Entry<IfcTendonTypeEnum>(DataEntry.Null, IfcTendonTypeEnum.NULL); }
			dataValue = ( ( 10 < data.Count ) ? data[10] : "$" );
			Entry<double> nominalDiameter_11;
			// Numeric fallbacks are a Null entry holding 0; the Null data flag, not the 0, marks
			// the value as absent.
			if (!ImportIO.TryFromIfcString(dataValue, out nominalDiameter_11)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataValue); nominalDiameter_11 = new Entry<double>(DataEntry.Null, 0d); }
			dataValue = ( ( 11 < data.Count ) ? data[11] : "$" );
			Entry<double> crossSectionArea_12;
			if (!ImportIO.TryFromIfcString(dataValue, out crossSectionArea_12)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataValue); crossSectionArea_12 = new Entry<double>(DataEntry.Null, 0d); }
			dataValue = ( ( 12 < data.Count ) ? data[12] : "$" );
			Entry<double> tensionForce_13;
			if (!ImportIO.TryFromIfcString(dataValue, out tensionForce_13)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataValue); tensionForce_13 = new Entry<double>(DataEntry.Null, 0d); }
			dataValue = ( ( 13 < data.Count ) ? data[13] : "$" );
			Entry<double> preStress_14;
			if (!ImportIO.TryFromIfcString(dataValue, out preStress_14)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataValue); preStress_14 = new Entry<double>(DataEntry.Null, 0d); }
			dataValue = ( ( 14 < data.Count ) ? data[14] : "$" );
			Entry<double> frictionCoefficient_15;
			if (!ImportIO.TryFromIfcString(dataValue, out frictionCoefficient_15)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataValue); frictionCoefficient_15 = new Entry<double>(DataEntry.Null, 0d); }
			dataValue = ( ( 15 < data.Count ) ? data[15] : "$" );
			Entry<double> anchorageSlip_16;
			if (!ImportIO.TryFromIfcString(dataValue, out anchorageSlip_16)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataValue); anchorageSlip_16 = new Entry<double>(DataEntry.Null, 0d); }
			dataValue = ( ( 16 < data.Count ) ? data[16] : "$" );
			Entry<double> minCurvatureRadius_17;
			if (!ImportIO.TryFromIfcString(dataValue, out minCurvatureRadius_17)) { good = false; Messages.Handle(Messages.Type.Warning, "IfcTendon " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataValue); minCurvatureRadius_17 = new Entry<double>(DataEntry.Null, 0d); }
			// Uses the public constructor, so a parsed tendon is added to the database even when
			// good is false.
			return (good, new IfcTendon(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, steelGrade_9, predefinedType_10, nominalDiameter_11, crossSectionArea_12, tensionForce_13, preStress_14, frictionCoefficient_15, anchorageSlip_16, minCurvatureRadius_17));
		}
		/// <summary>
		/// Emits attributes in the same order the parser reads them, so output can be read back
		/// with the same indices.
		/// </summary>
		public override string ToString() {
			// Name, Description, ObjectType, Tag and SteelGrade are written via SelectToIfcString
			// with the owning Database, while OwnerHistory, ObjectPlacement, Representation and
			// the tendon attributes use ToIfcString without it.
			return IfcId.ToIfcString() + "= IFCTENDON(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + SteelGrade.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + "," + NominalDiameter.ToIfcString() + "," + CrossSectionArea.ToIfcString() + "," + TensionForce.ToIfcString() + "," + PreStress.ToIfcString() + "," + FrictionCoefficient.ToIfcString() + "," + AnchorageSlip.ToIfcString() + "," + MinCurvatureRadius.ToIfcString() + ");";
		}
		/// <summary>
		/// The tendon adds no references of its own, because its extra fields are an enum and
		/// doubles, so the base list is returned unchanged.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Builds a copy of this record inside other. The record's own id and every inherited
		/// reference field are translated through map, so the copy points at the copies in other,
		/// not at ids of this database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// The new id comes from map, so callers must fill map in a way that gives this record
			// and its referenced records matching entries.
			IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory_2New = OwnerHistory.IfcIdCopy(map);
			var name_3New = Name.IfcIdCopy(map);
			var description_4New = Description.IfcIdCopy(map);
			var objectType_5New = ObjectType.IfcIdCopy(map);
			var objectPlacement_6New = ObjectPlacement.IfcIdCopy(map);
			var representation_7New = Representation.IfcIdCopy(map);
			var tag_8New = Tag.IfcIdCopy(map);
			var steelGrade_9New = SteelGrade.IfcIdCopy(map);
			// GlobalId and the tendon attributes are passed over as they are; the public
			// constructor then recomputes the hash from the remapped references and registers the
			// copy in other.
			new IfcTendon(other, newId, base.GlobalId, ownerHistory_2New, name_3New, description_4New, objectType_5New, objectPlacement_6New, representation_7New, tag_8New, steelGrade_9New, this.PredefinedType, this.NominalDiameter, this.CrossSectionArea, this.TensionForce, this.PreStress, this.FrictionCoefficient, this.AnchorageSlip, this.MinCurvatureRadius);
		}
		/// <summary>
		/// Equal only if GlobalId and OwnerHistory also match; every other field is left to
		/// SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item is null) { return false; }
			if (!( item is IfcTendon other )) { return false; }
			if (GlobalId != other.GlobalId) { return false; }
			if (OwnerHistory != other.OwnerHistory) { return false; }
			// Passing other instead of item avoids a second type test on the same value.
			if (!SameContent(other)) { return false; }

			return true;
		}
		/// <summary>
		/// Compares the stored entries directly, so two tendons that point at distinct but
		/// identical records in different databases count as different here; DeepEquals covers that
		/// case.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item is null) { return false; }
			if (!( item is IfcTendon other )) { return false; }
			if (Name != other.Name) { return false; }
			if (Description != other.Description) { return false; }
			if (ObjectType != other.ObjectType) { return false; }
			if (ObjectPlacement != other.ObjectPlacement) { return false; }
			if (Representation != other.Representation) { return false; }
			if (Tag != other.Tag) { return false; }
			if (SteelGrade != other.SteelGrade) { return false; }
			// Every attribute that feeds ComputeContentHash is checked here, and GlobalId and
			// OwnerHistory are left out of both.
			if (PredefinedType != other.PredefinedType) { return false; }
			if (NominalDiameter != other.NominalDiameter) { return false; }
			if (CrossSectionArea != other.CrossSectionArea) { return false; }
			if (TensionForce != other.TensionForce) { return false; }
			if (PreStress != other.PreStress) { return false; }
			if (FrictionCoefficient != other.FrictionCoefficient) { return false; }
			if (AnchorageSlip != other.AnchorageSlip) { return false; }
			if (MinCurvatureRadius != other.MinCurvatureRadius) { return false; }

			return true;
		}
		/// <summary>
		/// CRC32 over the fields in constructor order; changing the order or the set of fields
		/// changes every stored hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> steelGrade_9, Entry<IfcTendonTypeEnum> predefinedType_10, Entry<double> nominalDiameter_11, Entry<double> crossSectionArea_12, Entry<double> tensionForce_13, Entry<double> preStress_14, Entry<double> frictionCoefficient_15, Entry<double> anchorageSlip_16, Entry<double> minCurvatureRadius_17) {
			var hasher = new Crc32();
			ImportIO.Add(hasher, name_3);
			ImportIO.Add(hasher, description_4);
			ImportIO.Add(hasher, objectType_5);
			ImportIO.Add(hasher, objectPlacement_6);
			ImportIO.Add(hasher, representation_7);
			ImportIO.Add(hasher, tag_8);
			ImportIO.Add(hasher, steelGrade_9);
			// The enum goes in as one byte for its data flag, plus one byte for its value only
			// when the flag is Value. So two non-Value entries hash the same whatever value they
			// hold.
			hasher.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) { hasher.Add((byte)predefinedType_10.Value); }
			ImportIO.Add(hasher, nominalDiameter_11);
			ImportIO.Add(hasher, crossSectionArea_12);
			ImportIO.Add(hasher, tensionForce_13);
			ImportIO.Add(hasher, preStress_14);
			ImportIO.Add(hasher, frictionCoefficient_15);
			ImportIO.Add(hasher, anchorageSlip_16);
			ImportIO.Add(hasher, minCurvatureRadius_17);
			// The CRC result is read through Inverse, and DeepHash below finishes the same way.
			return hasher.Inverse;
		}
		/// <summary>
		/// A tendon is never attached as an add-on to another record, so the list is always empty.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Reference fields are hashed by what they resolve to in Database, not by raw id, while
		/// the enum and the doubles are hashed as in ComputeContentHash. GlobalId and OwnerHistory
		/// are left out, as in DeepEquals.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hasher = new Crc32();
			// The cast to IfcDataStorage assumes Database is of that type; any other database type
			// makes the cast throw.
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hasher, (IfcDataStorage)Database, SteelGrade, addOns);
			hasher.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { hasher.Add((byte)PredefinedType.Value); }
			ImportIO.Add(hasher, NominalDiameter);
			ImportIO.Add(hasher, CrossSectionArea);
			ImportIO.Add(hasher, TensionForce);
			ImportIO.Add(hasher, PreStress);
			ImportIO.Add(hasher, FrictionCoefficient);
			ImportIO.Add(hasher, AnchorageSlip);
			ImportIO.Add(hasher, MinCurvatureRadius);
			// The add-on list for this record is looked up by its own id and is null when addOns
			// is null or has no entry for it.
			List<IfcId> thisAddOns = ( addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> itemsThisAddOns) ) ? itemsThisAddOns : null;
			// Hashing the add-on set makes records that differ only in their attached add-ons hash
			// apart.
			hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return hasher.Inverse;
		}
		/// <summary>
		/// Checks fields in the same order and set as DeepHash, so records that pass here agree on
		/// every field that DeepHash reads.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) { return false; }
			if (!( item is IfcTendon other )) { return false; }
			// Each side's reference is resolved in that side's own database, which lets records
			// from two different databases with different ids compare equal.
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)other.Database, other.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)other.Database, other.Representation, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, SteelGrade, thisAddOns, (IfcDataStorage)other.Database, other.SteelGrade, itemAddOns)) { return false; }
			// Non-reference attributes need no database and are compared directly.
			if (PredefinedType != other.PredefinedType) { return false; }
			if (NominalDiameter != other.NominalDiameter) { return false; }
			if (CrossSectionArea != other.CrossSectionArea) { return false; }
			if (TensionForce != other.TensionForce) { return false; }
			if (PreStress != other.PreStress) { return false; }
			if (FrictionCoefficient != other.FrictionCoefficient) { return false; }
			if (AnchorageSlip != other.AnchorageSlip) { return false; }
			if (MinCurvatureRadius != other.MinCurvatureRadius) { return false; }
			// The add-on lists are looked up separately in each side's map by that side's own id,
			// and either may be null.
			List<IfcId> itemsThisAddOns = ( thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisItemThisAddons) ) ? thisItemThisAddons : null;
			List<IfcId> otherItemsItemAddOns = ( itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherItemOtherAddOns) ) ? otherItemOtherAddOns : null;
			// The final answer rests on the add-on sets, because all attribute checks above have
			// already passed.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, itemsThisAddOns, thisAddOns, other.Database, otherItemsItemAddOns, itemAddOns, true);
		}
	}
}
