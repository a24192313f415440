// IfcChiller.cs
// NotIfc

using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable AccessToStaticMemberViaDerivedType
// ReSharper disable BuiltInTypeReferenceStyle
// ReSharper disable InconsistentNaming
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantUsingDirective
// ReSharper disable UnusedType.Global
// ReSharper disable UnusedVariable
// ReSharper disable UseNameofExpression

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Represents one chiller occurrence held in an IfcDatabase, adding a PredefinedType enum entry
    /// to the attributes its base class keeps. Instances are created three ways: Spawn allocates a
    /// fresh id for a new guid, TryChillerFromIfcString rebuilds one from parsed attribute strings,
    /// and AddCopyTo re-creates it in another database with remapped ids. All three go through the
    /// public constructor, which computes the content hash and registers the object. ToString
    /// writes the attributes out in the same positional order the parser reads them. SameContent,
    /// ComputeContentHash, DeepHash and DeepEquals all cover the same attributes and all leave out
    /// GlobalId and OwnerHistory, so chillers that compare equal also hash alike.
    /// </summary>
    public sealed class IfcChiller : IfcEnergyConversionDevice
    {
        #region attributes
        /// <summary>
        /// The Entry carries a DataEntry state next to the enum value, and the hashes take in the
        /// enum value only when that state is Value.
        /// </summary>
        public readonly Entry<IfcChillerTypeEnum> PredefinedType;
        #endregion

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcChiller;
        }

        #region constructors
        /// <summary>
        /// Used by Spawn, the parser and AddCopyTo. It computes the content hash from the
        /// attributes before chaining, then registers the finished object with AddToDatabase, so
        /// constructing a chiller is enough to put it into the database.
        /// </summary>
        public IfcChiller(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcChillerTypeEnum> predefinedType_9) : this(
                database, id, globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9,
                ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8
                    , predefinedType_9))
        {
            // Runs only after the private constructor has set PredefinedType, so the object is
            // complete when the database receives it.
            AddToDatabase();
        }

        /// <summary>
        /// Stores the attributes without registering them. The hash must arrive already computed
        /// because a chained constructor cannot run its own code before the base call.
        /// </summary>
        private IfcChiller(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcChillerTypeEnum> predefinedType_9,
            uint contentHash) : base(
                database, id, globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates a chiller for a new guid in db and returns it already registered.
        /// </summary>
        public static IfcChiller Spawn(
            IfcDatabase db,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcChillerTypeEnum> predefinedType_9)
        {
            // A guid may belong to only one object per database, so a second Spawn with the same
            // guid throws instead of creating a duplicate.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception(nameof(IfcChiller) +
                                    ".Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            // The new id is one above the current highest. For example, if the highest id is 41,
            // the chiller gets 42, so it cannot collide with an existing id.
            return new IfcChiller(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4
                , objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Rebuilds a chiller from its attribute strings, where data[1] to data[8] hold
        /// OwnerHistory through PredefinedType. The method never reads data[0]; the guid arrives
        /// already parsed as globalId_1. A bad field never stops parsing: each failure logs an
        /// error, sets the returned flag to false and substitutes a Null entry. The object is
        /// therefore always built and registered, and the flag tells the caller whether it matches
        /// the input.
        /// </summary>
        public static (bool, IfcBase) TryChillerFromIfcString(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            List<string> data)
        {
            string s;
            bool result = true;
            // A list shorter than the attribute count is accepted, and missing positions are read
            // as "$". For example, with five strings, data[5] onward fall back to "$".
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChiller) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                // The fallback is a Null entry rather than a skip, so the constructor still
                // receives a value for every attribute.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChiller) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChiller) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChiller) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChiller) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChiller) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChiller) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcChillerTypeEnum> predefinedType_9))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChiller) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<Ifc4x3Add2.IfcChillerTypeEnum> from " + s);
                // For the enum, the fallback pairs the Null state with IfcChillerTypeEnum.NULL.
                predefinedType_9 =
                    new Entry<IfcChillerTypeEnum>(DataEntry.Null, IfcChillerTypeEnum.NULL);
            }

            // The object is built even when result is false, and through the public constructor,
            // so it is already in database when this returns.
            return (result,
                new IfcChiller(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5,
                    objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        #endregion
        
        #region operators
        /// <summary>
        /// Writes the attributes in the same positional order the parser reads them. Name,
        /// Description, ObjectType and Tag go through SelectToIfcString with the Database, while
        /// the other references and the enum use plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return  IfcId.ToIfcString() +
                    "= IFCCHILLER(" +
                    global::ImportIO.ToIfcString(GlobalId) + "," +
                    OwnerHistory.ToIfcString() + "," +
                    Name.SelectToIfcString(Database) + "," +
                    Description.SelectToIfcString(Database) + "," +
                    ObjectType.SelectToIfcString(Database) + "," +
                    ObjectPlacement.ToIfcString() + "," +
                    Representation.ToIfcString() + "," +
                    Tag.SelectToIfcString(Database) + "," +
                    PredefinedType.ToIfcString() +
                ");";
        }
        #endregion

        #region methods
        /// <summary>
        /// PredefinedType holds no id, so the referenced ids are exactly those the base class
        /// reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Copies this chiller into other, passing its own id and every id-valued attribute through
        /// IfcIdCopy with map. GlobalId and PredefinedType hold no ids and pass unchanged. The new
        /// object is neither returned nor stored here because its public constructor registers it
        /// in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId idCopy = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistoryCopy = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> nameCopy = this.Name.IfcIdCopy(map);
            Entry<IfcId> descriptionCopy = this.Description.IfcIdCopy(map);
            Entry<IfcId> objectTypeCopy = this.ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacementCopy = this.ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representationCopy = this.Representation.IfcIdCopy(map);
            Entry<IfcId> tagCopy = this.Tag.IfcIdCopy(map);
            new IfcChiller(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy
                , objectPlacementCopy, representationCopy, tagCopy, PredefinedType);
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory equality to everything SameContent compares.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcChiller typedItem))
            {
                return false;
            }

            return GlobalId == typedItem.GlobalId &&
                   OwnerHistory == typedItem.OwnerHistory &&
                   SameContent(typedItem);
        }

        /// <summary>
        /// Compares attribute values as stored, without following references, and leaves out
        /// GlobalId and OwnerHistory. Two chillers with different guids can therefore still have
        /// the same content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcChiller typedItem))
            {
                return false;
            }

            return Name == typedItem.Name &&
                   Description == typedItem.Description &&
                   ObjectType == typedItem.ObjectType &&
                   ObjectPlacement == typedItem.ObjectPlacement &&
                   Representation == typedItem.Representation &&
                   Tag == typedItem.Tag &&
                   PredefinedType == typedItem.PredefinedType;
        }

        /// <summary>
        /// Computes a CRC32 over the same attributes SameContent compares, in a fixed order. If an
        /// attribute is added here but not in SameContent, or the other way round, equal content
        /// could hash differently.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcChillerTypeEnum> predefinedType_9)
        {
            Obtevia.Crc32 c = new();
            ImportIO.Add(c, name_3);
            ImportIO.Add(c, description_4);
            ImportIO.Add(c, objectType_5);
            ImportIO.Add(c, objectPlacement_6);
            ImportIO.Add(c, representation_7);
            ImportIO.Add(c, tag_8);
            // The state byte goes in first, and the enum byte only for DataEntry.Value, so a Null
            // entry hashes the same whatever enum value it stores.
            c.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                c.Add((byte)predefinedType_9.Value);
            }
            return c.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so a chiller names no object it is added onto.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, this follows each reference through ImportDeepComparison with
        /// Database and addOns instead of hashing the ids themselves. Attributes go in the same
        /// order DeepEquals compares them.
        /// </summary>
        public override uint DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns = null, bool callAsAddOn = false)
        {
            Obtevia.Crc32 c = new();
            ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Tag, addOns);
            c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                c.Add((byte)PredefinedType.Value);
            }
            // When addOns is null or has no entry for this chiller's id, null is passed on, and
            // the add-on set contributes whatever DeepHashExpressSet yields for null.
            List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return c.Inverse;
        }
        
        /// <summary>
        /// Compares against item across two possibly different databases, each side with its own
        /// add-on map, and returns false at the first attribute that differs. A null item or one of
        /// another type fails the pattern test and returns false.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn = false)
        {
            if (!(item is IfcChiller typedItem))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))           
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))           
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns))           
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, typedItem.Database, typedItem.ObjectPlacement, itemAddOns))           
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, typedItem.Database, typedItem.Representation, itemAddOns))           
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns))           
            {
                return false;
            }

            // The enum is compared with == since it holds no reference to follow.
            if (PredefinedType != typedItem.PredefinedType)
            {
                return false;
            }
            // Each side looks up its add-on list by its own id in its own map, using null when
            // there is no entry, and the two lists are compared last.
            List<IfcId> thisExpressSet = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
            List<IfcId> itemExpressSet = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> itemList) ? itemList : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressSet, thisAddOns, typedItem.Database
                , itemExpressSet, itemAddOns, true);
        }
        #endregion
    }
}
