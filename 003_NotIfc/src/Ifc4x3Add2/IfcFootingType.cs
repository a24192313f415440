/*
 * Holds one footing type as an immutable record inside an IfcDatabase: the inherited type
 * attributes plus a PredefinedType. HasPropertySets is handled as an EXPRESS set and
 * RepresentationMaps as an ordered collection. Objects come from Spawn, from
 * TryFootingTypeFromIfcString or from AddCopyTo, and each route calls the public constructor,
 * which hashes the content attributes and registers the object. ToString writes the attributes
 * back in parse order. The shallow comparisons work on stored ids, while DeepHash and DeepEquals
 * follow references and add-on lists across databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcFootingType : IfcBuiltElementType
    {
        /// <summary>
        /// The attribute this class adds; its Data part records whether a value is present. As an
        /// enum it is copied unchanged by AddCopyTo and compared directly everywhere.
        /// </summary>
        public readonly Entry<IfcFootingTypeEnum> PredefinedType; // IfcFootingTypeEnum
        #region IIfcBase
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFootingType;
        }
        /// <summary>
        /// The content hash is computed as an argument of the chained constructor so the base
        /// receives it at construction. AddToDatabase runs last, once PredefinedType is set.
        /// </summary>
        public IfcFootingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFootingTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Sets the fields without registering; registration belongs to the public constructor
        /// alone.
        /// </summary>
        private IfcFootingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFootingTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }
        /// <summary>
        /// Gives the new type the id one above MaxIfcId: with a maximum of 9, the new object gets
        /// id 10. A GUID already present in the database throws instead of creating a second entity
        /// with that GUID.
        /// </summary>
        public static IfcFootingType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFootingTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue == true)
            {
                throw new Exception("IfcFootingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcFootingType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        /// <summary>
        /// Reads STEP attribute strings from index 1 on; index 0, the GlobalId, arrives already
        /// parsed as globalId_1. Each bad attribute is logged and replaced by a Null entry, and
        /// parsing continues, so every error in the record is reported. The object is still built
        /// and registered when success is false.
        /// </summary>
        public static (bool, IfcBase) TryFootingTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            string str;
            // Missing trailing attributes are read as the STEP unset marker "$": with 7 strings in
            // data, ElementType and PredefinedType at indexes 8 and 9 both parse as "$".
            str = (1 < data.Count) ? (data[1]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFootingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (2 < data.Count) ? (data[2]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFootingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (3 < data.Count) ? (data[3]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFootingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (4 < data.Count) ? (data[4]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> applicableOccurrence_5) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFootingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (5 < data.Count) ? (data[5]) : "$";
            // For a collection attribute the fallback is a Null entry holding the shared empty id
            // collection rather than a null collection.
            if (ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFootingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str));
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = (6 < data.Count) ? (data[6]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFootingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str));
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            str = (7 < data.Count) ? (data[7]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFootingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (8 < data.Count) ? (data[8]) : "$";
            if (ImportIO.TryFromIfcString(str, out Entry<IfcId> elementType_9) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFootingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str));
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (9 < data.Count) ? (data[9]) : "$";
            // The enum attribute falls back to a Null entry carrying IfcFootingTypeEnum.NULL.
            if (ImportIO.TryFromIfcString(str, out Entry<IfcFootingTypeEnum> predefinedType_10) == false)
            {
                success = false;
                Messages.Handle(Messages.Type.Error, ("IfcFootingType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFootingTypeEnum> from " + str));
                predefinedType_10 = new Entry<IfcFootingTypeEnum>(DataEntry.Null, IfcFootingTypeEnum.NULL);
            }
            // Registration happens in the constructor even when one or more attributes failed.
            return (success, new IfcFootingType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        /// <summary>
        /// Writes the attributes in the same order the parser reads them. Name, Description,
        /// ApplicableOccurrence, Tag and ElementType are written with SelectToIfcString and the
        /// database; the id and collection references and the enum use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCFOOTINGTYPE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                ImportIO.ToIfcString(HasPropertySets) + "," +
                ImportIO.ToIfcString(RepresentationMaps) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.SelectToIfcString(ElementType, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + ");";
        }
        /// <summary>
        /// No references are added beyond the base's, because PredefinedType is an enum.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Rebuilds this type in other with every id, including each member of both collections,
        /// translated through map from this database's ids to the other's. GlobalId and
        /// PredefinedType are copied as they are, and the constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copy_id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
            new IfcFootingType(other, copy_id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }
        /// <summary>
        /// Adds GlobalId and OwnerHistory to the SameContent check; null or another class gives
        /// false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                IfcFootingType itemT = item as IfcFootingType;
                if (itemT != null)
                {
                    if (this.GlobalId != itemT.GlobalId)
                    {
                        return false;
                    }
                    if (this.OwnerHistory != itemT.OwnerHistory)
                    {
                        return false;
                    }
                    return SameContent(itemT);
                }
            }
            return false;
        }
        /// <summary>
        /// Compares stored ids only. HasPropertySets is compared with ContentEqualsExpressSet and
        /// RepresentationMaps with ContentEquals, keeping the set and list handling apart. The
        /// field list matches ComputeContentHash, so content that is equal here gives equal hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcFootingType itemT = item as IfcFootingType;
                if (itemT != null)
                {
                    if (this.Name != itemT.Name)
                    {
                        return false;
                    }
                    if (this.Description != itemT.Description)
                    {
                        return false;
                    }
                    if (this.ApplicableOccurrence != itemT.ApplicableOccurrence)
                    {
                        return false;
                    }
                    if (ImportExtensions.ContentEqualsExpressSet(HasPropertySets, itemT.HasPropertySets) == false)
                    {
                        return false;
                    }
                    if (ImportExtensions.ContentEquals(RepresentationMaps, itemT.RepresentationMaps) == false)
                    {
                        return false;
                    }
                    if (this.Tag != itemT.Tag)
                    {
                        return false;
                    }
                    if (this.ElementType != itemT.ElementType)
                    {
                        return false;
                    }
                    if (this.PredefinedType != itemT.PredefinedType)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Hashes the SameContent fields in a fixed order, excluding GlobalId and OwnerHistory.
        /// HasPropertySets goes through AddExpressSet and RepresentationMaps through the plain Add,
        /// mirroring the set and list split in SameContent. The enum's value byte is added only
        /// when Data is Value, so all unset entries hash alike.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFootingTypeEnum> predefinedType_10)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            crc.Add((byte)(predefinedType_10.Data));
            if (predefinedType_10.Data == DataEntry.Value)
            {
                crc.Add((byte)(predefinedType_10.Value));
            }
            return crc.Inverse;
        }
        #endregion
        #region IIfcTypeObject
        #endregion
        #region IIfcTypeProduct
        #endregion
        #region IIfcElementType
        #endregion
        #region IIfcBuiltElementType
        #endregion
        #region IIfcFootingType
        #endregion
        #region IIfcBase
        /// <summary>
        /// A footing type is never attached to another entity as an add-on, so this returns
        /// nothing.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Each attribute is followed through AddDeepHash, so the hash reflects referenced content,
        /// not id numbering. HasPropertySets is hashed as an EXPRESS set, again separate from
        /// RepresentationMaps. addOns maps an entity id to the ids attached to it; the add-ons
        /// attached to this type are hashed last, as a set. callAsAddOn is not read.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
            crc.Add((byte)(PredefinedType.Data));
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)(PredefinedType.Value));
            }
            //// AddOn
            List<IfcId> invFootingType_Types;
            // When addOns is null or holds no entry for this id, a null list is hashed.
            List<IfcId> invFootingType_Types_V = (addOns != null && addOns.TryGetValue(IfcId, out invFootingType_Types)) ? invFootingType_Types : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, invFootingType_Types_V, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Compares the same attributes in the same order as DeepHash, each side resolved in its
        /// own database, and returns false at the first mismatch. HasPropertySets uses the set
        /// comparison to match how it is hashed.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            var itemT = item as IfcFootingType;
            if (itemT == null)
            {
                return false;
            }
            //attributes    
            if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemT.Database, itemT.Name, itemAddOns) == false) { return false; }
            if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemT.Database, itemT.Description, itemAddOns) == false) { return false; }
            if (ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, itemT.Database, itemT.ApplicableOccurrence, itemAddOns) == false) { return false; }
            if (ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, itemT.Database, itemT.HasPropertySets, itemAddOns) == false) { return false; }
            if (ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, itemT.Database, itemT.RepresentationMaps, itemAddOns) == false) { return false; }
            if (ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, itemT.Database, itemT.Tag, itemAddOns) == false) { return false; }
            if (ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, itemT.Database, itemT.ElementType, itemAddOns) == false) { return false; }
            if (PredefinedType != itemT.PredefinedType) { return false; }
            //// AddOn equals
            List<IfcId> invFootingType_Types;
            // Each side's add-on list is looked up under its own IfcId, because ids are not shared
            // between the two databases. One out variable serves both lookups, and each result is
            // copied into its own list first.
            List<IfcId> invFootingType_Types_V = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out invFootingType_Types)) ? invFootingType_Types : null;
            List<IfcId> invFootingType_Types_V2 = (itemAddOns != null && itemAddOns.TryGetValue(itemT.IfcId, out invFootingType_Types)) ? invFootingType_Types : null;
            if (SharedDeepComparison.DeepEqualsExpressSet(Database, invFootingType_Types_V, thisAddOns, itemT.Database, invFootingType_Types_V2, itemAddOns, true) == false) { return false; }
            return true;
        }
        #endregion
    }
}
