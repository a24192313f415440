/*
 * Represents a bridge facility record in an IfcDatabase: the inherited rooted-object attributes
 * plus a PredefinedType enum. A bridge is identified by its GlobalId, so Spawn refuses a guid
 * already in the database instead of reusing a content-equal record. The content hash, SameContent
 * and DeepHash all leave out GlobalId and OwnerHistory, while SameData adds them back.
 * TryBridgeFromIfcString turns positional attribute strings into a registered instance, ToString
 * writes it back as one line, and AddCopyTo rebuilds it in another database. Deep hashing and deep
 * equality follow references through the database and include any add-on records stored under this
 * record's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc4x3Add2
{
    // TYPE IfcBridge = IfcFacility;
    //   PredefinedType : IfcBridgeTypeEnum;
    // END_ENTITY;
    public sealed class IfcBridge : IfcFacility
    {
        /// <summary>
        /// Enum value wrapped in an Entry, so it can also be unset or Null; it holds no reference
        /// and therefore never appears in ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcBridgeTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcBridge;  }

        /// <summary>
        /// Only the eight content attributes feed the hash; GlobalId and OwnerHistory are passed
        /// through unhashed. The instance registers itself before the constructor returns.
        /// </summary>
        public IfcBridge(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> longName_8,
            Entry<IfcElementCompositionEnum> compositionType_9,
            Entry<IfcBridgeTypeEnum> predefinedType_10)
            : this(database, id, globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            longName_8,
            compositionType_9,
            predefinedType_10,
            ComputeContentHash(
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            longName_8,
            compositionType_9,
            predefinedType_10)
            )
        {
            // Registration runs after the private constructor has set every field, including
            // PredefinedType, so the database receives a complete record.
            AddToDatabase();
        }

        /// <summary>
        /// Stores PredefinedType after the base has taken the other attributes and the precomputed
        /// hash; it does not register the instance.
        /// </summary>
        private IfcBridge(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> longName_8,
            Entry<IfcElementCompositionEnum> compositionType_9,
            Entry<IfcBridgeTypeEnum> predefinedType_10,
            uint contentHash
            ) : base(database, id, globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            longName_8,
            compositionType_9,
            contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        public static IfcBridge Spawn(
            IfcDatabase db,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> longName_8,
            Entry<IfcElementCompositionEnum> compositionType_9,
            Entry<IfcBridgeTypeEnum> predefinedType_10
            )
        {
            // Guid uniqueness is enforced by throwing rather than by reuse: spawning twice with
            // the same guid succeeds the first time and throws the second time, even if every
            // other attribute is equal.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcBridge.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            // return new only as we know there are no existing instances with this guid entry
            return new IfcBridge(db, new IfcId(db.MaxIfcId() + 1), globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                longName_8,
                compositionType_9,
                predefinedType_10
            );
        }

        /// <summary>
        /// The guid arrives already parsed and is not read from data, so index 0 of data is
        /// skipped. Attribute n is read from data[n-1], so OwnerHistory comes from data[1] and
        /// PredefinedType from data[9].
        /// </summary>
        public static (bool success, IfcBase instantiatedClass) TryBridgeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var success = true;
            Entry<IfcId> ownerHistory_2;
            {
                // Positions past the end are read as "$", the STEP unset marker; with only eight
                // strings, CompositionType and PredefinedType are both parsed from "$".
                var str = 1 < data.Count ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
                {
                    // On a bad string the error is reported, the attribute falls back to a Null
                    // entry and parsing continues, so every faulty attribute is reported in one
                    // pass and success ends false if any one failed.
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }

            Entry<IfcId> name_3;
            {
                var str = 2 < data.Count ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(str, out name_3))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                    name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }

            Entry<IfcId> description_4;
            {
                var str = 3 < data.Count ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(str, out description_4))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                    description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }

            Entry<IfcId> objectType_5;
            {
                var str = 4 < data.Count ? data[4] : "$";
                if (!ImportIO.TryFromIfcString(str, out objectType_5))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                    objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }

            Entry<IfcId> objectPlacement_6;
            {
                var str = 5 < data.Count ? data[5] : "$";
                if (!ImportIO.TryFromIfcString(str, out objectPlacement_6))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                    objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }

            Entry<IfcId> representation_7;
            {
                var str = 6 < data.Count ? data[6] : "$";
                if (!ImportIO.TryFromIfcString(str, out representation_7))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                    representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }

            Entry<IfcId> longName_8;
            {
                var str = 7 < data.Count ? data[7] : "$";
                if (!ImportIO.TryFromIfcString(str, out longName_8))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                    longName_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }

            Entry<IfcElementCompositionEnum> compositionType_9;
            {
                var str = 8 < data.Count ? data[8] : "$";
                if (!ImportIO.TryFromIfcString(str, out compositionType_9))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + str);
                    // Enum attributes fall back to a Null entry holding the enum's NULL member, in
                    // place of the null id used for reference attributes.
                    compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
                }
            }

            Entry<IfcBridgeTypeEnum> predefinedType_10;
            {
                var str = 9 < data.Count ? data[9] : "$";
                if (!ImportIO.TryFromIfcString(str, out predefinedType_10))
                {
                    success = false;
                    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBridge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcBridgeTypeEnum> from " + str);
                    predefinedType_10 = new Entry<IfcBridgeTypeEnum>(DataEntry.Null, IfcBridgeTypeEnum.NULL);
                }
            }


            // Built through the public constructor, so the record is registered in database under
            // the given id even when success is false.
            IfcBase instance = new IfcBridge(database, id, globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                longName_8,
                compositionType_9,
                predefinedType_10
                );

            return (success, instance);
        }

        /// <summary>
        /// Writes the id, the IFCBRIDGE keyword and the ten attributes in schema order, separated
        /// by commas; this order must match the positions read by TryBridgeFromIfcString.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(ImportIO.ToIfcString(IfcId));
            sb.Append("= IFCBRIDGE(");
            sb.Append(global::ImportIO.ToIfcString(GlobalId));
            sb.Append(",");
            sb.Append(ImportIO.ToIfcString(OwnerHistory));
            sb.Append(",");
            // Name, Description, ObjectType and LongName are written through SelectToIfcString
            // with the database, while the other attributes use ToIfcString.
            sb.Append(ImportIO.SelectToIfcString(Name, Database));
            sb.Append(",");
            sb.Append(ImportIO.SelectToIfcString(Description, Database));
            sb.Append(",");
            sb.Append(ImportIO.SelectToIfcString(ObjectType, Database));
            sb.Append(",");
            sb.Append(ImportIO.ToIfcString(ObjectPlacement));
            sb.Append(",");
            sb.Append(ImportIO.ToIfcString(Representation));
            sb.Append(",");
            sb.Append(ImportIO.SelectToIfcString(LongName, Database));
            sb.Append(",");
            sb.Append(ImportIO.ToIfcString(CompositionType));
            sb.Append(",");
            sb.Append(ImportIO.ToIfcString(PredefinedType));
            sb.Append(");");
            return sb.ToString();
        }

        #region overrides
        /// <summary>
        /// Adds nothing to the inherited references, because the only attribute declared here is an
        /// enum.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
        }

        /// <summary>
        /// Reference attributes and the record's own id are translated through map. GlobalId and
        /// the two enums are carried over unchanged, so the copy keeps the same guid in other. The
        /// public constructor registers the copy, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = IfcId.IfcIdCopy(map);
            var new_ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            var new_name_3 = this.Name.IfcIdCopy(map);
            var new_description_4 = this.Description.IfcIdCopy(map);
            var new_objectType_5 = this.ObjectType.IfcIdCopy(map);
            var new_objectPlacement_6 = this.ObjectPlacement.IfcIdCopy(map);
            var new_representation_7 = this.Representation.IfcIdCopy(map);
            var new_longName_8 = this.LongName.IfcIdCopy(map);

            new IfcBridge(other, newId,
                GlobalId,
                new_ownerHistory_2,
                new_name_3,
                new_description_4,
                new_objectType_5,
                new_objectPlacement_6,
                new_representation_7,
                new_longName_8,
                CompositionType,
                PredefinedType
                );
        }
        #endregion

        #region samenesses
        /// <summary>
        /// Identity comparison: the guid and owner history must match as well as every content
        /// attribute, and a null item gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return !ReferenceEquals(item, null) && item is IfcBridge obj && GlobalId == obj.GlobalId && OwnerHistory == obj.OwnerHistory && SameContent(obj);
        }

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, so two bridges with different guids but equal
        /// remaining attributes count as the same content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcBridge obj
            && Name == obj.Name
            && Description == obj.Description
            && ObjectType == obj.ObjectType
            && ObjectPlacement == obj.ObjectPlacement
            && Representation == obj.Representation
            && LongName == obj.LongName
            && CompositionType == obj.CompositionType
            && PredefinedType == obj.PredefinedType
            ;
        }
        #endregion

        #region hashes
        /// <summary>
        /// Hashes the same eight attributes that SameContent compares, in declaration order;
        /// reordering them changes every stored hash.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> longName_8,
            Entry<IfcElementCompositionEnum> compositionType_9,
            Entry<IfcBridgeTypeEnum> predefinedType_10
                )
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, longName_8);
            // Each enum adds its Data state byte, then its value byte only when a value is
            // present. An unset entry and a Null entry therefore differ by the state byte, and two
            // entries holding values differ by the value byte.
            crc.Add((byte)compositionType_9.Data);
            if (compositionType_9.Data == DataEntry.Value) crc.Add((byte)compositionType_9.Value);
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }
        #endregion

        #region deepcompare
        /// <summary>
        /// A bridge attaches to no other record as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// References are hashed by following their targets in Database rather than by id, so
        /// equivalent structures in different databases can hash alike. The enums use the same
        /// state-then-value bytes as the content hash, and GlobalId and OwnerHistory are again left
        /// out.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LongName, addOns);
            crc.Add((byte)CompositionType.Data);
            if (CompositionType.Data == DataEntry.Value) crc.Add((byte)CompositionType.Value);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            var _t = default(List<IfcId>);
            // When addOns is null or has no list under this record's id, null is passed as the
            // record's add-on list before the set hash is mixed in.
            var _thisaddons = addOns != null && addOns.TryGetValue(this.IfcId, out _t) ? _t : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, _thisaddons, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Uses the same attributes in the same order as DeepHash. References are compared by
        /// following them in each record's own database and enums are compared directly, returning
        /// false at the first mismatch. The add-on lists, looked up by each side's own id, are
        /// compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcBridge t)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, t.Database, t.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, t.Database, t.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, t.Database, t.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, t.Database, t.LongName, itemAddOns)) return false;
            if (CompositionType != t.CompositionType) return false;
            if (PredefinedType != t.PredefinedType) return false;
            var _t = default(List<IfcId>);
            var _thisaddons = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out _t) ? _t : null;
            _t = default;
            var _taddons = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out _t) ? _t : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, _thisaddons, thisAddOns, t.Database, _taddons, itemAddOns, true);
        }
        #endregion
    }

}
