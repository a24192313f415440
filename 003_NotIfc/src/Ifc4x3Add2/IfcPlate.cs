/*
 * Models a plate occurrence held in an IfcDatabase: the inherited element attributes plus one
 * optional predefined-type enum. Every public construction path computes a CRC32 content hash over
 * the attributes from Name through PredefinedType, leaving out GlobalId and OwnerHistory. The
 * private constructor then stores the enum, and the public constructor registers the finished
 * object with AddToDatabase. Spawn mints the next free id for a guid not yet present,
 * TryPlateFromIfcString builds an instance from split STEP fields, and AddCopyTo rebuilds one in
 * another database. Shallow comparison (SameData, SameContent) and deep comparison (DeepHash,
 * DeepEquals) cover the same attribute list as the content hash.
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
	/// Representation of IFC StepId #5368=IfcPlate 
	/// With the IFC documentation : 
	///The IfcPlate is one type of IfcBuildingElement specifically used for surfaces support construction, represented mostly in the way of a flat surface.
	///
	///The following pre-defined types are provided by the IfcPlateTypeEnum:
	///* FLATPLATE : A plate-like element with constant thickness that spans and has a load carrying capacity in one and two directions. In this case generally comparatively shallow panels rest on a larger number of closely spaced primary load carrying beams (T-beams) or columns.
	///* CURTAIN_PANEL : A plate element that is rather used for facade systems and spans in vertical direction (transferring the loads to the ground via supporting constructions or the building structure). In this case the cores of this kind of plate are designed to withstand environmental loads acting perpendicular to the panels such as wind or snow loads...
	///* SHEET : A plate element that is curved or free-form and typically spans in one or two directions and transfers the loads to the ground via supporting constructions.
	///* SIDING : A plate-type element that is used as a flexible covering for building walls and that does not usually contribute to the load bearing capacity, such as wood clapboards, vinyl siding material or metal siding material.
	///* USERDEFINED : User-defined predefined type
	///* NOTDEFINED : Undefined predefined type
	/// </summary>
	public sealed partial class IfcPlate : NotIfc.Ifc4x3Add2.IfcBuiltElement
	{
		/// <summary>
		/// Reports the concrete kind tag, overriding the base element's, so code that switches on
		/// IfcClassId sees IfcPlate rather than the inherited kind.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcPlate; }

		/// <summary>
		/// Besides the enum, the Entry carries a DataEntry state. The enum value only counts when
		/// that state is Value, as the hashing code below shows.
		/// </summary>
		public readonly NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> PredefinedType;

		/// <summary>
		/// The hash is computed in the constructor chain because it must reach the base
		/// constructor. AddToDatabase runs in this body, after the private constructor has set
		/// PredefinedType, so the object is complete when it is registered.
		/// </summary>
		public IfcPlate(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> objectType_5, NotIfc.Entry<NotIfc.IfcId> objectPlacement_6, NotIfc.Entry<NotIfc.IfcId> representation_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes an already computed hash and does not register the object. Only the public
		/// constructor adds it to the database.
		/// </summary>
		private IfcPlate(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> objectType_5, NotIfc.Entry<NotIfc.IfcId> objectPlacement_6, NotIfc.Entry<NotIfc.IfcId> representation_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			this.PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Throws if the guid already maps to an id, so one guid never gets two entities. The new
		/// id is one past the current maximum; for example, a maximum of 5367 gives 5368. The
		/// constructor registers the result.
		/// </summary>
		public static NotIfc.Ifc4x3Add2.IfcPlate Spawn(NotIfc.Ifc4x3Add2.IfcDatabase db, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> objectType_5, NotIfc.Entry<NotIfc.IfcId> objectPlacement_6, NotIfc.Entry<NotIfc.IfcId> representation_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcPlate.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new NotIfc.Ifc4x3Add2.IfcPlate(db, new NotIfc.IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}


		/// <summary>
		/// Reads attributes from data starting at index 1; index 0 is never read because the guid
		/// arrives already parsed. Each field that fails to parse is logged as an error, replaced
		/// by a Null entry, and clears the flag. An entity is still built and registered either
		/// way, and it is returned next to the flag.
		/// </summary>
		public static (bool,NotIfc.Ifc4x3Add2.IfcBase) TryPlateFromIfcString(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool result = true;
			string entryStr;
			// A list that is too short is not an error. Each missing position is parsed as "$",
			// the STEP unset marker; for example, with a Count of 5, indices 5 to 8 all read "$".
			entryStr = 1 < data.Count ? data[1] : "$";
			NotIfc.Entry<NotIfc.IfcId> ownerHistory_2;
			if (!entryStr.TryFromIfcString(out ownerHistory_2)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); ownerHistory_2 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 2 < data.Count ? data[2] : "$";
			NotIfc.Entry<NotIfc.IfcId> name_3;
			if (!entryStr.TryFromIfcString(out name_3)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); name_3 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 3 < data.Count ? data[3] : "$";
			NotIfc.Entry<NotIfc.IfcId> description_4;
			if (!entryStr.TryFromIfcString(out description_4)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); description_4 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 4 < data.Count ? data[4] : "$";
			NotIfc.Entry<NotIfc.IfcId> objectType_5;
			if (!entryStr.TryFromIfcString(out objectType_5)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); objectType_5 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 5 < data.Count ? data[5] : "$";
			NotIfc.Entry<NotIfc.IfcId> objectPlacement_6;
			if (!entryStr.TryFromIfcString(out objectPlacement_6)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); objectPlacement_6 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 6 < data.Count ? data[6] : "$";
			NotIfc.Entry<NotIfc.IfcId> representation_7;
			if (!entryStr.TryFromIfcString(out representation_7)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); representation_7 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 7 < data.Count ? data[7] : "$";
			NotIfc.Entry<NotIfc.IfcId> tag_8;
			if (!entryStr.TryFromIfcString(out tag_8)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryStr); tag_8 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null); }
			entryStr = 8 < data.Count ? data[8] : "$";
			NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> predefinedType_9;
			// The enum fallback pairs the Null state with IfcPlateTypeEnum.NULL, mirroring the
			// IfcId.Null fallbacks used for the reference fields.
			if (!entryStr.TryFromIfcString(out predefinedType_9)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPlate " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcPlateTypeEnum> from " + entryStr); predefinedType_9 = new Entry<IfcPlateTypeEnum>(DataEntry.Null, IfcPlateTypeEnum.NULL); }
			// The constructor registers the entity in the database even when result is false. A
			// caller that drops partial entities must check the flag itself.
			return (result, new NotIfc.Ifc4x3Add2.IfcPlate(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			// Writes the attributes in the same order the parser reads them. Name, Description,
			// ObjectType and Tag go through SelectToIfcString with the Database, so their text can
			// depend on what they refer to. The plain reference fields are written directly.
			return IfcId.ToIfcString() + "= IFCPLATE("
 + global::ImportIO.ToIfcString(GlobalId) + ","
 + OwnerHistory.ToIfcString() + ","
 + Name.SelectToIfcString(Database) + ","
 + Description.SelectToIfcString(Database) + ","
 + ObjectType.SelectToIfcString(Database) + ","
 + ObjectPlacement.ToIfcString() + ","
 + Representation.ToIfcString() + ","
 + Tag.SelectToIfcString(Database) + ","
 + PredefinedType.ToIfcString() + ");";
		}

		/// <summary>
		/// PredefinedType is an enum and adds no references, so the inherited list is complete.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Maps this entity's own id and every reference through map, while GlobalId and
		/// PredefinedType are copied unchanged. The new object registers itself in other through
		/// its constructor, which is why the result is not kept.
		/// </summary>
		public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, NotIfc.Ifc4x3Add2.IfcDatabase other)
		{
			NotIfc.IfcId id = NotIfc.SharedExtensions.IfcIdCopy(this.IfcId, map);
			var newOwnerHistory_2 = NotIfc.ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var newName_3 = NotIfc.ImportExtensions.IfcIdCopy(Name, map);
			var newDescription_4 = NotIfc.ImportExtensions.IfcIdCopy(Description, map);
			var newObjectType_5 = NotIfc.ImportExtensions.IfcIdCopy(ObjectType, map);
			var newObjectPlacement_6 = NotIfc.ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var newRepresentation_7 = NotIfc.ImportExtensions.IfcIdCopy(Representation, map);
			var newTag_8 = NotIfc.ImportExtensions.IfcIdCopy(Tag, map);
			new NotIfc.Ifc4x3Add2.IfcPlate(other, id, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newTag_8, PredefinedType);
		}

		/// <summary>
		/// Adds the identity attributes, GlobalId and OwnerHistory, on top of SameContent. Two
		/// plates can therefore share content yet differ in data.
		/// </summary>
		public override bool SameData(NotIfc.IIfcBase item)
		{
			if (item is null) return false;
			var itemA = item as NotIfc.Ifc4x3Add2.IfcPlate;
			if (itemA is null) return false;
			if (!(GlobalId == itemA.GlobalId)) return false;
			if (!(OwnerHistory == itemA.OwnerHistory)) return false;
			return SameContent(itemA);
		}

		/// <summary>
		/// Compares reference entries as stored, so two references match only when they hold the
		/// same IfcId. The fields checked are the ones ComputeContentHash covers, so equal content
		/// always gives equal hashes.
		/// </summary>
		public override bool SameContent(NotIfc.IIfcBase item)
		{
			if (item is null) return false;
			var itemA = item as NotIfc.Ifc4x3Add2.IfcPlate;
			if (itemA is null) return false;
			if (!(Name == itemA.Name)) return false;
			if (!(Description == itemA.Description)) return false;
			if (!(ObjectType == itemA.ObjectType)) return false;
			if (!(ObjectPlacement == itemA.ObjectPlacement)) return false;
			if (!(Representation == itemA.Representation)) return false;
			if (!(Tag == itemA.Tag)) return false;
			if (!(PredefinedType == itemA.PredefinedType)) return false;
			return true;
		}

		/// <summary>
		/// Feeds the same seven attributes into a CRC32 in constructor order. For the enum, the
		/// state byte is always added, and the value byte only when the state is Value. Two Null
		/// entries that carry different enum values therefore hash alike, consistent with how they
		/// are written out.
		/// </summary>
		private static uint ComputeContentHash(NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> objectType_5, NotIfc.Entry<NotIfc.IfcId> objectPlacement_6, NotIfc.Entry<NotIfc.IfcId> representation_7, NotIfc.Entry<NotIfc.IfcId> tag_8, NotIfc.Entry<NotIfc.Ifc4x3Add2.IfcPlateTypeEnum> predefinedType_9)
		{
			Obtevia.Crc32 result = new Obtevia.Crc32();
			ImportIO.Add(result, name_3);
			ImportIO.Add(result, description_4);
			ImportIO.Add(result, objectType_5);
			ImportIO.Add(result, objectPlacement_6);
			ImportIO.Add(result, representation_7);
			ImportIO.Add(result, tag_8);
			result.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) result.Add((byte)predefinedType_9.Value);
			return result.Inverse;
		}

		/// <summary>
		/// A plate is never attached as an add-on to another entity.
		/// </summary>
		public override IEnumerable<NotIfc.IfcId> AddOnTo()
		{
			return Enumerable.Empty<NotIfc.IfcId>();
		}

		/// <summary>
		/// Hashes each reference together with the Database, so the referenced entities' content
		/// can enter the hash, not just the ids. GlobalId and OwnerHistory stay out, as in the
		/// content hash. The enum is hashed with the same state-then-value rule, and the add-ons
		/// linked to this id are folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 result = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(result, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, Tag, addOns);
			result.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == NotIfc.DataEntry.Value) result.Add((byte)PredefinedType.Value);
			// When addOns is null or has no list for this id, null is passed on as the add-on
			// list.
			List<NotIfc.IfcId> linkedAddOns = addOns != null && addOns.TryGetValue(IfcId, out linkedAddOns) ? linkedAddOns : null;
			result.Add(NotIfc.SharedDeepComparison.DeepHashExpressSet(Database, linkedAddOns, addOns, true));
			return result.Inverse;
		}

		/// <summary>
		/// Follows DeepHash field by field, resolving each side in its own Database, so the two
		/// plates may live in different databases. The enum entries are compared directly.
		/// </summary>
		public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			var itemA = item as NotIfc.Ifc4x3Add2.IfcPlate;
			if (itemA is null) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemA.Database, itemA.Name, itemAddOns)) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemA.Database, itemA.Description, itemAddOns)) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemA.Database, itemA.ObjectType, itemAddOns)) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, itemA.Database, itemA.ObjectPlacement, itemAddOns)) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, itemA.Database, itemA.Representation, itemAddOns)) return false;
			if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemA.Database, itemA.Tag, itemAddOns)) return false;
			if (PredefinedType != itemA.PredefinedType) return false;
			// Each side's add-ons are looked up by its own id in its own dictionary, because ids
			// need not agree between databases.
			List<NotIfc.IfcId> linkedAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out linkedAddOns) ? linkedAddOns : null;
			List<NotIfc.IfcId> itemALinkedAddOns = itemAddOns != null && itemAddOns.TryGetValue(itemA.IfcId, out itemALinkedAddOns) ? itemALinkedAddOns : null;
			if (!NotIfc.SharedDeepComparison.DeepEqualsExpressSet(Database, linkedAddOns, thisAddOns, itemA.Database, itemALinkedAddOns, itemAddOns, true)) return false;
			return true;
		}
	}
}
