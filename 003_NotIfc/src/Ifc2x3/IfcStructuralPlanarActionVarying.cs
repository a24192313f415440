/*
 * Represents one planar structural action with a varying load, stored in an IfcDatabase under an
 * IfcId and a global id. Records enter the database in three ways: Spawn gives them the next free
 * id, the string import builds them from positional words, and AddCopyTo rebuilds them in another
 * database with remapped ids. All three go through the public constructor, which computes a CRC32
 * content hash and then registers the record. ToString writes the record back as one line,
 * ReferencedIfcIds lists the ids it points at, and SameData, SameContent, DeepHash and DeepEquals
 * compare it with another record at growing depth.
 */
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcStructuralPlanarActionVarying : IfcStructuralPlanarAction
	{
		/// <summary>
		/// Reference to another record. ReferencedIfcIds reports it only when it holds a value that
		/// is not the null id, and AddCopyTo remaps it through the id map.
		/// </summary>
		public readonly Entry<IfcId> VaryingAppliedLoadLocation;
		/// <summary>
		/// List of referenced ids. SameContent compares it by ContentEquals rather than by !=, and
		/// ReferencedIfcIds skips a null list and null ids inside it.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> SubsequentAppliedLoads;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcStructuralPlanarActionVarying;
		}

		/// <summary>
		/// The content hash is worked out from the arguments and passed to the private constructor
		/// before this body runs, so the hash always matches the stored fields. The global id and
		/// owner history are left out of the hash.
		/// </summary>
		public IfcStructuralPlanarActionVarying(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12, Entry<IfcId> varyingAppliedLoadLocation_13, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> subsequentAppliedLoads_14)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, varyingAppliedLoadLocation_13, subsequentAppliedLoads_14, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, varyingAppliedLoadLocation_13, subsequentAppliedLoads_14))
		{
			// Registration comes last, after the private constructor has set every field, so the
			// database never holds a half-built record. Each record made through Spawn, the import
			// or AddCopyTo is registered here.
			AddToDatabase();
		}

		/// <summary>
		/// Takes an already computed hash and only assigns fields. It does not register, so in this
		/// code it is reached only through the public constructor.
		/// </summary>
		private IfcStructuralPlanarActionVarying(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12, Entry<IfcId> varyingAppliedLoadLocation_13, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> subsequentAppliedLoads_14, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, contentHash)
		{
			VaryingAppliedLoadLocation = varyingAppliedLoadLocation_13;
			SubsequentAppliedLoads = subsequentAppliedLoads_14;
		}

		/// <summary>
		/// Builds a new record in db under a fresh id. If MaxIfcId returns 41, the new record gets
		/// id 42.
		/// </summary>
		public static IfcStructuralPlanarActionVarying Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12, Entry<IfcId> varyingAppliedLoadLocation_13, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> subsequentAppliedLoads_14)
		{
			var existingId = db.GetIfcIdForGuid(globalId_1);
			// A global id may appear only once per database, so a duplicate throws before any id
			// is taken or any record is built.
			if (existingId.HasValue) throw new System.Exception("IfcStructuralPlanarActionVarying.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcStructuralPlanarActionVarying(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, varyingAppliedLoadLocation_13, subsequentAppliedLoads_14);
		}

		/// <summary>
		/// Reads fields 2 to 14 from data[1] to data[13]. The global id comes in separately, so
		/// data[0] is not read here. A parse failure logs an error, sets the flag to false and puts
		/// a Null entry in place, so a record is still built, and it is still registered in the
		/// database, even when the flag is false.
		/// </summary>
		public static (bool Succeeded, IfcBase Item) TryStructuralPlanarActionVaryingFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			var success = true;
			string currentWord;
			// Missing trailing words are read as "$". For example, with ten words (indices 0 to
			// 9), the words for indices 10 to 13 are all taken as "$".
			currentWord = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(currentWord, out ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentWord);
				// Fallback for a word that cannot be parsed: a Null entry holding the null id.
				// Every other id field below uses the same pattern.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			currentWord = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(currentWord, out name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentWord);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			currentWord = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(currentWord, out description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentWord);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			currentWord = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(currentWord, out objectType_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentWord);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			currentWord = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(currentWord, out objectPlacement_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentWord);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			currentWord = 6 < data.Count ? data[6] : "$";
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(currentWord, out representation_7))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentWord);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			currentWord = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> appliedLoad_8;
			if (!ImportIO.TryFromIfcString(currentWord, out appliedLoad_8))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentWord);
				appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			currentWord = 8 < data.Count ? data[8] : "$";
			Entry<IfcGlobalOrLocalEnum> globalOrLocal_9;
			if (!ImportIO.TryFromIfcString(currentWord, out globalOrLocal_9))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcGlobalOrLocalEnum> from " + currentWord);
				// Enum fields fall back to their NULL member, wrapped in a Null entry.
				globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
			}
			currentWord = 9 < data.Count ? data[9] : "$";
			Entry<bool> destabilizingLoad_10;
			if (!ImportIO.TryFromIfcString(currentWord, out destabilizingLoad_10))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + currentWord);
				// The bool fallback holds false, but it is marked Null, so the hash and the
				// comparisons still tell it apart from a real false value.
				destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, default(bool));
			}
			currentWord = 10 < data.Count ? data[10] : "$";
			Entry<IfcId> causedBy_11;
			if (!ImportIO.TryFromIfcString(currentWord, out causedBy_11))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentWord);
				causedBy_11 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			currentWord = 11 < data.Count ? data[11] : "$";
			Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12;
			if (!ImportIO.TryFromIfcString(currentWord, out projectedOrTrue_12))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcProjectedOrTrueLengthEnum> from " + currentWord);
				projectedOrTrue_12 = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL);
			}
			currentWord = 12 < data.Count ? data[12] : "$";
			Entry<IfcId> varyingAppliedLoadLocation_13;
			if (!ImportIO.TryFromIfcString(currentWord, out varyingAppliedLoadLocation_13))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentWord);
				varyingAppliedLoadLocation_13 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			currentWord = 13 < data.Count ? data[13] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> subsequentAppliedLoads_14;
			if (!ImportIO.TryFromIfcString(currentWord, out subsequentAppliedLoads_14))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralPlanarActionVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + currentWord);
				// The list fallback uses the shared empty collection rather than null, so code
				// that reads Value gets an empty list.
				subsequentAppliedLoads_14 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The success flag and the record are returned together, so the caller decides what to
			// do with a partly parsed record.
			return (success, new IfcStructuralPlanarActionVarying(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, varyingAppliedLoadLocation_13, subsequentAppliedLoads_14));
		}
		/// <summary>
		/// Writes the fields in the same order the import reads them. Name, Description and
		/// ObjectType are written through SelectToIfcString with the database; every other field
		/// goes through ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALPLANARACTIONVARYING(" + global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
				+ ImportIO.ToIfcString(ObjectPlacement) + ","
				+ ImportIO.ToIfcString(Representation) + ","
				+ ImportIO.ToIfcString(AppliedLoad) + ","
				+ ImportIO.ToIfcString(GlobalOrLocal) + ","
				+ ImportIO.ToIfcString(DestabilizingLoad) + ","
				+ ImportIO.ToIfcString(CausedBy) + ","
				+ ImportIO.ToIfcString(ProjectedOrTrue) + ","
				+ ImportIO.ToIfcString(VaryingAppliedLoadLocation) + ","
				+ ImportIO.ToIfcString(SubsequentAppliedLoads) + ");";
		}

		/// <summary>
		/// A lazy iterator. The base class's ids come first, then this class's two reference
		/// fields. Null ids and entries without a value are skipped.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var baseId in base.ReferencedIfcIds())
			{
				yield return baseId;
			}
			if (VaryingAppliedLoadLocation.Data == DataEntry.Value)
			{
				var id = VaryingAppliedLoadLocation.Value;
				if (!id.IsNull)
				{
					yield return VaryingAppliedLoadLocation.Value;
				}
			}
			// The null check on Value protects the Where call from a list entry that is marked
			// Value but holds no collection.
			if (SubsequentAppliedLoads.Data == DataEntry.Value && SubsequentAppliedLoads.Value != null)
			{
				foreach (var loadId in SubsequentAppliedLoads.Value.Where(id => !id.IsNull))
				{
					yield return loadId;
				}
			}
		}
		/// <summary>
		/// Rebuilds this record in other. Every id-bearing field, including the record's own id, is
		/// translated through map. GlobalId, the two enums and the bool are carried over as they
		/// are. The constructor call recomputes the hash from the mapped ids and registers the copy
		/// in other, so the returned object does not need to be kept.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var appliedLoad_8 = AppliedLoad.IfcIdCopy(map);
			var causedBy_11 = CausedBy.IfcIdCopy(map);
			var varyingAppliedLoadLocation_13 = VaryingAppliedLoadLocation.IfcIdCopy(map);
			var subsequentAppliedLoads_14 = SubsequentAppliedLoads.IfcIdCopy(map);
			new IfcStructuralPlanarActionVarying(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, GlobalOrLocal, DestabilizingLoad, causedBy_11, ProjectedOrTrue, varyingAppliedLoadLocation_13, subsequentAppliedLoads_14);
		}

		/// <summary>
		/// Full equality: the global id and owner history must match, and then every remaining
		/// field is checked by SameContent. Any other type returns false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcStructuralPlanarActionVarying typedItem)
			{
				if (GlobalId != typedItem.GlobalId) return false;
				if (OwnerHistory != typedItem.OwnerHistory) return false;
				return SameContent(typedItem);
			}
			return false;
		}

		/// <summary>
		/// Covers exactly the fields the content hash covers, so two records with equal content
		/// also hash equally. Ids are compared as plain values, not followed into the records they
		/// point at.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcStructuralPlanarActionVarying typedItem)
			{
				if (Name != typedItem.Name) return false;
				if (Description != typedItem.Description) return false;
				if (ObjectType != typedItem.ObjectType) return false;
				if (ObjectPlacement != typedItem.ObjectPlacement) return false;
				if (Representation != typedItem.Representation) return false;
				if (AppliedLoad != typedItem.AppliedLoad) return false;
				if (GlobalOrLocal != typedItem.GlobalOrLocal) return false;
				if (DestabilizingLoad != typedItem.DestabilizingLoad) return false;
				if (CausedBy != typedItem.CausedBy) return false;
				if (ProjectedOrTrue != typedItem.ProjectedOrTrue) return false;
				if (VaryingAppliedLoadLocation != typedItem.VaryingAppliedLoadLocation) return false;
				return SubsequentAppliedLoads.ContentEquals(typedItem.SubsequentAppliedLoads);
			}
			return false;
		}

		/// <summary>
		/// Enum fields add their Data state byte first and their value byte only when Data is
		/// Value. A Null entry adds one byte and a set entry adds two, so the two cases hash
		/// differently. Entry-typed fields are added whole through the Crc32 overloads.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12, Entry<IfcId> varyingAppliedLoadLocation_13, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> subsequentAppliedLoads_14)
		{
			var crc32 = new Obtevia.Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(appliedLoad_8);
			crc32.Add((byte)globalOrLocal_9.Data);
			if (globalOrLocal_9.Data == DataEntry.Value)
			{
				crc32.Add((byte)globalOrLocal_9.Value);
			}
			crc32.Add(destabilizingLoad_10);
			crc32.Add(causedBy_11);
			crc32.Add((byte)projectedOrTrue_12.Data);
			if (projectedOrTrue_12.Data == DataEntry.Value)
			{
				crc32.Add((byte)projectedOrTrue_12.Value);
			}
			crc32.Add(varyingAppliedLoadLocation_13);
			crc32.Add(subsequentAppliedLoads_14);
			// The hash is read through Inverse once every field has been added, in the same fixed
			// order as the constructor arguments.
			return crc32.Inverse;
		}

		/// <summary>
		/// This record attaches itself to no other record as an add-on, so the sequence is always
		/// empty.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Like the content hash, but each reference is hashed by following it into Database with
		/// the add-on map, not by its raw id. This makes equal structures in different databases
		/// hash alike. The enums and the bool are hashed by value, exactly as in
		/// ComputeContentHash.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, ObjectPlacement, addOns);
			crc32.AddDeepHash(Database, Representation, addOns);
			crc32.AddDeepHash(Database, AppliedLoad, addOns);
			crc32.Add((byte)GlobalOrLocal.Data);
			if (GlobalOrLocal.Data == DataEntry.Value)
			{
				crc32.Add((byte)GlobalOrLocal.Value);
			}
			crc32.Add(DestabilizingLoad);
			crc32.AddDeepHash(Database, CausedBy, addOns);
			crc32.Add((byte)ProjectedOrTrue.Data);
			if (ProjectedOrTrue.Data == DataEntry.Value)
			{
				crc32.Add((byte)ProjectedOrTrue.Value);
			}
			crc32.AddDeepHash(Database, VaryingAppliedLoadLocation, addOns);
			crc32.AddDeepHash(Database, SubsequentAppliedLoads, addOns);
			// Looks up the add-ons attached to this record by its own IfcId. If the map is null or
			// has no entry for this record, the list is null, and the set hash is still added.
			var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnList) ? addOnList : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Deep equality across two databases, checking fields in the order DeepHash uses.
		/// References are compared by following them in each side's own database with that side's
		/// add-on map. The enums and the bool are compared directly.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcStructuralPlanarActionVarying typedItem)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, typedItem.Database, typedItem.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, typedItem.Database, typedItem.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, typedItem.Database, typedItem.AppliedLoad, itemAddOns)) return false;
			if (GlobalOrLocal != typedItem.GlobalOrLocal) return false;
			if (DestabilizingLoad != typedItem.DestabilizingLoad) return false;
			if (!ImportDeepComparison.DeepEquals(Database, CausedBy, thisAddOns, typedItem.Database, typedItem.CausedBy, itemAddOns)) return false;
			if (ProjectedOrTrue != typedItem.ProjectedOrTrue) return false;
			if (!ImportDeepComparison.DeepEquals(Database, VaryingAppliedLoadLocation, thisAddOns, typedItem.Database, typedItem.VaryingAppliedLoadLocation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, SubsequentAppliedLoads, thisAddOns, typedItem.Database, typedItem.SubsequentAppliedLoads, itemAddOns)) return false;
			// Each side's add-on list is fetched from its own map by its own IfcId; either may be
			// null if no entry exists.
			var thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnListValue) ? thisAddOnListValue : null;
			var itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var itemAddOnListValue) ? itemAddOnListValue : null;
			// The add-on lists are compared last, as sets, after every field has matched.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, typedItem.Database, itemAddOnList, itemAddOns, true);
		}
	}
}
