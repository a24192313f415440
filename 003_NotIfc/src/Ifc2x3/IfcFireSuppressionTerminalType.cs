/*
 * Models one fire suppression terminal type entity in an IfcDatabase: the inherited flow terminal
 * type attributes plus a PredefinedType enum entry. An object comes from parsing a STEP attribute
 * list in TryFireSuppressionTerminalTypeFromIfcString, from Spawn with a fresh id, or from
 * AddCopyTo into another database. Every one of these paths ends in the public constructor, which
 * computes the content hash and then calls AddToDatabase. ToString writes the attributes back in
 * the order they are parsed. SameContent, ComputeContentHash, DeepHash and DeepEquals cover the
 * same attributes, leaving out GlobalId and OwnerHistory, and use the set variants for
 * HasPropertySets and the plain ones for RepresentationMaps.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	using IfcIds = System.Collections.Generic.IEnumerable<IfcId>;
	
	/// <summary>
	/// IfcFireSuppressionTerminalType
	/// 
	/// NotIfc attributes:
	/// (specified)      GlobalId
	/// (specified)      OwnerHistory
	/// (optional)       Name
	/// (optional)       Description
	/// (optional)       ApplicableOccurrence
	/// (optional)       HasPropertySets
	/// (optional)       RepresentationMaps
	/// (optional)       Tag
	/// (optional)       ElementType
	/// (entity)         PredefinedType
	/// </summary>
	public sealed class IfcFireSuppressionTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// Held here, not in the base; it reaches the content hash only through the contentHash
		/// argument that the public constructor computes and passes down.
		/// </summary>
		public readonly Entry<IfcFireSuppressionTerminalTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcFireSuppressionTerminalType;
			
		}

		/// <summary>
		/// Computes the hash from the eight content attributes before the base constructor runs,
		/// because the base takes the hash as an argument; GlobalId and OwnerHistory are not part
		/// of it.
		/// </summary>
		public IfcFireSuppressionTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10)
				: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs after the private constructor has set PredefinedType, so the object is complete
			// when it is added; the private constructor alone never adds it.
			AddToDatabase();
		}

		private IfcFireSuppressionTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10, uint contentHash)
				: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		public static IfcFireSuppressionTerminalType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10)
		{
			// Spawn refuses a GUID the database already maps to an id, throwing before any object
			// is built.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new System.Exception("IfcFireSuppressionTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// The new id is one above the current maximum, e.g. a maximum of 41 gives 42; the
			// public constructor then adds the object.
			return new IfcFireSuppressionTerminalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Index 0 of data is not read, because GlobalId arrives already parsed as globalId_1. A
		/// failed attribute is logged through Messages.Handle and replaced by a null entry, and
		/// parsing goes on; the object is still constructed, and so added to the database, with a
		/// false first tuple element.
		/// </summary>
		public static ValueTuple<bool, IfcBase> TryFireSuppressionTerminalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string value;
			// Attributes past the end of data are treated as "$", the STEP mark for an unset
			// value, instead of indexing out of range; a 5-item list leaves indexes 5 to 9 read as
			// "$".
			bool conversionSuccess = true;			value = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> ownerHistory_2))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				// A failed reference falls back to a Null entry holding IfcId.Null; the same
				// pattern repeats for each attribute below.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> name_3))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> description_4))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> applicableOccurrence_5))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
				// Collection attributes fall back to a Null entry wrapping
				// ImportIO.EmptyIfcIdCollection rather than a null reference.
				hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}			value = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
				representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}			value = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> tag_8))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> elementType_9))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcFireSuppressionTerminalTypeEnum> from " + value);
				// The enum fallback pairs DataEntry.Null with the NULL member.
				predefinedType_10 = new Entry<IfcFireSuppressionTerminalTypeEnum>(DataEntry.Null, IfcFireSuppressionTerminalTypeEnum.NULL);
			}
			// conversionSuccess is false if any single attribute failed; the object is built
			// either way.
			return (conversionSuccess, new IfcFireSuppressionTerminalType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		override public string ToString()
		{
			// Writes the attributes in the order the parser reads them; Name, Description,
			// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
			// Database, the rest through ToIfcString.
			return (ImportIO.ToIfcString(this.IfcId) + "= IFCFIRESUPPRESSIONTERMINALTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");");
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			 // PredefinedType holds an enum, not an id, so this type adds no references beyond the
			 // base's.
			 return base.ReferencedIfcIds();
		}
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			// Each id, including each id inside an entry, is looked up in map through IfcIdCopy to
			// find its counterpart in other.
			IfcId newId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> newName_3 = Name.IfcIdCopy(map);
			Entry<IfcId> newDescription_4 = Description.IfcIdCopy(map);
			Entry<IfcId> newApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> newHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> newRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> newTag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> newElementType_9 = ElementType.IfcIdCopy(map);
	
			// GlobalId and PredefinedType carry over unchanged, since neither holds an IfcId. The
			// result is not kept because the public constructor adds the copy to other itself.
			new IfcFireSuppressionTerminalType(other, newId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newApplicableOccurrence_5, newHasPropertySets_6, newRepresentationMaps_7, newTag_8, newElementType_9, PredefinedType);
		}

		public override bool SameData(IIfcBase item)
		{
			// GlobalId and OwnerHistory must both match before SameContent checks the rest.
			if (item != null && item is IfcFireSuppressionTerminalType other) 
			{
				if(GlobalId == other.GlobalId)
				if (OwnerHistory == other.OwnerHistory)
				{
					return SameContent(other);
				}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcFireSuppressionTerminalType other) 
			{
				// Checks the attributes that ComputeContentHash feeds, so objects equal here also
				// get equal content hashes. Because the class is sealed, is already pins the exact
				// type and no ClassId check is needed.
				if (Name == other.Name)
				if (Description == other.Description)
				if (ApplicableOccurrence == other.ApplicableOccurrence)
				if (HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
				if (RepresentationMaps.ContentEquals(other.RepresentationMaps))
				if (Tag == other.Tag)
				if (ElementType == other.ElementType)
				if (PredefinedType == other.PredefinedType)
				{
					return true;
				}
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10)
		{
			// Attributes go into the CRC in a fixed order; reordering them changes the hash of
			// every object.
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The enum adds its Data tag as a byte, and adds its value byte only when Data is
			// Value, so every Null entry hashes the same whatever value it carries.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			// Unlike ComputeContentHash, referenced attributes are hashed through the Database by
			// AddDeepHash with addOns passed along; HasPropertySets again uses the set variant.
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			// PredefinedType has no reference to follow, so it is hashed exactly as in
			// ComputeContentHash.
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);

			List<IfcId> addOns_0;
			// Looks up add-ons under this object's IfcId; a null addOns map or a missing key gives
			// null, which is still passed on.
			var addOnsFromThis = (addOns is not null) && addOns.TryGetValue(this.IfcId, out addOns_0) ? addOns_0 : null;
			// The add-ons are hashed as a set and folded in after the attributes.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsFromThis, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is IfcFireSuppressionTerminalType other) 
			{
				// Compares in the same order as DeepHash and returns false at the first
				// difference; each side's references are resolved in its own database.
				if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
				// PredefinedType is compared directly, as it holds no reference.
				if (!(PredefinedType == other.PredefinedType)) return false;

				List<IfcId> addOns_0;
				// Each side looks up its add-ons in its own map under its own IfcId; a null map or
				// a missing key gives null.
				var addOnsFromThis = (thisAddOns is not null) && thisAddOns.TryGetValue(this.IfcId, out addOns_0) ? addOns_0 : null;

				List<IfcId> addOns_1;
				var addOns2FromThis = (itemAddOns is not null) && itemAddOns.TryGetValue(other.IfcId, out addOns_1) ? addOns_1 : null;

				// The final result is whether the two add-on lists are equal as sets.
				return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsFromThis, thisAddOns, other.Database, addOns2FromThis, itemAddOns, true);

			}
			return false;
		}

	}
}
