/*
 * Holds one chimney element as an immutable record inside an IfcDatabase and moves it between STEP
 * text, other databases and comparison code. The public constructor computes a CRC32 content hash
 * over every attribute except GlobalId and OwnerHistory, hands it to the private constructor and
 * base class, and then calls AddToDatabase. Spawn and TryChimneyFromIfcString both create objects
 * through that public constructor. AddCopyTo also uses it, so each of these paths registers the
 * new object. ToString writes the attributes back in the same positional order the parser reads
 * them. SameData and SameContent compare stored values, while DeepHash and DeepEquals follow
 * references into the database and add-on sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcChimney : IfcBuiltElement {
		/// <summary>
		/// Kept in this class rather than the base. It is part of the content hash, both shallow
		/// and deep comparisons, and the last written attribute.
		/// </summary>
		public readonly Entry<IfcChimneyTypeEnum> PredefinedType;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcChimney;
		}

		/// <summary>
		/// A constructor initializer cannot run statements before calling another constructor, so
		/// the hash is computed inline here and passed as an extra argument to the private
		/// overload. GlobalId and OwnerHistory are left out of the hash, so two chimneys that
		/// differ only in those get the same value.
		/// </summary>
		public IfcChimney(IfcDatabase database, IfcId id, 
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcChimneyTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
			ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)
			) {
			// Runs only after the private constructor has assigned PredefinedType, so the object
			// is complete before it is registered.
			AddToDatabase();
		}
		/// <summary>
		/// Takes the precomputed hash and does not call AddToDatabase itself. Registration happens
		/// only through the public constructor that chains here.
		/// </summary>
		private IfcChimney(IfcDatabase database, IfcId id, 
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcChimneyTypeEnum> predefinedType_9,
			uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			this.PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Assigns the next free id, one above the database's current maximum. For example, if the
		/// highest id is 41, the new chimney gets 42. A GlobalId that the database already maps to
		/// an id makes it throw before anything is created.
		/// </summary>
		public static IfcChimney Spawn(IfcDatabase db,  
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcChimneyTypeEnum> predefinedType_9) {
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception($"IfcChimney.Spawn : database already contains guid {globalId_1.IfcGuid}");
			return new IfcChimney(db, new IfcId(db.MaxIfcId() + 1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8,
				predefinedType_9);
		}

		/// <summary>
		/// The data list holds attributes by position, and index 0 is not read because the global
		/// id arrives already parsed. Each field is parsed on its own. A failure logs an error,
		/// clears ok and substitutes a Null entry, and parsing then continues with the next field.
		/// </summary>
		public static (bool ok, IfcBase result) TryChimneyFromIfcString(IfcDatabase database, IfcId id, 
			QGuid globalId_1,
			List<string> data) {
			bool ok = true;
			// Positions past the end of the list are read as "$", the STEP notation for an unset
			// value. A list of 5 items therefore leaves indices 5 to 8 as "$".
			string text = (1 < data.Count) ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_2)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (2 < data.Count) ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> name_3)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (3 < data.Count) ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> description_4)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (4 < data.Count) ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> objectType_5)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (5 < data.Count) ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> objectPlacement_6)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (6 < data.Count) ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> representation_7)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (7 < data.Count) ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcId> tag_8)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {text}");
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			text = (8 < data.Count) ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(text, out Entry<IfcChimneyTypeEnum> predefinedType_9)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, $"IfcChimney {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcChimneyTypeEnum> from {text}");
				// The enum fallback pairs the Null flag with IfcChimneyTypeEnum.NULL, unlike the
				// IfcId fallbacks above, which use IfcId.Null.
				predefinedType_9 = new Entry<IfcChimneyTypeEnum>(DataEntry.Null, IfcChimneyTypeEnum.NULL);
			}
			// The object is built and registered even when ok is false, so the caller must check
			// the flag to reject a partially parsed entity.
			return (ok, new IfcChimney(database, id, 
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8,
				predefinedType_9));
		}

		/// <summary>
		/// Writes attributes in the order the parser reads them, with GlobalId first. Name,
		/// Description, ObjectType and Tag are resolved against Database through SelectToIfcString.
		/// The other references are written directly.
		/// </summary>
		public override string ToString() {
				return ImportIO.ToIfcString(IfcId) + "= IFCCHIMNEY(" +
					global::ImportIO.ToIfcString(GlobalId) + "," + 
					ImportIO.ToIfcString(OwnerHistory) + "," + 
					Name.SelectToIfcString(Database) + "," + 
					Description.SelectToIfcString(Database) + "," + 
					ObjectType.SelectToIfcString(Database) + "," + 
					ImportIO.ToIfcString(ObjectPlacement) + "," + 
					ImportIO.ToIfcString(Representation) + "," + 
					Tag.SelectToIfcString(Database) + "," + 
					ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Only the inherited references are reported, because the one attribute this class adds is
		/// an enum.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach(var item in base.ReferencedIfcIds()) yield return item;
		}

		/// <summary>
		/// Every id-valued attribute, including this object's own id, is translated through map
		/// into the target database's id space. GlobalId and PredefinedType are copied unchanged.
		/// Because the public constructor is used, the copy registers itself in other and nothing
		/// needs to be returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			new IfcChimney(other, id,
				GlobalId,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8,
				PredefinedType);
		}

		/// <summary>
		/// Adds GlobalId and OwnerHistory to the content check. A null item or a different type
		/// gives false.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if(item != null) {
				if(item is IfcChimney other) {
					if(!GlobalId.Equals(other.GlobalId)) return false;
					if(!OwnerHistory.Equals(other.OwnerHistory)) return false;
					return SameContent(other);
				}
			}
			return false;
		}

		/// <summary>
		/// Compares exactly the attributes that ComputeContentHash feeds, so equal content always
		/// produces an equal hash. Keep the two lists in step when attributes change.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item != null) {
				if(item is IfcChimney other) {
					if(!Name.Equals(other.Name)) return false;
					if(!Description.Equals(other.Description)) return false;
					if(!ObjectType.Equals(other.ObjectType)) return false;
					if(!ObjectPlacement.Equals(other.ObjectPlacement)) return false;
					if(!Representation.Equals(other.Representation)) return false;
					if(!Tag.Equals(other.Tag)) return false;
					if(!PredefinedType.Equals(other.PredefinedType)) return false;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Each entry goes into one CRC32 in a fixed order. The enum contributes its presence flag
		/// and, only when the flag is Value, its value. This keeps an unset type from colliding
		/// with a set one. The inverted CRC is the result.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcChimneyTypeEnum> predefinedType_9) {
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			// Both the flag and the enum value are hashed as single bytes through the casts.
			crc.Add((byte)predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}
		/// <summary>
		/// The empty sequence means a chimney is never an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes what the referenced entities contain rather than their ids, so equivalent
		/// chimneys in databases with different numbering can hash alike. The hash then includes
		/// the add-on set that addOns records under this object's id. callAsAddOn does not affect
		/// the result.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// With no dictionary or no entry for this id, null is passed on as the add-on set.
			List<IfcId> inSet = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> asAddOn)) ? asAddOn : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, inSet, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Walks the attributes in the same order and with the same helpers as DeepHash, so
		/// deep-equal objects also hash alike. Each side's references are resolved in its own
		/// database with its own add-on map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) return false;
			if(!(item is IfcChimney other)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if(!PredefinedType.Equals(other.PredefinedType)) return false;
			List<IfcId> inSet = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> asAddOn)) ? asAddOn : null;
			// The other object's set is looked up under its own id in itemAddOns, because ids from
			// the two databases need not match.
			List<IfcId> otherInSet = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherAsAddIn)) ? otherAsAddIn : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, inSet, thisAddOns, other.Database, otherInSet, itemAddOns, true);
		}
	}
}
