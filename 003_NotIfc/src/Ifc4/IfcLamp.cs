/*
 * Represents an IFC4 lamp product in an IfcDatabase, adding an optional predefined lamp type to
 * the inherited flow terminal attributes. Instances come from TryLampFromIfcString, Spawn,
 * UpdateWithGeometry or the two copy methods, and every construction through the public
 * constructor registers the object in its database. Identity is split in two: SameContent and the
 * CRC content hash cover the descriptive attributes but leave out the global id and owner history,
 * which SameData adds on top. SpawnDeepCopyTo copies a lamp and its referenced entries into
 * another database, reusing a deep-equal entry when one exists and drawing a new global id when
 * the original is already taken there.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
    /// 
    /// Source : IFC4_ADD2.exp
    /// 
    /// ENTITY IfcLamp
    ///  SUBTYPE OF (IfcFlowTerminal);
    ///  PredefinedType : OPTIONAL IfcLampTypeEnum;
    /// END_ENTITY;
    /// 
    public sealed class IfcLamp : IfcFlowTerminal
    {

        /// <summary>
        /// Optional in the schema. An absent type is carried by the entry's Data flag, and the enum
        /// value is only read when that flag is Value, as in the hash methods.
        /// </summary>
        public readonly Entry<IfcLampTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcLamp;
        }

        /// 
        /// Called by IfcLamp.Spawn and the file reader.
        /// 
        public IfcLamp(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLampTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, IfcLamp.ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Registration happens here, so Spawn, parsing, UpdateWithGeometry and AddCopyTo all
            // add their result to the database. The private constructor leaves probe and deep-copy
            // instances unregistered until AddToDatabase is called.
            AddToDatabase();
        }

        /// 
        /// Called by IfcLamp.SpawnDeepCopyTo
        /// 
        private IfcLamp(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLampTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            // The hash handed to base covers only name through predefined type; global id and
            // owner history are stored but not hashed.
            PredefinedType = predefinedType_9;
        }
    
        /// <summary>
        /// A lamp is never merged with an existing one here. A global id already in db throws;
        /// otherwise a new entry with id MaxIfcId()+1 is created and registered by the public
        /// constructor.
        /// </summary>
        public static IfcLamp Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLampTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcLamp.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcLamp(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Index 0 is not read here: the global id arrives already parsed as globalId_1, so
        /// attribute strings are taken from positions 1 to 8. Each failure is reported, replaced by
        /// a null entry and clears parseOk without stopping the remaining attributes.
        /// </summary>
        public static (bool, IfcBase) TryLampFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool parseOk = true;

            // Positions past the end of data are read as "$", the STEP unset marker, instead of
            // throwing.
            s = (1 < data.Count ? data[1] : "$");
            Entry<IfcId> ownerHistory_2;
            if (!(ImportIO.TryFromIfcString(s, out ownerHistory_2)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (2 < data.Count ? data[2] : "$");
            Entry<IfcId> name_3;
            if (!(ImportIO.TryFromIfcString(s, out name_3)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (3 < data.Count ? data[3] : "$");
            Entry<IfcId> description_4;
            if (!(ImportIO.TryFromIfcString(s, out description_4)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (4 < data.Count ? data[4] : "$");
            Entry<IfcId> objectType_5;
            if (!(ImportIO.TryFromIfcString(s, out objectType_5)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (5 < data.Count ? data[5] : "$");
            Entry<IfcId> objectPlacement_6;
            if (!(ImportIO.TryFromIfcString(s, out objectPlacement_6)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (6 < data.Count ? data[6] : "$");
            Entry<IfcId> representation_7;
            if (!(ImportIO.TryFromIfcString(s, out representation_7)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (7 < data.Count ? data[7] : "$");
            Entry<IfcId> tag_8;
            if (!(ImportIO.TryFromIfcString(s, out tag_8)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (8 < data.Count ? data[8] : "$");
            Entry<IfcLampTypeEnum> predefinedType_9;
            if (!(ImportIO.TryFromIfcString(s, out predefinedType_9)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLamp " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcLampTypeEnum> from " + s);
                predefinedType_9 = new Entry<IfcLampTypeEnum>(DataEntry.Null, IfcLampTypeEnum.NULL);
            }

            // The returned lamp is already registered through the public constructor, whether or
            // not every attribute parsed.
            return (parseOk, new IfcLamp(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Attributes are written in schema order. Name, Description, ObjectType and Tag go through
        /// SelectToIfcString with the database, while global id, owner history, placement,
        /// representation and the enum use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString()
                        + "= IFCLAMP(" + GlobalId.ToIfcString()
                        + "," + OwnerHistory.ToIfcString()
                        + "," + Name.SelectToIfcString(Database)
                        + "," + Description.SelectToIfcString(Database)
                        + "," + ObjectType.SelectToIfcString(Database)
                        + "," + ObjectPlacement.ToIfcString()
                        + "," + Representation.ToIfcString()
                        + "," + Tag.SelectToIfcString(Database)
                        + "," + PredefinedType.ToIfcString()
                        + ");";
        }

        /// <summary>
        /// Builds a replacement lamp with the same IfcId and other attributes but new placement and
        /// representation. A null id becomes an entry flagged Null and any other id an entry
        /// flagged Value. The result comes from the public constructor and so is passed to
        /// AddToDatabase.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcLamp(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }

        // Get referenced ids which are needed by ToString
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds no ids of its own because the only new attribute is an enum.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Keeps GlobalId and PredefinedType unchanged and passes every id-valued attribute,
        /// including the entry's own id, through IfcIdCopy with map before building the copy in
        /// other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = IfcId.IfcIdCopy(map);
            var copyOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var copyName_3 = Name.IfcIdCopy(map);
            var copyDescription_4 = Description.IfcIdCopy(map);
            var copyObjectType_5 = ObjectType.IfcIdCopy(map);
            var copyObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var copyRepresentation_7 = Representation.IfcIdCopy(map);
            var copyTag_8 = Tag.IfcIdCopy(map);
            new IfcLamp(other, copyId, GlobalId, copyOwnerHistory_2, copyName_3, copyDescription_4, copyObjectType_5, copyObjectPlacement_6, copyRepresentation_7, copyTag_8, PredefinedType);
        }

      /// <summary>
      /// Referenced entries, owner history included, are spawned into target first so their target
      /// ids are available for the copy. The map check stops a second copy of the same source
      /// entry.
      /// </summary>
      public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId) == false)
            {
                var copyOwnerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var copyName_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var copyDescription_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var copyObjectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var copyObjectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var copyRepresentation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var copyTag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // A global id already present in target is replaced by a freshly spawned one, so
                // the copy does not reuse a guid target already holds; otherwise the original guid
                // is kept.
                QGuid globalId = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;
                // The hash uses the remapped references, since those are the values the target
                // entry will hold.
                uint contentHash = ComputeContentHash(copyName_3, copyDescription_4, copyObjectType_5, copyObjectPlacement_6, copyRepresentation_7, copyTag_8, PredefinedType);
                var existingIfcId = target.ExistingIfcId(new IfcLamp(null, IfcId.Null, globalId, copyOwnerHistory_2, copyName_3, copyDescription_4, copyObjectType_5, copyObjectPlacement_6, copyRepresentation_7, copyTag_8, PredefinedType, contentHash));
                if (existingIfcId != null)
                {
                    // The first candidate, by ascending id, that is DeepEquals to this lamp with
                    // add-ons considered is reused and recorded in map, and nothing new is added.
                    foreach (var id in existingIfcId.OrderBy(x => x.Id))
                    {
                        IfcLamp test = (IfcLamp)target.GetObject(id);
                        if (DeepEquals(thisAddOns, test, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                
                // With no reusable match, the new entry takes id MaxIfcId()+1, e.g. 18 when the
                // maximum is 17. It is registered explicitly because the private constructor does
                // not do it.
                var ifcLamp = new IfcLamp(target, new IfcId(target.MaxIfcId() + 1), globalId, copyOwnerHistory_2, copyName_3, copyDescription_4, copyObjectType_5, copyObjectPlacement_6, copyRepresentation_7, copyTag_8, PredefinedType, contentHash);
                ifcLamp.AddToDatabase();
                // Recording the mapping before spawning add-ons means a later request for this
                // source id returns early at the map check.
                map.Add(IfcId, ifcLamp.IfcId);
                // Add any AddOns
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                {
                    // Add-on ids that resolve to no object are skipped; each remaining one
                    // attaches itself to the new lamp's id.
                    foreach (var value in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        value.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcLamp.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing: a lamp has no behaviour when spawned as another entry's add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Full equality requires the same global id and owner history on top of SameContent, so
        /// two lamps with identical content but different guids differ here.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            var other = (item as IfcLamp);
            if ((other != null)
            && (GlobalId == other.GlobalId)
            && (OwnerHistory == other.OwnerHistory)
            && SameContent(other))
            {
                return true;
            }
            return false;
        }

        /// 
        /// Two items are "same content" if they can be represented by a single ifc entry.
        /// 
        public override bool SameContent(IIfcBase item)
        {
            // Global id and owner history are not compared here, so two distinct lamps with the
            // same remaining attributes count as the same content.
            var other = (item as IfcLamp);
            if ((other != null)
                && Name == other.Name
                && Description == other.Description
                && ObjectType == other.ObjectType
                && ObjectPlacement == other.ObjectPlacement
                && Representation == other.Representation
                && Tag == other.Tag
                && PredefinedType == other.PredefinedType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Covers the same attributes as SameContent, in order, so lamps with equal content also
        /// share a hash. The enum contributes a presence byte, plus its value byte only when set.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcLampTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the referenced content of each id attribute rather than the ids, then the enum
        /// bytes, then this lamp's add-on set found under IfcId in addOns, or null when there is
        /// none. Global id and owner history are not part of it.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            var list = (addOns != null && addOns.TryGetValue(IfcId, out var ifcIdAddOns)) ? ifcIdAddOns : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Follows the DeepHash field order and returns at the first mismatch. Owner history and
        /// global id are not compared, and the add-on lists are fetched by each lamp's own IfcId
        /// before the set comparison.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            var other = (item as IfcLamp);
            if (other is null)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
                return false;
            if (PredefinedType != other.PredefinedType)
                return false;
            var thisList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisIfcIdAddOns)) ? thisIfcIdAddOns : null;
            var itemList = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemIfcIdAddOns)) ? itemIfcIdAddOns : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, other.Database, itemList, itemAddOns, true);
        }
    }
}
