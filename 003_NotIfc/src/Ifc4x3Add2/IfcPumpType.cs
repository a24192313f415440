/*
 * Represents a pump type entity held in an IfcDatabase, adding a predefined-type enum to the
 * attributes its base class carries. Objects come from three routes: Spawn for new objects with a
 * fresh id, TryPumpTypeFromIfcString for parsed records, and AddCopyTo for copies into another
 * database. All three end in the public constructor, which computes a CRC-32 content hash before
 * the object exists and registers it afterwards. ToString writes the object back as an IFCPUMPTYPE
 * line. SameData and SameContent compare ids within one id space, while DeepHash and DeepEquals
 * follow references and attached add-ons so that objects in different databases can be matched by
 * what they point to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcPumpType : IfcFlowMovingDeviceType
    {
        /// <summary>
        /// Carries a Data state alongside its enum value; the enum byte enters the hashes only when
        /// Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcPumpTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPumpType;
        }

        /// <summary>
        /// The hash is computed from the arguments before the private constructor runs, so the base
        /// receives it at construction. AddToDatabase is called only after every field, including
        /// PredefinedType, has been set, so every public construction registers a complete object
        /// in database.
        /// </summary>
        public IfcPumpType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPumpTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Private so that callers can't supply a hash that disagrees with the attributes; GlobalId
        /// and OwnerHistory go to the base but are not part of the hash.
        /// </summary>
        IfcPumpType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPumpTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Throws if the database already maps this guid to an id. Otherwise the new id is one past
        /// the current maximum, so a database whose highest id is #41 gives the new pump type #42;
        /// the public constructor then registers it.
        /// </summary>
        public static IfcPumpType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPumpTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcPumpType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcPumpType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Builds an object from the split fields of a parsed record. Index 0 is not read here
        /// because the guid arrives already parsed as globalId_1, and fields 1 to 9 map to the
        /// remaining attributes in order. A field that fails to parse is logged as an error, clears
        /// ok and is replaced by a Null entry, so parsing continues and ok tells the caller whether
        /// every field was clean.
        /// </summary>
        public static (bool, IfcBase) TryPumpTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string str;
            bool ok = true;
            // A field missing from a short list is read as "$", so a record with only 5 fields
            // yields "$" for indices 5 to 9.
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPumpType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPumpType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPumpType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPumpType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPumpType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                // Collection attributes fall back to ImportIO.EmptyIfcIdCollection as their value,
                // unlike single references, which fall back to IfcId.Null.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPumpType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPumpType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPumpType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            str = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcPumpTypeEnum> predefinedType_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPumpType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcPumpTypeEnum> from " + str);
                // The enum fallback pairs a Null data state with IfcPumpTypeEnum.NULL as its
                // value.
                predefinedType_10 = new Entry<IfcPumpTypeEnum>(DataEntry.Null, IfcPumpTypeEnum.NULL);
            }
            // Built through the public constructor, so the object is added to database even when
            // ok is false.
            return (ok, new IfcPumpType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Field positions match the indices the importer reads, with GlobalId first and
        /// PredefinedType at index 9. Name, Description, ApplicableOccurrence, Tag and ElementType
        /// are written through SelectToIfcString with the database, while the other attributes use
        /// plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCPUMPTYPE(" + GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," +
                HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," +
                Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," +
                PredefinedType.ToIfcString() + ");";
        }

        /// <summary>
        /// PredefinedType is an enum and holds no id, so the references are exactly those the base
        /// reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId r in base.ReferencedIfcIds())
            {
                yield return r;
            }
        }

        /// <summary>
        /// Translates this object's own id and every reference attribute through map. GlobalId and
        /// PredefinedType hold no ids and are reused unchanged. The public constructor recomputes
        /// the hash and registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            new IfcPumpType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Full equality requires the same GlobalId and the same OwnerHistory entry, then the
        /// attribute check in SameContent. A null item or any type other than IfcPumpType gives
        /// false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcPumpType other)
                {
                    if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                    {
                        return SameContent(other);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, which is the same set fed
        /// into ComputeContentHash. References are compared as ids and are not followed.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcPumpType other)
                {
                    if (Name == other.Name && Description == other.Description &&
                        ApplicableOccurrence == other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) &&
                        RepresentationMaps.ContentEquals(other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType &&
                        PredefinedType == other.PredefinedType)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// CRC-32 over the attributes SameContent checks, in a fixed order. HasPropertySets goes
        /// through the ExpressSet variant, matching SameContent's use of ContentEqualsExpressSet
        /// for it.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPumpTypeEnum> predefinedType_10)
        {
            var c = new Crc32();
            ImportIO.Add(c, name_3); ImportIO.Add(c, description_4); ImportIO.Add(c, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(c, hasPropertySets_6); ImportExtensions.Add(c, representationMaps_7); ImportIO.Add(c, tag_8);
            ImportIO.Add(c, elementType_9);
            // The enum is written as its Data tag byte, followed by the enum byte only when a
            // value is present. An absent type therefore adds one byte and a present one adds two,
            // so the bytes hashed differ between the two cases.
            c.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                c.Add((byte)predefinedType_10.Value);
            }
            return c.Inverse;
        }

        /// <summary>
        /// Pump types attach to no other object as add-ons.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, this follows each reference into Database via AddDeepHash, so
        /// objects with different ids but equal referenced content can hash alike. After the
        /// attributes, it mixes in a hash of the add-ons listed for this id in addOns; a null map
        /// or a missing entry passes null to DeepHashExpressSet.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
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
            List<IfcId> addOnsToThis;
            // The lookup uses this object's own IfcId as the key into addOns.
            addOnsToThis = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> foundAddOns)) ? foundAddOns : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToThis, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Returns false at the first attribute that differs, resolving each side in its own
        /// database with its own add-on map. Only after every attribute matches are the two
        /// objects' add-on lists compared, each looked up by its own id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcPumpType o))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns))
            {
                return false;
            }
            // The enum holds no reference, so comparing the entries directly is enough.
            if (PredefinedType != o.PredefinedType)
            {
                return false;
            }
            List<IfcId> thisAddOnsToThis;
            thisAddOnsToThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> foundAddOnsToThis)) ? foundAddOnsToThis : null;
            List<IfcId> itemAddOnsToThis;
            // The other object's add-ons are looked up by o.IfcId in itemAddOns, because the two
            // objects may carry different ids in their own databases.
            itemAddOnsToThis = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> foundAddOnsToThat)) ? foundAddOnsToThat : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsToThis, thisAddOns, o.Database, itemAddOnsToThis, itemAddOns, true);
        }
    }
}
