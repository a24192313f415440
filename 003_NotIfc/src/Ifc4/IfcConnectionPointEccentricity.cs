/*
 * Models a point connection geometry with eccentricities along each axis: two point references
 * held by IfcConnectionPointGeometry, plus three double entries for X, Y and Z. Entities in an
 * IfcDatabase are deduplicated by a CRC32 over all five attributes. Spawn and SpawnDeepCopyTo look
 * for existing content before they allocate id MaxIfcId()+1. The parser maps five string
 * attributes, in order, onto the public constructor, which registers the result. Only the two
 * point references are remapped and deep-compared as entities; the eccentricities are copied and
 * compared as plain values.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcConnectionPointEccentricity : IfcConnectionPointGeometry
	{
		/// <summary>
		/// An Entry&lt;double&gt; pairs a DataEntry state with the value; a failed parse stores
		/// DataEntry.Null with 0.
		/// </summary>
		public readonly Entry<double> EccentricityInX;
		public readonly Entry<double> EccentricityInY;
		public readonly Entry<double> EccentricityInZ;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcConnectionPointEccentricity;
		}

		/// <summary>
		/// Hashes all five attributes, sets the fields through the private constructor, and then
		/// registers the entity.
		/// </summary>
		public IfcConnectionPointEccentricity(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5)
			: this(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5, IfcConnectionPointEccentricity.ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Passes both point entries to the base class; this constructor does not register, which
		/// lets Spawn build an unregistered probe with a null database.
		/// </summary>
		private IfcConnectionPointEccentricity(IfcDatabase database, IfcId id, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5, uint contentHash)
			: base(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2, contentHash)
		{
			EccentricityInX = eccentricityInX_3;
			EccentricityInY = eccentricityInY_4;
			EccentricityInZ = eccentricityInZ_5;
		}

		public static IfcConnectionPointEccentricity Spawn(IfcDatabase db, Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5)
		{
			var hash = IfcConnectionPointEccentricity.ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5);
			// The probe is only a lookup key and is not added; a null result means no entity has
			// matching content.
			var existing = db.ExistingIfcId(new IfcConnectionPointEccentricity(null, IfcId.Null, pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5, hash));
			if (existing != null)
			{
				// When several entities match, the lowest id is returned: among #30 and #9 the
				// result is #9.
				return (IfcConnectionPointEccentricity)db.GetObject(new IfcId(existing.Min(x => x.Id)));
			}
			// A new entity takes the id one above the current maximum in db.
			var result = new IfcConnectionPointEccentricity(db, new IfcId(db.MaxIfcId() + 1), pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5, hash);
			result.AddToDatabase();
			return result;
		}

		public static (bool Success, IfcBase Entity) TryConnectionPointEccentricityFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
		{
			var okFlag = true;
			// Each missing position defaults to "$"; with a three-element list, the X value comes
			// from data[2] and Y and Z are parsed from "$".
			var currentString = data.Count > 0 ? data[0] : "$";
			// The point attributes are parsed as selects against the database, and the
			// eccentricities as plain doubles.
			if (!currentString.TrySelectFromIfcString(database, out Entry<IfcId> pointOnRelatingElement_1))
			{
				okFlag = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcConnectionPointEccentricity {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {currentString}");
				pointOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			currentString = data.Count > 1 ? data[1] : "$";
			if (!currentString.TrySelectFromIfcString(database, out Entry<IfcId> pointOnRelatedElement_2))
			{
				okFlag = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcConnectionPointEccentricity {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {currentString}");
				pointOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			currentString = data.Count > 2 ? data[2] : "$";
			// A failed double becomes a null entry with 0, clears the flag and logs an error;
			// parsing continues, so every bad attribute is reported in one pass.
			if (!currentString.TryFromIfcString(out Entry<double> eccentricityInX_3))
			{
				okFlag = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcConnectionPointEccentricity {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
				eccentricityInX_3 = new Entry<double>(DataEntry.Null, 0d);
			}
			currentString = data.Count > 3 ? data[3] : "$";
			if (!currentString.TryFromIfcString(out Entry<double> eccentricityInY_4))
			{
				okFlag = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcConnectionPointEccentricity {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
				eccentricityInY_4 = new Entry<double>(DataEntry.Null, 0d);
			}
			currentString = data.Count > 4 ? data[4] : "$";
			if (!currentString.TryFromIfcString(out Entry<double> eccentricityInZ_5))
			{
				okFlag = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcConnectionPointEccentricity {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
				eccentricityInZ_5 = new Entry<double>(DataEntry.Null, 0d);
			}
			// The entity is built and registered even when okFlag is false, and the caller
			// receives both.
			return (okFlag, new IfcConnectionPointEccentricity(database, id, pointOnRelatingElement_1, pointOnRelatedElement_2, eccentricityInX_3, eccentricityInY_4, eccentricityInZ_5));
		}

		public override string ToString()
		{
			// The attribute order matches the parser: the two selects, then X, Y and Z.
			return ($"{IfcId.ToIfcString()}= IFCCONNECTIONPOINTECCENTRICITY" +
				$"({PointOnRelatingElement.SelectToIfcString(Database)}," +
				$"{PointOnRelatedElement.SelectToIfcString(Database)}," +
				$"{EccentricityInX.ToIfcString()}," +
				$"{EccentricityInY.ToIfcString()}," +
				$"{EccentricityInZ.ToIfcString()});");
		}
		/// <summary>
		/// Only the point references can hold ids, so listing them is left to the base class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// The point references are remapped through map; the eccentricities are values and are
		/// passed through unchanged. The public constructor registers the copy in other without a
		/// duplicate check.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_1 = IfcId.IfcIdCopy(map);
			var pointOnRelatingElement_1 = PointOnRelatingElement.IfcIdCopy(map);
			var pointOnRelatedElement_2 = PointOnRelatedElement.IfcIdCopy(map);
			new IfcConnectionPointEccentricity(other, id_1, pointOnRelatingElement_1, pointOnRelatedElement_2, EccentricityInX, EccentricityInY, EccentricityInZ);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// The map guard skips entities that were already copied and stops repeated visits
			// through shared references.
			if (!map.ContainsKey(IfcId))
			{
				// The point references are spawned first, so the hash and the lookup use target
				// ids while the eccentricities are reused as they are.
				var pointOnRelatingElement_1 = PointOnRelatingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var pointOnRelatedElement_2 = PointOnRelatedElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hash = IfcConnectionPointEccentricity.ComputeContentHash(pointOnRelatingElement_1, pointOnRelatedElement_2, EccentricityInX, EccentricityInY, EccentricityInZ);
				var existing = target.ExistingIfcId(new IfcConnectionPointEccentricity(null, IfcId.Null, pointOnRelatingElement_1, pointOnRelatedElement_2, EccentricityInX, EccentricityInY, EccentricityInZ, hash));
				if (existing != null)
				{
					// Candidates with the same hash are tried from the lowest id; the first one
					// deeply equal to this source entity is reused and mapped.
					foreach (var oid in existing.OrderBy(x => x.Id))
					{
						var item = (IfcConnectionPointEccentricity)target.GetObject(oid);
						if (DeepEquals(thisAddOns, item, targetAddOns, false))
						{
							map.Add(IfcId, oid);
							return;
						}
					}
				}
				var result = new IfcConnectionPointEccentricity(target, new IfcId(target.MaxIfcId() + 1), pointOnRelatingElement_1, pointOnRelatedElement_2, EccentricityInX, EccentricityInY, EccentricityInZ, hash);
				result.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so they can resolve and hook
				// onto result.IfcId.
				map.Add(IfcId, result.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns_1) && addOns_1 != null)
				{
					// Add-on ids missing from the source database are skipped.
					foreach (var x in addOns_1.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing, because this entity never attaches to another as an add-on, which matches
		/// the empty AddOnTo.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// There is no data beyond the five content attributes, so data equality is content
		/// equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			return item is IfcConnectionPointEccentricity x
				&& PointOnRelatingElement == x.PointOnRelatingElement
				&& PointOnRelatedElement == x.PointOnRelatedElement
				&& EccentricityInX == x.EccentricityInX
				&& EccentricityInY == x.EccentricityInY
				&& EccentricityInZ == x.EccentricityInZ;
		}

		/// <summary>
		/// The hash covers all five attributes in declaration order, so a change to any
		/// eccentricity changes the lookup key; candidates that share a key are then compared in
		/// full.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> pointOnRelatingElement_1, Entry<IfcId> pointOnRelatedElement_2, Entry<double> eccentricityInX_3, Entry<double> eccentricityInY_4, Entry<double> eccentricityInZ_5)
		{
			var crc32 = new Obtevia.Crc32();
			crc32.Add(pointOnRelatingElement_1);
			crc32.Add(pointOnRelatedElement_2);
			crc32.Add(eccentricityInX_3);
			crc32.Add(eccentricityInY_4);
			crc32.Add(eccentricityInZ_5);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the two point references deeply, then the three eccentricity entries as values,
		/// then the add-on set stored under this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, PointOnRelatingElement, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, PointOnRelatedElement, addOns);
			crc32.Add(EccentricityInX);
			crc32.Add(EccentricityInY);
			crc32.Add(EccentricityInZ);
			var crc32Add_1 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnsValue) ? addOnsValue : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, crc32Add_1, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Exits early in DeepHash's order: the type, deep comparison of the points across
		/// databases, value equality of X, Y and Z, then the add-on sets found under each side's
		/// own id. A null add-on map on one side gives a null set for that side.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcConnectionPointEccentricity other))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, PointOnRelatingElement, thisAddOns, other.Database, other.PointOnRelatingElement, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, PointOnRelatedElement, thisAddOns, other.Database, other.PointOnRelatedElement, itemAddOns))
			{
				return false;
			}
			if (EccentricityInX != other.EccentricityInX)
			{
				return false;
			}
			if (EccentricityInY != other.EccentricityInY)
			{
				return false;
			}
			if (EccentricityInZ != other.EccentricityInZ)
			{
				return false;
			}
			var equalsAddOns_1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnsValue_0) ? addOnsValue_0 : null;
			var equalsAddOns_2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> addOnsValue_1) ? addOnsValue_1 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, equalsAddOns_1, thisAddOns, other.Database, equalsAddOns_2, itemAddOns, true))
			{
				return false;
			}
			return true;
		}
	}
}
