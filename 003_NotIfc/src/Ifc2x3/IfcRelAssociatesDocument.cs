/*
 * Models an IFC relationship that ties one relating document reference to a collection of related
 * object ids, all held in an IfcDatabase. Every object is built through the public constructor. It
 * hashes Name, Description, RelatedObjects and RelatingDocument, chains to the private constructor
 * and then registers the object with AddToDatabase. Spawn, the string parser, AddCopyTo and
 * RespawnRelationship all go through that path. The parser reads record fields 1 to 5 and replaces
 * any field it cannot parse with a null entry. Shallow comparison works through SameData and
 * SameContent, and deep comparison through DeepHash and DeepEquals, with RelatedObjects handled by
 * the set-specific helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>shall associate documents to the related objects or documents.</summary>
	/// <remarks>
	/// Attribute definition
	/// <list type="bullet">
	/// <item><description>RelatingDocument : Association to the document which associates to the objects or documents.
	/// </description></item>
	/// </list>
	/// Inherited Attributes
	/// <list type="bullet">
	/// <item><description>GlobalId : Globally Unique Identifier
	/// <i>Assignment of an ifc Globally Unique Identifier to an entity instance, primarily used to exchange information
	/// about individual occurrences across applications.
	/// </i></description></item>
	/// <item><description>OwnerHistory : Owner History
	/// <i>Provides the information about the person and application that created, modified, or deleted the IfcRoot, over
	/// time. If not set, information not available.
	/// </i></description></item>
	/// <item><description>Name : Name
	/// <i>Optional name that might be used for identification of this occurrence of a object. The other identifiers for the
	/// identification of the occurrence of the object are given by the GlobalId and by the ObjectType.
	/// </i></description></item>
	/// <item><description>Description : Description
	/// <i>Optional description, provided for exchanging informal comments.
	/// </i></description></item>
	/// <item><description>RelatedObjects : References to objects or documents to which the document is associated.
	/// </description></item>
	/// </list>
	/// </remarks>
	public sealed class IfcRelAssociatesDocument : IfcRelAssociates
	{
		/// <summary>Association to the document which associates to the objects or documents.</summary>
		public readonly Entry<IfcId> RelatingDocument;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelAssociatesDocument;
		}

		/// <summary>
		/// The content hash must exist before the base constructor runs, so it is computed in the
		/// chained call. GlobalId and OwnerHistory are left out of it, matching SameContent.
		/// </summary>
		public IfcRelAssociatesDocument(IfcDatabase database, IfcId id, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5,
				relatingDocument_6, ComputeContentHash(name_3, description_4, relatedObjects_5,
					relatingDocument_6))
		{
			// Registration happens only after the private constructor has assigned
			// RelatingDocument, so the database receives a fully populated object.
			this.AddToDatabase();
		}

		/// <summary>
		/// Assigns fields only and never registers, so calling it directly would leave the object
		/// outside the database.
		/// </summary>
		private IfcRelAssociatesDocument(IfcDatabase database, IfcId id, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6,
			uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4,
			relatedObjects_5, contentHash)
		{
			this.RelatingDocument = relatingDocument_6;
		}

		/** Spawn a new object, use from API */
		public static IfcRelAssociatesDocument Spawn(IfcDatabase db, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6)
		{
			// A GlobalId already present in the database is rejected. Otherwise the new id is one
			// above the current maximum: with MaxIfcId 41 the object gets 42.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcRelAssociatesDocument.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelAssociatesDocument(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3,
				description_4, relatedObjects_5, relatingDocument_6);
		}

		/// <summary>
		/// The object is built and registered even when fields fail to parse. The returned flag is
		/// false if any field failed, and each failure is reported through Messages.
		/// </summary>
		public static (bool, IfcBase) TryRelAssociatesDocumentFromIfcString(IfcDatabase database, IfcId id,
			QGuid globalId_1, List<string> data)
		{
			var success = true;
			// Index 0 is not read here, because the GlobalId arrives already parsed. A missing
			// trailing field is treated as "$", the STEP unset marker.
			var s_1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s_1, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
					"IfcRelAssociatesDocument " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_1);
				// A field that fails to parse becomes a Null entry, so construction can still go
				// ahead.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			var s_2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
					"IfcRelAssociatesDocument " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			var s_3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s_3, out Entry<IfcId> description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
					"IfcRelAssociatesDocument " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			var s_4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s_4, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
					"IfcRelAssociatesDocument " + id.ToIfcString() +
					" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_4);
				// The Null fallback still carries an empty collection instead of a null reference.
				relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			var s_5 = 5 < data.Count ? data[5] : "$";
			// The relating document is parsed as a select value, which needs the database, unlike
			// the plain id fields above.
			if (!ImportIO.TrySelectFromIfcString(s_5, database, out Entry<IfcId> relatingDocument_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
					"IfcRelAssociatesDocument " + id.ToIfcString() +
					" : Cannot parse Entry<SELECT (IfcId)> from " + s_5);
				relatingDocument_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			return (success,
				new IfcRelAssociatesDocument(database, id, globalId_1, ownerHistory_2, name_3, description_4,
					relatedObjects_5, relatingDocument_6));
		}

		public override string ToString()
		{
			// Writes the entity as a STEP-style "#id= IFCRELASSOCIATESDOCUMENT(...);" line in
			// attribute order. Name, Description and RelatingDocument go through the
			// database-aware select writer.
			return this.IfcId.ToIfcString() + "= IFCRELASSOCIATESDOCUMENT(" + GlobalId.ToIfcString() + ","
			       + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + ","
			       + Description.SelectToIfcString(Database) + "," + RelatedObjects.ToIfcString() + ","
			       + RelatingDocument.SelectToIfcString(Database) + ");";
		}

		public override IfcId GetRelatingObjectId()
		{
			// Returns Value without checking Data, so an unset entry yields whatever id it holds,
			// such as IfcId.Null from the parser fallback.
			return this.RelatingDocument.Value;
		}

		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Lazy iterator. It yields nothing when RelatedObjects is unset or its collection is
			// null, and it skips null ids.
			if (this.RelatedObjects.Data == DataEntry.Value)
			{
				if (this.RelatedObjects.Value != null)
				{
					foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull))
					{
						yield return id;
					}
				}
			}
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base references come first. RelatingDocument is appended only when it is set and not
			// null.
			foreach (var id in base.ReferencedIfcIds())
			{
				yield return id;
			}

			if (this.RelatingDocument.Data == DataEntry.Value)
			{
				var id = this.RelatingDocument.Value;
				if (!id.IsNull)
				{
					yield return this.RelatingDocument.Value;
				}
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The own id and every reference are translated through map. The result is constructed
			// in other, where the constructor registers it, and GlobalId is carried over
			// unchanged.
			var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var ownerHistory_2 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
			var name_3 = ImportExtensions.IfcIdCopy(this.Name, map);
			var description_4 = ImportExtensions.IfcIdCopy(this.Description, map);
			var relatedObjects_5 = ImportExtensions.IfcIdCopy(this.RelatedObjects, map);
			var relatingDocument_6 = ImportExtensions.IfcIdCopy(this.RelatingDocument, map);
			var c = new IfcRelAssociatesDocument(other, id, this.GlobalId, ownerHistory_2, name_3, description_4,
				relatedObjects_5, relatingDocument_6);
		}

		/// <summary>
		/// Returns IfcId.Null when the relationship is removed, null when nothing changed, or the
		/// id of a rebuilt replacement. With RelatedObjects {5,6,7} and deprecations {6}, it is
		/// rebuilt with {5,7}; with deprecations {5,6,7}, it is removed.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			var anyLeft = false;
			// Unset, null, empty or fully deprecated related objects leave nothing to relate, so
			// the object is removed.
			if (this.RelatedObjects.Data != DataEntry.Value || this.RelatedObjects.Value == null
			                                                || this.RelatedObjects.Value.Count == 0
			                                                || this.RelatedObjects.Value.All(id => deprecations.Contains(id)))
			{
				this.Database.RemoveObject(this.IfcId);
				return NotIfc.IfcId.Null;
			}

			var relatedObjects_5 = this.RelatedObjects;
			// Any of the ids was dropped?
			if (this.RelatedObjects.Value.Any(id => deprecations.Contains(id)))
			{
				// Only the surviving ids are kept, in their original order, under a set Value
				// entry.
				relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value,
					new ReadOnlyCollection<IfcId>(this.RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				anyLeft = true;
			}

			// The relating check comes after filtering, but a missing or deprecated document still
			// removes the object, even when a filtered list was prepared.
			if (this.RelatingDocument.Data != DataEntry.Value || this.RelatingDocument.Value.IsNull || deprecations.Contains(this.RelatingDocument.Value))
			{
				this.Database.RemoveObject(this.IfcId);
				return NotIfc.IfcId.Null;
			}

			// Nothing was filtered, so the existing object stays as it is.
			if (!anyLeft) return null;
			// The old object is removed before its replacement, which has the same GlobalId and
			// attributes but a new id one above the maximum, is constructed and registered.
			this.Database.RemoveObject(this.IfcId);
			var newRel = new IfcRelAssociatesDocument(this.Database, new IfcId(this.Database.MaxIfcId() + 1), GlobalId,
				OwnerHistory, Name, Description, relatedObjects_5, RelatingDocument);
			return newRel.IfcId;
		}

		public override bool SameData(IIfcBase item)
		{
			// Adds GlobalId and OwnerHistory on top of the content checks.
			if (item is IfcRelAssociatesDocument other)
				return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			// These are the same four fields that ComputeContentHash covers, so equal content
			// gives equal hashes.
			if (item is IfcRelAssociatesDocument other)
				return Name == other.Name && Description == other.Description &&
				       RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects) &&
				       RelatingDocument == other.RelatingDocument;
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6)
		{
			// Fields are fed in a fixed order; RelatedObjects goes through the set-specific adder.
			// The inverted CRC is returned.
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.AddExpressSet(relatedObjects_5);
			crc.Add(relatingDocument_6);
			return crc.Inverse;
		}

		/// <summary>
		/// Holds the same ids as GetRelatedObjectIds, but returns a filtered sequence or an empty
		/// one instead of being an iterator.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (RelatedObjects.Data == DataEntry.Value)
			{
				if (RelatedObjects.Value != null)
				{
					return RelatedObjects.Value.Where(id => !id.IsNull);
				}
			}

			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// When called as an add-on, RelatedObjects is left out. The add-ons recorded under this
		/// object's id are then hashed as a set and mixed in.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			if (!callAsAddOn)
			{
				crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
			}

			crc.AddDeepHash(Database, RelatingDocument, addOns);

			// A null dictionary or a missing key both give a null add-on list.
			var myAddOns = addOns == null ? null : addOns.TryGetValue(this.IfcId, out var result) ? result : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash: the same fields are checked in the same order, with the same add-on
		/// exclusion, and the method returns false at the first mismatch.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is not IfcRelAssociatesDocument other)
				return false;

            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
		        return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
		        return false;
            if (!callAsAddOn)
            {
                if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns))
		            return false;
            }
            if (!Database.DeepEquals(RelatingDocument, thisAddOns, other.Database, other.RelatingDocument, itemAddOns))
		        return false;

			// Each side's add-ons are looked up in its own dictionary under its own id, then
			// compared as sets.
			var myAddOns = thisAddOns == null ? null : thisAddOns.TryGetValue(this.IfcId, out var result) ? result : null;
			var othersAddOns = itemAddOns == null ? null : itemAddOns.TryGetValue(other.IfcId, out var result2) ? result2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, other.Database,
				othersAddOns, itemAddOns, true);
		}
	}
}
