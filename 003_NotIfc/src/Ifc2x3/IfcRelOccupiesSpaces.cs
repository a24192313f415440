/*
 * Links a relating actor, with an optional acting role, to a list of related objects and an
 * object-type value, held as entries of an IfcDatabase. Each path that creates an entity (Spawn,
 * the string import, AddCopyTo and RespawnRelationship) goes through the public constructor. That
 * constructor computes a CRC32 content hash and calls AddToDatabase. SameData and SameContent
 * compare stored entries and match that hash; DeepHash and DeepEquals follow references through
 * the database and fold in add-on lists keyed by id. The entity never reports itself as an add-on,
 * so its deep methods always include the relating actor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{ 
    public sealed class IfcRelOccupiesSpaces:IfcRelAssignsToActor
    { 
        public override IfcClassId ClassId()=>IfcClassId.IfcRelOccupiesSpaces;

        /// <summary>
        /// GlobalId and OwnerHistory are left out of the content hash; AddToDatabase runs after
        /// construction, so each instance made here is added to the given database.
        /// </summary>
        public IfcRelOccupiesSpaces(IfcDatabase database,IfcId id,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingActor_7,Entry<IfcId> actingRole_8):this(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingActor_7,actingRole_8,ComputeContentHash(name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingActor_7,actingRole_8))
        {
            AddToDatabase();
        }

        private IfcRelOccupiesSpaces(IfcDatabase database,IfcId id,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingActor_7,Entry<IfcId> actingRole_8,uint contentHash):base(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingActor_7,actingRole_8,contentHash)
        { 
        }

        public static IfcRelOccupiesSpaces Spawn(IfcDatabase db,QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingActor_7,Entry<IfcId> actingRole_8)
        { 
            // A guid already in the database throws; otherwise the id is the current maximum plus
            // one.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) 
            { 
                throw new Exception("IfcRelOccupiesSpaces.Spawn : database already contains guid "+globalId_1.IfcGuid); 
            }
            return new IfcRelOccupiesSpaces(db,new IfcId(db.MaxIfcId()+1),globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingActor_7,actingRole_8);
        }

        /// <summary>
        /// Reads positions 1 to 7 of data: owner history, name, description, related objects,
        /// object type, relating actor, acting role. Position 0 is not read, and any index past the
        /// end counts as "$". A failed field is logged, replaced by an unset entry (an empty
        /// collection, or IfcObjectTypeEnum.NULL for the type) and clears success, yet the entity
        /// is still built and added to the database.
        /// </summary>
        public static (bool,IfcBase) TryRelOccupiesSpacesFromIfcString(IfcDatabase database,IfcId id,QGuid globalId_1,List<string> data)
        { 
            var success=true;
            string tmp;

            tmp=1<data.Count?data[1]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<IfcId> ownerHistory_2)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelOccupiesSpaces "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+tmp); 
                ownerHistory_2=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            tmp=2<data.Count?data[2]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<IfcId> name_3)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelOccupiesSpaces "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+tmp); 
                name_3=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            tmp=3<data.Count?data[3]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<IfcId> description_4)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelOccupiesSpaces "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+tmp); 
                description_4=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            tmp=4<data.Count?data[4]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelOccupiesSpaces "+id.ToIfcString()+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+tmp); 
                relatedObjects_5=new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
            }

            tmp=5<data.Count?data[5]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<IfcObjectTypeEnum> relatedObjectsType_6)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelOccupiesSpaces "+id.ToIfcString()+" : Cannot parse Entry<Ifc2x3.IfcObjectTypeEnum> from "+tmp); 
                relatedObjectsType_6=new Entry<IfcObjectTypeEnum>(DataEntry.Null,IfcObjectTypeEnum.NULL);
            }

            tmp=6<data.Count?data[6]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<IfcId> relatingActor_7)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelOccupiesSpaces "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+tmp); 
                relatingActor_7=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            tmp=7<data.Count?data[7]:"$";
            if (!ImportIO.TryFromIfcString(tmp,out Entry<IfcId> actingRole_8)) 
            { 
                success=false; 
                Messages.Handle(Messages.Type.Error,"IfcRelOccupiesSpaces "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+tmp); 
                actingRole_8=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            return (success,new IfcRelOccupiesSpaces(database,id,globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingActor_7,actingRole_8));
        }

        public override string ToString()
        { 
            // Writes GlobalId and then the fields in the same order the import reads them from
            // position 1 onward.
            return this.IfcId.ToIfcString()+"= IFCRELOCCUPIESSPACES("+GlobalId.ToIfcString()+","+OwnerHistory.ToIfcString()+","+Name.SelectToIfcString(Database)+","+Description.SelectToIfcString(Database)+","+RelatedObjects.ToIfcString()+","+RelatedObjectsType.ToIfcString()+","+RelatingActor.ToIfcString()+","+ActingRole.ToIfcString()+");";
        }

        /// <summary>
        /// The actor stands in as the relating object; its value is returned without checking Data,
        /// unlike RespawnRelationship.
        /// </summary>
        public override IfcId GetRelatingObjectId()=>RelatingActor.Value;

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        { 
            // An unset or null list yields nothing, and null ids inside it are skipped.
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
            // Ids are remapped through map; RelatedObjectsType is an enum and, like GlobalId,
            // passes over unchanged. The copy is built against other.
            var newIfcId=this.IfcId.IfcIdCopy(map);
            var newOwnerHistory=OwnerHistory.IfcIdCopy(map);
            var newName=Name.IfcIdCopy(map);
            var newDescription=Description.IfcIdCopy(map);
            var newRelatedObjects=RelatedObjects.IfcIdCopy(map);
            var newRelatingActor=RelatingActor.IfcIdCopy(map);
            var newActingRole=ActingRole.IfcIdCopy(map);

            new IfcRelOccupiesSpaces(other,newIfcId,GlobalId,newOwnerHistory,newName,newDescription,newRelatedObjects,RelatedObjectsType,newRelatingActor,newActingRole);
        }

        /// <summary>
        /// Removed with a null result when no related object survives or when the actor is unset,
        /// null or deprecated. A deprecated acting role does not remove the relationship; it is
        /// cleared to an unset entry. Any change removes this entity and rebuilds it
        /// under a new id, and no change returns default.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        { 
            var replaceIfc=false; 
            // The related objects are tested and filtered before the actor, so a filtered list is
            // discarded when the actor then turns out deprecated, and the result is IfcId.Null.
            if (RelatedObjects.Data!=DataEntry.Value||RelatedObjects.Value is null||RelatedObjects.Value.Count==0||RelatedObjects.Value.All(id=>deprecations.Contains(id))) 
            { 
                Database.RemoveObject(IfcId);
                return IfcId.Null; 
            } 

            var newRelatedObjects=RelatedObjects; 
            if (RelatedObjects.Value.Any(id=>deprecations.Contains(id)))  
            { 
                // For related #3, #4 with #4 deprecated, the new list holds only #3 and the entity
                // will be rebuilt.
                newRelatedObjects=new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value,new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id=>!deprecations.Contains(id)).ToArray())); 
                replaceIfc=true; 
            } 

            if (RelatingActor.Data!=DataEntry.Value||RelatingActor.Value.IsNull||deprecations.Contains(RelatingActor.Value)) 
            { 
                Database.RemoveObject(IfcId);
                return IfcId.Null; 
            } 

            var newActingRole=ActingRole; 
            // Only a role entry holding a value is checked. Example: role #9 deprecated with no
            // deprecated related object still rebuilds the entity, now with the role unset.
            if (ActingRole.Data==DataEntry.Value&&deprecations.Contains(ActingRole.Value)) 
            {                
                replaceIfc=true; 
                newActingRole=new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            // Returns default when neither the list nor the role changed; name, description and
            // owner history are never checked against deprecations.
            if (!replaceIfc)
            {
               return default;
            }          
            // The old entity is removed first; the replacement keeps GlobalId, owner history,
            // name, description, type and actor, and takes the id one above the current maximum.
            Database.RemoveObject(IfcId);
            return new IfcRelOccupiesSpaces(Database,new IfcId(Database.MaxIfcId()+1),GlobalId,OwnerHistory,Name,Description,newRelatedObjects,RelatedObjectsType,RelatingActor,newActingRole).IfcId;
        }

        public override bool SameData( IIfcBase item)
        {
            if (!(item is null) && (item is IfcRelOccupiesSpaces _item))
            { 
                // Adds GlobalId and OwnerHistory to the fields SameContent checks; an item of
                // another class is never equal.
                return GlobalId==_item.GlobalId&&OwnerHistory==_item.OwnerHistory&&SameContent(_item); 
            } 
            return false;
        }

        public override bool SameContent( IIfcBase item)
        {
            if (!(item is null) && (item is IfcRelOccupiesSpaces _item))
            { 
                // These six fields are the ones ComputeContentHash uses, the list compared with
                // the ExpressSet helper as in the hash, so both methods need changing together.
                return Name==_item.Name&&Description==_item.Description&&RelatedObjects.ContentEqualsExpressSet(_item.RelatedObjects)&&RelatedObjectsType==_item.RelatedObjectsType&&RelatingActor==_item.RelatingActor&&ActingRole==_item.ActingRole; 
            } 
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingActor_7,Entry<IfcId> actingRole_8)
        { 
            var hashWorker=new Crc32(); 
            hashWorker.Add(name_3); 
            hashWorker.Add(description_4); 
            hashWorker.AddExpressSet(relatedObjects_5); 
            // The enum entry is hashed by hand: its Data state as a byte, then the value byte only
            // when a value is present, so two unset entries hash alike whatever value they carry.
            hashWorker.Add((byte)relatedObjectsType_6.Data); 
            if (relatedObjectsType_6.Data==DataEntry.Value) 
            {
                hashWorker.Add((byte)relatedObjectsType_6.Value);
            } 
            hashWorker.Add(relatingActor_7); 
            hashWorker.Add(actingRole_8); 
            return hashWorker.Inverse;
        }

        /// <summary>
        /// If the entity is the add-on to another entity it returns the SingleObject of the add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Always empty, so callAsAddOn changes nothing in DeepHash or DeepEquals.
            return Enumerable.Empty<IfcId>();
        }
 
         public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,bool callAsAddOn)
        { 
            var hashWorker=new Crc32(); 
            hashWorker.AddDeepHash(Database,Name,addOns); 
            hashWorker.AddDeepHash(Database,Description,addOns); 
            hashWorker.AddDeepHashExpressSet(Database,RelatedObjects,addOns); 
            // The type is not a reference, so it is hashed from its bytes exactly as in
            // ComputeContentHash instead of through AddDeepHash.
            hashWorker.Add((byte)RelatedObjectsType.Data); 
            if (RelatedObjectsType.Data==DataEntry.Value) 
            {
                hashWorker.Add((byte)RelatedObjectsType.Value);
            } 
            // RelatingActor is hashed whatever callAsAddOn says, since this entity is never an
            // add-on.
            hashWorker.AddDeepHash(Database,RelatingActor,addOns); 
            hashWorker.AddDeepHash(Database,ActingRole,addOns); 
            // The add-on list stored under this entity's id, or null when addOns is null or lacks
            // the id, is hashed last with the add-on flag set.
            var tmp=addOns is not null&&addOns.TryGetValue(IfcId,out var thisAddOns)?thisAddOns:null; 
            hashWorker.Add(Database.DeepHashExpressSet(tmp,addOns,true)); 
            return hashWorker.Inverse;
       
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns,IIfcBase? item,Dictionary<IfcId,List<IfcId>>? itemAddOns,bool callAsAddOn)
        { 
            // Checks the fields in DeepHash's order and returns false at the first difference;
            // each side resolves references in its own database.
            if (item is null) 
            { 
                return false; 
            } 
            if (!(item is IfcRelOccupiesSpaces _item)) 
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
            if (!Database.DeepEqualsExpressSet(RelatedObjects,thisAddOns,_item.Database,_item.RelatedObjects,itemAddOns)) 
            {
                 return false; 
            }
            // The type is compared directly, as an enum has nothing to follow.
            if (RelatedObjectsType!=_item.RelatedObjectsType) 
            { 
                 return false; 
            } 
            if (!Database.DeepEquals(RelatingActor,thisAddOns,_item.Database,_item.RelatingActor,itemAddOns)) 
            {
                 return false; 
            }
            if (!Database.DeepEquals(ActingRole,thisAddOns,_item.Database,_item.ActingRole,itemAddOns)) 
            {
                 return false; 
            }
            // Compares the add-on lists stored under each side's own id; a missing map or entry
            // gives null for that side.
            var tmp1=thisAddOns is not null&&thisAddOns.TryGetValue(IfcId,out var thisAdd)?thisAdd:null; 
            var tmp2=itemAddOns is not null&&itemAddOns.TryGetValue(_item.IfcId,out var itemAdd)?itemAdd:null; 
            return Database.DeepEqualsExpressSet(tmp1,thisAddOns,_item.Database,tmp2,itemAddOns,true);
        }
    }
}
