/*
 * Holds one compressor type record of the IFC 4x3 schema in an IfcDatabase, adding a
 * PredefinedType enum to the inherited flow-device type fields, which include two id collections,
 * HasPropertySets and RepresentationMaps. Spawn, TryCompressorTypeFromIfcString and AddCopyTo all
 * create instances through the public constructor, which hashes the content fields and then calls
 * AddToDatabase. ToString writes the fields back in the order the parser reads them.
 * HasPropertySets goes through the ExpressSet variants of hashing and comparison, while
 * RepresentationMaps uses the plain collection routines. SameContent, ComputeContentHash, DeepHash
 * and DeepEquals all keep that same split.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed partial class IfcCompressorType: IfcFlowMovingDeviceType
    {
        /// <summary>
        /// The Entry wrapper pairs the enum with its Data tag. The hash adds the value byte only
        /// when that tag is Value.
        /// </summary>
        public readonly Entry<IfcCompressorTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcCompressorType; }

        /// <summary>
        /// Computes the hash from all fields except GlobalId and OwnerHistory before the private
        /// constructor runs. AddToDatabase is called last, after PredefinedType has been assigned,
        /// so the registered object is complete.
        /// </summary>
        public IfcCompressorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10): this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Receives the precomputed hash and assigns the one field this class adds. It does not
        /// call AddToDatabase, so in this file it is only reached through the public constructor.
        /// </summary>
        IfcCompressorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10, uint contentHash): base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a compressor type with the next free id in db. It throws if the guid is already
        /// present, so no two entities in the database share a guid.
        /// </summary>
        public static IfcCompressorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10)
        {
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcCompressorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Example: if MaxIfcId() returns 99, the new type gets id 100.
            IfcId id = new IfcId(db.MaxIfcId() + 1);
            return new IfcCompressorType(db, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        
        /// <summary>
        /// Rebuilds a compressor type from the field strings of one parsed line. Index 0 is skipped
        /// because the global id is already parsed into globalId_1, and indexes 1 to 9 map to the
        /// remaining fields. A field missing from the end is read as "$". Example: with data.Count
        /// == 8, fields 8 and 9 are read as "$". Each parse failure is logged, replaced by a Null
        /// entry and clears ok, but parsing continues, so all bad fields are reported together.
        /// </summary>
        public static (bool,IfcBase) TryCompressorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            string inRef = (1 < data.Count) ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                // The placeholder, tagged Null, lets construction go ahead after a parse error.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (2 < data.Count) ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> name_3))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (3 < data.Count) ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> description_4))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (4 < data.Count) ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> applicableOccurrence_5))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (5 < data.Count) ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + inRef);
                // Collection fields fall back to ImportIO.EmptyIfcIdCollection under a Null tag,
                // rather than a single null id.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            inRef = (6 < data.Count) ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + inRef);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            inRef = (7 < data.Count) ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> tag_8))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (8 < data.Count) ? data[8] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> elementType_9))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (9 < data.Count) ? data[9] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcCompressorTypeEnum> predefinedType_10))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressorType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcCompressorTypeEnum> from " + inRef);
                // The enum fallback uses IfcCompressorTypeEnum.NULL.
                predefinedType_10 = new Entry<IfcCompressorTypeEnum>(DataEntry.Null, IfcCompressorTypeEnum.NULL);
            }
            // ok reports whether every field parsed. The entity is constructed and added to the
            // database either way, so callers must check the flag.
            return (ok, new IfcCompressorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the fields in parser order, GlobalId first, and ends the line with ");". Name,
        /// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
        /// the owning database. The id fields and both collections format themselves.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCCOMPRESSORTYPE(" + 
                "" + GlobalId.ToIfcString() + "," + 
                "" + OwnerHistory.ToIfcString() + "," + 
                "" + Name.SelectToIfcString(Database) + "," + 
                "" + Description.SelectToIfcString(Database) + "," + 
                "" + ApplicableOccurrence.SelectToIfcString(Database) + "," + 
                "" + HasPropertySets.ToIfcString() + "," + 
                "" + RepresentationMaps.ToIfcString() + "," + 
                "" + Tag.SelectToIfcString(Database) + "," + 
                "" + ElementType.SelectToIfcString(Database) + "," + 
                "" + PredefinedType.ToIfcString() + ");";
        }

        /// <summary>
        /// PredefinedType holds no id, so the base class reports every referenced id, including
        /// those inside the two collections.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Clones this type into other. The entity id, each id entry and both id collections are
        /// translated through the same map. GlobalId and PredefinedType are copied unchanged. The
        /// public constructor adds the clone to other, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId idCopy = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            new IfcCompressorType(other, idCopy, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }
        /// <summary>
        /// Adds GlobalId and OwnerHistory to the check, then defers to SameContent for the
        /// remaining fields.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if(item == null) return false;
            if(!(item is IfcCompressorType x)) return false;
            if(GlobalId != x.GlobalId) return false;
            if(OwnerHistory != x.OwnerHistory) return false;
            return SameContent(x);
        }


        /// <summary>
        /// Compares the fields that ComputeContentHash covers, without resolving references.
        /// HasPropertySets uses ContentEqualsExpressSet and RepresentationMaps uses ContentEquals.
        /// If either choice changes here, the matching hash call must change with it, or equal
        /// content may hash differently.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item == null) return false;
            if(!(item is IfcCompressorType x)) return false;
            if(Name != x.Name) return false;
            if(Description != x.Description) return false;
            if(ApplicableOccurrence != x.ApplicableOccurrence) return false;
            if(!HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets)) return false;
            if(RepresentationMaps.ContentEquals(x.RepresentationMaps) == false) return false;
            if(Tag != x.Tag) return false;
            if(ElementType != x.ElementType) return false;
            if(PredefinedType != x.PredefinedType) return false;
            return true;
        }

        /// <summary>
        /// CRC32 over the content fields in SameContent order. AddExpressSet for HasPropertySets
        /// and Add for RepresentationMaps match the two comparisons in SameContent. The enum adds
        /// its Data tag byte, and its value byte only when the tag is Value, so every null enum
        /// entry hashes alike.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            crc.Add((byte)predefinedType_10.Data);
            if(predefinedType_10.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }
        /// <summary>
        /// Returns no ids: a compressor type is not registered as an add-on of any other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Mirrors ComputeContentHash, but resolves each reference in this database and includes
        /// the add-ons of referenced ids. HasPropertySets again takes the ExpressSet variant. The
        /// add-ons listed under this entity's own id are folded in last, or null when the
        /// dictionary is null or has no entry for the id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            List<IfcId> myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> myFound) ? myFound : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Compares field by field across two databases, resolving each side's references in its
        /// own database and keeping the ExpressSet variant for HasPropertySets. The enum is
        /// compared directly. Last, the add-on lists under each side's own id are compared, and
        /// either list may be null when absent.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if(!(item is IfcCompressorType x)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)x.Database, x.Name, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)x.Database, x.Description, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)x.Database, x.ApplicableOccurrence, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)x.Database, x.RepresentationMaps, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)x.Database, x.Tag, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)x.Database, x.ElementType, itemAddOns)) return false;
            if(PredefinedType != x.PredefinedType) return false;
            List<IfcId> myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> myFound) ? myFound : null;
            List<IfcId> xAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> xFound) ? xFound : null;
            if(!SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, x.Database, xAddOns, itemAddOns, true)) return false;
            return true;
        }
    }
}
