/*
 * Holds one compressor entity record of the IFC 4x3 schema inside an IfcDatabase, adding a
 * PredefinedType enum to the inherited flow-device fields. Instances are created in three ways,
 * all through the public constructor, which computes the content hash and then calls
 * AddToDatabase: Spawn picks a fresh id, TryCompressorFromIfcString rebuilds one from the split
 * fields of a parsed line, and AddCopyTo clones into another database with remapped ids. ToString
 * writes the record back in the field order the parser reads. SameData, SameContent and
 * ComputeContentHash compare or hash fields as stored, while DeepHash and DeepEquals resolve
 * references through the database and include add-ons; each pair must agree on which fields count.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed partial class IfcCompressor: IfcFlowMovingDevice
    {
        /// <summary>
        /// Wrapped in Entry so the enum carries a Data tag as well as a value; hashing reads the
        /// tag first and the value only when the tag is Value.
        /// </summary>
        public readonly Entry<IfcCompressorTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcCompressor; }

        /// <summary>
        /// Computes the content hash from every field except GlobalId and OwnerHistory and passes
        /// it to the private constructor. AddToDatabase runs only after that constructor has
        /// assigned PredefinedType, so the database receives a fully built object.
        /// </summary>
        public IfcCompressor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCompressorTypeEnum> predefinedType_9): this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not call AddToDatabase; in this file it is reached
        /// only through the public constructor.
        /// </summary>
        IfcCompressor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCompressorTypeEnum> predefinedType_9, uint contentHash): base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates a compressor with the next free id in db. It throws if the guid is already
        /// present, so a guid maps to at most one entity here.
        /// </summary>
        public static IfcCompressor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCompressorTypeEnum> predefinedType_9)
        {
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcCompressor.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Example: if MaxIfcId() returns 41, the new entity gets id 42.
            IfcId id = new IfcId(db.MaxIfcId() + 1);
            return new IfcCompressor(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        
        /// <summary>
        /// Builds a compressor from the field strings of one parsed line. data[0] is not read,
        /// because the global id arrives already parsed as globalId_1. Each later field is parsed
        /// on its own, and a field missing from the end of the list is read as "$". Example: with
        /// data.Count == 6, fields 6 to 8 are read as "$". A field that fails to parse is logged,
        /// set to a Null entry and clears ok, but parsing continues, so every bad field is reported
        /// in one pass.
        /// </summary>
        public static (bool,IfcBase) TryCompressorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            string inRef = (1 < data.Count) ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                // The placeholder, tagged Null, lets construction go ahead after a parse error.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (2 < data.Count) ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> name_3))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (3 < data.Count) ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> description_4))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (4 < data.Count) ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (5 < data.Count) ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> objectPlacement_6))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (6 < data.Count) ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> representation_7))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (7 < data.Count) ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcId> tag_8))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + inRef);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            inRef = (8 < data.Count) ? data[8] : "$";
            if(!ImportIO.TryFromIfcString(inRef, out Entry<IfcCompressorTypeEnum> predefinedType_9))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCompressor " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcCompressorTypeEnum> from " + inRef);
                // The enum fallback uses IfcCompressorTypeEnum.NULL where the id fields use
                // IfcId.Null.
                predefinedType_9 = new Entry<IfcCompressorTypeEnum>(DataEntry.Null, IfcCompressorTypeEnum.NULL);
            }
            // ok tells whether every field parsed. The entity is constructed and added to the
            // database in either case.
            return (ok, new IfcCompressor(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Writes the fields in the order the parser reads them, GlobalId first, and ends the line
        /// with ");". Name, Description, ObjectType and Tag are formatted through SelectToIfcString
        /// with the owning database. The other fields format themselves without it.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCCOMPRESSOR(" + 
                "" + GlobalId.ToIfcString() + "," + 
                "" + OwnerHistory.ToIfcString() + "," + 
                "" + Name.SelectToIfcString(Database) + "," + 
                "" + Description.SelectToIfcString(Database) + "," + 
                "" + ObjectType.SelectToIfcString(Database) + "," + 
                "" + ObjectPlacement.ToIfcString() + "," + 
                "" + Representation.ToIfcString() + "," + 
                "" + Tag.SelectToIfcString(Database) + "," + 
                "" + PredefinedType.ToIfcString() + ");";
        }

        /// <summary>
        /// PredefinedType holds no id, so the referenced ids are exactly those the base class
        /// reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Clones this entity into other. The entity id and each id-holding entry are translated
        /// through map, while GlobalId and PredefinedType are passed over unchanged. The new object
        /// is added to other by the public constructor, which is why the method returns nothing.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId idCopy = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            new IfcCompressor(other, idCopy, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }
        /// <summary>
        /// Stricter than SameContent, because GlobalId and OwnerHistory must also match before the
        /// content fields are compared.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if(item == null) return false;
            if(!(item is IfcCompressor x)) return false;
            if(GlobalId != x.GlobalId) return false;
            if(OwnerHistory != x.OwnerHistory) return false;
            return SameContent(x);
        }


        /// <summary>
        /// Compares, by direct Entry equality and without resolving references, exactly the fields
        /// that ComputeContentHash covers. Any field added to one must also be added to the other,
        /// or equal content could produce different hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item == null) return false;
            if(!(item is IfcCompressor x)) return false;
            if(Name != x.Name) return false;
            if(Description != x.Description) return false;
            if(ObjectType != x.ObjectType) return false;
            if(ObjectPlacement != x.ObjectPlacement) return false;
            if(Representation != x.Representation) return false;
            if(Tag != x.Tag) return false;
            if(PredefinedType != x.PredefinedType) return false;
            return true;
        }

        /// <summary>
        /// CRC32 over the content fields in the same order as SameContent. The enum contributes its
        /// Data tag byte, and its value byte only when the tag is Value, so a null entry hashes the
        /// same whatever placeholder value it holds.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCompressorTypeEnum> predefinedType_9)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            crc.Add((byte)predefinedType_9.Data);
            if(predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }
        /// <summary>
        /// Returns no ids: a compressor is not registered as an add-on of any other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Mirrors ComputeContentHash, but each reference is hashed through what it resolves to in
        /// this database, with addOns supplying entities attached to referenced ids. After the
        /// fields, it folds in the add-ons listed under this entity's own id. When the dictionary
        /// is null or has no entry for that id, null is passed on instead.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            List<IfcId> myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> myFound) ? myFound : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Compares field by field across two databases, resolving each side's references in its
        /// own database. PredefinedType holds no reference, so it is compared directly. Last, the
        /// add-on lists found under each side's own id are compared, and either list may be null
        /// when absent.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null) return false;
            if(!(item is IfcCompressor x)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)x.Database, x.Name, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)x.Database, x.Description, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)x.Database, x.ObjectType, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)x.Database, x.ObjectPlacement, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)x.Database, x.Representation, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)x.Database, x.Tag, itemAddOns)) return false;
            if(PredefinedType != x.PredefinedType) return false;
            List<IfcId> myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> myFound) ? myFound : null;
            List<IfcId> xAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> xFound) ? xFound : null;
            if(!SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, x.Database, xAddOns, itemAddOns, true)) return false;
            return true;
        }
    }
}
