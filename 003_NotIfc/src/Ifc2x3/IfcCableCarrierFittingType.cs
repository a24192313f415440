/*
 * Represents one cable carrier fitting type record in an IfcDatabase and handles creating,
 * parsing, writing, copying, comparing and hashing it. Records come in three ways: Spawn builds a
 * new one under a fresh id, TryCableCarrierFittingTypeFromIfcString builds one from split file
 * fields, and AddCopyTo rebuilds one in another database with remapped ids. All three go through
 * the public constructor, which registers the object through AddToDatabase. The private
 * constructor takes a content hash worked out from the same fields that SameContent compares.
 * DeepHash and DeepEquals look at the same fields, follow referenced records through the database,
 * and also fold in the add-on ids found in the dictionary passed to them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Adds only PredefinedType to the inherited type fields, so most of the methods below pass the
    /// base fields through and handle the enum on its own.
    /// </summary>
    public sealed class IfcCableCarrierFittingType : IfcFlowFittingType
    {
        /// <summary>
        /// An enum value wrapped in an Entry, so it can be absent or null as well as hold a value;
        /// it holds no IfcId, which is why the id-walking methods leave it alone.
        /// </summary>
        public readonly Entry<IfcCableCarrierFittingTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCableCarrierFittingType;
        }

        /// <summary>
        /// Works out the content hash first so the private constructor can hand it to the base,
        /// then registers the finished object through AddToDatabase; every object built through
        /// this overload therefore ends up in the given database.
        /// </summary>
        public IfcCableCarrierFittingType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Runs after all fields are set, because the private constructor assigns
            // PredefinedType only after the base call returns.
            AddToDatabase();
        } // IfcCableCarrierFittingType

        /// <summary>
        /// Does not register the object itself; the public overload does that once construction is
        /// complete.
        /// </summary>
        private IfcCableCarrierFittingType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10, UInt32 contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        } // IfcCableCarrierFittingType

        /// <summary>
        /// Requires a GlobalId that the database does not already hold, and gives the new object
        /// the id one above the current maximum; for example, with MaxIfcId() at 41 the new record
        /// gets id 42.
        /// </summary>
        public static IfcCableCarrierFittingType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10)
        {
            // A duplicate GlobalId throws here, before any object is built, so the database is
            // left unchanged.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcCableCarrierFittingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcCableCarrierFittingType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// data holds the record's fields by position: index 0 is skipped because the GlobalId
        /// comes in as its own parameter, and indexes 1 to 9 fill the nine remaining attributes in
        /// order. A field that fails to parse sets success to false, logs a warning and gets a null
        /// entry, but parsing goes on, so an object is always built and registered.
        /// </summary>
        public static (bool, IfcBase) TryCableCarrierFittingTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string str;

            // A missing trailing field is read as "$", the STEP mark for an unset attribute; for
            // example, with data.Count of 6, indexes 6 to 9 all parse as "$".
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                // The fallback is a null entry, which keeps the object buildable even though
                // success is now false.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                // For collection fields the fallback keeps the shared empty collection rather than
                // a null reference, so later set and list helpers still get a collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCableCarrierFittingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcCableCarrierFittingTypeEnum> from " + str);
                // The enum fallback is both a null entry and the NULL member, so the hash and the
                // equality checks handle it like any other null PredefinedType.
                predefinedType_10 = new Entry<IfcCableCarrierFittingTypeEnum>(DataEntry.Null, IfcCableCarrierFittingTypeEnum.NULL);
            }

            // Calls the public constructor, so even a partly failed parse adds the object to the
            // database; callers should check the returned flag rather than whether an object came
            // back.
            return (success, new IfcCableCarrierFittingType(database,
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
                                                            predefinedType_10));
        } // TryCableCarrierFittingTypeFromIfcString


        /// <summary>
        /// Writes the record in the same field order that the parser reads. Id-valued attributes
        /// that go through SelectToIfcString are given the database so that the value they point to
        /// can be looked up.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCABLECARRIERFITTINGTYPE(" + global::ImportIO.ToIfcString(GlobalId) + ","
                                                               + ImportIO.ToIfcString(OwnerHistory) + ","
                                                               + ImportIO.SelectToIfcString(Name, Database) + ","
                                                               + ImportIO.SelectToIfcString(Description, Database) + ","
                                                               + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
                                                               + ImportIO.ToIfcString(HasPropertySets) + ","
                                                               + ImportIO.ToIfcString(RepresentationMaps) + ","
                                                               + ImportIO.SelectToIfcString(Tag, Database) + ","
                                                               + ImportIO.SelectToIfcString(ElementType, Database) + ","
                                                               + ImportIO.ToIfcString(PredefinedType)
                                                               + ");";
        } // ToString


        /// <summary>
        /// PredefinedType holds no id, so the references are exactly those of the base type.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies into other, swapping every id through map; GlobalId and PredefinedType go across
        /// unchanged because neither is an IfcId.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The object's own id is mapped as well, so the copy keeps whatever id map assigns for
            // it in the target database.
            IfcId Id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> OwnerHistory_cpy = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> Name_cpy = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> Description_cpy = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> ApplicableOccurrence_cpy = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            Entry<ReadOnlyCollection<IfcId>> HasPropertySets_cpy = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            Entry<ReadOnlyCollection<IfcId>> RepresentationMaps_cpy = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            Entry<IfcId> Tag_cpy = ImportExtensions.IfcIdCopy(Tag, map);
            Entry<IfcId> ElementType_cpy = ImportExtensions.IfcIdCopy(ElementType, map);
            // The result is not kept because the public constructor already adds the copy to
            // other.
            new IfcCableCarrierFittingType(other, Id, GlobalId, OwnerHistory_cpy, Name_cpy, Description_cpy, ApplicableOccurrence_cpy, HasPropertySets_cpy, RepresentationMaps_cpy, Tag_cpy, ElementType_cpy, PredefinedType);
        } // AddCopyTo(other)

        /// <summary>Returns whether item has same GlobalId, OwnerHistory</summary>
        public override bool SameData(IIfcBase item)
        {
            // Checks identity fields first and only then compares content, so two records with the
            // same content but different GlobalIds are not the same data.
            if (item != null)
            {
                if (item is IfcCableCarrierFittingType item_)
                {
                    if (GlobalId == item_.GlobalId)
                    {
                        if (OwnerHistory == item_.OwnerHistory)
                        {
                            // SameContent repeats the type check, which is harmless here since it
                            // has already passed.
                            return SameContent(item_);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>Returns whether item is same class and same immediate content</summary>
        public override bool SameContent(IIfcBase item)
        {
            // GlobalId and OwnerHistory are left out of this comparison, matching the fields that
            // ComputeContentHash covers, so equal content gives an equal content hash.
            if (item != null)
            {
                if (item is IfcCableCarrierFittingType item_)
                {
                    if (Name == item_.Name)
                    {
                        if (Description == item_.Description)
                        {
                            if (ApplicableOccurrence == item_.ApplicableOccurrence)
                            {
                                // HasPropertySets goes through the set-style helper while
                                // RepresentationMaps uses the plain one; ComputeContentHash and
                                // DeepHash make the same split so that hashing agrees with
                                // equality.
                                if (ImportExtensions.ContentEqualsExpressSet(HasPropertySets, item_.HasPropertySets))
                                {
                                    if (ImportExtensions.ContentEquals(RepresentationMaps, item_.RepresentationMaps))
                                    {
                                        if (Tag == item_.Tag)
                                        {
                                            if (ElementType == item_.ElementType)
                                            {
                                                return (PredefinedType == item_.PredefinedType);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Hashes the same eight fields that SameContent compares, in a fixed order, using the same
        /// set-versus-plain split for the two collections.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_10)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
            ImportExtensions.Add(crc32, representationMaps_7);
            ImportIO.Add(crc32, tag_8);
            ImportIO.Add(crc32, elementType_9);
            // The Entry state byte goes in first and the enum byte only when a value is present,
            // so an unset entry and a null entry hash differently and neither depends on the
            // unused enum slot.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                crc32.Add((byte)predefinedType_10.Value);
            }
            // Returns the Inverse of the accumulated CRC as the content hash.
            return crc32.Inverse;
        }

        /// <summary>If this object can be rendered as a component of its parent, this function
        /// provides the ids of all the objects that should be rendered along with this object.</summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This type is never rendered as part of a parent, so it offers no ids to render with
            // it.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Like ComputeContentHash, but each id-valued field is hashed by following it into
        /// Database, so equal structures held under different ids still hash alike; the add-on ids
        /// recorded for this object are hashed last.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc32.Add((byte)PredefinedType.Value);
            }
            // With no dictionary, or no entry for this id, thisIds is null and the call below is
            // left to handle the case of no add-ons.
            List<IfcId> thisIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> foundIds) ? foundIds : null; // this thisIds List could now be shared with other entities
            // The trailing true marks the add-ons as hashed in add-on mode, as opposed to this
            // object's own call, which came in through callAsAddOn.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisIds, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field and returns at the first mismatch. The two objects may
        /// sit in different databases, so each side's references are resolved in its own database
        /// with its own add-on dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcCableCarrierFittingType item_)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_.Database, item_.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_.Database, item_.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, item_.Database, item_.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, item_.Database, item_.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, item_.Database, item_.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item_.Database, item_.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, item_.Database, item_.ElementType, itemAddOns)) return false;
            // The enum holds no reference, so a direct comparison is enough here.
            if (PredefinedType != item_.PredefinedType) return false;

            List<IfcId> thisIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> foundThisIds) ? foundThisIds : null; // this thisIds List could now be shared with other entities
            List<IfcId> itemIds = itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out List<IfcId> foundItemIds) ? foundItemIds : null; // this itemIds List could now be shared with other entities
            // The add-on lists of both sides are compared last, as a set, with the same true flag
            // that DeepHash uses; a missing entry on either side is passed as null.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIds, thisAddOns, item_.Database, itemIds, itemAddOns, true);
        }
    }
}
