/*
 * Holds one structural planar action record inside an IfcDatabase and covers its whole life there:
 * creating it, parsing it from a list of attribute strings, writing it back as a text line,
 * copying it into another database, and comparing it with other records. Every construction path
 * (Spawn, the parser and AddCopyTo) goes through the public constructor. That constructor computes
 * a CRC32 content hash over every attribute except GlobalId and OwnerHistory and then calls
 * AddToDatabase. Comparison works at three levels: SameData compares all stored fields,
 * SameContent leaves out GlobalId and OwnerHistory, and DeepHash/DeepEquals follow referenced
 * entities and add-on lists through the database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    #region IfcStructuralPlanarAction

    /// <summary>
    /// Sealed leaf type: its only own behaviour is the per-attribute plumbing below, while the
    /// attribute properties themselves come from IfcStructuralSurfaceAction.
    /// </summary>
    public sealed class IfcStructuralPlanarAction : IfcStructuralSurfaceAction
    {
        /// <summary>
        /// Identifies the concrete entity kind without a type test.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralPlanarAction;
        }
        /// <summary>
        /// The hash covers exactly the ten attributes that SameContent compares and leaves out
        /// globalId_1 and ownerHistory_2. So two records that differ only in identity or owner
        /// history get the same content hash, assuming Crc32.Add is deterministic for equal
        /// entries.
        /// </summary>
        public IfcStructuralPlanarAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12))
        {
            // Runs after the whole constructor chain has finished, so the instance is registered
            // only once every attribute and the hash are set.
            AddToDatabase();
        }

        /// <summary>
        /// Takes the content hash already computed, because a constructor initializer cannot run
        /// statements before the base call.
        /// </summary>
        private IfcStructuralPlanarAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12, contentHash) { }

        /// <summary>
        /// Creates a brand-new record with the next id after the current maximum. For example, if
        /// MaxIfcId() returns 41, the new record gets id 42. The check covers only the guid, so the
        /// caller must supply a guid that is not yet in db.
        /// </summary>
        public static IfcStructuralPlanarAction Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12)
        {
            // A duplicate guid throws a plain Exception before anything is constructed, so the
            // database is left unchanged.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcStructuralPlanarAction.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcStructuralPlanarAction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12);
        }

        /// <summary>
        /// The parser reads data[1] to data[11] as attributes 2 to 12, in the same order ToString
        /// writes them. The guid arrives already parsed as globalId_1, so data[0] is not read here.
        /// Each field that fails to parse sets success to false, logs a warning and falls back to a
        /// null entry, so parsing continues past bad fields instead of stopping at the first one.
        /// </summary>
        public static (bool success, IfcBase instance) TryStructuralPlanarActionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string t;
            var success = true;
            // A list that is too short is padded with "$". For example, with five items, indices 5
            // to 11 all receive "$", which then goes through the same TryFromIfcString call as
            // real text.
            t = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPlanarAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
                // The fallback is an entry marked DataEntry.Null with IfcId.Null, so later
                // reference handling sees an absent value rather than an uninitialised one.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            t = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPlanarAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            t = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPlanarAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            t = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPlanarAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            t = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPlanarAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            t = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPlanarAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            t = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(t, out Entry<IfcId> appliedLoad_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPlanarAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + t);
                appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            t = (8 < data.Count) ? data[8] : "$";
            // Enum fields follow the same pattern but fall back to the enum's NULL member inside a
            // DataEntry.Null entry.
            if (!ImportIO.TryFromIfcString(t, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPlanarAction " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcGlobalOrLocalEnum> from " + t);
                globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
            }
            t = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(t, out Entry<bool> destabilizingLoad_10))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPlanarAction " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + t);
                // The bool fallback pairs DataEntry.Null with false, so the Data state, not the
                // false value, is what marks the field as missing.
                destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false);
            }
            t = (10 < data.Count) ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(t, out Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPlanarAction " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcProjectedOrTrueLengthEnum> from " + t);
                projectedOrTrue_11 = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL);
            }
            t = (11 < data.Count) ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(t, out Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcStructuralPlanarAction " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcStructuralSurfaceActivityTypeEnum> from " + t);
                predefinedType_12 = new Entry<IfcStructuralSurfaceActivityTypeEnum>(DataEntry.Null, IfcStructuralSurfaceActivityTypeEnum.NULL);
            }
            // The instance is always constructed and therefore registered in database, even when
            // success is false. Callers must check the flag rather than rely on the record being
            // absent.
            return (success, new IfcStructuralPlanarAction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12));
        }

        /// <summary>
        /// Writes the record as one text line starting with the id, then the upper-case entity
        /// keyword, then the twelve attributes in parser order. Name, Description and ObjectType
        /// are written with SelectToIfcString, which is given the Database; the others use their
        /// own ToIfcString.
        /// </summary>
        public override string ToString()
        {
            var s = IfcId.ToIfcString() + "= IFCSTRUCTURALPLANARACTION(";
            s += GlobalId.ToIfcString() + ",";
            s += OwnerHistory.ToIfcString() + ",";
            s += Name.SelectToIfcString(Database) + ",";
            s += Description.SelectToIfcString(Database) + ",";
            s += ObjectType.SelectToIfcString(Database) + ",";
            s += ObjectPlacement.ToIfcString() + ",";
            s += Representation.ToIfcString() + ",";
            s += AppliedLoad.ToIfcString() + ",";
            s += GlobalOrLocal.ToIfcString() + ",";
            s += DestabilizingLoad.ToIfcString() + ",";
            s += ProjectedOrTrue.ToIfcString() + ",";
            s += PredefinedType.ToIfcString();
            return s + ");";
        }
        /// <summary>
        /// Adds no references of its own, so the base class's list of referenced ids is the
        /// complete answer for this type.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();

        }
        /// <summary>
        /// Rebuilds the record in other. The own id and the seven reference attributes are
        /// translated through map by IfcIdCopy, while GlobalId and the enum and bool attributes are
        /// passed over unchanged. The copy therefore keeps the same guid in the target database.
        /// Because the public constructor is used, the copy is registered in other as it is
        /// created, and no result needs to be returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var appliedLoad_8 = AppliedLoad.IfcIdCopy(map);
            new IfcStructuralPlanarAction(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
        }

        /// <summary>
        /// Full equality: identity fields first, then the shared content check. Null input or a
        /// different concrete type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcStructuralPlanarAction other)
                {
                    // GlobalId and OwnerHistory are checked only here, which is what separates
                    // SameData from SameContent.
                    if (GlobalId != other.GlobalId) return false;
                    if (OwnerHistory != other.OwnerHistory) return false;
                    return SameContent(other);
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the ten content attributes by their stored entries. References are compared as
        /// ids, not by following them, so equal ids count as equal content even across databases.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {

            if (item != null)
            {
                if (item is IfcStructuralPlanarAction other)
                {
                    if (Name != other.Name) return false;
                    if (Description != other.Description) return false;
                    if (ObjectType != other.ObjectType) return false;
                    if (ObjectPlacement != other.ObjectPlacement) return false;
                    if (Representation != other.Representation) return false;
                    if (AppliedLoad != other.AppliedLoad) return false;
                    if (GlobalOrLocal != other.GlobalOrLocal) return false;
                    if (DestabilizingLoad != other.DestabilizingLoad) return false;
                    if (ProjectedOrTrue != other.ProjectedOrTrue) return false;
                    if (PredefinedType != other.PredefinedType) return false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Hashes the attributes in a fixed order, so changing that order changes every stored
        /// hash. Each enum contributes its Data-state byte, plus its value byte only when the state
        /// is Value. A missing enum therefore hashes as one byte and a set enum as two, which keeps
        /// "absent" apart from any real enum value. Reference and bool entries go through Crc32.Add
        /// overloads directly.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralSurfaceActivityTypeEnum> predefinedType_12)
        {
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(objectPlacement_6);
            crc32.Add(representation_7);
            crc32.Add(appliedLoad_8);
            crc32.Add((byte)globalOrLocal_9.Data);
            if (globalOrLocal_9.Data == DataEntry.Value) crc32.Add((byte)globalOrLocal_9.Value);
            crc32.Add(destabilizingLoad_10);
            crc32.Add((byte)projectedOrTrue_11.Data);
            if (projectedOrTrue_11.Data == DataEntry.Value) crc32.Add((byte)projectedOrTrue_11.Value);
            crc32.Add((byte)predefinedType_12.Data);
            if (predefinedType_12.Data == DataEntry.Value) crc32.Add((byte)predefinedType_12.Value);
            // Inverse is the finished checksum value used as the content hash.
            return crc32.Inverse;
        }

        /// <summary>
        /// The empty sequence means this record is never attached as an add-on to another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, the six reference attributes are hashed through
        /// ImportDeepComparison.AddDeepHash with Database and addOns, which look at the referenced
        /// records rather than their ids. The enum fields use the same state byte plus optional
        /// value byte scheme as ComputeContentHash. GlobalId and OwnerHistory are left out here as
        /// well.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, AppliedLoad, addOns);
            crc32.Add((byte)GlobalOrLocal.Data);
            if (GlobalOrLocal.Data == DataEntry.Value) crc32.Add((byte)GlobalOrLocal.Value);
            crc32.Add(DestabilizingLoad);
            crc32.Add((byte)ProjectedOrTrue.Data);
            if (ProjectedOrTrue.Data == DataEntry.Value) crc32.Add((byte)ProjectedOrTrue.Value);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
            // add expresses
            List<IfcId> values;
            // The add-on list is null either when no addOns map is given or when this record's
            // IfcId has no entry in it. Both cases are then passed on as null.
            values = ((addOns != null) && addOns.TryGetValue(IfcId, out var list)) ? list : null;
            // The hash of the add-on set is folded in as one value after all the attribute data.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, values, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// This check has the same structure as DeepHash: references are compared through their own
        /// databases, and enums and the bool are compared directly. GlobalId and OwnerHistory are
        /// not compared, so records in two databases with different guids can still be deep-equal.
        /// The checks run in attribute order and stop at the first mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralPlanarAction other)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, other.Database, other.AppliedLoad, itemAddOns)) return false;
            if (GlobalOrLocal != other.GlobalOrLocal) return false;
            if (DestabilizingLoad != other.DestabilizingLoad) return false;
            if (ProjectedOrTrue != other.ProjectedOrTrue) return false;
            if (PredefinedType != other.PredefinedType) return false;
            // compare expresses
            List<IfcId> values1, values2;
            // Each side looks up its add-on list with its own IfcId in its own map, because the
            // two records usually have different ids.
            values1 = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var list1)) ? list1 : null;
            values2 = ((itemAddOns != null) && itemAddOns.TryGetValue(other.IfcId, out var list2)) ? list2 : null;
            // The result depends only on the add-on sets at this point, since every attribute has
            // already matched.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, values1, thisAddOns, other.Database, values2, itemAddOns, true);
        }

    }
    #endregion
}
