/*
 * Models the IFC4 product definition shape entity as an immutable record of name, description and
 * a list of representation ids, all held by the shared base class and stored in an IfcDatabase.
 * Objects enter a database in three ways: by parsing a positional attribute list, by Spawn, which
 * reuses any existing object with equal content, and by the copy methods, which translate ids
 * through a map from source to target ids. A Crc32 content hash built from the three attributes
 * lets the database narrow the candidate duplicates, and SameContent or DeepEquals then decides.
 * The two inverse properties find products and shape aspects that point back at this object by
 * scanning the whole database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using System.Runtime.CompilerServices;
using System.Collections;

namespace NotIfc.Ifc4
{
    public sealed class IfcProductDefinitionShape:IfcProductRepresentation,IIfcProductRepresentationSelect
	{ 
		public override IfcClassId ClassId()
		{ 
			return IfcClassId.IfcProductDefinitionShape;
		}

		/// <summary>
		/// Registers the new object in the database at once, so it suits callers that already know
		/// the id, as the parser and AddCopyTo do.
		/// </summary>
		public IfcProductDefinitionShape(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3) : this(database, id, name_1, description_2, representations_3, ComputeContentHash(name_1, description_2, representations_3)) 
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Skips registration, which lets probe instances be built with a null database and
		/// IfcId.Null, and lets the spawning paths call AddToDatabase themselves after choosing a
		/// fresh id.
		/// </summary>
		private IfcProductDefinitionShape(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, uint contentHash) : base(database, id, name_1, description_2, representations_3, contentHash)
		{
		}

		/// <summary>
		/// Returns an existing equal object instead of adding a duplicate. When several ids match
		/// the probe, the smallest wins, so matches 17 and 9 give object 9. Otherwise the new
		/// object takes MaxIfcId() + 1, so with 41 as the highest id it becomes 42.
		/// </summary>
		public static IfcProductDefinitionShape Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3) 
		{ 
			var contentHash = ComputeContentHash(name_1, description_2, representations_3);
			var existing = db.ExistingIfcId(new IfcProductDefinitionShape(null,IfcId.Null,name_1, description_2, representations_3, contentHash));
			if (existing != null) { return (IfcProductDefinitionShape)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }
			var t = new IfcProductDefinitionShape(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, representations_3, contentHash);
			t.AddToDatabase(); return t;
		}

		/// <summary>
		/// A position missing from data is read as "$". A field that fails to parse reports an
		/// error, clears ok and falls back to a null entry, or an empty id collection for
		/// Representations. The object is still created and registered under the given id.
		/// </summary>
		public static (bool,IfcBase) TryProductDefinitionShapeFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) 
		{ 
			bool ok = true;
			string s;
			s = 0 < data.Count ? data[0] : "$";	if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcProductDefinitionShape " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 1 < data.Count ? data[1] : "$";	if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcProductDefinitionShape " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 2 < data.Count ? data[2] : "$";	if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representations_3)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcProductDefinitionShape " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representations_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			return (ok,new IfcProductDefinitionShape(database, id, name_1, description_2, representations_3)); 
		}


		public override string ToString() 
		{
			// Name and description are written through SelectToIfcString with the database, while
			// Representations is written directly.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCPRODUCTDEFINITIONSHAPE(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(Representations) + ");";
		}
			
		/// <summary>
		/// This type adds no attributes of its own, so the base list of referenced ids is complete.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() 
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every id, this object's own included, is translated through map by IfcIdCopy. The public
		/// constructor then registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{ 
			var i = this.IfcId.IfcIdCopy(map);
			var n = Name.IfcIdCopy(map);
			var d = Description.IfcIdCopy(map);
			var r = Representations.IfcIdCopy(map);
			new IfcProductDefinitionShape(other, i, n, d, r);
		}

		/// <summary>
		/// A source object whose id is already in map is skipped, so it is copied at most once per
		/// map. Referenced objects are spawned first so that the hash and the probe are built from
		/// target ids.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				var t = Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var u = Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var v = Representations.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(t, u, v);
				var existing = target.ExistingIfcId(new IfcProductDefinitionShape(null,IfcId.Null,t, u, v,contentHash));
				// Candidates that share the content hash are tried in ascending id order, and the
				// first one that is also deep-equal, add-ons included, is reused.
				if (existing != null)
				{ 
					foreach (var x in existing.OrderBy(x => x.Id)) 
					{ 
						var ex = (IfcProductDefinitionShape)target.GetObject(x);
						if (DeepEquals(thisAddOns, ex, targetAddOns, false))
						{ 
							map.Add(this.IfcId, x);
							return;
						}
					}
				}
				// When no candidate matches, the copy is created at the next free id in target.
				var r = new IfcProductDefinitionShape(target, new IfcId(target.MaxIfcId() + 1), t , u , v , contentHash);
				r.AddToDatabase();
				// The mapping is recorded before the add-ons are spawned, so any lookup of this id
				// during that step finds the new copy.
				map.Add(this.IfcId, r.IfcId);
				// Each add-on of this object in the source is spawned into target and hooked to
				// the new id. Add-on ids that do not resolve to an object are skipped.
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
				{
					if (addOns != null)
					{
						foreach (var a in addOns.Select(id => this.Database.GetObject(id)).Where(x => x != null))
						{
							a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, r.IfcId);
						}
					}
				}
			}
		}
		
        /// <summary>
        /// This type attaches nothing when it is spawned as another object's add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{ 
		}
		
		/// <summary>
		/// This type holds no data beyond its content, so the two comparisons are the same.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// This is a shallow comparison. Names and descriptions must be identical entries, so their
		/// referenced ids must match, and the representation lists are compared element by element.
		/// Because the class is sealed, the type test alone fixes the exact type.
		/// </summary>
		public override bool SameContent(IIfcBase item) 
		{ 
			if (item is IfcProductDefinitionShape i)
			{
				if (this.Name == i.Name)
				{
					if (this.Description == i.Description)
					{
						if (this.Representations.ContentEquals(i.Representations))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hashes the three entries in attribute order. Equal attributes give equal hashes, but an
		/// equal hash only marks a candidate.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3) 
		{ 
			var t = new Crc32();
			t.Add(name_1);
			t.Add(description_2);
			t.Add(representations_3);
			return t.Inverse;
		}

		/// <summary>
		/// This type is never an add-on of another object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Each reference is hashed through its target object by AddDeepHash rather than by its id.
		/// The hash of this object's add-on set is folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{ 
			var c = new Crc32();
			c.AddDeepHash(this.Database, this.Name, addOns);
			c.AddDeepHash(this.Database, this.Description, addOns);
			c.AddDeepHash(this.Database, this.Representations, addOns);
			var aId = addOns != null && addOns.TryGetValue(this.IfcId, out var l) ? l : null; c.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, aId, addOns, true));
			return c.Inverse; 
		}

		/// <summary>
		/// Compares attribute by attribute across the two databases and returns at the first
		/// difference. It then compares the two add-on sets, each looked up by its own object's id.
		/// A missing dictionary or entry is passed as null.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{ 
			if (item == null) { return false; }

			var i = item as IfcProductDefinitionShape;
			if (i == null) { return false; } 

			if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, i.Database, i.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, i.Database, i.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Representations, thisAddOns, i.Database, i.Representations, itemAddOns)) { return false; }

			var aId = ((thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out var l)) ? l : null;
			var aI = ((itemAddOns != null) && itemAddOns.TryGetValue(i.IfcId, out var m)) ? m : null;
			return (SharedDeepComparison.DeepEqualsExpressSet(this.Database, aId, thisAddOns, i.Database, aI, itemAddOns, true));
		}		

		/// <summary>
		/// This inverse lookup scans every IfcProduct on each enumeration and keeps those whose
		/// Representation is set and equals this id.
		/// </summary>
		public IEnumerable<IfcProduct> ShapeOfProduct => Database.GetAllEntitiesOfType(IfcClassId.IfcProduct).Select(x => (IfcProduct)x).Where(x => (x.Representation.Data == DataEntry.Value && x.Representation.Value == this.IfcId));

		/// <summary>
		/// Runs the same kind of scan over shape aspects whose PartOfProductDefinitionShape is set
		/// and points here.
		/// </summary>
		public IEnumerable<IfcShapeAspect> HasShapeAspects => Database.GetAllEntitiesOfType(IfcClassId.IfcShapeAspect).Select(x => (IfcShapeAspect)x).Where(x => (x.PartOfProductDefinitionShape.Data == DataEntry.Value && x.PartOfProductDefinitionShape.Value == this.IfcId));
	}
}
