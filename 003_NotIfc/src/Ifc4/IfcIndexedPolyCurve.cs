namespace NotIfc.Ifc4
{
	using NotIfc;
	using Obtevia;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;


    /// <summary>
    /// An indexed polygonal curve, consisting of control points that are referenced by the Segments and also define the ordered segments.
    /// </summary>
    /// <!-- IfcTypeDefinition -->
    public sealed class IfcIndexedPolyCurve : IfcBoundedCurve
    {
		/// <summary>
		/// A list of the point coordinates in a parametrisable curve with the <c>IfcCartesianPointList2D</c> or <c>IfcCartesianPointList3D</c>.
		/// </summary>
		/// <!-- IfcValue -->
		public readonly Entry<IfcId> Points;

		/// <summary>
		/// A listing of index values which assigns a type of segment and the relevant control point's index value, so that the consecutive segments are then forming the required curve of indexed type.
		/// </summary>
		/// <!-- IfcParameterValue -->
		public readonly Entry<ReadOnlyCollection<IfcId>> Segments;

		/// <summary>
		/// Specifies whether any segments in the indexed curve self-intersect. If self-intersections are present, then TRUE, otherwise FALSE.
		/// </summary>
		/// <!-- IfcParameterValue -->
		public readonly Entry<bool> SelfIntersect;

		/// <inheritdoc/>
		public override IfcClassId ClassId() => IfcClassId.IfcIndexedPolyCurve;

		/// <summary>
		/// Created from code, use <c>Spawn</c> to create IfcIndexedPolyCurve with add to database.
		/// </summary>
		public IfcIndexedPolyCurve(IfcDatabase database, IfcId id, Entry<IfcId> points_1, Entry<ReadOnlyCollection<IfcId>> segments_2, Entry<bool> selfIntersect_3)
			: this(database, id, points_1, segments_2, selfIntersect_3, ComputeContentHash(points_1, segments_2, selfIntersect_3))
		{
			// Only this public constructor adds itself to the database; the private one used by
			// Spawn and the lookup probes does not, so those callers decide whether to add.
			AddToDatabase();
		}

		/// <summary>
		/// Used by database version to keep the <c>ContentHash</c>.
		/// </summary>
		IfcIndexedPolyCurve(IfcDatabase database, IfcId id, Entry<IfcId> points_1, Entry<ReadOnlyCollection<IfcId>> segments_2, Entry<bool> selfIntersect_3, uint contentHash)
			: base(database, id, contentHash)
		{
			Points = points_1;
			Segments = segments_2;
			SelfIntersect = selfIntersect_3;
		}
		
		/// <summary>
		/// If there is an existing instance in the <c>database</c> that is same (apart from <c>IfcId</c>) returns that instance from database, otherwise adds this instance to the database.
		/// </summary>
		public static IfcIndexedPolyCurve Spawn(IfcDatabase db, Entry<IfcId> points_1, Entry<ReadOnlyCollection<IfcId>> segments_2, Entry<bool> selfIntersect_3)
		{
			// The hash is computed once and passed to both the probe and the real instance, so
			// lookup and insertion agree on the content hash.
			var hash = ComputeContentHash(points_1, segments_2, selfIntersect_3);
			// The probe has a null database and a null id and is never added; it exists only to
			// look up matching content.
			var existing = db.ExistingIfcId(new IfcIndexedPolyCurve(null, IfcId.Null, points_1, segments_2, selfIntersect_3, hash));
			if (existing != null)
			{
				// With several matches the lowest id is returned, so repeated spawns of the same
				// content always resolve to the same instance.
				return (IfcIndexedPolyCurve)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}
			else
			{
				// New ids are one past the current maximum; for example, with a highest id of 41
				// the new curve gets 42.
				var e = new IfcIndexedPolyCurve(db, new IfcId(db.MaxIfcId() + 1), points_1, segments_2, selfIntersect_3, hash);
				e.AddToDatabase();
				return e;
			}
		}

		/// <summary>
		/// Handles importing from a IFC exchange file, try for example <c>IfcObjectPlacement.TryParseIfcString("#123=IFCINDEXEDPOLYCURVE(0.0,0.0);", database)</c>, returns false if import failed.
		/// </summary>
		public static (bool, IfcBase) TryIndexedPolyCurveFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
		{
			string s;
			var ok = true;
			// A missing attribute is treated as "$", so a short argument list is parsed as unset
			// values instead of throwing.
			s = (0 < data.Count) ? data[0] : "$";
			if (!s.TryFromIfcString(out Entry<IfcId> points_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcIndexedPolyCurve)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
				// On failure the attribute is stored as a null entry and ok is cleared, but
				// parsing continues so every bad attribute is reported.
				points_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
			s = (1 < data.Count) ? data[1] : "$";
			if (!s.TrySelectFromIfcString(database, out Entry<ReadOnlyCollection<IfcId>> segments_2))
			{
				// A bare index list such as (1,2,3) is accepted as a single line segment; text
				// containing "IFC" is excluded because it already names typed segments and failed
				// to parse for another reason.
				if (s.StartsWith('(') && s.EndsWith(')') && !s.Contains("IFC") && (s.Substring(1, s.Length - 2)).TryFromIfcString(out ReadOnlyCollection<int> lineIndex))
				{
					Messages.Handle(Messages.Type.Warning, $"{nameof(IfcIndexedPolyCurve)} {id.ToIfcString()} : Treating {nameof(Segments)} = {s} as (IFCLINEINDEX{s}).");
					// Spawn reuses an identical line index if the database already holds one, so
					// repeated fallbacks do not create duplicates.
					var lineIndexId = IfcLineIndex.Spawn(database, lineIndex).IfcId;
					segments_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new[] {lineIndexId}));
				}
				else
				{
					ok = false;
					Messages.Handle(Messages.Type.Error, $"{nameof(IfcIndexedPolyCurve)} {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}");
					segments_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
				}
			}
			s = (2 < data.Count) ? data[2] : "$";
			if (!s.TryFromIfcString(out Entry<bool> selfIntersect_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, $"{nameof(IfcIndexedPolyCurve)} {id.ToIfcString()} : Cannot parse Entry<bool> from {s}");
				selfIntersect_3 = new Entry<bool>(DataEntry.Null, false);}
			// The object is built and added to the database even when ok is false, so a failed
			// import still leaves an entry holding null attributes.
			return (ok, new IfcIndexedPolyCurve(database, id, points_1, segments_2, selfIntersect_3));
		}

		/// <inheritdoc/>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCINDEXEDPOLYCURVE(" +
		ImportIO.ToIfcString(Points) + "," +
		ImportIO.SelectToIfcString(Segments, Database) + "," +
		ImportIO.ToIfcString(SelfIntersect) + ");";

		/// <summary>
		/// Enumerate <c>IfcId</c>s of all <c>IfcRoot</c> referenced from this instance.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
        {
	        if (Points.Data == DataEntry.Value)
	        {
		        var itemValue = Points.Value;
		        // A value entry can still carry a null id, and null ids are never yielded as
		        // references.
		        if (!itemValue.IsNull)
					yield return Points.Value;
	        }
	        // Segments may be a value entry with a null collection, so it is checked before
	        // enumeration.
	        if (Segments.Data == DataEntry.Value && Segments.Value != null)
	        {
		        foreach (var item in Segments.Value.Where(id => !id.IsNull))
		        {
			        yield return item;
		        }
	        }
        }

		/// <summary>
		/// Copy this instance to another database, used as part of copy items with a known <c>IfcId</c>.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id, including this one, is remapped through map, so map must already hold
			// entries for this instance and all referenced ids.
			var idCopy = IfcId.IfcIdCopy(map);
			var points_1Copy = Points.IfcIdCopy(map);
			var segments_2Copy = Segments.IfcIdCopy(map);
			// SelfIntersect holds no ids and is copied unchanged.
			new IfcIndexedPolyCurve(other, idCopy, points_1Copy, segments_2Copy, SelfIntersect);
		}

		/// <summary>
		/// Copy this instance to another model, used when copy items with a known <c>IfcId</c>.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An instance already in map has been copied or matched earlier; skipping it keeps the
			// copy idempotent and stops cycles.
			if (!map.ContainsKey(IfcId)) 
			{
				// Referenced points and segments are spawned into the target first so the hash and
				// comparison below use target ids.
				var points_1Copy = Points.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var segments_2Copy = Segments.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hash = ComputeContentHash(points_1Copy, segments_2Copy, SelfIntersect);
				var existing = target.ExistingIfcId(new IfcIndexedPolyCurve(null, IfcId.Null, points_1Copy, segments_2Copy, SelfIntersect, hash));
				if (existing != null)
				{
					// Candidates share the content hash but may differ in add-ons, so each is
					// checked with DeepEquals in ascending id order and the first match wins.
					foreach (var can in existing.OrderBy(x => x.Id))
					{
						var candidate = (IfcIndexedPolyCurve)target.GetObject(can);
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(IfcId, can);
							return;
						}
					}
				}
				var copy = new IfcIndexedPolyCurve(target, new IfcId(target.MaxIfcId() + 1), points_1Copy, segments_2Copy, SelfIntersect, hash);
				copy.AddToDatabase();
				map.Add(IfcId, copy.IfcId);
				// Add-ons are copied only for a newly created instance; a matched existing
				// candidate keeps its own add-ons.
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
			// Points is compared as a whole entry, while Segments needs element-wise content
			// comparison because its collection instances differ.
			return item is IfcIndexedPolyCurve x &&
				   Points == x.Points &&
				   Segments.ContentEquals(x.Segments) &&
				   SelfIntersect == x.SelfIntersect;
		}

		/// <summary>
		/// This hash must cover exactly the fields compared in SameContent, or lookups by
		/// ExistingIfcId will miss equal instances.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> points_1, Entry<ReadOnlyCollection<IfcId>> segments_2, Entry<bool> selfIntersect_3)
		{
			var crc = new Crc32();
			crc.Add(points_1);
			crc.Add(segments_2);
			crc.Add(selfIntersect_3);
			return crc.Inverse;
		}

		/// <inheritdoc/>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <inheritdoc/>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			// Referenced entities are hashed by their deep content rather than their ids, so equal
			// curves in different databases hash alike.
			crc.AddDeepHash(Database, Points, addOns);
			crc.AddDeepHash(Database, Segments, addOns);
			crc.Add(SelfIntersect);
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var ada) ? ada : null;
			// Add-ons are hashed as a set, so their order does not change the hash; an absent
			// entry is passed as null.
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

			if (!(item is IfcIndexedPolyCurve x))
			{
				return false;
			}

			// Points and Segments are compared through the entities they reference in each
			// database, not by raw id.
			if (!ImportDeepComparison.DeepEquals(Database, Points, thisAddOns, x.Database, x.Points, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Segments, thisAddOns, x.Database, x.Segments, itemAddOns))
			{
				return false;
			}

			if (SelfIntersect != x.SelfIntersect)
			{
				return false;
			}
			var thisAddOns_ = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tha) ? tha : null;
			var itemAddOns_ = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var ita) ? ita : null;
			// The add-on lists are compared as sets, and each side's list may be null when no
			// add-ons are registered.
			return Database.DeepEqualsExpressSet(thisAddOns_, thisAddOns, x.Database, itemAddOns_, itemAddOns, true);
		}
	}
}
