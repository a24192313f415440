/*
 * Represents one structural curve member entity stored in an IfcDatabase, holding only attributes
 * that its base classes store. Instances come from Spawn, from parsing a split STEP record, or
 * from AddCopyTo, and each route ends in the public constructor, which computes a CRC32 content
 * hash and then calls AddToDatabase. ToString writes the attributes back in the order the parser
 * reads them. SameData and SameContent compare stored references as plain ids. DeepHash and
 * DeepEquals resolve references through the database and include add-on entities, so equal
 * structures can match across databases even when their ids differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcStructuralCurveMemberVarying : IfcStructuralCurveMember
	{
		/// <summary>
		/// Returns the tag for this exact class rather than the base's, so code holding a base
		/// reference can tell the concrete type.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcStructuralCurveMemberVarying; }
		/// <summary>
		/// The content hash is computed from every attribute except GlobalId and OwnerHistory
		/// before chaining to the private constructor. AddToDatabase runs only after the base has
		/// stored all fields. Unlike Spawn, this constructor does not check whether the GUID is
		/// already present.
		/// </summary>
		public IfcStructuralCurveMemberVarying(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralCurveMemberTypeEnum> predefinedType_8, Entry<IfcId> axis_9) : this(database, id, globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,predefinedType_8,axis_9,ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,predefinedType_8,axis_9)) { AddToDatabase(); }
		/// <summary>
		/// Takes the precomputed hash and forwards everything to the base; it does not call
		/// AddToDatabase itself, because the public constructor does that after this returns.
		/// </summary>
		private IfcStructuralCurveMemberVarying(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralCurveMemberTypeEnum> predefinedType_8, Entry<IfcId> axis_9, uint contentHash) : base(database, id, globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,predefinedType_8,axis_9,contentHash) {}

		/// <summary>
		/// Creates and registers a new member whose id is one above the database's current maximum;
		/// for example, a maximum of 41 gives the new member id 42.
		/// </summary>
		public static IfcStructuralCurveMemberVarying Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralCurveMemberTypeEnum> predefinedType_8, Entry<IfcId> axis_9)
		{
			// Throws when the GUID is already mapped to an id in this database, so Spawn never
			// attaches one GUID to a second entity.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcStructuralCurveMemberVarying.Spawn : database already contains guid "+globalId_1.IfcGuid); }
			return new IfcStructuralCurveMemberVarying(db, new IfcId(db.MaxIfcId()+1), globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,predefinedType_8,axis_9);
		}

		/// <summary>
		/// Builds a member from one STEP record that has already been split into strings. data[0]
		/// is not read because the GUID arrives parsed as globalId_1, so data[i] holds attribute
		/// i+1. The object is created and registered even when some fields fail, and the returned
		/// flag tells the caller whether every field parsed.
		/// </summary>
		public static (bool, IfcBase) TryStructuralCurveMemberVaryingFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			string t;
			var allParsed = true;
			// Each field follows the same steps. A missing trailing field is read as "$", the STEP
			// unset marker. A field that fails to parse is reported as an error, clears allParsed
			// and is replaced by a Null entry so construction can continue. For example, a record
			// with six strings leaves representation, predefinedType and axis read as "$".
			t = (1 < data.Count) ? data[1] : "$"; Entry<IfcId> parsedownerHistory_2; if (!ImportIO.TryFromIfcString(t, out parsedownerHistory_2)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			t = (2 < data.Count) ? data[2] : "$"; Entry<IfcId> parsedname_3; if (!ImportIO.TryFromIfcString(t, out parsedname_3)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedname_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			t = (3 < data.Count) ? data[3] : "$"; Entry<IfcId> parseddescription_4; if (!ImportIO.TryFromIfcString(t, out parseddescription_4)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parseddescription_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			t = (4 < data.Count) ? data[4] : "$"; Entry<IfcId> parsedobjectType_5; if (!ImportIO.TryFromIfcString(t, out parsedobjectType_5)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedobjectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			t = (5 < data.Count) ? data[5] : "$"; Entry<IfcId> parsedobjectPlacement_6; if (!ImportIO.TryFromIfcString(t, out parsedobjectPlacement_6)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedobjectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			t = (6 < data.Count) ? data[6] : "$"; Entry<IfcId> parsedrepresentation_7; if (!ImportIO.TryFromIfcString(t, out parsedrepresentation_7)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedrepresentation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			// The enum field falls back to its own NULL member, because it holds an enum value
			// rather than an id.
			t = (7 < data.Count) ? data[7] : "$"; Entry<IfcStructuralCurveMemberTypeEnum> parsedpredefinedType_8; if (!ImportIO.TryFromIfcString(t, out parsedpredefinedType_8)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcStructuralCurveMemberTypeEnum> from " + t); parsedpredefinedType_8 = new Entry<IfcStructuralCurveMemberTypeEnum>(DataEntry.Null, IfcStructuralCurveMemberTypeEnum.NULL); };
			t = (8 < data.Count) ? data[8] : "$"; Entry<IfcId> parsedaxis_9; if (!ImportIO.TryFromIfcString(t, out parsedaxis_9)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedaxis_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			return (allParsed, new IfcStructuralCurveMemberVarying(database, id, globalId_1, parsedownerHistory_2, parsedname_3, parseddescription_4, parsedobjectType_5, parsedobjectPlacement_6, parsedrepresentation_7, parsedpredefinedType_8, parsedaxis_9));
		}
		/// <summary>
		/// Emits the STEP record with attributes in the order the parser reads them. Name,
		/// Description and ObjectType are written through SelectToIfcString, which also receives
		/// the database. The other attributes go through ToIfcString alone.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId)+"= IFCSTRUCTURALCURVEMEMBERVARYING("+global::ImportIO.ToIfcString(GlobalId)+","+ImportIO.ToIfcString(OwnerHistory)+","+ImportIO.SelectToIfcString(Name,Database)+","+ImportIO.SelectToIfcString(Description,Database)+","+ImportIO.SelectToIfcString(ObjectType,Database)+","+ImportIO.ToIfcString(ObjectPlacement)+","+ImportIO.ToIfcString(Representation)+","+ImportIO.ToIfcString(PredefinedType)+","+ImportIO.ToIfcString(Axis)+");"; }

		/// <summary>
		/// Returns the base's references unchanged: this class declares no fields of its own, since
		/// Axis is passed to the base constructor.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Recreates this member in another database, translating its own id and every reference
		/// attribute through map. The GUID and PredefinedType are carried over as they are because
		/// they are not ids. The new object registers itself in other through the public
		/// constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyIfcId=IfcId.IfcIdCopy(map);
			var copyOwnerHistory=OwnerHistory.IfcIdCopy(map);
			var copyName=Name.IfcIdCopy(map);
			var copyDescription=Description.IfcIdCopy(map);
			var copyObjectType=ObjectType.IfcIdCopy(map);
			var copyObjectPlacement=ObjectPlacement.IfcIdCopy(map);
			var copyRepresentation=Representation.IfcIdCopy(map);
			var copyAxis=Axis.IfcIdCopy(map);
			new IfcStructuralCurveMemberVarying(other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, PredefinedType, copyAxis);
		}

		/// <summary>
		/// Full equality: GlobalId and OwnerHistory must match first, because the content
		/// comparison that follows ignores both.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) { return false; }
			if (!(item is IfcStructuralCurveMemberVarying that)) { return false; }			 if (GlobalId != that.GlobalId) { return false; }			 if (OwnerHistory != that.OwnerHistory) { return false; }			 return SameContent(that);
		}
		/// <summary>
		/// Covers the same attributes as ComputeContentHash, excluding GlobalId and OwnerHistory.
		/// References are compared as ids, so equal structures stored under different ids compare
		/// unequal here.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) { return false; }
			if (!(item is IfcStructuralCurveMemberVarying that)) { return false; }			 if (Name != that.Name) { return false; }			 if (Description != that.Description) { return false; }			 if (ObjectType != that.ObjectType) { return false; }			 if (ObjectPlacement != that.ObjectPlacement) { return false; }			 if (Representation != that.Representation) { return false; }			 if (PredefinedType != that.PredefinedType) { return false; }			 return Axis == that.Axis;
		}
		/// <summary>
		/// Hashes only the content attributes in a fixed order; because GlobalId and OwnerHistory
		/// are left out, two members that differ only in those share a content hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralCurveMemberTypeEnum> predefinedType_8, Entry<IfcId> axis_9)
		{
			var hash=new Obtevia.Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, objectPlacement_6);
			ImportIO.Add(hash, representation_7);
			// An enum entry adds one byte for its Data state and, only when that state is Value, a
			// second byte for the enum value. An unset entry therefore contributes one byte and a
			// set entry two.
			hash.Add((byte)predefinedType_8.Data); if (predefinedType_8.Data==DataEntry.Value) { hash.Add((byte)predefinedType_8.Value); }
			ImportIO.Add(hash, axis_9);
			return hash.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this member attaches as an add-on to no other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>() ; }
		/// <summary>
		/// Hashes each reference attribute through the entity it points to rather than through its
		/// id, and hashes the enum as ComputeContentHash does. The add-on entities listed for this
		/// id in addOns are folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash=new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
			hash.Add((byte)PredefinedType.Data); if (PredefinedType.Data==DataEntry.Value) { hash.Add((byte)PredefinedType.Value); }
			ImportDeepComparison.AddDeepHash(hash, Database, Axis, addOns);
			// A null map, or a map with no entry for this id, yields null as the add-on set for
			// this member.
			var addOnThis = (addOns != null && addOns.TryGetValue(IfcId, out var addOnThis_)) ? addOnThis_ : null;
			hash.Add(Database.DeepHashExpressSet(addOnThis, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Deep counterpart of SameContent: each side resolves its references in its own database
		/// with its own add-on map, and the first mismatch returns false. The add-on sets of both
		/// members are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcStructuralCurveMemberVarying that)) { return false; }						if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, that.Database, that.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, that.Database, that.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, that.Database, that.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, that.Database, that.ObjectPlacement, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, that.Database, that.Representation, itemAddOns)) { return false; }
			// The enum holds no reference, so it is compared directly instead of being resolved.
			if (PredefinedType != that.PredefinedType) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Axis, thisAddOns, that.Database, that.Axis, itemAddOns)) { return false; }
			var thisAddOnsOfThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOns_)) ? thisAddOns_ : null;
			var thatAddOnsOfThat = (itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var thatAddOns_)) ? thatAddOns_ : null;
			return Database.DeepEqualsExpressSet(thisAddOnsOfThis, thisAddOns, that.Database, thatAddOnsOfThat, itemAddOns, true);
		}
	}
}
