/*
 * Models an outlet, a flow terminal carrying a global id, owner history, name, description, object
 * type, placement, representation, tag and a predefined type enum, held in an IfcDatabase. Outlets
 * are keyed by global id: Spawn throws on a guid already in the database instead of reusing an
 * equal entity. The content hash, SameContent, DeepHash and DeepEquals cover every attribute
 * except the global id and owner history, and SameData adds those two on top of SameContent.
 * Parsing reads positional strings after the already parsed guid, and ToString writes them back in
 * the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcOutlet : IfcFlowTerminal
    {
        /// <summary>
        /// Enum entry with its own null state. It is hashed as the state byte, plus the enum byte
        /// only when a value is present.
        /// </summary>
        public readonly Entry<IfcOutletTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcOutlet;
        }

        /// <summary>
        /// Registering constructor. The content hash leaves out the global id and owner history, so
        /// outlets that differ only there get the same hash.
        /// </summary>
        public IfcOutlet(IfcDatabase database,
                         IfcId id,
                         Obtevia.QGuid globalId_1,
                         Entry<IfcId> ownerHistory_2,
                         Entry<IfcId> name_3,
                         Entry<IfcId> description_4,
                         Entry<IfcId> objectType_5,
                         Entry<IfcId> objectPlacement_6,
                         Entry<IfcId> representation_7,
                         Entry<IfcId> tag_8,
                         Entry<IfcOutletTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, 
                   ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register; the public constructor chains here and then calls AddToDatabase.
        /// </summary>
        private IfcOutlet(IfcDatabase database,
                          IfcId id,
                          Obtevia.QGuid globalId_1,
                          Entry<IfcId> ownerHistory_2,
                          Entry<IfcId> name_3,
                          Entry<IfcId> description_4,
                          Entry<IfcId> objectType_5,
                          Entry<IfcId> objectPlacement_6,
                          Entry<IfcId> representation_7,
                          Entry<IfcId> tag_8,
                          Entry<IfcOutletTypeEnum> predefinedType_9,
                          uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates a new outlet with an id one above the current maximum. Unlike the geometric
        /// entities, no content deduplication is done.
        /// </summary>
        public static IfcOutlet Spawn(IfcDatabase db,
                                      Obtevia.QGuid globalId_1,
                                      Entry<IfcId> ownerHistory_2,
                                      Entry<IfcId> name_3,
                                      Entry<IfcId> description_4,
                                      Entry<IfcId> objectType_5,
                                      Entry<IfcId> objectPlacement_6,
                                      Entry<IfcId> representation_7,
                                      Entry<IfcId> tag_8,
                                      Entry<IfcOutletTypeEnum> predefinedType_9)
        {
            // Guids must be unique per database; a repeated guid throws instead of returning the
            // outlet that already has it.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcOutlet.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The public constructor registers the result, so no separate AddToDatabase call
            // follows.
            return new IfcOutlet(db, new IfcId(db.MaxIfcId() + 1),
                                 globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, 
                                 representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Builds an outlet from positional strings. The caller has already parsed the first item,
        /// the global id, and passes it in, so reading starts at index 1. Each failure logs an
        /// error, substitutes a null entry and clears the success flag, but the outlet is still
        /// created and registered.
        /// </summary>
        public static (bool, IfcBase) TryOutletFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var s = "";
            var resOk = true;
            // Index i holds constructor attribute i+1: data[1] is the owner history and data[8]
            // the predefined type. With a list of six items, indices 6 to 8 read "$".
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOutlet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOutlet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOutlet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOutlet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOutlet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOutlet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOutlet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcOutletTypeEnum> predefinedType_9))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOutlet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcOutletTypeEnum> from " + s);
                // The enum falls back to its NULL member under a null entry.
                predefinedType_9 = new Entry<IfcOutletTypeEnum>(DataEntry.Null, IfcOutletTypeEnum.NULL);
            }

            return (resOk, new IfcOutlet(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public override string ToString()
        {
            // Name, description, object type and tag are written through SelectToIfcString with
            // the database, unlike the other references. The field order matches the parser's
            // indices.
            return ImportIO.ToIfcString(IfcId) +
                   "= IFCOUTLET(" +
                   global::ImportIO.ToIfcString(GlobalId) + "," +
                   ImportIO.ToIfcString(OwnerHistory) + "," +
                   ImportIO.SelectToIfcString(Name, Database) + "," +
                   ImportIO.SelectToIfcString(Description, Database) + "," +
                   ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                   ImportIO.ToIfcString(ObjectPlacement) + "," +
                   ImportIO.ToIfcString(Representation) + "," +
                   ImportIO.SelectToIfcString(Tag, Database) + "," +
                   ImportIO.ToIfcString(PredefinedType) +
                   ");"
                ;
        }

        /// <summary>
        /// Reports only the references the base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The own id and every reference are remapped through map, while the guid and
            // predefined type are copied unchanged. The target database therefore receives the
            // same guid, and its Spawn would reject that guid afterwards.
            var id__ = IfcId.IfcIdCopy(map);
            var ownerHistory_2__ = OwnerHistory.IfcIdCopy(map);
            var name_3__ = Name.IfcIdCopy(map);
            var description_4__ = Description.IfcIdCopy(map);
            var objectType_5__ = ObjectType.IfcIdCopy(map);
            var objectPlacement_6__ = ObjectPlacement.IfcIdCopy(map);
            var representation_7__ = Representation.IfcIdCopy(map);
            var tag_8__ = Tag.IfcIdCopy(map);
            new IfcOutlet(other, id__, GlobalId, ownerHistory_2__, name_3__, description_4__, objectType_5__, objectPlacement_6__, representation_7__, tag_8__, PredefinedType);
        }

        /// <summary>
        /// Adds guid and owner history to the content comparison. Two outlets with equal content
        /// but different guids are equal in content yet differ in data.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if(!(item is IfcOutlet it)) return false;
            if(GlobalId != it.GlobalId) return false;
            if (OwnerHistory != it.OwnerHistory) return false;
            return SameContent(it);
        }

        /// <summary>
        /// Compares the content-hashed attributes by entry equality, treating references as ids
        /// without following them.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcOutlet it)) return false;
            if(Name != it.Name) return false;
            if (Description != it.Description) return false;
            if (ObjectType != it.ObjectType) return false;
            if (ObjectPlacement != it.ObjectPlacement) return false;
            if (Representation != it.Representation) return false;
            if (Tag != it.Tag) return false;
            return PredefinedType == it.PredefinedType;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3,
                                               Entry<IfcId> description_4,
                                               Entry<IfcId> objectType_5,
                                               Entry<IfcId> objectPlacement_6,
                                               Entry<IfcId> representation_7,
                                               Entry<IfcId> tag_8,
                                               Entry<IfcOutletTypeEnum> predefinedType_9
        )
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            // The state byte is always added and the value byte only when a value is present. Null
            // entries therefore hash alike whatever enum value they hold: a null entry adds one
            // byte, and a set entry adds two.
            crc.Add((byte)predefinedType_9.Data);
            if(predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// An outlet is never attached to another entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
           return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the same attributes as ComputeContentHash, following references through the
        /// database with the add-on map, then folds in this outlet's add-ons. The global id and
        /// owner history stay out, so DeepEquals must ignore them too.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l)) ? l : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares the attributes DeepHash uses, each reference resolved in its own database, and
        /// stops at the first mismatch. It then compares the add-on sets recorded for each outlet's
        /// id; a null map or missing key gives null for that side.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcOutlet __it)) return false;
            if (!(ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, __it.Database, __it.Name, itemAddOns))) return false;
            if (!(ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, __it.Database, __it.Description, itemAddOns))) return false;
            if (!(ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, __it.Database, __it.ObjectType, itemAddOns))) return false;
            if (!(ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, __it.Database, __it.ObjectPlacement, itemAddOns))) return false;
            if (!(ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, __it.Database, __it.Representation, itemAddOns))) return false;
            if (!(ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, __it.Database, __it.Tag, itemAddOns))) return false;
            // The enum entry is compared directly, since it refers to no other entity.
            if (!(PredefinedType == __it.PredefinedType)) return false;
            var __thisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l)) ? l : null;
            var __itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(__it.IfcId, out List<IfcId> k)) ? k : null;

            return SharedDeepComparison.DeepEqualsExpressSet(Database,
                                                             __thisAddOns, thisAddOns,
                                                             __it.Database,
                                                             __itemAddOns, itemAddOns,
                                                             true);
        }
    }
}
