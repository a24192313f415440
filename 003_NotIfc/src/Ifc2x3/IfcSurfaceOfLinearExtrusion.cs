/*
 * Holds one swept-surface entity: two inherited references, an extrusion-direction reference and a
 * double depth. The public constructor hashes the four attributes and registers the object. Spawn
 * first probes the database for an entity with equal content and returns that entity, or else
 * allocates the next id. The parser reads four text attributes, replacing unreadable ones with
 * Null entries and reporting failure through a flag. Writing, reference listing, copying and the
 * shallow and deep comparisons all walk the attributes in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{

    public sealed class IfcSurfaceOfLinearExtrusion : IfcSweptSurface
    {

        /// <summary>
        /// Id of the direction entity, attribute 3. It is listed as a reference only when it holds
        /// a non-null id, and it is remapped when copied.
        /// </summary>
        public readonly Entry<IfcId> ExtrudedDirection;

        /// <summary>
        /// Attribute 4, a number. It is hashed and compared by value and carried into copies
        /// unchanged.
        /// </summary>
        public readonly Entry<double> Depth;

        public override IfcClassId ClassId() => IfcClassId.IfcSurfaceOfLinearExtrusion;

        // Constructor setting all values
        public
        IfcSurfaceOfLinearExtrusion(IfcDatabase database, IfcId id,
                                       Entry<IfcId> sweptCurve_1,
                                       Entry<IfcId> position_2,
                                       Entry<IfcId> extrudedDirection_3,
                                       Entry<double> depth_4)
                        : this(database, id, sweptCurve_1, position_2, extrudedDirection_3, depth_4, ComputeContentHash(sweptCurve_1, position_2, extrudedDirection_3, depth_4))
        {
            // Registration happens only on this public path; Spawn calls the private constructor
            // and registers the result itself.
            AddToDatabase();
        }

        // Constructor setting all values
        IfcSurfaceOfLinearExtrusion(IfcDatabase database, IfcId id,
                                               Entry<IfcId> sweptCurve_1,
                                               Entry<IfcId> position_2,
                                               Entry<IfcId> extrudedDirection_3,
                                               Entry<double> depth_4, uint contentHash) : base(database, id, sweptCurve_1, position_2, contentHash)
        {
            // The hash was computed by the caller and has already gone to the base constructor.
            ExtrudedDirection = extrudedDirection_3;

            Depth = depth_4;
        }



        public static IfcSurfaceOfLinearExtrusion Spawn(IfcDatabase db,
                                       Entry<IfcId> sweptCurve_1,
                                       Entry<IfcId> position_2,
                                       Entry<IfcId> extrudedDirection_3,
                                       Entry<double> depth_4)
        {
            // The same hash goes to the probe and to any new object, so an existing entity and the
            // probe built from equal values carry equal hashes.
            uint contentHash = ComputeContentHash(sweptCurve_1, position_2, extrudedDirection_3, depth_4);
            // This throwaway instance has no database and a null id, and it is never added
            // anywhere.
            IEnumerable<IfcId>? findid = db.ExistingIfcId(new IfcSurfaceOfLinearExtrusion(null, IfcId.Null, sweptCurve_1, position_2, extrudedDirection_3, depth_4, contentHash));

            if (findid != null)
            {
                // Of several matching ids the lowest is used, e.g. 5 out of {9, 5}. The existing
                // object is cast and returned, and no new id is spent.
                return (IfcSurfaceOfLinearExtrusion)db.GetObject(new IfcId(findid.Select(x => x.Id).Min()));

            }
            // Takes MaxIfcId() + 1, so ids grow past the highest in use, e.g. 100 becomes 101.
            IfcSurfaceOfLinearExtrusion res = new IfcSurfaceOfLinearExtrusion(db, new IfcId(db.MaxIfcId() + 1), sweptCurve_1, position_2, extrudedDirection_3, depth_4, contentHash);
            // Without this call the object would exist but db would not contain it.
            res.AddToDatabase();
            return res;
        }

        // ifcString are the parameter of the entity being the text inside the ()
        public static (bool, IfcBase) TrySurfaceOfLinearExtrusionFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            // Cleared by any attribute that fails to parse; the caller still receives the built
            // entity alongside the flag.
            bool ok = true;
            string tmp;

            // A missing position reads as "$", so a short list such as two entries leaves indices
            // 2 and 3 at "$".
            tmp = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> sweptcurve_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceOfLinearExtrusion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
                // After a warning with the entity id and the offending text, the reference becomes
                // a Null entry with IfcId.Null.
                sweptcurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> position_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceOfLinearExtrusion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
                position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> extrudeddirection_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceOfLinearExtrusion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
                extrudeddirection_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<double> depth_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceOfLinearExtrusion " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + tmp);
                // Depth falls back to a Null entry holding 0.
                depth_4 = new Entry<double>(DataEntry.Null, 0);
            }

            // The public constructor registers the entity under id in database whatever ok says.
            return (ok, new IfcSurfaceOfLinearExtrusion(database, id, sweptcurve_1, position_2, extrudeddirection_3, depth_4));
        }


        // Return instanciation string
        public override string ToString()
        {
            // The attribute order here matches the parser's order, so the written line can be read
            // back into the same positions.
            string res = ImportIO.ToIfcString(this.IfcId) + "= IFCSURFACEOFLINEAREXTRUSION(";

            res += ImportIO.ToIfcString(this.SweptCurve) + ",";

            res += ImportIO.ToIfcString(this.Position) + ",";

            res += ImportIO.ToIfcString(this.ExtrudedDirection) + ",";

            res += ImportIO.ToIfcString(this.Depth) + ");";
            return res;
        }

        // Return referenced Ids
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references first, then ExtrudedDirection when it holds a usable id.
            foreach (IfcId refid in base.ReferencedIfcIds())
            { yield return refid; }

            // Skips Null entries and null ids, so at most one extra id is added.
            if (this.ExtrudedDirection.Data == DataEntry.Value && !this.ExtrudedDirection.Value.IsNull)
            { yield return this.ExtrudedDirection.Value; }

            yield break;
        }



        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Ids are remapped through map; Depth is passed through unchanged.
            IfcId idafter = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> sweptcurve_1after = this.SweptCurve.IfcIdCopy(map);
            Entry<IfcId> position_2after = this.Position.IfcIdCopy(map);
            Entry<IfcId> extrudeddirection_3after = this.ExtrudedDirection.IfcIdCopy(map);
            // The copy registers itself in other through the public constructor.
            new IfcSurfaceOfLinearExtrusion(other, idafter, sweptcurve_1after, position_2after, extrudeddirection_3after, this.Depth);
        }

        // Return true if the objects are the same on a data level
        public override bool SameData(IIfcBase item)
        { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            // Only the same type can match. Entries are compared directly, so two references match
            // only with the same stored id.
            if (!(item is IfcSurfaceOfLinearExtrusion castitem)) return false;

            if (castitem.SweptCurve != this.SweptCurve) return false;

            if (castitem.Position != this.Position) return false;

            if (castitem.ExtrudedDirection != this.ExtrudedDirection) return false;

            if (castitem.Depth != this.Depth) return false;


            return true;
        }

        static uint ComputeContentHash(Entry<IfcId> sweptCurve_1,
                                      Entry<IfcId> position_2,
                                      Entry<IfcId> extrudedDirection_3,
                                      Entry<double> depth_4)
        {
            // Fed in attribute order, with the depth last.
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, sweptCurve_1);

            ImportIO.Add(crc, position_2);

            ImportIO.Add(crc, extrudedDirection_3);

            ImportIO.Add(crc, depth_4);


            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Yields nothing, so this entity adds no add-on links to others.
            yield break;
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)


        {
            Crc32 crc = new Crc32();

            // Each reference is hashed through the database and the add-on map, so the result
            // reflects the referenced entities rather than their ids.
            crc.AddDeepHash(this.Database, this.SweptCurve, addOns);

            crc.AddDeepHash(this.Database, this.Position, addOns);

            crc.AddDeepHash(this.Database, this.ExtrudedDirection, addOns);

            // Depth is added by value after the three references.
            ImportIO.Add(crc, Depth);


            List<IfcId>? addon;
            // Hashes this entity's add-on set when the map has one, otherwise a null set, so the
            // hash always ends with this step.
            if (!(addOns is null) && addOns.TryGetValue(this.IfcId, out addon))
            { crc.Add(this.Database.DeepHashExpressSet(addon, addOns, true)); }
            else
            { crc.Add(this.Database.DeepHashExpressSet(null, addOns, true)); }


            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            // A null item or an item of another type fails immediately.
            if (!(item is IfcSurfaceOfLinearExtrusion castitem)) return false;

            if (!this.Database.DeepEquals(this.SweptCurve, thisAddOns, castitem.Database, castitem.SweptCurve, itemAddOns)) return false;

            if (!this.Database.DeepEquals(this.Position, thisAddOns, castitem.Database, castitem.Position, itemAddOns)) return false;

            if (!this.Database.DeepEquals(this.ExtrudedDirection, thisAddOns, castitem.Database, castitem.ExtrudedDirection, itemAddOns)) return false;

            // Depth must match exactly; no tolerance is applied.
            if (this.Depth != castitem.Depth) return false;


            List<IfcId>? thisitemAddon;
            // The nested branches pass each side's add-on list, or null when that side has none,
            // so all four combinations reach DeepEqualsExpressSet.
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
