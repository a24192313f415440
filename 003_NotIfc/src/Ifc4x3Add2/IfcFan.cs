/*
 * Holds one fan record: a GUID plus owner history, name, description, object type, placement,
 * representation and tag inherited from the base, and a required predefined type enumeration.
 * Records come from parsed attribute strings, from the public constructor, or from Spawn, which
 * refuses a GUID the database already holds. The content hash passed to the base covers every
 * attribute except GlobalId and OwnerHistory, matching SameContent, while SameData also compares
 * those two. DeepHash and DeepEquals follow the references into the database and include any
 * add-on records.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
	/// <summary>
	/// For ENTITY IfcFan, attributes:
	/// 	PredefinedType: IfcFanTypeEnum;
	///    {inherited}
	/// 	GlobalId: IfcGloballyUniqueId;
	/// 	OwnerHistory: OPTIONAL IfcOwnerHistory;
	/// 	Name: OPTIONAL IfcLabel;
	/// 	Description: OPTIONAL IfcText;
	/// 	ObjectType: OPTIONAL IfcLabel;
	/// 	ObjectPlacement: OPTIONAL IfcObjectPlacement;
	/// 	Representation: OPTIONAL IfcProductRepresentation;
	/// 	Tag: OPTIONAL IfcIdentifier;
	/// </summary>
	public sealed class IfcFan : IfcFlowMovingDevice {
		/// <summary>
		/// Stored as an Entry so that a failed parse can keep DataEntry.Null with
		/// IfcFanTypeEnum.NULL as the value.
		/// </summary>
		public readonly Entry<IfcFanTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcFan; }

		/// <summary>
		/// Computes the content hash from the seven content attributes, leaving out the GUID and
		/// owner history, runs the private constructor, and then adds the finished object to the
		/// database.
		/// </summary>
		public IfcFan(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFanTypeEnum> predefinedType_9) : this(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9, 
		ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9)) {
			AddToDatabase();
		}

		/// <summary>
		/// Sets fields only; it does not register the object.
		/// </summary>
		private IfcFan(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFanTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// In a file there appear to sometimes be duplicate entries that we only want to spawn once.
		/// Use this method instead of the constructor to spawn such objects.
		/// </summary>
		public static IfcFan Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFanTypeEnum> predefinedType_9) {
			// Fans are matched by GUID, not by content: a second record with a known GUID raises
			// an exception instead of returning the existing one.
			var matchingBySchema = db.GetIfcIdForGuid(globalId_1);
			if (matchingBySchema != null) throw new System.Exception("IfcFan.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the highest id in use, for example 101 when the largest is
			// 100, and the public constructor both hashes and registers the record.
			return new IfcFan(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// The GUID arrives already parsed as globalId_1, so reading starts at data[1]: owner
		/// history, name, description, object type, placement, representation and tag, with data[8]
		/// holding the predefined type. A missing position reads as "$"; a value that fails to
		/// parse is logged as an error and replaced by a null entry, and the record is still built,
		/// with the returned bool false.
		/// </summary>
		public static (bool, IfcBase) TryFanFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
			string attr;
			bool no_error=true;
			attr = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> _ownerHistory_2)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
				_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} // optional IfcImport field (IfcOwnerHistory) (recurrable) (keyword-like) (Ref)
			attr = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> _name_3)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
				_name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} // optional IfcString-like
			attr = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> _description_4)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
				_description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} // optional IfcString-like
			attr = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> _objectType_5)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
				_objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} // optional IfcString-like
			attr = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> _objectPlacement_6)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
				_objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} // optional IfcImport field (IfcObjectPlacement) (recurrable) (keyword-like) (Ref)
			attr = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> _representation_7)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
				_representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} // optional IfcImport field (IfcProductRepresentation) (recurrable) (keyword-like) (Ref)
			attr = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> _tag_8)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attr);
				_tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} // optional IfcString-like
			// Unlike the optional references, the predefined type is an enumeration, so its
			// fallback uses IfcFanTypeEnum.NULL as the value.
			attr = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(attr, out Entry<IfcFanTypeEnum> _predefinedType_9)) {
				no_error = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFanTypeEnum> from " + attr);
				_predefinedType_9 = new Entry<IfcFanTypeEnum>(DataEntry.Null, IfcFanTypeEnum.NULL);
			} // IfcImport field (EnumerationFromIfc)
			// The public constructor adds the parsed record to the database under the given id
			// even when some attributes failed.
			return (no_error, new IfcFan(database,id,globalId_1,_ownerHistory_2,_name_3,_description_4,_objectType_5,_objectPlacement_6,_representation_7,_tag_8,_predefinedType_9));
		}

		/// <summary>
		/// The GUID and owner history are written through ToIfcString, while the name, description,
		/// object type and tag go through SelectToIfcString with the database; the output order
		/// matches the parser's data indices.
		/// </summary>
		public override string ToString() {
			return
ImportIO.ToIfcString(IfcId)+"= IFCFAN("+
global::ImportIO.ToIfcString(GlobalId)+
","+ImportIO.ToIfcString(OwnerHistory)+
","+ImportIO.SelectToIfcString(Name, Database)+
","+ImportIO.SelectToIfcString(Description, Database)+
","+ImportIO.SelectToIfcString(ObjectType, Database)+
","+ImportIO.ToIfcString(ObjectPlacement)+
","+ImportIO.ToIfcString(Representation)+
","+ImportIO.SelectToIfcString(Tag, Database)+
","+ImportIO.ToIfcString(PredefinedType)+
");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() { foreach(var id in base.ReferencedIfcIds()) yield return id; }
		/// <summary>
		/// Every reference, including owner history, is translated through map into the other
		/// database's ids, while the GUID and the enumeration are passed unchanged; the public
		/// constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var _ifcId = this.IfcId.IfcIdCopy(map);
			var _ownerHistory = OwnerHistory.IfcIdCopy(map);
			var _name = Name.IfcIdCopy(map);
			var _description = Description.IfcIdCopy(map);
			var _objectType = ObjectType.IfcIdCopy(map);
			var _objectPlacement = ObjectPlacement.IfcIdCopy(map);
			var _representation = Representation.IfcIdCopy(map);
			var _tag = Tag.IfcIdCopy(map);
			new IfcFan(other,_ifcId,GlobalId,_ownerHistory,_name,_description,_objectType,_objectPlacement,_representation,_tag,PredefinedType);
		}

		/// <summary>
		/// Adds a comparison of the GUID and owner history, which lie outside the content hash, on
		/// top of SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (null != item && item is IfcFan x)
				return GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);
			return false;
		}

		public override bool SameContent(IIfcBase item) {
			if (null != item && item is IfcFan x)
				return Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && Tag == x.Tag && PredefinedType == x.PredefinedType;
			return false;
		}

		/// <summary>
		/// Builds a CRC32 over the content attributes in field order. The enumeration is hashed as
		/// its DataEntry state byte, plus the value byte only when the state is DataEntry.Value, so
		/// two null types hash alike whatever value they store.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFanTypeEnum> predefinedType_9) {
			var hashComputer = new Obtevia.Crc32();
			ImportIO.Add(hashComputer, name_3);
			ImportIO.Add(hashComputer, description_4);
			ImportIO.Add(hashComputer, objectType_5);
			ImportIO.Add(hashComputer, objectPlacement_6);
			ImportIO.Add(hashComputer, representation_7);
			ImportIO.Add(hashComputer, tag_8);
			hashComputer.Add((byte)predefinedType_9.Data);
			if (DataEntry.Value == predefinedType_9.Data) hashComputer.Add((byte)predefinedType_9.Value);
			return hashComputer.Inverse;
		}
		/// <summary>
		/// No add-on targets: this record does not attach itself to any other record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Each reference except owner history is hashed through the database and addOns, so
		/// records whose references point at equal content can hash alike under different ids; the
		/// GUID is left out too. The add-ons listed for this id are folded in last, and a null map
		/// or a missing entry gives a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hashComputer = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hashComputer, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hashComputer, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hashComputer, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hashComputer, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hashComputer, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(hashComputer, Database, Tag, addOns);
			hashComputer.Add((byte)PredefinedType.Data);
			if (DataEntry.Value == PredefinedType.Data) hashComputer.Add((byte)PredefinedType.Value);
			var addOnsThis = addOns is null ? null : (addOns.TryGetValue(IfcId, out var x) ? x : null);
			hashComputer.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsThis, addOns, true));
			return hashComputer.Inverse;
		}

		/// <summary>
		/// Follows the same order as DeepHash: a type check, a deep comparison of the six
		/// references across both databases, the predefined type, then both add-on sets. The GUID
		/// and owner history are not compared, and the first difference returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (null == item) return false;
			if (!(item is IfcFan x)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
			if (PredefinedType != x.PredefinedType) return false;
			var addOnsThis = thisAddOns is null ? null : (thisAddOns.TryGetValue(IfcId, out var _1) ? _1 : null);
			var addOnsThat = itemAddOns is null ? null : (itemAddOns.TryGetValue(x.IfcId, out var _2) ? _2 : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsThis, thisAddOns, x.Database, addOnsThat, itemAddOns, true);
		}
	}
}
