/*
 * Models one Ifc2x3 assignment relationship that ties a set of related objects to a single
 * relating product inside an IfcDatabase. Instances come from Spawn, which picks the next free id
 * and rejects a GlobalId already present, or from TryRelAssignsToProductFromIfcString, which
 * parses a record's attribute strings. Both end in the public constructor, which hashes the
 * content and registers the object. ToString writes the record back, AddCopyTo clones it through
 * an id map, and RespawnRelationship rebuilds or deletes it when referenced ids are deprecated.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRelAssignsToProduct : IfcRelAssigns
    {
        /// <summary>
        /// Id of the product the related objects are assigned to; Data tells whether a value is
        /// present. It is the only attribute added to the base.
        /// </summary>
        public readonly Entry<IfcId> RelatingProduct;

        public override IfcClassId ClassId()
        { return IfcClassId.IfcRelAssignsToProduct; }

        /// <summary>
        /// The content hash is built from the five non-identity attributes, so GlobalId and
        /// OwnerHistory are excluded. It is passed through a chained constructor because it must
        /// exist before the base constructor runs. AddToDatabase runs only after every field is
        /// set.
        /// </summary>
        public IfcRelAssignsToProduct(IfcDatabase database, IfcId id,
            QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingProduct_7)
            : this(database, id,
            globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingProduct_7,ComputeContentHash(name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingProduct_7))
        { AddToDatabase(); }

        private IfcRelAssignsToProduct(IfcDatabase database, IfcId id,
            QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingProduct_7,uint contentHash)
            : base(database, id,
            globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,contentHash)
        {
            RelatingProduct = relatingProduct_7;
        }

        //FACTORY
        public static IfcRelAssignsToProduct Spawn(IfcDatabase db,
            QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingProduct_7
        )
        {
            // A GlobalId already in the database makes Spawn throw instead of creating a second
            // object with it.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
               throw new Exception("IfcRelAssignsToProduct.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum, so a maximum of 41 yields 42.
            return new IfcRelAssignsToProduct(db,new IfcId(db.MaxIfcId()+1),
                globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingProduct_7);
        }

   
        /// <summary>
        /// Index 0 of data is not read; the GlobalId arrives already parsed as globalId_1. Each
        /// attribute is tried in turn and a failure does not stop the rest, so every bad attribute
        /// logs its own error and gets a null placeholder. The object is still built and
        /// registered, with the returned flag false.
        /// </summary>
        public static (bool,IfcBase) TryRelAssignsToProductFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true; string s;

            // An index past the end reads as "$", so a record with only four strings parses with
            // attributes 4 to 6 taken as "$".
            s = (1 < data.Count ? data[1] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            s = (2 < data.Count ? data[2] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            s = (3 < data.Count ? data[3] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            s = (4 < data.Count ? data[4] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // The placeholder is an empty id collection rather than a null list.
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
            }

            s = (5 < data.Count ? data[5] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcObjectTypeEnum> relatedObjectsType_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<Ifc2x3.IfcObjectTypeEnum> from " + s);
                relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null,IfcObjectTypeEnum.NULL);
            }

            s = (6 < data.Count ? data[6] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingProduct_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProduct " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<IfcId> from " + s);
                relatingProduct_7 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            return (success, new IfcRelAssignsToProduct(database, id, globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingProduct_7));
        }
 
        //IIfcBase
        public override string ToString()
        {
            // Attributes are written in the same order the parser reads them; Name and Description
            // go through SelectToIfcString, which also receives the database.
            return ImportIO.ToIfcString(this.IfcId) +  "= IFCRELASSIGNSTOPRODUCT(" +
                                   global::ImportIO.ToIfcString(GlobalId) + ","
                                 + ImportIO.ToIfcString(OwnerHistory) + ","
                                 + ImportIO.SelectToIfcString(Name,Database) + ","
                                 + ImportIO.SelectToIfcString(Description,Database) + ","
                                 + ImportIO.ToIfcString(RelatedObjects) + ","
                                 + ImportIO.ToIfcString(RelatedObjectsType) + ","
                                 + ImportIO.ToIfcString(RelatingProduct) + ");" ;
        }

        public override IfcId GetRelatingObjectId()
        {
            // Returns the stored id whether or not Data marks it as set; parser placeholders hold
            // IfcId.Null.
            return RelatingProduct.Value;
        }

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // Yields nothing when the list is unset or null, otherwise its ids in order minus null
            // ids, so [#5, null, #7] yields #5 then #7.
            if(RelatedObjects.Data==DataEntry.Value)
            {
                if(RelatedObjects.Value!=null)
                {
                    foreach(var id in RelatedObjects.Value.Where(id=>!id.IsNull))
                    {
                        yield return id;
                    }
                }
            }
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Ids from the base class come first; the relating product is appended only when set
            // and not null.
            foreach(var id in base.ReferencedIfcIds())
            {
                yield return id;
            }

            if(RelatingProduct.Data==DataEntry.Value)
            {
                var key = RelatingProduct.Value;
                if (!key.IsNull)  yield return RelatingProduct.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-bearing attribute, including this object's own id, is translated through
            // map; GlobalId and RelatedObjectsType carry no ids and pass unchanged. The
            // constructor registers the copy in other, so nothing is returned.
            IfcId idcopy_0 = this.IfcId.IfcIdCopy(map);          
            Entry<IfcId> ownerhistorycopy_2 = OwnerHistory.IfcIdCopy(map);        
            Entry<IfcId> namecopy_3 = Name.IfcIdCopy(map);        
            Entry<IfcId> descriptioncopy_4 = Description.IfcIdCopy(map);        
            Entry<ReadOnlyCollection<IfcId>> relatedobjectscopy_5 = RelatedObjects.IfcIdCopy(map);
            Entry<IfcId> relatingproductcopy_7 = RelatingProduct.IfcIdCopy(map);            
            new IfcRelAssignsToProduct(other,idcopy_0,GlobalId,ownerhistorycopy_2,namecopy_3,descriptioncopy_4,relatedobjectscopy_5,RelatedObjectsType,relatingproductcopy_7);
        }

        /// <summary>
        /// Returns IfcId.Null when deleted, null when unchanged, and the new id when rebuilt.
        /// Example: related {#5, #6}, deprecations {#6}, relating product #9 kept: the list becomes
        /// {#5}, this object is removed and a replacement with the same GlobalId is created.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool hasChanged = false;
            // With no usable related objects, or only deprecated ones, nothing is left to assign,
            // so the relationship is deleted.
            if(RelatedObjects.Data!=DataEntry.Value || RelatedObjects.Value==null || RelatedObjects.Value.Count==0 ||  RelatedObjects.Value.All(id=>deprecations.Contains(id)))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }

            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> newRelatedObjects = RelatedObjects;
            if(RelatedObjects.Value.Any(id=>deprecations.Contains(id)))
            {
                newRelatedObjects = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value,new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id=>!deprecations.Contains(id)).ToArray()));
                hasChanged = true;
            }
            // Checked after the list, so a deprecated or unset relating product deletes the
            // relationship even when no related id was filtered.
            if(RelatingProduct.Data!=DataEntry.Value || RelatingProduct.Value.IsNull || deprecations.Contains(RelatingProduct.Value))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }
            if(!hasChanged) return null;

            // The old object is removed before the replacement with the same GlobalId is
            // registered; the replacement gets an id one above the maximum.
            Database.RemoveObject(this.IfcId);
            var respawn = new IfcRelAssignsToProduct(Database,new IfcId(Database.MaxIfcId()+1),GlobalId,OwnerHistory,Name,Description,newRelatedObjects,RelatedObjectsType,RelatingProduct);
            return respawn.IfcId;
        }

        //IEquatable<IIfcBase>
        public override bool SameData(IIfcBase item)
        {
            if(item==null) return false;
            IfcRelAssignsToProduct otherItem = (item as IfcRelAssignsToProduct);
            if(otherItem==null) return false;
            if(GlobalId!=otherItem.GlobalId) return false;
            if(OwnerHistory!=otherItem.OwnerHistory) return false;
            return SameContent(otherItem);
        }

        public override bool SameContent(IIfcBase item)
        {
            if(item==null) return false;
            IfcRelAssignsToProduct otherItem = (item as IfcRelAssignsToProduct);
            if(otherItem==null) return false;
            if(Name!=otherItem.Name) return false;
            if(Description!=otherItem.Description) return false;
            // Related objects go through the express-set comparison instead of !=, unlike the
            // other attributes.
            if(!RelatedObjects.ContentEqualsExpressSet(otherItem.RelatedObjects)) return false;
            if(RelatedObjectsType!=otherItem.RelatedObjectsType) return false;
            if(RelatingProduct!=otherItem.RelatingProduct) return false;
            return true;
        }
        
        //STATIC
        private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingProduct_7)
        {
            // Hashes the attributes SameContent compares, so items equal under SameContent hash
            // alike.
            Crc32 crc = new Crc32();
            ImportIO.Add(crc,name_3);
            ImportIO.Add(crc,description_4);
            crc.AddExpressSet(relatedObjects_5); 
            // The Data byte goes in first so an unset entry hashes differently from a set one; the
            // enum value is added only when present.
            crc.Add((byte)relatedObjectsType_6.Data);
            if(relatedObjectsType_6.Data==DataEntry.Value)
            {
                crc.Add((byte)relatedObjectsType_6.Value);
            }
            ImportIO.Add(crc,relatingProduct_7);
            return crc.Inverse;
        }
  
        //IIfcBaseDeepComparable
        public override IEnumerable<IfcId> AddOnTo()
        { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// References are hashed through the database by AddDeepHash, so the result follows the
        /// referenced objects rather than their ids.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.Name,addOns);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.Description,addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, this.Database, this.RelatedObjects, addOns);
            crc.Add((byte)this.RelatedObjectsType.Data);
            if (this.RelatedObjectsType.Data == DataEntry.Value)
               crc.Add((byte)this.RelatedObjectsType.Value);
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.RelatingProduct,addOns);

            //addOns
            List<IfcId> a = ((addOns!=null && addOns.TryGetValue(this.IfcId, out List<IfcId> v))?v:null);
            // Add-on ids recorded for this object are hashed as a set too; without an entry a null
            // list is passed.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, a, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Checks the DeepHash attributes in the same order, each reference resolved in its own
        /// database, then the add-on lists of both objects; the first mismatch returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        { 
            if (item == null)  return false;
            IfcRelAssignsToProduct otherItem = item as IfcRelAssignsToProduct;
            if (otherItem == null) return false;

            //DeepEquals
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, otherItem.Database, otherItem.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, otherItem.Database, otherItem.Description, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.RelatedObjects, thisAddOns, otherItem.Database, otherItem.RelatedObjects, itemAddOns)) return false;
            if (this.RelatedObjectsType != otherItem.RelatedObjectsType) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.RelatingProduct, thisAddOns, otherItem.Database, otherItem.RelatingProduct, itemAddOns)) return false;

            //addOns
            List<IfcId> thisAddOnList = (thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> v))?v:null;
            List<IfcId> itemAddOnList = (itemAddOns!=null && itemAddOns.TryGetValue(otherItem.IfcId, out List<IfcId> w))?w:null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnList, thisAddOns, otherItem.Database, itemAddOnList, itemAddOns, true);
        }
    }
}
