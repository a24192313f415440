/*
 * Models a structural surface reaction record in a database of numbered IFC records, adding one
 * optional activity-type enum to the attributes it inherits from its base. Objects enter a
 * database in three ways: Spawn creates new ones under a fresh id, the string importer builds
 * parsed records under their file id, and AddCopyTo copies them into another database. All three
 * end in the public constructor, which computes a content hash and then registers the object.
 * ToString writes the record back as a STEP line, and the comparison and hashing methods serve
 * duplicate detection and deep equality checks.
 */
namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcStructuralSurfaceReaction : IfcStructuralReaction
	{
		/// <summary>
		/// Optional attribute: Data tells whether a value is present, and Value is only read when
		/// Data is DataEntry.Value, as the hashing code below shows.
		/// </summary>
		public readonly Entry<IfcStructuralSurfaceActivityTypeEnum> PredefinedType; // [0:1]

		public override IfcClassId ClassId() { return IfcClassId.IfcStructuralSurfaceReaction; }

		/// <summary>
		/// Computes the content hash before the private constructor runs, then registers the
		/// finished object with AddToDatabase, so every call of this constructor adds to the
		/// database. The hash covers attributes 3 to 10 but not GlobalId or OwnerHistory.
		/// </summary>
		public IfcStructuralSurfaceReaction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_10)
				: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, predefinedType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, predefinedType_10)) 
		{ AddToDatabase(); }

		/// <summary>
		/// Only stores fields and never registers the object, so the public constructor can chain
		/// to it without the object being added twice.
		/// </summary>
		private IfcStructuralSurfaceReaction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_10, uint contentHash)
				: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		public static IfcStructuralSurfaceReaction Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_10)
		{
			// Guids must be unique within a database, so a guid that already maps to an id aborts
			// with an exception before any object is built.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcStructuralSurfaceReaction.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// New ids follow the current maximum: if the highest id in db is 41, the reaction gets
			// 42.
			return new IfcStructuralSurfaceReaction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, predefinedType_10);
		}

		/// <summary>
		/// Index 0 of data is the guid, already parsed into globalId_1, so attributes are read from
		/// index 1 on. A missing trailing position is read as "$", the STEP token for an unset
		/// value. A value that fails to parse is reported as an error, clears allOk and is replaced
		/// by a Null entry, so parsing continues and an object is always built; the caller learns
		/// of the failure only from the returned flag.
		/// </summary>
		public static (bool, IfcBase) TryStructuralSurfaceReactionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			string s;
			bool allOk = true;
			s = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(s, out name_3)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(s, out description_4)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(s, out objectType_5)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (5 < data.Count) ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(s, out objectPlacement_6)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (6 < data.Count) ? data[6] : "$";
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(s, out representation_7)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> appliedLoad_8;
			if (!ImportIO.TryFromIfcString(s, out appliedLoad_8)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (8 < data.Count) ? data[8] : "$";
			Entry<IfcGlobalOrLocalEnum> globalOrLocal_9;
			if (!ImportIO.TryFromIfcString(s, out globalOrLocal_9)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcGlobalOrLocalEnum> from " + s); globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, Ifc4x3Add2.IfcGlobalOrLocalEnum.NULL); }
			s = (9 < data.Count) ? data[9] : "$";
			Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(s, out predefinedType_10)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralSurfaceReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum> from " + s); predefinedType_10 = new Entry<IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Null, IfcStructuralSurfaceActivityTypeEnum.NULL); }
			// The public constructor registers the object in database even when allOk is false.
			return (allOk, new IfcStructuralSurfaceReaction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, predefinedType_10));
		}

		/// <summary>
		/// Name, Description and ObjectType are written through SelectToIfcString with the
		/// database, while plain references and enums are written on their own; the attribute order
		/// here must match the index order the parser reads.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALSURFACEREACTION(" + 
			global::ImportIO.ToIfcString(GlobalId) + ","+
			ImportIO.ToIfcString(OwnerHistory) + ","+
			ImportIO.SelectToIfcString(Name, Database) + ","+
			ImportIO.SelectToIfcString(Description, Database) + ","+
			ImportIO.SelectToIfcString(ObjectType, Database) + ","+
			ImportIO.ToIfcString(ObjectPlacement) + ","+
			ImportIO.ToIfcString(Representation) + ","+
			ImportIO.ToIfcString(AppliedLoad) + ","+
			ImportIO.ToIfcString(GlobalOrLocal) + ","+
			ImportIO.ToIfcString(PredefinedType) + 
			");";
		}

		/// <summary>
		/// The two enum attributes hold no ids, so the references are exactly those of the base.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Id-valued attributes, including this object's own id, are remapped through map, while
		/// GlobalId and the two enums carry over unchanged. The public constructor registers the
		/// copy in other.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var appliedLoad_8 = AppliedLoad.IfcIdCopy(map);
			new IfcStructuralSurfaceReaction(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, GlobalOrLocal, PredefinedType);
		}

		
		/// <summary>
		/// Two reactions hold the same data when guid and owner history match and SameContent also
		/// holds; SameContent alone ignores those two, in line with what the content hash covers.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is not null and IfcStructuralSurfaceReaction A)
			{
				if (GlobalId == A.GlobalId) { if (OwnerHistory == A.OwnerHistory) { if (SameContent(A)) { return true; } } }
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is not null and IfcStructuralSurfaceReaction A)
			{
				if (Name == A.Name) { if (Description == A.Description) { if (ObjectType == A.ObjectType) { if (ObjectPlacement == A.ObjectPlacement) { if (Representation == A.Representation) { if (AppliedLoad == A.AppliedLoad) { if (GlobalOrLocal == A.GlobalOrLocal) { if (PredefinedType == A.PredefinedType) { return true; } } } } } } } }
			}
			return false;
		}

		/// <summary>
		/// Each enum adds its Data byte, and its Value byte only when Data is DataEntry.Value, so
		/// an entry that is not set contributes a single byte whatever Value it happens to hold.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_10)
		{
			var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(appliedLoad_8);
			crc.Add((byte)globalOrLocal_9.Data);
			if (globalOrLocal_9.Data == DataEntry.Value) crc.Add((byte)globalOrLocal_9.Value);
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		// IIfcAddOn (Inverse references)
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

		// IIfcDeepComparer (for testing)
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			// Referenced attributes are hashed by ImportDeepComparison with this object's database
			// and the add-on map; the enums are hashed the same way as in ComputeContentHash.
			// callAsAddOn is not read here.
			var crc = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, AppliedLoad, addOns);
			crc.Add((byte)GlobalOrLocal.Data);
			if (GlobalOrLocal.Data == DataEntry.Value) crc.Add((byte)GlobalOrLocal.Value);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// The add-on map is keyed by this object's id; a null map or a missing entry passes
			// null as the add-on list to DeepHashExpressSet.
			var AddOn = addOns != null && addOns.TryGetValue(IfcId, out var A) ? A : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, AddOn, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Referenced attributes are compared one at a time across the two databases, returning
			// false at the first mismatch; the enums are compared directly.
			if (item == null) return false;
			if (!(item is IfcStructuralSurfaceReaction A)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, A.Database, A.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, A.Database, A.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, A.Database, A.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, A.Database, A.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, A.Database, A.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, A.Database, A.AppliedLoad, itemAddOns)) return false;
			if (GlobalOrLocal != A.GlobalOrLocal) return false;
			if (PredefinedType != A.PredefinedType) return false;
			// Each side's add-on list is looked up by its own id in its own map before the final
			// set comparison.
			var AddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var B) ? B : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(A.IfcId, out var C) ? C : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, AddOn, thisAddOns, A.Database, itemAddOn, itemAddOns, true);
		}
	}
}
