/*
 * Holds one IFC external spatial element: the STEP attributes after the GlobalId are parsed into
 * Entry fields, passed down through the base constructors, and written back by ToString in the
 * same order. The public constructor computes a CRC content hash over everything except GlobalId
 * and OwnerHistory, then registers the entity with AddToDatabase. SameContent, ComputeContentHash,
 * DeepHash and DeepEquals all walk the same seven content fields in the same order, so a new
 * attribute has to be added to each of them. BoundedBy derives the inverse link by scanning
 * IfcRelSpaceBoundary entities in the database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcExternalSpatialElement : IfcExternalSpatialStructureElement, IIfcSpaceBoundarySelect
	{
		/// <summary>
		/// Enum attribute held in an Entry, so it can also be unset; it is the only field this
		/// class adds and refers to no entity, which is why ReferencedIfcIds and AddCopyTo pass it
		/// through untouched.
		/// </summary>
		public readonly Entry<IfcExternalSpatialElementTypeEnum> PredefinedType;    //mandatory

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcExternalSpatialElement;
		}

		/// <summary>
		/// Every construction with a database goes through here: the content hash is computed from
		/// the arguments and the entity is added to the database before the caller gets it.
		/// </summary>
		public IfcExternalSpatialElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcExternalSpatialElementTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Assigns fields only and neither hashes nor registers; the public constructor chains here
		/// once the hash is ready.
		/// </summary>
		private IfcExternalSpatialElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcExternalSpatialElementTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Creates a new entity in db with id MaxIfcId + 1 and rejects a GlobalId that db already
		/// knows; equal content under an unused guid is not merged, so each such call adds another
		/// entity.
		/// </summary>
		public static IfcExternalSpatialElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcExternalSpatialElementTypeEnum> predefinedType_9)
		{
			// Throws instead of returning the entity already mapped to this guid.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcExternalSpatialElement.Spawn : database already contains guid " + globalId_1.IfcGuid);

			return new IfcExternalSpatialElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9);// intentionally no AddToDatabase() since it uses "new" rather than Spawn()
		}
		/// <summary>
		/// Builds the entity from the split STEP argument list; index 0 is the GlobalId, which the
		/// caller has already parsed into globalId_1, so parsing starts at index 1. A missing index
		/// reads as "$", the STEP unset marker, so a five-item list leaves indices 5 to 8 unset
		/// instead of throwing. A parse failure is logged, sets ok to false and substitutes a Null
		/// entry; the entity is still constructed and added to the database, so callers must check
		/// the returned flag.
		/// </summary>
		public static (bool,IfcBase) TryExternalSpatialElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;

			string text;

			text = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_2Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				ownerHistory_2Tmp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> name_3Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				name_3Tmp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> description_4Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				description_4Tmp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> objectType_5Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				objectType_5Tmp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> objectPlacement_6Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				objectPlacement_6Tmp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> representation_7Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				representation_7Tmp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> longName_8Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				longName_8Tmp = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			text = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcExternalSpatialElementTypeEnum> predefinedType_9Tmp))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalSpatialElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcExternalSpatialElementTypeEnum> from " + text);
				predefinedType_9Tmp = new Entry<IfcExternalSpatialElementTypeEnum>(DataEntry.Null, IfcExternalSpatialElementTypeEnum.NULL);
			}

			return (ok, new IfcExternalSpatialElement(database, id, globalId_1, ownerHistory_2Tmp, name_3Tmp, description_4Tmp, objectType_5Tmp, objectPlacement_6Tmp, representation_7Tmp, longName_8Tmp, predefinedType_9Tmp));
		}

		/// <summary>
		/// Emits one STEP data line in attribute order; Name, Description, ObjectType and LongName
		/// go through SelectToIfcString with the database, while the other references use the plain
		/// id form.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCEXTERNALSPATIALELEMENT(" +
			 global::ImportIO.ToIfcString(GlobalId) + "," +
			 ImportIO.ToIfcString(OwnerHistory) + "," +
			 ImportIO.SelectToIfcString(Name, Database) + "," +
			 ImportIO.SelectToIfcString(Description, Database) + "," +
			 ImportIO.SelectToIfcString(ObjectType, Database) + "," +
			 ImportIO.ToIfcString(ObjectPlacement) + "," +
			 ImportIO.ToIfcString(Representation) + "," +
			 ImportIO.SelectToIfcString(LongName, Database) + "," +
			 ImportIO.ToIfcString(PredefinedType) +
			");";
		}

		/// <summary>
		/// PredefinedType is an enum, so the references are exactly those the base classes report.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId x in base.ReferencedIfcIds())
				yield return x;
		}

		/// <summary>
		/// Rewrites each id field through map and builds the copy with the public constructor,
		/// which hashes it and adds it to other; GlobalId and PredefinedType are carried over
		/// unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId thisId = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2Tmp = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3Tmp = Name.IfcIdCopy(map);
			Entry<IfcId> description_4Tmp = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5Tmp = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6Tmp = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7Tmp = Representation.IfcIdCopy(map);
			Entry<IfcId> longName_8Tmp = LongName.IfcIdCopy(map);

			//create the copy
			new IfcExternalSpatialElement(other, thisId, GlobalId, ownerHistory_2Tmp, name_3Tmp, description_4Tmp, objectType_5Tmp, objectPlacement_6Tmp, representation_7Tmp, longName_8Tmp, PredefinedType);
		}

		/// <summary>
		/// Identity-level comparison: GlobalId and OwnerHistory must match before the content
		/// fields are checked.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
				return false;

			if (!(item is IfcExternalSpatialElement x))
				return false;

			if (GlobalId != x.GlobalId)
				return false;
			if (OwnerHistory != x.OwnerHistory)
				return false;

			return SameContent(x);
		}

		/// <summary>
		/// Compares the same seven fields that ComputeContentHash covers and leaves out GlobalId
		/// and OwnerHistory, so the two stay consistent.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;

			if (!(item is IfcExternalSpatialElement x))
				return false;

			if (Name != x.Name)
				return false;
			if (Description != x.Description)
				return false;
			if (ObjectType != x.ObjectType)
				return false;
			if (ObjectPlacement != x.ObjectPlacement)
				return false;
			if (Representation != x.Representation)
				return false;
			if (LongName != x.LongName)
				return false;
			if (PredefinedType != x.PredefinedType)
				return false;

			return true;
		}

		/// <summary>
		/// The enum contributes its Data tag byte and, only when Data is Value, a second byte for
		/// the value, so an unset entry adds one byte and a set one adds two.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3Tmp, Entry<IfcId> description_4Tmp, Entry<IfcId> objectType_5Tmp, Entry<IfcId> objectPlacement_6Tmp, Entry<IfcId> representation_7Tmp, Entry<IfcId> longName_8Tmp, Entry<IfcExternalSpatialElementTypeEnum> predefinedType_9Tmp)
		{
			Crc32 crc = new Obtevia.Crc32();

			ImportIO.Add(crc, name_3Tmp);
			ImportIO.Add(crc, description_4Tmp);
			ImportIO.Add(crc, objectType_5Tmp);
			ImportIO.Add(crc, objectPlacement_6Tmp);
			ImportIO.Add(crc, representation_7Tmp);
			ImportIO.Add(crc, longName_8Tmp);
			crc.Add((byte)predefinedType_9Tmp.Data);
			if (predefinedType_9Tmp.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_9Tmp.Value);

			return crc.Inverse;
		}

		/// <summary>
		/// Reports this entity as an add-on to no other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Hashes content structurally: each reference goes through AddDeepHash with the add-on map
		/// instead of as a raw id, and the enum is added as in ComputeContentHash. Then the add-on
		/// list stored under this entity's id is folded in via DeepHashExpressSet; it is null when
		/// addOns is null or has no entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();

			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, LongName, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);

			List<IfcId> childAryAux;
			childAryAux = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> aux)) ? aux : null;
			crc.Add(Database.DeepHashExpressSet(childAryAux, addOns, true));

			return crc.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash field for field: references are compared across the two databases using
		/// each side's add-on map, and the enum is compared directly. Finally the two add-on lists
		/// are compared, each looked up under its own side's id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;

			if (!(item is IfcExternalSpatialElement x))
				return false;

			if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns))
				return false;
			if (!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns))
				return false;
			if (!Database.DeepEquals(LongName, thisAddOns, x.Database, x.LongName, itemAddOns))
				return false;
			if (PredefinedType != x.PredefinedType)
				return false;

			List<IfcId> childAry, xChildAry;
			childAry = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisChildAry)) ? thisChildAry : null;
			xChildAry = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemChildAry)) ? itemChildAry : null;
			if (!Database.DeepEqualsExpressSet(childAry, thisAddOns, x.Database, xChildAry, itemAddOns, true))
				return false;

			return true;
		}

		/// <summary>
		/// Inverse of IfcRelSpaceBoundary.RelatingSpace: every access scans all IfcRelSpaceBoundary
		/// entities in the database and keeps those whose RelatingSpace is set to this id, so the
		/// cost grows with the number of relations.
		/// </summary>
		public IEnumerable<IfcRelSpaceBoundary> BoundedBy
		{
			get
			{
				return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcRelSpaceBoundary).Select(x => (IfcRelSpaceBoundary)x) where x.RelatingSpace.Data == DataEntry.Value && x.RelatingSpace.Value == this.IfcId select x;
			}
		}
	}
}
