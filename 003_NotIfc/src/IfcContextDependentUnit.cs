/*
 * Defines a unit entity identified by its content rather than by a global id. It has no GlobalId,
 * SameData simply delegates to SameContent, and Spawn returns an existing unit with identical
 * content instead of adding a duplicate. The text parser reads dimensions, unit type and name from
 * positions 0 to 2, because no global id precedes them. Copying, text output, hashing and deep
 * comparison follow the same pattern as the other entity classes, with the unit type hashed and
 * compared as an inline enum.
 */
using NotIfc.Ifc2x3;
using Obtevia;
using System.Collections.Generic;
using System;
using System.Linq;
namespace NotIfc
{
    namespace Ifc2x3
    {
        public sealed class IfcContextDependentUnit : IfcNamedUnit, IContextDependentUnit
        {
            #region attributes
            /// <summary>
            /// Holds a database id rather than text; UnitName resolves it through
            /// Database.GetString.
            /// </summary>
            public readonly Entry<IfcId> Name;
            #endregion
            #region constructors
            public override IfcClassId ClassId()
            {
                return IfcClassId.IfcContextDependentUnit;
            }
            /// <summary>
            /// Returns null for any entry state other than Value, so callers must handle a unit
            /// without a usable name.
            /// </summary>
            public string UnitName
            {
                get
                {
                    if (Name.Data != DataEntry.Value)
                    {
                        return null;
                    }
                    return Database.GetString(Name.Value);
                }
            }
            /// <summary>
            /// Hashes the content before the base constructors run and registers the unit only
            /// after Name has been assigned.
            /// </summary>
            public IfcContextDependentUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3) : this(database, id, dimensions_1, unitType_2, name_3, ComputeContentHash(dimensions_1, unitType_2, name_3))
            {
                AddToDatabase();
            }
            /// <summary>
            /// Builds an unregistered instance. Spawn relies on this to create a lookup probe with
            /// a null database and IfcId.Null, which never enters any database.
            /// </summary>
            private IfcContextDependentUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3, uint contentHash) : base(database, id, dimensions_1, unitType_2, contentHash)
            {
                Name = name_3;
            }
            /// <summary>
            /// Deduplicates by content: when matches exist, the one with the smallest id is
            /// returned. For example, if units 7 and 12 both match, unit 7 is returned and nothing
            /// is created. Otherwise a unit is created at MaxIfcId() + 1.
            /// </summary>
            public static IfcContextDependentUnit Spawn(IfcDatabase db, Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3)
            {
                // The hash is computed once and reused for both the probe and the new unit.
                var contentHash = ComputeContentHash(dimensions_1, unitType_2, name_3);
                // The probe carries only content and its hash, so the lookup can match on content
                // without touching the database's id space.
                var existing = db.ExistingIfcId(new IfcContextDependentUnit(null, IfcId.Null, dimensions_1, unitType_2, name_3, contentHash));
                if (existing != null)
                {
                    // Return first item found
                    return (IfcContextDependentUnit)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
                }
                var item = new IfcContextDependentUnit(db, new IfcId(db.MaxIfcId() + 1), dimensions_1, unitType_2, name_3, contentHash);
                // The private constructor does not register, so registration has to be done
                // explicitly here, after the match check.
                item.AddToDatabase();
                return item;
            }
            public static (bool, IfcBase) TryContextDependentUnitFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
            {
                var parseArgumentSuccesful = true;
                // Missing positions are parsed as "$", so an argument list that is too short
                // yields unset attributes instead of an index error.
                var s = (0 < data.Count) ? data[0] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> dimensions_1))
                {
                    parseArgumentSuccesful = false;
                    Messages.Handle(Obtevia.Messages.Type.Warning, "IfcContextDependentUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    dimensions_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                s = (1 < data.Count) ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcUnitEnum> unitType_2))
                {
                    parseArgumentSuccesful = false;
                    Messages.Handle(Obtevia.Messages.Type.Warning, "IfcContextDependentUnit " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcUnitEnum> from " + s);
                    unitType_2 = new Entry<IfcUnitEnum>(DataEntry.Null, IfcUnitEnum.NULL);
                }
                s = (2 < data.Count) ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
                {
                    parseArgumentSuccesful = false;
                    Messages.Handle(Obtevia.Messages.Type.Warning, "IfcContextDependentUnit " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                    name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
                // The unit is built and registered even when some arguments failed; the flag tells
                // the caller.
                return (parseArgumentSuccesful, new IfcContextDependentUnit(database, id, dimensions_1, unitType_2, name_3));
            }
            #endregion
            #region text_exchange
            public override string ToString()
            {
                // Name goes through SelectToIfcString with the database because its id refers to a
                // stored value. Dimensions and UnitType are written from the entry alone.
                return this.IfcId.ToIfcString() + "= IFCCONTEXTDEPENDENTUNIT(" +
                Dimensions.ToIfcString() + "," + UnitType.ToIfcString() + "," + Name.SelectToIfcString(Database) + ");";
            }
            #endregion
            #region IIfcBase_functions
            /// <summary>
            /// The base ids come first, then Name when it holds a non-null id. This lets the stored
            /// name value be tracked as a dependency.
            /// </summary>
            public override IEnumerable<IfcId> ReferencedIfcIds()
            {
                foreach (var item in base.ReferencedIfcIds())
                {
                    yield return item;
                }
                if (Name.Data == DataEntry.Value) { if (!Name.Value.IsNull) { yield return Name.Value; } }
            }
            /// <summary>
            /// Dimensions and Name are remapped through map, while the UnitType enum is copied as
            /// is. There is no global id to carry over.
            /// </summary>
            public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
            {
                var idN = this.IfcId.IfcIdCopy(map);
                var a0N = Dimensions.IfcIdCopy(map);
                var a2N = Name.IfcIdCopy(map);
                new IfcContextDependentUnit(other, idN, a0N, UnitType, a2N);
            }
            /// <summary>
            /// With no global id or owner history at this level, data equality and content equality
            /// are the same check.
            /// </summary>
            public override bool SameData(IIfcBase item)    // Determines if the data of two entities with the same IfcId are the same.
            {
                return SameContent(item);
            }
            public override bool SameContent(IIfcBase item)
            {
                if (item is IfcContextDependentUnit item2)
                {
                    if (Dimensions != item2.Dimensions) { return false; }
                    if (UnitType != item2.UnitType) { return false; }
                    if (Name != item2.Name) { return false; }
                    return true;
                }
                return false;
            }
            /// <summary>
            /// The order of dimensions, unit type state, unit type value and name must match
            /// SameContent's attributes, or units that compare equal could hash differently.
            /// </summary>
            private static uint ComputeContentHash(Entry<IfcId> dimensions_1, Entry<IfcUnitEnum> unitType_2, Entry<IfcId> name_3)
            {
                Crc32 crc32 = new Crc32();
                crc32.Add(dimensions_1);
                crc32.Add((byte)unitType_2.Data);
                if (unitType_2.Data == DataEntry.Value) { crc32.Add((byte)unitType_2.Value); }
                crc32.Add(name_3);
                return crc32.Inverse;
            }
            public override IEnumerable<IfcId> AddOnTo()
            {
                return Enumerable.Empty<IfcId>();
            }
            /// <summary>
            /// Dimensions and Name are hashed by what they refer to, so units with equal content in
            /// differently numbered databases match. The add-ons registered under this id are mixed
            /// in at the end.
            /// </summary>
            public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
            {
                var crc32 = new Crc32();
                ImportDeepComparison.AddDeepHash(crc32, Database, Dimensions, addOns);
                crc32.Add((byte)UnitType.Data);
                if (UnitType.Data == DataEntry.Value) { crc32.Add((byte)UnitType.Value); }
                ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
                var addOnsToDeepHash = (addOns != null && addOns.TryGetValue(this.IfcId, out var value)) ? value : null;
                crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToDeepHash, addOns, true));
                return crc32.Inverse;
            }
            /// <summary>
            /// Follows DeepHash's order and compares UnitType directly because it is an enum. Each
            /// side's add-ons are looked up under its own id in its own dictionary.
            /// </summary>
            public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
            {
                if (item == null) { return false; }
                if (!(item is IfcContextDependentUnit item2)) { return false; }
                if (!ImportDeepComparison.DeepEquals(Database, Dimensions, thisAddOns, item2.Database, item2.Dimensions, itemAddOns)) { return false; }
                if (UnitType != item2.UnitType) { return false; }
                if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item2.Database, item2.Name, itemAddOns)) { return false; }
                var addOnsToDeepHash = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var value)) ? value : null;
                var item2AddOnsToDeepHash = (itemAddOns != null && itemAddOns.TryGetValue(item2.IfcId, out var value2)) ? value2 : null;
                return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsToDeepHash, thisAddOns, item2.Database, item2AddOnsToDeepHash, itemAddOns, true);
            }
            #endregion
        }
    }
}
