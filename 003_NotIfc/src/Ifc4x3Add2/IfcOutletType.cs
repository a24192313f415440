/*
 * Represents an outlet type entity in an IfcDatabase, adding one enum, PredefinedType, to the type
 * attributes kept by the base class. The public constructor computes a CRC content hash over every
 * attribute except global id and owner history, passes it to the private constructor and then
 * calls AddToDatabase. Spawn adds a duplicate-guid check and picks the next free id. Import parses
 * a list of STEP attribute strings, and ToString writes them back in the same order. SameContent
 * checks the hashed attributes, SameData adds guid and owner history, and DeepHash and DeepEquals
 * resolve references through the database and include add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
	//ENTITY
	public sealed class IfcOutletType : IfcFlowTerminalType
	{
		// ATTRIBUTES
		public readonly Entry<IfcOutletTypeEnum> PredefinedType;
		
		// FUNCTIONS
		public override IfcClassId ClassId() 
		{
			return IfcClassId.IfcOutletType;
		}
		
		// CONSTRUCTORS
		public IfcOutletType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcOutletTypeEnum> predefinedType_10)
		:
		this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) // content hash
		{
            // Runs after the chained private constructor has assigned PredefinedType, so the
            // object is fully built before it is registered. The private constructor on its own
            // never calls AddToDatabase.
            AddToDatabase();
		}
		/// <summary>
		/// Takes the content hash as an argument so that it is computed only once. The hash is
		/// passed to the base class along with the shared type attributes.
		/// </summary>
		private IfcOutletType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcOutletTypeEnum> predefinedType_10, uint contentHash) // call from database - content hash already computed
		:
		base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		//THIS
		public static IfcOutletType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcOutletTypeEnum> predefinedType_10)
		{
			// A guid may appear only once per database. A second Spawn with the same guid throws
			// instead of returning the existing object.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcOutletType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum, so a maximum of 41 gives 42.
			// Registration happens in the public constructor. Unlike IfcOwnerHistory.Spawn, no
			// object with matching content is reused.
			return new IfcOutletType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		
		// STEP/IFC IMPORT/EXPORT
		public static (bool, IfcBase) TryOutletTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Turns false when any attribute fails to parse. Parsing still continues and the
			// object is still built from fallback values, so the caller must check this flag.
			bool success = true;
			// Index 0 holds the global id, which arrives already parsed in globalId_1, so owner
			// history is read from index 1. A list that is too short yields "$", the STEP unset
			// marker: with five entries, indices 5 to 9 are all read as "$".
			string currentData = 1 < data.Count ? data[1] : "$";
			// Each failure logs an error that names this entity's id and the raw text. It then
			// substitutes a Null entry so the constructor still receives a value, and the same
			// pattern repeats for every attribute below.
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOutletType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentData = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOutletType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentData = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOutletType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentData = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcId> applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOutletType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentData = 5 < data.Count ? data[5] : "$";
			// Collection fallbacks use the shared empty id collection rather than null, so the
			// fallback entry still holds a collection.
			if (!ImportIO.TryFromIfcString(currentData, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOutletType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + currentData); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			currentData = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOutletType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + currentData); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			currentData = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOutletType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentData = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcId> elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOutletType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentData = 9 < data.Count ? data[9] : "$";
			// The enum fallback is IfcOutletTypeEnum.NULL inside a Null entry.
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcOutletTypeEnum> predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOutletType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcOutletTypeEnum> from " + currentData); predefinedType_10 = new Entry<IfcOutletTypeEnum>(DataEntry.Null, IfcOutletTypeEnum.NULL); }
			// The public constructor is used here, so the object is hashed and registered even
			// when success is false.
			return (success, new IfcOutletType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		/// <summary>
		/// Select-typed attributes (Name, Description, ApplicableOccurrence, Tag, ElementType) are
		/// written through SelectToIfcString with the database. Global id, owner history, the two
		/// collections and the enum use plain ToIfcString. The field order matches the import
		/// indices 0 to 9.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCOUTLETTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";

		//Override
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType is an enum, so this class adds no references beyond those the base
			// class reports.
			return base.ReferencedIfcIds();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id-valued attribute, including this object's own id, is translated through
			// map, while GlobalId and PredefinedType carry over unchanged. The public constructor
			// called below then hashes the copy and registers it in the other database.
			var id_copy = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory_2_copy = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name_3_copy = ImportExtensions.IfcIdCopy(Name, map);
			var description_4_copy = ImportExtensions.IfcIdCopy(Description, map);
			var applicableOccurrence_5_copy = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			var hasPropertySets_6_copy = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			var representationMaps_7_copy = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			var tag_8_copy = ImportExtensions.IfcIdCopy(Tag, map);
			var elementType_9_copy = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcOutletType(other, id_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, elementType_9_copy, PredefinedType);
		}
		public override bool SameData(IIfcBase item)
		{
			if (item is null)
                return false;
            if (!(item is IfcOutletType other))
                return false;
            // Global id and owner history are checked only here, not in SameContent or the content
            // hash. Two objects that differ only in these share a hash and pass SameContent, but
            // fail SameData.
            if (GlobalId != other.GlobalId) return false;
            if (OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is null)
                return false;
            if (!(item is IfcOutletType other))
                return false;
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
            // Property sets use the ExpressSet comparison, while representation maps use
            // ContentEquals. ComputeContentHash makes the same split (AddExpressSet against Add),
            // and keeping the two in step keeps the hash in line with this check.
            if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
            if (Tag != other.Tag) return false;
            if (ElementType != other.ElementType) return false;
            if (PredefinedType != other.PredefinedType) return false;
			return true;
		}
		/// <summary>
		/// Static because it is evaluated in the constructor initializer, before the instance
		/// exists. It covers the same attributes that SameContent compares, in the same order.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcOutletTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The enum contributes its Data byte, and its value byte only when Data is Value, so
			// two unset entries hash alike whatever placeholder value they hold.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Returns an empty sequence, so this entity is never treated as an add-on of another.
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Unlike ComputeContentHash, each reference is hashed through Database and the addOns
		/// table, so the result depends on the referenced objects rather than on raw id numbers.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) 
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			// Takes the add-on list stored under this object's id, or null when the table is null
			// or has no entry for it, and folds its hash into the result.
			var so_addon = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> si_addon) ? si_addon : null;
			crc.Add(Database.DeepHashExpressSet(so_addon, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash attribute by attribute, in the same order and with the same helpers.
		/// The enum is compared directly because it holds no reference.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null)
                return false;
            if (!(item is IfcOutletType other))
                return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
			if (PredefinedType != other.PredefinedType) return false;
			// Each side's add-on list is looked up in that side's own table by that side's own id,
			// and the lists are compared only after every attribute has matched.
			var so_addon = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> si_addon) ? si_addon : null;
			var io_addon = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> ii_addon) ? ii_addon : null;
			if (!Database.DeepEqualsExpressSet(so_addon, thisAddOns, other.Database, io_addon, itemAddOns, true)) return false;
			return true;
		}
	}
}
