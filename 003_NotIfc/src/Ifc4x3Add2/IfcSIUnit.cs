/*
 * Represents an SI unit entity made of four attributes: a dimensions reference, a unit type, an
 * optional prefix and a unit name. Each attribute is wrapped in an Entry that records whether a
 * value is present. Instances enter a shared IfcDatabase in one of three ways: the public
 * constructor, Spawn (which first reuses an entity with equal content), or TrySIUnitFromIfcString
 * (which parses four text fields). A content hash over all four attributes is computed once and
 * passed to the base class. SameContent, DeepHash and DeepEquals compare those same four
 * attributes, and the deep variants follow the dimensions reference into its database.
 */
namespace NotIfc.Ifc4x3Add2 {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Obtevia;
    using Obtevia.Units;


    /// <summary>
    /// Entity IfcSIUnit
    /// </summary>
    public sealed class IfcSIUnit : IfcNamedUnit, ISIUnit {

        /// <returns><see cref="IfcClassId.IfcSIUnit"/></returns>
        public override IfcClassId ClassId() => IfcClassId.IfcSIUnit;

        // Attributes
        public readonly Entry<IfcSIPrefix> Prefix;
        public readonly Entry<IfcSIUnitName> Name;
        /// <summary>
        /// Yields default when Prefix holds no value, so callers cannot tell an absent prefix from
        /// the default prefix. Otherwise the value is converted through MicroIfcConversion.
        /// </summary>
        public Obtevia.Units.IfcSIPrefix SIPrefix => Prefix.Data == DataEntry.Value ? MicroIfcConversion.Convert(Prefix.Value) : default;
        /// <summary>
        /// Casts the local enum directly to the Obtevia enum, so the two enums must share numeric
        /// values for each name. Yields default when Name holds no value.
        /// </summary>
        public Obtevia.Units.IfcSIUnitName SIName => Name.Data == DataEntry.Value ? (Obtevia.Units.IfcSIUnitName)Name.Value : default;


        /// <summary>
        /// Adds to database without checking.
        /// Call <see cref="Spawn"/> to get an existing instance if there exist one with the same attributes.
        /// </summary>
        public IfcSIUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4)
            : this(database, id, dimensions_1, unitType_2, prefix_3, name_4, ComputeContentHash(dimensions_1, unitType_2, prefix_3, name_4)) {
            // Runs only after the private constructor has assigned Prefix and Name, so the
            // database receives a fully populated entity. No duplicate check happens on this path.
            AddToDatabase();
        }

        /// <summary>
        /// Called from Spawn to set the contentHash (can't have two constuctors with the same argument types).
        /// </summary>
        private IfcSIUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4, uint contentHash)
            : base(database, id, dimensions_1, unitType_2, contentHash) {
            Prefix = prefix_3;
            Name = name_4;
        }

        /// <summary>
        /// Adds to database if no entity with equal data exist, else returns existing entity.
        /// </summary>
        public static IfcSIUnit Spawn(IfcDatabase db, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4) {
            // The hash is computed once and given to both the probe and the new instance, so it
            // matches what the public constructor would compute.
            uint contentHash = ComputeContentHash(dimensions_1, unitType_2, prefix_3, name_4);
            // The probe has no database and a null id and is never added. It only lets
            // ExistingIfcId look up entities with equal content, and a null result means none
            // exist.
            IEnumerable<IfcId> sameContent = db.ExistingIfcId(new IfcSIUnit(null, NotIfc.IfcId.Null, dimensions_1, unitType_2, prefix_3, name_4, contentHash));
            if (sameContent is not null) {
                // When several equal entities exist, the lowest id wins; for example, matches 12
                // and 7 return entity 7. Repeated Spawn calls with equal arguments therefore
                // return the same instance.
                return (IfcSIUnit)db.GetObject(new IfcId(sameContent.Select(x => x.Id).Min()));
            }
            // The new id is one above the current maximum; for example, a maximum of 41 gives id
            // 42.
            IfcSIUnit ifcSIUnit = new(db, new IfcId(db.MaxIfcId() + 1), dimensions_1, unitType_2, prefix_3, name_4, contentHash);
            // The private constructor does not add itself, so the add has to happen here.
            ifcSIUnit.AddToDatabase();
            return ifcSIUnit;
        }

        /// <summary>
        /// Tries to parse the data list and creates an instance that is added to the database.
        /// </summary>
        public static (bool, IfcBase) TrySIUnitFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data) {
            // Becomes false when any field fails to parse, but an entity is still built and
            // returned alongside it.
            bool success = true;
            // A missing field is read as "$", the STEP marker for an unset attribute; for example,
            // a two-element list makes fields 2 and 3 unset.
            string s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> dimensions_1)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSIUnit {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                // The field falls back to an entry marked Null so that construction can still
                // proceed.
                dimensions_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcUnitEnum> unitType_2)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSIUnit {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcUnitEnum> from {s}");
                unitType_2 = new Entry<IfcUnitEnum>(DataEntry.Null, IfcUnitEnum.NULL);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcSIPrefix> prefix_3)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSIUnit {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcSIPrefix> from {s}");
                prefix_3 = new Entry<IfcSIPrefix>(DataEntry.Null, IfcSIPrefix.NULL);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcSIUnitName> name_4)) {
                success = false;
                Messages.Handle(Messages.Type.Warning, $"IfcSIUnit {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcSIUnitName> from {s}");
                name_4 = new Entry<IfcSIUnitName>(DataEntry.Null, IfcSIUnitName.NULL);
            }
            // The public constructor adds the entity to the database even when success is false.
            return (success, new IfcSIUnit(database, id, dimensions_1, unitType_2, prefix_3, name_4));
        }

        public override string ToString() {
            // Fields are written in the same order as data[0] to data[3] are parsed, so the output
            // can be read back by TrySIUnitFromIfcString.
            return ImportIO.ToIfcString(IfcId)
                + "= IFCSIUNIT("
                + ImportIO.ToIfcString(Dimensions) + ","     // 0 : Entry<IfcDimensionalExponents>
                + ImportIO.ToIfcString(UnitType) + ","     // 1 : Entry<IfcUnitEnum>
                + ImportIO.ToIfcString(Prefix) + ","     // 2 : Entry<IfcSIPrefix>
                + ImportIO.ToIfcString(Name) + ");";     // 3 : Entry<IfcSIUnitName>
        }

        /// <summary>
        /// Adds nothing beyond what the base class reports, because UnitType, Prefix and Name hold
        /// enum values rather than entity references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
        
        /// <summary>
        /// Creates a deep copy of this into the given database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Only this entity's own id and the Dimensions reference are remapped through map. The
            // enum entries are copied unchanged, and the public constructor adds the copy to
            // other.
            IfcId ifcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> dimensionsCopy_1 = Dimensions.IfcIdCopy(map);
            new IfcSIUnit(other, ifcId, dimensionsCopy_1, UnitType, Prefix, Name);
        }
        
        /// <summary>
        /// Returns true if interchangeable
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Returns true if all attributes are derived from ancestors are equal.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            // Dimensions is compared by id here, not by the content it points to; DeepEquals
            // follows the reference instead.
            if (item is not null && item is IfcSIUnit i && Dimensions == i.Dimensions && UnitType == i.UnitType && Prefix == i.Prefix && Name == i.Name) {
                return true;
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcSIPrefix> prefix_3, Entry<IfcSIUnitName> name_4) {
            Crc32 crc = new();
            crc.Add(dimensions_1);
            // Each enum entry contributes its presence byte, then its value byte only when a value
            // is present. This keeps a Null entry distinct from an entry holding a value.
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

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Mirrors ComputeContentHash, except that Dimensions is hashed through AddDeepHash by the
        /// content it references rather than by its id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 crc = new();
            ImportDeepComparison.AddDeepHash(crc, Database, Dimensions, addOns);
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
            // addOns may be null or lack this entity's id; in either case a null list is passed
            // on.
            List<IfcId> ifcIds = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
            crc.Add(Database.DeepHashExpressSet(ifcIds, addOns, true));
            return crc.Inverse;
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item is null || item is not IfcSIUnit i) {
                return false;
            }
            // Checks run in the same order as in DeepHash and stop at the first difference;
            // Dimensions is compared through both databases.
            if (!Database.DeepEquals(Dimensions, thisAddOns, i.Database, i.Dimensions, itemAddOns)) {
                return false;
            }
            if (UnitType != i.UnitType) {
                return false;
            }
            if (Prefix != i.Prefix) {
                return false;
            }
            if (Name != i.Name) {
                return false;
            }
            List<IfcId> thisIfcIds = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
            List<IfcId> itemIfcIds = itemAddOns is not null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> m) ? m : null;
            // The last step compares the add-on lists found under each entity's id, either of
            // which may be null.
            return Database.DeepEqualsExpressSet(thisIfcIds, thisAddOns, i.Database, itemIfcIds, itemAddOns, true);
        }
        
    }

}
