/*
 * Holds a planar force load as an entity with a name reference and three force components, stored
 * in an IfcDatabase. Objects enter the database through the public constructor, which the
 * STEP-line parser and AddCopyTo use. They also enter through Spawn, which first looks for an
 * existing entity with equal content and reuses it. A CRC32 content hash over the four fields is
 * computed before construction and handed to the base class. SameContent compares field values
 * directly. DeepHash and DeepEquals instead resolve Name through its database and also fold in the
 * add-ons registered for this id.
 */
using System.Collections.Generic;
using System.Linq;
using static Obtevia.Messages;
using static NotIfc.ImportIO;
using static NotIfc.ImportDeepComparison;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Sealed, so SameContent and DeepEquals need only a type test and no class-id check.
    /// </summary>
    public sealed class IfcStructuralLoadPlanarForce : IfcStructuralLoadStatic
    {
        /// <summary>
        /// A component that failed to parse is stored as a null entry holding 0 rather than left
        /// unset.
        /// </summary>
        public readonly Entry<double> PlanarForceX;
        public readonly Entry<double> PlanarForceY;
        public readonly Entry<double> PlanarForceZ;
        
        public override IfcClassId ClassId() => IfcClassId.IfcStructuralLoadPlanarForce;

        /// <summary>
        /// Registers the object in database as soon as it is built, so constructing with a live
        /// database has a side effect.
        /// </summary>
        public IfcStructuralLoadPlanarForce(IfcDatabase database, IfcId id, 
                        Entry<IfcId> name_1, 
                        Entry<double> planarForceX_2, 
                        Entry<double> planarForceY_3, 
                        Entry<double> planarForceZ_4) : this(database, id, name_1, planarForceX_2, planarForceY_3, planarForceZ_4, ComputeContentHash(name_1, planarForceX_2, planarForceY_3, planarForceZ_4))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Builds without registering, which lets Spawn create a detached probe with a null
        /// database and IfcId.Null; contentHash must come from ComputeContentHash of the same
        /// arguments.
        /// </summary>
        private IfcStructuralLoadPlanarForce(IfcDatabase database, IfcId id, 
                        Entry<IfcId> name_1, 
                        Entry<double> planarForceX_2, 
                        Entry<double> planarForceY_3, 
                        Entry<double> planarForceZ_4, 
                        uint contentHash) : base(database, id, name_1, contentHash)
        {
            PlanarForceX = planarForceX_2;
            PlanarForceY = planarForceY_3;
            PlanarForceZ = planarForceZ_4;
        }

        /// <summary>
        /// May hand back an existing shared instance rather than a fresh one.
        /// </summary>
        public static IfcStructuralLoadPlanarForce Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> planarForceX_2, Entry<double> planarForceY_3, Entry<double> planarForceZ_4)
        {
            var ch = ComputeContentHash(name_1, planarForceX_2, planarForceY_3, planarForceZ_4);
            // The probe is never added to db; it only carries the fields and hash that
            // ExistingIfcId matches against.
            var equals = db.ExistingIfcId(new IfcStructuralLoadPlanarForce(null, IfcId.Null, name_1, planarForceX_2, planarForceY_3, planarForceZ_4, ch));
            if (equals != null)
            {
                // Several matches resolve to the lowest id, e.g. matches #12 and #7 give #7, so
                // repeated calls with equal content return the same object.
                return (IfcStructuralLoadPlanarForce)db.GetObject(new IfcId(equals.Select(x => x.Id).Min()));
            }
            // The new id is one past the current maximum, e.g. 40 gives #41; registration is
            // explicit because the private constructor does not register.
            var o = new IfcStructuralLoadPlanarForce(db, new IfcId(db.MaxIfcId() + 1), name_1, planarForceX_2, planarForceY_3, planarForceZ_4, ch);
            o.AddToDatabase();
            return o;
        }
        
        /// <summary>
        /// Reads the attributes in order: name, X, Y, Z. A failed field logs a warning, clears ok
        /// and gets a null entry, so parsing always reaches the end.
        /// </summary>
        public static System.ValueTuple<bool, IfcBase> TryStructuralLoadPlanarForceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
            {
                var ok = true;
                // Missing positions are read as "$", e.g. with two attributes Y and Z are both
                // parsed from "$".
                var currentString = 0 < data.Count ? data[0] : "$";
                if (!ImportIO.TryFromIfcString(currentString, out Entry<IfcId> name_1))
                {
                    ok = false;
                    Handle(Type.Warning, $"IfcStructuralLoadPlanarForce {id.ToIfcString()} : Cannot parse Entry<IfcId> from {currentString}");
                    name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                currentString = 1 < data.Count ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(currentString, out Entry<double> planarForceX_2))
                {
                    ok = false;
                    Handle(Type.Warning, $"IfcStructuralLoadPlanarForce {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
                    planarForceX_2 = new Entry<double>(DataEntry.Null, 0);
                }
                currentString = 2 < data.Count ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(currentString, out Entry<double> planarForceY_3))
                {
                    ok = false;
                    Handle(Type.Warning, $"IfcStructuralLoadPlanarForce {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
                    planarForceY_3 = new Entry<double>(DataEntry.Null, 0);
                }
                currentString = 3 < data.Count ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(currentString, out Entry<double> planarForceZ_4))
                {
                    ok = false;
                    Handle(Type.Warning, $"IfcStructuralLoadPlanarForce {id.ToIfcString()} : Cannot parse Entry<double> from {currentString}");
                    planarForceZ_4 = new Entry<double>(DataEntry.Null, 0);
                }
                // The object is created and registered even when ok is false, so partly parsed
                // records still exist with null fields.
                return (ok, new IfcStructuralLoadPlanarForce(database, id, name_1, planarForceX_2, planarForceY_3, planarForceZ_4));
            }
        // override object.ToString
        public override string ToString() => $"{this.IfcId.ToIfcString()}= IFCSTRUCTURALLOADPLANARFORCE({Name.SelectToIfcString(Database)},{PlanarForceX.ToIfcString()},{PlanarForceY.ToIfcString()},{PlanarForceZ.ToIfcString()});";

        /// <summary>
        /// The three components are numbers, not ids, so the base list is returned unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();


        // Copy
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the own id and Name go through map; the numbers pass unchanged, and the public
            // constructor registers the copy in other.
            var id = this.IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            new IfcStructuralLoadPlanarForce(other, id, 
                         name_1,
                         PlanarForceX,
                         PlanarForceY,
                         PlanarForceZ);
        }


        public override bool SameData(IIfcBase item) => this.SameContent(item);
        
        /// <summary>
        /// Name is compared as an entry, not by the entity it points to, so two names with equal
        /// content under different ids do not match here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcStructuralLoadPlanarForce s &&
                this.Name == s.Name && 
                this.PlanarForceX == s.PlanarForceX && 
                this.PlanarForceY == s.PlanarForceY && 
                this.PlanarForceZ == s.PlanarForceZ)
            { return true; }
            return false;
        }

        /// <summary>
        /// Field order is name, X, Y, Z; both constructors and Spawn rely on this one method, so
        /// equal content always gives equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> planarForceX_2, Entry<double> planarForceY_3, Entry<double> planarForceZ_4)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_1);
            hash.Add(planarForceX_2);
            hash.Add(planarForceY_3);
            hash.Add(planarForceZ_4);
            return hash.Inverse;
        }

        // AddOn
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();


        // deep comparison

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)

        {
            // Name is hashed by its resolved content through the database and add-ons, so equal
            // names under different ids hash alike.
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash((IfcDataStorage)Database, Name, addOns);
            hash.Add(PlanarForceX);
            hash.Add(PlanarForceY);
            hash.Add(PlanarForceZ);
            // A null map or no entry for this id yields null, which is still passed to
            // DeepHashExpressSet.
            var exp = addOns != null && addOns.TryGetValue(this.IfcId, out var l) ? l : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, exp, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash: deep Name comparison across both databases, the numbers by value, then
        /// both add-on sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralLoadPlanarForce e)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)e.Database, e.Name, itemAddOns)) return false;
            if (PlanarForceX != e.PlanarForceX) return false;
            if (PlanarForceY != e.PlanarForceY) return false;
            if (PlanarForceZ != e.PlanarForceZ) return false;
            // Each side looks up its own id in its own map; a missing map or entry gives null for
            // that side.
            var exp = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var l) ? l : null;
            var entityExp = itemAddOns != null && itemAddOns.TryGetValue(e.IfcId, out var entityL) ? entityL : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, exp, thisAddOns, e.Database, entityExp, itemAddOns, true);
        }

    }
}
