/*
 * Holds a single structural force load as three force and three moment components on top of the
 * Name kept by its static-load base, and registers each instance in an IfcDatabase. The public
 * constructor, Spawn and the import parser are the ways in. Spawn reuses a stored equal load
 * before allocating a new id. All paths share a CRC32 content hash over the seven attributes,
 * computed before the base constructor runs. Output, copying, hashing and comparison all walk the
 * attributes in one fixed order. The class is not sealed, so its comparisons also check ClassId to
 * reject derived objects.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Left open for derivation through the protected constructor. That is why SameContent and
    /// DeepEquals compare ClassId as well as testing the type.
    /// </summary>
    public class IfcStructuralLoadSingleForce : IfcStructuralLoadStatic
    {
        public readonly Entry<double> ForceX;
        public readonly Entry<double> ForceY;
        public readonly Entry<double> ForceZ;
        public readonly Entry<double> MomentX;
        public readonly Entry<double> MomentY;
        public readonly Entry<double> MomentZ;
        public override IfcClassId ClassId() => IfcClassId.IfcStructuralLoadSingleForce;

        /// <summary>
        /// Computes the hash over the seven attributes, fills the fields, then registers with
        /// database. Used by the import parser and AddCopyTo.
        /// </summary>
        public IfcStructuralLoadSingleForce(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7)
            : this(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Protected and non-registering. Spawn uses it for a detached probe (null database,
        /// IfcId.Null), and derived classes can pass a hash covering their own extra attributes.
        /// </summary>
        protected IfcStructuralLoadSingleForce(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, uint contentHash)
            : base(database, id, name_1, contentHash)
        {
            ForceX = forceX_2;
            ForceY = forceY_3;
            ForceZ = forceZ_4;
            MomentX = momentX_5;
            MomentY = momentY_6;
            MomentZ = momentZ_7;
        }
        /// <summary>
        /// Hides the base Spawn so the lookup uses this class's attributes and hash.
        /// </summary>
        public new static IfcStructuralLoadSingleForce Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7)
        {
            var hash = ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7);
            var sameIds = db.ExistingIfcId(new IfcStructuralLoadSingleForce(null, IfcId.Null, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, hash));
            // Returns the match with the smallest id. Stored duplicates 30 and 18 give 18.
            if (sameIds != null) return (IfcStructuralLoadSingleForce)db.GetObject(new IfcId(sameIds.Select(x => x.Id).Min()));
            // A new id is one past the current maximum: 99 becomes 100.
            var item = new IfcStructuralLoadSingleForce(db, new IfcId(db.MaxIfcId() + 1), name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, hash);
            item.AddToDatabase();
            return item;
        }
        /// <summary>
        /// Parses seven positional attributes. Each failure is logged with this object's id, clears
        /// the returned flag and is replaced by a null entry; the rest still parse and an object is
        /// always registered.
        /// </summary>
        public new static (bool, IfcBase) TryStructuralLoadSingleForceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            var ret = true;
            // Positions past the end of data read as "$" instead of throwing.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> forceX_2))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                forceX_2 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> forceY_3))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                forceY_3 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> forceZ_4))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                forceZ_4 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> momentX_5))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                momentX_5 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> momentY_6))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                momentY_6 = new Entry<double>(DataEntry.Null, 0);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> momentZ_7))
            {
                ret = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                momentZ_7 = new Entry<double>(DataEntry.Null, 0);
            }
            return (ret, new IfcStructuralLoadSingleForce(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7));
        }
        /// <summary>
        /// Writes the id, "=", the entity name and the seven attributes in import order. Name goes
        /// through the database; the numbers are written directly.
        /// </summary>
        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCSTRUCTURALLOADSINGLEFORCE(" + Name.SelectToIfcString(Database) + ","
                    + ForceX.ToIfcString() + ","
                    + ForceY.ToIfcString() + ","
                    + ForceZ.ToIfcString() + ","
                    + MomentX.ToIfcString() + ","
                    + MomentY.ToIfcString() + ","
                    + MomentZ.ToIfcString() + ");";
        }

        /// <summary>
        /// Returns the IDs referenced by this object.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The six numeric components hold no references, so only the inherited ones are
            // returned.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Adds a copy of the current object in the given ifc file
        /// </summary>
        /// <param name="map"> The way all IDs should be mapped.</param> 
        /// <param name="other"> Where to copy to.</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            // Translates own id and Name through map, keeps the numbers, and registers the copy in
            // other via the public constructor.
            var copy = new IfcStructuralLoadSingleForce(other, id, name_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ);
        }
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralLoadSingleForce o)) return false;
            // A derived object passes the type test but reports a different ClassId. This rejects
            // it even when its inherited fields match.
            if (IfcClassId.IfcStructuralLoadSingleForce != o.ClassId()) return false;
            return Name == o.Name
                && ForceX == o.ForceX
                && ForceY == o.ForceY
                && ForceZ == o.ForceZ
                && MomentX == o.MomentX
                && MomentY == o.MomentY
                && MomentZ == o.MomentZ;
        }
        static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7)
        {
            // Same order as the constructor parameters. Spawn's probe and stored objects must be
            // hashed identically for the lookup to match.
            var crc32 = new Crc32();
            crc32.Add(name_1);
            crc32.Add(forceX_2);
            crc32.Add(forceY_3);
            crc32.Add(forceZ_4);
            crc32.Add(momentX_5);
            crc32.Add(momentY_6);
            crc32.Add(momentZ_7);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // A force load is never itself an add-on of another object.
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Name contributes through AddDeepHash with the database and add-on map; the six
            // numbers contribute their values.
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.Add(ForceX);
            crc32.Add(ForceY);
            crc32.Add(ForceZ);
            crc32.Add(MomentX);
            crc32.Add(MomentY);
            crc32.Add(MomentZ);
            // Add-ons are looked up by this object's id; a missing entry or null map yields null.
            var myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmp) ? tmp : null;
            crc32.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return crc32.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Same order as DeepHash: type and ClassId, Name across both databases, each
            // component, then the two objects' add-on sets, stopping at the first difference.
            if (item == null) return false;
            if (!(item is IfcStructuralLoadSingleForce o)) return false;
            if (IfcClassId.IfcStructuralLoadSingleForce != o.ClassId()) return false;
            if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (ForceX != o.ForceX) return false;
            if (ForceY != o.ForceY) return false;
            if (ForceZ != o.ForceZ) return false;
            if (MomentX != o.MomentX) return false;
            if (MomentY != o.MomentY) return false;
            if (MomentZ != o.MomentZ) return false;
            var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmp) ? tmp : null;
            var itAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> tmp2) ? tmp2 : null;
            if (!Database.DeepEqualsExpressSet(myAddOns, thisAddOns, o.Database, itAddOns, itemAddOns, true)) return false;
            return true;
        }
    }
}
