/*
 * Holds one cooled beam type record in an IfcDatabase, adding an enumerated PredefinedType to the
 * inherited type attributes. Every public creation path goes through the public constructor:
 * Spawn, which rejects a duplicate GUID and picks the next id; string import; and AddCopyTo. That
 * constructor computes a Crc32 content hash over all attributes except GlobalId and OwnerHistory,
 * then registers the entity. TryCooledBeamTypeFromIfcString reads a positional field list, and
 * ToString writes the fields back in the same order. SameData and SameContent compare stored
 * reference ids, while DeepHash and DeepEquals follow references through each side's database and
 * also take in the add-on lists keyed by the entity's own id.
 */
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
/// <para>HISTORY New entity in IFC2x4.</para><para>An IfcCooledBeamType is an element type which defines a set of predefined and user-defined cooled beam configurations to be used to further specify occurrences of IfcCooledBeam. </para>
	/// <para>REMARKS
	/// Most occurrences of IfcCooledBeam, being fairly simple elements, would not typically be associated to an element type. Where occurrences of IfcCooledBeam are assigned to an element type, the following shall apply: 
	/// - If the type of cooled beam is set by the value of the attribute PredefinedType (other than USERDEFINED) then any type assigned to the occurrence through IfcRelDefinesByType shall not override that PredefinedType. 
	/// - If the PredefinedType is to be set as USERDEFINED then the ElementType should be set as a subtype of IfcCooledBeamType, and PredefinedType should be set to USERDEFINED. If the type of cooled beam is to be further elaborated by the name of an enumeration, as supplied within a property set for this purpose, then any type assigned through IfcRelDefinesByType may override the PredefinedType.</para>
	/// </summary>
	public sealed class IfcCooledBeamType: IfcEnergyConversionDeviceType
	{
		#region // Atts
		/// <summary>
		/// Identifies the predefined type of cooled beam.
		/// </summary>
		public readonly Entry<IfcCooledBeamTypeEnum> PredefinedType;
		#endregion

		/// <summary>
		/// Returns a fixed tag for the concrete class, so code holding a base reference can still
		/// tell this kind apart without a type test.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCooledBeamType;
		}

		#region // Constructors
		/// <summary>
		/// Building streaming constructor. Will add itself to the data storage.
		/// </summary>
		public IfcCooledBeamType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCooledBeamTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// This body runs only after the private constructor has stored PredefinedType and the
			// base has received the hash, so the entity is fully set up before it is registered in
			// the database.
			AddToDatabase();
		}
		/// <summary>
		/// Base constructor. Used by all constructors.
		/// </summary>
		private IfcCooledBeamType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCooledBeamTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			// PredefinedType is stored here because the base constructor has no parameter for it;
			// ComputeContentHash has already included it in the hash passed to the base.
			PredefinedType = predefinedType_10;
		}
		/// <summary>
		/// Manual constructor. Will add itself to the designated data storage.
		/// </summary>
		public static IfcCooledBeamType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCooledBeamTypeEnum> predefinedType_10)
		{
			// Check for existing guid
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcCooledBeamType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			
			// The GUID check above throws before anything is built, so a duplicate leaves the
			// database untouched. The new id is one past the current maximum: if MaxIfcId returns
			// 41, the entity gets 42.
			return new IfcCooledBeamType(db, new IfcId((db.MaxIfcId() + 1)), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		#endregion
		#region // ImportFunctions
		/// <summary>
		/// IFC string import function. Requires capitalized 'IFCCOOLEDBEAMTYPE' and brackets '(' and ');' omitted.
		/// </summary>
		public static (bool success, IfcBase result) TryCooledBeamTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			// success starts true and is cleared by any field that fails to parse, but the entity
			// is still built and returned, so a caller can get a registered object together with a
			// false flag.
			string dataString; bool success = true;
			// Index 0 is the GlobalId, which the caller has already parsed into globalId_1, so
			// reading starts at 1. A missing trailing field is read as "$", the STEP unset token.
			// For example, a list of 6 entries leaves fields 6 to 9 parsed from "$". If parsing
			// fails, an error is reported and the field falls back to a Null entry.
			dataString = (1 < data.Count) ? data[1]  : "$"; Entry<IfcId> ownerHistory_2; if (!ImportIO.TryFromIfcString(dataString, out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			dataString = (2 < data.Count) ? data[2]  : "$"; Entry<IfcId> name_3; if (!ImportIO.TryFromIfcString(dataString, out name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			dataString = (3 < data.Count) ? data[3]  : "$"; Entry<IfcId> description_4; if (!ImportIO.TryFromIfcString(dataString, out description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			dataString = (4 < data.Count) ? data[4]  : "$"; Entry<IfcId> applicableOccurrence_5; if (!ImportIO.TryFromIfcString(dataString, out applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// For collection fields, the fallback is a Null entry holding an empty IfcId
			// collection rather than a null reference, so later code that walks the collection
			// does not meet null.
			dataString = (5 < data.Count) ? data[5]  : "$"; Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6; if (!ImportIO.TryFromIfcString(dataString, out hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); };
			dataString = (6 < data.Count) ? data[6]  : "$"; Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7; if (!ImportIO.TryFromIfcString(dataString, out representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); };
			dataString = (7 < data.Count) ? data[7]  : "$"; Entry<IfcId> tag_8; if (!ImportIO.TryFromIfcString(dataString, out tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			dataString = (8 < data.Count) ? data[8]  : "$"; Entry<IfcId> elementType_9; if (!ImportIO.TryFromIfcString(dataString, out elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
			// For the enum field, the fallback uses the enum's NULL member with Null status.
			dataString = (9 < data.Count) ? data[9]  : "$"; Entry<IfcCooledBeamTypeEnum> predefinedType_10; if (!ImportIO.TryFromIfcString(dataString, out predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCooledBeamType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCooledBeamTypeEnum> from " + dataString); predefinedType_10 = new Entry<IfcCooledBeamTypeEnum>(DataEntry.Null, IfcCooledBeamTypeEnum.NULL); };
			// Calling the public constructor means the parsed entity computes its hash and adds
			// itself to the database even when success is false.
			return(success, new IfcCooledBeamType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		#endregion
		#region // Methods
		/// <summary>
		/// Export IFC string. IFC compatible output with terminating ';'.
		/// </summary>
		public override string ToString()
		{
			// The field order must match the import indices, running from GlobalId and
			// OwnerHistory through to PredefinedType last, so that re-importing this output yields
			// the same attributes. Name, Description, ApplicableOccurrence, Tag and ElementType
			// are written through SelectToIfcString with the database. OwnerHistory, the two
			// collections and PredefinedType are written directly.
			return ImportIO.ToIfcString(IfcId) +"= IFCCOOLEDBEAMTYPE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
				ImportIO.ToIfcString(HasPropertySets) + "," +
				ImportIO.ToIfcString(RepresentationMaps) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + "," +
				ImportIO.SelectToIfcString(ElementType, Database) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");";
		}
		/// <summary>
		/// Adds nothing to the base list because the only field declared here is an enum value,
		/// which holds no IfcId.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The map translates ids in this database into ids for the target database. GlobalId
			// and PredefinedType are carried over unchanged because they hold no id. The new
			// entity registers itself in other through the public constructor, so nothing is
			// returned.
			var id = SharedExtensions.IfcIdCopy(IfcId, map);
			var ownerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name = ImportExtensions.IfcIdCopy(Name, map);
			var description = ImportExtensions.IfcIdCopy(Description, map);
			var applicableOccurrence = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			var hasPropertySets = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			var representationMaps = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			var tag = ImportExtensions.IfcIdCopy(Tag, map);
			var elementType = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcCooledBeamType(other, id, GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType);
		}
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcCooledBeamType)
				{
					var i = (IfcCooledBeamType)item;
					// GlobalId and OwnerHistory are exactly the two attributes that the content
					// hash and SameContent leave out, so this check plus SameContent covers every
					// field.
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
				if (item is IfcCooledBeamType)
				{
					var i = (IfcCooledBeamType)item;
					// HasPropertySets goes through the set comparison and RepresentationMaps
					// through the plain one. This is the same pairing that ComputeContentHash and
					// DeepHash use for those two fields. All other fields are compared as stored
					// entries, so references count as equal only when they hold the same ids.
					if (Name == i.Name && Description == i.Description && ApplicableOccurrence == i.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, i.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, i.RepresentationMaps) && Tag == i.Tag && ElementType == i.ElementType && PredefinedType == i.PredefinedType)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Adds the same fields as SameContent, in the same order. Reordering these steps would
		/// change every hash this class produces.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCooledBeamTypeEnum> predefinedType_10)
		{
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The status byte is always added, and the value byte only when the status is Value.
			// As a result, a Null entry and a Value entry feed different byte streams.
			crc.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}
		/// <summary>
		/// Returns an empty sequence, so this entity reports no other entity it attaches to.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Instead of hashing raw ids, each reference is hashed through Database, so equal
		/// structures stored under different ids can produce the same hash. The fields follow the
		/// order used in DeepEquals. The last step adds the deep hash of the add-on list filed
		/// under this entity's IfcId.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// When addOns is null or has no entry for this id, null is passed on in place of a
			// list.
			var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var foundAddOns)) ? foundAddOns : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Fields are checked in the same order as in DeepHash, and the method returns false at
			// the first mismatch. Each reference is resolved in its own side's database, which
			// lets entities from two different databases be compared.
			if (item == null) return false;
			if (!(item is IfcCooledBeamType i)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns)) return false;
			// PredefinedType is compared by value because it holds no reference to follow.
			if (PredefinedType != i.PredefinedType) return false;
			System.Collections.Generic.List<IfcId> thisOwnAddOns, itemOwnAddOns;
			// Each side's own add-on list is looked up under its own IfcId in its own dictionary,
			// so the two ids are free to differ. A missing dictionary or entry gives null.
			thisOwnAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound)) ? thisFound : null;
			itemOwnAddOns = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var itemFound)) ? itemFound : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisOwnAddOns, thisAddOns, i.Database, itemOwnAddOns, itemAddOns, true);
		}
		#endregion
	}
}
