/*
 * Holds one IFC earthworks-fill entity in an IfcDatabase. It adds a PredefinedType enum entry to
 * the inherited product attributes and supplies parsing, text output, copying, hashing and
 * comparison for them. The parser and Spawn both end in the public constructor, which hashes every
 * attribute except GlobalId and OwnerHistory and then registers the object. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals walk the same attributes in the same order. A change
 * to the attribute list must therefore be made in all four, as well as in ToString, the parser and
 * AddCopyTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	#region EXPRESS identifier short name definitions

	// IfcEarthworksFill = IfcEarthworksElement
	// IfcEarthworksElement = IfcBuiltElement
	// IfcBuiltElement = IfcElement
	// IfcElement = IfcProduct
	// IfcProduct = IfcObject
	// IfcObject = IfcObjectDefinition
	// IfcObjectDefinition = IfcRoot
	// IfcRoot = GlobalId, OwnerHistory, Name, Description

	// IfcEarthworksFill.PredefinedType : IfcEarthworksFillTypeEnum
	#endregion

	public sealed class IfcEarthworksFill : IfcEarthworksElement
	{
		// PredefinedType
		public readonly Entry<IfcEarthworksFillTypeEnum> PredefinedType;

		#region IIfcBase implementation
		/// <summary>
		/// The class is sealed, so every instance reports exactly this class id.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcEarthworksFill; }
		#endregion

		#region Constructor, ToString, and hashing

		#region Constructor
		/// <summary>
		/// The content hash is computed before the base constructors run so that it can be passed
		/// down. AddToDatabase is called only here, after every field, including PredefinedType,
		/// has been assigned.
		/// </summary>
		public IfcEarthworksFill(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEarthworksFillTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
				ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) 
		{
			// Registration comes last so the database only ever sees a fully initialised object.
			// The parser, Spawn and AddCopyTo all rely on this call to insert the object.
			AddToDatabase();
		}

		/// <summary>
		/// Only assigns fields. Taking the precomputed contentHash lets the base classes store it
		/// without recomputing anything.
		/// </summary>
		private IfcEarthworksFill(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEarthworksFillTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		#endregion

		#region Spawn
		// Spawn a new object with a fresh Id. Throws if the database already contains the guid.
		public static IfcEarthworksFill Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEarthworksFillTypeEnum> predefinedType_9)
		{
			// No reuse by content is tried here. An object is keyed by its GlobalId, so a guid
			// that is already present is an error rather than a match.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcEarthworksFill.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// A new id extends the current maximum by one; for example, a database whose highest
			// id is 41 gives this object 42.
			IfcId id = new IfcId(db.MaxIfcId() + 1);
			return new IfcEarthworksFill(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		#endregion

		#region FromString
		/// <summary>
		/// Index 0 of data is not read because the GlobalId arrives already parsed. Attributes 1 to
		/// 8 follow in the same order that ToString writes them. A parse failure logs an error,
		/// sets success to false and substitutes a null entry, so the object is still built and
		/// registered. The caller learns of the failure only through the returned flag and the
		/// message.
		/// </summary>
		public static (bool,IfcBase) TryEarthworksFillFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string s;

			// A short list gives "$" for every absent index; for example, data with 3 items feeds
			// "$" to the parser for indices 3 to 8. The same pattern repeats for each attribute
			// below.
			s = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEarthworksFill " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEarthworksFill " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEarthworksFill " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEarthworksFill " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEarthworksFill " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (6 < data.Count ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEarthworksFill " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (7 < data.Count ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEarthworksFill " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (8 < data.Count ? data[8] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcEarthworksFillTypeEnum> predefinedType_9))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEarthworksFill " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcEarthworksFillTypeEnum> from " + s);
				// The fallback pairs the Null state with the NULL member. The hash functions read
				// Value only when the state is Value, so this placeholder affects them only
				// through its state.
				predefinedType_9 = new Entry<IfcEarthworksFillTypeEnum>(DataEntry.Null, IfcEarthworksFillTypeEnum.NULL);
			}


			// The object is constructed even when success is false, so a partly failed parse still
			// adds an object with null entries to the database.
			return (success, (IfcBase) new IfcEarthworksFill(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		#endregion

		#region ToString
		/// <summary>
		/// Name, Description, ObjectType and Tag are written through ImportIO.SelectToIfcString
		/// with the owning database. GlobalId, OwnerHistory, ObjectPlacement, Representation and
		/// PredefinedType are written directly.
		/// </summary>
		public override string ToString() { return IfcId.ToIfcString() + "= IFCEARTHWORKSFILL(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + PredefinedType.ToIfcString() + ");"; }
		#endregion

		#region Referenced ID's
		/// <summary>
		/// Adds nothing to the base list because PredefinedType is an enum value, not a reference
		/// to another object.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var x in base.ReferencedIfcIds()) yield return x;
		}
		#endregion

		#region AddCopyTo
		/// <summary>
		/// Rebuilds this object in other, translating its own id and every reference through map.
		/// GlobalId and PredefinedType are carried over unchanged because neither refers to another
		/// object. The public constructor registers the copy, so nothing is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Create a modified new object for the item this is a copy of
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
			Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			// PredefinedType

			new IfcEarthworksFill(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}
		#endregion

		#region IIfcBase ExpressData
		/// <summary>
		/// Stricter than SameContent: GlobalId and OwnerHistory must also match before the content
		/// fields are compared.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			IfcEarthworksFill typedItem = item as IfcEarthworksFill;
			if (typedItem == null) return false;
			if (GlobalId != typedItem.GlobalId) return false;
			if (OwnerHistory != typedItem.OwnerHistory) return false;

			return SameContent(typedItem);
		}
		#endregion

		/// <summary>
		/// Compares the same attributes that ComputeContentHash feeds, in the same order, and
		/// leaves out GlobalId as well as OwnerHistory.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcEarthworksFill typedItem = item as IfcEarthworksFill;
			if (typedItem == null) return false;
			// ignore OwnerHistory
			if (Name != typedItem.Name) return false;
			if (Description != typedItem.Description) return false;
			if (ObjectType != typedItem.ObjectType) return false;
			if (ObjectPlacement != typedItem.ObjectPlacement) return false;
			if (Representation != typedItem.Representation) return false;
			if (Tag != typedItem.Tag) return false;
			if (PredefinedType != typedItem.PredefinedType) return false;

			return true;
		}
		#region ExpressHash
		/// <summary>
		/// Feeds the CRC with the six references, then the enum as a state byte, followed by a
		/// value byte only when the state is Value. Two non-Value entries with different stored
		/// values therefore hash the same.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcEarthworksFillTypeEnum> predefinedType_9)
		{
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, objectPlacement_6);
			ImportIO.Add(hash, representation_7);
			ImportIO.Add(hash, tag_8);
			hash.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) hash.Add((byte)predefinedType_9.Value);

			return hash.Inverse;
		}
		#endregion
		/// <summary>
		/// This entity names no object that it is an add-on to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {return Enumerable.Empty<IfcId>();}
		/// <summary>
		/// Hands each reference, with the database and addOns, to ImportDeepComparison.AddDeepHash,
		/// and adds the enum shallowly as in ComputeContentHash. The add-on list stored under this
		/// IfcId is folded in last. A null dictionary or a missing key passes null instead.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Tag, addOns);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
			List<IfcId> _addOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null);
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, _addOns, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash field by field. Each reference in this object's database is compared
		/// with the corresponding reference in the other object's database, so the two objects may
		/// live in different databases. Each side's add-on list is looked up in its own dictionary
		/// under its own IfcId before the sets are compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			IfcEarthworksFill typedItem = item as IfcEarthworksFill;
			if (typedItem == null) return false;

			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.Tag, itemAddOns)) return false;
			if (PredefinedType != typedItem.PredefinedType) return false;
			List<IfcId> _thisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null), _itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> b) ? b : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, _thisAddOns, thisAddOns, typedItem.Database, _itemAddOns, itemAddOns, true);

		}

		#endregion
	}
}
