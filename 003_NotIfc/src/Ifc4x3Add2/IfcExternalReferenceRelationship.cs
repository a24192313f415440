/*
 * Links one reference (RelatingReference) to a set of resource objects, on top of the name and
 * description kept by its base. The public constructor registers each object at once, and both
 * parsing and AddCopyTo use it. Spawn reuses an existing entity with equal content or allocates
 * the next free id. The private constructor builds unregistered objects, including the lookup
 * probe. A CRC32 content hash over the four attributes drives that lookup, while DeepHash and
 * DeepEquals compare through referenced entities and attached add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Collections.ObjectModel;
namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcExternalReferenceRelationship
		:
		IfcResourceLevelRelationship	
	{
		#region Constructor
		public readonly Entry<IfcId> RelatingReference;
		/// <summary>
		/// AddOnTo returns the non-null ids of this set, so this relationship counts as an add-on
		/// of each target.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> RelatedResourceObjects;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcExternalReferenceRelationship;
		}
		
		/// <summary>
		/// Computes the content hash from the arguments and then adds the finished object to
		/// database, so every call inserts an entity.
		/// </summary>
		public IfcExternalReferenceRelationship(
			IfcDatabase database,
			IfcId id,
			Entry<IfcId> name_1,
			Entry<IfcId> description_2,
			Entry<IfcId> relatingReference_3,
			Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4
		) : this(database, id, name_1, description_2, relatingReference_3, relatedResourceObjects_4, ComputeContentHash(name_1, description_2, relatingReference_3, relatedResourceObjects_4))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Builds without registering; Spawn uses it with a null database and a null id as a probe
		/// for the content lookup.
		/// </summary>
		private IfcExternalReferenceRelationship(
			IfcDatabase database,
			IfcId id,
			Entry<IfcId> name_1,
			Entry<IfcId> description_2,
			Entry<IfcId> relatingReference_3,
			Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4,
			uint contentHash
		) : base(database, id, name_1, description_2, contentHash)
		{
			RelatingReference = relatingReference_3;
			RelatedResourceObjects = relatedResourceObjects_4;
		}
		
		public static IfcExternalReferenceRelationship Spawn(
			IfcDatabase db,
			Entry<IfcId> name_1,
			Entry<IfcId> description_2,
			Entry<IfcId> relatingReference_3,
			Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4
		)
		{
			var contentHash = ComputeContentHash(name_1, description_2, relatingReference_3, relatedResourceObjects_4);
			var candidates = db.ExistingIfcId(new IfcExternalReferenceRelationship(null, IfcId.Null, name_1, description_2, relatingReference_3, relatedResourceObjects_4, contentHash));
			// When several entities match, the smallest id wins, so repeated Spawn calls with
			// equal content keep returning the same entity.
			if (candidates != null) return (IfcExternalReferenceRelationship)db.GetObject(new IfcId(candidates.Select(x=>x.Id).Min()));
			// A new id is one past the largest in use; for example, a MaxIfcId() of 41 gives id
			// 42.
			var inst = new IfcExternalReferenceRelationship(db, new IfcId(db.MaxIfcId()+1), name_1, description_2, relatingReference_3, relatedResourceObjects_4, contentHash);
			inst.AddToDatabase();
			return inst;
		}
		
		public static (bool success, IfcBase value) TryExternalReferenceRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			string token;
			var success = true;
			// A missing trailing token is read as "$", so a short argument list is parsed as unset
			// attributes instead of indexing past the end.
			token = data.Count>0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> name_1))
			{
				success = false;
				// On a parse error the problem is reported, success is cleared and a Null entry is
				// substituted, so parsing goes on and still yields a registered object.
				Messages.Handle(Messages.Type.Error, "IfcExternalReferenceRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				name_1 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
			}
			token = data.Count>1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> description_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalReferenceRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				description_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
			}
			token = data.Count>2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> relatingReference_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalReferenceRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				relatingReference_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
			}
			token = data.Count>3 ? data[3] : "$";
			if (!ImportIO.TrySelectFromIfcString(token, database, out Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcExternalReferenceRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + token);
				// Falls back to ImportIO.EmptyIfcIdCollection rather than null, so later reads of
				// Value get a collection.
				relatedResourceObjects_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
			}
			return (success, new IfcExternalReferenceRelationship(database, id, name_1, description_2, relatingReference_3, relatedResourceObjects_4));
		}
		#endregion
		
		#region Methods
		public override string ToString()
		{
			// Writes one STEP-style line with the attributes in declaration order;
			// RelatingReference goes through ToIfcString, while the other three use the
			// database-aware select form.
			return
				ImportIO.ToIfcString(IfcId) + "= IFCEXTERNALREFERENCERELATIONSHIP(" +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.ToIfcString(RelatingReference) + "," +
				ImportIO.SelectToIfcString(RelatedResourceObjects, Database) +
				");";
		}
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var r in base.ReferencedIfcIds()) yield return r;
			if (RelatingReference.Data == DataEntry.Value && !RelatingReference.Value.IsNull) yield return RelatingReference.Value;
			// The set is walked element by element and null ids are dropped; a null collection
			// yields nothing.
			if (RelatedResourceObjects.Data == DataEntry.Value && RelatedResourceObjects.Value != null) foreach (var r in RelatedResourceObjects.Value.Where(id => !id.IsNull)) yield return r;
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, this entity's own included, is translated through map before the
			// registering constructor adds the copy to other.
			var ifcId = SharedExtensions.IfcIdCopy(IfcId, map);
			var name_1 = ImportExtensions.IfcIdCopy(Name, map); 
			var description_2 = ImportExtensions.IfcIdCopy(Description, map); 
			var relatingReference_3 = ImportExtensions.IfcIdCopy(RelatingReference, map); 
			var relatedResourceObjects_4 = ImportExtensions.IfcIdCopy(RelatedResourceObjects, map); 
			new IfcExternalReferenceRelationship(other, ifcId, name_1, description_2, relatingReference_3, relatedResourceObjects_4);
		}
		
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var inst = item as IfcExternalReferenceRelationship;
			if (inst == null) return false;
			if (Name != inst.Name) return false;
			if (Description != inst.Description) return false;
			if (RelatingReference != inst.RelatingReference) return false;
			// Scalar attributes are compared with Entry inequality first; the set comparison runs
			// last.
			return ImportExtensions.ContentEqualsExpressSet(RelatedResourceObjects, inst.RelatedResourceObjects);
		}
		
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingReference_3, Entry<ReadOnlyCollection<IfcId>> relatedResourceObjects_4)
		{
			// The attributes are fed in a fixed order, and both constructors and Spawn's probe get
			// their hash from this method, so equal arguments give equal hashes.
			var crc = new Crc32();
			ImportIO.Add(crc, name_1);
			ImportIO.Add(crc, description_2);
			ImportIO.Add(crc, relatingReference_3);
			ImportExtensions.AddExpressSet(crc, relatedResourceObjects_4);
			return crc.Inverse;
		}
		
		// AddOn
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (RelatedResourceObjects.Data == DataEntry.Value && RelatedResourceObjects.Value != null) return RelatedResourceObjects.Value.Where(id => !id.IsNull);
			return Enumerable.Empty<IfcId>();
		}
		
		#region Deep
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RelatingReference, addOns);
			// When called as an add-on, the related set, which holds the objects this relationship
			// attaches to, is left out of the hash.
			if (!callAsAddOn) ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedResourceObjects, addOns);
			// Add-ons listed under this id are hashed as a set and folded in; a null map, or no
			// entry in it, passes null.
			var l = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOn) ? addOn : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, l, addOns, true));
			return crc.Inverse;
		}
		
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var s = item as IfcExternalReferenceRelationship;
			if (s == null) return false;

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, s.Database, s.Name, itemAddOns)) return false; 
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, s.Database, s.Description, itemAddOns)) return false; 
			if (!ImportDeepComparison.DeepEquals(Database, RelatingReference, thisAddOns, s.Database, s.RelatingReference, itemAddOns)) return false; 
			if (!callAsAddOn)
			{ 
				// Skipped under callAsAddOn, as in DeepHash, so the two stay consistent.
				if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedResourceObjects, thisAddOns, s.Database, s.RelatedResourceObjects, itemAddOns)) return false; 
			} 
			var thisL = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddon) ? thisAddon : null;
			var itemL = itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out List<IfcId> itemAddon) ? itemAddon : null;
			// Each side's add-on list is looked up by that side's own id and the lists are
			// compared as sets.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisL, thisAddOns, s.Database, itemL, itemAddOns, true);
		}
		#endregion
		#endregion
	}
}
