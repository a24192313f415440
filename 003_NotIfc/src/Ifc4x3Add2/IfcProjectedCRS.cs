/*
 * IfcProjectedCRS is an entity holding name, description and geodetic datum through its base, plus
 * references to a vertical datum, map projection, map zone and map unit. Objects enter a database
 * in three ways: parsed from a list of attribute strings, spawned with reuse of an existing
 * identical object, or copied from another database with their ids remapped. Every path computes a
 * CRC32 content hash over all seven entries before the base constructor runs. ToString writes the
 * attributes back in the same order the parser reads them. SameContent, DeepHash and DeepEquals
 * compare objects directly or across databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcProjectedCRS : IfcCoordinateReferenceSystem
    {
        /// <summary>
        /// These four entries each carry a Data flag and a Value; the Value is a real reference
        /// only when Data is DataEntry.Value and the id is not null, which is the test
        /// ReferencedIfcIds applies.
        /// </summary>
        public readonly Entry<IfcId> VerticalDatum;
        public readonly Entry<IfcId> MapProjection;
        public readonly Entry<IfcId> MapZone;
        public readonly Entry<IfcId> MapUnit;
        public override IfcClassId ClassId() => IfcClassId.IfcProjectedCRS;
        /// <summary>
        /// The content hash is computed from the raw arguments and handed to the private
        /// constructor, then the object registers itself with AddToDatabase; so the parser and
        /// AddCopyTo both add their result to the given database as a side effect.
        /// </summary>
        public IfcProjectedCRS(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> geodeticDatum_3, Entry<IfcId> verticalDatum_4, Entry<IfcId> mapProjection_5, Entry<IfcId> mapZone_6, Entry<IfcId> mapUnit_7) : this(database, id, name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7, ComputeContentHash(name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Assigns fields but does not register, so Spawn can build a throwaway probe with a null
        /// database and IfcId.Null, and later register its real object explicitly.
        /// </summary>
        private IfcProjectedCRS(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> geodeticDatum_3, Entry<IfcId> verticalDatum_4, Entry<IfcId> mapProjection_5, Entry<IfcId> mapZone_6, Entry<IfcId> mapUnit_7, uint contentHash) : base(database, id, name_1, description_2, geodeticDatum_3, contentHash)
        {
            VerticalDatum = verticalDatum_4;
            MapProjection = mapProjection_5;
            MapZone = mapZone_6;
            MapUnit = mapUnit_7;
        }
        /// <summary>
        /// Returns an existing object with equal content if the database has one, otherwise creates
        /// and registers a new one, so repeated calls with the same arguments yield one object.
        /// </summary>
        public static IfcProjectedCRS Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> geodeticDatum_3, Entry<IfcId> verticalDatum_4, Entry<IfcId> mapProjection_5, Entry<IfcId> mapZone_6, Entry<IfcId> mapUnit_7)
        {
            uint contentHash = ComputeContentHash(name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7);
            // The probe object exists only to carry the content and hash into ExistingIfcId; it is
            // never registered, and a null result means no match was found.
            var existingIfcId = db.ExistingIfcId(new IfcProjectedCRS(null, IfcId.Null, name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7, contentHash));
            if (existingIfcId != null)
            {
                // When several objects match, the smallest id wins: matches #12 and #7 return #7,
                // so the choice does not depend on the order of the returned collection.
                return (IfcProjectedCRS)db.GetObject(new IfcId(existingIfcId.Select(x => x.Id).Min()));
            }
            else
            {
                // The new id is one above the current maximum, e.g. a database whose highest id is
                // 41 gives #42; AddToDatabase must follow, because the private constructor does
                // not register.
                var result = new IfcProjectedCRS(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7, contentHash);
                result.AddToDatabase();
                return result;
            }
        }
        /// <summary>
        /// Reads attributes by position, index 0 for Name up to index 6 for MapUnit, and always
        /// returns an object even when some attributes fail; the bool reports whether every one
        /// parsed.
        /// </summary>
        public static (bool, IfcBase) TryProjectedCRSFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            var success = true;
            string e;
            // A list shorter than seven items is padded by parsing "$" in place of each absent
            // item; with five items, MapZone and MapUnit are parsed from "$".
            e = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> name_1))
            {
                // A parse failure does not stop the loop: the error is reported, a null entry
                // replaces the value, and the remaining attributes are still parsed, so one call
                // reports every faulty attribute.
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> description_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> geodeticDatum_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                geodeticDatum_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> verticalDatum_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                verticalDatum_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> mapProjection_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                mapProjection_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> mapZone_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                mapZone_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> mapUnit_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectedCRS " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                mapUnit_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Construction goes through the public constructor, so the object is registered under
            // the given id even when success is false.
            return (success, new IfcProjectedCRS(database, id, name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7));
        }
        /// <summary>
        /// Attributes are written in the same order the parser reads them; MapUnit uses
        /// ToIfcString, which takes no database, while the others go through SelectToIfcString with
        /// the database.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCPROJECTEDCRS(" + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + GeodeticDatum.SelectToIfcString(Database) + "," + VerticalDatum.SelectToIfcString(Database) + "," + MapProjection.SelectToIfcString(Database) + "," + MapZone.SelectToIfcString(Database) + "," + MapUnit.ToIfcString() + ");";
        /// <summary>
        /// Yields the base class references first, then the four own references in field order,
        /// skipping any entry that is unset or holds a null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var result in base.ReferencedIfcIds())
            {
                yield return result;
            }
            {
                var ifcId_1 = VerticalDatum.Data == DataEntry.Value ? (IfcId?)VerticalDatum.Value : null;
                if (ifcId_1.HasValue && !ifcId_1.Value.IsNull)
                {
                    yield return VerticalDatum.Value;
                }
            }
            {
                var ifcId_1 = MapProjection.Data == DataEntry.Value ? (IfcId?)MapProjection.Value : null;
                if (ifcId_1.HasValue && !ifcId_1.Value.IsNull)
                {
                    yield return MapProjection.Value;
                }
            }
            {
                var ifcId_1 = MapZone.Data == DataEntry.Value ? (IfcId?)MapZone.Value : null;
                if (ifcId_1.HasValue && !ifcId_1.Value.IsNull)
                {
                    yield return MapZone.Value;
                }
            }
            {
                var ifcId_1 = MapUnit.Data == DataEntry.Value ? (IfcId?)MapUnit.Value : null;
                if (ifcId_1.HasValue && !ifcId_1.Value.IsNull)
                {
                    yield return MapUnit.Value;
                }
            }
        }
        /// <summary>
        /// Every id, including this object's own, is translated through map; the public constructor
        /// then registers the copy in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var thisIfcId = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var description_2 = Description.IfcIdCopy(map);
            var geodeticDatum_3 = GeodeticDatum.IfcIdCopy(map);
            var verticalDatum_4 = VerticalDatum.IfcIdCopy(map);
            var mapProjection_5 = MapProjection.IfcIdCopy(map);
            var mapZone_6 = MapZone.IfcIdCopy(map);
            var mapUnit_7 = MapUnit.IfcIdCopy(map);
            new IfcProjectedCRS(other, thisIfcId, name_1, description_2, geodeticDatum_3, verticalDatum_4, mapProjection_5, mapZone_6, mapUnit_7);
        }
        /// <summary>
        /// With no GlobalId or owner history on this type, data equality is the same as content
        /// equality.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Compares all seven entries by value; ids and databases are ignored, so two objects in
        /// different databases with equal entries count as the same.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcProjectedCRS that)
                if (Name == that.Name)
                    if (Description == that.Description)
                        if (GeodeticDatum == that.GeodeticDatum)
                            if (VerticalDatum == that.VerticalDatum)
                                if (MapProjection == that.MapProjection)
                                    if (MapZone == that.MapZone)
                                        if (MapUnit == that.MapUnit)
                                            return true;
            return false;
        }

        /// <summary>
        /// The seven entries are fed to CRC32 in a fixed order, so reordering them changes every
        /// stored hash; the field list must match the one SameContent compares.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> geodeticDatum_3, Entry<IfcId> verticalDatum_4, Entry<IfcId> mapProjection_5, Entry<IfcId> mapZone_6, Entry<IfcId> mapUnit_7)
        {
            var c = new Obtevia.Crc32();
            c.Add(name_1);
            c.Add(description_2);
            c.Add(geodeticDatum_3);
            c.Add(verticalDatum_4);
            c.Add(mapProjection_5);
            c.Add(mapZone_6);
            c.Add(mapUnit_7);
            return c.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Unlike the content hash, each referenced entry is hashed through the objects it points
        /// to in Database, so equal structures under different ids hash alike; the add-on set
        /// recorded for this object's id, or null when there is none, is folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Obtevia.Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, GeodeticDatum, addOns);
            c.AddDeepHash(Database, VerticalDatum, addOns);
            c.AddDeepHash(Database, MapProjection, addOns);
            c.AddDeepHash(Database, MapZone, addOns);
            c.AddDeepHash(Database, MapUnit, addOns);
            var addOns1 = (addOns != null && addOns.TryGetValue(IfcId, out var addOns2)) ? addOns2 : null;
            c.Add(Database.DeepHashExpressSet(addOns1, addOns, true));
            return c.Inverse;
        }
        /// <summary>
        /// Returns false for null or for any other type, then compares each entry by following its
        /// references in both databases, stopping at the first mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            var that = item as IfcProjectedCRS;
            if (that == null)
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(GeodeticDatum, thisAddOns, that.Database, that.GeodeticDatum, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(VerticalDatum, thisAddOns, that.Database, that.VerticalDatum, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(MapProjection, thisAddOns, that.Database, that.MapProjection, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(MapZone, thisAddOns, that.Database, that.MapZone, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(MapUnit, thisAddOns, that.Database, that.MapUnit, itemAddOns))
            {
                return false;
            }
            // Add-on sets are looked up under each object's own id in its own dictionary, since
            // the two sides may use different ids; a missing dictionary or key counts as null.
            var thisAddOns1 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOns2)) ? thisAddOns2 : null;
            var itemAddOns1 = (itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var itemAddOns2)) ? itemAddOns2 : null;
            return Database.DeepEqualsExpressSet(thisAddOns1, thisAddOns, that.Database, itemAddOns1, itemAddOns, true);
        }
    }
}
