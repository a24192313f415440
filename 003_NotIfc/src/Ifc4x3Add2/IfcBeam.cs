/*
 * Represents one beam occurrence record. On top of the fields its base class keeps, it holds
 * references to other database entries and one predefined-type enum, and it reads the record from
 * STEP-style attribute strings and writes it back out. Spawn, the string parser and AddCopyTo all
 * reach the public constructor, which hashes the content fields and calls AddToDatabase. SameData
 * and SameContent compare the stored entries directly. DeepHash and DeepEquals follow references
 * through each side's database, so beams held in different databases can be matched field by
 * field.
 */
#pragma warning disable CA1051, IDE0060, IDE1006
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcBeam : IfcBuiltElement
	{
		/// <summary>
		/// The only field this class adds. It is wrapped in an Entry so an unset value stays
		/// distinct from a set one.
		/// </summary>
		public readonly Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> PredefinedType;
		public override IfcClassId ClassId() => IfcClassId.IfcBeam;
		/// <summary>
		/// Computes the content hash first, passes it to the private constructor, and then calls
		/// AddToDatabase on the finished object. Every creation path shown in this class goes
		/// through here.
		/// </summary>
		public IfcBeam(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, 
			Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> predefinedType_9) : 
			this(database, id, globalId_1, ownerHistory_2, 
				name_3, description_4, objectType_5, objectPlacement_6, 
				representation_7, tag_8, predefinedType_9, 
				ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Receives the precomputed hash. It does not call AddToDatabase, so that call stays in the
		/// public constructor alone.
		/// </summary>
		private IfcBeam(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, 
			Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> predefinedType_9, uint contentHash) : 
			base(database, id, globalId_1, ownerHistory_2, 
				name_3, description_4, objectType_5, objectPlacement_6, 
				representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		public static IfcBeam Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, 
			Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> predefinedType_9)
		{
			// Rejects a guid the database already maps to an id, so Spawn never adds a second
			// object under the same global id.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcBeam.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the largest in use. For example, if the largest id is 41, the
			// new beam gets 42.
			return new IfcBeam(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, 
				name_3, description_4, objectType_5, objectPlacement_6, 
				representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Reads data[1] to data[8] as owner history through predefined type. data[0] is not read
		/// because the global id arrives already parsed. A missing position, for example index 5
		/// when data holds only four strings, is read as "$", the STEP mark for an unset value. A
		/// string that fails to parse is reported and replaced by a null Entry. The beam is
		/// therefore always built, and the bool only says whether every field parsed.
		/// </summary>
		public static (bool,IfcBase) TryBeamFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			var success = true;
			Entry<NotIfc.IfcId> ownerHistory_2;
			var s_2 = 1 < data.Count ? data[1] : "$";
			if (!s_2.TryFromIfcString(out ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeam " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
				ownerHistory_2 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.IfcId> name_3;
			var s_3 = 2 < data.Count ? data[2] : "$";
			if (!s_3.TryFromIfcString(out name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeam " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_3);
				name_3 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.IfcId> description_4;
			var s_4 = 3 < data.Count ? data[3] : "$";
			if (!s_4.TryFromIfcString(out description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeam " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_4);
				description_4 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.IfcId> objectType_5;
			var s_5 = 4 < data.Count ? data[4] : "$";
			if (!s_5.TryFromIfcString(out objectType_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeam " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_5);
				objectType_5 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.IfcId> objectPlacement_6;
			var s_6 = 5 < data.Count ? data[5] : "$";
			if (!s_6.TryFromIfcString(out objectPlacement_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeam " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_6);
				objectPlacement_6 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.IfcId> representation_7;
			var s_7 = 6 < data.Count ? data[6] : "$";
			if (!s_7.TryFromIfcString(out representation_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeam " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_7);
				representation_7 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.IfcId> tag_8;
			var s_8 = 7 < data.Count ? data[7] : "$";
			if (!s_8.TryFromIfcString(out tag_8))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeam " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_8);
				tag_8 = new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> predefinedType_9;
			var s_9 = 8 < data.Count ? data[8] : "$";
			if (!s_9.TryFromIfcString(out predefinedType_9))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBeam " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcBeamTypeEnum> from " + s_9);
				predefinedType_9 = new Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum>(NotIfc.DataEntry.Null, NotIfc.Ifc4x3Add2.IfcBeamTypeEnum.NULL);
			}
			// Uses the public constructor, so a partly failed parse still reaches AddToDatabase.
			return (success, new IfcBeam(database, id, globalId_1, ownerHistory_2, 
				name_3, description_4, objectType_5, objectPlacement_6, 
				representation_7, tag_8, predefinedType_9));
		}
		/// <summary>
		/// Attribute order must match the parser's index order. Name, Description, ObjectType and
		/// Tag are written through SelectToIfcString with the database; the other references use
		/// plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCBEAM(" + 
				GlobalId.ToIfcString() + "," + 
				OwnerHistory.ToIfcString() + "," + 
				Name.SelectToIfcString(Database) + "," + 
				Description.SelectToIfcString(Database) + "," + 
				ObjectType.SelectToIfcString(Database) + "," + 
				ObjectPlacement.ToIfcString() + "," + 
				Representation.ToIfcString() + "," + 
				Tag.SelectToIfcString(Database) + "," + 
				PredefinedType.ToIfcString() + 
			");";
		}
		/// <summary>
		/// PredefinedType is an enum with no reference to report, so only the base's ids are
		/// returned.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Translates each reference through map into the id space of other, and carries the global
		/// id and the enum over unchanged. The new object is not kept here, so its presence in
		/// other rests on the constructor's AddToDatabase call.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_10 = IfcId.IfcIdCopy(map);
			var ownerHistory_20 = OwnerHistory.IfcIdCopy(map);
			var name_30 = Name.IfcIdCopy(map);
			var description_40 = Description.IfcIdCopy(map);
			var objectType_50 = ObjectType.IfcIdCopy(map);
			var objectPlacement_60 = ObjectPlacement.IfcIdCopy(map);
			var representation_70 = Representation.IfcIdCopy(map);
			var tag_80 = Tag.IfcIdCopy(map);
			new IfcBeam(other, id_10, GlobalId, ownerHistory_20, 
				name_30, description_40, objectType_50, objectPlacement_60, 
				representation_70, tag_80, PredefinedType);
		}
		/// <summary>
		/// Same as SameContent except that it also requires GlobalId and OwnerHistory to match.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return item is IfcBeam kind &&
				this.GlobalId == kind.GlobalId && 
				this.OwnerHistory == kind.OwnerHistory &&
				SameContent(kind);
		}
		public override bool SameContent(IIfcBase item)
		{
			return item is IfcBeam kind &&
				this.Name == kind.Name && 
				this.Description == kind.Description && 
				this.ObjectType == kind.ObjectType && 
				this.ObjectPlacement == kind.ObjectPlacement && 
				this.Representation == kind.Representation && 
				this.Tag == kind.Tag && 
				this.PredefinedType == kind.PredefinedType;
		}
		/// <summary>
		/// Covers exactly the fields SameContent compares, leaving out GlobalId and OwnerHistory.
		/// Two beams that differ only in those get the same hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> objectType_5, Entry<NotIfc.IfcId> objectPlacement_6, Entry<NotIfc.IfcId> representation_7, Entry<NotIfc.IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcBeamTypeEnum> predefinedType_9)
		{
			var crc = new Obtevia.Crc32();
			crc.Add(name_3); 
			crc.Add(description_4); 
			crc.Add(objectType_5); 
			crc.Add(objectPlacement_6); 
			crc.Add(representation_7); 
			crc.Add(tag_8); 
			// Hashes the enum's presence marker first, and the value byte only when a value is
			// set. A null entry therefore adds one byte and a set entry adds two.
			crc.Add((byte)predefinedType_9.Data); if(predefinedType_9.Data == NotIfc.DataEntry.Value) crc.Add((byte)predefinedType_9.Value); 
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes each reference by following it into the database, which the content hash does not
		/// do. The add-ons listed under this beam's id are mixed in last. DeepEquals checks the
		/// same fields in the same order.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns); 
			crc.AddDeepHash(Database, Description, addOns); 
			crc.AddDeepHash(Database, ObjectType, addOns); 
			crc.AddDeepHash(Database, ObjectPlacement, addOns); 
			crc.AddDeepHash(Database, Representation, addOns); 
			crc.AddDeepHash(Database, Tag, addOns); 
			crc.Add((byte)PredefinedType.Data); if(PredefinedType.Data == NotIfc.DataEntry.Value) crc.Add((byte)PredefinedType.Value); 
			// Null when no add-on map was given or when this id has no entry in it.
			var thisAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out var AO1)) ? AO1 : null;
			crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// The other beam may live in another database, so each side's database and add-on map are
		/// passed along and references resolve on their own side. The method returns at the first
		/// mismatch, and the add-on sets are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			if(!(item is IfcBeam kind)) return false;
			if(!Database.DeepEquals(Name, thisAddOns, kind.Database, kind.Name, itemAddOns)) return false;
			if(!Database.DeepEquals(Description, thisAddOns, kind.Database, kind.Description, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectType, thisAddOns, kind.Database, kind.ObjectType, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectPlacement, thisAddOns, kind.Database, kind.ObjectPlacement, itemAddOns)) return false;
			if(!Database.DeepEquals(Representation, thisAddOns, kind.Database, kind.Representation, itemAddOns)) return false;
			if(!Database.DeepEquals(Tag, thisAddOns, kind.Database, kind.Tag, itemAddOns)) return false;
			// Compared directly, since the enum holds nothing to resolve.
			if(this.PredefinedType != kind.PredefinedType) return false;
			var AO1 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var AO2)) ? AO2 : null;
			var AO3 = (itemAddOns != null && itemAddOns.TryGetValue(kind.IfcId, out var AO4)) ? AO4 : null;
			return Database.DeepEqualsExpressSet(AO1, thisAddOns, kind.Database, AO3, itemAddOns, true);
		}
	}
}
