/*
 * Models a connection geometry made of two curve references, one on the relating element and one
 * on the related element. Instances in an IfcDatabase are deduplicated by a CRC32 content hash.
 * Entities are registered through the public constructor, which the parser and AddCopyTo use, or
 * through Spawn and SpawnDeepCopyTo. Those two first look for an entity with matching content and
 * only create one with id MaxIfcId()+1 when nothing fits. DeepHash and DeepEquals visit the two
 * references and then the entity's add-on set in the same order, so the two methods must be
 * changed together.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcConnectionCurveGeometry : IfcConnectionGeometry
	{
		/// <summary>
		/// Each Entry pairs a DataEntry state with an id; ReferencedIfcIds reports this field only
		/// when its state is DataEntry.Value and the id is not IfcId.Null.
		/// </summary>
		public readonly Entry<IfcId> CurveOnRelatingElement;
		public readonly Entry<IfcId> CurveOnRelatedElement;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcConnectionCurveGeometry;
		}

		/// <summary>
		/// Computes the content hash from both entries, sets the fields through the private
		/// constructor, and then registers the entity; the parser and AddCopyTo depend on this
		/// registering step.
		/// </summary>
		public IfcConnectionCurveGeometry(IfcDatabase database, IfcId id, Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2)
			: this(database, id, curveOnRelatingElement_1, curveOnRelatedElement_2, IfcConnectionCurveGeometry.ComputeContentHash(curveOnRelatingElement_1, curveOnRelatedElement_2))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Sets the fields without registering, so Spawn can build a probe with a null database and
		/// IfcId.Null just to look up equal content.
		/// </summary>
		private IfcConnectionCurveGeometry(IfcDatabase database, IfcId id, Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2, uint contentHash)
			: base(database, id, contentHash)
		{
			CurveOnRelatingElement = curveOnRelatingElement_1;
			CurveOnRelatedElement = curveOnRelatedElement_2;
		}

		public static IfcConnectionCurveGeometry Spawn(IfcDatabase db, Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2)
		{
			var hash = IfcConnectionCurveGeometry.ComputeContentHash(curveOnRelatingElement_1, curveOnRelatedElement_2);
			// The probe is never added to any database; ExistingIfcId returns null when no entity
			// has matching content.
			var existing = db.ExistingIfcId(new IfcConnectionCurveGeometry(null, IfcId.Null, curveOnRelatingElement_1, curveOnRelatedElement_2, hash));
			if (existing != null)
			{
				// When several entities match, the lowest id wins: matches #12 and #7 give #7, so
				// repeated Spawn calls with the same content return the same entity.
				return (IfcConnectionCurveGeometry)db.GetObject(new IfcId(existing.Min(x => x.Id)));
			}
			// A new entity takes the id one above the current maximum, so a maximum of 40 gives
			// 41.
			var result = new IfcConnectionCurveGeometry(db, new IfcId(db.MaxIfcId() + 1), curveOnRelatingElement_1, curveOnRelatedElement_2, hash);
			result.AddToDatabase();
			return result;
		}

		public static (bool Success, IfcBase Entity) TryConnectionCurveGeometryFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
		{
			var okFlag = true;
			// A missing position is read as "$", so a list with one element still yields two
			// entries.
			var currentString = data.Count > 0 ? data[0] : "$";
			if (!currentString.TrySelectFromIfcString(database, out Entry<IfcId> curveOnRelatingElement_1))
			{
				// A failed attribute clears the flag, logs an error and falls back to a null
				// entry; the entity is still built and registered, and the caller receives both
				// the flag and the entity.
				okFlag = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcConnectionCurveGeometry {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {currentString}");
				curveOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			currentString = data.Count > 1 ? data[1] : "$";
			if (!currentString.TrySelectFromIfcString(database, out Entry<IfcId> curveOnRelatedElement_2))
			{
				okFlag = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcConnectionCurveGeometry {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {currentString}");
				curveOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (okFlag, new IfcConnectionCurveGeometry(database, id, curveOnRelatingElement_1, curveOnRelatedElement_2));
		}

		public override string ToString()
		{
			// Writes the id, the entity keyword and both select values in attribute order, which
			// is the order the parser reads them.
			return ($"{IfcId.ToIfcString()}= IFCCONNECTIONCURVEGEOMETRY" +
				$"({CurveOnRelatingElement.SelectToIfcString(Database)}," +
				$"{CurveOnRelatedElement.SelectToIfcString(Database)});");
		}

		/// <summary>
		/// Overrides the empty list of the base class; an entry that is not in the Value state, or
		/// that holds IfcId.Null, is skipped.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (CurveOnRelatingElement.Data == DataEntry.Value && !CurveOnRelatingElement.Value.IsNull)
			{
				yield return CurveOnRelatingElement.Value;
			}
			if (CurveOnRelatedElement.Data == DataEntry.Value && !CurveOnRelatedElement.Value.IsNull)
			{
				yield return CurveOnRelatedElement.Value;
			}
		}

		/// <summary>
		/// Remaps the entity's own id and both references through map, then builds the copy in
		/// other with the public constructor, which registers it there without any duplicate check.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_1 = IfcId.IfcIdCopy(map);
			var curveOnRelatingElement_1 = CurveOnRelatingElement.IfcIdCopy(map);
			var curveOnRelatedElement_2 = CurveOnRelatedElement.IfcIdCopy(map);
			new IfcConnectionCurveGeometry(other, id_1, curveOnRelatingElement_1, curveOnRelatedElement_2);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Entities that were already copied are skipped, which also prevents repeated visits
			// through shared references.
			if (!map.ContainsKey(IfcId))
			{
				// The references are copied first, so the hash and the lookup below work with
				// target-side ids.
				var curveOnRelatingElement_1 = CurveOnRelatingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var curveOnRelatedElement_2 = CurveOnRelatedElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hash = IfcConnectionCurveGeometry.ComputeContentHash(curveOnRelatingElement_1, curveOnRelatedElement_2);
				var existing = target.ExistingIfcId(new IfcConnectionCurveGeometry(null, IfcId.Null, curveOnRelatingElement_1, curveOnRelatedElement_2, hash));
				if (existing != null)
				{
					// Candidates are tried in ascending id order; the first one deeply equal to
					// this source entity, add-ons included, is reused and recorded in map.
					foreach (var oid in existing.OrderBy(x => x.Id))
					{
						var item = (IfcConnectionCurveGeometry)target.GetObject(oid);
						if (DeepEquals(thisAddOns, item, targetAddOns, false))
						{
							map.Add(IfcId, oid);
							return;
						}
					}
				}
				var result = new IfcConnectionCurveGeometry(target, new IfcId(target.MaxIfcId() + 1), curveOnRelatingElement_1, curveOnRelatedElement_2, hash);
				result.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so each add-on can hook onto
				// result.IfcId.
				map.Add(IfcId, result.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns_1) && addOns_1 != null)
				{
					// Add-on ids that do not resolve in the source database are dropped.
					foreach (var x in addOns_1.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing, because this entity never attaches to another as an add-on; this matches
		/// the empty AddOnTo.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// The entity holds no data beyond its two content fields, so data equality is the same as
		/// content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			return item is IfcConnectionCurveGeometry x
				&& CurveOnRelatingElement == x.CurveOnRelatingElement
				&& CurveOnRelatedElement == x.CurveOnRelatedElement;
		}

		/// <summary>
		/// CRC32 over both entries in attribute order; Spawn and SpawnDeepCopyTo pass this value to
		/// the lookup, so its inputs must stay the same as the fields compared by SameContent.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> curveOnRelatingElement_1, Entry<IfcId> curveOnRelatedElement_2)
		{
			var crc32 = new Obtevia.Crc32();
			crc32.Add(curveOnRelatingElement_1);
			crc32.Add(curveOnRelatedElement_2);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the referenced entities deeply rather than their ids, then adds the hash of this
		/// id's add-on set; when no add-ons are found, a null set is hashed.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, CurveOnRelatingElement, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, CurveOnRelatedElement, addOns);
			var crc32Add_0 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnsValue) ? addOnsValue : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, crc32Add_0, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Checks in the same order as DeepHash: the type, then both references deeply across the
		/// two databases, then the add-on sets, each looked up under its own side's id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcConnectionCurveGeometry other))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, CurveOnRelatingElement, thisAddOns, other.Database, other.CurveOnRelatingElement, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, CurveOnRelatedElement, thisAddOns, other.Database, other.CurveOnRelatedElement, itemAddOns))
			{
				return false;
			}
			var equalsAddOns_0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnsValue_0) ? addOnsValue_0 : null;
			var equalsAddOns_1 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> addOnsValue_1) ? addOnsValue_1 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, equalsAddOns_0, thisAddOns, other.Database, equalsAddOns_1, itemAddOns, true))
			{
				return false;
			}
			return true;
		}
	}
}
