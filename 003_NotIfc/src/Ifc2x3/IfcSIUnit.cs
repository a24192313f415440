/*
 * Represents one SI unit record of an IFC2x3 model inside an IfcDatabase, with four attributes: a
 * dimensions reference, a unit type, an optional prefix and a unit name. An object is built by
 * parsing a STEP attribute list, by Spawn with deduplication, or by copying into another database,
 * and every route that builds a new object registers it in its database. A CRC content hash over
 * all four attributes is fixed at construction. DeepHash and DeepEquals follow the dimensions
 * reference and the object's add-on list, so units in different databases can be matched by
 * structure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Obtevia.Units;
using static ImportIO;
using static NotIfc.ImportDeepComparison;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcSIUnit : IfcNamedUnit, ISIUnit
    {
        /// <summary>
        /// Both fields keep the Entry state alongside the value, so an omitted prefix stays
        /// distinguishable from a present one; both take part in hashing and in every comparison
        /// below.
        /// </summary>
        public readonly Entry<IfcSIPrefix> Prefix; public readonly Entry<IfcSIUnitName> Name;

        public override IfcClassId ClassId() { return IfcClassId.IfcSIUnit; }

        /// <summary>
        /// Converts the stored prefix to the Obtevia.Units enum by its underlying number, so the
        /// two enums must keep matching member values. When Prefix holds no value, the result is
        /// the member numbered 0 of that enum, not an absent marker.
        /// </summary>
        public Obtevia.Units.IfcSIPrefix SIPrefix { get { return Prefix.Data == DataEntry.Value ? (Obtevia.Units.IfcSIPrefix)Prefix.Value : (Obtevia.Units.IfcSIPrefix)0; } }
        /// <summary>
        /// Converts the unit name the same way, with the same fallback to the zero member when Name
        /// is not a value.
        /// </summary>
        public Obtevia.Units.IfcSIUnitName SIName { get { return Name.Data == DataEntry.Value ? (Obtevia.Units.IfcSIUnitName)Name.Value : (Obtevia.Units.IfcSIUnitName)0; } }

        /// <summary>
        /// Computes the content hash from the four attributes and delegates field assignment to the
        /// private constructor. It calls AddToDatabase only after that, so the object is registered
        /// once all fields are set.
        /// </summary>
        public IfcSIUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4) : this(database, id, dimensions_1, unitType_2, prefix_3, name_4, ComputeContentHash(dimensions_1, unitType_2, prefix_3, name_4)) { AddToDatabase(); }

        /// <summary>
        /// Assigns fields without registering the object; Spawn relies on this to build an
        /// unregistered probe and to decide when AddToDatabase runs.
        /// </summary>
        IfcSIUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4, uint contentHash) : base(database, id, dimensions_1, unitType_2, contentHash) { Prefix = prefix_3; Name = name_4; }

        /// <summary>
        /// Returns an existing equal unit instead of adding a duplicate. It passes a probe with no
        /// database and a null id, plus the precomputed hash, to ExistingIfcId. If there are
        /// matches, the lowest id wins: ids 12 and 7 give object 7. Otherwise the new object gets
        /// MaxIfcId()+1, so a maximum of 41 gives 42, and it is then registered.
        /// </summary>
        public static IfcSIUnit Spawn(IfcDatabase db, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4) { var h = ComputeContentHash(dimensions_1, unitType_2, prefix_3, name_4); var fh = db.ExistingIfcId(new IfcSIUnit(null, IfcId.Null, dimensions_1, unitType_2, prefix_3, name_4, h)); if (fh != null) return (IfcSIUnit)db.GetObject(new IfcId(fh.Select(x => x.Id).Min())); var o = new IfcSIUnit(db, new IfcId(db.MaxIfcId() + 1), dimensions_1, unitType_2, prefix_3, name_4, h); o.AddToDatabase(); return o; }

        /// <summary>
        /// Reads the four attributes from data in STEP order. A failed parse logs an error, clears
        /// valid and substitutes a Null entry, so an object is still built and registered when
        /// valid is false.
        /// </summary>
        public static (bool valid, IfcBase item) TrySIUnitFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data) {
            string str; var valid = true;
            // An element past the end of data is taken as "$", the STEP marker for an omitted
            // value, so a short list is handled as if its trailing attributes were omitted.
            str = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> dimensions_1)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSIUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                dimensions_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcUnitEnum> unitType_2)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSIUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcUnitEnum> from " + str);
                unitType_2 = new Entry<IfcUnitEnum>(DataEntry.Null, IfcUnitEnum.NULL);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcSIPrefix> prefix_3)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSIUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcSIPrefix> from " + str);
                prefix_3 = new Entry<IfcSIPrefix>(DataEntry.Null, IfcSIPrefix.NULL);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcSIUnitName> name_4)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcSIUnit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcSIUnitName> from " + str);
                name_4 = new Entry<IfcSIUnitName>(DataEntry.Null, IfcSIUnitName.NULL);
            }
            // This goes through the public constructor, so the parsed object is added to database
            // here, whatever valid says.
            return (valid, new IfcSIUnit(database, id, dimensions_1, unitType_2, prefix_3, name_4));
        }

        /// <summary>
        /// Writes the id, then IFCSIUNIT with the four attributes in the same order that
        /// TrySIUnitFromIfcString reads them.
        /// </summary>
        public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSIUNIT(" + ImportIO.ToIfcString(Dimensions) + "," + ImportIO.ToIfcString(UnitType) + "," + ImportIO.ToIfcString(Prefix) + "," + ImportIO.ToIfcString(Name) + ");"; }

        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Translates the own id and the Dimensions reference through map, while the three enum
        /// attributes carry over unchanged. The public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var id = this.IfcId.IfcIdCopy(map); var dimensions = Dimensions.IfcIdCopy(map); new IfcSIUnit(other, id, dimensions, UnitType, Prefix, Name); }

        /// <summary>
        /// A unit has no identity attributes beyond its content, so same data means same content:
        /// all four attributes must be equal under Entry equality.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        public override bool SameContent(IIfcBase item) {
            if (item != null && item is IfcSIUnit o && Dimensions == o.Dimensions && UnitType == o.UnitType && Prefix == o.Prefix && Name == o.Name) return true;
            return false;
        }

        /// <summary>
        /// Each enum contributes its Data state byte, and its value byte only when the state is
        /// Value. For example, an omitted prefix adds one byte and a set prefix adds two, and any
        /// value behind a non-Value entry is ignored.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4) {
            var crc = new Crc32();
            crc.Add(dimensions_1);
            crc.Add((byte)unitType_2.Data);
            if (unitType_2.Data == DataEntry.Value) {
                crc.Add((byte)unitType_2.Value);
            }
            crc.Add((byte)prefix_3.Data);
            if (prefix_3.Data == DataEntry.Value) {
                crc.Add((byte)prefix_3.Value);
            }
            crc.Add((byte)name_4.Data);
            if (name_4.Data == DataEntry.Value) {
                crc.Add((byte)name_4.Value);
            }
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Works like the content hash, except that Dimensions goes through AddDeepHash with
        /// Database and addOns instead of being hashed as a raw entry. The add-on set recorded for
        /// this id is folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Dimensions, addOns);
            crc.Add((byte)UnitType.Data);
            if (UnitType.Data == DataEntry.Value) {
                crc.Add((byte)UnitType.Value);
            }
            crc.Add((byte)Prefix.Data);
            if (Prefix.Data == DataEntry.Value) {
                crc.Add((byte)Prefix.Value);
            }
            crc.Add((byte)Name.Data);
            if (Name.Data == DataEntry.Value) {
                crc.Add((byte)Name.Value);
            }
            List<IfcId> asaddons;
            // When addOns is null or has no entry for this id, asaddons is null, and it is passed
            // on to DeepHashExpressSet as null.
            if (addOns != null) addOns.TryGetValue(IfcId, out asaddons);
            else asaddons = null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, asaddons, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            // Checks attributes in the same order that DeepHash hashes them: Dimensions across
            // both databases, the enums directly, and the add-on lists of both ids last. Keep the
            // two methods in step so that deep-equal units always share a deep hash.
            if (item == null || !(item is IfcSIUnit o)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Dimensions, thisAddOns, o.Database, o.Dimensions, itemAddOns)) return false;
            if (UnitType != o.UnitType) return false;
            if (Prefix != o.Prefix) return false;
            if (Name != o.Name) return false;
            List<IfcId> thisasaddons, itemasaddons;
            if (thisAddOns != null) thisAddOns.TryGetValue(IfcId, out thisasaddons);
            else thisasaddons = null;
            if (itemAddOns != null) itemAddOns.TryGetValue(o.IfcId, out itemasaddons);
            else itemasaddons = null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisasaddons, thisAddOns, o.Database, itemasaddons, itemAddOns, true);
        }
    }
}
