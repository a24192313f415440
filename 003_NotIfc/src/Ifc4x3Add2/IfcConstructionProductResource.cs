/*
 * Models one construction product resource record in an IFC database and moves it between text,
 * memory and other databases. The public constructor computes a CRC32 content hash and registers
 * the instance, which `Spawn` and the text parser both rely on, and `AddCopyTo` uses the same path
 * to register a copy elsewhere. `SameData` and `SameContent` compare stored ids for equality.
 * `DeepHash` and `DeepEquals` instead follow referenced entities and any add-ons through each
 * database, so equivalent data stored under different ids can still match.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcConstructionProductResource : IfcConstructionResource
    {
        /// <summary>
        /// The only attribute this class adds to the base resource; it holds a data state plus an
        /// enum value and takes part in text output, hashing and every comparison.
        /// </summary>
        public readonly Entry<IfcConstructionProductResourceTypeEnum> PredefinedType;
        
        public override IfcClassId ClassId() => IfcClassId.IfcConstructionProductResource;

        /// <summary>
        /// Computes the content hash from the content attributes only, so `globalId_1` and
        /// `ownerHistory_2` never affect it, then chains to the private constructor.
        /// </summary>
        public IfcConstructionProductResource(IfcDatabase database, IfcId id, QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> identification_6,Entry<IfcId> longDescription_7,Entry<IfcId> usage_8,Entry<ReadOnlyCollection<IfcId>> baseCosts_9,Entry<IfcId> baseQuantity_10,Entry<IfcConstructionProductResourceTypeEnum> predefinedType_11)
            : this(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,identification_6,longDescription_7,usage_8,baseCosts_9,baseQuantity_10,predefinedType_11,ComputeContentHash(name_3,description_4,objectType_5,identification_6,longDescription_7,usage_8,baseCosts_9,baseQuantity_10,predefinedType_11))
        {
            // Registration runs after the chained constructor has assigned `PredefinedType`, so
            // the database only sees fully initialised instances.
            AddToDatabase();
        }

        /// <summary>
        /// Receives a precomputed hash and passes it to the base; it does not call `AddToDatabase`
        /// itself.
        /// </summary>
        IfcConstructionProductResource(IfcDatabase database, IfcId id, QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> identification_6,Entry<IfcId> longDescription_7,Entry<IfcId> usage_8,Entry<ReadOnlyCollection<IfcId>> baseCosts_9,Entry<IfcId> baseQuantity_10,Entry<IfcConstructionProductResourceTypeEnum> predefinedType_11,uint contentHash)
            : base(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,identification_6,longDescription_7,usage_8,baseCosts_9,baseQuantity_10,contentHash)
        {
            PredefinedType=predefinedType_11;
        }

        /// <summary>
        /// Creates a new resource with a fresh id in `db`; the caller supplies only the attribute
        /// entries.
        /// </summary>
        public static IfcConstructionProductResource Spawn(IfcDatabase db, QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> identification_6,Entry<IfcId> longDescription_7,Entry<IfcId> usage_8,Entry<ReadOnlyCollection<IfcId>> baseCosts_9,Entry<IfcId> baseQuantity_10,Entry<IfcConstructionProductResourceTypeEnum> predefinedType_11)
        {
            // A GUID may appear only once per database; a duplicate throws before any id is taken.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcConstructionProductResource.Spawn "
                                    +": database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum: if `MaxIfcId()` returns 41, the entity
            // gets id 42 and the public constructor registers it.
            return new IfcConstructionProductResource(db,new IfcId(db.MaxIfcId()+1),globalId_1,ownerHistory_2,name_3,description_4,objectType_5,identification_6,longDescription_7,usage_8,baseCosts_9,baseQuantity_10,predefinedType_11);
        }
        
        /// <summary>
        /// Parses the attribute strings of one record, where `data[1]` to `data[10]` map to owner
        /// history through predefined type and the GUID arrives already parsed. A field that fails
        /// to parse is logged as an error and replaced with a null entry, and parsing continues, so
        /// all bad fields are reported in one pass.
        /// </summary>
        public static (bool ParsedSuccessfully, IfcBase result) TryConstructionProductResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success=true;
            string s;
            // Fields missing from the end of `data` are read as "$", the IFC marker for an unset
            // attribute; with `data.Count` of 9, indices 9 and 10 both become "$".
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { success=false; Messages.Handle(Messages.Type.Error,"IfcConstructionProductResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); ownerHistory_2=new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { success=false; Messages.Handle(Messages.Type.Error,"IfcConstructionProductResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); name_3=new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { success=false; Messages.Handle(Messages.Type.Error,"IfcConstructionProductResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); description_4=new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { success=false; Messages.Handle(Messages.Type.Error,"IfcConstructionProductResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); objectType_5=new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> identification_6)) { success=false; Messages.Handle(Messages.Type.Error,"IfcConstructionProductResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); identification_6=new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longDescription_7)) { success=false; Messages.Handle(Messages.Type.Error,"IfcConstructionProductResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); longDescription_7=new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> usage_8)) { success=false; Messages.Handle(Messages.Type.Error,"IfcConstructionProductResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); usage_8=new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 8 < data.Count ? data[8] : "$";
            // The fallback for the collection is an empty collection marked null rather than a
            // null reference, so later `ContentEquals` and hashing calls still have a collection
            // to work on.
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> baseCosts_9)) { success=false; Messages.Handle(Messages.Type.Error,"IfcConstructionProductResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s); baseCosts_9=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);}
            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> baseQuantity_10)) { success=false; Messages.Handle(Messages.Type.Error,"IfcConstructionProductResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); baseQuantity_10=new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
            s = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcConstructionProductResourceTypeEnum> predefinedType_11)) { success=false; Messages.Handle(Messages.Type.Error,"IfcConstructionProductResource "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<Ifc4x3Add2.IfcConstructionProductResourceTypeEnum> from "+s); predefinedType_11=new Entry<IfcConstructionProductResourceTypeEnum>(DataEntry.Null, IfcConstructionProductResourceTypeEnum.NULL);}
            // The object is built and registered through the public constructor even when
            // `success` is false, so callers must check the flag to know whether the database now
            // holds a partly defaulted entity.
            return (success,new  IfcConstructionProductResource(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,identification_6,longDescription_7,usage_8,baseCosts_9,baseQuantity_10,predefinedType_11));
        }

        /// <summary>
        /// Writes the record in IFC text form with attributes in the same order the parser reads
        /// them. `Name` through `LongDescription` are written with `SelectToIfcString` and the
        /// database, while the remaining attributes use `ToIfcString`.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId)
        + "= IFCCONSTRUCTIONPRODUCTRESOURCE("
        + GlobalId.ToIfcString()+ ","
        + OwnerHistory.ToIfcString()+ ","
        + Name.SelectToIfcString(Database)+ ","
        + Description.SelectToIfcString(Database)+ ","
        + ObjectType.SelectToIfcString(Database)+ ","
        + Identification.SelectToIfcString(Database)+ ","
        + LongDescription.SelectToIfcString(Database)+ ","
        + Usage.ToIfcString()+ ","
        + BaseCosts.ToIfcString()+ ","
        + BaseQuantity.ToIfcString()+ ","
        + PredefinedType.ToIfcString()+ ");" ;
        
        /// <summary>
        /// `PredefinedType` is an enum and holds no id, so the references are exactly those the
        /// base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        { 
            return base.ReferencedIfcIds(); 
        }
        
        /// <summary>
        /// Rebuilds this entity in `other`, translating its own id and every id-valued attribute
        /// through `map`; the public constructor registers the copy there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idCopy = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var identification_6 = Identification.IfcIdCopy(map);
            var longDescription_7 = LongDescription.IfcIdCopy(map);
            var usage_8 = Usage.IfcIdCopy(map);
            var baseCosts_9 = BaseCosts.IfcIdCopy(map);
            var baseQuantity_10 = BaseQuantity.IfcIdCopy(map);
            // `GlobalId` and `PredefinedType` are passed unchanged because neither is a database
            // id.
            new IfcConstructionProductResource(other, idCopy
                ,GlobalId,ownerHistory_2,name_3,description_4,objectType_5,identification_6,longDescription_7,usage_8,baseCosts_9,baseQuantity_10,PredefinedType);
        }
        
        // Used to compare with other data
        public override bool SameData(IIfcBase item)
        {
          // Identity fields are checked here and the remaining attributes are left to
          // `SameContent`, so both methods stay consistent.
          if (item is IfcConstructionProductResource me
                   && GlobalId==me.GlobalId
                   && OwnerHistory==me.OwnerHistory
              ) return SameContent(me);
          return false;
        }

        /// <summary>
        /// Leaves out `GlobalId` and `OwnerHistory`, matching the attributes that
        /// `ComputeContentHash` covers, so equal content implies an equal stored hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
          if (item is IfcConstructionProductResource me
                   && Name==me.Name
                   && Description==me.Description
                   && ObjectType==me.ObjectType
                   && Identification==me.Identification
                   && LongDescription==me.LongDescription
                   && Usage==me.Usage
                   && BaseCosts.ContentEquals(me.BaseCosts)
                   && BaseQuantity==me.BaseQuantity
                   && PredefinedType==me.PredefinedType
              ) return true;
          return false;
        }
        /// <summary>
        /// Hashes the same nine attributes, in the same order, that `SameContent` compares.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> identification_6,Entry<IfcId> longDescription_7,Entry<IfcId> usage_8,Entry<ReadOnlyCollection<IfcId>> baseCosts_9,Entry<IfcId> baseQuantity_10,Entry<IfcConstructionProductResourceTypeEnum> predefinedType_11)
        {
            var h = new Crc32();
            ImportIO.Add(h, name_3);
            ImportIO.Add(h, description_4);
            ImportIO.Add(h, objectType_5);
            ImportIO.Add(h, identification_6);
            ImportIO.Add(h, longDescription_7);
            ImportIO.Add(h, usage_8);
            ImportExtensions.Add(h, baseCosts_9);
            ImportIO.Add(h, baseQuantity_10);
            // The data state byte is always added, while the enum byte is added only when a value
            // is present, so a null entry hashes the same whatever value it happens to carry.
            h.Add((byte)predefinedType_11.Data);
            if (predefinedType_11.Data == DataEntry.Value) 
                h.Add((byte)predefinedType_11.Value);
            // The result is the hasher's `Inverse`, and `DeepHash` returns the same property.
            return h.Inverse;
        }


        /// <summary>
        /// Returns no targets, so this entity is never recorded as an add-on of another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Hashes attributes by following references through `Database`, so copies with different
        /// ids can produce the same hash. `GlobalId` and `OwnerHistory` are left out, as in the
        /// content hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Crc32();
            ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, LongDescription, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, Usage, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, BaseCosts, addOns);
            ImportDeepComparison.AddDeepHash(h, Database, BaseQuantity, addOns);
            h.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) h.Add((byte)PredefinedType.Value);
            // `addOns` may be null or may lack this entity's id, and both cases hash an absent
            // add-on list.
            var addOnsOfThis = null!= addOns && addOns.TryGetValue(IfcId, out var thisList) ? thisList : null;
            // Folds in the add-ons attached to this entity, so two resources with identical
            // attributes but different add-ons hash differently.
            h.Add(SharedDeepComparison.DeepHashExpressSet(Database,addOnsOfThis, addOns, true));
            return h.Inverse;
        }

        /// <summary>
        /// Compares attribute by attribute and returns at the first mismatch, resolving each side's
        /// references in its own database so the two entities may live in different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcConstructionProductResource other)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, other.Database, other.Identification, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, other.Database, other.LongDescription, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Usage, thisAddOns, other.Database, other.Usage, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, other.Database, other.BaseCosts, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, other.Database, other.BaseQuantity, itemAddOns)) return false;
            // The enum holds no reference, so plain entry equality is enough here.
            if (PredefinedType != other.PredefinedType) return false;
            // As in `DeepHash`, a missing map or map entry means no add-ons, and each side looks
            // up its own id in its own map.
            var addOnsOfThis = null!= thisAddOns && thisAddOns.TryGetValue(IfcId, out var thisList) ? thisList : null;
            var otherAddOns = null!= itemAddOns && itemAddOns.TryGetValue(other.IfcId, out var otherList) ? otherList : null;
            // The add-on comparison runs only after every attribute has matched, and its result
            // decides the outcome.
            return SharedDeepComparison.DeepEqualsExpressSet(Database,addOnsOfThis, thisAddOns, other.Database,otherAddOns, itemAddOns, true);
        }

    }
}
