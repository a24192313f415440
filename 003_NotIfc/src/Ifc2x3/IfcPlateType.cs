/*
 * Represents one plate type record: it parses its attributes from a list of STEP strings,
 * registers itself in an IfcDatabase, writes itself back as a STEP line, copies itself into
 * another database with remapped ids, and compares or hashes itself against other records. Each
 * attribute except the GlobalId is an Entry whose Data flag says whether a value is present.
 * Equality comes in three strengths. SameData also checks GlobalId and OwnerHistory, while
 * SameContent and the content hash ignore both. DeepEquals and DeepHash follow referenced ids into
 * their databases and include the add-ons recorded under this object's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcPlateType : IfcBuildingElementType
    {
        /// <summary>
        /// The only attribute this class adds; the other attributes are passed to and held by the
        /// base type.
        /// </summary>
        public readonly Entry<IfcPlateTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcPlateType;
        }

        /// <summary>
        /// Computes the content hash from every attribute except the GlobalId and OwnerHistory and
        /// passes it through the private constructor. It then registers the finished object, so an
        /// object built this way is in the database as soon as it is constructed.
        /// </summary>
        public IfcPlateType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPlateTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Builds the object without registering it; only the public constructor calls
        /// AddToDatabase.
        /// </summary>
        private IfcPlateType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPlateTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a plate type under a fresh id. Unlike the point classes, it does not look for an
        /// existing object with the same content; it only refuses a GlobalId that is already taken.
        /// </summary>
        public static IfcPlateType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPlateTypeEnum> predefinedType_10)
        {
            // Throws before anything is added, so a duplicate GlobalId leaves the database
            // unchanged.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcPlateType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum: with ids up to 41 in use, the object
            // gets 42.
            int n = db.MaxIfcId() + 1;
            IfcId id = new IfcId(n);
            return new IfcPlateType(db, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads attributes from data indexes 1 to 9; index 0 is not read, and the GlobalId arrives
        /// already parsed as globalId_1. Each attribute is parsed on its own, so one bad field logs
        /// an error and clears success without stopping the rest. The object is built and
        /// registered even when success is false.
        /// </summary>
        public static (bool, IfcBase) TryPlateTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string s;
            // Missing trailing values are replaced by "$", the STEP token for an unset attribute,
            // so a list with five values supplies "$" for indexes 5 to 9.
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                // On failure the attribute falls back to an unset entry holding a null id, so
                // construction can still go ahead.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // Collections fall back to the shared empty id collection rather than to null.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcPlateTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcPlateType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcPlateTypeEnum> from " + s);
                // The enum falls back to its NULL member; ComputeContentHash adds only the Data
                // flag for an unset enum, so this placeholder does not change the hash.
                predefinedType_10 = new Entry<IfcPlateTypeEnum>(DataEntry.Null, IfcPlateTypeEnum.NULL);
            }
            // Going through the public constructor also registers the object, whatever the value
            // of success.
            return (success, new IfcPlateType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the attributes in the order TryPlateTypeFromIfcString reads them, with the
        /// GlobalId first. Name, Description, ApplicableOccurrence, Tag and ElementType go through
        /// SelectToIfcString with the database, while OwnerHistory and the two collections use
        /// their own ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return (this.IfcId.ToIfcString() + "= IFCPLATETYPE("
                + GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
                + HasPropertySets.ToIfcString() + ","
                + RepresentationMaps.ToIfcString() + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.SelectToIfcString(ElementType, Database) + ","
                + PredefinedType.ToIfcString() + ");");
        }

        /// <summary>
        /// Reports no references beyond those the base type returns.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Builds the equivalent object in other. This object's id and every id-valued attribute
        /// are translated through map, while the GlobalId and PredefinedType hold no ids and pass
        /// through unchanged. The public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            new IfcPlateType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Full equality: the GlobalId and OwnerHistory must match before the content is compared.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcPlateType collidee)) return false;
            if (GlobalId != collidee.GlobalId) return false;
            if (OwnerHistory != collidee.OwnerHistory) return false;
            return SameContent(collidee);
        }

        /// <summary>
        /// Compares every attribute except the GlobalId and OwnerHistory, the same attributes
        /// ComputeContentHash covers. HasPropertySets uses the ExpressSet comparison and
        /// RepresentationMaps the plain one. Each pairing is kept the same in ComputeContentHash,
        /// DeepHash and DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcPlateType collidee)) return false;
            if (Name != collidee.Name) return false;
            if (Description != collidee.Description) return false;
            if (ApplicableOccurrence != collidee.ApplicableOccurrence) return false;
            if (!HasPropertySets.ContentEqualsExpressSet(collidee.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(collidee.RepresentationMaps)) return false;
            if (Tag != collidee.Tag) return false;
            if (ElementType != collidee.ElementType) return false;
            return PredefinedType == collidee.PredefinedType;
        }

        /// <summary>
        /// Feeds the attributes into a CRC-32 in a fixed order; the GlobalId and OwnerHistory are
        /// left out, matching SameContent.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPlateTypeEnum> predefinedType_10)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            crc32.Add(tag_8);
            crc32.Add(elementType_9);
            // The enum is hashed as its Data flag, then its value only when one is present, so two
            // unset entries hash alike whatever placeholder they hold.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
            return crc32.Inverse;
        }

        /// <summary>
        /// This type attaches to no other object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Covers the same attributes as the content hash, but references are hashed through
        /// AddDeepHash with Database and addOns rather than by their ids alone.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc32.AddDeepHash(Database, RepresentationMaps, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.AddDeepHash(Database, ElementType, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
            // Add-ons recorded under this object's id are hashed last; null is passed on when
            // addOns is null or has no entry for this id.
            List<IfcId> ownerHistoryAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> owner) ? owner : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownerHistoryAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks the attributes SameContent checks, in DeepHash's order, but resolves each
        /// reference in its own database, so the two objects may come from different databases. The
        /// add-on lists of both objects, each looked up by its own id, must also match.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcPlateType collidee)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, collidee.Database, collidee.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, collidee.Database, collidee.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, collidee.Database, collidee.ApplicableOccurrence, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, collidee.Database, collidee.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, collidee.Database, collidee.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, collidee.Database, collidee.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, collidee.Database, collidee.ElementType, itemAddOns)) return false;
            // PredefinedType holds no reference, so it is compared directly.
            if (PredefinedType != collidee.PredefinedType) return false;
            List<IfcId> ownerHistoryAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> owner) ? owner : null;
            List<IfcId> collideeOwnerHistoryAddOns = itemAddOns != null && itemAddOns.TryGetValue(collidee.IfcId, out List<IfcId> collideeOwner) ? collideeOwner : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownerHistoryAddOns, thisAddOns, collidee.Database, collideeOwnerHistoryAddOns, itemAddOns, true);
        }
    }
}
