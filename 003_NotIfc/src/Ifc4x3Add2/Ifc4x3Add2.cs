/*
 * Two entity classes, an assembly occurrence and its matching type, each wrap one row of a model
 * held in an IfcDatabase. Objects are made in three ways: Spawn creates a new object with a fresh
 * id, the TryXFromIfcString parsers rebuild imported rows, and AddCopyTo copies an object into
 * another database. All three go through the public constructor, which hashes the non-identity
 * fields, assigns the fields through the private constructor and then calls AddToDatabase.
 * ToString writes attributes in the same order the parsers read them. SameData and SameContent
 * compare stored entries directly, while DeepHash and DeepEquals follow references through the
 * database and include add-ons looked up by IfcId.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Adds two enum entries to the fields inherited from IfcElement. Because the class is sealed,
	/// each override here is the final one for assembly occurrences.
	/// </summary>
	public sealed class IfcElementAssembly : IfcElement
	{
		/// <summary>
		/// An Entry pairs a DataEntry state with a value, and the value only counts when the state
		/// is DataEntry.Value, as the hashing code below shows.
		/// </summary>
		public readonly Entry<IfcAssemblyPlaceEnum> AssemblyPlace;
		public readonly Entry<IfcElementAssemblyTypeEnum> PredefinedType;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcElementAssembly; }
		
		/// <summary>
		/// Every route that creates an object ends here. The hash is computed by a static method
		/// because it must be ready before the base constructor runs, and no instance member can be
		/// used inside a this(...) argument list. GlobalId and OwnerHistory are left out of the
		/// hash, which matches SameContent.
		/// </summary>
		public IfcElementAssembly(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
			:this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10))
		{
			// This runs only after the chained constructors have finished, so AssemblyPlace and
			// PredefinedType are already set when the object is registered. Calling the private
			// constructor alone would leave the object unregistered.
			AddToDatabase();
		}

		/// <summary>
		/// Only stores the fields and the precomputed hash; registration is left to the body of the
		/// public constructor.
		/// </summary>
		private IfcElementAssembly(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			AssemblyPlace = assemblyPlace_9;
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new assembly with the id one past the database's current maximum; for example,
		/// a maximum of 41 gives id 42. The guid check comes first, so a duplicate global id throws
		/// before any object is built.
		/// </summary>
		public static IfcElementAssembly Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcElementAssembly.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcElementAssembly(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10);
		}

		/// <summary>
		/// Rebuilds an assembly from the attribute strings of one imported row. Index 0 is not
		/// read: the guid arrives already parsed as globalId_1, and data[1] through data[9] map to
		/// OwnerHistory through PredefinedType, in the order ToString writes them. The object is
		/// always built and registered; the bool only reports whether every attribute parsed.
		/// </summary>
		public static (bool, IfcBase) TryElementAssemblyFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Stays true only if all nine attributes parse. A failure clears it but does not stop
			// the remaining attributes from being read and reported.
			var success = true;
			string stringValue;
			// Each line follows one pattern. A missing position is read as "$", the STEP marker
			// for an unset attribute, so a short row does not cause an index error; for example,
			// with Count 5, indices 5 to 9 all become "$". On a parse failure an error is reported
			// and the entry falls back to Null with IfcId.Null, so construction can still go
			// ahead.
			stringValue = (1 < data.Count) ? data[1] : "$"; Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(stringValue, out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringValue = (2 < data.Count) ? data[2] : "$"; Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(stringValue, out name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringValue = (3 < data.Count) ? data[3] : "$"; Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(stringValue, out description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringValue = (4 < data.Count) ? data[4] : "$"; Entry<IfcId> objectType_5; if (!ImportIO.TryFromIfcString(stringValue, out objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringValue = (5 < data.Count) ? data[5] : "$"; Entry<IfcId> objectPlacement_6; if (!ImportIO.TryFromIfcString(stringValue, out objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringValue = (6 < data.Count) ? data[6] : "$"; Entry<IfcId> representation_7; if (!ImportIO.TryFromIfcString(stringValue, out representation_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringValue = (7 < data.Count) ? data[7] : "$"; Entry<IfcId> tag_8; if (!ImportIO.TryFromIfcString(stringValue, out tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			// Enum attributes fall back to a Null entry holding the enum's NULL member, not
			// IfcId.Null.
			stringValue = (8 < data.Count) ? data[8] : "$"; Entry<IfcAssemblyPlaceEnum> assemblyPlace_9; if (!ImportIO.TryFromIfcString(stringValue, out assemblyPlace_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcAssemblyPlaceEnum> from " + stringValue); assemblyPlace_9 = new Entry<IfcAssemblyPlaceEnum>(DataEntry.Null, IfcAssemblyPlaceEnum.NULL); }
			stringValue = (9 < data.Count) ? data[9] : "$"; Entry<IfcElementAssemblyTypeEnum> predefinedType_10; if (!ImportIO.TryFromIfcString(stringValue, out predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssembly " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementAssemblyTypeEnum> from " + stringValue); predefinedType_10 = new Entry<IfcElementAssemblyTypeEnum>(DataEntry.Null, IfcElementAssemblyTypeEnum.NULL); }
			// The constructor has already added the object to the database, so returning false
			// does not undo that registration.
			return (success, new IfcElementAssembly(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, assemblyPlace_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the entity as one data line: the id, "= IFCELEMENTASSEMBLY(", the ten attributes
		/// separated by commas, then ");". Name, Description, ObjectType and Tag go through
		/// SelectToIfcString with the database, while the other entries are written from the entry
		/// alone. The attribute order must stay aligned with the indices
		/// TryElementAssemblyFromIfcString reads, or a written line would read back into the wrong
		/// fields.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= " + "IFCELEMENTASSEMBLY" + "("
				  + global::ImportIO.ToIfcString(GlobalId) + ","
				  + ImportIO.ToIfcString(OwnerHistory) + ","
				  + ImportIO.SelectToIfcString(Name, Database) + ","
				  + ImportIO.SelectToIfcString(Description, Database) + ","
				  + ImportIO.SelectToIfcString(ObjectType, Database) + ","
				  + ImportIO.ToIfcString(ObjectPlacement) + ","
				  + ImportIO.ToIfcString(Representation) + ","
				  + ImportIO.SelectToIfcString(Tag, Database) + ","
				  + ImportIO.ToIfcString(AssemblyPlace) + ","
				  + ImportIO.ToIfcString(PredefinedType)
				  + ");";
		}

		/// <summary>
		/// The two enum fields hold no ids, so the base list already covers every reference this
		/// entity has.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies this object into another database, translating each entry that holds an id
		/// through map with IfcIdCopy. GlobalId and the enum entries are reused unchanged because
		/// they contain no ids. The new object is neither returned nor kept here, since the public
		/// constructor registers it in other. Unlike Spawn, no guid check is made before the copy
		/// is added.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The object's own id is mapped as well, so its id in other comes from map and not
			// from other's maximum id.
			var copyIfcId = IfcId.IfcIdCopy(map);
			var copyOwnerHistory = OwnerHistory.IfcIdCopy(map);
			var copyName = Name.IfcIdCopy(map);
			var copyDescription = Description.IfcIdCopy(map);
			var copyObjectType = ObjectType.IfcIdCopy(map);
			var copyObjectPlacement = ObjectPlacement.IfcIdCopy(map);
			var copyRepresentation = Representation.IfcIdCopy(map);
			var copyTag = Tag.IfcIdCopy(map);
			new IfcElementAssembly(other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, AssemblyPlace, PredefinedType);
		}

		/// <summary>
		/// Compares identity as well as content: GlobalId and OwnerHistory, which the content hash
		/// leaves out, are checked first, and the remaining fields are left to SameContent. Entries
		/// are compared as stored, so references to different ids count as different here even if
		/// the referenced objects match; DeepEquals covers that case.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return item is IfcElementAssembly typed && GlobalId == typed.GlobalId && OwnerHistory == typed.OwnerHistory && SameContent(typed);
		}

		/// <summary>
		/// Checks exactly the eight fields that ComputeContentHash uses, so objects that are equal
		/// here also get equal content hashes. A field added to one of the two methods must be
		/// added to the other.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			return item is IfcElementAssembly typed && Name == typed.Name && Description == typed.Description && ObjectType == typed.ObjectType && ObjectPlacement == typed.ObjectPlacement && Representation == typed.Representation && Tag == typed.Tag && AssemblyPlace == typed.AssemblyPlace && PredefinedType == typed.PredefinedType;
		}

		/// <summary>
		/// Feeds the eight non-identity fields, in declaration order, into a Crc32 accumulator and
		/// returns hash.Inverse. For each enum entry the DataEntry state byte is always added, and
		/// the value byte only when the state is Value. An unset entry therefore hashes the same
		/// whatever value it stores, while unset and set entries differ by their state byte.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAssemblyPlaceEnum> assemblyPlace_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, objectPlacement_6);
			ImportIO.Add(hash, representation_7);
			ImportIO.Add(hash, tag_8);
			// For example, an AssemblyPlace in state Value adds two bytes, its state and its
			// value; in state Null only the state byte is added.
			hash.Add((byte)assemblyPlace_9.Data);
			if (assemblyPlace_9.Data == DataEntry.Value) hash.Add((byte)assemblyPlace_9.Value);
			hash.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
			return hash.Inverse;
		}
		
		/// <summary>
		/// Returns an empty sequence, so this entity names no other object that it is added onto.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Builds a hash that follows references. Each field that holds an id is hashed through
		/// ImportDeepComparison against this database and the add-on map, not by its raw id.
		/// GlobalId and OwnerHistory are left out, as in the content hash. Enum entries use the
		/// same state-then-value scheme, and the last step folds in a hash of the add-ons listed
		/// under this object's IfcId.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Tag, addOns);
			hash.Add((byte)AssemblyPlace.Data);
			if (AssemblyPlace.Data == DataEntry.Value) hash.Add((byte)AssemblyPlace.Value);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
			// A null map and an id with no entry both yield a null list, which is what
			// DeepHashExpressSet receives in those cases.
			var selfAddOns = addOns != null && addOns.TryGetValue(IfcId, out var tempList2) ? tempList2 : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Checks equality by following references, in the same field order as DeepHash, and
		/// returns false at the first mismatch. Each side resolves its references in its own
		/// database with its own add-on map, so the two objects may live in different databases.
		/// Enum entries are compared directly, and the last call compares the add-on lists found
		/// for each object.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcElementAssembly typed)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)typed.Database, typed.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)typed.Database, typed.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)typed.Database, typed.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)typed.Database, typed.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)typed.Database, typed.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)typed.Database, typed.Tag, itemAddOns)) return false;
			if (AssemblyPlace != typed.AssemblyPlace) return false;
			if (PredefinedType != typed.PredefinedType) return false;
			// Each object's add-ons are looked up under its own id, because the two objects' ids
			// need not match.
			var selfAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tempList2) ? tempList2 : null;
			var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var tempList3) ? tempList3 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, typed.Database, otherAddOns, itemAddOns, true);
		}
	}
	/// <summary>
	/// The type-side counterpart of the assembly, built the same way, adding only PredefinedType to
	/// the IfcElementType fields. Two of the inherited fields, HasPropertySets and
	/// RepresentationMaps, are id collections rather than single references.
	/// </summary>
	public sealed class IfcElementAssemblyType : IfcElementType
	{
		public readonly Entry<IfcElementAssemblyTypeEnum> PredefinedType;
		
		public override IfcClassId ClassId() { return IfcClassId.IfcElementAssemblyType; }
		
		/// <summary>
		/// Follows the same pattern as the assembly: compute the hash first, set the fields through
		/// the private constructor, then register the object. GlobalId and OwnerHistory are again
		/// left out of the hash.
		/// </summary>
		public IfcElementAssemblyType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
			:this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// The fields are set by the time this runs, so the object is complete when it is
			// registered.
			AddToDatabase();
		}

		private IfcElementAssemblyType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Uses the same rule as the assembly's Spawn: a guid already in the database throws, and
		/// otherwise the new id is one past MaxIfcId.
		/// </summary>
		public static IfcElementAssemblyType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcElementAssemblyType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcElementAssemblyType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Uses the same layout and error handling as the assembly parser, except that data[5] and
		/// data[6] are parsed as id collections.
		/// </summary>
		public static (bool, IfcBase) TryElementAssemblyTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			string stringValue;
			stringValue = (1 < data.Count) ? data[1] : "$"; Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(stringValue, out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringValue = (2 < data.Count) ? data[2] : "$"; Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(stringValue, out name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringValue = (3 < data.Count) ? data[3] : "$"; Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(stringValue, out description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringValue = (4 < data.Count) ? data[4] : "$"; Entry<IfcId> applicableOccurrence_5; if (!ImportIO.TryFromIfcString(stringValue, out applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			// A collection that fails to parse falls back to a Null entry holding
			// ImportIO.EmptyIfcIdCollection, so code that reads Value gets an empty collection
			// rather than null.
			stringValue = (5 < data.Count) ? data[5] : "$"; Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if (!ImportIO.TryFromIfcString(stringValue, out hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + stringValue); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			stringValue = (6 < data.Count) ? data[6] : "$"; Entry<ReadOnlyCollection<IfcId>> representationMaps_7; if (!ImportIO.TryFromIfcString(stringValue, out representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + stringValue); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			stringValue = (7 < data.Count) ? data[7] : "$"; Entry<IfcId> tag_8; if (!ImportIO.TryFromIfcString(stringValue, out tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringValue = (8 < data.Count) ? data[8] : "$"; Entry<IfcId> elementType_9; if (!ImportIO.TryFromIfcString(stringValue, out elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringValue = (9 < data.Count) ? data[9] : "$"; Entry<IfcElementAssemblyTypeEnum> predefinedType_10; if (!ImportIO.TryFromIfcString(stringValue, out predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementAssemblyTypeEnum> from " + stringValue); predefinedType_10 = new Entry<IfcElementAssemblyTypeEnum>(DataEntry.Null, IfcElementAssemblyTypeEnum.NULL); }
			return (success, new IfcElementAssemblyType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// The attribute order again mirrors the parser's indices. ApplicableOccurrence and
		/// ElementType are also written with the database, while the two collections are written
		/// from the entry alone.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= " + "IFCELEMENTASSEMBLYTYPE" + "("
				  + global::ImportIO.ToIfcString(GlobalId) + ","
				  + ImportIO.ToIfcString(OwnerHistory) + ","
				  + ImportIO.SelectToIfcString(Name, Database) + ","
				  + ImportIO.SelectToIfcString(Description, Database) + ","
				  + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
				  + ImportIO.ToIfcString(HasPropertySets) + ","
				  + ImportIO.ToIfcString(RepresentationMaps) + ","
				  + ImportIO.SelectToIfcString(Tag, Database) + ","
				  + ImportIO.SelectToIfcString(ElementType, Database) + ","
				  + ImportIO.ToIfcString(PredefinedType)
				  + ");";
		}

		/// <summary>
		/// PredefinedType holds no ids, so the base list is complete.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Collections go through IfcIdCopy in the same way as single references. PredefinedType
		/// and GlobalId are reused as they are, and the public constructor adds the copy to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyIfcId = IfcId.IfcIdCopy(map);
			var copyOwnerHistory = OwnerHistory.IfcIdCopy(map);
			var copyName = Name.IfcIdCopy(map);
			var copyDescription = Description.IfcIdCopy(map);
			var copyApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
			var copyHasPropertySets = HasPropertySets.IfcIdCopy(map);
			var copyRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
			var copyTag = Tag.IfcIdCopy(map);
			var copyElementType = ElementType.IfcIdCopy(map);
			new IfcElementAssemblyType(other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyApplicableOccurrence, copyHasPropertySets, copyRepresentationMaps, copyTag, copyElementType, PredefinedType);
		}
		/// <summary>
		/// Checks GlobalId and OwnerHistory first, then leaves the remaining fields to SameContent,
		/// just as the assembly's SameData does.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return item is IfcElementAssemblyType typed && GlobalId == typed.GlobalId && OwnerHistory == typed.OwnerHistory && SameContent(typed);
		}
		/// <summary>
		/// HasPropertySets is compared with ContentEqualsExpressSet and RepresentationMaps with
		/// ContentEquals. The content hash, DeepHash and DeepEquals use the matching ExpressSet and
		/// plain variants for these two fields. The pairing must stay the same in all four places,
		/// or objects that compare equal could hash differently.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			return item is IfcElementAssemblyType typed && Name == typed.Name && Description == typed.Description && ApplicableOccurrence == typed.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(typed.HasPropertySets) && RepresentationMaps.ContentEquals(typed.RepresentationMaps) && Tag == typed.Tag && ElementType == typed.ElementType && PredefinedType == typed.PredefinedType;
		}

		/// <summary>
		/// Uses the same scheme as the assembly's hash, with AddExpressSet for HasPropertySets and
		/// the plain Add for RepresentationMaps.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
			ImportExtensions.Add(hash, representationMaps_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, elementType_9);
			hash.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) hash.Add((byte)predefinedType_10.Value);
			return hash.Inverse;
		}
		
		/// <summary>
		/// Returns an empty sequence: this type names no object it is added onto.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Takes the same steps as the assembly's DeepHash, using AddDeepHashExpressSet for
		/// HasPropertySets and the plain AddDeepHash for RepresentationMaps.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, ElementType, addOns);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
			var selfAddOns = addOns != null && addOns.TryGetValue(IfcId, out var tempList2) ? tempList2 : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, selfAddOns, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Checks fields in the same order as DeepHash. HasPropertySets goes through
		/// DeepEqualsExpressSet, while the other references and the add-on check work as in the
		/// assembly's DeepEquals.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcElementAssemblyType typed)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)typed.Database, typed.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)typed.Database, typed.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)typed.Database, typed.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typed.Database, typed.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)typed.Database, typed.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)typed.Database, typed.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)typed.Database, typed.ElementType, itemAddOns)) return false;
			if (PredefinedType != typed.PredefinedType) return false;
			var selfAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tempList2) ? tempList2 : null;
			var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var tempList3) ? tempList3 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, typed.Database, otherAddOns, itemAddOns, true);
		}
	}
};
