/*
 * Represents a sanitary terminal type record in an IfcDatabase and converts it between forms:
 * parsed from a list of attribute strings, written back as one IFCSANITARYTERMINALTYPE(...) line,
 * copied into another database, and compared. A content hash over every attribute except GlobalId
 * and OwnerHistory is computed before construction and handed to the base. The public constructor
 * then registers the object with AddToDatabase, so Spawn, parsing and copying all leave the new
 * object in a database. Comparison works at three depths: SameContent on attribute values,
 * SameData adding the identity fields, and DeepHash/DeepEquals, which follow references and
 * add-ons through the databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static Obtevia.Messages;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSanitaryTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// The only attribute this class adds; the others are stored by the base classes and
		/// reached through inherited members such as Name and Tag.
		/// </summary>
		public readonly Entry<IfcSanitaryTerminalTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcSanitaryTerminalType;


		/// <summary>
		/// Hashes the content first so the value can go to the base through the private
		/// constructor, then calls AddToDatabase once every field, PredefinedType included, is set.
		/// </summary>
		public IfcSanitaryTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Builds the object without registering it; PredefinedType is assigned after the base
		/// constructor has run, and the caller must pass a content hash that matches these
		/// attributes.
		/// </summary>
		private IfcSanitaryTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new type object with an id chosen here; a GlobalId that already exists in db
		/// is rejected rather than reused.
		/// </summary>
		public static IfcSanitaryTerminalType Spawn(
			IfcDatabase db,
			QGuid globalId_1, 
			Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, 
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcId> elementType_9, 
			Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10)
		{
			// GlobalId must be unique in the database, so a hit on the guid lookup throws before
			// anything is created.
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcSanitaryTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// The new id is one above the current maximum, e.g. 57 when the highest id is 56, and
			// the public constructor registers the object.
			return new IfcSanitaryTerminalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Parses the attribute strings of one record; data[0] holds the GlobalId, which arrives
		/// already parsed as globalId_1, so reading starts at index 1 and data[9] maps to
		/// PredefinedType.
		/// </summary>
		public static (bool parseSucceeded, IfcBase ifcBase) TrySanitaryTerminalTypeFromIfcString(
			IfcDatabase database, 
			IfcId id, 
			QGuid globalId_1,
			List<string> data)
		{
			string ps;
			bool succeeded = true;
			// A short list is padded with "$", so a record with only six strings has its later
			// attributes parsed from "$" instead of throwing on a missing index.
			ps = 1 < data.Count ? data[1] : "$";
			// On a parse failure the error is reported, the whole result is marked failed and the
			// attribute falls back to a Null entry, so the remaining attributes are still read;
			// the same pattern repeats for each attribute below.
			if (!ImportIO.TryFromIfcString(ps, out Entry<IfcId> ownerHistory_2)) { succeeded = false; Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ps); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);  }
			ps = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ps, out Entry<IfcId> name_3)) { succeeded = false; Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ps); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);  }
			ps = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(ps, out Entry<IfcId> description_4)) { succeeded = false; Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ps); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);  }
			ps = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(ps, out Entry<IfcId> applicableOccurrence_5)) { succeeded = false; Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ps); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);  }
			ps = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(ps, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { succeeded = false; Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ps); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);  }
			ps = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(ps, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { succeeded = false; Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ps); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);  }
			ps = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(ps, out Entry<IfcId> tag_8)) { succeeded = false; Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ps); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);  }
			ps = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(ps, out Entry<IfcId> elementType_9)) { succeeded = false; Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ps); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);  }
			ps = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(ps, out Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10)) { succeeded = false; Handle(Messages.Type.Error, "IfcSanitaryTerminalType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcSanitaryTerminalTypeEnum> from " + ps); predefinedType_10 = new Entry<IfcSanitaryTerminalTypeEnum>(DataEntry.Null, IfcSanitaryTerminalTypeEnum.NULL);  }
			// The object is built and registered even when succeeded is false, carrying the Null
			// fallbacks, so callers must check parseSucceeded to know whether the record is
			// complete.
			return (succeeded, new IfcSanitaryTerminalType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the attributes in the order the parser reads them; the attributes written with
		/// SelectToIfcString are given the database for their output, while the lists, OwnerHistory
		/// and the enum are written directly.
		/// </summary>
		public override string ToString() => 
			IfcId.ToIfcString() + "= IFCSANITARYTERMINALTYPE(" +
			GlobalId.ToIfcString() + "," +
			OwnerHistory.ToIfcString() + "," +
			Name.SelectToIfcString(Database) + "," +
			Description.SelectToIfcString(Database) + "," +
			ApplicableOccurrence.SelectToIfcString(Database) + "," +
			HasPropertySets.ToIfcString() + "," +
			RepresentationMaps.ToIfcString() + "," +
			Tag.SelectToIfcString(Database) + "," +
			ElementType.SelectToIfcString(Database) + "," +
			PredefinedType.ToIfcString() + 
			");";

		/// <summary>
		/// Adds no references of its own, because PredefinedType is an enum, so the base's list is
		/// passed on unchanged.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var ifcAny in base.ReferencedIfcIds())
				yield return ifcAny;
		}

		/// <summary>
		/// Recreates this object in other, translating its own id and each referenced id through
		/// map while keeping the same GlobalId; the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_0 = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			// An enum value has no ids to translate, so it is carried over as is.
			var predefinedType_10 = PredefinedType;
			new IfcSanitaryTerminalType(other, id_0, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Equal data also requires the same GlobalId and OwnerHistory, which SameContent leaves
		/// out.
		/// </summary>
		public override bool SameData(IIfcBase item) => item != null && item is IfcSanitaryTerminalType y && GlobalId == y.GlobalId && OwnerHistory == y.OwnerHistory && SameContent(y);

		/// <summary>
		/// Compares attribute values only. HasPropertySets uses the set comparison, matching the
		/// set-based hashing in ComputeContentHash, while RepresentationMaps uses ContentEquals.
		/// </summary>
		public override bool SameContent(IIfcBase item) => item != null && item is IfcSanitaryTerminalType y && 
			Name == y.Name &&
			Description == y.Description &&
			ApplicableOccurrence == y.ApplicableOccurrence &&
			HasPropertySets.ContentEqualsExpressSet(y.HasPropertySets) &&
			RepresentationMaps.ContentEquals(y.RepresentationMaps) &&
			Tag == y.Tag &&
			ElementType == y.ElementType &&
			PredefinedType == y.PredefinedType;

		/// <summary>
		/// Folds the attributes that SameContent compares into a CRC-32 in the same order, so the
		/// hash covers exactly what SameContent checks.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, 
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcId> elementType_9,
			Entry<IfcSanitaryTerminalTypeEnum> predefinedType_10)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
			ImportExtensions.Add(crc32, representationMaps_7);
			ImportIO.Add(crc32, tag_8);
			ImportIO.Add(crc32, elementType_9);
			// The enum adds its Data tag first and its value byte only when Data is Value, so
			// entries without a value are told apart by their tag alone.
			crc32.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc32.Add((byte)predefinedType_10.Value);
			return crc32.Inverse;
		}

		/// <summary>
		/// This type is not an add-on to any other object, so it names none.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Follows the same attribute order as ComputeContentHash but passes this object's database
		/// with each reference, so ImportDeepComparison can hash what the reference points to; the
		/// add-ons filed under this IfcId are hashed last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)this.Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)this.Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)this.Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc32, this.Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)this.Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)this.Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)this.Database, ElementType, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc32.Add((byte)PredefinedType.Value);
			// With no addOns map, or no entry for this id, consider is null, and that null is what
			// gets hashed as the add-on set.
			var consider = addOns != null && addOns.TryGetValue(IfcId, out var values) ? values : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, consider, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Checks the same attributes in the same order as DeepHash and returns false at the first
		/// difference; each side resolves references in its own database with its own add-on map,
		/// so the two objects may live in different databases.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null || !(item is IfcSanitaryTerminalType typed))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, Name, thisAddOns, (IfcDataStorage)typed.Database, typed.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, Description, thisAddOns, (IfcDataStorage)typed.Database, typed.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)typed.Database, typed.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, HasPropertySets, thisAddOns, typed.Database, typed.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, RepresentationMaps, thisAddOns, (IfcDataStorage)typed.Database, typed.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, Tag, thisAddOns, (IfcDataStorage)typed.Database, typed.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, ElementType, thisAddOns, (IfcDataStorage)typed.Database, typed.ElementType, itemAddOns))
				return false;
			// Enums hold no references, so plain equality is enough here.
			if (PredefinedType != typed.PredefinedType)
				return false;
			// Add-on lists are looked up per side by each object's own IfcId and compared last,
			// with null standing for a missing entry.
			var consider = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var values) ? values : null;
			var itemConsider = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var itemValues) ? itemValues : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, consider, thisAddOns, typed.Database, itemConsider, itemAddOns, true);
		}
	}
}
