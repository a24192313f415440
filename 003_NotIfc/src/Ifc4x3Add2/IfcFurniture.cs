/// Generated code. Do not modify.
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcFurniture : IfcFurnishingElement
	{
		public readonly Entry<IfcFurnitureTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcFurniture;

		/// <summary>Must call AddToDatabase</summary>
		public IfcFurniture(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFurnitureTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			// The content hash is computed before the base constructor runs. It uses every
			// attribute except GlobalId and OwnerHistory, which is the same set SameContent
			// compares. AddToDatabase runs only after the readonly PredefinedType has been
			// assigned, so the element is registered with all of its fields set.
			AddToDatabase();
		}
		
		/// <summary>
		/// Assigns fields only and does not register the element. Every `new IfcFurniture` in this
		/// class passes eleven arguments, so each one goes through the public constructor, which
		/// adds the element afterwards.
		/// </summary>
		IfcFurniture(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFurnitureTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash )
		{
			PredefinedType = predefinedType_9;
		}

		public static IfcFurniture Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFurnitureTypeEnum> predefinedType_9)
		{
			// The guid check happens before an id is chosen, so a duplicate guid throws and no
			// element is built.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcFurniture.Spawn : database already contains guid " + globalId_1.IfcGuid);
			
			// The new id is one past the current maximum. For example, if #41 is the highest id,
			// the element becomes #42. Construction also registers the element.
			return new IfcFurniture(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
	    }

		/// <summary>
		/// Index 0 of data is not read, because the guid arrives already parsed as globalId_1.
		/// Attributes are read by position from index 1 onward.
		/// </summary>
		public static (bool valid, IfcBase element) TryFurnitureFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			bool validResult = true;

			string dataString;
			// A short list is padded with "$", the STEP unset marker, instead of failing. For
			// example, a record with five values reads indexes 5 to 8 as "$".
			dataString = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if(!ImportIO.TryFromIfcString(dataString, out ownerHistory_2))
			{
				// A parse failure does not stop the import. The flag is cleared, an error is
				// reported with the element id and the raw text, and a Null entry is used so
				// construction can still proceed.
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurniture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if(!ImportIO.TryFromIfcString(dataString, out name_3))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurniture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if(!ImportIO.TryFromIfcString(dataString, out description_4))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurniture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if(!ImportIO.TryFromIfcString(dataString, out objectType_5))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurniture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (5 < data.Count) ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if(!ImportIO.TryFromIfcString(dataString, out objectPlacement_6))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurniture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (6 < data.Count) ? data[6] : "$";
			Entry<IfcId> representation_7;
			if(!ImportIO.TryFromIfcString(dataString, out representation_7))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurniture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> tag_8;
			if(!ImportIO.TryFromIfcString(dataString, out tag_8))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurniture " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			dataString = (8 < data.Count) ? data[8] : "$";
			Entry<IfcFurnitureTypeEnum> predefinedType_9;
			if(!ImportIO.TryFromIfcString(dataString, out predefinedType_9))
			{
				validResult = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFurniture " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcFurnitureTypeEnum> from " + dataString);
				// The enum fallback pairs DataEntry.Null with the NULL member. ComputeContentHash
				// only hashes the value byte when Data is Value, so this placeholder never reaches
				// the hash.
				predefinedType_9 = new Entry<IfcFurnitureTypeEnum>(DataEntry.Null, IfcFurnitureTypeEnum.NULL);
			}

			// The element is built and registered even when validResult is false. A partly
			// unreadable record therefore still enters the database with Null attributes, and the
			// caller decides what to do with the flag.
			var element = new IfcFurniture( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);

			return (validResult, element);
		}

		/// <summary>
		/// Writes the attributes in the same order TryFurnitureFromIfcString reads them, with
		/// GlobalId first, so the output lines up with the parser's indexes. Name, Description,
		/// ObjectType and Tag go through SelectToIfcString, which also receives Database. The plain
		/// references and the enum are written without it.
		/// </summary>
		public override string ToString() 
			=> IfcId.ToIfcString()  + "= IFCFURNITURE(" 
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
				+ ImportIO.ToIfcString(ObjectPlacement) + ","
				+ ImportIO.ToIfcString(Representation) + ","
				+ ImportIO.SelectToIfcString(Tag, Database) + ","
				+ ImportIO.ToIfcString(PredefinedType)
			+ ");";

		/// <summary>
		/// PredefinedType holds no id, so the base list already covers every reference this class
		/// holds.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each id-bearing value, including this element's own id, is translated through map.
			// GlobalId and PredefinedType carry no ids and are passed on unchanged. The copy is
			// added to other by the public constructor's AddToDatabase call.
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			var copy = new IfcFurniture(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}

		public override bool SameData(IIfcBase item)
		{
			if(item == null) return false;
			var other = item as IfcFurniture;
			if(other == null) return false;
			// Adds the identity attributes GlobalId and OwnerHistory on top of SameContent. Two
			// elements with equal content but different guids are therefore not the same data.
			if(GlobalId != other.GlobalId) return false;
			if(OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
		}

		/// <summary>
		/// Compares exactly the attributes that feed ComputeContentHash. If an attribute is added
		/// to one list, add it to the other as well.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) return false;
			var other = item as IfcFurniture;
			if(other == null) return false;
			if(Name != other.Name) return false;
			if(Description != other.Description) return false;
			if(ObjectType != other.ObjectType) return false;
			if(ObjectPlacement != other.ObjectPlacement) return false;
			if(Representation != other.Representation) return false;
			if(Tag != other.Tag) return false;
			if(PredefinedType != other.PredefinedType) return false;

			return true;
		}

		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFurnitureTypeEnum> predefinedType_9)
		{
			// CRC32 over the content attributes in declaration order. Reordering these calls
			// changes every computed hash.
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			// The enum contributes its Data byte, followed by the value byte only when Data is
			// Value. A Null entry adds one byte, and a set entry adds two.
			crc.Add((byte)predefinedType_9.Data); if(predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Empty sequence: this class names no element that it attaches to.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			// References are hashed through AddDeepHash with Database and addOns rather than by
			// adding the raw id entries, as ComputeContentHash does. GlobalId and OwnerHistory are
			// left out here as well.
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data); if(PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// The add-on list is looked up under this element's own IfcId. A null addOns map or a
			// missing key passes null to DeepHashExpressSet.
			var others = (addOns != null && addOns.TryGetValue(IfcId, out var map)) ? map : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, others, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			var other = item as IfcFurniture;
			if(other == null) return false;
			// Attributes are compared pairwise, with each side resolved against its own Database
			// and add-on map, in the same order DeepHash hashes them.
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			// PredefinedType is a plain value, so direct equality is enough here, matching how
			// DeepHash adds its bytes.
			if(PredefinedType != other.PredefinedType) return false;
			// Each side looks up its add-on list under its own IfcId in its own map, because the
			// two elements may carry different ids. The lists are then compared with the set
			// helper.
			var others = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var map)) ? map : null;
			var otherOthers = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherMap)) ? otherMap : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, others, thisAddOns, other.Database, otherOthers, itemAddOns, true);
		}
	}
}
