/*
 * Models a relationship that links one approval to a set of related resource objects, and adds
 * both to the name and description inherited from IfcResourceLevelRelationship. The public
 * constructor and the parser register the object at once. Spawn reuses an existing object with
 * equal content, matched through the CRC content hash, before it allocates a new id. The related
 * objects are treated as a set throughout: in hashing, in SameContent and in deep comparison.
 * AddOnTo attaches this relationship as an add-on to each related object. When DeepHash and
 * DeepEquals are called in add-on mode, they leave the related set out.
 */
#pragma warning disable CA1051, CA1707, CS1591, CS3016

using Obtevia; // QReal
using System; // IEquatable
using System.Collections.Generic; // IEnumerable
using System.Collections.ObjectModel; // ReadOnlyCollection
using System.Linq; // Linq
using System.Threading.Tasks; // Parallel

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcResourceApprovalRelationship : IfcResourceLevelRelationship
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcResourceApprovalRelationship; }

		/// <summary>
		/// May be Null, or it may hold a collection; ReferencedIfcIds and AddOnTo also guard
		/// against a null collection and skip Null ids inside it.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> RelatedResourceObjects;
		public readonly Entry<IfcId> RelatingApproval;

		/// <summary>
		/// Chains to the private constructor so that all four fields are set before AddToDatabase
		/// runs.
		/// </summary>
		public IfcResourceApprovalRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_3, Entry<IfcId> relatingApproval_4)
			: this(database, id, name_1, description_2, relatedResourceObjects_3, relatingApproval_4, ComputeContentHash(name_1, description_2, relatedResourceObjects_3, relatingApproval_4))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Never registers the object itself; Spawn relies on this for its null-database probe.
		/// </summary>
		private IfcResourceApprovalRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_3, Entry<IfcId> relatingApproval_4, uint contentHash)
			: base(database, id, name_1, description_2, contentHash)
		{
			RelatedResourceObjects = relatedResourceObjects_3;
			RelatingApproval = relatingApproval_4;
		}

		public static IfcResourceApprovalRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_3, Entry<IfcId> relatingApproval_4)
		{
			uint contentHash = ComputeContentHash(name_1, description_2, relatedResourceObjects_3, relatingApproval_4);
			var existingIds = db.ExistingIfcId(new IfcResourceApprovalRelationship(database: null, id: IfcId.Null, name_1, description_2, relatedResourceObjects_3, relatingApproval_4, contentHash));
			// If the content matches objects 9 and 15, object 9 is returned and the database is
			// left unchanged.
			if (existingIds != null) return (IfcResourceApprovalRelationship)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			// The new id is the current maximum plus one, and registration follows explicitly
			// because this constructor does not register.
			var obj = new IfcResourceApprovalRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatedResourceObjects_3, relatingApproval_4, contentHash);
			obj.AddToDatabase();
			return obj;
		}

		/// <summary>
		/// Fields are read by position, and a missing position is read as "$". Each failure is
		/// logged and clears ok, but the object is still built and registered with a Null
		/// substitute.
		/// </summary>
		public static (bool, IfcBase) TryResourceApprovalRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string s;
			bool ok = true;
			s = (0 < data.Count)? data[0] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcResourceApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, (IfcId)NotIfc.IfcId.Null); }
			s = (1 < data.Count)? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcResourceApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_2 = new Entry<IfcId>(DataEntry.Null, (IfcId)NotIfc.IfcId.Null); }
			// On a parse failure the set falls back to a Null entry that holds an empty collection
			// rather than a null reference.
			s = (2 < data.Count)? data[2] : "$"; if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_3)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcResourceApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); relatedResourceObjects_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s = (3 < data.Count)? data[3] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingApproval_4)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcResourceApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); relatingApproval_4 = new Entry<IfcId>(DataEntry.Null, (IfcId)NotIfc.IfcId.Null); }
			return (ok, new IfcResourceApprovalRelationship(database, id, name_1, description_2, relatedResourceObjects_3, relatingApproval_4));
		}

		/// <summary>
		/// Name, Description and the related set are written through SelectToIfcString with the
		/// database; RelatingApproval is written as a plain id.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCRESOURCEAPPROVALRELATIONSHIP(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(RelatedResourceObjects, Database) + "," + ImportIO.ToIfcString(RelatingApproval) + ");"; }

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds()) yield return id;
			if (RelatedResourceObjects.Data == DataEntry.Value && RelatedResourceObjects.Value != null) foreach (var id in RelatedResourceObjects.Value.Where(id => !id.IsNull)) yield return id;
			// The approval is yielded only when the entry holds a value and that id is not Null.
			if (RelatingApproval.Data == DataEntry.Value) { var id = RelatingApproval.Value; if (!id.IsNull) yield return RelatingApproval.Value; }
			yield break;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> name_1 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_2 = ImportExtensions.IfcIdCopy(Description, map);
			// The whole collection is translated through map element by element by the collection
			// overload of IfcIdCopy.
			Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_3 = ImportExtensions.IfcIdCopy(RelatedResourceObjects, map);
			Entry<IfcId> relatingApproval_4 = ImportExtensions.IfcIdCopy(RelatingApproval, map);
			new IfcResourceApprovalRelationship(other, id, name_1, description_2, relatedResourceObjects_3, relatingApproval_4);
		}

		public override bool SameData(IIfcBase item) { return SameContent(item); }

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcResourceApprovalRelationship other)
			{
				// The related objects are compared with the set helper rather than with ==, which
				// matches AddExpressSet in ComputeContentHash.
				return Name == other.Name
				 && Description == other.Description
				 && RelatedResourceObjects.ContentEqualsExpressSet(other.RelatedResourceObjects)
				 && RelatingApproval == other.RelatingApproval;
			}
			return false;
		}

		/// <summary>
		/// Covers all four fields that SameContent compares, so objects that are equal in content
		/// produce the same hash for the Spawn lookup.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_3, Entry<IfcId> relatingApproval_4)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_1);
			ImportIO.Add(crc, description_2);
			ImportExtensions.AddExpressSet(crc, relatedResourceObjects_3);
			ImportIO.Add(crc, relatingApproval_4);
			return crc.Inverse;
		}

		/// <summary>
		/// Every related resource object that is not a Null id becomes an owner of this
		/// relationship as an add-on; a Null entry or a null collection yields nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (RelatedResourceObjects.Data == DataEntry.Value && RelatedResourceObjects.Value != null) return RelatedResourceObjects.Value.Where(id => !id.IsNull);
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			// With callAsAddOn true the related set is left out, so two relationships that differ
			// only in their related objects hash alike in that mode.
			if (!callAsAddOn) ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedResourceObjects, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RelatingApproval, addOns);
			// ids is null when addOns is null or has no entry for this id.
			List<IfcId> ids = addOns != null && addOns.TryGetValue(this.IfcId, out ids)? ids : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcResourceApprovalRelationship other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			// Skipped under the same condition as in DeepHash, so equality and hashing stay
			// consistent in add-on mode.
			if (!callAsAddOn) if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedResourceObjects, thisAddOns, other.Database, other.RelatedResourceObjects, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RelatingApproval, thisAddOns, other.Database, other.RelatingApproval, itemAddOns)) return false;
			// Each side's add-on list is looked up under its own id in its own dictionary before
			// the two sets are compared.
			List<IfcId> thisIds = thisAddOns                   != null && thisAddOns                  .TryGetValue(this.IfcId, out thisIds)? thisIds  : null;
			List<IfcId> itemIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemIds)? itemIds : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIds, thisAddOns, other.Database, itemIds, itemAddOns, true);
		}
	}
}
#pragma warning restore CA1051, CA1707, CS1591, CS3016
