/*
 * Holds one swept-surface entity: two inherited references plus an axis-position reference.
 * Objects are built and registered by the public constructor, by Spawn, or by the text parser.
 * Spawn returns an existing entity with equal content when the database finds one and otherwise
 * takes the next id. A CRC content hash of the three attributes is computed before construction
 * and given to the base class. The remaining members serialize the entity, list and remap its
 * references, and compare or hash it by stored ids or deeply through the database and add-on sets.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{

    public sealed class IfcSurfaceOfRevolution : IfcSweptSurface
    {

        /// <summary>
        /// Id of the axis-position entity, attribute 3. Like the inherited references, it is
        /// remapped on copy and followed in deep hashing and comparison.
        /// </summary>
        public readonly Entry<IfcId> AxisPosition;

        public override IfcClassId ClassId() => IfcClassId.IfcSurfaceOfRevolution;

        // Constructor setting all values
        public
        IfcSurfaceOfRevolution(IfcDatabase database, IfcId id,
                                       Entry<IfcId> sweptCurve_1,
                                       Entry<IfcId> position_2,
                                       Entry<IfcId> axisPosition_3)
                        : this(database, id, sweptCurve_1, position_2, axisPosition_3, ComputeContentHash(sweptCurve_1, position_2, axisPosition_3))
        {
            // Only this constructor registers the object; the private one is also used for Spawn's
            // unregistered probe.
            AddToDatabase();
        }

        // Constructor setting all values
        IfcSurfaceOfRevolution(IfcDatabase database, IfcId id,
                                               Entry<IfcId> sweptCurve_1,
                                               Entry<IfcId> position_2,
                                               Entry<IfcId> axisPosition_3, uint contentHash) : base(database, id, sweptCurve_1, position_2, contentHash)
        {
            AxisPosition = axisPosition_3;
        }



        public static IfcSurfaceOfRevolution Spawn(IfcDatabase db,
                                       Entry<IfcId> sweptCurve_1,
                                       Entry<IfcId> position_2,
                                       Entry<IfcId> axisPosition_3)
        {
            // Hash of the three attributes, shared by the probe and by any newly created object.
            uint contentHash = ComputeContentHash(sweptCurve_1, position_2, axisPosition_3);
            // Built only for the lookup, with a null database and a null id, and never registered.
            IEnumerable<IfcId>? findid = db.ExistingIfcId(new IfcSurfaceOfRevolution(null, IfcId.Null, sweptCurve_1, position_2, axisPosition_3, contentHash));

            if (findid != null)
            {
                // The lowest matching id is chosen, e.g. 3 from matches 3 and 8, and the stored
                // object is returned.
                return (IfcSurfaceOfRevolution)db.GetObject(new IfcId(findid.Select(x => x.Id).Min()));

            }
            // A fresh id one above the current maximum, e.g. 21 when MaxIfcId is 20.
            IfcSurfaceOfRevolution res = new IfcSurfaceOfRevolution(db, new IfcId(db.MaxIfcId() + 1), sweptCurve_1, position_2, axisPosition_3, contentHash);
            // Required because the private constructor does not add the object to db.
            res.AddToDatabase();
            return res;
        }

        // ifcString are the parameter of the entity being the text inside the ()
        public static (bool, IfcBase) TrySurfaceOfRevolutionFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            // Ends false if any of the three attributes fails to parse.
            bool ok = true;
            string tmp;

            // An index beyond the list is read as "$": an empty list gives "$" for all three
            // attributes.
            tmp = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> sweptcurve_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceOfRevolution " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
                // The warning records the id and text, then the reference becomes a Null entry so
                // the object can still be built.
                sweptcurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> position_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceOfRevolution " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
                position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            tmp = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> axisposition_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSurfaceOfRevolution " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tmp);
                axisposition_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The public constructor registers the object even when ok is false.
            return (ok, new IfcSurfaceOfRevolution(database, id, sweptcurve_1, position_2, axisposition_3));
        }


        // Return instanciation string
        public override string ToString()
        {
            // Writes id, keyword and the three attributes in parser order, ending with ");".
            string res = ImportIO.ToIfcString(this.IfcId) + "= IFCSURFACEOFREVOLUTION(";

            res += ImportIO.ToIfcString(this.SweptCurve) + ",";

            res += ImportIO.ToIfcString(this.Position) + ",";

            res += ImportIO.ToIfcString(this.AxisPosition) + ");";
            return res;
        }

        // Return referenced Ids
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Inherited references are yielded before AxisPosition.
            foreach (IfcId refid in base.ReferencedIfcIds())
            { yield return refid; }

            // Only an entry holding a non-null id is yielded.
            if (this.AxisPosition.Data == DataEntry.Value && !this.AxisPosition.Value.IsNull)
            { yield return this.AxisPosition.Value; }

            yield break;
        }



        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id is translated through map before the copy is built.
            IfcId idafter = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> sweptcurve_1after = this.SweptCurve.IfcIdCopy(map);
            Entry<IfcId> position_2after = this.Position.IfcIdCopy(map);
            Entry<IfcId> axisposition_3after = this.AxisPosition.IfcIdCopy(map);
            // Registration in other happens inside the public constructor.
            new IfcSurfaceOfRevolution(other, idafter, sweptcurve_1after, position_2after, axisposition_3after);
        }

        // Return true if the objects are the same on a data level
        public override bool SameData(IIfcBase item)
        { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            // Non-matching types return false; the three entries are then compared by stored
            // value.
            if (!(item is IfcSurfaceOfRevolution castitem)) return false;

            if (castitem.SweptCurve != this.SweptCurve) return false;

            if (castitem.Position != this.Position) return false;

            if (castitem.AxisPosition != this.AxisPosition) return false;


            return true;
        }

        static uint ComputeContentHash(Entry<IfcId> sweptCurve_1,
                                      Entry<IfcId> position_2,
                                      Entry<IfcId> axisPosition_3)
        {
            // The order of the three Add calls defines the hash, so changing it changes every
            // stored hash.
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, sweptCurve_1);

            ImportIO.Add(crc, position_2);

            ImportIO.Add(crc, axisPosition_3);


            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // Yields nothing; this entity is not an add-on of any other.
            yield break;
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)


        {
            Crc32 crc = new Crc32();

            // References are hashed through the database with the add-on map instead of by raw id.
            crc.AddDeepHash(this.Database, this.SweptCurve, addOns);

            crc.AddDeepHash(this.Database, this.Position, addOns);

            crc.AddDeepHash(this.Database, this.AxisPosition, addOns);


            List<IfcId>? addon;
            // Adds the hash of this entity's add-on set, or of a null set when there is none.
            if (!(addOns is null) && addOns.TryGetValue(this.IfcId, out addon))
            { crc.Add(this.Database.DeepHashExpressSet(addon, addOns, true)); }
            else
            { crc.Add(this.Database.DeepHashExpressSet(null, addOns, true)); }


            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            // A null item or an item of another type fails before any reference is compared.
            if (!(item is IfcSurfaceOfRevolution castitem)) return false;

            if (!this.Database.DeepEquals(this.SweptCurve, thisAddOns, castitem.Database, castitem.SweptCurve, itemAddOns)) return false;

            if (!this.Database.DeepEquals(this.Position, thisAddOns, castitem.Database, castitem.Position, itemAddOns)) return false;

            if (!this.Database.DeepEquals(this.AxisPosition, thisAddOns, castitem.Database, castitem.AxisPosition, itemAddOns)) return false;


            List<IfcId>? thisitemAddon;
            // Each side's add-on list, or null when it has none, is passed on, so the four
            // branches reach DeepEqualsExpressSet for every combination.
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
