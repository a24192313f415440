/*
 * Models an IFC relationship that ties one relating library reference to a collection of related
 * object ids stored in an IfcDatabase. The public constructor hashes Name, Description,
 * RelatedObjects and RelatingLibrary, delegates field assignment to the private constructor and
 * then registers the object. Spawn, the string parser, AddCopyTo and RespawnRelationship all
 * create objects through that constructor. The parser fills any unparsable field with a null entry
 * and reports it. SameData and SameContent give shallow equality. DeepHash and DeepEquals give
 * deep equality that can exclude RelatedObjects and include per-object add-ons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>shall associate library information to the related objects or documents.</summary>
	/// <remarks>
	/// Attribute definition
	/// <list type="bullet">
	/// <item><description>RelatingLibrary : Association to the library which associates to the objects or documents.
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
	public sealed class IfcRelAssociatesLibrary : IfcRelAssociates
	{
		/// <summary>Association to the library which associates to the objects or documents.</summary>
		public readonly Entry<IfcId> RelatingLibrary;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelAssociatesLibrary;
		}

		/// <summary>
		/// The hash is computed in the chained call because the base constructor needs it. It
		/// covers the same fields as SameContent and omits GlobalId and OwnerHistory.
		/// </summary>
		public IfcRelAssociatesLibrary(IfcDatabase database, IfcId id, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5,
				relatingLibrary_6, ComputeContentHash(name_3, description_4, relatedObjects_5,
					relatingLibrary_6))
		{
			// Registration runs last, once RelatingLibrary has been set by the private
			// constructor.
			this.AddToDatabase();
		}

		/// <summary>
		/// Only stores fields; objects created here alone would not be registered in the database.
		/// </summary>
		private IfcRelAssociatesLibrary(IfcDatabase database, IfcId id, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6,
			uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4,
			relatedObjects_5, contentHash)
		{
			this.RelatingLibrary = relatingLibrary_6;
		}

		/** Spawn a new object, use from API */
		public static IfcRelAssociatesLibrary Spawn(IfcDatabase db, QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6)
		{
			// A duplicate GlobalId raises an exception. Otherwise the id is MaxIfcId plus one:
			// with a maximum of 99, the new object gets 100.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcRelAssociatesLibrary.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelAssociatesLibrary(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3,
				description_4, relatedObjects_5, relatingLibrary_6);
		}

		/// <summary>
		/// Always constructs and registers the object, returning false alongside it if any field
		/// fell back to a null entry.
		/// </summary>
		public static (bool, IfcBase) TryRelAssociatesLibraryFromIfcString(IfcDatabase database, IfcId id,
			QGuid globalId_1, List<string> data)
		{
			var success = true;
			// Field 0 is skipped because the GlobalId is passed in already parsed. A record too
			// short for a field is read as "$", the STEP unset marker.
			var s_1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s_1, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
					"IfcRelAssociatesLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_1);
				// An unparsable owner history becomes a Null entry with IfcId.Null, so the record
				// can still be built.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			var s_2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> name_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
					"IfcRelAssociatesLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			var s_3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s_3, out Entry<IfcId> description_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
					"IfcRelAssociatesLibrary " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			var s_4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s_4, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
					"IfcRelAssociatesLibrary " + id.ToIfcString() +
					" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_4);
				// The Null fallback keeps an empty collection, so Value is never a null reference
				// here.
				relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			var s_5 = 5 < data.Count ? data[5] : "$";
			// RelatingLibrary is a select value, so parsing it needs the database.
			if (!ImportIO.TrySelectFromIfcString(s_5, database, out Entry<IfcId> relatingLibrary_6))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
					"IfcRelAssociatesLibrary " + id.ToIfcString() +
					" : Cannot parse Entry<SELECT (IfcId)> from " + s_5);
				relatingLibrary_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			return (success,
				new IfcRelAssociatesLibrary(database, id, globalId_1, ownerHistory_2, name_3, description_4,
					relatedObjects_5, relatingLibrary_6));
		}

		public override string ToString()
		{
			// Emits a STEP-style line with attributes in declaration order. OwnerHistory and
			// RelatedObjects use the plain writer; the others use the database-aware select
			// writer.
			return this.IfcId.ToIfcString() + "= IFCRELASSOCIATESLIBRARY(" + GlobalId.ToIfcString() + ","
			       + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + ","
			       + Description.SelectToIfcString(Database) + "," + RelatedObjects.ToIfcString() + ","
			       + RelatingLibrary.SelectToIfcString(Database) + ");";
		}

		public override IfcId GetRelatingObjectId()
		{
			// Data is not checked, so an unset entry returns its stored id, for example IfcId.Null
			// after a parse failure.
			return this.RelatingLibrary.Value;
		}

		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Deferred iteration that yields nothing for an unset or null collection and drops
			// null ids.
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
			// Inherited references are yielded first, then RelatingLibrary when it is set and not
			// null.
			foreach (var id in base.ReferencedIfcIds())
			{
				yield return id;
			}

			if (this.RelatingLibrary.Data == DataEntry.Value)
			{
				var id = this.RelatingLibrary.Value;
				if (!id.IsNull)
				{
					yield return this.RelatingLibrary.Value;
				}
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Remaps this object's id and all references through map, then constructs the copy in
			// other, where the constructor registers it with the original GlobalId.
			var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var ownerHistory_2 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
			var name_3 = ImportExtensions.IfcIdCopy(this.Name, map);
			var description_4 = ImportExtensions.IfcIdCopy(this.Description, map);
			var relatedObjects_5 = ImportExtensions.IfcIdCopy(this.RelatedObjects, map);
			var relatingLibrary_6 = ImportExtensions.IfcIdCopy(this.RelatingLibrary, map);
			var c = new IfcRelAssociatesLibrary(other, id, this.GlobalId, ownerHistory_2, name_3, description_4,
				relatedObjects_5, relatingLibrary_6);
		}

		/// <summary>
		/// Result: IfcId.Null if removed, null if unchanged, otherwise the new replacement id. For
		/// example, RelatedObjects {3,4} with deprecations {4} becomes {3} under a new id.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			var anyLeft = false;
			// With no usable related ids left, the relationship is removed outright.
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
				// Builds a set entry of the ids not deprecated, preserving their order.
				relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value,
					new ReadOnlyCollection<IfcId>(this.RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				anyLeft = true;
			}

			// A missing or deprecated library removes the object even if filtering already
			// happened above.
			if (this.RelatingLibrary.Data != DataEntry.Value || this.RelatingLibrary.Value.IsNull || deprecations.Contains(this.RelatingLibrary.Value))
			{
				this.Database.RemoveObject(this.IfcId);
				return NotIfc.IfcId.Null;
			}

			// If no related id was dropped, the object is left in place.
			if (!anyLeft) return null;
			// Removes the old object, then constructs and registers a replacement with the same
			// attributes, the filtered ids and a new id.
			this.Database.RemoveObject(this.IfcId);
			var newRel = new IfcRelAssociatesLibrary(this.Database, new IfcId(this.Database.MaxIfcId() + 1), GlobalId,
				OwnerHistory, Name, Description, relatedObjects_5, RelatingLibrary);
			return newRel.IfcId;
		}

		public override bool SameData(IIfcBase item)
		{
			// Shallow equality with identity: GlobalId and OwnerHistory plus SameContent.
			if (item is IfcRelAssociatesLibrary other)
				return GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			// RelatedObjects is compared with the set-specific equality; the other fields use
			// Entry equality.
			if (item is IfcRelAssociatesLibrary other)
				return Name == other.Name && Description == other.Description &&
				       RelatedObjects.ContentEqualsExpressSet(other.RelatedObjects) &&
				       RelatingLibrary == other.RelatingLibrary;
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6)
		{
			// Hashes the same fields SameContent compares, in fixed order, and returns the
			// inverted CRC.
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.AddExpressSet(relatedObjects_5);
			crc.Add(relatingLibrary_6);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// Same filtering as GetRelatedObjectIds, returned as a sequence instead of through an
			// iterator.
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
		/// RelatedObjects is hashed only when not called as an add-on. Add-ons stored under this
		/// object's id are folded in as a set hash.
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

			crc.AddDeepHash(Database, RelatingLibrary, addOns);

			// A missing dictionary or key yields a null list for the set hash.
			var myAddOns = addOns == null ? null : addOns.TryGetValue(this.IfcId, out var result) ? result : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Uses the same field order and add-on exclusion as DeepHash, and stops at the first
		/// mismatch.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is not IfcRelAssociatesLibrary other)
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
            if (!Database.DeepEquals(RelatingLibrary, thisAddOns, other.Database, other.RelatingLibrary, itemAddOns))
		        return false;

			// Add-on lists are fetched per side by that side's id before the final set comparison.
			var myAddOns = thisAddOns == null ? null : thisAddOns.TryGetValue(this.IfcId, out var result) ? result : null;
			var othersAddOns = itemAddOns == null ? null : itemAddOns.TryGetValue(other.IfcId, out var result2) ? result2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, other.Database,
				othersAddOns, itemAddOns, true);
		}
	}
}
