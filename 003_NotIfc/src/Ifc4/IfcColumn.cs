/*
 * Stores a column building element in an IfcDatabase: a GUID-identified product with owner
 * history, naming references, placement, representation, tag and a predefined type enum. Instances
 * come from three places: the registering public constructor; Spawn, which refuses a GUID already
 * present; and the parser, which logs each unparsable field and substitutes a null entry. The
 * content hash covers every field except GlobalId and OwnerHistory, matching SameContent, while
 * SameData also compares those two. SpawnDeepCopyTo first copies the referenced entities into the
 * target. It then reuses a deep-equal column there, or creates one with a new id and, if needed, a
 * new GUID.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using System.Linq;

namespace NotIfc.Ifc4
{
	public class IfcColumn : IfcBuildingElement
	{
		/// <summary>
		/// Enum entry; a Null entry carries IfcColumnTypeEnum.NULL when produced by the parser.
		/// </summary>
		public readonly Entry<IfcColumnTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcColumn; }
		/// <summary>
		/// Hashes the fields from name onward and registers the object; it does not check whether
		/// the GUID is already taken, which Spawn does.
		/// </summary>
		public IfcColumn(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Protected so subclasses can pass their own hash; it does not register, which lets
		/// SpawnDeepCopyTo build unregistered probes.
		/// </summary>
		protected IfcColumn(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		public static IfcColumn Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9)
		{
			// GUIDs must be unique per database, so a duplicate throws instead of returning the
			// existing column.
			if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcColumn.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The new id is one past the current maximum; the public constructor registers it.
			IfcColumn r = new IfcColumn(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
			return r;
		}

		public static (bool OK, IfcBase Object) TryColumnFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string dataString; var OK_ = true;
			// Index 0 is the GUID, parsed by the caller and passed in, so fields start at index 1;
			// a short list reads the missing fields as "$".
			dataString = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> ownerHistory_2))
			{
				OK_ = false;
				Messages.Handle(Messages.Type.Error, "IfcColumn " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				// Every field follows the same pattern: report the error, clear OK, and fall back
				// to a Null entry so parsing continues with the next field.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_3))
			{
				OK_ = false;
				Messages.Handle(Messages.Type.Error, "IfcColumn " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> description_4))
			{
				OK_ = false;
				Messages.Handle(Messages.Type.Error, "IfcColumn " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectType_5))
			{
				OK_ = false;
				Messages.Handle(Messages.Type.Error, "IfcColumn " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> objectPlacement_6))
			{
				OK_ = false;
				Messages.Handle(Messages.Type.Error, "IfcColumn " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> representation_7))
			{
				OK_ = false;
				Messages.Handle(Messages.Type.Error, "IfcColumn " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> tag_8))
			{
				OK_ = false;
				Messages.Handle(Messages.Type.Error, "IfcColumn " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcColumnTypeEnum> predefinedType_9))
			{
				OK_ = false;
				Messages.Handle(Messages.Type.Error, "IfcColumn " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcColumnTypeEnum> from " + dataString);
				// The enum fallback uses the NULL member alongside DataEntry.Null.
				predefinedType_9 = new Entry<IfcColumnTypeEnum>(DataEntry.Null, IfcColumnTypeEnum.NULL);
			}
			// OK is false if any field failed, yet the object is built and registered in every
			// case.
			return (OK: OK_, Object: new IfcColumn(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		public override string ToString()
		{
			// Name, Description, ObjectType and Tag go through SelectToIfcString with the
			// database, while the other references use plain ToIfcString.
			return IfcId.ToIfcString() + "= IFCCOLUMN("
				+ GlobalId.ToIfcString() + ","
				+ OwnerHistory.ToIfcString() + ","
				+ Name.SelectToIfcString(Database) + ","
				+ Description.SelectToIfcString(Database) + ","
				+ ObjectType.SelectToIfcString(Database) + ","
				+ ObjectPlacement.ToIfcString() + ","
				+ Representation.ToIfcString() + ","
				+ Tag.SelectToIfcString(Database) + ","
				+ PredefinedType.ToIfcString()
				+ ");";
		}
		/// <summary>
		/// Builds a column with the same id, GUID and other fields but a new placement and
		/// representation; a null id turns into a Null entry. The public constructor calls
		/// AddToDatabase on it.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcColumn(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}
		/// <summary>
		/// Adds no ids beyond the base class's, since PredefinedType is an enum.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(var i in base.ReferencedIfcIds()) { yield return i; }
			yield break;
		}
		/// <summary>
		/// Each reference is translated through map with IfcIdCopy, while GlobalId and
		/// PredefinedType are kept; the constructor registers the copy in the other database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_ = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var s_ = new IfcColumn(other, id_, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (map.ContainsKey(IfcId)) return;
			// Referenced entities are spawned into target first, so their target ids are known
			// before hashing and lookup; OwnerHistory is spawned but never hashed.
			var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// If target already holds this GUID, SpawnGuid supplies a new one, so GUIDs stay
			// unique in the target.
			var guid_ = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
			// The hash uses the translated target ids, so it can match columns that already exist
			// in target.
			var hash_ = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
			var exists_ = target.ExistingIfcId(new IfcColumn(null, IfcId.Null, globalId_1: guid_, ownerHistory_2: ownerHistory_2, name_3: name_3, description_4: description_4, objectType_5: objectType_5, objectPlacement_6: objectPlacement_6, representation_7: representation_7, tag_8: tag_8, predefinedType_9: PredefinedType, contentHash: hash_));
			if (exists_ != null)
			{
				// Tried in ascending id order; the first column that is deep-equal, add-ons
				// included, is mapped, and no new column is made.
				foreach (IfcId existsId_ in exists_.OrderBy(x => x.Id))
				{
					var src = (IfcColumn)target.GetObject(existsId_);
					if (this.DeepEquals(thisAddOns, src, targetAddOns, false))
					{
						map.Add(IfcId, existsId_);
						return;
					}
				}
			}
			// Built with the private-path constructor and the precomputed hash, then registered
			// once on the next line.
			IfcColumn s = new IfcColumn(target, new IfcId(target.MaxIfcId() + 1), guid_, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash: hash_);
			s.AddToDatabase();
			map.Add(IfcId, s.IfcId);
			// Add-ons follow only a newly created column; source ids that resolve to no object are
			// dropped.
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns_) && null != addOns_)
			{
				var addOns = addOns_.Select((id) => this.Database.GetObject(id)).Where(x => x != null);
				foreach (var addOn_ in addOns) { addOn_.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, s.IfcId); }
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		public override bool SameData(IIfcBase item)
		{
			// Adds GlobalId and OwnerHistory to the SameContent check.
			return null != item && item is IfcColumn c_ && GlobalId == c_.GlobalId && OwnerHistory == c_.OwnerHistory && SameContent(c_);
		}
		public override bool SameContent(IIfcBase item)
		{
			// The ClassId test rejects subclasses reporting another class id, which the type
			// pattern alone would accept.
			return null != item && item is IfcColumn c_ && IfcClassId.IfcColumn == c_.ClassId() && Name == c_.Name && Description == c_.Description && ObjectType == c_.ObjectType && ObjectPlacement == c_.ObjectPlacement && Representation == c_.Representation && Tag == c_.Tag && PredefinedType == c_.PredefinedType;
		}

		/// <summary>
		/// Covers all fields except GlobalId and OwnerHistory. The enum adds its Data byte, and its
		/// value byte only when Data is Value, so Null entries hash alike whatever Value holds.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcColumnTypeEnum> predefinedType_9)
		{
			Crc32 crc_1 = new Crc32();
			crc_1.Add(name_3);
			crc_1.Add(description_4);
			crc_1.Add(objectType_5);
			crc_1.Add(objectPlacement_6);
			crc_1.Add(representation_7);
			crc_1.Add(tag_8);
			crc_1.Add((byte)predefinedType_9.Data); if (predefinedType_9.Data == DataEntry.Value) { crc_1.Add((byte)predefinedType_9.Value); }
			return crc_1.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Reference fields go through AddDeepHash with the database and add-on map rather than
		/// being hashed as stored entries; GlobalId and OwnerHistory stay out, and callAsAddOn is
		/// unused.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc_1 = new Crc32();
			crc_1.AddDeepHash(Database, Name, addOns);
			crc_1.AddDeepHash(Database, Description, addOns);
			crc_1.AddDeepHash(Database, ObjectType, addOns);
			crc_1.AddDeepHash(Database, ObjectPlacement, addOns);
			crc_1.AddDeepHash(Database, Representation, addOns);
			crc_1.AddDeepHash(Database, Tag, addOns);
			crc_1.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) { crc_1.Add((byte)PredefinedType.Value); }
			List<IfcId> addOns_ = null != addOns && addOns.TryGetValue(this.IfcId, out List<IfcId> sel_) ? sel_ : null;
			crc_1.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOns_, addOns, true));
			return crc_1.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash field by field: references are compared across the two databases, the
		/// enum directly, then both add-on sets. Columns differing only in GlobalId or OwnerHistory
		/// count as equal.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is not IfcColumn i) return false;
			if (IfcClassId.IfcColumn != i.ClassId()) return false;
			if (!this.Database.DeepEquals(this.Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if (!this.Database.DeepEquals(this.Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if (!this.Database.DeepEquals(this.ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) return false;
			if (!this.Database.DeepEquals(this.ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns)) return false;
			if (!this.Database.DeepEquals(this.Representation, thisAddOns, i.Database, i.Representation, itemAddOns)) return false;
			if (!this.Database.DeepEquals(this.Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
			if (PredefinedType != i.PredefinedType) return false;
			List<IfcId> thisAddOns_ = null != thisAddOns && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> sel1) ? sel1 : null;
			List<IfcId> itemAddOns_ = null != itemAddOns && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> sel2) ? sel2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns_, thisAddOns, i.Database, itemAddOns_, itemAddOns, true);
		}
	}
}
