/*
 * Holds a polygonal face given as a list of integer coordinate indices. Creation, parsing,
 * writing, copying and hashing follow the same pattern as the other indexed records. The class is
 * not sealed and exposes a non-registering protected constructor, so a subclass can pass its own
 * content hash through. Two computed properties find the objects that point at this face by
 * scanning every entity of the relevant type in the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcIndexedPolygonalFace : IfcTessellatedItem
    {

		/// <summary>
		/// These are plain integers rather than ids, so ReferencedIfcIds yields nothing and
		/// AddCopyTo copies the list unchanged.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<int>> CoordIndex ;

		
        public override IfcClassId ClassId() { return IfcClassId.IfcIndexedPolygonalFace; }

		public IfcIndexedPolygonalFace(IfcDatabase database, IfcId id, 
				Entry<ReadOnlyCollection<int>> coordIndex_1)
			: this (database, id, coordIndex_1, ComputeContentHash(coordIndex_1)) 
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// A subclass chains here so that registration happens only once, in its own constructor,
		/// with its own hash. Going through the public constructor instead would register the
		/// object before the subclass fields are set.
		/// </summary>
		protected IfcIndexedPolygonalFace(IfcDatabase database, IfcId id, 
				Entry<ReadOnlyCollection<int>> coordIndex_1, 
				uint contentHash)
			: base(database, id, contentHash)
		{
			CoordIndex = coordIndex_1;
		}
		
		public static IfcIndexedPolygonalFace Spawn(IfcDatabase db, 
				Entry<ReadOnlyCollection<int>> coordIndex_1)
		{
			var contentHash = ComputeContentHash(coordIndex_1);
			// The probe has no database and a null id. An existing match returns the lowest id;
			// otherwise a new object gets the maximum id plus 1.
			var existing = db.ExistingIfcId(new IfcIndexedPolygonalFace(null, IfcId.Null, coordIndex_1, contentHash));
			if (existing != null) return (IfcIndexedPolygonalFace)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
			var s = new IfcIndexedPolygonalFace(db, new IfcId(db.MaxIfcId()+1), coordIndex_1, contentHash);
			s.AddToDatabase();
			return s;
		}

		public static (bool, IfcBase) TryIndexedPolygonalFaceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string s;
			bool ok = true;

		// A missing parameter is read as "$". A failed parse still yields a registered object,
		// built with an empty, Null-marked index list.
		s = 0 < data.Count ? data[0] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<int>> coordIndex_1))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, "IfcIndexedPolygonalFace " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + s);
			coordIndex_1 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
		}

			return (ok, new IfcIndexedPolygonalFace(database, id, coordIndex_1));
		}
		
		public override string ToString()
        { 
            return this.IfcId.ToIfcString() + "= IFCINDEXEDPOLYGONALFACE(" 
			 + CoordIndex.ToIfcString() +");";
        }
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
        {
        // Coordinate indices hold no object references.
        yield break; 
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = this.IfcId.IfcIdCopy(map);
			var CoordIndex_1 = CoordIndex;
						var obj = new IfcIndexedPolygonalFace(other, 
				newId,
				CoordIndex_1);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is null) return false;
			if (!(item is IfcIndexedPolygonalFace o)) return false;
			// A subclass instance passes the is test, but its ClassId differs, so a face with
			// voids never equals a plain face here.
			if (IfcClassId.IfcIndexedPolygonalFace != o.ClassId()) return false;
			if (!CoordIndex.ContentEquals(o.CoordIndex)) return false;
			return true;
		}
		
		private static uint ComputeContentHash(Entry<ReadOnlyCollection<int>> CoordIndex_1)
    	{
			var c = new Crc32();
			c.Add(CoordIndex_1);
			return c.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// CoordIndex is added directly because it has nothing to dereference; the add-on set comes
		/// next.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var c = new Crc32();
			c.Add(CoordIndex);
			var selfAddOn = (addOns != null && addOns.TryGetValue(IfcId, out var selfL)) ? selfL : null;
			c.Add(Database.DeepHashExpressSet(selfAddOn, addOns, true));

			return c.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (item is not IfcIndexedPolygonalFace o) return false;
			// The same exact-class check as SameContent keeps subclasses from comparing equal.
			if (IfcClassId.IfcIndexedPolygonalFace != o.ClassId()) return false;
			if (!CoordIndex.ContentEquals(o.CoordIndex)) return false;
			var selfAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var selfL)) ? selfL : null;
			var otherItemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherItemL)) ? otherItemL : null;
			return Database.DeepEqualsExpressSet(selfAddOn, thisAddOns, o.Database, otherItemAddOn, itemAddOns, true);
		}
		
		
		/// <summary>
		/// The LINQ is deferred, so every enumeration rescans all polygonal face sets. A face set
		/// is kept only when its Faces entry is set, non-null and contains this id.
		/// </summary>
		public IEnumerable<IfcPolygonalFaceSet> ToFaceSet 
		{
			get
			{
				var hosts = Database.GetAllEntitiesOfType(IfcClassId.IfcPolygonalFaceSet) 

					.Select(x => (IfcPolygonalFaceSet)x);
				return hosts.Where(x => 
					x.Faces.Data == DataEntry.Value && x.Faces.Value != null
					&& x.Faces.Value.Contains(IfcId));
			}
		}
		
		/// <summary>
		/// This keeps texture-coordinate index records whose TexCoordsOf entry is set and equals
		/// this face's id.
		/// </summary>
		public IEnumerable<IfcTextureCoordinateIndices> HasTexCoords 
		{
			get
			{
				var hosts = Database.GetAllEntitiesOfType(IfcClassId.IfcTextureCoordinateIndices) 

					.Select(x => (IfcTextureCoordinateIndices)x);
				return hosts.Where(x => 
					x.TexCoordsOf.Data == DataEntry.Value
					&& x.TexCoordsOf.Value == IfcId);
			}
		}
		
    }
}
