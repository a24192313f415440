/*
 * Models a projected coordinate reference system record and manages its life in an IfcDatabase.
 * All seven of its attributes are stored as Entry<IfcId> values. The code parses the record from a
 * list of STEP attribute strings, writes it back as a STEP line, creates it without duplicates,
 * and copies it between databases. Creation paths compute a CRC-based content hash over the seven
 * entries. They then probe the target database with a throwaway instance that has a null database
 * and a null id, and reuse a match before allocating MaxIfcId()+1. Deep copies spawn referenced
 * objects first, record the id mapping, then spawn attached add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{

        /// <summary>
        /// Extends the base coordinate system fields (name, description, geodetic and vertical
        /// datum) with map projection, zone and unit, each held as an entry that may carry an id or
        /// be unset.
        /// </summary>
        public sealed class IfcProjectedCRS : IfcCoordinateReferenceSystem
        {
            public override IfcClassId ClassId() { return IfcClassId.IfcProjectedCRS; }

            public readonly Entry<IfcId> MapProjection;
            public readonly Entry<IfcId> MapZone;
            public readonly Entry<IfcId> MapUnit;
            /// <summary>
            /// Derives the content hash first so the private constructor can hand it to the base,
            /// then registers the object in the database; unlike Spawn, it performs no duplicate
            /// check.
            /// </summary>
            public IfcProjectedCRS(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> geodeticDatum_3, Entry<IfcId> verticalDatum_4, Entry<IfcId> mapProjection_5, Entry<IfcId> mapZone_6, Entry<IfcId> mapUnit_7) : this(database,id,  name_1,  description_2,  geodeticDatum_3,  verticalDatum_4,  mapProjection_5,  mapZone_6,  mapUnit_7, ComputeContentHash(name_1,  description_2,  geodeticDatum_3,  verticalDatum_4,  mapProjection_5,  mapZone_6,  mapUnit_7))
            {
                AddToDatabase();
            }

            /// <summary>
            /// Does not register the object, which lets Spawn and SpawnDeepCopyTo build probe
            /// instances with a null database and IfcId.Null purely to query for existing matches.
            /// </summary>
            private IfcProjectedCRS(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> geodeticDatum_3, Entry<IfcId> verticalDatum_4, Entry<IfcId> mapProjection_5, Entry<IfcId> mapZone_6, Entry<IfcId> mapUnit_7, uint contentHash) : base(database,id, name_1, description_2, geodeticDatum_3, verticalDatum_4, contentHash)
            {
                this.MapProjection = mapProjection_5;
                this.MapZone = mapZone_6;
                this.MapUnit = mapUnit_7;
            }

            public static IfcProjectedCRS Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> geodeticDatum_3, Entry<IfcId> verticalDatum_4, Entry<IfcId> mapProjection_5, Entry<IfcId> mapZone_6, Entry<IfcId> mapUnit_7)
            {
                var contentHash = ComputeContentHash( name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7);
                // The probe carries the content hash; a non-null result is treated as the set of
                // stored objects matching it.
                var hits = db.ExistingIfcId(new IfcProjectedCRS(null, NotIfc.IfcId.Null, name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7, contentHash));
                if (hits != null)
                    return (IfcProjectedCRS)db.GetObject(new IfcId(hits.Select(x => x.Id).Min()));
                // With no match, the new object takes the id after the current maximum, e.g. max
                // 40 gives 41, and is registered explicitly because the private constructor does
                // not do so.
                var next = new IfcProjectedCRS(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7, contentHash);
                next.AddToDatabase();
                return next;
            }
            public static (bool,IfcBase) TryProjectedCRSFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
            {
                var confidence = true;
                // Positions beyond the end of data default to "$", the STEP unset marker, so a
                // list of five items leaves MapZone and MapUnit parsed from "$" instead of
                // throwing.
                var dataStr = data.Count > 0 ? data[0] : "$";
                // Each failed parse logs an error, clears confidence and substitutes a null entry,
                // so one bad attribute does not stop the object from being built.
                if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> name_1)) 
                {
                    confidence = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr);
                    name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                dataStr = data.Count > 1 ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> description_2)) 
                {
                    confidence = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr);
                    description_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                dataStr = data.Count > 2 ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> geodeticDatum_3)) 
                {
                    confidence = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr);
                    geodeticDatum_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                dataStr = data.Count > 3 ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> verticalDatum_4)) 
                {
                    confidence = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr);
                    verticalDatum_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                dataStr = data.Count > 4 ? data[4] : "$";
                if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> mapProjection_5)) 
                {
                    confidence = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr);
                    mapProjection_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                dataStr = data.Count > 5 ? data[5] : "$";
                if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> mapZone_6)) 
                {
                    confidence = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr);
                    mapZone_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                dataStr = data.Count > 6 ? data[6] : "$";
                if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> mapUnit_7)) 
                {
                    confidence = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr);
                    mapUnit_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
                }
                // Construction goes through the public constructor, so the object is added to the
                // database even when confidence is false; the caller gets the flag to judge the
                // result.
                return (confidence, new IfcProjectedCRS(database, id, name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7));
            }
            public override string ToString()
            {

                    // Writes attributes in schema order; the first six go through
                    // SelectToIfcString with the database passed along, and MapUnit goes through
                    // ToIfcString.
                    return ImportIO.ToIfcString(IfcId) + "= IFCPROJECTEDCRS(" + ImportIO.SelectToIfcString(this.Name, Database) + "," + ImportIO.SelectToIfcString(this.Description, Database) + "," + ImportIO.SelectToIfcString(this.GeodeticDatum, Database) + "," + ImportIO.SelectToIfcString(this.VerticalDatum, Database) + "," + ImportIO.SelectToIfcString(this.MapProjection, Database) + "," + ImportIO.SelectToIfcString(this.MapZone, Database) + "," + ImportIO.ToIfcString(this.MapUnit) + ");";

            }

            /// <summary>
            /// Base references are yielded first, then this type's three; an entry counts only when
            /// its state is DataEntry.Value and its id is not null, so entries in any other state
            /// add nothing.
            /// </summary>
            public override IEnumerable<IfcId> ReferencedIfcIds()
            {
                foreach(var id in base.ReferencedIfcIds())
                    yield return id;

                if (this.MapProjection.Data == DataEntry.Value && !this.MapProjection.Value.IsNull)
                    yield return this.MapProjection.Value;
                if (this.MapZone.Data == DataEntry.Value && !this.MapZone.Value.IsNull)
                    yield return this.MapZone.Value;
                if (this.MapUnit.Data == DataEntry.Value && !this.MapUnit.Value.IsNull)
                    yield return this.MapUnit.Value;
                yield break;
            }

            /// <summary>
            /// Builds a copy in the other database with every id, its own included, translated
            /// through map; the public constructor registers it there without a duplicate check.
            /// </summary>
            public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
            {
				var ifcId_5 = this.IfcId.IfcIdCopy(map);
				var name_1 = Name.IfcIdCopy(map);
				var description_2 = Description.IfcIdCopy(map);
				var geodeticDatum_3 = GeodeticDatum.IfcIdCopy(map);
				var verticalDatum_4 = VerticalDatum.IfcIdCopy(map);
				var mapProjection_5 = MapProjection.IfcIdCopy(map);
				var mapZone_6 = MapZone.IfcIdCopy(map);
				var mapUnit_7 = MapUnit.IfcIdCopy(map);
				new IfcProjectedCRS(other, ifcId_5, name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7);
            }

            public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
            {
            	// Objects already in map are skipped, which avoids repeat work and endless
            	// recursion when several objects share this one.
            	if (map.ContainsKey(IfcId))
					return; 
                // Referenced objects are spawned into target first so the entries below hold
                // target ids, which the content hash and the duplicate probe depend on.
                var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var geodeticDatum_3 = GeodeticDatum.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var verticalDatum_4 = VerticalDatum.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var mapProjection_5 = MapProjection.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var mapZone_6 = MapZone.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var mapUnit_7 = MapUnit.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var contentHash = ComputeContentHash( name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7);
                var hits = target.ExistingIfcId(new IfcProjectedCRS(null, NotIfc.IfcId.Null, name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7, contentHash));
                if (hits != null)
						{
					// Candidates are tried in ascending id order, and the first that is
					// deep-equal, add-ons included, is reused; a matching hash alone is not
					// enough.
					foreach (var hitId in hits.OrderBy(x => x.Id))
							{
					var other = (IfcProjectedCRS)target.GetObject(hitId);
					if (DeepEquals(thisAddOns, other, targetAddOns, false))
								{
					map.Add(this.IfcId, hitId);
					return; 
						}
						}
						}
				// Without a deep-equal match, a fresh object gets target.MaxIfcId()+1. The mapping
				// is recorded before add-ons are spawned, so an add-on that looks this object up
				// through map finds it.
				var next = new IfcProjectedCRS(target, new IfcId(target.MaxIfcId() + 1), name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7, contentHash);
				next.AddToDatabase();
				map.Add(this.IfcId, next.IfcId);
				IEnumerable<IfcBase> addOnRefs;
					// Add-ons listed under this id are resolved in the source database, and ids
					// that yield no object are dropped; each remaining add-on is spawned into
					// target, hooked to the new id.
					if (thisAddOns.TryGetValue(this.IfcId, out var nextAddOnsIds) && nextAddOnsIds != null)
							{
					addOnRefs = nextAddOnsIds.Select(id => Database.GetObject(id)).Where(x => x != null);
						}
						else
							{
					addOnRefs = Array.Empty<IfcBase>();
						}
					foreach (var addOn in addOnRefs)
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, next.IfcId);
            }

			/// <summary>
			/// Empty body: this type takes no action when asked to attach itself as an add-on, in
			/// line with AddOnTo naming no hosts.
			/// </summary>
			public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,  IfcId hookId)
			{
			}
            public override bool SameData(IIfcBase item)
            {
                return SameContent(item);
            }
            /// <summary>
            /// Compares the seven entries directly with == and does not follow references into
            /// other objects; DeepEquals is the comparison that does.
            /// </summary>
            public override bool SameContent(IIfcBase item)
            {
                if (item != null && item is IfcProjectedCRS other && Name == other.Name && Description == other.Description && GeodeticDatum == other.GeodeticDatum && VerticalDatum == other.VerticalDatum && MapProjection == other.MapProjection && MapZone == other.MapZone && MapUnit == other.MapUnit)
                    return true;
                return false;
            }
            /// <summary>
            /// Feeds the seven entries into a CRC32 in schema order. Order matters, so swapping two
            /// arguments changes the hash; the constructors and both spawn paths pass the same
            /// order so that probes and stored objects agree.
            /// </summary>
            private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> geodeticDatum_3, Entry<IfcId> verticalDatum_4, Entry<IfcId> mapProjection_5, Entry<IfcId> mapZone_6, Entry<IfcId> mapUnit_7)
            {
                var crc32 = new Obtevia.Crc32();
                crc32.Add(name_1); 
                crc32.Add(description_2); 
                crc32.Add(geodeticDatum_3); 
                crc32.Add(verticalDatum_4); 
                crc32.Add(mapProjection_5); 
                crc32.Add(mapZone_6); 
                crc32.Add(mapUnit_7); 
                return crc32.Inverse;
            }

public override IEnumerable<IfcId> AddOnTo()
{
return Enumerable.Empty<IfcId>();
}

			/// <summary>
			/// Hashes the structure reachable from each attribute instead of raw ids, so equivalent
			/// objects in different databases can hash alike. The add-on set stored for this id, or
			/// null when none is recorded, is hashed last.
			/// </summary>
			public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
			{
        		var crc32 = new Obtevia.Crc32();
ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
ImportDeepComparison.AddDeepHash(crc32, Database, GeodeticDatum, addOns);
ImportDeepComparison.AddDeepHash(crc32, Database, VerticalDatum, addOns);
ImportDeepComparison.AddDeepHash(crc32, Database, MapProjection, addOns);
ImportDeepComparison.AddDeepHash(crc32, Database, MapZone, addOns);
ImportDeepComparison.AddDeepHash(crc32, Database, MapUnit, addOns);
				List<IfcId> nextAddOns = null; nextAddOns = addOns != null && addOns.TryGetValue(IfcId, out var add) ? add : null;
				crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, nextAddOns, addOns,  true));
        		return crc32.Inverse;
			}

			/// <summary>
			/// Returns false at the first attribute whose referenced structure differs, checking in
			/// schema order. It then compares the add-on sets each side records under its own id,
			/// passing a missing dictionary or key on as null.
			/// </summary>
			public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
			{
				if (item == null)
					return false;
				var other = item as IfcProjectedCRS;
                if (other == null)
                    return false;
				if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
					return false;
				if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
					return false;
				if (!ImportDeepComparison.DeepEquals(Database, GeodeticDatum, thisAddOns, other.Database, other.GeodeticDatum, itemAddOns))
					return false;
				if (!ImportDeepComparison.DeepEquals(Database, VerticalDatum, thisAddOns, other.Database, other.VerticalDatum, itemAddOns))
					return false;
				if (!ImportDeepComparison.DeepEquals(Database, MapProjection, thisAddOns, other.Database, other.MapProjection, itemAddOns))
					return false;
				if (!ImportDeepComparison.DeepEquals(Database, MapZone, thisAddOns, other.Database, other.MapZone, itemAddOns))
					return false;
				if (!ImportDeepComparison.DeepEquals(Database, MapUnit, thisAddOns, other.Database, other.MapUnit, itemAddOns))
					return false;
				List<IfcId> thisNextAddOns = null; thisNextAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAdd) ? thisAdd : null;
				List<IfcId> itemNextAddOns = null; itemNextAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemAdd) ? itemAdd : null;
				if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisNextAddOns, thisAddOns, other.Database, itemNextAddOns, itemAddOns,  true))
					return false;
				return true;
			}


        }
}
