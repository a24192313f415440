/*
 * Represents a single static load made of three force and three moment values plus a name
 * reference, with routines to create, parse, print, copy, hash and compare it. The public
 * constructor registers the object with AddToDatabase, while the protected one only stores values
 * so Spawn and derived classes decide when to register. Spawn computes the content hash once,
 * probes the database for an equal object and either returns the lowest matching id or registers a
 * new object one above MaxIfcId. Because the class is not sealed, SameContent and DeepEquals also
 * check ClassId so derived types do not count as equal.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public class IfcStructuralLoadSingleForce : IfcStructuralLoadStatic
    {
        /// <summary>
        /// ForceX to MomentZ are attributes two to seven, read from data[1] to data[6], in the
        /// order used by the parser, ToString and both hashes.
        /// </summary>
        public readonly Entry<double> ForceX;
        public readonly Entry<double> ForceY;
        public readonly Entry<double> ForceZ;
        public readonly Entry<double> MomentX;
        public readonly Entry<double> MomentY;
        public readonly Entry<double> MomentZ;

        public override IfcClassId ClassId() { return IfcClassId.IfcStructuralLoadSingleForce; }

        /// <summary>
        /// Registers immediately; the parser and AddCopyTo count on this, since neither calls
        /// AddToDatabase itself.
        /// </summary>
        public IfcStructuralLoadSingleForce(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7)
            : this(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Protected so derived classes can chain to it with their own hash; it stores the values
        /// and passes the hash to the base without calling AddToDatabase.
        /// </summary>
        protected IfcStructuralLoadSingleForce(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7, uint contentHash) : base(database, id, name_1, contentHash)
        {
            ForceX = forceX_2;
            ForceY = forceY_3;
            ForceZ = forceZ_4;
            MomentX = momentX_5;
            MomentY = momentY_6;
            MomentZ = momentZ_7;
        }

        public static IfcStructuralLoadSingleForce Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7)
        {
            uint contentHash = ComputeContentHash(name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7);
            // The probe has a null database and IfcId.Null and is dropped after the lookup.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcStructuralLoadSingleForce(null, IfcId.Null, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, contentHash));
            if (existing != null)
            {
                // The lowest id among matches wins, so matches 7 and 19 return 7.
                return (IfcStructuralLoadSingleForce)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            // Registration is explicit here because the protected constructor does not call
            // AddToDatabase.
            var newObject = new IfcStructuralLoadSingleForce(db, new IfcId(db.MaxIfcId() + 1), name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7, contentHash);
            newObject.AddToDatabase();
            return newObject;
        }

        /// <summary>
        /// Reads seven positions, the name and then six numbers; missing positions count as "$",
        /// and unparsable ones are logged and replaced by null entries. The object is built and
        /// registered either way, with the flag false after any failure.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLoadSingleForceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool rc = true;
            string item;
            item = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_1))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + item);
                // A null entry keeps the object constructible; only the flag and the log record
                // the failure.
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            item = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> forceX_2))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                forceX_2 = new Entry<double>(DataEntry.Null, 0);
            }

            item = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> forceY_3))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                forceY_3 = new Entry<double>(DataEntry.Null, 0);
            }

            item = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> forceZ_4))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                forceZ_4 = new Entry<double>(DataEntry.Null, 0);
            }

            item = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> momentX_5))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                momentX_5 = new Entry<double>(DataEntry.Null, 0);
            }

            item = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> momentY_6))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                momentY_6 = new Entry<double>(DataEntry.Null, 0);
            }

            item = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> momentZ_7))
            {
                rc = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLoadSingleForce " + id.ToIfcString() + " : Cannot parse Entry<double> from " + item);
                momentZ_7 = new Entry<double>(DataEntry.Null, 0);
            }

            return (rc, new IfcStructuralLoadSingleForce(database, id, name_1, forceX_2, forceY_3, forceZ_4, momentX_5, momentY_6, momentZ_7));
        }

        public override string ToString()
        {
            // Uses the parser's attribute order, so a written line can be read back into equal
            // values.
            return IfcId.ToIfcString() + "= IFCSTRUCTURALLOADSINGLEFORCE(" +
            ImportIO.SelectToIfcString(Name, Database) + "," +
                ForceX.ToIfcString() + "," +
                ForceY.ToIfcString() + "," +
                ForceZ.ToIfcString() + "," +
                MomentX.ToIfcString() + "," +
                MomentY.ToIfcString() + "," +
                MomentZ.ToIfcString() + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Force and moment values are numbers, so only the base's references apply.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The id and Name are mapped into the target database's ids; the six numbers are
            // reused as they are.
            var newId = IfcId.IfcIdCopy(map);
            Entry<IfcId> name_1 = Name.IfcIdCopy(map);
            // The result is unused because the public constructor already registers the copy in
            // other.
            var newObject = new IfcStructuralLoadSingleForce(other, newId, name_1, ForceX, ForceY, ForceZ, MomentX, MomentY, MomentZ);
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcStructuralLoadSingleForce other)
            {
                // The type test also accepts derived types; requiring other.ClassId() to equal
                // this class's id rejects any subclass whose ClassId override returns a different
                // id.
                return IfcClassId.IfcStructuralLoadSingleForce == other.ClassId() &&
                    Name == other.Name &&
                    ForceX == other.ForceX &&
                    ForceY == other.ForceY &&
                    ForceZ == other.ForceZ &&
                    MomentX == other.MomentX &&
                    MomentY == other.MomentY &&
                    MomentZ == other.MomentZ;
            }
            return false;
        }

        /// <summary>
        /// Computes a CRC-32 over the seven attributes in order and returns its Inverse; both Spawn
        /// and the public constructor use it, so equal values give an equal stored hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> forceX_2, Entry<double> forceY_3, Entry<double> forceZ_4, Entry<double> momentX_5, Entry<double> momentY_6, Entry<double> momentZ_7)
        {
            var c = new Obtevia.Crc32();
            c.Add(name_1);
            c.Add(forceX_2);
            c.Add(forceY_3);
            c.Add(forceZ_4);
            c.Add(momentX_5);
            c.Add(momentY_6);
            c.Add(momentZ_7);
            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity is an add-on to no other object.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Name adds the deep hash of its target rather than its id, followed by the six numbers
        /// and then the hash of this object's add-on list from addOns, which is null if the map or
        /// its entry is missing.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Obtevia.Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.Add(ForceX);
            c.Add(ForceY);
            c.Add(ForceZ);
            c.Add(MomentX);
            c.Add(MomentY);
            c.Add(MomentZ);
            var localAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> v1) ? v1 : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, localAddOns, addOns, true));
            return c.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null || !(item is IfcStructuralLoadSingleForce other))
            {
                return false;
            }
            // Rejects subclasses that report another ClassId, as SameContent does.
            if (IfcClassId.IfcStructuralLoadSingleForce != other.ClassId())
            {
                return false;
            }
            // Name is compared through both databases and both add-on maps instead of by raw id.
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            // The first differing number ends the test early.
            if (ForceX != other.ForceX)
            {
                return false;
            }
            if (ForceY != other.ForceY)
            {
                return false;
            }
            if (ForceZ != other.ForceZ)
            {
                return false;
            }
            if (MomentX != other.MomentX)
            {
                return false;
            }
            if (MomentY != other.MomentY)
            {
                return false;
            }
            if (MomentZ != other.MomentZ)
            {
                return false;
            }
            // Each object's add-ons are found by its own id in its own map, since ids can differ
            // between the two databases.
            var localAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> v1) ? v1 : null;
            var itemLocalAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> v2) ? v2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, localAddOns, thisAddOns, other.Database, itemLocalAddOns, itemAddOns, true);
        }

    }
}
