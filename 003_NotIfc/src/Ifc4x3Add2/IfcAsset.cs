/*
 * Represents an IFCASSET record in an IfcDatabase, where both the asset's own nine attributes and
 * the inherited group attributes are Entry<IfcId> references. Instances come from three paths:
 * Spawn for a new record with a fresh id, TryAssetFromIfcString for a parsed list of positional
 * fields, and AddCopyTo for a copy into another database. All three end in the public constructor,
 * which fixes a CRC32 content hash and then calls AddToDatabase. ToString writes the fields in the
 * order the parser reads them. SameContent, DeepHash and DeepEquals compare the twelve content
 * attributes, SameData also checks GlobalId and OwnerHistory, and ReferencedIfcIds lists the ids
 * the record points to.
 */
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Sealed subclass of IfcGroup that adds nine attributes after the five the base constructor
	/// takes: global id, owner history, name, description and object type.
	/// </summary>
	public sealed class IfcAsset : IfcGroup
	{
		/// <summary>
		/// Each attribute pairs a DataEntry state with an IfcId. ReferencedIfcIds only follows a
		/// field whose state is DataEntry.Value, and a field that fails to parse is set to the
		/// DataEntry.Null state with IfcId.Null.
		/// </summary>
		public readonly Entry<IfcId> Identification;
		public readonly Entry<IfcId> OriginalValue;
		public readonly Entry<IfcId> CurrentValue;
		public readonly Entry<IfcId> TotalReplacementCost;
		public readonly Entry<IfcId> Owner;
		public readonly Entry<IfcId> User;
		public readonly Entry<IfcId> ResponsiblePerson;
		public readonly Entry<IfcId> IncorporationDate;
		public readonly Entry<IfcId> DepreciatedValue;
		/// <summary>
		/// Reports the IfcAsset class id. Comparisons elsewhere rely on type tests instead, such as
		/// item is IfcAsset.
		/// </summary>
		public override IfcClassId ClassId() => IfcClassId.IfcAsset;
		/// <summary>
		/// Every construction in this class passes through here. The content hash is computed from
		/// the twelve content attributes first, leaving out globalId and ownerHistory, then handed
		/// to the private constructor. The fields are readonly, so the hash cannot drift from them
		/// after construction.
		/// </summary>
		public IfcAsset(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> originalValue_7, Entry<IfcId> currentValue_8, Entry<IfcId> totalReplacementCost_9, Entry<IfcId> owner_10, Entry<IfcId> user_11, Entry<IfcId> responsiblePerson_12, Entry<IfcId> incorporationDate_13, Entry<IfcId> depreciatedValue_14) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14, ComputeContentHash(name_3, description_4, objectType_5, identification_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14))
		{
			// By the time this runs, the base and the private constructor have assigned every
			// field, so AddToDatabase sees a fully initialised instance.
			AddToDatabase();
		}
		/// <summary>
		/// Stores only the asset's own nine attributes. The id, guid, the three inherited
		/// attributes and the precomputed hash go to IfcGroup.
		/// </summary>
		private IfcAsset(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> originalValue_7, Entry<IfcId> currentValue_8, Entry<IfcId> totalReplacementCost_9, Entry<IfcId> owner_10, Entry<IfcId> user_11, Entry<IfcId> responsiblePerson_12, Entry<IfcId> incorporationDate_13, Entry<IfcId> depreciatedValue_14, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{
			Identification = identification_6;
			OriginalValue = originalValue_7;
			CurrentValue = currentValue_8;
			TotalReplacementCost = totalReplacementCost_9;
			Owner = owner_10;
			User = user_11;
			ResponsiblePerson = responsiblePerson_12;
			IncorporationDate = incorporationDate_13;
			DepreciatedValue = depreciatedValue_14;
		}
		/// <summary>
		/// Creates a brand-new asset in db under a guid the caller supplies. A guid already known
		/// to the database throws, so the database never ends up with a second record for the same
		/// guid from this path.
		/// </summary>
		public static IfcAsset Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> originalValue_7, Entry<IfcId> currentValue_8, Entry<IfcId> totalReplacementCost_9, Entry<IfcId> owner_10, Entry<IfcId> user_11, Entry<IfcId> responsiblePerson_12, Entry<IfcId> incorporationDate_13, Entry<IfcId> depreciatedValue_14)
		{
			// GetIfcIdForGuid returns a nullable result, and HasValue means the guid is taken. The
			// exception message includes the guid in its IFC string form.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcAsset.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum: a MaxIfcId of 41 gives id 42. The
			// instance is registered through the public constructor.
			return new IfcAsset(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, originalValue_7, currentValue_8, totalReplacementCost_9, owner_10, user_11, responsiblePerson_12, incorporationDate_13, depreciatedValue_14);
		}
		/// <summary>
		/// If parsing successfull result == true, a valid instance is returned
		/// if parsing failed result == false, a dummy instance is returned
		/// </summary>
		public static (bool result, IfcBase value) TryAssetFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// The method starts optimistic. Any single failed field turns result false, but
			// parsing still continues through every field.
			bool result = true;
			string hs;
			// data holds the record's fields by position. Index 0 is never read because the guid
			// arrives already parsed as globalId_1, so attribute k comes from data[k-1]. A shorter
			// list is padded with "$" for each missing position: with only 6 entries, data[6]
			// onward are read as "$".
			hs = data.Count > 1 ? data[1] : "$";
			Entry<IfcId> Base_OwnerHistory_2;
			// On failure, the error is reported through Messages.Handle with the record id and the
			// offending text. The field then falls back to Entry(DataEntry.Null, IfcId.Null), so
			// every bad field is reported, not just the first.
			if (!ImportIO.TryFromIfcString(hs, out Base_OwnerHistory_2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + hs); Base_OwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 2 ? data[2] : "$";
			Entry<IfcId> Base_Name_3;
			if (!ImportIO.TryFromIfcString(hs, out Base_Name_3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + hs); Base_Name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 3 ? data[3] : "$";
			Entry<IfcId> Root_Description_4;
			if (!ImportIO.TryFromIfcString(hs, out Root_Description_4)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + hs); Root_Description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 4 ? data[4] : "$";
			Entry<IfcId> Group_ObjectType_5;
			if (!ImportIO.TryFromIfcString(hs, out Group_ObjectType_5)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + hs); Group_ObjectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 5 ? data[5] : "$";
			Entry<IfcId> Identification_6;
			if (!ImportIO.TryFromIfcString(hs, out Identification_6)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + hs); Identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 6 ? data[6] : "$";
			Entry<IfcId> OriginalValue_7;
			if (!ImportIO.TryFromIfcString(hs, out OriginalValue_7)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + hs); OriginalValue_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 7 ? data[7] : "$";
			Entry<IfcId> CurrentValue_8;
			if (!ImportIO.TryFromIfcString(hs, out CurrentValue_8)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + hs); CurrentValue_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 8 ? data[8] : "$";
			Entry<IfcId> TotalReplacementCost_9;
			if (!ImportIO.TryFromIfcString(hs, out TotalReplacementCost_9)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + hs); TotalReplacementCost_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 9 ? data[9] : "$";
			Entry<IfcId> Owner_10;
			// Owner and User are the only fields parsed with TrySelectFromIfcString, which also
			// receives the database. All other fields use the plain TryFromIfcString.
			if (!ImportIO.TrySelectFromIfcString(hs, database, out Owner_10)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + hs); Owner_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 10 ? data[10] : "$";
			Entry<IfcId> User_11;
			if (!ImportIO.TrySelectFromIfcString(hs, database, out User_11)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + hs); User_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 11 ? data[11] : "$";
			Entry<IfcId> ResponsiblePerson_12;
			if (!ImportIO.TryFromIfcString(hs, out ResponsiblePerson_12)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + hs); ResponsiblePerson_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 12 ? data[12] : "$";
			Entry<IfcId> IncorporationDate_13;
			if (!ImportIO.TryFromIfcString(hs, out IncorporationDate_13)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + hs); IncorporationDate_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			hs = data.Count > 13 ? data[13] : "$";
			Entry<IfcId> DepreciatedValue_14;
			if (!ImportIO.TryFromIfcString(hs, out DepreciatedValue_14)) { result = false; Messages.Handle(Messages.Type.Error, "IfcAsset " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + hs); DepreciatedValue_14 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// The instance is built through the public constructor even when result is false. A
			// record with fallback fields is therefore still hashed and passed to AddToDatabase,
			// and callers must inspect result to tell it apart.
			return (result, new IfcAsset(database, id, globalId_1, Base_OwnerHistory_2, Base_Name_3, Root_Description_4, Group_ObjectType_5, Identification_6, OriginalValue_7, CurrentValue_8, TotalReplacementCost_9, Owner_10, User_11, ResponsiblePerson_12, IncorporationDate_13, DepreciatedValue_14));
		}
		public override string ToString()
		{
			// Fields are written in the same order the parser reads them, so output positions line
			// up with data indices. Fields written with SelectToIfcString are given Database, and
			// the rest use plain ToIfcString.
			return this.IfcId.ToIfcString() + "= IFCASSET("
+ GlobalId.ToIfcString() + ","
+ OwnerHistory.ToIfcString() + ","
+ Name.SelectToIfcString(Database) + ","
+ Description.SelectToIfcString(Database) + ","
+ ObjectType.SelectToIfcString(Database) + ","
+ Identification.SelectToIfcString(Database) + ","
+ OriginalValue.ToIfcString() + ","
+ CurrentValue.ToIfcString() + ","
+ TotalReplacementCost.ToIfcString() + ","
+ Owner.SelectToIfcString(Database) + ","
+ User.SelectToIfcString(Database) + ","
+ ResponsiblePerson.ToIfcString() + ","
+ IncorporationDate.SelectToIfcString(Database) + ","
+ DepreciatedValue.ToIfcString() + ");";
		}
		/// <summary>
		/// Yields the base class's referenced ids first, then the asset's own references in
		/// declaration order, from Identification through DepreciatedValue.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var rid in base.ReferencedIfcIds())
				yield return rid;
			// A field counts only when its state is DataEntry.Value and its IfcId is not IsNull.
			// Any other state yields nothing, so an all-null asset reports only the base ids.
			if (Identification.Data == DataEntry.Value)
			{
				var val = Identification.Value;
				if (!val.IsNull)
					yield return Identification.Value;
			}

			if (OriginalValue.Data == DataEntry.Value)
			{
				var val = OriginalValue.Value;
				if (!val.IsNull)
					yield return OriginalValue.Value;
			}

			if (CurrentValue.Data == DataEntry.Value)
			{
				var val = CurrentValue.Value;
				if (!val.IsNull)
					yield return CurrentValue.Value;
			}

			if (TotalReplacementCost.Data == DataEntry.Value)
			{
				var val = TotalReplacementCost.Value;
				if (!val.IsNull)
					yield return TotalReplacementCost.Value;
			}

			if (Owner.Data == DataEntry.Value)
			{
				var val = Owner.Value;
				if (!val.IsNull)
					yield return Owner.Value;
			}

			if (User.Data == DataEntry.Value)
			{
				var val = User.Value;
				if (!val.IsNull)
					yield return User.Value;
			}

			if (ResponsiblePerson.Data == DataEntry.Value)
			{
				var val = ResponsiblePerson.Value;
				if (!val.IsNull)
					yield return ResponsiblePerson.Value;
			}

			if (IncorporationDate.Data == DataEntry.Value)
			{
				var val = IncorporationDate.Value;
				if (!val.IsNull)
					yield return IncorporationDate.Value;
			}

			if (DepreciatedValue.Data == DataEntry.Value)
			{
				var val = DepreciatedValue.Value;
				if (!val.IsNull)
					yield return DepreciatedValue.Value;
			}

		}

		/// <summary>
		/// Recreates this asset inside other, translating every id through map. Both this record's
		/// own id and each referenced id are rewritten.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// IfcIdCopy is applied to the record id and to each Entry. Referenced records need
			// entries in map for their translated ids to be meaningful in other.
			var new_id = IfcId.IfcIdCopy(map);
			var Base_OwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var Base_Name_3 = Name.IfcIdCopy(map);
			var Root_Description_4 = Description.IfcIdCopy(map);
			var Object_ObjectType_5 = ObjectType.IfcIdCopy(map);
			var Identification_6 = Identification.IfcIdCopy(map);
			var OriginalValue_7 = OriginalValue.IfcIdCopy(map);
			var CurrentValue_8 = CurrentValue.IfcIdCopy(map);
			var TotalReplacementCost_9 = TotalReplacementCost.IfcIdCopy(map);
			var Owner_10 = Owner.IfcIdCopy(map);
			var User_11 = User.IfcIdCopy(map);
			var ResponsiblePerson_12 = ResponsiblePerson.IfcIdCopy(map);
			var IncorporationDate_13 = IncorporationDate.IfcIdCopy(map);
			var DepreciatedValue_14 = DepreciatedValue.IfcIdCopy(map);
			// GlobalId is carried over unchanged, so the original and the copy share a guid across
			// the two databases. The new object is neither returned nor stored here; it goes
			// through the public constructor, which calls AddToDatabase on other.
			new IfcAsset(other, new_id, this.GlobalId, Base_OwnerHistory_2, Base_Name_3, Root_Description_4, Object_ObjectType_5,Identification_6, OriginalValue_7, CurrentValue_8, TotalReplacementCost_9, Owner_10, User_11, ResponsiblePerson_12, IncorporationDate_13, DepreciatedValue_14);
		}

		/// <summary>
		/// Identity-level equality: the guid and the owner history must match, and then all content
		/// attributes must match through SameContent. A non-IfcAsset argument returns false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcAsset other)
			{
				if (this.GlobalId != other.GlobalId)
					return false;
				if (OwnerHistory != other.OwnerHistory)
					return false;
				return SameContent(other);
			}
			return false;
		}
		/// <summary>
		/// Compares the same twelve attributes that ComputeContentHash covers, with Entry equality,
		/// ignoring GlobalId and OwnerHistory. Two assets with different guids but identical
		/// attributes are equal here.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcAsset other)
			{
				if (this.Name != other.Name)
					return false;
				if (Description != other.Description)
					return false;
				if (ObjectType != other.ObjectType)
					return false;
				if (this.Identification != other.Identification)
					return false;
				if (OriginalValue != other.OriginalValue)
					return false;
				if (CurrentValue != other.CurrentValue)
					return false;
				if (TotalReplacementCost != other.TotalReplacementCost)
					return false;
				if (Owner != other.Owner)
					return false;
				if (User != other.User)
					return false;
				if (ResponsiblePerson != other.ResponsiblePerson)
					return false;
				if (IncorporationDate != other.IncorporationDate)
					return false;
				return DepreciatedValue == other.DepreciatedValue;
			}
			return false;
		}
		/// <summary>
		/// Feeds the twelve content attributes into one Crc32 in a fixed order, then returns its
		/// Inverse. Changing the order or the set of calls changes every hash it produces, and the
		/// set should stay aligned with SameContent.
		/// </summary>
		private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> originalValue_7, Entry<IfcId> currentValue_8, Entry<IfcId> totalReplacementCost_9, Entry<IfcId> owner_10, Entry<IfcId> user_11, Entry<IfcId> responsiblePerson_12, Entry<IfcId> incorporationDate_13, Entry<IfcId> depreciatedValue_14)
		{
			var result = new Crc32();
			ImportIO.Add(result, name_3);
			ImportIO.Add(result, description_4);
			ImportIO.Add(result, objectType_5);
			ImportIO.Add(result, identification_6);
			ImportIO.Add(result, originalValue_7);
			ImportIO.Add(result, currentValue_8);
			ImportIO.Add(result, totalReplacementCost_9);
			ImportIO.Add(result, owner_10);
			ImportIO.Add(result, user_11);
			ImportIO.Add(result, responsiblePerson_12);
			ImportIO.Add(result, incorporationDate_13);
			ImportIO.Add(result, depreciatedValue_14);
			return result.Inverse;
		}
		/// <summary>
		/// An asset attaches to no other record, so it contributes nothing to the add-on maps that
		/// DeepHash and DeepEquals consult.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Builds a structural hash by following each content attribute into Database, using addOns
		/// for attached records. It then folds in a hash of the records attached to this asset and
		/// returns the Inverse, as ComputeContentHash does.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var result = new Crc32();
			ImportDeepComparison.AddDeepHash(result, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, OriginalValue, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, CurrentValue, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, TotalReplacementCost, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, Owner, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, User, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, ResponsiblePerson, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, IncorporationDate, addOns);
			ImportDeepComparison.AddDeepHash(result, Database, DepreciatedValue, addOns);
			// addOns maps a record id to the ids attached to it. A null dictionary and a missing
			// entry both give null, which DeepHashExpressSet then receives.
			var thisAdds = (addOns != null && addOns.TryGetValue(IfcId, out var ii)) ? ii : null;
			result.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAdds, addOns, true));
			return result.Inverse;
		}
		/// <summary>
		/// Structural equality across two possibly different databases. Each field is followed in
		/// its own database with its own add-on map, and the first mismatch returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcAsset other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, other.Database, other.Identification, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, OriginalValue, thisAddOns, other.Database, other.OriginalValue, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, CurrentValue, thisAddOns, other.Database, other.CurrentValue, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, TotalReplacementCost, thisAddOns, other.Database, other.TotalReplacementCost, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Owner, thisAddOns, other.Database, other.Owner, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, User, thisAddOns, other.Database, other.User, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ResponsiblePerson, thisAddOns, other.Database, other.ResponsiblePerson, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, IncorporationDate, thisAddOns, other.Database, other.IncorporationDate, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, DepreciatedValue, thisAddOns, other.Database, other.DepreciatedValue, itemAddOns))
				return false;
			// Each side looks up its attached records in its own map, by its own IfcId. The ids
			// may differ between databases while the structures still match.
			var thisAdds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ii)) ? ii : null;
			var otherAdds = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var oai)) ? oai : null;
			// Only after every attribute matches, the two attached sets are compared as sets.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdds, thisAddOns, other.Database, otherAdds, itemAddOns, true);
		}
	}
}
