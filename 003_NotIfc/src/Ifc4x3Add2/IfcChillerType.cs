// IfcChillerType.cs
// NotIfc

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
    /// Represents a chiller type object in an IfcDatabase, adding PredefinedType to the base type
    /// attributes, which include two id collections, HasPropertySets and RepresentationMaps. Spawn,
    /// TryChillerTypeFromIfcString and AddCopyTo all create instances through the public
    /// constructor, which hashes the content and registers the object. HasPropertySets is handled
    /// everywhere with the ExpressSet variants of the compare, hash and deep-comparison helpers,
    /// while RepresentationMaps uses the plain ones. ComputeContentHash, SameContent, DeepHash and
    /// DeepEquals keep that pairing and the same attribute list, all leaving out GlobalId and
    /// OwnerHistory, so objects that compare equal also hash alike.
    /// </summary>
    public sealed class IfcChillerType : IfcEnergyConversionDeviceType
    {
        #region attributes
        /// <summary>
        /// The Entry carries a DataEntry state next to the enum value, and the content and deep
        /// hashes take in the enum value only when that state is Value.
        /// </summary>
        public readonly Entry<IfcChillerTypeEnum> PredefinedType;
        #endregion

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcChillerType;
        }

        #region constructors
        /// <summary>
        /// Used by Spawn, the parser and AddCopyTo. It hashes the eight content attributes,
        /// skipping the guid and OwnerHistory, before chaining, then registers the object once all
        /// fields are set.
        /// </summary>
        public IfcChillerType(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcChillerTypeEnum> predefinedType_10) : this(database, id, globalId_1
                , ownerHistory_2
                , name_3
                , description_4
                , applicableOccurrence_5
                , hasPropertySets_6
                , representationMaps_7
                , tag_8
                , elementType_9
                , predefinedType_10
                , ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6
                    , representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Registration comes last so the database receives an object whose PredefinedType is
            // already assigned.
            AddToDatabase();
        }

        /// <summary>
        /// Only stores values. The content hash has to be passed in because a chained constructor
        /// cannot compute anything before the base call runs.
        /// </summary>
        private IfcChillerType(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcChillerTypeEnum> predefinedType_10,
            uint contentHash) : base(database, id, globalId_1
                , ownerHistory_2
                , name_3
                , description_4
                , applicableOccurrence_5
                , hasPropertySets_6
                , representationMaps_7
                , tag_8
                , elementType_9
                , contentHash)
        {
            this.PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a chiller type for a new guid in db and returns it already registered in that
        /// database.
        /// </summary>
        public static IfcChillerType Spawn(
            IfcDatabase db,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcChillerTypeEnum> predefinedType_10)
        {
            // Refuses a guid the database already maps to an id and throws, so a guid never names
            // two objects in one database.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception(nameof(IfcChillerType) +
                                    ".Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The id is the current maximum plus one. For example, a database whose highest id is
            // 7 gives the new type id 8.
            return new IfcChillerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3
                , description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9
                , predefinedType_10);
        }

        /// <summary>
        /// Rebuilds a chiller type from attribute strings data[1] to data[9], OwnerHistory through
        /// PredefinedType. The method never reads data[0] because the guid arrives as globalId_1.
        /// Every field is attempted even after a failure. A failed field logs an error, turns the
        /// returned flag false and is replaced by a Null entry, so an object is always constructed
        /// and registered.
        /// </summary>
        public static (bool, IfcBase) TryChillerTypeFromIfcString(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            List<string> data)
        {
            string s;
            bool result = true;
            // Positions past the end of data are read as "$". For example, with Count 6, data[6]
            // through data[9] all become "$", so a short list still yields every attribute.
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChillerType) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                // A Null entry stands in for the unparsed value so the constructor receives all
                // arguments.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChillerType) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChillerType) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChillerType) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 5 < data.Count ? data[5] : "$";
            // Collection attributes are parsed into an Entry over a ReadOnlyCollection of ids
            // rather than into a single id.
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChillerType) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // The collection fallback is Null paired with ImportIO.EmptyIfcIdCollection, so
                // later code that enumerates the value gets an empty collection rather than
                // nothing.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChillerType) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChillerType) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChillerType) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcChillerTypeEnum> predefinedType_10))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, nameof(IfcChillerType) + " " + id.ToIfcString() +
                          " : Cannot parse Entry<Ifc4x3Add2.IfcChillerTypeEnum> from " + s);
                // For the enum, the fallback pairs the Null state with IfcChillerTypeEnum.NULL.
                predefinedType_10 =
                    new Entry<IfcChillerTypeEnum>(DataEntry.Null, IfcChillerTypeEnum.NULL);
            }

            // Construction goes through the public constructor even when result is false, so the
            // object is in database before the tuple returns.
            return (result,
                new IfcChillerType(database, id, globalId_1, ownerHistory_2, name_3, description_4
                    , applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        #endregion
        
        #region operators
        /// <summary>
        /// Attributes are written in parser order. Name, Description, ApplicableOccurrence, Tag and
        /// ElementType go through SelectToIfcString with the Database, while OwnerHistory, the two
        /// collections and the enum use plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return  IfcId.ToIfcString() +
                    "= IFCCHILLERTYPE(" +
                    global::ImportIO.ToIfcString(GlobalId) + "," +
                    OwnerHistory.ToIfcString() + "," +
                    Name.SelectToIfcString(Database) + "," +
                    Description.SelectToIfcString(Database) + "," +
                    ApplicableOccurrence.SelectToIfcString(Database) + "," +
                    HasPropertySets.ToIfcString() + "," +
                    RepresentationMaps.ToIfcString() + "," +
                    Tag.SelectToIfcString(Database) + "," +
                    ElementType.SelectToIfcString(Database) + "," +
                    PredefinedType.ToIfcString() +
                ");";
        }
        #endregion

        #region methods
        /// <summary>
        /// PredefinedType contains no id, so the referenced ids are exactly those the base class
        /// reports, including any in the two collections.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Rebuilds this type in other, passing each single id and each id inside the two
        /// collections through IfcIdCopy with map. GlobalId and PredefinedType pass unchanged. The
        /// result is not kept because the public constructor registers it in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId idCopy = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistoryCopy = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> nameCopy = this.Name.IfcIdCopy(map);
            Entry<IfcId> descriptionCopy = this.Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrenceCopy = this.ApplicableOccurrence.IfcIdCopy(map);
            // The collections are copied through their own IfcIdCopy, so every contained id goes
            // through the same map as the single references.
            Entry<ReadOnlyCollection<IfcId>> hasPropertySetsCopy = this.HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMapsCopy = this.RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tagCopy = this.Tag.IfcIdCopy(map);
            Entry<IfcId> elementTypeCopy = this.ElementType.IfcIdCopy(map);
            new IfcChillerType(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy
                , applicableOccurrenceCopy, hasPropertySetsCopy, representationMapsCopy, tagCopy, elementTypeCopy,
                PredefinedType);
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

            if (!(item is IfcChillerType typedItem))
            {
                return false;
            }

            return GlobalId == typedItem.GlobalId &&
                   OwnerHistory == typedItem.OwnerHistory &&
                   SameContent(typedItem);
        }

        /// <summary>
        /// Compares the stored values without following references, leaving out GlobalId and
        /// OwnerHistory.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcChillerType typedItem))
            {
                return false;
            }

            // HasPropertySets uses ContentEqualsExpressSet and RepresentationMaps uses
            // ContentEquals. ComputeContentHash uses the matching AddExpressSet and Add, so if one
            // collection's comparison changes, its hash call has to change with it.
            return Name == typedItem.Name &&
                   Description == typedItem.Description &&
                   ApplicableOccurrence == typedItem.ApplicableOccurrence &&
                   HasPropertySets.ContentEqualsExpressSet(typedItem.HasPropertySets) &&
                   RepresentationMaps.ContentEquals(typedItem.RepresentationMaps) &&
                   Tag == typedItem.Tag &&
                   ElementType == typedItem.ElementType &&
                   PredefinedType == typedItem.PredefinedType;
        }

        /// <summary>
        /// Computes a CRC32 over exactly the attributes SameContent compares, in a fixed order, so
        /// content that compares equal produces the same value.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcChillerTypeEnum> predefinedType_10)
        {
            Obtevia.Crc32 c = new();
            ImportIO.Add(c, name_3);
            ImportIO.Add(c, description_4);
            ImportIO.Add(c, applicableOccurrence_5);
            // The set variant is used for HasPropertySets, matching ContentEqualsExpressSet in
            // SameContent. RepresentationMaps on the next line uses the plain Add, matching
            // ContentEquals.
            ImportExtensions.AddExpressSet(c, hasPropertySets_6);
            ImportExtensions.Add(c, representationMaps_7);
            ImportIO.Add(c, tag_8);
            ImportIO.Add(c, elementType_9);
            // The state byte is always added, and the enum byte only for DataEntry.Value, so unset
            // entries hash alike regardless of the stored enum value.
            c.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                c.Add((byte)predefinedType_10.Value);
            }
            return c.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so a chiller type names no object it is added onto.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows references through ImportDeepComparison with Database and addOns instead of
        /// hashing raw ids. It uses AddDeepHashExpressSet for HasPropertySets and AddDeepHash for
        /// RepresentationMaps, the same pairing DeepEquals uses, so deep-equal objects also
        /// deep-hash alike.
        /// </summary>
        public override uint DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns = null, bool callAsAddOn = false)
        {
            Obtevia.Crc32 c = new();
            ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(c, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(c, Database, ElementType, addOns);
            c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                c.Add((byte)PredefinedType.Value);
            }
            // Looks up the add-on list for this type's id, using null when addOns is null or has
            // no entry, and folds the result of DeepHashExpressSet in last.
            List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return c.Inverse;
        }
        
        /// <summary>
        /// Compares against item attribute by attribute across two possibly different databases,
        /// each with its own add-on map, and returns false at the first mismatch. A null item fails
        /// the type pattern and returns false.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn = false)
        {
            if (!(item is IfcChillerType typedItem))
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

            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns))           
            {
                return false;
            }

            // HasPropertySets is compared with the set variant, matching how DeepHash adds it,
            // while RepresentationMaps below uses plain DeepEquals.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typedItem.Database
                , typedItem.HasPropertySets, itemAddOns))           
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns))           
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns))           
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns))           
            {
                return false;
            }

            // The enum is compared directly with == because it holds no reference to follow.
            if (PredefinedType != typedItem.PredefinedType)
            {
                return false;
            }
            // Each side fetches its add-on list by its own id from its own map, using null when
            // absent, and the two lists are compared last.
            List<IfcId> thisExpressSet = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
            List<IfcId> itemExpressSet = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> itemList) ? itemList : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisExpressSet, thisAddOns, typedItem.Database
                , itemExpressSet, itemAddOns, true);
        }
        #endregion
    }
}
