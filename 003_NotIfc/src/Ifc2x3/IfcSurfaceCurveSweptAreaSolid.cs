/*
 * Holds one swept-area solid entity: two inherited references, a directrix reference, two double
 * parameters and a reference-surface reference. Instances enter an IfcDatabase in three ways: the
 * public constructor registers them at once; Spawn reuses an existing entity with equal content or
 * takes the next free id; the text parser fills any unreadable attribute with a Null entry. A
 * CRC-based content hash is computed from the six attributes before construction and passed to the
 * base class. The other members write the entity back to text, list its references and copy it
 * into another database. They also compare or hash it, either shallowly by stored values or deeply
 * by following referenced entities and add-on sets.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{

    public sealed class IfcSurfaceCurveSweptAreaSolid : IfcSweptAreaSolid
    {

        /// <summary>
        /// Id of the directrix entity, attribute 3. ReferencedIfcIds reports it only when its Data
        /// is Value and the id is not null, and AddCopyTo remaps it through the copy map.
        /// </summary>
        public readonly Entry<IfcId> Directrix;

        /// <summary>
        /// Attribute 4 is a plain number rather than a reference, so it is hashed and compared by
        /// value and copied to another database unchanged.
        /// </summary>
        public readonly Entry<double> StartParam;

        /// <summary>
        /// Attribute 5 is handled like StartParam: it is never remapped and is compared with != in
        /// both the shallow and the deep checks.
        /// </summary>
        public readonly Entry<double> EndParam;

        /// <summary>
        /// Id of the reference-surface entity, attribute 6, treated like Directrix in reference
        /// listing, copying and deep comparison.
        /// </summary>
        public readonly Entry<IfcId> ReferenceSurface;

        public override IfcClassId ClassId() => IfcClassId.IfcSurfaceCurveSweptAreaSolid;

        // Constructor setting all values
        public
        IfcSurfaceCurveSweptAreaSolid(IfcDatabase database, IfcId id,
                                       Entry<IfcId> sweptArea_1,
                                       Entry<IfcId> position_2,
                                       Entry<IfcId> directrix_3,
                                       Entry<double> startParam_4,
                                       Entry<double> endParam_5,
                                       Entry<IfcId> referenceSurface_6)
                        : this(database, id, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6, ComputeContentHash(sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6))
        {
            // Only this public path registers the object. The private constructor leaves
            // registration to its caller, so Spawn can build an unregistered probe with a null
            // database.
            AddToDatabase();
        }

        // Constructor setting all values
        IfcSurfaceCurveSweptAreaSolid(IfcDatabase database, IfcId id,
                                               Entry<IfcId> sweptArea_1,
                                               Entry<IfcId> position_2,
                                               Entry<IfcId> directrix_3,
                                               Entry<double> startParam_4,
                                               Entry<double> endParam_5,
                                               Entry<IfcId> referenceSurface_6, uint contentHash) : base(database, id, sweptArea_1, position_2, contentHash)
        {
            // The caller has already computed the hash and passes it to the base with the
            // inherited attributes, so this constructor does no hashing of its own.
            Directrix = directrix_3;

            StartParam = startParam_4;

            EndParam = endParam_5;

            ReferenceSurface = referenceSurface_6;
        }



        public static IfcSurfaceCurveSweptAreaSolid Spawn(IfcDatabase db,
                                       Entry<IfcId> sweptArea_1,
                                       Entry<IfcId> position_2,
                                       Entry<IfcId> directrix_3,
                                       Entry<double> startParam_4,
                                       Entry<double> endParam_5,
                                       Entry<IfcId> referenceSurface_6)
        {
            // Computed once and passed to both the probe and the final object; it matches what the
            // public constructor would compute for the same six values.
            uint contentHash = ComputeContentHash(sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6);
            // The probe has a null database and IfcId.Null and is never registered; it only lets
            // the database look for an entity with equal content. A null result means there is no
            // match.
            IEnumerable<IfcId>? findid = db.ExistingIfcId(new IfcSurfaceCurveSweptAreaSolid(null, IfcId.Null, sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6, contentHash));

            if (findid != null)
            {
                // When several matches exist, the smallest id wins: matches 12 and 7 return entity
                // 7. The stored object is returned, not the probe.
                return (IfcSurfaceCurveSweptAreaSolid)db.GetObject(new IfcId(findid.Select(x => x.Id).Min()));

            }
            // The new id is one past the current maximum, e.g. 41 when MaxIfcId is 40. The private
            // constructor is used so the hash computed above is reused.
            IfcSurfaceCurveSweptAreaSolid res = new IfcSurfaceCurveSweptAreaSolid(db, new IfcId(db.MaxIfcId() + 1), sweptArea_1, position_2, directrix_3, startParam_4, endParam_5, referenceSurface_6, contentHash);
            // Needed because the private constructor does not register; without this call the
            // returned object would be missing from db.
            res.AddToDatabase();
            return res;
        }

        // ifcString are the parameter of the entity being the text inside the ()
        public static (bool, IfcBase) TrySurfaceCurveSweptAreaSolidFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            // Stays true only if all six attributes parse. Any failure turns it false, but the
            // object is still built and returned.
            bool ok = true;
            string tmp;

            // A list shorter than six entries reads "$" for each missing index: with four entries,
            // indices 4 and 5 read "$".
            tmp = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> sweptarea_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceCurveSweptAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
                // On a parse failure the warning names the entity id and the raw text, and the
                // attribute falls back to a Null entry so construction can go on.
                sweptarea_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> position_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceCurveSweptAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
                position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> directrix_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceCurveSweptAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
                directrix_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<double> startparam_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceCurveSweptAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tmp);
                // Numeric attributes fall back to a Null entry that carries 0.
                startparam_4 = new Entry<double>(DataEntry.Null, 0);
            }

            tmp = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<double> endparam_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceCurveSweptAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tmp);
                endparam_5 = new Entry<double>(DataEntry.Null, 0);
            }

            tmp = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> referencesurface_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceCurveSweptAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
                referencesurface_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Goes through the public constructor, so the parsed object is registered in database
            // under the given id even when ok is false.
            return (ok, new IfcSurfaceCurveSweptAreaSolid(database, id, sweptarea_1, position_2, directrix_3, startparam_4, endparam_5, referencesurface_6));
        }


        // Return instanciation string
        public override string ToString()
        {
            // Attributes are written in the order the parser reads them, separated by commas and
            // closed with ");", so output positions line up with input positions.
            string res = ImportIO.ToIfcString(this.IfcId) + "= IFCSURFACECURVESWEPTAREASOLID(";

            res += ImportIO.ToIfcString(this.SweptArea) + ",";

            res += ImportIO.ToIfcString(this.Position) + ",";

            res += ImportIO.ToIfcString(this.Directrix) + ",";

            res += ImportIO.ToIfcString(this.StartParam) + ",";

            res += ImportIO.ToIfcString(this.EndParam) + ",";

            res += ImportIO.ToIfcString(this.ReferenceSurface) + ");";
            return res;
        }

        // Return referenced Ids
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Inherited references come first, then Directrix, then ReferenceSurface.
            foreach (IfcId refid in base.ReferencedIfcIds())
            { yield return refid; }

            // Null entries and null ids are skipped, so the sequence holds zero to two ids beyond
            // the inherited ones.
            if (this.Directrix.Data == DataEntry.Value && !this.Directrix.Value.IsNull)
            { yield return this.Directrix.Value; }

            if (this.ReferenceSurface.Data == DataEntry.Value && !this.ReferenceSurface.Value.IsNull)
            { yield return this.ReferenceSurface.Value; }

            yield break;
        }



        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The object's own id and each reference are translated through map; the two doubles
            // need no translation.
            IfcId idafter = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> sweptarea_1after = this.SweptArea.IfcIdCopy(map);
            Entry<IfcId> position_2after = this.Position.IfcIdCopy(map);
            Entry<IfcId> directrix_3after = this.Directrix.IfcIdCopy(map);
            Entry<IfcId> referencesurface_6after = this.ReferenceSurface.IfcIdCopy(map);
            // The public constructor registers the copy in other, so the result does not need to
            // be stored here.
            new IfcSurfaceCurveSweptAreaSolid(other, idafter, sweptarea_1after, position_2after, directrix_3after, this.StartParam, this.EndParam, referencesurface_6after);
        }

        // Return true if the objects are the same on a data level
        public override bool SameData(IIfcBase item)
        { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            // Any other type is unequal. The entries are then compared directly, so references
            // count as equal only when their stored ids match.
            if (!(item is IfcSurfaceCurveSweptAreaSolid castitem)) return false;

            if (castitem.SweptArea != this.SweptArea) return false;

            if (castitem.Position != this.Position) return false;

            if (castitem.Directrix != this.Directrix) return false;

            if (castitem.StartParam != this.StartParam) return false;

            if (castitem.EndParam != this.EndParam) return false;

            if (castitem.ReferenceSurface != this.ReferenceSurface) return false;


            return true;
        }

        static uint ComputeContentHash(Entry<IfcId> sweptArea_1,
                                      Entry<IfcId> position_2,
                                      Entry<IfcId> directrix_3,
                                      Entry<double> startParam_4,
                                      Entry<double> endParam_5,
                                      Entry<IfcId> referenceSurface_6)
        {
            // The six entries are fed in attribute order, so swapping two values such as
            // StartParam and EndParam generally changes the hash.
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, sweptArea_1);

            ImportIO.Add(crc, position_2);

            ImportIO.Add(crc, directrix_3);

            ImportIO.Add(crc, startParam_4);

            ImportIO.Add(crc, endParam_5);

            ImportIO.Add(crc, referenceSurface_6);


            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Yields nothing: this entity is not attached as an add-on to any other entity.
            yield break;
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)


        {
            Crc32 crc = new Crc32();

            // Unlike the content hash, each reference is hashed through the database with the
            // add-on map, using AddDeepHash, instead of by its raw id.
            crc.AddDeepHash(this.Database, this.SweptArea, addOns);

            crc.AddDeepHash(this.Database, this.Position, addOns);

            crc.AddDeepHash(this.Database, this.Directrix, addOns);

            // Numeric parameters are mixed in by value, at their attribute positions.
            ImportIO.Add(crc, StartParam);

            ImportIO.Add(crc, EndParam);

            crc.AddDeepHash(this.Database, this.ReferenceSurface, addOns);


            List<IfcId>? addon;
            // The add-on set registered for this id is hashed as well. With no map or no entry, a
            // null set is hashed in its place, so every case adds a value at this step.
            if (!(addOns is null) && addOns.TryGetValue(this.IfcId, out addon))
            { crc.Add(this.Database.DeepHashExpressSet(addon, addOns, true)); }
            else
            { crc.Add(this.Database.DeepHashExpressSet(null, addOns, true)); }


            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            // A null item or an item of another type fails here. Each reference pair is then
            // compared through the two databases with their add-on maps, not by raw id as in
            // SameContent.
            if (!(item is IfcSurfaceCurveSweptAreaSolid castitem)) return false;

            if (!this.Database.DeepEquals(this.SweptArea, thisAddOns, castitem.Database, castitem.SweptArea, itemAddOns)) return false;

            if (!this.Database.DeepEquals(this.Position, thisAddOns, castitem.Database, castitem.Position, itemAddOns)) return false;

            if (!this.Database.DeepEquals(this.Directrix, thisAddOns, castitem.Database, castitem.Directrix, itemAddOns)) return false;

            // Doubles are compared exactly with !=, with no tolerance.
            if (this.StartParam != castitem.StartParam) return false;

            if (this.EndParam != castitem.EndParam) return false;

            if (!this.Database.DeepEquals(this.ReferenceSurface, thisAddOns, castitem.Database, castitem.ReferenceSurface, itemAddOns)) return false;


            List<IfcId>? thisitemAddon;
            // The four branches cover each side having or lacking an add-on entry. A side without
            // an entry is passed as null, and DeepEqualsExpressSet settles the mixed cases.
            if (!(thisAddOns is null) && thisAddOns.TryGetValue(this.IfcId, out thisitemAddon))
            { List<IfcId>? itemAddon;
                
                if (!(itemAddOns is null) && itemAddOns.TryGetValue(castitem.IfcId, out itemAddon))
                {
                    if (!this.Database.DeepEqualsExpressSet(thisitemAddon, thisAddOns, castitem.Database, itemAddon, itemAddOns, true)) return false;
                }
                else
                {
                    if (!this.Database.DeepEqualsExpressSet(thisitemAddon, thisAddOns, castitem.Database, null, itemAddOns, true)) return false;
                }
 
            }
            else
            { List<IfcId>? itemAddon;
                
                if (!(itemAddOns is null) && itemAddOns.TryGetValue(castitem.IfcId, out itemAddon))
                {
                    if (!this.Database.DeepEqualsExpressSet(null, thisAddOns, castitem.Database, itemAddon, itemAddOns, true)) return false;
                }
                else
                {
                    if (!this.Database.DeepEqualsExpressSet(null, thisAddOns, castitem.Database, null, itemAddOns, true)) return false;
                }
 
            }

            return true;
        }



    }
}
