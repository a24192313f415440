/*
 * Holds an element record: a global id, seven inherited id attributes and an optional
 * PredefinedType enumeration. The record is converted between text, database and comparison forms.
 * Identity rests on the global id: Spawn refuses a guid that is already in the database instead of
 * reusing a content match. SameData adds GlobalId and OwnerHistory to the content check. The
 * content hash, DeepHash and DeepEquals all leave out GlobalId and OwnerHistory and cover Name
 * through PredefinedType. Parsing, copying and the public constructor each register the new object
 * with its database.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcImpactProtectionDevice : IfcElementComponent {
		/// <summary>
		/// An enum that holds no reference, which is why ReferencedIfcIds adds nothing for it and
		/// AddCopyTo passes it unchanged.
		/// </summary>
		public readonly Entry<IfcImpactProtectionDeviceTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcImpactProtectionDevice;
		}

		/// <summary>
		/// The content hash takes name_3 through predefinedType_9 only; the global id and owner
		/// history do not enter it. The object is then registered.
		/// </summary>
		public IfcImpactProtectionDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcImpactProtectionDeviceTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Stores the attributes without registering; the content hash comes from the public
		/// constructor.
		/// </summary>
		private IfcImpactProtectionDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcImpactProtectionDeviceTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			this.PredefinedType = predefinedType_9;
		}

		public static IfcImpactProtectionDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcImpactProtectionDeviceTypeEnum> predefinedType_9)
		{
			// A guid already mapped to an id throws, so Spawn never adds a second object for it;
			// no content match is looked for.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcImpactProtectionDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum, e.g. MaxIfcId 41 gives 42. The public
			// constructor registers it.
			return new IfcImpactProtectionDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Position 0 holds the global id, which arrives already parsed as globalId_1, so parsing
		/// starts at position 1 and runs to 8. Missing positions read "$": with six strings,
		/// Representation, Tag and PredefinedType read "$". Failures log a warning and become Null
		/// entries (NULL for the enum), and the returned flag turns false. The object is still
		/// built and registered.
		/// </summary>
		public static (bool, IfcBase) TryImpactProtectionDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string c_1;
			bool result = true;
			c_1 = (1 < data.Count) ? data[1] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<IfcId> ownerHistory_2) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImpactProtectionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_1);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			c_1 = (2 < data.Count) ? data[2] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<IfcId> name_3) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImpactProtectionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_1);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			c_1 = (3 < data.Count) ? data[3] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<IfcId> description_4) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImpactProtectionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_1);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			c_1 = (4 < data.Count) ? data[4] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<IfcId> objectType_5) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImpactProtectionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_1);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			c_1 = (5 < data.Count) ? data[5] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<IfcId> objectPlacement_6) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImpactProtectionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_1);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			c_1 = (6 < data.Count) ? data[6] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<IfcId> representation_7) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImpactProtectionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_1);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			c_1 = (7 < data.Count) ? data[7] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<IfcId> tag_8) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImpactProtectionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_1);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			c_1 = (8 < data.Count) ? data[8] : "$";
			if( !ImportIO.TryFromIfcString(c_1, out Entry<IfcImpactProtectionDeviceTypeEnum> predefinedType_9) ) {
				result = false;
				Messages.Handle(Messages.Type.Warning, "IfcImpactProtectionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcImpactProtectionDeviceTypeEnum> from " + c_1);
				// The enum fallback pairs DataEntry.Null with the NULL member.
				predefinedType_9 = new Entry<IfcImpactProtectionDeviceTypeEnum>(DataEntry.Null, IfcImpactProtectionDeviceTypeEnum.NULL);
			}
			return (result, new IfcImpactProtectionDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			// Attributes follow the parser's positions, with GlobalId first at position 0 and
			// PredefinedType last at 8.
			return ImportIO.ToIfcString(this.IfcId)
 + "= IFCIMPACTPROTECTIONDEVICE("
 + global::ImportIO.ToIfcString(GlobalId) + ","
 + ImportIO.ToIfcString(OwnerHistory) + ","
 + ImportIO.SelectToIfcString(Name, this.Database) + ","
 + ImportIO.SelectToIfcString(Description, this.Database) + ","
 + ImportIO.SelectToIfcString(ObjectType, this.Database) + ","
 + ImportIO.ToIfcString(ObjectPlacement) + ","
 + ImportIO.ToIfcString(Representation) + ","
 + ImportIO.SelectToIfcString(Tag, this.Database) + ","
 + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// PredefinedType carries no ids, so the base list is complete.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Only id attributes go through map; GlobalId and PredefinedType are copied as they are.
		/// Unlike Spawn, this path makes no guid check.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			var v0 = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var v3 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
			var v4 = ImportExtensions.IfcIdCopy(this.Name, map);
			var v5 = ImportExtensions.IfcIdCopy(this.Description, map);
			var v6 = ImportExtensions.IfcIdCopy(this.ObjectType, map);
			var v7 = ImportExtensions.IfcIdCopy(this.ObjectPlacement, map);
			var v8 = ImportExtensions.IfcIdCopy(this.Representation, map);
			var v9 = ImportExtensions.IfcIdCopy(this.Tag, map);
			new IfcImpactProtectionDevice(other, v0, this.GlobalId, v3, v4, v5, v6, v7, v8, v9, this.PredefinedType);
		}

		/// <summary>
		/// Same data requires an equal guid and owner history on top of equal content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return (item is IfcImpactProtectionDevice t
				&& GlobalId == t.GlobalId
				 && OwnerHistory == t.OwnerHistory
				 && SameContent(t));
		}

		/// <summary>
		/// References are compared by id only. Two devices that differ only in GlobalId or
		/// OwnerHistory still have the same content.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			return (item is IfcImpactProtectionDevice t
				 && Name == t.Name
				 && Description == t.Description
				 && ObjectType == t.ObjectType
				 && ObjectPlacement == t.ObjectPlacement
				 && Representation == t.Representation
				 && Tag == t.Tag
				 && PredefinedType == t.PredefinedType);
		}
		/// <summary>
		/// The enum adds its Data byte, plus its Value byte only when Data is Value. A Null entry
		/// adds one byte and ignores its leftover value, while a set entry adds two bytes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcImpactProtectionDeviceTypeEnum> predefinedType_9)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			ImportIO.Add(crc32, objectPlacement_6);
			ImportIO.Add(crc32, representation_7);
			ImportIO.Add(crc32, tag_8);
			crc32.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) {
				crc32.Add((byte)predefinedType_9.Value);
			}
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Follows id attributes into Database as the texture's DeepHash does, skipping GlobalId
		/// and OwnerHistory. The enum is hashed the same way as in the content hash, and the add-on
		/// list stored under this id follows.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) {
				crc32.Add((byte)PredefinedType.Value);
			}
			List<IfcId> objContrastSet = null;
			if( addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> set) ) objContrastSet = set;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, objContrastSet, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// GlobalId and OwnerHistory are not compared, so devices with different guids can be
		/// deep-equal. References are compared deeply and PredefinedType directly; the add-on lists
		/// are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcImpactProtectionDevice t)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, t.Database, t.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, t.Database, t.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, t.Database, t.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, t.Database, t.Tag, itemAddOns)) return false;
			if (PredefinedType != t.PredefinedType) return false;
			List<IfcId> thisContrastSet = null;
			if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisSet)) thisContrastSet = thisSet;
			List<IfcId> itemContrastSet = null;
			if (itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out List<IfcId> itemSet)) itemContrastSet = itemSet;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisContrastSet, thisAddOns, t.Database, itemContrastSet, itemAddOns, true);
		}
	}
}
