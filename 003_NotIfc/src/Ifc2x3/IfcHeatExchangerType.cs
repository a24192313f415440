/*
 * Represents a heat exchanger type whose own field is a predefined-type enum, with the other
 * fields held by the IfcEnergyConversionDeviceType base, and creates, parses, prints, copies,
 * compares and hashes it against an IfcDatabase. Its content hash, SameContent, DeepHash and
 * DeepEquals skip the global id and owner history and start at Name. Spawn refuses a global id the
 * database already holds, and the parser, AddCopyTo and Spawn all register new items.
 * HasPropertySets uses set-style hashing and equality while RepresentationMaps uses the plain
 * forms throughout.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Sealed, so the as-casts in the comparison methods can only match this exact type, and no
    /// ClassId check follows them.
    /// </summary>
    public sealed class IfcHeatExchangerType : IfcEnergyConversionDeviceType
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcHeatExchangerType;
        }

        /// <summary>
        /// An enum stored with its Data state; hashing reads the enum value only when Data is
        /// Value.
        /// </summary>
        public readonly Entry<IfcHeatExchangerTypeEnum> PredefinedType;


        /// <summary>
        /// Hashes fields three through ten, leaving out the global id and owner history, chains to
        /// the private constructor, then registers the finished item.
        /// </summary>
        public IfcHeatExchangerType(
           IfcDatabase database, // demanded by IfcBase
            IfcId id,

            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcHeatExchangerTypeEnum> predefinedType_10

        ) : this(

                  database,
                  id,
                  globalId_1,
                  ownerHistory_2,
                  name_3,
                  description_4,
                  applicableOccurrence_5,
                  hasPropertySets_6,
                  representationMaps_7,
                  tag_8,
                  elementType_9,
                  predefinedType_10,
                 ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }

        /// <summary>
        /// Spawn, the parser and AddCopyTo all reach this through the public constructor, so every
        /// item they make is registered.
        /// </summary>
        IfcHeatExchangerType(
            IfcDatabase database, // demanded by IfcBase
            IfcId id,

            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcHeatExchangerTypeEnum> predefinedType_10,

            uint contentHash
            ) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;

        }











        public static IfcHeatExchangerType Spawn(
            IfcDatabase db,

            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcHeatExchangerTypeEnum> predefinedType_10
            )
        {
            // Items are keyed by global id here: a guid already present throws instead of
            // returning the existing item, and equal content under a new guid is allowed.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception($"{nameof(IfcHeatExchangerType)}.Spawn : database already contains guid {globalId_1.IfcGuid}");
            // The id is one above the database's current maximum, and the public constructor
            // registers the item.
            return new IfcHeatExchangerType(
                db,
                new IfcId(db.MaxIfcId() + 1),

                globalId_1,
               ownerHistory_2,
               name_3,
               description_4,
               applicableOccurrence_5,
               hasPropertySets_6,
               representationMaps_7,
               tag_8,
               elementType_9,
               predefinedType_10
               );
        }

        public static (bool success, IfcBase item) TryHeatExchangerTypeFromIfcString(
          IfcDatabase database,
          IfcId id,
          QGuid globalId_1,
          List<string> data
          )
        {
            bool success = true;

            string sData;

            // Index 0 is not read: the global id arrives already parsed as globalId_1, so parsing
            // starts with the owner history in data[1].
            sData = 1 < data.Count ? data[1] : "$";
            // Each field follows the same pattern: a missing position reads as "$", a parse
            // failure logs an error, clears success and substitutes a null entry, and parsing goes
            // on with the next field.
            if (!sData.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcHeatExchangerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {sData}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sData = 2 < data.Count ? data[2] : "$";
            if (!sData.TryFromIfcString(out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcHeatExchangerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {sData}");
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sData = 3 < data.Count ? data[3] : "$";
            if (!sData.TryFromIfcString(out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcHeatExchangerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {sData}");
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sData = 4 < data.Count ? data[4] : "$";
            if (!sData.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcHeatExchangerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {sData}");
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sData = 5 < data.Count ? data[5] : "$";
            if (!sData.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcHeatExchangerType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {sData}");
                // A collection falls back to a null entry wrapping the shared empty id collection
                // instead of a null reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            sData = 6 < data.Count ? data[6] : "$";
            if (!sData.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcHeatExchangerType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {sData}");
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            sData = 7 < data.Count ? data[7] : "$";
            if (!sData.TryFromIfcString(out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcHeatExchangerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {sData}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sData = 8 < data.Count ? data[8] : "$";
            if (!sData.TryFromIfcString(out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcHeatExchangerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {sData}");
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sData = 9 < data.Count ? data[9] : "$";
            if (!sData.TryFromIfcString(out Entry<IfcHeatExchangerTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcHeatExchangerType {id.ToIfcString()} : Cannot parse Entry<Ifc2x3.IfcHeatExchangerTypeEnum> from {sData}");
                // The enum falls back to its NULL member under a Null data state.
                predefinedType_10 = new Entry<IfcHeatExchangerTypeEnum>(DataEntry.Null, IfcHeatExchangerTypeEnum.NULL);
            }

            // The item is built and registered whatever success is, and the flag is returned
            // beside it.
            return (success, new IfcHeatExchangerType(
                database,
                id,
               globalId_1,
               ownerHistory_2,
               name_3,
               description_4,
               applicableOccurrence_5,
               hasPropertySets_6,
               representationMaps_7,
               tag_8,
               elementType_9,
               predefinedType_10
               ));
        }




        /// <summary>
        /// Name, Description, ApplicableOccurrence, Tag and ElementType are rendered with
        /// SelectToIfcString, which is given the database; the other fields print with their own
        /// ToIfcString, in constructor parameter order.
        /// </summary>
        public override string ToString()
        {
            return $"{IfcId.ToIfcString()}= IFCHEATEXCHANGERTYPE(" +
            $"{GlobalId.ToIfcString()}," +
            $"{OwnerHistory.ToIfcString()}," +
            $"{Name.SelectToIfcString(Database)}," +
            $"{Description.SelectToIfcString(Database)}," +
            $"{ApplicableOccurrence.SelectToIfcString(Database)}," +
            $"{HasPropertySets.ToIfcString()}," +
            $"{RepresentationMaps.ToIfcString()}," +
            $"{Tag.SelectToIfcString(Database)}," +
            $"{ElementType.SelectToIfcString(Database)}," +
            $"{PredefinedType.ToIfcString()}" +
            ");";

        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds nothing beyond the base references, since PredefinedType is an enum and holds
            // no id.
            foreach (IfcId item in base.ReferencedIfcIds()) { yield return item; }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-valued field is remapped through map; GlobalId and PredefinedType carry
            // over unchanged, so the copy keeps the same guid in the other database.
            IfcId idCp = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2Cp = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3Cp = Name.IfcIdCopy(map);
            Entry<IfcId> description_4Cp = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5Cp = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6Cp = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7Cp = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8Cp = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9Cp = ElementType.IfcIdCopy(map);
            // The public constructor adds the copy to other, so the new object need not be kept or
            // returned.
            new IfcHeatExchangerType(
                other,
                idCp,
                GlobalId,
                ownerHistory_2Cp,
                name_3Cp,
                description_4Cp,
                applicableOccurrence_5Cp,
                hasPropertySets_6Cp,
                representationMaps_7Cp,
                tag_8Cp,
                elementType_9Cp,
                PredefinedType
                );
        }
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            IfcHeatExchangerType castItem = item as IfcHeatExchangerType;
            if (castItem == null) return false;
            // Identity fields are compared here, and the rest is left to SameContent, which
            // ignores them.
            if (GlobalId != castItem.GlobalId) return false;
            if (OwnerHistory != castItem.OwnerHistory) return false;
            return SameContent(castItem);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            IfcHeatExchangerType castItem = item as IfcHeatExchangerType;
            if (castItem == null) return false;

            if (Name != castItem.Name) return false;
            if (Description != castItem.Description) return false;
            if (ApplicableOccurrence != castItem.ApplicableOccurrence) return false;
            // HasPropertySets uses the set comparison and RepresentationMaps the plain one,
            // matching the AddExpressSet and Add choice in ComputeContentHash.
            if (!HasPropertySets.ContentEqualsExpressSet(castItem.HasPropertySets))
                return false;
            if (!RepresentationMaps.ContentEquals(castItem.RepresentationMaps))
                return false;
            if (Tag != castItem.Tag) return false;
            if (ElementType != castItem.ElementType) return false;
            if (PredefinedType != castItem.PredefinedType) return false;
            return true;
        }
        private static uint ComputeContentHash(
           Entry<IfcId> name_3,
           Entry<IfcId> description_4,
           Entry<IfcId> applicableOccurrence_5,
           Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
           Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
           Entry<IfcId> tag_8,
           Entry<IfcId> elementType_9,
           Entry<IfcHeatExchangerTypeEnum> predefinedType_10
           )
        {
            // Fields are fed in parameter order; changing the order, or the set or plain choice
            // for a collection, changes every computed hash.
            Crc32 crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            crc32.Add(tag_8);
            crc32.Add(elementType_9);
            // The Data byte goes in first and the enum byte only for a Value entry, so an entry
            // whose Data is not Value adds just one byte whatever enum it stores.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            { crc32.Add((byte)predefinedType_10.Value); }
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }



        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();

            // Follows ComputeContentHash field by field, but passes each id-valued field with the
            // database and the add-on map; the global id and owner history stay out.
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            // The enum is hashed exactly as in ComputeContentHash, with no database lookup.
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            { hash.Add((byte)PredefinedType.Value); }


            // Add-ons stored under this item's id are hashed as a set and folded in last; a null
            // dictionary or a missing key passes null.
            List<IfcId> myAddons = addOns != null ? addOns.TryGetValue(IfcId, out var list) ? list : null : null;
            hash.Add(Database.DeepHashExpressSet(myAddons, addOns, true));

            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            IfcHeatExchangerType castItem = item as IfcHeatExchangerType;
            if (castItem == null) return false;


            // Each referenced field is compared across the two databases, each side with its own
            // add-on map, and the first mismatch returns false.
            if (!Database.DeepEquals(Name, thisAddOns, castItem.Database, castItem.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, castItem.Database, castItem.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, castItem.Database, castItem.ApplicableOccurrence, itemAddOns)) return false;
            // A set comparison for HasPropertySets, in step with the set hashing in DeepHash.
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, castItem.Database, castItem.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, castItem.Database, castItem.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, castItem.Database, castItem.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, castItem.Database, castItem.ElementType, itemAddOns)) return false;
            // The enum compares directly, with no database lookup.
            if (PredefinedType != castItem.PredefinedType) return false;



            // Both items' add-on lists are compared last as sets, each looked up by its own item's
            // id.
            List<IfcId> myAddons = thisAddOns != null ? thisAddOns.TryGetValue(IfcId, out var list) ? list : null : null;
            List<IfcId> otherAddons = itemAddOns != null ? itemAddOns.TryGetValue(castItem.IfcId, out var otherList) ? otherList : null : null;
            return Database.DeepEqualsExpressSet(myAddons, thisAddOns, castItem.Database, otherAddons, itemAddOns, true);
        }

    }
}
