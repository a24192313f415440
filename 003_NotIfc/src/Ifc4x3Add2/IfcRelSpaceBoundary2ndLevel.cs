/*
 * Holds a second-level space boundary relationship in an in-memory IFC database. It keeps every
 * first-level attribute and adds a link to a corresponding boundary. Objects are created in four
 * ways: by Spawn, which rejects a GUID already in use; from a list of attribute strings; by
 * copying into another database; or by RespawnRelationship when linked items are deprecated. The
 * public constructor computes a CRC content hash and registers the object in its database.
 * Comparison comes in two forms: SameData and SameContent compare ids, while DeepHash and
 * DeepEquals follow references and add-on lists through the database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Adds only CorrespondingBoundary to the inherited attributes, but hashes all nine content
	/// attributes itself and hands that hash to the base constructor.
	/// </summary>
	public sealed class IfcRelSpaceBoundary2ndLevel : IfcRelSpaceBoundary1stLevel
	{
		/// <summary>
		/// An Entry pairs a DataEntry state with an id. The link counts only when Data is
		/// DataEntry.Value and the id is not null, which is how ReferencedIfcIds and Corresponds
		/// read it.
		/// </summary>
		public readonly Entry<IfcId> CorrespondingBoundary;

		/// <summary>
		/// Corresponds asks the database for entities by this same class id.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcRelSpaceBoundary2ndLevel; }

		/// <summary>
		/// The content hash covers every attribute except GlobalId and OwnerHistory, the same set
		/// that SameContent compares. It is computed in the initializer so it can reach the base
		/// constructor. Spawn, parsing, AddCopyTo and RespawnRelationship all come through here, so
		/// each of them adds the object to the given database.
		/// </summary>
		public IfcRelSpaceBoundary2ndLevel(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, Entry<IfcId> parentBoundary_10, Entry<IfcId> correspondingBoundary_11)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10, correspondingBoundary_11, ComputeContentHash(name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10, correspondingBoundary_11))
		{
			// Runs after the private and base constructors have assigned every field, so the
			// database receives a fully built object.
			AddToDatabase();
		}
		/// <summary>
		/// Exists so the hash computed in the public constructor's initializer can be passed on to
		/// the base class with the other attributes.
		/// </summary>
		private IfcRelSpaceBoundary2ndLevel(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, Entry<IfcId> parentBoundary_10, Entry<IfcId> correspondingBoundary_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10, contentHash)
		{
			CorrespondingBoundary = correspondingBoundary_11;
		}

		/// <summary>
		/// Takes the next free id after the database's current maximum. For example, with a maximum
		/// of 41 the new object gets 42.
		/// </summary>
		public static IfcRelSpaceBoundary2ndLevel Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, Entry<IfcId> parentBoundary_10, Entry<IfcId> correspondingBoundary_11)
		{
			// Checked before construction, so a duplicate GUID throws and nothing is added to the
			// database.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcRelSpaceBoundary2ndLevel.Spawn : database already contains guid " + globalId_1.IfcGuid); }

			return new IfcRelSpaceBoundary2ndLevel(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10, correspondingBoundary_11);
		}
		
		/// <summary>
		/// Index 0 of data is not read because the GUID arrives already parsed as globalId_1. Each
		/// failing attribute logs an error, falls back to a null entry and sets conversionOk to
		/// false. The object is still built and added to the database, so the caller always gets an
		/// item and must check the flag.
		/// </summary>
		public static (bool, IfcBase) TryRelSpaceBoundary2ndLevelFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string str;
			bool conversionOk = true;
			// A short list is padded with "$". For example, with five strings, indices 5 to 10 all
			// read "$" and parse as unset entries.
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { conversionOk = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { conversionOk = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { conversionOk = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 4 < data.Count ? data[4] : "$";
			// RelatingSpace is read as a select, which is why this parse needs the database and
			// the others do not.
			if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> relatingSpace_5)) { conversionOk = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str); relatingSpace_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> relatedBuildingElement_6)) { conversionOk = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); relatedBuildingElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> connectionGeometry_7)) { conversionOk = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); connectionGeometry_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8)) { conversionOk = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPhysicalOrVirtualEnum> from " + str); physicalOrVirtualBoundary_8 = new Entry<IfcPhysicalOrVirtualEnum>(DataEntry.Null, IfcPhysicalOrVirtualEnum.NULL); }
			str = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9)) { conversionOk = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcInternalOrExternalEnum> from " + str); internalOrExternalBoundary_9 = new Entry<IfcInternalOrExternalEnum>(DataEntry.Null, IfcInternalOrExternalEnum.NULL); }
			str = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> parentBoundary_10)) { conversionOk = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); parentBoundary_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> correspondingBoundary_11)) { conversionOk = false; Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary2ndLevel " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); correspondingBoundary_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// Built even when conversionOk is false, with the null fallbacks standing in for
			// failed attributes.
			IfcBase item = new IfcRelSpaceBoundary2ndLevel(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10, correspondingBoundary_11);
			return (conversionOk, item);
		}

		/// <summary>
		/// Writes attributes in the same order the parser reads them, with GlobalId first and
		/// CorrespondingBoundary last. Name, Description and RelatingSpace are written as selects,
		/// resolved through the database.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCRELSPACEBOUNDARY2NDLEVEL(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(RelatingSpace, Database) + "," + ImportIO.ToIfcString(RelatedBuildingElement) + "," + ImportIO.ToIfcString(ConnectionGeometry) + "," + ImportIO.ToIfcString(PhysicalOrVirtualBoundary) + "," + ImportIO.ToIfcString(InternalOrExternalBoundary) + "," + ImportIO.ToIfcString(ParentBoundary) + "," + ImportIO.ToIfcString(CorrespondingBoundary) + ");";
		}

		/// <summary>
		/// Reads the Value without checking Data, so an unset entry returns whatever id it holds,
		/// such as IfcId.Null from a parse fallback.
		/// </summary>
		public override IfcId GetRelatingObjectId() { return RelatingSpace.Value; }
		/// <summary>
		/// Yields at most one id, and none when the building element is unset or null.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if (RelatedBuildingElement.Data == DataEntry.Value)
			{
				IfcId id = RelatedBuildingElement.Value;
				if (!id.IsNull) { yield return RelatedBuildingElement.Value; }
			}
		}
		/// <summary>
		/// Returns the base class's references first, then CorrespondingBoundary when it is set and
		/// not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(IfcId refId in base.ReferencedIfcIds())
			{
				yield return refId;
			}
			if (CorrespondingBoundary.Data == DataEntry.Value)
			{
				IfcId res = CorrespondingBoundary.Value;
				if (!res.IsNull) { yield return CorrespondingBoundary.Value; }
			}
		}

		/// <summary>
		/// Maps the object's own id and every id-valued attribute through map. The two enum entries
		/// and the GlobalId are carried over unchanged, so the copy in other has the same GUID. The
		/// constructor registers the copy in other, so no result is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId nid = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> owHis_new = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_new = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> desc_new = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> relSp_new = ImportExtensions.IfcIdCopy(RelatingSpace, map);
			Entry<IfcId> relBE_new = ImportExtensions.IfcIdCopy(RelatedBuildingElement, map);
			Entry<IfcId> conGeo_new = ImportExtensions.IfcIdCopy(ConnectionGeometry, map);
			Entry<IfcId> par_new = ImportExtensions.IfcIdCopy(ParentBoundary, map);
			Entry<IfcId> corr_new = ImportExtensions.IfcIdCopy(CorrespondingBoundary, map);

			new IfcRelSpaceBoundary2ndLevel(other, nid, GlobalId, owHis_new, name_new, desc_new, relSp_new, relBE_new, conGeo_new, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, par_new, corr_new);
		}

		/// <summary>
		/// There are three outcomes. It returns IfcId.Null when the object was removed because a
		/// required link failed, null when nothing changed, and the new id when it rebuilt the
		/// object. For example, if only ParentBoundary is deprecated, the old object is removed and
		/// a new one is made at MaxIfcId()+1. The new one has the same GUID and an absent
		/// ParentBoundary.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool anythingNew = false;
			// RelatingSpace and RelatedBuildingElement are required. If either is unset, null or
			// deprecated, the whole relationship is dropped rather than rebuilt.
			if (RelatingSpace.Data != DataEntry.Value || RelatingSpace.Value.IsNull || deprecations.Contains(RelatingSpace.Value)) { Database.RemoveObject(IfcId); return IfcId.Null; }
			if (RelatedBuildingElement.Data != DataEntry.Value || RelatedBuildingElement.Value.IsNull || deprecations.Contains(RelatedBuildingElement.Value)) { Database.RemoveObject(IfcId); return IfcId.Null; }
			Entry<IfcId> conGeo = ConnectionGeometry;
			// Optional links that point at a deprecated item are turned into an absent entry.
			if (ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains(ConnectionGeometry.Value)) { anythingNew = true; conGeo = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// Same treatment as ConnectionGeometry: a deprecated parent link becomes absent and
			// marks the object for rebuilding.
			Entry<IfcId> par = ParentBoundary;
			if (ParentBoundary.Data == DataEntry.Value && deprecations.Contains(ParentBoundary.Value)) { anythingNew = true; par = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			Entry<IfcId> corr = CorrespondingBoundary;
			if (CorrespondingBoundary.Data == DataEntry.Value && deprecations.Contains(CorrespondingBoundary.Value)) { anythingNew = true; corr = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// Leaves the object and its id untouched when no optional link pointed at a deprecated
			// item.
			if (!anythingNew) { return null; }
			// Removal happens before the replacement is constructed and registered under its new
			// id.
			Database.RemoveObject(IfcId);
			return new IfcRelSpaceBoundary2ndLevel(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingSpace, RelatedBuildingElement, conGeo, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, par, corr).IfcId;
		}

		/// <summary>
		/// Stricter than SameContent: GlobalId and OwnerHistory must also match.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) { return false; }
			IfcRelSpaceBoundary2ndLevel other = item as IfcRelSpaceBoundary2ndLevel;
			if (other == null) { return false; }
			if (GlobalId != other.GlobalId) { return false; }
			if (OwnerHistory != other.OwnerHistory) { return false; }
			return SameContent(other);
		}

		/// <summary>
		/// Compares exactly the attributes that ComputeContentHash feeds in, so objects equal here
		/// also get equal content hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) { return false; }
			IfcRelSpaceBoundary2ndLevel other = item as IfcRelSpaceBoundary2ndLevel;
			if (other == null) { return false; }
			if (Name != other.Name) { return false; }
			if (Description != other.Description) { return false; }
			if (RelatingSpace != other.RelatingSpace) { return false; }
			if (RelatedBuildingElement != other.RelatedBuildingElement) { return false; }
			if (ConnectionGeometry != other.ConnectionGeometry) { return false; }
			if (PhysicalOrVirtualBoundary != other.PhysicalOrVirtualBoundary) { return false; }
			if (InternalOrExternalBoundary != other.InternalOrExternalBoundary) { return false; }
			if (ParentBoundary != other.ParentBoundary) { return false; }
			return CorrespondingBoundary == other.CorrespondingBoundary;
		}

		/// <summary>
		/// Each enum entry adds its Data byte, then its value byte only when it is set. An absent
		/// entry contributes one byte and a set one contributes two, so absent and set values hash
		/// differently.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, Entry<IfcId> parentBoundary_10, Entry<IfcId> correspondingBoundary_11)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, relatingSpace_5);
			ImportIO.Add(crc, relatedBuildingElement_6);
			ImportIO.Add(crc, connectionGeometry_7);
			crc.Add((byte)physicalOrVirtualBoundary_8.Data);
			if (physicalOrVirtualBoundary_8.Data == DataEntry.Value) { crc.Add((byte)physicalOrVirtualBoundary_8.Value); }
			crc.Add((byte)internalOrExternalBoundary_9.Data);
			if (internalOrExternalBoundary_9.Data == DataEntry.Value) { crc.Add((byte)internalOrExternalBoundary_9.Value); }
			ImportIO.Add(crc, parentBoundary_10);
			ImportIO.Add(crc, correspondingBoundary_11);
			// The inverted CRC state is the finished checksum.
			return crc.Inverse;
		}
		
		/// <summary>
		/// Not attached as an add-on to any other object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes referenced items through the database instead of raw ids, so equivalent objects
		/// with different ids, for example in another database, can hash alike. GlobalId and
		/// OwnerHistory are left out. The enums are hashed the same way as in ComputeContentHash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RelatingSpace, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RelatedBuildingElement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ConnectionGeometry, addOns);
			crc.Add((byte)PhysicalOrVirtualBoundary.Data);
			if (PhysicalOrVirtualBoundary.Data == DataEntry.Value) { crc.Add((byte)PhysicalOrVirtualBoundary.Value); }
			crc.Add((byte)InternalOrExternalBoundary.Data);
			if (InternalOrExternalBoundary.Data == DataEntry.Value) { crc.Add((byte)InternalOrExternalBoundary.Value); }
			ImportDeepComparison.AddDeepHash(crc, Database, ParentBoundary, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, CorrespondingBoundary, addOns);
			// When addOns is null, or has no entry for this id, a null list goes into the set
			// hash.
			List<IfcId> addOn_this = null;
			if(addOns != null)
			{
				addOns.TryGetValue(IfcId, out addOn_this);
			}
			// Add-ons attached to this relationship are hashed as an unordered set and folded into
			// the result.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn_this, addOns, true));

			return crc.Inverse;
		}

		/// <summary>
		/// Checks the same fields in the same order as DeepHash. Referenced items are compared
		/// through each object's own database, and the enums are compared directly.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			IfcRelSpaceBoundary2ndLevel other = item as IfcRelSpaceBoundary2ndLevel;
			if (other == null) { return false; }

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RelatingSpace, thisAddOns, other.Database, other.RelatingSpace, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RelatedBuildingElement, thisAddOns, other.Database, other.RelatedBuildingElement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ConnectionGeometry, thisAddOns, other.Database, other.ConnectionGeometry, itemAddOns)) return false;
			if (PhysicalOrVirtualBoundary != other.PhysicalOrVirtualBoundary) return false;
			if (InternalOrExternalBoundary != other.InternalOrExternalBoundary) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ParentBoundary, thisAddOns, other.Database, other.ParentBoundary, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, CorrespondingBoundary, thisAddOns, other.Database, other.CorrespondingBoundary, itemAddOns)) return false;
			// Each side's add-on list is looked up by its own id in its own dictionary, since the
			// ids may differ between databases.
			List<IfcId> addedOn_this = null;
			if (thisAddOns != null)
			{
				thisAddOns.TryGetValue(IfcId, out addedOn_this);
			}
			List<IfcId> addedOn_other = null;
			if (itemAddOns != null)
			{
				itemAddOns.TryGetValue(other.IfcId, out addedOn_other);
			}
			// The add-on lists must match as sets, where a null list is passed on as null.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addedOn_this, thisAddOns, other.Database, addedOn_other, itemAddOns, true)) return false;

			return true;
		}
		
		/// <summary>
		/// Scans every second-level boundary in the database for ones whose CorrespondingBoundary
		/// is set to this id. The query is lazy and repeats the full scan on each enumeration.
		/// </summary>
		public IEnumerable<IfcRelSpaceBoundary2ndLevel> Corresponds => Database.GetAllEntitiesOfType(IfcClassId.IfcRelSpaceBoundary2ndLevel).Select(x => (IfcRelSpaceBoundary2ndLevel)x).Where(x => (x.CorrespondingBoundary.Data == DataEntry.Value && x.CorrespondingBoundary.Value == IfcId));
	}
}
