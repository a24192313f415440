/*
 * Represents one lamp occurrence held in an IfcDatabase: the inherited flow-terminal attributes
 * plus a PredefinedType enum. Instances are built through the public constructor, which computes a
 * CRC32 content hash from every attribute except GlobalId and OwnerHistory and then calls
 * AddToDatabase. There are three entry points: Spawn for a new item with a fresh id,
 * TryLampFromIfcString for attribute texts read in file order, and AddCopyTo for remapping into
 * another database. ToString writes the attributes back in the order TryLampFromIfcString reads
 * them. SameData and SameContent compare stored values, while DeepHash and DeepEquals follow
 * references and add-on lists through each item's own database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IfcLocalId = NotIfc.IfcId;
using ImportAttribute = System.Collections.Generic.KeyValuePair<string, string>;
using ImportAttributes = System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>;
using IfcEntries = System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>>>;
using IfcMap = System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>>;
using IfcSelectMap = System.Collections.Generic.Dictionary<System.UInt64, System.Collections.Generic.List<NotIfc.IfcId>>;
using AddOns = System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>>;


namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Sealed, so the `is IfcLamp` checks in SameData, SameContent and DeepEquals match only this
	/// exact class and never a subclass.
	/// </summary>
	public sealed class IfcLamp : IfcFlowTerminal // ENTITY
	{
		public override IfcClassId ClassId() { return global::NotIfc.Ifc4x3Add2.IfcClassId.IfcLamp; }

		/// <summary>
		/// Readonly and assigned only in the private constructor. TryLampFromIfcString falls back
		/// to a Null entry holding IfcLampTypeEnum.NULL when the text cannot be parsed.
		/// </summary>
		public readonly Entry<IfcLampTypeEnum> PredefinedType;




		/// <summary>
		/// The content hash is computed in the constructor initializer because it must reach the
		/// base constructor before any body runs. The chained private constructor assigns
		/// PredefinedType first, so AddToDatabase runs only after every field is set.
		/// </summary>
		public IfcLamp(
			IfcDatabase database, IfcLocalId id, Obtevia.QGuid globalId_1, Entry<IfcLocalId> ownerHistory_2, Entry<IfcLocalId> name_3, Entry<IfcLocalId> description_4, Entry<IfcLocalId> objectType_5, Entry<IfcLocalId> objectPlacement_6, Entry<IfcLocalId> representation_7, Entry<IfcLocalId> tag_8, Entry<IfcLampTypeEnum> predefinedType_9
			)
			: this(
				  database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
				  ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Reached only through the public constructor, which supplies the hash computed from these
		/// same arguments and then calls AddToDatabase.
		/// </summary>
		IfcLamp(
			IfcDatabase database, IfcLocalId id, Obtevia.QGuid globalId_1, Entry<IfcLocalId> ownerHistory_2, Entry<IfcLocalId> name_3, Entry<IfcLocalId> description_4, Entry<IfcLocalId> objectType_5, Entry<IfcLocalId> objectPlacement_6, Entry<IfcLocalId> representation_7, Entry<IfcLocalId> tag_8, Entry<IfcLampTypeEnum> predefinedType_9
			, UInt32 contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}


		/// <summary>
		/// Creates a new lamp in db with the next local id; for example, if MaxIfcId() returns 41,
		/// the lamp gets id 42. A guid that GetIfcIdForGuid already finds throws before anything is
		/// built, so Spawn never adds a second item for that guid.
		/// </summary>
		public static IfcLamp Spawn(
			IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcLocalId> ownerHistory_2, Entry<IfcLocalId> name_3, Entry<IfcLocalId> description_4, Entry<IfcLocalId> objectType_5, Entry<IfcLocalId> objectPlacement_6, Entry<IfcLocalId> representation_7, Entry<IfcLocalId> tag_8, Entry<IfcLampTypeEnum> predefinedType_9
			)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcLamp.Spawn : database already contains guid " + globalId_1.IfcGuid);

			return new IfcLamp(
				db, new IfcLocalId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9
				);
		}

		/// <summary>
		/// data[i] holds the text of attribute i+1, and data[0] is never read because the global id
		/// arrives already parsed. Missing trailing positions are parsed from "$": with only 5
		/// entries, indices 5 to 8 (placement, representation, tag and PredefinedType) all use it.
		/// A failed parse does not stop the method; the error is logged, a Null entry is
		/// substituted and the returned flag is cleared.
		/// </summary>
		public static (bool, IfcBase) TryLampFromIfcString(
			IfcDatabase database, IfcLocalId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool allInitialized = true;


			Entry<IfcLocalId> ownerHistory_2;
			// Index 1 because position 0 is the global id. The bounds check keeps a short list
			// from throwing.
			var para2 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(para2, out ownerHistory_2))
			{
				// The caller learns of partial data only through this flag and the logged message,
				// because the object is still built.
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para2);
				ownerHistory_2 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLocalId> name_3;
			var para3 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(para3, out name_3))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para3);
				name_3 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLocalId> description_4;
			var para4 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(para4, out description_4))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para4);
				description_4 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLocalId> objectType_5;
			var para5 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(para5, out objectType_5))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para5);
				objectType_5 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLocalId> objectPlacement_6;
			var para6 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(para6, out objectPlacement_6))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para6);
				objectPlacement_6 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLocalId> representation_7;
			var para7 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(para7, out representation_7))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para7);
				representation_7 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLocalId> tag_8;
			var para8 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(para8, out tag_8))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para8);
				tag_8 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLampTypeEnum> predefinedType_9;
			var para9 = 8 < data.Count ? data[8] : "$";
			// The enum fallback uses IfcLampTypeEnum.NULL, whereas the reference attributes above
			// fall back to IfcId.Null.
			if (!ImportIO.TryFromIfcString(para9, out predefinedType_9))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcLampTypeEnum> from " + para9);
				predefinedType_9 = new Entry<IfcLampTypeEnum>(DataEntry.Null, IfcLampTypeEnum.NULL);;
			}


			// Goes through the public constructor, so even a partially parsed lamp is hashed and
			// passed to AddToDatabase.
			return (allInitialized, new IfcLamp(
				   database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9
				));
		}

		/// <summary>
		/// Attribute order must match TryLampFromIfcString. Name, Description, ObjectType and Tag
		/// are written through SelectToIfcString, which is given Database. OwnerHistory,
		/// ObjectPlacement, Representation and PredefinedType use ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCLAMP"
			+ "(" + global::ImportIO.ToIfcString(GlobalId)
			+ "," + OwnerHistory.ToIfcString()
			+ "," + Name.SelectToIfcString(Database)
			+ "," + Description.SelectToIfcString(Database)
			+ "," + ObjectType.SelectToIfcString(Database)
			+ "," + ObjectPlacement.ToIfcString()
			+ "," + Representation.ToIfcString()
			+ "," + Tag.SelectToIfcString(Database)
			+ "," + PredefinedType.ToIfcString()

			+ ");";
		}
		public override IEnumerable<IfcLocalId> ReferencedIfcIds()
		{
			// PredefinedType is an enum value, not a reference, so this class adds nothing to the
			// ids the base reports.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Each id-carrying attribute, including this item's own id, is translated through map.
		/// GlobalId and PredefinedType hold no local ids and are passed on unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcLocalId, IfcLocalId> map, IfcDatabase other)
		{
			var newIfcId = IfcId.IfcIdCopy(map);
			var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);

			var newName_3 = Name.IfcIdCopy(map);

			var newDescription_4 = Description.IfcIdCopy(map);

			var newObjectType_5 = ObjectType.IfcIdCopy(map);

			var newObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);

			var newRepresentation_7 = Representation.IfcIdCopy(map);

			var newTag_8 = Tag.IfcIdCopy(map);



			// The reference is discarded because the public constructor, given other as its
			// database, already makes the AddToDatabase call.
			_ = new IfcLamp(
				  other,
				  newIfcId,
				  GlobalId,
				  newOwnerHistory_2,
				  newName_3,
				  newDescription_4,
				  newObjectType_5,
				  newObjectPlacement_6,
				  newRepresentation_7,
				  newTag_8,
				  PredefinedType);
		}

		/// <summary>
		/// x checks if globalId , references and partially content is equal
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			// OwnerHistory is compared only here and is absent from SameContent and the content
			// hash, so two lamps that differ only in owner history still have equal content.
			if (item is IfcLamp other
				&& GlobalId == other.GlobalId
				&& OwnerHistory == other.OwnerHistory
				)
				return SameContent(other);
			return false;
		}

		/// <summary>
		/// x checks only for the attributes that are not IfcAttributes
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			// Compares, with ==, the same seven attributes that ComputeContentHash takes as input,
			// which keeps the hash in step with this check.
			if (item is IfcLamp other
				&& Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag && PredefinedType == other.PredefinedType) return true;
			return false;
		}
		// For the ContentHash, it should include ALL data that returns false in SameContent(), because otherwise it will not detect changes to that data.

		private static UInt32 ComputeContentHash(
			Entry<IfcLocalId> name_3, Entry<IfcLocalId> description_4, Entry<IfcLocalId> objectType_5, Entry<IfcLocalId> objectPlacement_6, Entry<IfcLocalId> representation_7, Entry<IfcLocalId> tag_8, Entry<IfcLampTypeEnum> predefinedType_9)
		{
			var crc32 = new Obtevia.Crc32();

			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			ImportIO.Add(crc32, objectPlacement_6);
			ImportIO.Add(crc32, representation_7);
			ImportIO.Add(crc32, tag_8);
			// The Data state byte is always added, and the value byte only when Data is Value. A
			// Null entry therefore feeds one byte and a set entry two, so their byte sequences
			// cannot match.
			crc32.Add((byte)predefinedType_9.Data); if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte)predefinedType_9.Value); // This is an enum, the byte plus LeC will be unique.

			return crc32.Inverse;
		}

		/// <summary>
		/// A lamp attaches itself to no other item, so it lists no targets.
		/// </summary>
		public override IEnumerable<IfcLocalId> AddOnTo()
		{
			return Enumerable.Empty<IfcLocalId>();
		}

		/// <summary>
		/// Follows each reference into Database through ImportDeepComparison instead of hashing
		/// local ids. GlobalId and OwnerHistory are left out, as they are in DeepEquals, and the
		/// attribute order matches DeepEquals.
		/// </summary>
		public override UInt32 DeepHash(IfcMap addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();

			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value); // This is an enum, the byte plus LeC will be unique.

			List<IfcLocalId> itemAddOns;
			// Add-ons are found under this item's own IfcId. With no map or no entry, null is
			// passed on, and DeepHashExpressSet decides what that contributes.
			var add = (addOns != null && addOns.TryGetValue(IfcId, out itemAddOns)) ? itemAddOns : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));


			return crc32.Inverse;
		}

		/// <summary>
		/// Both SameData() and SameContent() must have first passed successfully
		/// returns true when references and contents are equal (so not neccessarely: the whole graph with both items as root is equal)
		/// but this can only be the case if exactly the same exporting process has been applied to this and item:
		/// both toplevel items are exported with same current settings and that they have not changed (SameData()) and that the current settings didnt influence export of other/referenced objects.
		/// </summary>
		public override bool DeepEquals(IfcMap thisAddOns, IIfcBase item, IfcMap itemAddOns, bool callAsAddOn)
		{
			// Returns false at the first mismatch. Each side resolves its references in its own
			// Database with its own add-on map, so the two items may live in different databases.
			if (item == null) return false;
			if (!(item is IfcLamp)) return false;
			var other = (IfcLamp)item;
			if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns) == false) return false;
			// PredefinedType holds no reference, so comparing the entries directly is enough.
			if (PredefinedType != other.PredefinedType) return false;

			List<IfcLocalId> thisAdd;
			// Each side's add-on list is looked up under its own IfcId in its own map, and a
			// missing map or entry becomes null before the set comparison.
			var add = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAdd)) ? thisAdd : null;
			List<IfcLocalId> otherAdd;
			var itemAdd = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out otherAdd)) ? otherAdd : null;
			if (SharedDeepComparison.DeepEqualsExpressSet(Database, add, thisAddOns, other.Database, itemAdd, itemAddOns, true) == false) return false;


			return true;
		}

	} // class Lamp
} // end namespace Ifc4x3Add2
