/*
 * Models a point reaction entity held in an IfcDatabase. Construction computes a CRC32 content
 * hash over every attribute except GlobalId and OwnerHistory and registers the object in the
 * database. Spawn picks the next free id, and the parser builds an instance from argument strings
 * even when some of them fail. ToString writes the entity back as one IFC line, and AddCopyTo
 * rebuilds it in another database through an id map. Equality comes in layers: SameContent
 * compares the hashed attributes, SameData adds GlobalId and OwnerHistory, and DeepHash and
 * DeepEquals follow referenced entities and add-on lists across databases.
 */
namespace NotIfc.Ifc4x3Add2;

/// <summary>
/// Sealed, so the exact-type checks in SameData, SameContent and DeepEquals match only instances of
/// this class.
/// </summary>
public sealed class IfcStructuralPointReaction : IfcStructuralReaction {
	/// <inheritdoc/> 
	public override IfcClassId ClassId() => IfcClassId.IfcStructuralPointReaction;

	/// <summary>
	/// Generate a new <c>IfcStructuralPointReaction</c> object.
	/// Warning: This constructor will also enter the created object into the database.
	/// </summary>
	public IfcStructuralPointReaction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9)) {
		// Runs after the private constructor has stored the fields and the hash, so the database
		// receives a complete object; parsing and copying also go through this constructor and
		// therefore insert into the database they are given.
		AddToDatabase();
	} 

	/// <summary>
	/// Private constructor taking content hash.
	/// </summary>
	private IfcStructuralPointReaction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash) {
	}

	/// <summary>
	/// Spawn a new <c>IfcStructuralPointReaction</c> object. Like the constructor but with a guid in stead of an id.
	/// </summary>
	/// <exception cref="System.Exception"></exception>
	public static IfcStructuralPointReaction Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9) {
		// Guids must be unique within a database; a duplicate throws before any id is taken or any
		// object is created.
		if (db.GetIfcIdForGuid(globalId_1).HasValue) {
			throw new System.Exception("IfcStructuralPointReaction.Spawn : database already contains guid " + globalId_1.IfcGuid);
		}
		// The new id is one above the largest in use, e.g. 42 when MaxIfcId returns 41, so Spawn
		// never reuses an id; the constructor then inserts the object.
		return new IfcStructuralPointReaction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9);
	}

	/// <summary>
	/// Try to parse arguments from a list of IFC strings.
	/// If any argument cannot be parsed, the function will still return a partially constructed object, where unparsed arguments are set to null.
	/// </summary>
	public static (bool success, IfcBase item) TryStructuralPointReactionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
		// Stays true only if all eight arguments parse; a failure clears it but parsing goes on,
		// so every bad argument gets its own warning.
		bool success = true;
		string currentArgumentString;
		// data[0] is skipped because the guid arrives already parsed as globalId_1; positions 1 to
		// 8 feed attributes 2 to 9, and a position past the end of a short list is read as "$".
		currentArgumentString = (1 < data.Count) ? data[1] : "$";
		// On failure a warning with this entity's id and the raw text is reported, and the
		// attribute becomes a null entry so the object can still be built.
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> ownerHistory_2)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPointReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (2 < data.Count) ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> name_3)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPointReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (3 < data.Count) ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> description_4)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPointReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (4 < data.Count) ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> objectType_5)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPointReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (5 < data.Count) ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> objectPlacement_6)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPointReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (6 < data.Count) ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> representation_7)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPointReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (7 < data.Count) ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcId> appliedLoad_8)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPointReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentArgumentString);
			appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		currentArgumentString = (8 < data.Count) ? data[8] : "$";
		// The enumeration argument falls back to the NULL member of IfcGlobalOrLocalEnum instead
		// of IfcId.Null.
		if (!ImportIO.TryFromIfcString(currentArgumentString, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)) {
			success = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPointReaction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcGlobalOrLocalEnum> from " + currentArgumentString);
			globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
		}
		// The object is constructed, and so entered into the database, even when success is false;
		// callers must check the flag to learn that some attributes were nulled.
		return (success, new IfcStructuralPointReaction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9));
	}

	/// <summary>
	/// Return this object as an IFC string.
	/// </summary>
	public override string ToString() => ImportIO.ToIfcString(this.IfcId) + "= IFCSTRUCTURALPOINTREACTION(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + AppliedLoad.ToIfcString() + "," + GlobalOrLocal.ToIfcString() + ");";
	
	/// <summary>
	/// Returns the IfcIds of all the object references.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
		// This class yields no references beyond those its base classes yield.
		foreach (var c in base.ReferencedIfcIds()) {
			yield return c;
		}
	}

	/// <summary>
	/// Make a copy in another database.
	/// </summary>
	public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
		// Trivial conversions
		NotIfc.IfcId newIfcId;
		// Every id-bearing attribute is translated through map; GlobalId and GlobalOrLocal hold no
		// ids and pass to the copy unchanged, and constructing the copy inserts it into other.
		Entry<NotIfc.IfcId> newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newAppliedLoad_8;
		// The object's own id is remapped as well, so the copy's id in the other database also
		// comes from map.
		newIfcId = this.IfcId.IfcIdCopy(map);
		newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
		newName_3 = Name.IfcIdCopy(map);
		newDescription_4 = Description.IfcIdCopy(map);
		newObjectType_5 = ObjectType.IfcIdCopy(map);
		newObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
		newRepresentation_7 = Representation.IfcIdCopy(map);
		newAppliedLoad_8 = AppliedLoad.IfcIdCopy(map);
		// Generate the copy
		new IfcStructuralPointReaction(other, newIfcId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newAppliedLoad_8, GlobalOrLocal);
	}

	/// <summary>
	/// Test if the present object and <c>item</c> have exactly the same data.
	/// </summary>
	public override bool SameData(IIfcBase item) {
		// Null, or an object of any other class, never matches.
		if (item == null) {
			return false;
		}
		if (item is not IfcStructuralPointReaction other) {
			return false;
		}
		// Test each member for equality.
		if (GlobalId != other.GlobalId) {
			return false;
		}
		// GlobalId and OwnerHistory are checked here because SameContent and the content hash
		// leave them out; two objects with different guids can share content but not data.
		if (OwnerHistory != other.OwnerHistory) {
			return false;
		}
		return SameContent(other);
	}

	/// <summary>
	/// Test if the present object and <c>item</c> are copies of each other.
	/// </summary>
	public override bool SameContent(IIfcBase item) {
		// Compares exactly the seven attributes ComputeContentHash covers, so objects equal here
		// also have equal content hashes.
		if (item == null) {
			return false;
		}
		if (item is not IfcStructuralPointReaction other) {
			return false;
		}
		// Test each member for equality.
		if (Name != other.Name) {
			return false;
		}
		if (Description != other.Description) {
			return false;
		}
		if (ObjectType != other.ObjectType) {
			return false;
		}
		if (ObjectPlacement != other.ObjectPlacement) {
			return false;
		}
		if (Representation != other.Representation) {
			return false;
		}
		if (AppliedLoad != other.AppliedLoad) {
			return false;
		}
		// GlobalOrLocal is compared by value, just as it is hashed directly rather than through
		// ImportIO.Add.
		if (GlobalOrLocal != other.GlobalOrLocal) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Compute the content hash.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9) {
		// Attributes are fed in declaration order; reordering the calls changes the hash produced
		// for the same content.
		var crc = new Obtevia.Crc32();
		ImportIO.Add(crc, name_3);
		ImportIO.Add(crc, description_4);
		ImportIO.Add(crc, objectType_5);
		ImportIO.Add(crc, objectPlacement_6);
		ImportIO.Add(crc, representation_7);
		ImportIO.Add(crc, appliedLoad_8);
		// Enumeration entries are hashed by hand: the Data tag byte always, and the value byte
		// only when the tag is DataEntry.Value, so entries without a value hash the same whatever
		// Value they hold.
		crc.Add((byte) globalOrLocal_9.Data);
		if (globalOrLocal_9.Data == DataEntry.Value) {
			crc.Add((byte)globalOrLocal_9.Value);
		}
		return crc.Inverse;
	}

	/// <summary>
	/// Ids that this IfcBase could be in the add on list of.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

	/// <summary>
	/// Compute a hash on all data in the object and all its aggregated members.
	/// </summary>
	public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
		// Unlike ComputeContentHash, each reference goes through AddDeepHash with this object's
		// Database and the add-on map, and GlobalId and OwnerHistory stay out of the hash.
		var crc = new Obtevia.Crc32();
		ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
		ImportDeepComparison.AddDeepHash(crc, Database, AppliedLoad, addOns);
		crc.Add((byte)GlobalOrLocal.Data);
		if (GlobalOrLocal.Data == DataEntry.Value) {
			crc.Add((byte)GlobalOrLocal.Value);
		}
		System.Collections.Generic.List<IfcId> thisAddOns;
		// Looks up the add-on list stored under this object's id; with no map or no entry, null is
		// passed on to DeepHashExpressSet.
		thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> val) ? val : null;
		crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// deep compare
	/// </summary>
	public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
		if (item == null) {
			return false;
		}
		if (item is not IfcStructuralPointReaction other) {
			return false;
		}
		// Each reference is resolved in its own object's database, Database for this side and
		// other.Database for the other, so the two objects may live in different databases.
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) {
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, other.Database, other.AppliedLoad, itemAddOns)) {
			return false;
		}
		// GlobalOrLocal holds no reference and is compared by value.
		if (GlobalOrLocal != other.GlobalOrLocal) {
			return false;
		}
		System.Collections.Generic.List<IfcId> thisAddOns_1;
		System.Collections.Generic.List<IfcId> itemAddOns_1;
		// Each side looks up its add-on list under its own id in its own map, null when absent,
		// and the two lists are compared last.
		thisAddOns_1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> val) ? val : null;
		itemAddOns_1 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out System.Collections.Generic.List<IfcId> val_1) ? val_1 : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_1, thisAddOns, other.Database, itemAddOns_1, itemAddOns, true);
	}
}
