/*
 * Models a nesting relationship between one relating object and a list of related objects, held as
 * entries of an IfcDatabase. Each path that creates an entity (Spawn, the string import, AddCopyTo
 * and RespawnRelationship) goes through the public constructor. That constructor computes a CRC32
 * content hash and calls AddToDatabase. SameData and SameContent compare stored entries and agree
 * with that hash, while DeepHash and DeepEquals follow references through the database and fold in
 * add-on lists keyed by id. The entity reports itself as an add-on of its relating object, which
 * changes how the deep methods treat that field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{ 
    public sealed class IfcRelNests:IfcRelDecomposes
    { 
        public override IfcClassId ClassId()=>IfcClassId.IfcRelNests;

        /// <summary>
        /// GlobalId and OwnerHistory are left out of the content hash; AddToDatabase runs after
        /// construction, so each instance made here is added to the given database.
        /// </summary>
        public IfcRelNests(IfcDatabase database,IfcId id,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> relatingObject_5,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_6):this(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatingObject_5,relatedObjects_6,ComputeContentHash(name_3,description_4,relatingObject_5,relatedObjects_6))
        {
            AddToDatabase();
        }

        private IfcRelNests(IfcDatabase database,IfcId id,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> relatingObject_5,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_6,uint contentHash):base(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatingObject_5,relatedObjects_6,contentHash)
        { 
        }

        public static IfcRelNests Spawn(IfcDatabase db,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> relatingObject_5,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_6)
        { 
            // A guid already in the database throws; otherwise the id is one above the current
            // maximum, so with ids up to #120 the entity becomes #121.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) 
            { 
                throw new Exception("IfcRelNests.Spawn : database already contains guid "+globalId_1.IfcGuid); 
            }
            return new IfcRelNests(db,new IfcId(db.MaxIfcId()+1),globalId_1,ownerHistory_2,name_3,description_4,relatingObject_5,relatedObjects_6);
        }

        /// <summary>
        /// Reads positions 1 to 5 of data, treating any index past its end as "$"; position 0 is
        /// not read. A failed field is logged, replaced by an unset entry (an empty collection for
        /// the related objects) and clears success, yet the entity is still built and added to the
        /// database.
        /// </summary>
        public static (bool,IfcBase) TryRelNestsFromIfcString(IfcDatabase database,IfcId id,QGuid globalId_1,List<string> data)
        { 
            var success=true;
            string tmp;

            tmp=1<data.Count?data[1]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<IfcId> ownerHistory_2)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelNests "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+tmp); 
                ownerHistory_2=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            tmp=2<data.Count?data[2]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<IfcId> name_3)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelNests "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+tmp); 
                name_3=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            tmp=3<data.Count?data[3]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<IfcId> description_4)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelNests "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+tmp); 
                description_4=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            tmp=4<data.Count?data[4]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<IfcId> relatingObject_5)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelNests "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+tmp); 
                relatingObject_5=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            tmp=5<data.Count?data[5]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_6)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelNests "+id.ToIfcString()+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+tmp); 
                relatedObjects_6=new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
            }

            return (success,new IfcRelNests(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatingObject_5,relatedObjects_6));
        }

        public override string ToString()
        { 
            // Writes GlobalId and then the fields in the same order the import reads them from
            // position 1 onward.
            return this.IfcId.ToIfcString()+"= IFCRELNESTS("+GlobalId.ToIfcString()+","+OwnerHistory.ToIfcString()+","+Name.SelectToIfcString(Database)+","+Description.SelectToIfcString(Database)+","+RelatingObject.ToIfcString()+","+RelatedObjects.ToIfcString()+");";
        }

        /// <summary>
        /// Returns the stored value without checking Data, unlike AddOnTo and RespawnRelationship.
        /// </summary>
        public override IfcId GetRelatingObjectId()=>RelatingObject.Value;

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        { 
            // A list holding #5, a null id and #7 yields #5 and #7; an unset or null list yields
            // nothing.
            if (RelatedObjects.Data==DataEntry.Value&&!(RelatedObjects.Value is null))
            {
                foreach (var thisId in RelatedObjects.Value.Where(id=>!id.IsNull)) 
                {
                  yield return thisId; 
                }
            }
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        { 
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId,IfcId> map,IfcDatabase other)
        { 
            // Every id, this entity's own included, goes through map; GlobalId is kept, and the
            // copy is built against other.
            var newIfcId=this.IfcId.IfcIdCopy(map);
            var newOwnerHistory=OwnerHistory.IfcIdCopy(map);
            var newName=Name.IfcIdCopy(map);
            var newDescription=Description.IfcIdCopy(map);
            var newRelatingObject=RelatingObject.IfcIdCopy(map);
            var newRelatedObjects=RelatedObjects.IfcIdCopy(map);

            new IfcRelNests(other,newIfcId,GlobalId,newOwnerHistory,newName,newDescription,newRelatingObject,newRelatedObjects);
        }

        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        { 
            // Three results: IfcId.Null after removing this entity, default when neither the
            // relating object nor any related object is deprecated, or the id of a rebuilt
            // replacement. The relating object is checked first, so a deprecated parent removes
            // the relationship even when children survive.
            var replaceIfc=false; 
            var newRelatedObjects=RelatedObjects; 
            if (RelatingObject.Data!=DataEntry.Value||RelatingObject.Value.IsNull||deprecations.Contains(RelatingObject.Value)) 
            { 
                Database.RemoveObject(IfcId);
                return IfcId.Null; 
            } 

            // An unset, null or empty list, or one made only of deprecated ids, leaves nothing to
            // nest and also removes it.
            if (RelatedObjects.Data!=DataEntry.Value||RelatedObjects.Value is null||RelatedObjects.Value.Count==0||RelatedObjects.Value.All(id=>deprecations.Contains(id))) 
            { 
                Database.RemoveObject(IfcId);
                return IfcId.Null; 
            } 

            // Example: related #5, #6, #7 with #6 deprecated gives a value entry holding #5 and #7
            // in their original order.
            if (RelatedObjects.Value.Any(id=>deprecations.Contains(id)))  
            { 
                newRelatedObjects=new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value,new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id=>!deprecations.Contains(id)).ToArray())); 
                replaceIfc=true; 
            } 

            if (!replaceIfc)
            {
               return default;
            }          
            // The old entity is removed first; the replacement keeps GlobalId and every other
            // field and takes the id one above the current maximum.
            Database.RemoveObject(IfcId);
            return new IfcRelNests(Database,new IfcId(Database.MaxIfcId()+1),GlobalId,OwnerHistory,Name,Description,RelatingObject,newRelatedObjects).IfcId;
        }

        public override bool SameData( IIfcBase item)
        {
            if (!(item is null) && (item is IfcRelNests _item))
            { 
                return GlobalId==_item.GlobalId&&OwnerHistory==_item.OwnerHistory&&SameContent(_item); 
            } 
            return false;
        }

        public override bool SameContent( IIfcBase item)
        {
            if (!(item is null) && (item is IfcRelNests _item))
            { 
                // The same four fields go into ComputeContentHash, with the list handled by the
                // ExpressSet helpers in both places, so a change to one method needs the same
                // change in the other.
                return Name==_item.Name&&Description==_item.Description&&RelatingObject==_item.RelatingObject&&RelatedObjects.ContentEqualsExpressSet(_item.RelatedObjects); 
            } 
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> relatingObject_5,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_6)
        { 
            var hashWorker=new Crc32(); 
            hashWorker.Add(name_3); 
            hashWorker.Add(description_4); 
            hashWorker.Add(relatingObject_5); 
            hashWorker.AddExpressSet(relatedObjects_6); 
            return hashWorker.Inverse;
        }

        /// <summary>
        /// If the entity is the add-on to another entity it returns the SingleObject of the add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // A non-null relating object value makes this entity its add-on; otherwise it is an
            // add-on of nothing.
            if (RelatingObject.Data==DataEntry.Value&&!RelatingObject.Value.IsNull)
            { 
                return new []{RelatingObject.Value}; 
            }
            return Enumerable.Empty<IfcId>();
        }
 
         public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,bool callAsAddOn)
        { 
            var hashWorker=new Crc32(); 
            hashWorker.AddDeepHash(Database,Name,addOns); 
            hashWorker.AddDeepHash(Database,Description,addOns); 
            // With callAsAddOn set, RelatingObject, the object AddOnTo names, is left out, so the
            // hash covers only the other fields.
            if (!callAsAddOn) 
            { 
                hashWorker.AddDeepHash(Database,RelatingObject,addOns); 
            } 
            hashWorker.AddDeepHashExpressSet(Database,RelatedObjects,addOns); 
            // The add-on list stored under this entity's id, or null when addOns is null or lacks
            // the id, is hashed last with the add-on flag set.
            var tmp=addOns is not null&&addOns.TryGetValue(IfcId,out var thisAddOns)?thisAddOns:null; 
            hashWorker.Add(Database.DeepHashExpressSet(tmp,addOns,true)); 
            return hashWorker.Inverse;
       
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns,IIfcBase? item,Dictionary<IfcId,List<IfcId>>? itemAddOns,bool callAsAddOn)
        { 
            // Mirrors DeepHash field by field, including the RelatingObject skip, and returns
            // false at the first difference; each side resolves references in its own database.
            if (item is null) 
            { 
                return false; 
            } 
            if (!(item is IfcRelNests _item)) 
            { 
                return false; 
            }
            if (!Database.DeepEquals(Name,thisAddOns,_item.Database,_item.Name,itemAddOns)) 
            {
                 return false; 
            }
            if (!Database.DeepEquals(Description,thisAddOns,_item.Database,_item.Description,itemAddOns)) 
            {
                 return false; 
            }
            if (!callAsAddOn) 
            { 
                if (!Database.DeepEquals(RelatingObject,thisAddOns,_item.Database,_item.RelatingObject,itemAddOns)) 
                {
                     return false; 
                }
            }
            if (!Database.DeepEqualsExpressSet(RelatedObjects,thisAddOns,_item.Database,_item.RelatedObjects,itemAddOns)) 
            {
                 return false; 
            }
            // Finally compares the add-on lists stored under each side's own id, either of which
            // may be null.
            var tmp1=thisAddOns is not null&&thisAddOns.TryGetValue(IfcId,out var thisAdd)?thisAdd:null; 
            var tmp2=itemAddOns is not null&&itemAddOns.TryGetValue(_item.IfcId,out var itemAdd)?itemAdd:null; 
            return Database.DeepEqualsExpressSet(tmp1,thisAddOns,_item.Database,tmp2,itemAddOns,true);
        }
    }
}
