/*
 * Holds one air terminal type record inside an IfcDatabase, adding a predefined type enum to the
 * fields that the flow terminal type base class keeps. Objects are made in one of three ways: by
 * Spawn with a fresh id, by parsing a list of STEP attribute strings, or by AddCopyTo when copying
 * into another database. Each way ends in the public constructor, which computes a CRC32 content
 * hash and then calls AddToDatabase. ToString writes the record back out in the same attribute
 * order the parser reads. SameData and SameContent compare field values directly, while DeepHash
 * and DeepEquals follow references through the database, including add-on lists keyed by the
 * object's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	public sealed class IfcAirTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// Entry pairs a DataEntry state with a value, and code below reads Value only when Data is
		/// DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcAirTerminalTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcAirTerminalType;
		}
		/// <summary>
		/// Passes the hash computed from these same arguments to the private constructor, so the
		/// stored hash always matches the stored fields.
		/// </summary>
		public IfcAirTerminalType(IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcAirTerminalTypeEnum> predefinedType_10):
			this(database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10,
				ComputeContentHash(name_3,
					description_4,
					applicableOccurrence_5,
					hasPropertySets_6,
					representationMaps_7,
					tag_8,
					elementType_9,
					predefinedType_10))
		{
			// Runs only after the private constructor has assigned PredefinedType, so
			// AddToDatabase sees a fully built object; the private constructor never calls it.
			AddToDatabase();
		}
		/// <summary>
		/// Takes a precomputed hash; every field except PredefinedType is handed to the base class.
		/// </summary>
		private IfcAirTerminalType(IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcAirTerminalTypeEnum> predefinedType_10,
			uint contentHash):
			base(database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}
		public static IfcAirTerminalType Spawn(IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcAirTerminalTypeEnum> predefinedType_10)
		{
			// A guid already in the database is rejected with an exception rather than creating a
			// second record for it.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcAirTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum, so if MaxIfcId returns 41 the record
			// gets id 42.
			var ifcId = new IfcId(db.MaxIfcId() + 1);
			return new IfcAirTerminalType(db,
				ifcId,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10);
		}
		/// <summary>
		/// The attribute strings for the record sit at data[1] onward, since the guid arrives
		/// separately as globalId_1. Each parse failure logs an error, clears ok and substitutes a
		/// null entry, and parsing goes on so that every bad attribute is reported. The object is
		/// built and passed to AddToDatabase even when ok is false.
		/// </summary>
		public static (bool,IfcBase) TryAirTerminalTypeFromIfcString(IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			List<string> data)
		{
			var ok = true;

			// A list that is too short is read as if the missing trailing attributes were written
			// as "$". With only 6 entries, for example, str5 through str8 all become "$".
			string str0 = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str0, out Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str0);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string str1 = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str1, out Entry<IfcId> name_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str1);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string str2 = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str2, out Entry<IfcId> description_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str2);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string str3 = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str3, out Entry<IfcId> applicableOccurrence_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str3);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string str4 = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str4, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str4);
				// A failed collection falls back to an empty collection, not a null reference, so
				// later code can enumerate it.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			string str5 = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str5, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str5);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			string str6 = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str6, out Entry<IfcId> tag_8))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str6);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string str7 = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str7, out Entry<IfcId> elementType_9))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str7);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			string str8 = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(str8, out Entry<IfcAirTerminalTypeEnum> predefinedType_10))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcAirTerminalTypeEnum> from " + str8);
				predefinedType_10 = new Entry<IfcAirTerminalTypeEnum>(DataEntry.Null, IfcAirTerminalTypeEnum.NULL);
			}

			return (ok,new IfcAirTerminalType(database,
				id,
				globalId_1,
				ownerHistory_2,
                name_3,
                description_4,
                applicableOccurrence_5,
                hasPropertySets_6,
                representationMaps_7,
                tag_8,
                elementType_9,
				predefinedType_10));
		}
		/// <summary>
		/// The attribute order here must match the indexes used in TryAirTerminalTypeFromIfcString,
		/// or written records will not read back correctly.
		/// </summary>
		public override string ToString()
		{
			var ifcClass = ImportIO.ToIfcString(this.IfcId) + "= IFCAIRTERMINALTYPE(";
			ifcClass += global::ImportIO.ToIfcString(this.GlobalId) + ",";
			ifcClass += ImportIO.ToIfcString(this.OwnerHistory) + ",";
			// Name, Description, ApplicableOccurrence, Tag and ElementType are written through
			// SelectToIfcString with the database, while plain references and collections use
			// ToIfcString.
			ifcClass += ImportIO.SelectToIfcString(this.Name, this.Database) + ",";
			ifcClass += ImportIO.SelectToIfcString(this.Description, this.Database) + ",";
			ifcClass += ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database) + ",";
			ifcClass += ImportIO.ToIfcString(this.HasPropertySets) + ",";
			ifcClass += ImportIO.ToIfcString(this.RepresentationMaps) + ",";
			ifcClass += ImportIO.SelectToIfcString(this.Tag, this.Database) + ",";
			ifcClass += ImportIO.SelectToIfcString(this.ElementType, this.Database) + ",";
			ifcClass += ImportIO.ToIfcString(this.PredefinedType);
			ifcClass += ");";
			return ifcClass;
		}
		/// <summary>
		/// Yields exactly what the base class yields, because PredefinedType holds no id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var o in base.ReferencedIfcIds())
				yield return o;
		}
		/// <summary>
		/// Every id-bearing field is remapped through map, while GlobalId and PredefinedType are
		/// copied unchanged. The copy goes through the public constructor, so it gets its own hash
		/// and AddToDatabase on other. Unlike Spawn, no duplicate guid check is made here.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copy_IfcId = this.IfcId.IfcIdCopy(map);
			var copy_OwnerHistory = this.OwnerHistory.IfcIdCopy(map);
			var copy_Name = this.Name.IfcIdCopy(map);
			var copy_Description = this.Description.IfcIdCopy(map);
			var copy_ApplicableOccurrence = this.ApplicableOccurrence.IfcIdCopy(map);
			var copy_HasPropertySets = this.HasPropertySets.IfcIdCopy(map);
			var copy_RepresentationMaps = this.RepresentationMaps.IfcIdCopy(map);
			var copy_Tag = this.Tag.IfcIdCopy(map);
			var copy_ElementType = this.ElementType.IfcIdCopy(map);
			new IfcAirTerminalType(other,
				copy_IfcId,
				this.GlobalId,
				copy_OwnerHistory,
				copy_Name,
				copy_Description,
				copy_ApplicableOccurrence,
				copy_HasPropertySets,
				copy_RepresentationMaps,
				copy_Tag,
				copy_ElementType,
				this.PredefinedType);
		}
		/// <summary>
		/// Adds guid and owner history equality to SameContent, since both are left out of the
		/// content comparison and the content hash.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcAirTerminalType other && this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory)
				return SameContent(other);
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			// Compares the same fields as ComputeContentHash, using the same split:
			// HasPropertySets goes through the express set variant and RepresentationMaps through
			// the plain one. A change to one method needs the matching change in the other.
			if (item is IfcAirTerminalType other && this.Name == other.Name && this.Description == other.Description && this.ApplicableOccurrence == other.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && this.RepresentationMaps.ContentEquals(other.RepresentationMaps) && this.Tag == other.Tag && this.ElementType == other.ElementType && this.PredefinedType == other.PredefinedType)
				return true;
			return false;
		}
		/// <summary>
		/// Leaves out the guid and owner history, so two records that differ only in those fields
		/// get the same hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcAirTerminalTypeEnum> predefinedType_10)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(applicableOccurrence_5);
			crc32.AddExpressSet(hasPropertySets_6);
			crc32.Add(representationMaps_7);
			crc32.Add(tag_8);
			crc32.Add(elementType_9);
			// The enum adds its state byte, plus a value byte only when a value is present, so a
			// null PredefinedType contributes exactly one byte.
			crc32.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc32.Add((byte)predefinedType_10.Value);
			return crc32.Inverse;
		}
		/// <summary>
		/// Returns an empty sequence, so this type is never listed as an add-on of any other
		/// object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Referenced fields are hashed through the database and addOns by AddDeepHash, not from
		/// the raw id values. The enum is hashed the same way as in ComputeContentHash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(this.Database, this.Name, addOns);
			crc32.AddDeepHash(this.Database, this.Description, addOns);
			crc32.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
			crc32.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
			crc32.AddDeepHash(this.Database, this.RepresentationMaps, addOns);
			crc32.AddDeepHash(this.Database, this.Tag, addOns);
			crc32.AddDeepHash(this.Database, this.ElementType, addOns);
			crc32.Add((byte)this.PredefinedType.Data);
			if (this.PredefinedType.Data == DataEntry.Value)
				crc32.Add((byte)this.PredefinedType.Value);
			// expand result with ifcAddOnSource
            var haveAddOns = addOns != null;
            // If addOns is null or has no entry for this id, a null source list is passed on.
            var ifcAddOnSource = (haveAddOns && addOns.TryGetValue(this.IfcId, out var tmpIfcAddOnSource)) ? tmpIfcAddOnSource : null;
            // Folds the hash of this object's add-on list into the result, so the same fields with
            // different add-ons give a different deep hash.
            crc32.Add(this.Database.DeepHashExpressSet(ifcAddOnSource,addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Checks fields in the same order as DeepHash and returns false at the first mismatch.
		/// Only the enum is compared by value.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			// An object of any other type is never deep-equal, even if it shares fields through
			// the base class.
			if (!(item is IfcAirTerminalType other))
				return false;
			if (!this.Database.DeepEquals(this.Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!this.Database.DeepEquals(this.Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!this.Database.DeepEquals(this.ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
				return false;
			if (!this.Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
				return false;
			if (!this.Database.DeepEquals(this.RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
				return false;
			if (!this.Database.DeepEquals(this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				return false;
			if (!this.Database.DeepEquals(this.ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
				return false;
			if (this.PredefinedType != other.PredefinedType)
				return false;
			// expand result with ifcAddOnSource and sourced
            var thisHaveAddOns = thisAddOns != null;
            // Each side looks up its add-on list under its own id in its own dictionary, because
            // the two objects may live in different databases with different ids.
            var thisIfcAddOnSource = (thisHaveAddOns && thisAddOns.TryGetValue(this.IfcId, out var tmpThisIfcAddOnSource)) ? tmpThisIfcAddOnSource : null;
            var otherHaveAddOns = itemAddOns != null;
            var otherIfcAddOnSource = (otherHaveAddOns && itemAddOns.TryGetValue(other.IfcId, out var tmpOtherIfcAddOnSource)) ? tmpOtherIfcAddOnSource : null;
            // The last check compares the two add-on lists as sets, so the records are equal only
            // if their add-ons match as well.
            if (!this.Database.DeepEqualsExpressSet(thisIfcAddOnSource, thisAddOns, other.Database, otherIfcAddOnSource, itemAddOns, true))
                return false;
			return true;
		}
	}
}
