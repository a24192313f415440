/*
 * Holds one cooling tower occurrence in an IfcDatabase, adding an enumerated PredefinedType to the
 * inherited placement and representation attributes. Spawn, string import and AddCopyTo all build
 * through the public constructor. That constructor hashes every attribute except GlobalId and
 * OwnerHistory with Crc32, then registers the entity. TryCoolingTowerFromIfcString and ToString
 * use the same positional field order. SameData and SameContent compare stored ids, while DeepHash
 * and DeepEquals resolve references through each side's database and also include the add-on lists
 * keyed by the entity's id.
 */
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
/// <para>A cooling tower is an energy conversion device that transfers usually excess heat from the water cooled condenser of a refrigeration device or shall we say cooling machine (mostly chilled water machines) to allow the condenser to be operated at the nominal temperature and thus to ensure the good operation. It does this usually by use of direct or indirect evaporation giving up heat to the air the circulated through it. </para>
	/// </summary>
	public sealed class IfcCoolingTower: IfcEnergyConversionDevice
	{
		#region // Atts
		/// <summary>
		/// Identifies  (by enumeration) the predefined types of a CoolingTower element from which the type required may be set.
		/// </summary>
		public readonly Entry<IfcCoolingTowerTypeEnum> PredefinedType;
		#endregion

		/// <summary>
		/// Returns a fixed tag for this concrete class, so code holding a base reference can tell
		/// it apart without a type test.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCoolingTower;
		}

		#region // Constructors
		/// <summary>
		/// Building streaming constructor. Will add itself to the data storage.
		/// </summary>
		public IfcCoolingTower(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoolingTowerTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			// Runs after the private constructor has stored PredefinedType and passed the hash to
			// the base, so the entity is complete before AddToDatabase.
			AddToDatabase();
		}
		/// <summary>
		/// Base constructor. Used by all constructors.
		/// </summary>
		private IfcCoolingTower(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoolingTowerTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			// PredefinedType is set here because the base has no parameter for it; it is already
			// part of the hash computed for the base.
			PredefinedType = predefinedType_9;
		}
		/// <summary>
		/// Manual constructor. Will add itself to the designated data storage.
		/// </summary>
		public static IfcCoolingTower Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoolingTowerTypeEnum> predefinedType_9)
		{
			// Check for existing guid
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcCoolingTower.Spawn : database already contains guid " + globalId_1.IfcGuid);
			
			// The duplicate GUID check throws before construction, so nothing is registered in
			// that case. The id is one past the current maximum: a maximum of 99 gives 100.
			return new IfcCoolingTower(db, new IfcId((db.MaxIfcId() + 1)), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		#endregion
		#region // ImportFunctions
		/// <summary>
		/// IFC string import function. Requires capitalized 'IFCCOOLINGTOWER' and brackets '(' and ');' omitted.
		/// </summary>
		public static (bool success, IfcBase result) TryCoolingTowerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			// success turns false at the first bad field and stays false. The entity is still
			// built and registered, and is returned with that flag.
			string dataString; bool success = true;
			// Index 0 holds the GlobalId, which is already parsed, so reading starts at 1. Any
			// index past the end of data is read as "$", the STEP unset token. A failed parse
			// reports an error and falls back to a Null entry.
			dataString = (1 < data.Count) ? data[1]  : "$"; Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(dataString, out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			dataString = (2 < data.Count) ? data[2]  : "$"; Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(dataString, out name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			dataString = (3 < data.Count) ? data[3]  : "$"; Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(dataString, out description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			dataString = (4 < data.Count) ? data[4]  : "$"; Entry<IfcId> objectType_5; if (!ImportIO.TryFromIfcString(dataString, out objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			dataString = (5 < data.Count) ? data[5]  : "$"; Entry<IfcId> objectPlacement_6; if (!ImportIO.TryFromIfcString(dataString, out objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			dataString = (6 < data.Count) ? data[6]  : "$"; Entry<IfcId> representation_7; if (!ImportIO.TryFromIfcString(dataString, out representation_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			dataString = (7 < data.Count) ? data[7]  : "$"; Entry<IfcId> tag_8; if (!ImportIO.TryFromIfcString(dataString, out tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// The enum field falls back to the enum's NULL member with Null status. Index 8 is the
			// last field, so a list of 9 entries is complete.
			dataString = (8 < data.Count) ? data[8]  : "$"; Entry<IfcCoolingTowerTypeEnum> predefinedType_9; if (!ImportIO.TryFromIfcString(dataString, out predefinedType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCoolingTower " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCoolingTowerTypeEnum> from " + dataString); predefinedType_9 = new Entry<IfcCoolingTowerTypeEnum>(DataEntry.Null, IfcCoolingTowerTypeEnum.NULL); };
			// The public constructor hashes the parsed values and adds the entity to database
			// whatever success holds.
			return(success, new IfcCoolingTower(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		#endregion
		#region // Methods
		/// <summary>
		/// Export IFC string. IFC compatible output with terminating ';'.
		/// </summary>
		public override string ToString()
		{
			// The output order must match the import indices, from GlobalId through
			// PredefinedType. Name, Description, ObjectType and Tag are written through
			// SelectToIfcString with the database. OwnerHistory, ObjectPlacement, Representation
			// and PredefinedType are written directly.
			return ImportIO.ToIfcString(IfcId) +"= IFCCOOLINGTOWER(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) + "," +
				ImportIO.ToIfcString(ObjectPlacement) + "," +
				ImportIO.ToIfcString(Representation) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");";
		}
		/// <summary>
		/// Adds nothing because PredefinedType is an enum value with no IfcId in it.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each reference, including this entity's own id, is translated through map into an id
			// for other. GlobalId and PredefinedType pass through unchanged. The constructor
			// registers the copy in other.
			var id = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name = ImportExtensions.IfcIdCopy(Name, map);
			var description = ImportExtensions.IfcIdCopy(Description, map);
			var objectType = ImportExtensions.IfcIdCopy(ObjectType, map);
			var objectPlacement = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var representation = ImportExtensions.IfcIdCopy(Representation, map);
			var tag = ImportExtensions.IfcIdCopy(Tag, map);
			new IfcCoolingTower(other, id, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType);
		}
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcCoolingTower)
				{
					var i = (IfcCoolingTower)item;
					// Together with SameContent, this covers every field: GlobalId and
					// OwnerHistory are the two that SameContent and the content hash skip.
					if (GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory)
					{
						return SameContent(i);
					}
				}
			}
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcCoolingTower)
				{
					var i = (IfcCoolingTower)item;
					// Every field here is compared as a stored entry, so a reference matches only
					// when both sides hold the same id, and no referenced entity is looked at.
					if (Name == i.Name && Description == i.Description && ObjectType == i.ObjectType && ObjectPlacement == i.ObjectPlacement && Representation == i.Representation && Tag == i.Tag && PredefinedType == i.PredefinedType)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Covers the same fields as SameContent, in the same order. Changing that order changes
		/// every hash this class produces.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCoolingTowerTypeEnum> predefinedType_9)
		{
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			// The status byte is always added, and the enum value only when the status is Value,
			// so Null and Value entries hash differently.
			crc.Add((byte)predefinedType_9.Data); if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}
		/// <summary>
		/// Returns an empty sequence, so a cooling tower reports no entity it attaches to as an
		/// add-on.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Each reference is hashed by following it through Database rather than by its id, so
		/// equal structures under different ids can hash alike. The final step adds the deep hash
		/// of the add-on list stored under this entity's IfcId, or of null when there is none.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var foundAddOns)) ? foundAddOns : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Returns false at the first field that differs, checking in the same order as
			// DeepHash. Each reference is resolved in its own side's database.
			if (item == null) return false;
			if (!(item is IfcCoolingTower i)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, i.Database, i.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
			// PredefinedType is compared directly because it has no reference to follow.
			if (PredefinedType != i.PredefinedType) return false;
			System.Collections.Generic.List<IfcId> thisOwnAddOns, itemOwnAddOns;
			// Each side's own add-on list is found under its own IfcId in its own dictionary, with
			// null when the dictionary or the entry is missing. The two lists are then compared as
			// sets.
			thisOwnAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound)) ? thisFound : null;
			itemOwnAddOns = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var itemFound)) ? itemFound : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisOwnAddOns, thisAddOns, i.Database, itemOwnAddOns, itemAddOns, true);
		}
		#endregion
	}
}
