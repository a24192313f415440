/*
 * Represents an inventory group with a GUID, an owner history, three name-like attributes held by
 * the base group class and six attributes of its own: a type enum, a jurisdiction select, a
 * collection of responsible persons and three further references. Spawn refuses a GUID already in
 * the database rather than reusing a match. The parser and copy paths build through the public
 * constructor, which adds the object to its database at once. The content hash, SameContent,
 * DeepHash and DeepEquals all leave out the GUID and owner history, while SameData adds those two
 * on top of SameContent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {

	public sealed class IfcInventory : IfcGroup {

        /// <summary>
        /// Attributes six to eleven, in parse order. Each is an Entry whose Data flag says whether
        /// Value is meaningful, and the code here reads Value only after checking that the flag is
        /// DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcInventoryTypeEnum> PredefinedType;
		public readonly Entry<IfcId> Jurisdiction;
		/// <summary>
		/// Compared, hashed and deep-compared through the ExpressSet variants of the helpers
		/// everywhere, not the plain collection ones.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> ResponsiblePersons;
		public readonly Entry<IfcId> LastUpdateDate;
		public readonly Entry<IfcId> CurrentValue;
		public readonly Entry<IfcId> OriginalValue;

		public override IfcClassId ClassId() { return IfcClassId.IfcInventory; }

		/// <summary>
		/// Computes the content hash from name through originalValue, leaving out globalId and
		/// ownerHistory, then calls AddToDatabase, so constructing an inventory this way always
		/// places it in database.
		/// </summary>
		public IfcInventory(IfcDatabase database, IfcId id,
							Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2,
							Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5,
                            Entry<IfcInventoryTypeEnum> predefinedType_6, Entry<IfcId> jurisdiction_7, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8, Entry<IfcId> lastUpdateDate_9,
                            Entry<IfcId> currentValue_10, Entry<IfcId> originalValue_11)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11, ComputeContentHash(name_3, description_4, objectType_5, predefinedType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11)) { AddToDatabase(); }

		/// <summary>
		/// Passes the GUID, owner history and the three base attributes up to the group constructor
		/// and stores the remaining six here. It does not add the object to any database.
		/// </summary>
		private IfcInventory(IfcDatabase database, IfcId id,
							 Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2,
							 Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5,
                             Entry<IfcInventoryTypeEnum> predefinedType_6, Entry<IfcId> jurisdiction_7, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8, Entry<IfcId> lastUpdateDate_9,
                             Entry<IfcId> currentValue_10, Entry<IfcId> originalValue_11,
							 uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) {
			this.PredefinedType = predefinedType_6;
			this.Jurisdiction = jurisdiction_7;
			this.ResponsiblePersons = responsiblePersons_8;
			this.LastUpdateDate = lastUpdateDate_9;
			this.CurrentValue = currentValue_10;
			this.OriginalValue = originalValue_11;
		}

		/// <summary>
		/// An inventory is identified by its GUID, so a GUID already known to db throws instead of
		/// returning the existing entity. Otherwise the new entity gets the id one above db's
		/// current maximum, e.g. 101 when the largest is 100.
		/// </summary>
		public static IfcInventory Spawn(IfcDatabase db,
										  Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2,
										  Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5,
                                          Entry<IfcInventoryTypeEnum> predefinedType_6, Entry<IfcId> jurisdiction_7, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8, Entry<IfcId> lastUpdateDate_9,
                                          Entry<IfcId> currentValue_10, Entry<IfcId> originalValue_11) {
			var guidLookup = db.GetIfcIdForGuid(globalId_1);
			if (guidLookup != null)
				throw new Exception("IfcInventory.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcInventory(db, new IfcId(db.MaxIfcId() + 1),
										globalId_1, ownerHistory_2,
										name_3, description_4, objectType_5,
                                        predefinedType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9,
                                        currentValue_10, originalValue_11);
		}

		/// <summary>
		/// The GUID arrives already parsed, so data[0] is skipped and attributes are read from
		/// positions 1 to 10. Positions past the end are read as "$", e.g. with eight strings the
		/// last three attributes see "$" instead of raising an index error. A failed attribute logs
		/// an error, clears ok and falls back to a Null entry, so an inventory is always
		/// constructed and added to database.
		/// </summary>
		public static (bool, IfcBase) TryInventoryFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
			bool ok = true;
			string st;
            Entry<IfcId> ownerHistory_2;
            st = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(st, out ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcInventory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + st); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			Entry<IfcId> name_3;
			st = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(st, out name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcInventory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + st); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			Entry<IfcId> description_4;
			st = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(st, out description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcInventory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + st); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			Entry<IfcId> objectType_5;
			st = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(st, out objectType_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcInventory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + st); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			Entry<IfcInventoryTypeEnum> predefinedType_6;
			st = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(st, out predefinedType_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcInventory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcInventoryTypeEnum> from " + st); predefinedType_6 = new Entry<IfcInventoryTypeEnum>(DataEntry.Null, IfcInventoryTypeEnum.NULL); }
            Entry<IfcId> jurisdiction_7;
            st = 6 < data.Count ? data[6] : "$";
            // Jurisdiction is a select value, so it goes through the database-aware select reader
            // instead of the plain reader used for the other references.
            if (!ImportIO.TrySelectFromIfcString(st, database, out jurisdiction_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcInventory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + st); jurisdiction_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8;
            st = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(st, out responsiblePersons_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcInventory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + st); responsiblePersons_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            Entry<IfcId> lastUpdateDate_9;
            st = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(st, out lastUpdateDate_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcInventory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + st); lastUpdateDate_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            Entry<IfcId> currentValue_10;
            st = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(st, out currentValue_10)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcInventory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + st); currentValue_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            Entry<IfcId> originalValue_11;
            st = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(st, out originalValue_11)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcInventory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + st); originalValue_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            return (ok, new IfcInventory(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, predefinedType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11));
		}

		/// <summary>
		/// Writes the GUID followed by the ten other attributes in parse order. Name, Description,
		/// ObjectType, Jurisdiction and LastUpdateDate go through SelectToIfcString with Database,
		/// and the rest through plain ToIfcString.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCINVENTORY(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.SelectToIfcString(Jurisdiction, Database) + "," + ImportIO.ToIfcString(ResponsiblePersons) + "," + ImportIO.SelectToIfcString(LastUpdateDate, Database) + "," + ImportIO.ToIfcString(CurrentValue) + "," + ImportIO.ToIfcString(OriginalValue) + ");"; }

		/// <summary>
		/// Yields the base class ids first, then each non-null id held by Jurisdiction,
		/// ResponsiblePersons, LastUpdateDate, CurrentValue and OriginalValue. Entries without a
		/// value and null ids inside the collection are skipped, and duplicates are not removed.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (var i in base.ReferencedIfcIds())
                yield return i;
			if (Jurisdiction.Data == DataEntry.Value) { var id = Jurisdiction.Value; if (!id.IsNull) yield return Jurisdiction.Value; }
			if (ResponsiblePersons.Data == DataEntry.Value && ResponsiblePersons.Value != null) foreach (var id in ResponsiblePersons.Value.Where(id => !id.IsNull)) yield return id;
			if (LastUpdateDate.Data == DataEntry.Value) { var id = LastUpdateDate.Value; if (!id.IsNull) yield return LastUpdateDate.Value; }
			if (CurrentValue.Data == DataEntry.Value) { var id = CurrentValue.Value; if (!id.IsNull) yield return CurrentValue.Value; }
			if (OriginalValue.Data == DataEntry.Value) { var id = OriginalValue.Value; if (!id.IsNull) yield return OriginalValue.Value; }
		}

		/// <summary>
		/// Remaps this entity's id and all id-bearing attributes through map. GlobalId and
		/// PredefinedType are copied unchanged, so the copy keeps the same GUID, and the public
		/// constructor adds it to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var newid = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory_2_new = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name_3_new = ImportExtensions.IfcIdCopy(Name, map);
			var description_4_new = ImportExtensions.IfcIdCopy(Description, map);
			var objectType_5_new = ImportExtensions.IfcIdCopy(ObjectType, map);
			var jurisdiction_7_new = ImportExtensions.IfcIdCopy(Jurisdiction, map);
			var responsiblePersons_8_new = ImportExtensions.IfcIdCopy(ResponsiblePersons, map);
			var lastUpdateDate_9_new = ImportExtensions.IfcIdCopy(LastUpdateDate, map);
            var currentValue_10_new = ImportExtensions.IfcIdCopy(CurrentValue, map);
            var originalValue_11_new = ImportExtensions.IfcIdCopy(OriginalValue, map);
            var n = new IfcInventory(other, newid, GlobalId, ownerHistory_2_new, name_3_new, description_4_new, objectType_5_new, PredefinedType, jurisdiction_7_new, responsiblePersons_8_new, lastUpdateDate_9_new, currentValue_10_new, originalValue_11_new);
		}

		/// <summary>
		/// Both GlobalId and OwnerHistory must match in addition to everything SameContent checks.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item != null && item is IfcInventory other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && this.SameContent(other))
				return true;
			return false;
		}

		/// <summary>
		/// Compares the nine content attributes only, so two inventories with different GUIDs can
		/// still have the same content.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item != null && item is IfcInventory other && Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && PredefinedType == other.PredefinedType && Jurisdiction == other.Jurisdiction && ImportExtensions.ContentEqualsExpressSet(ResponsiblePersons, other.ResponsiblePersons) && LastUpdateDate == other.LastUpdateDate && CurrentValue == other.CurrentValue && OriginalValue == other.OriginalValue)
				return true;
			return false;
		}

		/// <summary>
		/// Hashes the nine content attributes in declaration order. The enum contributes its flag
		/// byte and, only when set, its value byte, so a Null PredefinedType adds one byte and a
		/// set one adds two. ResponsiblePersons goes through AddExpressSet, in line with the set
		/// comparison in SameContent.
		/// </summary>
		private static uint ComputeContentHash(
							Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5,
                            Entry<IfcInventoryTypeEnum> predefinedType_6, Entry<IfcId> jurisdiction_7, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8, Entry<IfcId> lastUpdateDate_9,
                            Entry<IfcId> currentValue_10, Entry<IfcId> originalValue_11) {
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
            crc.Add((byte)predefinedType_6.Data);
			if (predefinedType_6.Data == DataEntry.Value) {
                crc.Add((byte)predefinedType_6.Value);
            }
			ImportIO.Add(crc, jurisdiction_7);
			crc.AddExpressSet(responsiblePersons_8);
			ImportIO.Add(crc, lastUpdateDate_9);
			ImportIO.Add(crc, currentValue_10);
			ImportIO.Add(crc, originalValue_11);
            return crc.Inverse;
		}

		/// <summary>
		/// Returns nothing: an inventory never attaches itself to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>();

		}

		/// <summary>
		/// Follows the same order as ComputeContentHash but hashes each referenced entity found in
		/// Database rather than the raw id, with addOns giving each entity's attached entities. The
		/// add-on list kept under this inventory's id, or null, is hashed last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) {
                crc.Add((byte)PredefinedType.Value);
            }
			ImportDeepComparison.AddDeepHash(crc, Database, Jurisdiction, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, this.Database, this.ResponsiblePersons, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, LastUpdateDate, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, CurrentValue, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, OriginalValue, addOns);
            var mra = (addOns != null && addOns.TryGetValue(IfcId, out var _mra)) ? _mra : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, mra, addOns, true));
            return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash check for check and returns false at the first mismatch. GlobalId and
		/// OwnerHistory are not compared, so equal inventories from two databases may carry
		/// different GUIDs.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null)
				return false;
			if (!(item is IfcInventory other))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
				return false;
			if (PredefinedType != other.PredefinedType)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Jurisdiction, thisAddOns, other.Database, other.Jurisdiction, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, ResponsiblePersons, thisAddOns, other.Database, other.ResponsiblePersons, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, LastUpdateDate, thisAddOns, other.Database, other.LastUpdateDate, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, CurrentValue, thisAddOns, other.Database, other.CurrentValue, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, OriginalValue, thisAddOns, other.Database, other.OriginalValue, itemAddOns))
				return false;
            // Each side's own add-on list is looked up under its own id in its own dictionary, and
            // a missing list is passed on as null.
            var mra = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _mra)) ? _mra : null;
            var omra = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var _omra)) ? _omra : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, mra, thisAddOns, other.Database, omra, itemAddOns, true))
                return false;
            return true;
        }
	}
}
