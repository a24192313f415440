/*
 * Holds one SI unit record made of a dimensions reference, a unit type, an optional prefix and an
 * optional unit name. Records come from parsing a positional list of attribute strings, from Spawn
 * (which reuses a stored record with equal content), or from copying into another database. The
 * content hash is computed before the base constructor runs and is passed to it. Lookups through
 * ExistingIfcId use a probe instance with a null database and null id that carries the same hash.
 * SameContent compares the stored entries as they are, while DeepHash and DeepEquals follow
 * Dimensions into its database and also take the add-on lists into account.
 */
using Obtevia;
using Obtevia.Units;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcSIUnit : IfcNamedUnit, ISIUnit
    {
        public readonly Entry<IfcSIPrefix> Prefix;
        public readonly Entry<IfcSIUnitName> Name;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSIUnit;
        }

        /// <summary>
        /// The prefix is cast only when Data is DataEntry.Value, and every other state gives NULL.
        /// The cast carries the numeric value across from one enum to the other, so both enums must
        /// number their members alike.
        /// </summary>
        public Obtevia.Units.IfcSIPrefix SIPrefix { get { return Prefix.Data == DataEntry.Value ? (Obtevia.Units.IfcSIPrefix)Prefix.Value : Obtevia.Units.IfcSIPrefix.NULL; } }

        /// <summary>
        /// Uses the same rule as SIPrefix: an entry without a value becomes IfcSIUnitName.NULL, and
        /// the cast keeps the numeric value.
        /// </summary>
        public Obtevia.Units.IfcSIUnitName SIName { get { return Name.Data == DataEntry.Value ? (Obtevia.Units.IfcSIUnitName)Name.Value : Obtevia.Units.IfcSIUnitName.NULL; } }

        #region construction and destruction

        /// <summary>
        /// Hashes the same four entries it passes on, then registers the new object with
        /// AddToDatabase. It does no duplicate check, so parsing keeps every record the file holds.
        /// </summary>
        public IfcSIUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4)
            : this(database, id, dimensions_1, unitType_2, prefix_3, name_4,
                  ComputeContentHash(dimensions_1, unitType_2, prefix_3, name_4))
        { AddToDatabase(); }

        /// <summary>
        /// Does not register the object. This lets Spawn and SpawnDeepCopyTo build throwaway
        /// probes, and build new objects whose registration they perform themselves.
        /// </summary>
        private IfcSIUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4, uint contentHash)
           : base(database, id, dimensions_1, unitType_2, contentHash)
        {
            Prefix = prefix_3;
            Name = name_4;
        }

        /// <summary>
        /// Reuses content before it creates anything. If the database already holds an equal unit,
        /// that unit is returned. Otherwise a new one is added with id MaxIfcId + 1, so if the
        /// highest id is 41 the new unit gets 42.
        /// </summary>
        public static IfcSIUnit Spawn(IfcDatabase db, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4)
        {
            var ch = ComputeContentHash(dimensions_1, unitType_2, prefix_3, name_4);
            var existing = db.ExistingIfcId(new IfcSIUnit(null, IfcId.Null, dimensions_1, unitType_2, prefix_3, name_4, ch));
            if (existing != null)
            {
                // Several stored objects can share the content, so the smallest id is chosen.
                // Repeated Spawn calls with the same attributes therefore return the same object.
                return (IfcSIUnit)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }
            var s = new IfcSIUnit(db, new IfcId(db.MaxIfcId() + 1), dimensions_1, unitType_2, prefix_3, name_4, ch);
            s.AddToDatabase();
            return s;
        }
        #endregion

        #region Funcitons for parsing Ifc File line into strong typed data
        /// <summary>
        /// Fuction that parse the data from an Ifc List. It returns a tuple with a bool and the object.
        /// It should not throw so all error that can be related to the file should be included in a log.
        /// The bool represents the how certain we are that the parsing will result in a correct object. false if there is a risk that it is wrond.  
        /// </summary>
        public static ValueTuple<bool, IfcBase> TrySIUnitFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool ok = true;
            // A list shorter than four is read as if the missing trailing attributes were "$".
            s = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> dimensions_1))
            {
                // A failed attribute does not stop parsing. The warning is logged, ok becomes
                // false, and a Null entry takes its place, so every bad attribute of the line gets
                // reported.
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSIUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                dimensions_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Ifc4.IfcUnitEnum> unitType_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSIUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcUnitEnum> from " + s);
                unitType_2 = new Entry<Ifc4.IfcUnitEnum>(DataEntry.Null, Ifc4.IfcUnitEnum.NULL);
            }
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Ifc4.IfcSIPrefix> prefix_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSIUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSIPrefix> from " + s);
                prefix_3 = new Entry<Ifc4.IfcSIPrefix>(DataEntry.Null, Ifc4.IfcSIPrefix.NULL);
            }
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<Ifc4.IfcSIUnitName> name_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcSIUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSIUnitName> from " + s);
                name_4 = new Entry<Ifc4.IfcSIUnitName>(DataEntry.Null, Ifc4.IfcSIUnitName.NULL);
            }
            // Uses the public constructor, so the object is added to the database even when ok is
            // false.
            return (ok, new IfcSIUnit(database, id, dimensions_1, unitType_2, prefix_3, name_4));
        }
        #endregion

        public override string ToString()
        {
            // Writes the attributes in the same positional order that TrySIUnitFromIfcString reads
            // them.
            return ImportIO.ToIfcString(IfcId) + "= IFCSIUNIT(" +
                ImportIO.ToIfcString(Dimensions) + "," +
                /* Attribute UnitType : IfcUnitEnum */ ImportIO.ToIfcString(UnitType) + "," +
                /* Attribute Prefix : IfcSIPrefix */ ImportIO.ToIfcString(Prefix) + "," +
                /* Attribute Name : IfcSIUnitName */ ImportIO.ToIfcString(Name) +
                ");";
        }

        #region Copy funtions

        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        /// <summary>
        /// Only the object's own id and Dimensions are translated through map. UnitType, Prefix and
        /// Name are plain values and are passed unchanged. The public constructor registers the
        /// copy in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idi = IfcId.IfcIdCopy(map);
            var dimensions_1 = Dimensions.IfcIdCopy(map);
            new IfcSIUnit(other, idi, dimensions_1, UnitType, Prefix, Name);
        }

        /// <summary>
        /// Does nothing if this object is already mapped. Dimensions is spawned first so that its
        /// target id is known before hashing. Candidates in the target are then tried in ascending
        /// id order, and the first one that passes DeepEquals is reused. Only when none matches is
        /// a new unit created and its add-ons spawned.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId))
                return;
            var dimensions_1 = Dimensions.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            var ch = IfcSIUnit.ComputeContentHash(dimensions_1, UnitType, Prefix, Name);
            // The probe carries the hash computed from the target-side dimensions id, so it
            // matches objects that already live in the target.
            var existing = target.ExistingIfcId(new IfcSIUnit(null, IfcId.Null, dimensions_1, UnitType, Prefix, Name, ch));
            if (existing != null)
            {
                foreach (var item in existing.OrderBy(x => x.Id))
                {
                    var obj = (IfcSIUnit)target.GetObject(item);
                    if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                    {
                        map.Add(IfcId, item);
                        return;
                    }
                }
            }
            var si = new IfcSIUnit(target, new IfcId(target.MaxIfcId() + 1), dimensions_1, UnitType, Prefix, Name, ch);
            si.AddToDatabase();
            // The mapping is recorded before the add-ons are spawned. A recursive call that
            // reaches this object again therefore stops at the ContainsKey check.
            map.Add(IfcId, si.IfcId);

            if (thisAddOns.TryGetValue(IfcId, out var list) && list != null)
                foreach (var item in list.Select((IfcId id) => Database.GetObject(id)).Where((IfcBase x) => x != null))
                    item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, si.IfcId);
        }

        /// <summary>
        /// Does nothing, so an SI unit never attaches itself to another object as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        #endregion

        #region compare functions

        /// <summary>
        /// This type has no global id or owner history, so SameData reduces to SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            IfcSIUnit o = item as IfcSIUnit;
            if (o == null)
                return false;
            // Dimensions is compared by its stored entry, that is by id, without following the
            // reference. The same dimensions held under different ids count as different here.
            if (Dimensions != o.Dimensions)
                return false;
            if (UnitType != o.UnitType)
                return false;
            if (Prefix != o.Prefix)
                return false;
            if (Name != o.Name)
                return false;
            return true;
        }
        #endregion

        #region content hash
        /// <summary>
        /// Each enum entry adds its Data state byte, and adds its value byte only when a value is
        /// present. A Null prefix adds one byte and a set prefix adds two, so an absent value
        /// cannot collide with a present value of 0.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4)
        {
            var c = new Crc32();
            c.Add(dimensions_1);
            c.Add((byte)unitType_2.Data);
            if (unitType_2.Data == DataEntry.Value)
                c.Add((byte)unitType_2.Value);
            c.Add((byte)prefix_3.Data);
            if (prefix_3.Data == DataEntry.Value)
                c.Add((byte)prefix_3.Value);
            c.Add((byte)name_4.Data);
            if (name_4.Data == DataEntry.Value)
                c.Add((byte)name_4.Value);
            return c.Inverse;
        }
        #endregion

        #region deep Compare helper

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Uses the same layout as ComputeContentHash, except that Dimensions is hashed by its
        /// content through the database and the add-ons of this object are mixed in. Objects that
        /// DeepEquals accepts must get equal hashes, so the two methods have to change together.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            c.AddDeepHash(Database, Dimensions, addOns);
            c.Add((byte)UnitType.Data);
            if (UnitType.Data == DataEntry.Value)
                c.Add((byte)UnitType.Value);
            c.Add((byte)Prefix.Data);
            if (Prefix.Data == DataEntry.Value)
                c.Add((byte)Prefix.Value);
            c.Add((byte)Name.Data);
            if (Name.Data == DataEntry.Value)
                c.Add((byte)Name.Value);
            List<IfcId> thisList = (addOns != null && addOns.TryGetValue(IfcId, out var _ta)) ? _ta : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisList, addOns, true));
            return c.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            // The class is sealed, so the type test alone excludes other classes and no ClassId
            // check is needed.
            if (!(item is IfcSIUnit o))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Dimensions, thisAddOns, o.Database, o.Dimensions, itemAddOns))
                return false;
            if (UnitType != o.UnitType)
                return false;
            if (Prefix != o.Prefix)
                return false;
            if (Name != o.Name)
                return false;
            List<IfcId> thisList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _ta)) ? _ta : null;
            // Each side's add-on list is looked up by its own id in its own dictionary. A missing
            // dictionary or key gives null.
            List<IfcId> itemList = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var _ia)) ? _ia : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, o.Database, itemList, itemAddOns, true))
                return false;
            return true;
        }
        #endregion
    }
}
