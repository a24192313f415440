namespace NotIfc.Ifc4
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
    using NotIfc;
    using Obtevia;


    /// <summary>
    /// Definition of a polygon defined by a list of triplets of point indices of the points in the referencing tessellated surface set. All faces contained within one IfcTriangulatedFaceSet or IfcQuadrilateralFaceData are implicitly defined as faces with outwards pointing normal.
    /// </summary>
    /// <!-- IfcTypeDefinition -->
    public class IfcIndexedPolygonalFace : IfcTessellatedItem
    {
		/// <summary>
		/// The actual definition of the full faset, given as an least of index triplets for the referenced points in order to form a polygonal face.
		/// </summary>
		/// <!-- IfcValue -->
		public readonly Entry<ReadOnlyCollection<int>> CoordIndex;

		/// <inheritdoc/>
		public override IfcClassId ClassId() => IfcClassId.IfcIndexedPolygonalFace;

		/// <summary>
		/// Created from code, use <c>Spawn</c> to create IfcIndexedPolygonalFace with add to database.
		/// </summary>
		public IfcIndexedPolygonalFace(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<int>> coordIndex_1)
			: this(database, id, coordIndex_1, ComputeContentHash(coordIndex_1))
		{
			// Only this public constructor adds itself to the database; the protected one used by
			// Spawn and the lookup probes does not.
			AddToDatabase();
		}

		/// <summary>
		/// Used by database version to keep the <c>ContentHash</c>.
		/// </summary>
		protected IfcIndexedPolygonalFace(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<int>> coordIndex_1, uint contentHash)
			: base(database, id, contentHash)
		{
			CoordIndex = coordIndex_1;
		}
		
		/// <summary>
		/// If there is an existing instance in the <c>database</c> that is same (apart from <c>IfcId</c>) returns that instance from database, otherwise adds this instance to the database.
		/// </summary>
		public static IfcIndexedPolygonalFace Spawn(IfcDatabase db, Entry<ReadOnlyCollection<int>> coordIndex_1)
		{
			var hash = ComputeContentHash(coordIndex_1);
			// The probe instance has no database and a null id and is used only for the hash
			// lookup, never added.
			var existing = db.ExistingIfcId(new IfcIndexedPolygonalFace(null, IfcId.Null, coordIndex_1, hash));
			if (existing != null)
			{
				// With several matching instances the lowest id wins, so repeated spawns of equal
				// content always return the same face.
				return (IfcIndexedPolygonalFace)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}
			else
			{
				// The new id is one past the current maximum; for example, with a highest id of 99
				// the new face gets 100.
				var e = new IfcIndexedPolygonalFace(db, new IfcId(db.MaxIfcId() + 1), coordIndex_1, hash);
				e.AddToDatabase();
				return e;
			}
		}

		/// <summary>
		/// Handles importing from a IFC exchange file, try for example <c>IfcObjectPlacement.TryParseIfcString("#123=IFCINDEXEDPOLYGONALFACE(0.0,0.0);", database)</c>, returns false if import failed.
		/// </summary>
		public static (bool, IfcBase) TryIndexedPolygonalFaceFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
		{
			string s;
			var ok = true;
			s = (0 < data.Count) ? data[0] : "$";
			if (!s.TryFromIfcString(out Entry<ReadOnlyCollection<int>> coordIndex_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcIndexedPolygonalFace)} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<int>> from {s}");
				// An unparseable index list becomes a null entry with an empty collection, and the
				// face is still created and added with ok set to false.
				coordIndex_1 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);}
			return (ok, new IfcIndexedPolygonalFace(database, id, coordIndex_1));
		}

		/// <inheritdoc/>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCINDEXEDPOLYGONALFACE(" +
		ImportIO.ToIfcString(CoordIndex) + ");";

		/// <summary>
		/// Enumerate <c>IfcId</c>s of all <c>IfcRoot</c> referenced from this instance.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
        {
	        // CoordIndex holds plain integers, not ids, so a face references no other entity.
	        yield break;
        }

		/// <summary>
		/// Copy this instance to another database, used as part of copy items with a known <c>IfcId</c>.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var idCopy = IfcId.IfcIdCopy(map);
			// Only the id is remapped; the index list is copied as it is because it holds no ids.
			new IfcIndexedPolygonalFace(other, idCopy, CoordIndex);
		}

		/// <summary>
		/// Copy this instance to another model, used when copy items with a known <c>IfcId</c>.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Faces already in map were copied or matched earlier and are skipped, so repeated
			// calls stay idempotent.
			if (!map.ContainsKey(IfcId)) 
			{
				var hash = ComputeContentHash(CoordIndex);
				var existing = target.ExistingIfcId(new IfcIndexedPolygonalFace(null, IfcId.Null, CoordIndex, hash));
				if (existing != null)
				{
					// A shared content hash is not enough for a match; add-ons must also
					// deep-compare equal, and the lowest matching id wins.
					foreach (var can in existing.OrderBy(x => x.Id))
					{
						var candidate = (IfcIndexedPolygonalFace)target.GetObject(can);
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(IfcId, can);
							return;
						}
					}
				}
				var copy = new IfcIndexedPolygonalFace(target, new IfcId(target.MaxIfcId() + 1), CoordIndex, hash);
				copy.AddToDatabase();
				map.Add(IfcId, copy.IfcId);
				// Add-ons are spawned only onto a newly created copy, hooked to its new id.
				if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
				{
					foreach (var x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
				}
			}
		}

		/// <summary>
		/// Copy this as add-on to another instance, used when copying an instance which already exist.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <inheritdoc/>
		public override bool SameData(IIfcBase item) => SameContent(item);

		/// <inheritdoc/>
		public override bool SameContent(IIfcBase item)
		{
			// The class id check rejects subclasses, since the type is not sealed and a derived
			// type would pass the is test.
			return item is IfcIndexedPolygonalFace x &&
				   IfcClassId.IfcIndexedPolygonalFace == x.ClassId() &&
				   CoordIndex.ContentEquals(x.CoordIndex);
		}

		/// <summary>
		/// Only CoordIndex is hashed; this must match the fields compared in SameContent so
		/// ExistingIfcId can find equal faces.
		/// </summary>
		private static uint ComputeContentHash(Entry<ReadOnlyCollection<int>> coordIndex_1)
		{
			var crc = new Crc32();
			crc.Add(coordIndex_1);
			return crc.Inverse;
		}

		/// <inheritdoc/>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <inheritdoc/>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.Add(CoordIndex);
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var ada) ? ada : null;
			// The add-on set is hashed in an order-independent way; a face with no registered
			// add-ons contributes the hash of a null set.
			crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <inheritdoc/>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null)
			{
				return false;
			}

			if (!(item is IfcIndexedPolygonalFace x))
			{
				return false;
			}

			// Instances of a derived class are treated as unequal even when their index lists
			// match.
			if (IfcClassId.IfcIndexedPolygonalFace != x.ClassId())
			{
				return false;
			}

			if (!CoordIndex.ContentEquals(x.CoordIndex))
			{
				return false;
			}
			var thisAddOns_ = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tha) ? tha : null;
			var itemAddOns_ = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var ita) ? ita : null;
			// An absent add-on entry on either side is passed as null to the set comparison.
			return Database.DeepEqualsExpressSet(thisAddOns_, thisAddOns, x.Database, itemAddOns_, itemAddOns, true);
		}

		/// <summary>
		/// Enumerate all IfcPolygonalFaceSet contain this.
		/// </summary>
		public IEnumerable<IfcPolygonalFaceSet> ToFaceSet => Database.GetAllEntitiesOfType(IfcClassId.IfcPolygonalFaceSet).Select(x => (IfcPolygonalFaceSet)x).Where(x => x.Faces.Data == DataEntry.Value && x.Faces.Value != null && x.Faces.Value.Contains(IfcId));
    }
}
