/*
 * Models a coil type record in an IfcDatabase, built in one of three ways: from parsed step
 * arguments, by Spawn with a fresh id, or by AddCopyTo into another database. The public
 * constructor computes a CRC32 content hash over Name through PredefinedType, calls AddToDatabase,
 * and hands the remaining attributes to the base type. ToString writes the record back as a step
 * line with its arguments in the order they are parsed. SameData and SameContent compare stored
 * attribute values. DeepHash and DeepEquals go through the database and through add-on lists held
 * in dictionaries keyed by IfcId. GlobalId and OwnerHistory stay out of the content hash and
 * SameContent, and only SameData checks them.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using NotIfc;
    using System.Linq;

    public sealed class IfcCoilType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// The one attribute this class adds to its base. It is the last argument in parsing and
        /// output, and the last field in hashing and comparison.
        /// </summary>
        public readonly Entry<IfcCoilTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCoilType;
        }

        /// <summary>
        /// Chains to the private constructor with a hash computed from arguments 3 to 10, then
        /// calls AddToDatabase. Parsing, Spawn and AddCopyTo all construct through here, so each of
        /// them registers the new object.
        /// </summary>
        public IfcCoilType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes an already computed hash and does not call AddToDatabase. An object built only
        /// through this constructor is therefore not registered.
        /// </summary>
        private IfcCoilType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Does not look for an object with equal content, unlike the colour entities' Spawn. It
        /// refuses a GlobalId the database already maps to an id, and otherwise gives the new
        /// object one more than the highest id in use. For example, if MaxIfcId is 41, the new coil
        /// type gets 42.
        /// </summary>
        public static IfcCoilType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcCoilType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            return new IfcCoilType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// The strings in data are the step arguments in order. Index 0 is the GlobalId, which
        /// arrives already parsed as globalId_1, so parsing starts at index 1. When an argument
        /// fails to parse, the method logs a warning naming the id, stores a Null entry in its
        /// place and clears OK, then moves on to the next argument. The object is built and
        /// returned even when OK is false.
        /// </summary>
        public static (bool OK, IfcBase Result) TryCoilTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string Argument;
            bool OK = true;
            // A list shorter than the attribute count is padded with "$". For example, with five
            // strings, indices 5 to 9 all parse as "$".
            Argument = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<IfcId> ownerHistory_2))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + Argument);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Argument = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<IfcId> name_3))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + Argument);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Argument = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<IfcId> description_4))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + Argument);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Argument = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<IfcId> applicableOccurrence_5))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + Argument);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Argument = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + Argument);
                // The fallback for collection attributes is an empty id collection, not a null
                // reference, so later code that walks the list still has something to enumerate.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            Argument = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + Argument);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            Argument = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<IfcId> tag_8))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + Argument);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Argument = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<IfcId> elementType_9))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + Argument);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            Argument = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(Argument, out Entry<IfcCoilTypeEnum> predefinedType_10))
            {
                OK = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCoilType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCoilTypeEnum> from " + Argument);
                // The enum fallback pairs DataEntry.Null with IfcCoilTypeEnum.NULL, so the hash
                // code in ComputeContentHash adds only the Data byte for it.
                predefinedType_10 = new Entry<IfcCoilTypeEnum>(DataEntry.Null, IfcCoilTypeEnum.NULL);
            }

            // Goes through the public constructor, so the object lands in the database under the
            // id it was read with, even when some arguments were replaced by Null entries.
            return (OK, new IfcCoilType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Produces "#id= IFCCOILTYPE(...);" with arguments in the same order
        /// TryCoilTypeFromIfcString reads them. Name, Description, ApplicableOccurrence, Tag and
        /// ElementType are written through SelectToIfcString with the Database. OwnerHistory, the
        /// two collections and PredefinedType use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCOILTYPE("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
                + ImportIO.ToIfcString(HasPropertySets) + ","
                + ImportIO.ToIfcString(RepresentationMaps) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.SelectToIfcString(ElementType, Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Yields only what the base type reports, because PredefinedType is an enum and holds no
        /// id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var ifcId in base.ReferencedIfcIds())
            {
                yield return ifcId;
            }

        }

        /// <summary>
        /// Builds the copy in the other database. The copy's own id and every id-valued attribute
        /// are translated through map. GlobalId and PredefinedType are passed on as they are.
        /// Construction goes through the public constructor, so the copy is registered in the other
        /// database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId Copy_id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> Copy_OwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> Copy_Name = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> Copy_Description = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> Copy_ApplicableOccurrence = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            Entry<ReadOnlyCollection<IfcId>> Copy_HasPropertySets = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            Entry<ReadOnlyCollection<IfcId>> Copy_RepresentationMaps = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            Entry<IfcId> Copy_Tag = ImportExtensions.IfcIdCopy(Tag, map);
            Entry<IfcId> Copy_ElementType = ImportExtensions.IfcIdCopy(ElementType, map);

            _ = new IfcCoilType(other, Copy_id, GlobalId, Copy_OwnerHistory, Copy_Name, Copy_Description, Copy_ApplicableOccurrence, Copy_HasPropertySets, Copy_RepresentationMaps, Copy_Tag, Copy_ElementType, PredefinedType);
        }

        /// <summary>
        /// Requires the same GlobalId and OwnerHistory before it calls SameContent. A null item or
        /// an object of another class yields false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (!(item is null))
            {
                if (item is IfcCoilType other)
                {
                    if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                    {
                        return SameContent(other);
                    }
                }
            }

            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (!(item is null))
            {
                if (item is IfcCoilType other)
                {
                    // HasPropertySets goes through the ExpressSet comparison and
                    // RepresentationMaps through the plain ContentEquals. This is the same pairing
                    // ComputeContentHash and DeepHash use for these two attributes.
                    if (Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType)
                    {
                        return PredefinedType == other.PredefinedType;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a CRC32 over arguments 3 to 10 in a fixed order and returns hash.Inverse.
        /// GlobalId and OwnerHistory are deliberately absent, so two coil types that differ only in
        /// those attributes get the same hash.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10)
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
            ImportExtensions.Add(hash, representationMaps_7);
            ImportIO.Add(hash, tag_8);
            ImportIO.Add(hash, elementType_9);
            // The Data tag is always hashed, and the value byte only when Data is Value. This
            // makes an unset PredefinedType hash differently from a set one, whatever the unset
            // entry's stored value.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                hash.Add((byte)predefinedType_10.Value);
            }

            return hash.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this entity is never registered as an add-on of another
        /// object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the field order of ComputeContentHash, but hashes the id-valued attributes
        /// through Database via AddDeepHash rather than as raw ids. It then folds in the hash of
        /// the add-on list stored under this object's IfcId. That list is null when addOns is null
        /// or has no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                hash.Add((byte)PredefinedType.Value);
            }

            List<IfcId> addOnList;
            addOnList = (!(addOns is null) && addOns.TryGetValue(this.IfcId, out var tmpIfcIds)) ? tmpIfcIds : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Checks the attributes in the same order DeepHash hashes them and returns false at the
        /// first mismatch. PredefinedType is compared directly because it holds no reference. Last,
        /// it compares the two add-on lists, each looked up in its own dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if (!(item is IfcCoilType other))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
            {
                return false;
            }
            if (PredefinedType != other.PredefinedType) return false;

            List<IfcId> thisAddOnList;
            thisAddOnList = (!(thisAddOns is null) && thisAddOns.TryGetValue(this.IfcId, out var thisTmpIfcIds)) ? thisTmpIfcIds : null;
            List<IfcId> otherAddOnList;
            // The other object's list comes from itemAddOns and is keyed by the other object's
            // IfcId, not this one's.
            otherAddOnList = (!(itemAddOns is null) && itemAddOns.TryGetValue(other.IfcId, out var otherTmpIfcIds)) ? otherTmpIfcIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, other.Database, otherAddOnList, itemAddOns, true);
        }
    }
}
