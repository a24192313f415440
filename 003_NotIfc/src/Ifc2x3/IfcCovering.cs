/*
 * Represents a covering building element that adds a predefined type enum to the inherited
 * building element attributes, with import, export, copy, comparison and hashing. Identity is the
 * global id: Spawn rejects a guid already in the database, and SameData requires equal GlobalId
 * and OwnerHistory before checking content. The content comparison, content hash, DeepHash and
 * DeepEquals all leave out GlobalId and OwnerHistory, so two coverings differing only in those
 * count as equal content. The public constructor registers each instance, and Spawn, the parser
 * and AddCopyTo all build through it. Two properties find relationships listing this covering by
 * scanning the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcCovering : IfcBuildingElement
	{
		/// <summary>
		/// A plain enum entry, not a reference, so it is hashed and compared directly and never
		/// appears in ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcCoveringTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcCovering; }
		/// <summary>
		/// GlobalId and OwnerHistory go to the base but not into the content hash, which covers
		/// only the seven content attributes.
		/// </summary>
		public IfcCovering(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoveringTypeEnum> predefinedType_9) : 
				this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}
		private IfcCovering(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoveringTypeEnum> predefinedType_9, uint contentHash) :
				base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		/// <summary>
		/// There is no content deduplication here; only a duplicate guid is rejected, and it raises
		/// an exception rather than returning the existing object.
		/// </summary>
		public static IfcCovering Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoveringTypeEnum> predefinedType_9)
		{
			var existing = db.GetIfcIdForGuid(globalId_1);
			if (existing.HasValue)
				throw new Exception("IfcCovering.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The id continues past the highest in use, for example 42 after 41; the public
			// constructor registers it, so no separate AddToDatabase is needed.
			var ret = new IfcCovering(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
			return ret;
		}

		/// <summary>
		/// Reading starts at index 1 because the global id, attribute 0, arrives already parsed as
		/// globalId_1. Indices past the end read as "$"; each failure is logged, clears the flag
		/// and substitutes a null entry, and the object is built and registered regardless.
		/// </summary>
		public static (bool, IfcBase) TryCoveringFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			string item;
			bool good = true;
			item = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(item, out ownerHistory_2)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(item, out name_3)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(item, out description_4)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(item, out objectType_5)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (5 < data.Count) ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(item, out objectPlacement_6)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (6 < data.Count) ? data[6] : "$";
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(item, out representation_7)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(item, out tag_8)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			item = (8 < data.Count) ? data[8] : "$";
			Entry<IfcCoveringTypeEnum> predefinedType_9;
			// A failed enum parse falls back to a null entry carrying IfcCoveringTypeEnum.NULL as
			// its value.
			if (!ImportIO.TryFromIfcString(item, out predefinedType_9)) { good = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCovering " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcCoveringTypeEnum> from " + item); predefinedType_9 = new Entry<IfcCoveringTypeEnum>(DataEntry.Null, IfcCoveringTypeEnum.NULL); }
			return (good, new IfcCovering(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			// OwnerHistory, ObjectPlacement, Representation and PredefinedType are written with
			// ToIfcString; the remaining entries go through SelectToIfcString against the
			// database.
			return IfcId.ToIfcString() + "= IFCCOVERING(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
		}
		/// <summary>
		/// PredefinedType is a plain enum, so only the inherited references are reported.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds())
				yield return item;
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// References are remapped into the target database, but GlobalId and PredefinedType
			// are passed unchanged, so the copy keeps the source's guid.
			IfcId i = IfcId.IfcIdCopy(map);
			Entry<IfcId> oh = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			IfcCovering ret = new IfcCovering(other, i, GlobalId, oh, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}

		public override bool SameData(IIfcBase item)
		{
			// The identity check comes first: GlobalId and OwnerHistory must match before
			// SameContent compares the content attributes.
			if (item != null)
			{
				var other = item as IfcCovering;
				if (other != null)
					if (GlobalId == other.GlobalId)
						if (OwnerHistory == other.OwnerHistory)
							{
							return SameContent(other);
							}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				var other = item as IfcCovering;
				if (other != null)
					if (Name == other.Name)
						if (Description == other.Description)
							if (ObjectType == other.ObjectType)
								if (ObjectPlacement == other.ObjectPlacement)
									if (Representation == other.Representation)
										if (Tag == other.Tag)
											if (PredefinedType == other.PredefinedType)
												return true;
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoveringTypeEnum> predefinedType_9)
		{
			// Attributes are added in declaration order; changing the order changes every hash.
			var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			// The Data flag byte is always added and the value byte only when Data is Value, so a
			// null or unset entry never hashes a leftover value and feeds a different flag byte
			// from a set one.
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// The attribute set matches the content hash; references are hashed through Database
			// and the add-on map, the enum by flag and value as in ComputeContentHash, and this
			// IfcId's add-on ids are folded in last.
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var v1) ? v1 : null;
			crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			var comp = item as IfcCovering;
			if (comp == null)
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, comp.Database, comp.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, comp.Database, comp.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, comp.Database, comp.ObjectType, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, comp.Database, comp.ObjectPlacement, itemAddOns))
				return false;
			if (!Database.DeepEquals(Representation, thisAddOns, comp.Database, comp.Representation, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, comp.Database, comp.Tag, itemAddOns))
				return false;
			// The enum needs no database lookup, so Entry equality is enough.
			if (PredefinedType != comp.PredefinedType)
				return false;
			var thisAddOns1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var v2) ? v2 : null;
			var itemAddOns1 = itemAddOns != null && itemAddOns.TryGetValue(comp.IfcId, out var v3) ? v3 : null;
			return Database.DeepEqualsExpressSet(thisAddOns1, thisAddOns, comp.Database, itemAddOns1, itemAddOns, true);
		}

		/// <summary>
		/// Each read scans every IfcRelCoversSpaces in the database and keeps those whose
		/// RelatedCoverings is set and contains this id; the result is lazy, so enumerating it
		/// twice scans twice.
		/// </summary>
		public IEnumerable<IfcRelCoversSpaces> CoversSpaces { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversSpaces).Select(x => (IfcRelCoversSpaces)x).Where(x => x.RelatedCoverings.Data == DataEntry.Value && x.RelatedCoverings.Value != null && x.RelatedCoverings.Value.Contains(IfcId)); } }
		/// <summary>
		/// The same scan, over IfcRelCoversBldgElements.
		/// </summary>
		public IEnumerable<IfcRelCoversBldgElements> Covers { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversBldgElements).Select(x => (IfcRelCoversBldgElements)x).Where(x => x.RelatedCoverings.Data == DataEntry.Value && x.RelatedCoverings.Value != null && x.RelatedCoverings.Value.Contains(IfcId)); } }
	}
}
