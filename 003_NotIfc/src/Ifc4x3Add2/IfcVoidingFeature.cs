/*
 * Holds a voiding feature: the rooted-object attributes (global id, owner history, name,
 * description, object type, placement, representation, tag) plus a predefined type value. Spawn
 * refuses a global id the database already has and otherwise appends the object with the next free
 * id. The parser builds objects from positional argument strings and registers them even when some
 * arguments fail. Equality is layered: SameContent compares the seven non-identity attributes,
 * SameData also requires the same global id and owner history, and DeepHash and DeepEquals follow
 * references through the database and include attached add-ons. The content hash covers the same
 * seven attributes as SameContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcVoidingFeature : IfcFeatureElementSubtraction {
		public readonly Entry<IfcVoidingFeatureTypeEnum> PredefinedType;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcVoidingFeature;
		}
		/// <summary>
		/// The hash leaves out GlobalId and OwnerHistory, so two features that differ only in those
		/// get the same content hash; the object is then registered in database.
		/// </summary>
		public IfcVoidingFeature(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVoidingFeatureTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
			AddToDatabase();
		}
		/// <summary>
		/// Hands the rooted-object attributes and the hash to the base, stores only PredefinedType,
		/// and does not register the object.
		/// </summary>
		IfcVoidingFeature(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVoidingFeatureTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			this.PredefinedType = predefinedType_9;
		}
		public static IfcVoidingFeature Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVoidingFeatureTypeEnum> predefinedType_9) {
			// Global ids must be unique per database, so a second Spawn with the same guid throws
			// instead of returning the existing object.
			if (db.GetIfcIdForGuid(globalId_1) is not null) throw new Exception("IfcVoidingFeature.Spawn : database already contains guid " + globalId_1.IfcGuid);
			{
				// The id is one past the current maximum, and the public constructor registers the
				// object.
				return new IfcVoidingFeature(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
			}
		}
		/// <summary>
		/// Index 0 of data is not read here because the global id arrives already parsed as
		/// globalId_1, so attribute n comes from data[n-1], e.g. the predefined type from data[8].
		/// </summary>
		public static (bool, IfcBase) TryVoidingFeatureFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
			var valid = true;
			string arg;
			// Indices past the end read as "$", leaving the attribute unset.
			arg = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			// Each failure logs an error naming this id, clears valid and puts in a null entry
			// with IfcId.Null, so parsing goes on through every attribute and reports each bad
			// one.
			if (!ImportIO.TryFromIfcString(arg, out ownerHistory_2)) { valid = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			arg = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(arg, out name_3)) { valid = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			arg = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(arg, out description_4)) { valid = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			arg = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(arg, out objectType_5)) { valid = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			arg = (5 < data.Count) ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(arg, out objectPlacement_6)) { valid = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			arg = (6 < data.Count) ? data[6] : "$";
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(arg, out representation_7)) { valid = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			arg = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(arg, out tag_8)) { valid = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			arg = (8 < data.Count) ? data[8] : "$";
			Entry<IfcVoidingFeatureTypeEnum> predefinedType_9;
			// The fallback for the type is a null entry holding the NULL member.
			if (!ImportIO.TryFromIfcString(arg, out predefinedType_9)) { valid = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcVoidingFeature " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcVoidingFeatureTypeEnum> from " + arg); predefinedType_9 = new Entry<IfcVoidingFeatureTypeEnum>(DataEntry.Null, IfcVoidingFeatureTypeEnum.NULL); }
			// Built and registered through the public constructor whatever the value of valid.
			return (valid, new IfcVoidingFeature(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		public override string ToString() {
			// Writes the attributes in declaration order; Name, Description, ObjectType and Tag go
			// through SelectToIfcString with the database, while the other references and the type
			// use plain ToIfcString.
			return string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(string.Concat(ImportIO.ToIfcString(IfcId) + "= IFCVOIDINGFEATURE(", global::ImportIO.ToIfcString(GlobalId), ","), ImportIO.ToIfcString(OwnerHistory), ","), ImportIO.SelectToIfcString(Name, Database), ","), ImportIO.SelectToIfcString(Description, Database), ","), ImportIO.SelectToIfcString(ObjectType, Database), ","), ImportIO.ToIfcString(ObjectPlacement), ","), ImportIO.ToIfcString(Representation), ","), ImportIO.SelectToIfcString(Tag, Database), ","), ImportIO.ToIfcString(PredefinedType), ");");
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// PredefinedType holds no references, so the base class's list is complete.
			return base.ReferencedIfcIds();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Each reference attribute, OwnerHistory included, is remapped through map; GlobalId
			// and PredefinedType carry over unchanged, and the public constructor registers the
			// copy in other.
			var new_id = SharedExtensions.IfcIdCopy(IfcId, map);
			var copy_1 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var copy_2 = ImportExtensions.IfcIdCopy(Name, map);
			var copy_3 = ImportExtensions.IfcIdCopy(Description, map);
			var copy_4 = ImportExtensions.IfcIdCopy(ObjectType, map);
			var copy_5 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var copy_6 = ImportExtensions.IfcIdCopy(Representation, map);
			var copy_7 = ImportExtensions.IfcIdCopy(Tag, map);
			var item = new IfcVoidingFeature(other, new_id, GlobalId, copy_1, copy_2, copy_3, copy_4, copy_5, copy_6, copy_7, PredefinedType);
		}
		public override bool SameData(IIfcBase item) {
			if (item is IfcVoidingFeature i) {
				// Identity attributes are checked only here and left out of SameContent, so two
				// features with different guids can still have equal content.
				if (GlobalId != i.GlobalId) return false;
				if (OwnerHistory != i.OwnerHistory) return false;
				return SameContent(i);
			}
			return false;
		}
		public override bool SameContent(IIfcBase item) {
			if (item is IfcVoidingFeature i) {
				if (Name != i.Name) return false;
				if (Description != i.Description) return false;
				if (ObjectType != i.ObjectType) return false;
				if (ObjectPlacement != i.ObjectPlacement) return false;
				if (Representation != i.Representation) return false;
				if (Tag != i.Tag) return false;
				// All checks use the Entry equality operator, so referenced ids must match
				// exactly; comparison by referenced content is left to DeepEquals.
				if (PredefinedType != i.PredefinedType) return false;
				return true;
			}
			return false;
		}
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcVoidingFeatureTypeEnum> predefinedType_9) {
			var crc = new global::Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			// The type adds its data-state byte, and its value byte only when a value is present,
			// e.g. two null entries hash alike whatever value they carry.
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}
		/// <summary>
		/// Never an add-on to another object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new global::Obtevia.Crc32();
			// Unlike ComputeContentHash, the six reference attributes are hashed through the
			// database, so referenced content counts rather than id numbers; GlobalId and
			// OwnerHistory stay out.
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			// The type is hashed exactly as in ComputeContentHash.
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// Add-ons keyed by this id, or null when absent, are hashed as a set and folded in
			// last.
			var addOnsToThis = (addOns is not null && addOns.TryGetValue(IfcId, out var l)) ? l : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToThis, addOns, callAsAddOn: true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) return false;
			if (item is not IfcVoidingFeature i) return false;
			// Same order and scope as DeepHash: references are compared through each side's
			// database, the type by value, then the add-on sets keyed by each object's own id.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, i.Database, i.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
			// The type is compared by value with the Entry equality operator, as it holds no
			// references to follow.
			if (PredefinedType != i.PredefinedType) return false;
			var addOnsToThis = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var l)) ? l : null;
			var addOnsToItem = (itemAddOns is not null && itemAddOns.TryGetValue(i.IfcId, out var m)) ? m : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsToThis, thisAddOns, i.Database, addOnsToItem, itemAddOns, callAsAddOn: true);
		}
	}
}
