/*
 * Models a plate type object held in an IfcDatabase: inherited type attributes, including two
 * id-collection attributes, plus an optional predefined-type enum. The public constructor hashes
 * the attributes from Name through PredefinedType, leaving out GlobalId and OwnerHistory, and
 * passes the hash down before registering the object. Spawn, the STEP-field parser and AddCopyTo
 * all create objects through that constructor. HasPropertySets always goes through the ExpressSet
 * variant of each helper, while RepresentationMaps goes through the plain variant. That pairing
 * has to stay the same across the content hash, SameContent, DeepHash and DeepEquals, or objects
 * judged equal could hash differently.
 */
using BigId = System.Int64;
//from file : IFC4_ADD2.exp
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Representation of IFC StepId #5370=IfcPlateType 
	/// With the IFC documentation : 
	///The IfcPlateType defines the in-common attributes, such as type, material, etc. of IfcPlate occurrences which share the same set of properties (typically defined by the corresponding property sets). An IfcPlateType, together with the property sets with an IfcRelDefinesByType relationship, defines a particular type of plate.
	///
	///The following pre-defined types can optionally be assigned to the IfcPlateType.PredefinedType attribute, or to a particular occurrence object using IfcPlate.PredefinedType.
	///
	///* FLATPLATE : A plate-like element with constant thickness that spans and has a load carrying capacity in one and two directions. In this case generally comparatively shallow panels rest on a larger number of closely spaced primary load carrying beams (T-beams) or columns.
	///* CURTAIN_PANEL : A plate element that is rather used for facade systems and spans in vertical direction (transferring the loads to the ground via supporting constructions or the building structure). In this case the cores of this kind of plate are designed to withstand environmental loads acting perpendicular to the panels such as wind or snow loads...
	///* SHEET : A plate element that is curved or free-form and typically spans in one or two directions and transfers the loads to the ground via supporting constructions.
	///* SIDING : A plate-type element that is used as a flexible covering for building walls and that does not usually contribute to the load bearing capacity, such as wood clapboards, vinyl siding material or metal siding material.
	///* USERDEFINED : User-defined predefined type
	///* NOTDEFINED : Undefined predefined type
	///
	///</summary>
	public sealed partial class IfcPlateType : NotIfc.Ifc4x3Add2.IfcBuiltElementType
	{
		/// <summary>
		/// Returns the IfcPlateType tag instead of the base type's, for callers that dispatch on
		/// IfcClassId.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcPlateType; }

		/// <summary>
		/// The enum value only takes part in hashing when the entry's state is Value.
		/// </summary>
		public readonly NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> PredefinedType;

		/// <summary>
		/// ComputeContentHash is evaluated as a chained-constructor argument so the base class
		/// receives the hash. AddToDatabase runs last, after PredefinedType has been stored.
		/// </summary>
		public IfcPlateType(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.IfcId> elementType_9, NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Accepts a precomputed hash and leaves registration to the public constructor.
		/// </summary>
		private IfcPlateType(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.IfcId> elementType_9, NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Rejects a guid that the database already maps to an id. Otherwise it uses MaxIfcId() + 1
		/// as the new id; for example, a maximum of 5369 yields 5370.
		/// </summary>
		public static NotIfc.Ifc4x3Add2.IfcPlateType Spawn(NotIfc.Ifc4x3Add2.IfcDatabase db, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.IfcId> elementType_9, NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcPlateType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new NotIfc.Ifc4x3Add2.IfcPlateType(db, new NotIfc.IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}


		/// <summary>
		/// Parses attributes from index 1 up to index 9; index 0 is skipped because the guid comes
		/// in already parsed. Any failed field is logged, replaced by a Null entry, and marks the
		/// result false. The entity is still built and registered either way.
		/// </summary>
		public static (bool,NotIfc.Ifc4x3Add2.IfcBase) TryPlateTypeFromIfcString(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool result = true;
			string entryStr;
			// A short list fills every absent position with "$", the STEP unset marker; for
			// example, a Count of 7 makes indices 7, 8 and 9 read "$".
			entryStr = 1 < data.Count ? data[1] : "$";
			NotIfc.Entry<NotIfc.IfcId> ownerHistory_2;
			if (!entryStr.TryFromIfcString(out ownerHistory_2)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); ownerHistory_2 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 2 < data.Count ? data[2] : "$";
			NotIfc.Entry<NotIfc.IfcId> name_3;
			if (!entryStr.TryFromIfcString(out name_3)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); name_3 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 3 < data.Count ? data[3] : "$";
			NotIfc.Entry<NotIfc.IfcId> description_4;
			if (!entryStr.TryFromIfcString(out description_4)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); description_4 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 4 < data.Count ? data[4] : "$";
			NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5;
			if (!entryStr.TryFromIfcString(out applicableOccurrence_5)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); applicableOccurrence_5 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 5 < data.Count ? data[5] : "$";
			NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6;
			// The fallback for a collection holds ImportIO.EmptyIfcIdCollection rather than a null
			// collection, so code that iterates the value still gets a list.
			if (!entryStr.TryFromIfcString(out hasPropertySets_6)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entryStr); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>(NotIfc.DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			entryStr = 6 < data.Count ? data[6] : "$";
			NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7;
			if (!entryStr.TryFromIfcString(out representationMaps_7)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entryStr); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>(NotIfc.DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			entryStr = 7 < data.Count ? data[7] : "$";
			NotIfc.Entry<NotIfc.IfcId> tag_8;
			if (!entryStr.TryFromIfcString(out tag_8)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); tag_8 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 8 < data.Count ? data[8] : "$";
			NotIfc.Entry<NotIfc.IfcId> elementType_9;
			if (!entryStr.TryFromIfcString(out elementType_9)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); elementType_9 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			// PredefinedType is the tenth attribute, at index 9, one position later than on the
			// plate occurrence because of ElementType.
			entryStr = 9 < data.Count ? data[9] : "$";
			NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> predefinedType_10;
			if (!entryStr.TryFromIfcString(out predefinedType_10)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcPlateTypeEnum> from " + entryStr); predefinedType_10 = new Entry<IfcPlateTypeEnum>(DataEntry.Null, IfcPlateTypeEnum.NULL); }
			// The returned entity is already in the database, even when the flag is false.
			return (result, new NotIfc.Ifc4x3Add2.IfcPlateType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		public override string ToString()
		{
			// The output order matches the parsing order. The two collections are written with
			// ToIfcString, while the select-typed fields use SelectToIfcString with the Database.
			return IfcId.ToIfcString() + "= IFCPLATETYPE("
 + global::ImportIO.ToIfcString(GlobalId) + ","
 + OwnerHistory.ToIfcString() + ","
 + Name.SelectToIfcString(Database) + ","
 + Description.SelectToIfcString(Database) + ","
 + ApplicableOccurrence.SelectToIfcString(Database) + ","
 + HasPropertySets.ToIfcString() + ","
 + RepresentationMaps.ToIfcString() + ","
 + Tag.SelectToIfcString(Database) + ","
 + ElementType.SelectToIfcString(Database) + ","
 + PredefinedType.ToIfcString() + ");";
		}

		/// <summary>
		/// The enum adds no references of its own, so the base list is returned as is.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Maps this entity's own id and each reference or collection of references through map,
		/// keeping GlobalId and PredefinedType as they are. Construction registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, NotIfc.Ifc4x3Add2.IfcDatabase other)
		{
			NotIfc.IfcId id = NotIfc.SharedExtensions.IfcIdCopy(this.IfcId, map);
			var newOwnerHistory_2 = NotIfc.ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var newName_3 = NotIfc.ImportExtensions.IfcIdCopy(Name, map);
			var newDescription_4 = NotIfc.ImportExtensions.IfcIdCopy(Description, map);
			var newApplicableOccurrence_5 = NotIfc.ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			// Both collections are remapped element by element through the same map as the single
			// references.
			var newHasPropertySets_6 = NotIfc.ImportExtensions.IfcIdCopy(HasPropertySets, map);
			var newRepresentationMaps_7 = NotIfc.ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			var newTag_8 = NotIfc.ImportExtensions.IfcIdCopy(Tag, map);
			var newElementType_9 = NotIfc.ImportExtensions.IfcIdCopy(ElementType, map);
			new NotIfc.Ifc4x3Add2.IfcPlateType(other, id, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newApplicableOccurrence_5, newHasPropertySets_6, newRepresentationMaps_7, newTag_8, newElementType_9, PredefinedType);
		}

		/// <summary>
		/// Extends SameContent with GlobalId and OwnerHistory, the two attributes the content hash
		/// leaves out.
		/// </summary>
		public override bool SameData(NotIfc.IIfcBase item)
		{
			if (item is null) return false;
			var itemA = item as NotIfc.Ifc4x3Add2.IfcPlateType;
			if (itemA is null) return false;
			if (!(GlobalId == itemA.GlobalId)) return false;
			if (!(OwnerHistory == itemA.OwnerHistory)) return false;
			return SameContent(itemA);
		}

		/// <summary>
		/// Single references are compared by stored IfcId, with no lookup of the referenced
		/// entities. HasPropertySets uses the set-style comparison and RepresentationMaps the plain
		/// one, matching the hash helpers.
		/// </summary>
		public override bool SameContent(NotIfc.IIfcBase item)
		{
			if (item is null) return false;
			var itemA = item as NotIfc.Ifc4x3Add2.IfcPlateType;
			if (itemA is null) return false;
			if (!(Name == itemA.Name)) return false;
			if (!(Description == itemA.Description)) return false;
			if (!(ApplicableOccurrence == itemA.ApplicableOccurrence)) return false;
			// Paired with AddExpressSet in ComputeContentHash. Changing one without the other
			// would let SameContent and the hash disagree.
			if (!NotIfc.ImportExtensions.ContentEqualsExpressSet(HasPropertySets, itemA.HasPropertySets)) return false;
			if (!NotIfc.ImportExtensions.ContentEquals(RepresentationMaps, itemA.RepresentationMaps)) return false;
			if (!(Tag == itemA.Tag)) return false;
			if (!(ElementType == itemA.ElementType)) return false;
			if (!(PredefinedType == itemA.PredefinedType)) return false;
			return true;
		}

		/// <summary>
		/// Hashes the eight content attributes in constructor order into a CRC32 and returns
		/// result.Inverse.
		/// </summary>
		private static uint ComputeContentHash(NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> representationMaps_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.IfcId> elementType_9, NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> predefinedType_10)
		{
			Obtevia.Crc32 result = new Obtevia.Crc32();
			ImportIO.Add(result, name_3);
			ImportIO.Add(result, description_4);
			ImportIO.Add(result, applicableOccurrence_5);
			// Uses the set variant for HasPropertySets and the plain Add for RepresentationMaps,
			// the same pairing used in SameContent.
			ImportExtensions.AddExpressSet(result, hasPropertySets_6);
			ImportExtensions.Add(result, representationMaps_7);
			ImportIO.Add(result, tag_8);
			ImportIO.Add(result, elementType_9);
			// The state byte is always hashed, and the enum byte only for the Value state. Entries
			// that are not Value are therefore hashed by their state alone.
			result.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) result.Add((byte)predefinedType_10.Value);
			return result.Inverse;
		}

		/// <summary>
		/// A plate type is never an add-on to another entity.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> AddOnTo()
		{
			return Enumerable.Empty<NotIfc.IfcId>();
		}

		/// <summary>
		/// Hashes each reference through the Database so the referenced content can contribute,
		/// excluding GlobalId and OwnerHistory as the content hash does. The add-ons linked to this
		/// id are mixed in at the end.
		/// </summary>
		public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 result = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(result, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, ApplicableOccurrence, addOns);
			// Uses the set-style deep hash, which must stay paired with DeepEqualsExpressSet in
			// DeepEquals.
			ImportDeepComparison.AddDeepHashExpressSet(result, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, ElementType, addOns);
			result.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == NotIfc.DataEntry.Value) result.Add((byte)PredefinedType.Value);
			// Passes null as the add-on list when the dictionary is null or holds no entry for
			// this id.
			List<NotIfc.IfcId> linkedAddOns = addOns != null && addOns.TryGetValue(IfcId, out linkedAddOns) ? linkedAddOns : null;
			result.Add(NotIfc.SharedDeepComparison.DeepHashExpressSet(Database, linkedAddOns, addOns, true));
			return result.Inverse;
		}

		/// <summary>
		/// Follows DeepHash attribute by attribute, resolving each side in its own Database. The
		/// enum entries are compared directly.
		/// </summary>
		public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			var itemA = item as NotIfc.Ifc4x3Add2.IfcPlateType;
			if (itemA is null) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemA.Database, itemA.Name, itemAddOns)) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemA.Database, itemA.Description, itemAddOns)) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, itemA.Database, itemA.ApplicableOccurrence, itemAddOns)) return false;
			// The set-style deep comparison, paired with AddDeepHashExpressSet in DeepHash.
			if (!NotIfc.ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, itemA.Database, itemA.HasPropertySets, itemAddOns)) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, itemA.Database, itemA.RepresentationMaps, itemAddOns)) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemA.Database, itemA.Tag, itemAddOns)) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, itemA.Database, itemA.ElementType, itemAddOns)) return false;
			if (PredefinedType != itemA.PredefinedType) return false;
			// Looks up each side's add-ons in its own dictionary by its own id, since the same
			// object can have different ids in the two databases.
			List<NotIfc.IfcId> linkedAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out linkedAddOns) ? linkedAddOns : null;
			List<NotIfc.IfcId> itemALinkedAddOns = itemAddOns != null && itemAddOns.TryGetValue(itemA.IfcId, out itemALinkedAddOns) ? itemALinkedAddOns : null;
			if (!NotIfc.SharedDeepComparison.DeepEqualsExpressSet(Database, linkedAddOns, thisAddOns, itemA.Database, itemALinkedAddOns, itemAddOns, true)) return false;
			return true;
		}
	}
}
