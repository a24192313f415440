/*
 * Extends the polygonal face with a list of inner integer index lists. Its public constructor
 * hashes both attributes and chains through a private constructor into the base's protected one,
 * so AddToDatabase runs only once. Spawn, parsing, writing and copying follow the base pattern,
 * with the inner lists added throughout. The comparison and hash overrides cover both attributes,
 * and the deep variants also fold in this object's add-on set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcIndexedPolygonalFaceWithVoids : IfcIndexedPolygonalFace
    {

		/// <summary>
		/// Each element is a separate list of integer indices, parsed and written as a nested
		/// collection.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> InnerCoordIndices ;

		
        public override IfcClassId ClassId() { return IfcClassId.IfcIndexedPolygonalFaceWithVoids; }

		public IfcIndexedPolygonalFaceWithVoids(IfcDatabase database, IfcId id, 
				Entry<ReadOnlyCollection<int>> coordIndex_1, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> innerCoordIndices_2)
			: this (database, id, coordIndex_1, innerCoordIndices_2, ComputeContentHash(coordIndex_1, innerCoordIndices_2)) 
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// This constructor does not register the object. Spawn relies on that for its detached
		/// probe and registers the new object itself afterwards.
		/// </summary>
		IfcIndexedPolygonalFaceWithVoids(IfcDatabase database, IfcId id, 
				Entry<ReadOnlyCollection<int>> coordIndex_1, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> innerCoordIndices_2, 
				uint contentHash)
			: base(database, id, coordIndex_1, contentHash)
		{
			InnerCoordIndices = innerCoordIndices_2;
		}
		
		public static IfcIndexedPolygonalFaceWithVoids Spawn(IfcDatabase db, 
				Entry<ReadOnlyCollection<int>> coordIndex_1, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> innerCoordIndices_2)
		{
			var contentHash = ComputeContentHash(coordIndex_1, innerCoordIndices_2);
			var existing = db.ExistingIfcId(new IfcIndexedPolygonalFaceWithVoids(null, IfcId.Null, coordIndex_1, innerCoordIndices_2, contentHash));
			// When matches exist, the one with the smallest id is returned instead of creating a
			// new object.
			if (existing != null) return (IfcIndexedPolygonalFaceWithVoids)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
			var s = new IfcIndexedPolygonalFaceWithVoids(db, new IfcId(db.MaxIfcId()+1), coordIndex_1, innerCoordIndices_2, contentHash);
			s.AddToDatabase();
			return s;
		}

		/// <summary>
		/// Parameters default to "$" when absent. A failure on the inner lists substitutes an empty
		/// nested collection marked Null, and the object is still created.
		/// </summary>
		public static (bool, IfcBase) TryIndexedPolygonalFaceWithVoidsFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string s;
			bool ok = true;

		s = 0 < data.Count ? data[0] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<int>> coordIndex_1))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, "IfcIndexedPolygonalFaceWithVoids " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s);
			coordIndex_1 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
		}
		s = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> innerCoordIndices_2))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, "IfcIndexedPolygonalFaceWithVoids " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> from " + s);
			innerCoordIndices_2 = new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, ImportIO.EmptyInt32CollectionCollection);
		}

			return (ok, new IfcIndexedPolygonalFaceWithVoids(database, id, coordIndex_1, innerCoordIndices_2));
		}
		
		public override string ToString()
        { 
            // The output order matches the parser's indices, with the outer list first and the
            // inner lists second.
            return this.IfcId.ToIfcString() + "= IFCINDEXEDPOLYGONALFACEWITHVOIDS(" 
			 + CoordIndex.ToIfcString()+","
			 + InnerCoordIndices.ToIfcString()+");";
        }
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
        {
        // Both attributes are integer lists, so no ids are referenced.
        yield break; 
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = this.IfcId.IfcIdCopy(map);
			var CoordIndex_1 = CoordIndex;
			var InnerCoordIndices_2 = InnerCoordIndices;
						// Neither attribute holds ids, so only the object's own id goes through
						// map.
						var obj = new IfcIndexedPolygonalFaceWithVoids(other, 
				newId,
				CoordIndex_1,
				InnerCoordIndices_2);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			// Because this class is sealed, the is test alone restricts equality to this exact
			// type. The base version rejects this type through its ClassId check, so the two
			// classes never compare equal in either direction.
			if (!(item is IfcIndexedPolygonalFaceWithVoids o)) return false;
			if (!CoordIndex.ContentEquals(o.CoordIndex)) return false;
			if (!InnerCoordIndices.ContentEquals(o.InnerCoordIndices)) return false;
			return true;
		}
		
		/// <summary>
		/// This static method is private to this class and is separate from the base one. It is
		/// what the constructors here use, so the hash covers both attributes.
		/// </summary>
		private static uint ComputeContentHash(Entry<ReadOnlyCollection<int>> CoordIndex_1, Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> InnerCoordIndices_2)
    	{
			var c = new Crc32();
			c.Add(CoordIndex_1);
			c.Add(InnerCoordIndices_2);
			return c.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Both integer lists are added directly, followed by the hash of any add-on list
		/// registered for this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var c = new Crc32();
			c.Add(CoordIndex);
			c.Add(InnerCoordIndices);
			var selfAddOn = (addOns != null && addOns.TryGetValue(IfcId, out var selfL)) ? selfL : null;
			c.Add(Database.DeepHashExpressSet(selfAddOn, addOns, true));

			return c.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			// The checks follow the same order as DeepHash: the outer indices, then the inner
			// lists, then the add-on sets.
			if (item is not IfcIndexedPolygonalFaceWithVoids o) return false;
			if (!CoordIndex.ContentEquals(o.CoordIndex)) return false;
			if (!InnerCoordIndices.ContentEquals(o.InnerCoordIndices)) return false;
			var selfAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var selfL)) ? selfL : null;
			var otherItemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherItemL)) ? otherItemL : null;
			return Database.DeepEqualsExpressSet(selfAddOn, thisAddOns, o.Database, otherItemAddOn, itemAddOns, true);
		}
    }
}
