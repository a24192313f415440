/*
 * Keeps an owner-history record made of four id references, a state enum, a change-action enum and
 * two integer dates, and carries no guid. Spawn deduplicates by content: it builds an unregistered
 * probe with a null database and asks the database for stored matches. It returns the match with
 * the lowest id, and creates and registers a new object only when none exists. Import reads eight
 * attributes starting at index 0 and ToString writes them back in order. SameData reduces to
 * SameContent because every attribute counts as content.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
	//ENTITY
	public sealed class IfcOwnerHistory : IfcBase
	{
		// ATTRIBUTES
		public readonly Entry<IfcId> OwningUser;
		public readonly Entry<IfcId> OwningApplication;
		public readonly Entry<IfcStateEnum> State;
		public readonly Entry<IfcChangeActionEnum> ChangeAction;
		/// <summary>
		/// A plain int that is hashed and compared by value and copied unchanged; it is never
		/// resolved through the database, and the same holds for CreationDate.
		/// </summary>
		public readonly Entry<int> LastModifiedDate;
		public readonly Entry<IfcId> LastModifyingUser;
		public readonly Entry<IfcId> LastModifyingApplication;
		public readonly Entry<int> CreationDate;
		
		// FUNCTIONS
		public override IfcClassId ClassId() 
		{
			return IfcClassId.IfcOwnerHistory;
		}
		
		// CONSTRUCTORS
		public IfcOwnerHistory(IfcDatabase database, IfcId id, Entry<IfcId> owningUser_1, Entry<IfcId> owningApplication_2, Entry<IfcStateEnum> state_3, Entry<IfcChangeActionEnum> changeAction_4, Entry<int> lastModifiedDate_5, Entry<IfcId> lastModifyingUser_6, Entry<IfcId> lastModifyingApplication_7, Entry<int> creationDate_8)
		:
		this(database, id, owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8, ComputeContentHash(owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8)) // content hash
		{
            // Registration happens here, after the private constructor has set every field.
            // TryOwnerHistoryFromIfcString and AddCopyTo both create objects through this path.
            AddToDatabase();
		}
		/// <summary>
		/// Assigns fields without registering, which lets Spawn build an unregistered probe and
		/// decide for itself whether to register.
		/// </summary>
		private IfcOwnerHistory(IfcDatabase database, IfcId id, Entry<IfcId> owningUser_1, Entry<IfcId> owningApplication_2, Entry<IfcStateEnum> state_3, Entry<IfcChangeActionEnum> changeAction_4, Entry<int> lastModifiedDate_5, Entry<IfcId> lastModifyingUser_6, Entry<IfcId> lastModifyingApplication_7, Entry<int> creationDate_8, uint contentHash) // call from database - content hash already computed
		:
		base(database, id, contentHash)
		{
			OwningUser = owningUser_1;
			OwningApplication = owningApplication_2;
			State = state_3;
			ChangeAction = changeAction_4;
			LastModifiedDate = lastModifiedDate_5;
			LastModifyingUser = lastModifyingUser_6;
			LastModifyingApplication = lastModifyingApplication_7;
			CreationDate = creationDate_8;
		}
		//THIS
		public static IfcOwnerHistory Spawn(IfcDatabase db, Entry<IfcId> owningUser_1, Entry<IfcId> owningApplication_2, Entry<IfcStateEnum> state_3, Entry<IfcChangeActionEnum> changeAction_4, Entry<int> lastModifiedDate_5, Entry<IfcId> lastModifyingUser_6, Entry<IfcId> lastModifyingApplication_7, Entry<int> creationDate_8)
		{
			// Computed once and reused for both the probe and any new object.
			var contentHash = ComputeContentHash(owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8);
			// The probe has no database and a Null id, and it is never registered. It exists only
			// so that ExistingIfcId can look for stored objects with the same content.
			var existingIds = db.ExistingIfcId(new IfcOwnerHistory(null, IfcId.Null, owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8, contentHash));
			// When several stored objects match, the smallest id wins: matches 12 and 7 return
			// object 7, so repeated Spawn calls with the same content return the same object.
			if (existingIds != null)
                return (IfcOwnerHistory)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            // No match was found, so a fresh id one past the current maximum is used; a maximum of
            // 41 gives 42.
            var obj = new IfcOwnerHistory(db, new IfcId(db.MaxIfcId() + 1), owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8, contentHash);
            // Needed because the private constructor skips registration. Without this call, the
            // returned object would not be in the database.
            obj.AddToDatabase();
			return obj;
		}
		
		// STEP/IFC IMPORT/EXPORT
		public static (bool, IfcBase) TryOwnerHistoryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
		{
			bool success = true;
			// With no global id, the eight attributes occupy indices 0 to 7. A list that is too
			// short reads as "$" for the missing positions.
			string currentData = 0 < data.Count ? data[0] : "$";
			// Each failure logs an error and substitutes a Null entry, so all eight values still
			// reach the constructor.
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcId> owningUser_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOwnerHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData); owningUser_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentData = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcId> owningApplication_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOwnerHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData); owningApplication_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentData = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcStateEnum> state_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOwnerHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcStateEnum> from " + currentData); state_3 = new Entry<IfcStateEnum>(DataEntry.Null, IfcStateEnum.NULL); }
			currentData = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcChangeActionEnum> changeAction_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOwnerHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcChangeActionEnum> from " + currentData); changeAction_4 = new Entry<IfcChangeActionEnum>(DataEntry.Null, IfcChangeActionEnum.NULL); }
			currentData = 4 < data.Count ? data[4] : "$";
			// The date fallback is a Null entry holding 0.
			if (!ImportIO.TryFromIfcString(currentData, out Entry<int> lastModifiedDate_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOwnerHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + currentData); lastModifiedDate_5 = new Entry<int>(DataEntry.Null,0); }
			currentData = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcId> lastModifyingUser_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOwnerHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData); lastModifyingUser_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentData = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<IfcId> lastModifyingApplication_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOwnerHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentData); lastModifyingApplication_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentData = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(currentData, out Entry<int> creationDate_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcOwnerHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<int> from " + currentData); creationDate_8 = new Entry<int>(DataEntry.Null,0); }
			// The public constructor is used here, so the object is registered even when success
			// is false. Unlike Spawn, no content deduplication happens on import.
			return (success, new IfcOwnerHistory(database, id, owningUser_1, owningApplication_2, state_3, changeAction_4, lastModifiedDate_5, lastModifyingUser_6, lastModifyingApplication_7, creationDate_8));
		}
		/// <summary>
		/// There are no select-typed attributes here, so every field is written with plain
		/// ToIfcString in import order.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCOWNERHISTORY(" + ImportIO.ToIfcString(OwningUser) + "," + ImportIO.ToIfcString(OwningApplication) + "," + ImportIO.ToIfcString(State) + "," + ImportIO.ToIfcString(ChangeAction) + "," + ImportIO.ToIfcString(LastModifiedDate) + "," + ImportIO.ToIfcString(LastModifyingUser) + "," + ImportIO.ToIfcString(LastModifyingApplication) + "," + ImportIO.ToIfcString(CreationDate) + ");";

		//Override
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only the four id attributes can yield, and each only when its entry holds a value
			// and the id is not Null, so the sequence has zero to four items. Enums and dates
			// never appear.
			if (OwningUser.Data == DataEntry.Value && !OwningUser.Value.IsNull) yield return OwningUser.Value;
			if (OwningApplication.Data == DataEntry.Value && !OwningApplication.Value.IsNull) yield return OwningApplication.Value;
			if (LastModifyingUser.Data == DataEntry.Value && !LastModifyingUser.Value.IsNull) yield return LastModifyingUser.Value;
			if (LastModifyingApplication.Data == DataEntry.Value && !LastModifyingApplication.Value.IsNull) yield return LastModifyingApplication.Value;
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Only the four id references go through map, while enums and dates pass unchanged.
			// The public constructor then registers the copy in the other database.
			var id_copy = SharedExtensions.IfcIdCopy(IfcId, map);
			var owningUser_1_copy = ImportExtensions.IfcIdCopy(OwningUser, map);
			var owningApplication_2_copy = ImportExtensions.IfcIdCopy(OwningApplication, map);
			var lastModifyingUser_6_copy = ImportExtensions.IfcIdCopy(LastModifyingUser, map);
			var lastModifyingApplication_7_copy = ImportExtensions.IfcIdCopy(LastModifyingApplication, map);
			new IfcOwnerHistory(other, id_copy, owningUser_1_copy, owningApplication_2_copy, State, ChangeAction, LastModifiedDate, lastModifyingUser_6_copy, lastModifyingApplication_7_copy, CreationDate);
		}
		public override bool SameData(IIfcBase item)
		{
			// With no guid or owner history of its own, there is nothing beyond content to
			// compare.
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is null)
                return false;
            if (!(item is IfcOwnerHistory other))
                return false;
            // Compares references by their raw ids, so two records that point to equal but
            // distinct users differ here, whereas DeepEquals can still match them.
            if (OwningUser != other.OwningUser) return false;
            if (OwningApplication != other.OwningApplication) return false;
            if (State != other.State) return false;
            if (ChangeAction != other.ChangeAction) return false;
            if (LastModifiedDate != other.LastModifiedDate) return false;
            if (LastModifyingUser != other.LastModifyingUser) return false;
            if (LastModifyingApplication != other.LastModifyingApplication) return false;
            if (CreationDate != other.CreationDate) return false;
			return true;
		}
		/// <summary>
		/// Hashes all eight attributes in declaration order, the same set that SameContent
		/// compares. Ids and ints go through ImportIO.Add.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> owningUser_1, Entry<IfcId> owningApplication_2, Entry<IfcStateEnum> state_3, Entry<IfcChangeActionEnum> changeAction_4, Entry<int> lastModifiedDate_5, Entry<IfcId> lastModifyingUser_6, Entry<IfcId> lastModifyingApplication_7, Entry<int> creationDate_8)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, owningUser_1);
			ImportIO.Add(crc, owningApplication_2);
			// Each enum contributes its Data byte, and its value byte only when Data is Value, so
			// unset entries hash alike regardless of their placeholder value.
			crc.Add((byte)state_3.Data);
			if (state_3.Data == DataEntry.Value)
				crc.Add((byte)state_3.Value);
			crc.Add((byte)changeAction_4.Data);
			if (changeAction_4.Data == DataEntry.Value)
				crc.Add((byte)changeAction_4.Value);
			ImportIO.Add(crc, lastModifiedDate_5);
			ImportIO.Add(crc, lastModifyingUser_6);
			ImportIO.Add(crc, lastModifyingApplication_7);
			ImportIO.Add(crc, creationDate_8);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Returns an empty sequence, so an owner history is never an add-on of another entity.
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// The four references are hashed through Database and addOns, so the result depends on the
		/// referenced objects. Enums and dates are hashed by value exactly as in
		/// ComputeContentHash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) 
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, OwningUser, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, OwningApplication, addOns);
			crc.Add((byte)State.Data);
			if (State.Data == DataEntry.Value)
				crc.Add((byte)State.Value);
			crc.Add((byte)ChangeAction.Data);
			if (ChangeAction.Data == DataEntry.Value)
				crc.Add((byte)ChangeAction.Value);
			ImportIO.Add(crc, LastModifiedDate);
			ImportDeepComparison.AddDeepHash(crc, Database, LastModifyingUser, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, LastModifyingApplication, addOns);
			ImportIO.Add(crc, CreationDate);
			// Folds in the hash of the add-on list stored under this id, or of null when the table
			// is null or holds no list for it.
			var so_addon = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> si_addon) ? si_addon : null;
			crc.Add(Database.DeepHashExpressSet(so_addon, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Follows DeepHash attribute by attribute. References are compared deeply across the two
		/// databases, enums and dates are compared directly, and add-on lists come last, each
		/// looked up by its own side's id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null)
                return false;
            if (!(item is IfcOwnerHistory other))
                return false;
			if (!ImportDeepComparison.DeepEquals(Database, OwningUser, thisAddOns, other.Database, other.OwningUser, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, OwningApplication, thisAddOns, other.Database, other.OwningApplication, itemAddOns)) return false;
			// Enums and dates hold no references, so entry equality is enough here, matching how
			// DeepHash hashes them by value.
			if (State != other.State) return false;
			if (ChangeAction != other.ChangeAction) return false;
			if (LastModifiedDate != other.LastModifiedDate) return false;
			if (!ImportDeepComparison.DeepEquals(Database, LastModifyingUser, thisAddOns, other.Database, other.LastModifyingUser, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, LastModifyingApplication, thisAddOns, other.Database, other.LastModifyingApplication, itemAddOns)) return false;
			if (CreationDate != other.CreationDate) return false;
			var so_addon = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> si_addon) ? si_addon : null;
			var io_addon = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> ii_addon) ? ii_addon : null;
			if (!Database.DeepEqualsExpressSet(so_addon, thisAddOns, other.Database, io_addon, itemAddOns, true)) return false;
			return true;
		}
	}
}
