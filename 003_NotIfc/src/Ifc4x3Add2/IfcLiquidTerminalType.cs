/*
 * Models a liquid terminal type as an immutable record of ten attributes, two of which are id
 * collections. It can be parsed from split attribute strings, written back as one entity line,
 * copied into another database with its ids remapped, and compared or hashed at three depths.
 * Objects are built through the public constructor, which computes a CRC32 over the content
 * attributes and then registers the object. HasPropertySets uses the ExpressSet variants and
 * RepresentationMaps the plain ones in every comparison and hash, and those pairs must stay
 * aligned so that equal objects keep equal hashes.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcLiquidTerminalType : IfcFlowTerminalType
    {
        /// <summary>
        /// The only attribute this class adds to its base type. It holds no id, so copies keep it
        /// as it is and it adds nothing to the referenced ids.
        /// </summary>
        public readonly Entry<IfcLiquidTerminalTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcLiquidTerminalType;

        /// <summary>
        /// The content hash is computed from the arguments before the base constructor runs and is
        /// passed to it as a value. AddToDatabase runs only once PredefinedType is set, so the
        /// registered object is complete.
        /// </summary>
        public IfcLiquidTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLiquidTerminalTypeEnum> predefinedType_10) 
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9,predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores fields without registering the object; it is reached only through the public
        /// constructor above.
        /// </summary>
        IfcLiquidTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLiquidTerminalTypeEnum> predefinedType_10, uint contentHash) 
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        public static IfcLiquidTerminalType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLiquidTerminalTypeEnum> predefinedType_10)
        {
            // A GlobalId already present in the database is rejected before anything is
            // constructed.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new System.Exception($"{nameof(IfcLiquidTerminalType)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}"); 
            // New ids are one past the current maximum, for example 101 when the highest id is
            // 100.
            return new IfcLiquidTerminalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads attributes from positions 1 to 9 of data; position 0 is not read because the GUID
        /// arrives as globalId_1. A failed attribute produces a warning, a Null entry and a false
        /// flag, and parsing continues. The object is still constructed and registered.
        /// </summary>
        static public (bool, IfcBase) TryLiquidTerminalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool found = true;
            // Positions past the end of data read as '$'. A list of seven strings, for example,
            // leaves Tag, ElementType and PredefinedType to be parsed from '$'.
            var transfer = (1 < data.Count) ? data[1] : "$"; // OwnerHistory
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> ownerHistory_2))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminalType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (2 < data.Count) ? data[2] : "$"; // Name
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> name_3))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminalType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (3 < data.Count) ? data[3] : "$"; // Description
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> description_4))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminalType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (4 < data.Count) ? data[4] : "$"; // ApplicableOccurrence
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> applicableOccurrence_5))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminalType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (5 < data.Count) ? data[5] : "$"; // HasPropertySets
            if (!ImportIO.TryFromIfcString(transfer, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminalType)} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {transfer}");
                // The collection fallback holds the shared empty collection, so the entry's value
                // is not a null reference even when its tag is Null.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            transfer = (6 < data.Count) ? data[6] : "$"; // RepresentationMaps
            if (!ImportIO.TryFromIfcString(transfer, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminalType)} {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {transfer}");
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            transfer = (7 < data.Count) ? data[7] : "$"; // Tag
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> tag_8))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminalType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            transfer = (8 < data.Count) ? data[8] : "$"; // ElementType
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcId> elementType_9))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminalType)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {transfer}");
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // PredefinedType sits at index 9 here, after ElementType.
            transfer = (9 < data.Count) ? data[9] : "$"; // PredefinedType
            if (!ImportIO.TryFromIfcString(transfer, out Entry<IfcLiquidTerminalTypeEnum> predefinedType_10))
            {
                found = false;
                Messages.Handle(Messages.Type.Warning, $"{nameof(IfcLiquidTerminalType)} {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcLiquidTerminalTypeEnum> from {transfer}");
                predefinedType_10 = new Entry<IfcLiquidTerminalTypeEnum>(DataEntry.Null, IfcLiquidTerminalTypeEnum.NULL);
            }
            // A false flag does not stop the entity from being added to the database.
            return (found, new IfcLiquidTerminalType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Attribute order matches the parser's indices. Attributes written with
            // SelectToIfcString are given the database, while the collections and OwnerHistory are
            // written from their entries alone.
            return $"{ImportIO.ToIfcString(IfcId)}= IFCLIQUIDTERMINALTYPE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ApplicableOccurrence.SelectToIfcString(Database)},{HasPropertySets.ToIfcString()},{RepresentationMaps.ToIfcString()},{Tag.SelectToIfcString(Database)},{ElementType.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";
        }
        /// <summary>
        /// Adds no ids of its own, because PredefinedType holds no reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() 
            => base.ReferencedIfcIds();

        /// <summary>
        /// Translates this entity's own id, each single reference and both collections through map.
        /// GlobalId and PredefinedType are kept as they are. The public constructor registers the
        /// result in other, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var nId_0 = IfcId.IfcIdCopy(map);
            var nOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var nName_3 = Name.IfcIdCopy(map);
            var nDescription_4 = Description.IfcIdCopy(map);
            var nApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var nHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var nRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var nTag_8 = Tag.IfcIdCopy(map);
            var nElementType_9 = ElementType.IfcIdCopy(map);
            var nPredefinedType_10 = PredefinedType;
            new IfcLiquidTerminalType(other, nId_0, GlobalId, nOwnerHistory_2, nName_3, nDescription_4, nApplicableOccurrence_5, nHasPropertySets_6, nRepresentationMaps_7, nTag_8, nElementType_9, nPredefinedType_10);
        }

        /// <summary>
        /// Equality at identity level: the same GlobalId and OwnerHistory, plus equal content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            return item is IfcLiquidTerminalType o && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory && SameContent(o);
        }

        /// <summary>
        /// Entry-level comparison without GlobalId and OwnerHistory. HasPropertySets is compared
        /// with the set comparison and RepresentationMaps with ContentEquals, and
        /// ComputeContentHash follows the same split.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            return item is IfcLiquidTerminalType o && Name == o.Name && Description == o.Description && ApplicableOccurrence == o.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets) && RepresentationMaps.ContentEquals(o.RepresentationMaps) && Tag == o.Tag && ElementType == o.ElementType && PredefinedType == o.PredefinedType;
        }

        /// <summary>
        /// Covers exactly the attributes SameContent compares, in a fixed order, so equal content
        /// yields an equal hash. AddExpressSet for HasPropertySets pairs with
        /// ContentEqualsExpressSet, and the two must change together. Reordering these calls
        /// changes the hash of every instance.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLiquidTerminalTypeEnum> predefinedType_10 )
        {
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
            ImportExtensions.Add(crc32, representationMaps_7);
            ImportIO.Add(crc32, tag_8);
            ImportIO.Add(crc32, elementType_9);
            // The tag byte is always added and the value byte only when set. A Null PredefinedType
            // adds one byte, and a set one adds two.
            crc32.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
            return crc32.Inverse;
        }

        /// <summary>
        /// This type is not an add-on of any other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() 
            => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes the content of referenced entities through the database rather than their ids, so
        /// differently numbered copies can match. AddDeepHashExpressSet for HasPropertySets pairs
        /// with DeepEqualsExpressSet below. The hash of the add-ons listed for this id is folded in
        /// last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ElementType, addOns);
            crc32.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
            // AddOns
            var addHash = addOns?.TryGetValue(IfcId, out var thisList) ?? false ? thisList : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addHash, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Uses the same attribute order and the same collection split as DeepHash, and stops at
        /// the first mismatch. The two add-on lists are then compared with the set comparison.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcLiquidTerminalType o)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)o.Database, o.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)o.Database, o.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)o.Database, o.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)o.Database, o.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)o.Database, o.ElementType, itemAddOns)) return false;
            if (!(PredefinedType == o.PredefinedType)) return false;
            // AddOns
            var addThis = thisAddOns?.TryGetValue(IfcId, out var thisList) ?? false ? thisList : null;
            var addItem = itemAddOns?.TryGetValue(o.IfcId, out var itemList) ?? false ? itemList : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addThis, thisAddOns, o.Database, addItem, itemAddOns, true);
        }
    }
}
