/*
 * Holds one space-boundary relationship record in an IfcDatabase. It links a space to an optional
 * building element and a connection geometry, and carries two enum flags. Every record is
 * registered by the public constructor, which first computes a content hash over the fields other
 * than guid and owner history. Spawn reaches that constructor with a fresh id and the string
 * parser with the id it is given. Once stored, the record is written back out by ToString, copied
 * into another database with ids remapped by AddCopyTo, and compared either shallowly through
 * SameData, SameContent and the content hash or deeply across databases through DeepHash and
 * DeepEquals. RespawnRelationship reacts to a set of deprecated ids by deleting the record or
 * rebuilding it.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Ifc2x3 entity IfcRelSpaceBoundary.
	/// </summary>
	public sealed class IfcRelSpaceBoundary : IfcRelConnects
	{
		/// <summary>
		/// GetRelatingObjectId reads this link. RespawnRelationship deletes the record when it is
		/// unset, holds a null id or points at a deprecated id.
		/// </summary>
		public readonly Entry<IfcId> RelatingSpace;
		/// <summary>
		/// Optional link: when unset or null it is left out of GetRelatedObjectIds and
		/// ReferencedIfcIds, and only a set, deprecated value makes RespawnRelationship delete the
		/// record.
		/// </summary>
		public readonly Entry<IfcId> RelatedBuildingElement;
		/// <summary>
		/// When its target is deprecated, RespawnRelationship clears this link and rebuilds the
		/// record instead of deleting it.
		/// </summary>
		public readonly Entry<IfcId> ConnectionGeometry;
		/// <summary>
		/// The two enum entries hold no record ids, so they are never remapped by AddCopyTo or
		/// listed by ReferencedIfcIds; they are written, hashed and compared by value.
		/// </summary>
		public readonly Entry<IfcPhysicalOrVirtualEnum> PhysicalOrVirtualBoundary;
		public readonly Entry<IfcInternalOrExternalEnum> InternalOrExternalBoundary;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelSpaceBoundary;
		}
		/// <summary>
		/// Constructs a new instance of the IfcRelSpaceBoundary.
		/// </summary>
		public IfcRelSpaceBoundary(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, ComputeContentHash(name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9))
		{
			// Registration runs only after the private constructor has set every field and the
			// base has received the content hash. AddCopyTo and RespawnRelationship build records
			// through this constructor without adding them themselves, so this call is what places
			// their new objects in the database.
			AddToDatabase();
		}
		/// <summary>
		/// Constructs a new instance of the IfcRelSpaceBoundary.
		/// </summary>
		private IfcRelSpaceBoundary(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			// Only this class's own links and enums are set here; guid, owner history, name,
			// description and the precomputed hash go to the base constructor.
			RelatingSpace = relatingSpace_5;
			RelatedBuildingElement = relatedBuildingElement_6;
			ConnectionGeometry = connectionGeometry_7;
			PhysicalOrVirtualBoundary = physicalOrVirtualBoundary_8;
			InternalOrExternalBoundary = internalOrExternalBoundary_9;
		}
		/// <summary>
		/// The new id is one above the database's current maximum, e.g. 42 when MaxIfcId() returns
		/// 41. A guid already present throws before anything is built, a check the constructors
		/// themselves do not make.
		/// </summary>
		public static IfcRelSpaceBoundary Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcRelSpaceBoundary.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelSpaceBoundary(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9);
		}
		/// <summary>
		/// Constructs an instance of the IfcRelSpaceBoundary class from a list of strings, which is the typical IFC format.
		/// </summary>
		public static (bool Success, IfcBase Item) TryRelSpaceBoundaryFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			// Reads fields 1 to 8 of data; index 0 is not read here, and the guid arrives already
			// parsed as globalId_1. A field that fails to parse logs an error, clears success and
			// falls back to an unset entry. The record is therefore still constructed and
			// registered under id, and the caller must look at Success to know it is incomplete.
			bool success = true;
			string str;
			str = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(str, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(str, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> relatingSpace_5;
			if (!ImportIO.TryFromIfcString(str, out relatingSpace_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				relatingSpace_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> relatedBuildingElement_6;
			if (!ImportIO.TryFromIfcString(str, out relatedBuildingElement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				relatedBuildingElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// An index past the end of the list is read as "$"; with only 6 strings in data, this
			// field and both enum fields at 7 and 8 are all read that way.
			str = 6 < data.Count ? data[6] : "$";
			Entry<IfcId> connectionGeometry_7;
			if (!ImportIO.TryFromIfcString(str, out connectionGeometry_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				connectionGeometry_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 7 < data.Count ? data[7] : "$";
			Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8;
			if (!ImportIO.TryFromIfcString(str, out physicalOrVirtualBoundary_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcPhysicalOrVirtualEnum> from " + str);
				// The enum fallbacks use their own NULL member, where the id fields use
				// IfcId.Null.
				physicalOrVirtualBoundary_8 = new Entry<IfcPhysicalOrVirtualEnum>(DataEntry.Null, IfcPhysicalOrVirtualEnum.NULL);
			}
			str = 8 < data.Count ? data[8] : "$";
			Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9;
			if (!ImportIO.TryFromIfcString(str, out internalOrExternalBoundary_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelSpaceBoundary " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcInternalOrExternalEnum> from " + str);
				internalOrExternalBoundary_9 = new Entry<IfcInternalOrExternalEnum>(DataEntry.Null, IfcInternalOrExternalEnum.NULL);
			}
			return (success, new IfcRelSpaceBoundary(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9));
		}
		public override string ToString()
		{
			// Writes the record as one STEP-style line in field order. Name and description go
			// through SelectToIfcString with the database, while the other entries format
			// themselves.
			return this.IfcId.ToIfcString() + "= IFCRELSPACEBOUNDARY("
				+ GlobalId.ToIfcString() + ","
				+ OwnerHistory.ToIfcString() + ","
				+ Name.SelectToIfcString(Database) + ","
				+ Description.SelectToIfcString(Database) + ","
				+ RelatingSpace.ToIfcString() + ","
				+ RelatedBuildingElement.ToIfcString() + ","
				+ ConnectionGeometry.ToIfcString() + ","
				+ PhysicalOrVirtualBoundary.ToIfcString() + ","
				+ InternalOrExternalBoundary.ToIfcString()
				+ ");";
		}
		public override IfcId GetRelatingObjectId()
		{
			// Returns the stored value as it stands, without looking at the entry's Data state.
			return RelatingSpace.Value;
		}
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Yields at most one id, and none when the building element is unset or null.
			if (RelatedBuildingElement.Data == DataEntry.Value)
			{
				var id = RelatedBuildingElement.Value;
				if (!id.IsNull)
				yield return RelatedBuildingElement.Value;
			}
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base-class references come first, then space, building element and connection
			// geometry, each only when set and not null.
			foreach (var id in base.ReferencedIfcIds())
			yield return id;
			if (RelatingSpace.Data == DataEntry.Value)
			{
				var id = RelatingSpace.Value;
				if (!id.IsNull)
				yield return RelatingSpace.Value;
			}
			if (RelatedBuildingElement.Data == DataEntry.Value)
			{
				var id = RelatedBuildingElement.Value;
				if (!id.IsNull)
				yield return RelatedBuildingElement.Value;
			}
			if (ConnectionGeometry.Data == DataEntry.Value)
			{
				var id = ConnectionGeometry.Value;
				if (!id.IsNull)
				yield return ConnectionGeometry.Value;
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id-bearing field is translated through map before the copy is built in other.
			// GlobalId and the two enums are carried over unchanged, so the copy keeps the same
			// guid.
			var idCopy = this.IfcId.IfcIdCopy(map);
			var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
			var nameCopy = Name.IfcIdCopy(map);
			var descriptionCopy = Description.IfcIdCopy(map);
			var relatingSpaceCopy = RelatingSpace.IfcIdCopy(map);
			var relatedBuildingElementCopy = RelatedBuildingElement.IfcIdCopy(map);
			var connectionGeometryCopy = ConnectionGeometry.IfcIdCopy(map);
			new IfcRelSpaceBoundary(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, relatingSpaceCopy, relatedBuildingElementCopy, connectionGeometryCopy, PhysicalOrVirtualBoundary, InternalOrExternalBoundary);
		}
		/// <summary>
		/// Returns null when nothing changed and IfcId.Null when the record was deleted. Otherwise
		/// it returns the id of a rebuilt record. A missing or removed space, or a removed building
		/// element, deletes the record. A removed connection geometry only clears that link, and the record
		/// is replaced under a new id that keeps the same guid.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			// Stays false unless the connection geometry is cleared below, and only in that case
			// is the record rebuilt.
			bool TypeNameChange = false;
			Entry<IfcId> ConnectionGeometryChange;
			if (RelatingSpace.Data != DataEntry.Value || RelatingSpace.Value.IsNull || deprecations.Contains(RelatingSpace.Value))
			{
				Database.RemoveObject(this.IfcId);
				return IfcId.Null;
			}
			// Unlike the space, an unset building element does not delete the record; only a set
			// value found in deprecations does.
			if (RelatedBuildingElement.Data == DataEntry.Value && deprecations.Contains(RelatedBuildingElement.Value))
			{
				Database.RemoveObject(this.IfcId);
				return IfcId.Null;
			}
			ConnectionGeometryChange = ConnectionGeometry;
			// The entry is cleared to the unset state, so it is written and hashed as "$".
			if (ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains(ConnectionGeometry.Value))
			{
				TypeNameChange = true;
				ConnectionGeometryChange = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			if (!TypeNameChange) return null;
			// The old record is removed before its replacement is constructed, so the database
			// never holds both records with the same guid at once. The new id comes from MaxIfcId
			// after that removal.
			Database.RemoveObject(this.IfcId);
			return new IfcRelSpaceBoundary(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatingSpace, RelatedBuildingElement, ConnectionGeometryChange, PhysicalOrVirtualBoundary, InternalOrExternalBoundary).IfcId;
		}
		public override bool SameData(IIfcBase item)
		{
			// Requires the same guid and owner history on top of every field SameContent compares.
			if (item is IfcRelSpaceBoundary other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
			return SameContent(other);
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			// Compares the same seven fields that ComputeContentHash folds in, leaving guid and
			// owner history to SameData.
			if (item is IfcRelSpaceBoundary other && Name == other.Name && Description == other.Description && RelatingSpace == other.RelatingSpace && RelatedBuildingElement == other.RelatedBuildingElement && ConnectionGeometry == other.ConnectionGeometry && PhysicalOrVirtualBoundary == other.PhysicalOrVirtualBoundary && InternalOrExternalBoundary == other.InternalOrExternalBoundary)
			return true;
			return false;
		}
		static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSpace_5, Entry<IfcId> relatedBuildingElement_6, Entry<IfcId> connectionGeometry_7, Entry<IfcPhysicalOrVirtualEnum> physicalOrVirtualBoundary_8, Entry<IfcInternalOrExternalEnum> internalOrExternalBoundary_9)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(relatingSpace_5);
			crc32.Add(relatedBuildingElement_6);
			crc32.Add(connectionGeometry_7);
			// Each enum adds its Data byte and adds its value byte only when set. An unset enum
			// therefore hashes the same whatever value it happens to store.
			crc32.Add((byte)physicalOrVirtualBoundary_8.Data);
			if (physicalOrVirtualBoundary_8.Data == DataEntry.Value)
			crc32.Add((byte)physicalOrVirtualBoundary_8.Value);
			crc32.Add((byte)internalOrExternalBoundary_9.Data);
			if (internalOrExternalBoundary_9.Data == DataEntry.Value)
			crc32.Add((byte)internalOrExternalBoundary_9.Value);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Returns no records. The deep comparison below reads every reference whatever
			// callAsAddOn says, unlike IfcRelVoidsElement, which skips its relating element.
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			// Mirrors ComputeContentHash field for field. References go through AddDeepHash with
			// the database and add-on map instead of being added as plain entries.
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, RelatingSpace, addOns);
			crc32.AddDeepHash(Database, RelatedBuildingElement, addOns);
			crc32.AddDeepHash(Database, ConnectionGeometry, addOns);
			crc32.Add((byte)PhysicalOrVirtualBoundary.Data);
			if (PhysicalOrVirtualBoundary.Data == DataEntry.Value)
			crc32.Add((byte)PhysicalOrVirtualBoundary.Value);
			crc32.Add((byte)InternalOrExternalBoundary.Data);
			if (InternalOrExternalBoundary.Data == DataEntry.Value)
			crc32.Add((byte)InternalOrExternalBoundary.Value);
			// The add-on set recorded under this record's id is folded in last; it is null when
			// addOns is null or has no entry for the id.
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> incoming) ? incoming : null), addOns, true));
			return crc32.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Stops at the first difference. References are compared across the two databases,
			// enums by direct equality, and the add-on sets of both records last.
			if (item == null)
			return false;
			if (!(item is IfcRelSpaceBoundary other))
			return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
			return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
			return false;
			if (!Database.DeepEquals(RelatingSpace, thisAddOns, other.Database, other.RelatingSpace, itemAddOns))
			return false;
			if (!Database.DeepEquals(RelatedBuildingElement, thisAddOns, other.Database, other.RelatedBuildingElement, itemAddOns))
			return false;
			if (!Database.DeepEquals(ConnectionGeometry, thisAddOns, other.Database, other.ConnectionGeometry, itemAddOns))
			return false;
			if (PhysicalOrVirtualBoundary != other.PhysicalOrVirtualBoundary)
			return false;
			if (InternalOrExternalBoundary != other.InternalOrExternalBoundary)
			return false;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thatRelatedObjects) ? thatRelatedObjects : null), thisAddOns, other.Database, (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherRelatedObjects) ? otherRelatedObjects : null), itemAddOns, true))
			return false;
			return true;
		}
	}
}
