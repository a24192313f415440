/*
 * Represents a structural curve reaction entity in an IfcDatabase and stores one field,
 * PredefinedType, on top of the attributes its base holds. Objects are created by Spawn, by
 * parsing a split STEP record or by AddCopyTo. Each route passes through the public constructor,
 * which computes a CRC32 content hash over every attribute except GlobalId and OwnerHistory and
 * then calls AddToDatabase. ToString emits attributes in the order the parser reads them. The
 * shallow comparisons treat references as ids, while DeepHash and DeepEquals resolve them through
 * the database and include add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcStructuralCurveReaction : IfcStructuralReaction
	{
		/// <summary>
		/// Returns the tag for this exact class so callers holding a base reference can identify
		/// it.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcStructuralCurveReaction; }
		/// <summary>
		/// The only attribute this class stores itself. It is set once in the private constructor
		/// and included in every comparison and hash. As an enum rather than an id, it adds nothing
		/// to ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcStructuralCurveActivityTypeEnum> PredefinedType;
		/// <summary>
		/// Computes the content hash from the eight content attributes, leaving out GlobalId and
		/// OwnerHistory, before chaining. AddToDatabase runs only after every field, including
		/// PredefinedType, has been assigned. No GUID check happens here, unlike in Spawn.
		/// </summary>
		public IfcStructuralCurveReaction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_10) : this(database, id, globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,appliedLoad_8,globalOrLocal_9,predefinedType_10,ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,appliedLoad_8,globalOrLocal_9,predefinedType_10)) { AddToDatabase(); }
		/// <summary>
		/// Forwards the inherited attributes and the hash to the base, then stores PredefinedType;
		/// registration is left to the public constructor, which calls AddToDatabase after this
		/// body finishes.
		/// </summary>
		private IfcStructuralCurveReaction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,appliedLoad_8,globalOrLocal_9,contentHash) { PredefinedType = predefinedType_10; }

		/// <summary>
		/// Creates and registers a new reaction with the next free id above the current maximum,
		/// for example id 8 when the largest existing id is 7.
		/// </summary>
		public static IfcStructuralCurveReaction Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_10)
		{
			// Throws when the GUID already maps to an id, so Spawn cannot give one GUID to two
			// entities in the same database.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcStructuralCurveReaction.Spawn : database already contains guid "+globalId_1.IfcGuid); }
			return new IfcStructuralCurveReaction(db, new IfcId(db.MaxIfcId()+1), globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,appliedLoad_8,globalOrLocal_9,predefinedType_10);
		}

		/// <summary>
		/// Parses one STEP record already split into strings. The GUID arrives as globalId_1, so
		/// data[0] is skipped and data[i] holds attribute i+1. The reaction is created and
		/// registered even if some fields fail, and the flag returned with it reports whether all
		/// of them parsed.
		/// </summary>
		public static (bool, IfcBase) TryStructuralCurveReactionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			string t;
			var allParsed = true;
			// Every field uses the same steps. An absent trailing field becomes "$", the STEP
			// unset marker. A parse failure is reported as an error, clears allParsed and falls
			// back to a Null entry so the remaining fields are still read. A record of eight
			// strings, for example, leaves globalOrLocal and predefinedType read as "$".
			t = (1 < data.Count) ? data[1] : "$"; Entry<IfcId> parsedownerHistory_2; if (!ImportIO.TryFromIfcString(t, out parsedownerHistory_2)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			t = (2 < data.Count) ? data[2] : "$"; Entry<IfcId> parsedname_3; if (!ImportIO.TryFromIfcString(t, out parsedname_3)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedname_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			t = (3 < data.Count) ? data[3] : "$"; Entry<IfcId> parseddescription_4; if (!ImportIO.TryFromIfcString(t, out parseddescription_4)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parseddescription_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			t = (4 < data.Count) ? data[4] : "$"; Entry<IfcId> parsedobjectType_5; if (!ImportIO.TryFromIfcString(t, out parsedobjectType_5)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedobjectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			t = (5 < data.Count) ? data[5] : "$"; Entry<IfcId> parsedobjectPlacement_6; if (!ImportIO.TryFromIfcString(t, out parsedobjectPlacement_6)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedobjectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			t = (6 < data.Count) ? data[6] : "$"; Entry<IfcId> parsedrepresentation_7; if (!ImportIO.TryFromIfcString(t, out parsedrepresentation_7)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedrepresentation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			t = (7 < data.Count) ? data[7] : "$"; Entry<IfcId> parsedappliedLoad_8; if (!ImportIO.TryFromIfcString(t, out parsedappliedLoad_8)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t); parsedappliedLoad_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); };
			// The two enum fields fall back to their enum's own NULL member instead of a null id.
			t = (8 < data.Count) ? data[8] : "$"; Entry<IfcGlobalOrLocalEnum> parsedglobalOrLocal_9; if (!ImportIO.TryFromIfcString(t, out parsedglobalOrLocal_9)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcGlobalOrLocalEnum> from " + t); parsedglobalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL); };
			t = (9 < data.Count) ? data[9] : "$"; Entry<IfcStructuralCurveActivityTypeEnum> parsedpredefinedType_10; if (!ImportIO.TryFromIfcString(t, out parsedpredefinedType_10)) { allParsed = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum> from " + t); parsedpredefinedType_10 = new Entry<IfcStructuralCurveActivityTypeEnum>(DataEntry.Null, IfcStructuralCurveActivityTypeEnum.NULL); };
			return (allParsed, new IfcStructuralCurveReaction(database, id, globalId_1, parsedownerHistory_2, parsedname_3, parseddescription_4, parsedobjectType_5, parsedobjectPlacement_6, parsedrepresentation_7, parsedappliedLoad_8, parsedglobalOrLocal_9, parsedpredefinedType_10));
		}
		/// <summary>
		/// Emits the STEP record in the order the parser reads it. Name, Description and ObjectType
		/// pass through SelectToIfcString together with the database, while the other attributes,
		/// including both enums, use ToIfcString.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId)+"= IFCSTRUCTURALCURVEREACTION("+global::ImportIO.ToIfcString(GlobalId)+","+ImportIO.ToIfcString(OwnerHistory)+","+ImportIO.SelectToIfcString(Name,Database)+","+ImportIO.SelectToIfcString(Description,Database)+","+ImportIO.SelectToIfcString(ObjectType,Database)+","+ImportIO.ToIfcString(ObjectPlacement)+","+ImportIO.ToIfcString(Representation)+","+ImportIO.ToIfcString(AppliedLoad)+","+ImportIO.ToIfcString(GlobalOrLocal)+","+ImportIO.ToIfcString(PredefinedType)+");"; }

		/// <summary>
		/// Returns the base's references unchanged: the one field added here, PredefinedType, is an
		/// enum and adds no id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies this reaction into another database, mapping its own id and each reference
		/// attribute through map. GlobalId, GlobalOrLocal and PredefinedType are passed as they are
		/// because none of them is an id. The public constructor registers the copy in other.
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
			var copyAppliedLoad=AppliedLoad.IfcIdCopy(map);
			new IfcStructuralCurveReaction(other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyAppliedLoad, GlobalOrLocal, PredefinedType);
		}

		/// <summary>
		/// Full equality requires matching GlobalId and OwnerHistory first, because SameContent
		/// deliberately ignores both.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) { return false; }
			if (!(item is IfcStructuralCurveReaction that)) { return false; }			 if (GlobalId != that.GlobalId) { return false; }			 if (OwnerHistory != that.OwnerHistory) { return false; }			 return SameContent(that);
		}
		/// <summary>
		/// Compares the same eight attributes that ComputeContentHash hashes. References are
		/// compared by id alone, so this finds no match between equal structures stored under
		/// different ids.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) { return false; }
			if (!(item is IfcStructuralCurveReaction that)) { return false; }			 if (Name != that.Name) { return false; }			 if (Description != that.Description) { return false; }			 if (ObjectType != that.ObjectType) { return false; }			 if (ObjectPlacement != that.ObjectPlacement) { return false; }			 if (Representation != that.Representation) { return false; }			 if (AppliedLoad != that.AppliedLoad) { return false; }			 if (GlobalOrLocal != that.GlobalOrLocal) { return false; }			 return PredefinedType == that.PredefinedType;
		}
		/// <summary>
		/// Hashes only content attributes, so two reactions that differ only in GlobalId or
		/// OwnerHistory get the same content hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_10)
		{
			var hash=new Obtevia.Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, objectPlacement_6);
			ImportIO.Add(hash, representation_7);
			ImportIO.Add(hash, appliedLoad_8);
			// Each enum adds one byte for its Data state and a second byte for its value only when
			// the state is Value; an unset GlobalOrLocal adds one byte, a set one adds two.
			hash.Add((byte)globalOrLocal_9.Data); if (globalOrLocal_9.Data==DataEntry.Value) { hash.Add((byte)globalOrLocal_9.Value); }
			hash.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data==DataEntry.Value) { hash.Add((byte)predefinedType_10.Value); }
			return hash.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this reaction is never attached as an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>() ; }
		/// <summary>
		/// Hashes each reference attribute through the entity it points to, which makes the result
		/// independent of ids. The two enums are hashed as in ComputeContentHash. The add-on set
		/// stored for this id is folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash=new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, AppliedLoad, addOns);
			hash.Add((byte)GlobalOrLocal.Data); if (GlobalOrLocal.Data==DataEntry.Value) { hash.Add((byte)GlobalOrLocal.Value); }
			hash.Add((byte)PredefinedType.Data); if (PredefinedType.Data==DataEntry.Value) { hash.Add((byte)PredefinedType.Value); }
			// With a null map or no entry for this id, the add-on set passed on is null.
			var addOnThis = (addOns != null && addOns.TryGetValue(IfcId, out var addOnThis_)) ? addOnThis_ : null;
			hash.Add(Database.DeepHashExpressSet(addOnThis, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Compares attributes in the same order as DeepHash and returns false at the first
		/// mismatch. References are resolved in each side's own database with that side's own
		/// add-on map. The add-on sets of the two reactions are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcStructuralCurveReaction that)) { return false; }						if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, that.Database, that.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, that.Database, that.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, that.Database, that.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, that.Database, that.ObjectPlacement, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, that.Database, that.Representation, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, that.Database, that.AppliedLoad, itemAddOns)) { return false; }
			// Enums carry no reference, so both are compared by value, just as in SameContent.
			if (GlobalOrLocal != that.GlobalOrLocal) { return false; }
			if (PredefinedType != that.PredefinedType) { return false; }
			var thisAddOnsOfThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOns_)) ? thisAddOns_ : null;
			var thatAddOnsOfThat = (itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var thatAddOns_)) ? thatAddOns_ : null;
			return Database.DeepEqualsExpressSet(thisAddOnsOfThis, thisAddOns, that.Database, thatAddOnsOfThat, itemAddOns, true);
		}
	}
}
