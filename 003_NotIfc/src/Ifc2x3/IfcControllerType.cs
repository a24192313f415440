/*
 * Represents an IFC2x3 controller type record held in an IfcDatabase, adding only a PredefinedType
 * enum to the attributes of its base type. A record enters a database by one of three routes.
 * TryControllerTypeFromIfcString parses the attribute strings of one imported line, Spawn creates
 * a fresh record under a new id, and AddCopyTo rebuilds the record in another database with
 * remapped references. Each of these goes through the public constructor, which computes a content
 * hash before the base constructor runs and then calls AddToDatabase. ToString writes the record
 * back as an IFCCONTROLLERTYPE line, and SameData, SameContent, DeepHash and DeepEquals compare
 * records at shallow and deep levels.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Convert = System.Convert;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Electronic controller type definition information necessary for a computer, microprocessor, drive or controller type of device. IFC definition [25-12-2024]: A type of controller that is described as a specific style or model by the manufacturer. Attribute definition (IFC Release: IFC2x3): PredefinedType: Preset types for different types of controllers.Default: .NOTDEFINED (this is applied when the established behaviour is overridden by rule, see comment above).HISTORY: New attribute in IFC2x2 Addendum 1. [New attribute added at 2x2 Add 1 release.]
	/// </summary>
	public sealed class IfcControllerType : IfcDistributionControlElementType
	{
		/// <summary>
		/// Entry pairs a Data tag with the enum Value; hashing and comparison rely on the tag to
		/// tell a set value from a null one.
		/// </summary>
		public readonly Entry<IfcControllerTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcControllerType; }

		/// <summary>
		/// The content hash covers every attribute except GlobalId and OwnerHistory, so records
		/// that differ only in those two share a hash; AddToDatabase runs after the private
		/// constructor has set PredefinedType.
		/// </summary>
		public IfcControllerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcControllerTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{ AddToDatabase(); }

		/// <summary>
		/// Sets fields without registering the object, which is why the public constructor calls
		/// AddToDatabase afterwards.
		/// </summary>
		private IfcControllerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcControllerTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		public static IfcControllerType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcControllerTypeEnum> predefinedType_10)
		{
			// A record with the same GlobalId already in the database makes Spawn throw rather
			// than add a second one; no lookup by content is made here.
			if (db.GetIfcIdForGuid(globalId_1) is IfcId) throw new Exception("IfcControllerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum, e.g. 41 when the highest id is 40, and
			// the public constructor adds the record to db.
			return new IfcControllerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// data holds the attribute strings of one line in order; index 0 belongs to globalId_1,
		/// which arrives already parsed, so parsing starts at index 1. A failed attribute clears
		/// good and is replaced by a null entry, but parsing goes on and the record is still built
		/// and added to the database, so the caller must check good.
		/// </summary>
		public static (bool good, IfcBase value) TryControllerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool good_4 = true;

			string s;
			// An index past the end of data is read as "$", so a short list does not throw on
			// indexing.
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				good_4 = false;
				// The message names the record's id and the raw text, and parsing continues with
				// the next attribute.
				Messages.Handle(Messages.Type.Error, "IfcControllerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcControllerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcControllerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcControllerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcControllerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcControllerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcControllerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcControllerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcControllerTypeEnum> predefinedType_10))
			{
				good_4 = false;
				Messages.Handle(Messages.Type.Error, "IfcControllerType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcControllerTypeEnum> from " + s);
				predefinedType_10 = new Entry<IfcControllerTypeEnum>(DataEntry.Null, IfcControllerTypeEnum.NULL);
			}

			// good_4 is false if any of the nine attributes failed; the record is constructed
			// either way.
			return (good_4, new IfcControllerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Name, Description, ApplicableOccurrence, Tag and ElementType are written through
		/// SelectToIfcString with the database, while GlobalId, OwnerHistory, the two lists and
		/// PredefinedType are written directly, all joined by commas in schema order.
		/// </summary>
		public override string ToString() { return IfcId.ToIfcString() + "= IFCCONTROLLERTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }

		/// <summary>
		/// PredefinedType holds no ids, so the referenced ids are exactly those of the base type.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId r in base.ReferencedIfcIds()) yield return r;
		}

		/// <summary>
		/// Id attributes, including the record's own id, are translated through map; GlobalId and
		/// PredefinedType carry over unchanged, and the public constructor adds the new record to
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newIfcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> newName = Name.IfcIdCopy(map);
			Entry<IfcId> newDescription = Description.IfcIdCopy(map);
			Entry<IfcId> newApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> newHasPropertySets = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> newRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> newTag = Tag.IfcIdCopy(map);
			Entry<IfcId> newElementType = ElementType.IfcIdCopy(map);
			new IfcControllerType(other, newIfcId, GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
		}

		/// <summary>
		/// Adds to SameContent the two attributes left out of the content hash, GlobalId and
		/// OwnerHistory.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is null) return false;
			if (!(item is IfcControllerType that)) return false;
			if (GlobalId != that.GlobalId) return false;
			if (OwnerHistory != that.OwnerHistory) return false;
			return SameContent(that);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			if (!(item is IfcControllerType that)) return false;
			if (Name != that.Name) return false;
			if (Description != that.Description) return false;
			if (ApplicableOccurrence != that.ApplicableOccurrence) return false;
			// HasPropertySets uses the set comparison and RepresentationMaps uses ContentEquals,
			// the same split ComputeContentHash makes with AddExpressSet and Add.
			if (!HasPropertySets.ContentEqualsExpressSet(that.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(that.RepresentationMaps)) return false;
			if (Tag != that.Tag) return false;
			if (ElementType != that.ElementType) return false;
			if (PredefinedType != that.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// Covers the same attributes as SameContent, leaving out GlobalId and OwnerHistory.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcControllerTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The enum adds its Data tag byte and, only when the tag is Value, its value byte, so
			// a null PredefinedType adds one byte and a set one adds two.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Returns an empty sequence, so this record names no records it is added on to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Takes the attributes of ComputeContentHash but passes the referenced ones to AddDeepHash
		/// with the database, then mixes in the deep hash of the ids that addOns lists under this
		/// record's id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// A null addOns, or no entry for this id, leaves hasStyles null, and it is passed on
			// to DeepHashExpressSet as is.
			List<IfcId> hasStyles = addOns is null ? null : addOns.TryGetValue(IfcId, out hasStyles) ? hasStyles : null;
			crc.Add(Database.DeepHashExpressSet(hasStyles, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash attribute by attribute, resolving each side in its own database and
		/// add-on map, and ends by comparing the add-on lists found under the two records' ids.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcControllerType that)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, that.Database, that.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, that.Database, that.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, that.Database, that.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, that.Database, that.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, that.Database, that.ElementType, itemAddOns)) return false;
			if (PredefinedType != that.PredefinedType) return false;
			List<IfcId> thisHasStyles = thisAddOns is null ? null : thisAddOns.TryGetValue(IfcId, out thisHasStyles) ? thisHasStyles : null;
			List<IfcId> hasStyles = itemAddOns is null ? null : itemAddOns.TryGetValue(that.IfcId, out hasStyles) ? hasStyles : null;
			return Database.DeepEqualsExpressSet(thisHasStyles, thisAddOns, that.Database, hasStyles, itemAddOns, true);
		}
	}
}
