/*
 * Models an Ifc2x3 assignment of related objects to a project order, built on the general control
 * assignment whose RelatingControl attribute it fills. Spawn creates a new object under the next
 * free id, and TryRelAssignsToProjectOrderFromIfcString rebuilds one from a parsed record. Both go
 * through the public constructor, which hashes the content and registers the object.
 * RespawnRelationship prunes deprecated ids by deleting or rebuilding the object, while
 * SameContent, ComputeContentHash, DeepHash and DeepEquals compare or hash the same five
 * non-identity attributes.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRelAssignsToProjectOrder : IfcRelAssignsToControl
    {
        public override IfcClassId ClassId()
        { return IfcClassId.IfcRelAssignsToProjectOrder; }

        /// <summary>
        /// The hash excludes GlobalId and OwnerHistory and is computed in the chained constructor
        /// call so the base receives it; registration follows once construction is complete.
        /// </summary>
        public IfcRelAssignsToProjectOrder(IfcDatabase database, IfcId id,
            QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingControl_7)
            : this(database, id,
            globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingControl_7,ComputeContentHash(name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingControl_7))
        { AddToDatabase(); }

        /// <summary>
        /// Adds no field of its own: the relating control and the hash are handed to the base
        /// class, which holds RelatingControl.
        /// </summary>
        private IfcRelAssignsToProjectOrder(IfcDatabase database, IfcId id,
            QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingControl_7,uint contentHash)
            : base(database, id,
            globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingControl_7, contentHash)
        { }

        //FACTORY
        public static IfcRelAssignsToProjectOrder Spawn(IfcDatabase db,
            QGuid globalId_1,Entry<IfcId> ownerHistory_2,Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingControl_7
        )
        {
            // Spawn throws when the GlobalId is already in use, so it never adds a second object
            // under that GlobalId.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
               throw new Exception("IfcRelAssignsToProjectOrder.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The id is the database maximum plus one, e.g. 100 becomes 101.
            return new IfcRelAssignsToProjectOrder(db,new IfcId(db.MaxIfcId()+1),
                globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7);
        }

   
        /// <summary>
        /// Reads attributes from index 1 onward, since the GlobalId is supplied separately. Every
        /// attribute is attempted even after an earlier failure, so one call reports all parse
        /// errors. A failed attribute becomes a null entry and success turns false, yet the object
        /// is still constructed.
        /// </summary>
        public static (bool,IfcBase) TryRelAssignsToProjectOrderFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true; string s;

            // Missing trailing strings count as "$"; with data.Count of 5, only index 6 falls
            // back.
            s = (1 < data.Count ? data[1] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProjectOrder " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            s = (2 < data.Count ? data[2] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProjectOrder " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            s = (3 < data.Count ? data[3] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProjectOrder " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            s = (4 < data.Count ? data[4] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProjectOrder " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // On failure the related list becomes an unset entry holding the empty id
                // collection.
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
            }

            s = (5 < data.Count ? data[5] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcObjectTypeEnum> relatedObjectsType_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProjectOrder " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<Ifc2x3.IfcObjectTypeEnum> from " + s);
                relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null,IfcObjectTypeEnum.NULL);
            }

            s = (6 < data.Count ? data[6] : "$");
            if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingControl_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRelAssignsToProjectOrder " + ImportIO.ToIfcString(id) +" : Cannot parse Entry<IfcId> from " + s);
                relatingControl_7 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }

            // The returned object is already registered, whether or not success is true.
            return (success, new IfcRelAssignsToProjectOrder(database, id, globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatedObjectsType_6,relatingControl_7));
        }
 
        //InterfaceIfcBase
        public override string ToString()
        {
            // Output order matches the parser's indices; the two select attributes are written
            // with the help of the database.
            return ImportIO.ToIfcString(this.IfcId) +  "= IFCRELASSIGNSTOPROJECTORDER(" +
                                   global::ImportIO.ToIfcString(GlobalId) + ","
                                 + ImportIO.ToIfcString(OwnerHistory) + ","
                                 + ImportIO.SelectToIfcString(Name,Database) + ","
                                 + ImportIO.SelectToIfcString(Description,Database) + ","
                                 + ImportIO.ToIfcString(RelatedObjects) + ","
                                 + ImportIO.ToIfcString(RelatedObjectsType) + ","
                                 + ImportIO.ToIfcString(RelatingControl) + ");" ;
        }

        public override IfcId GetRelatingObjectId()
        {
            // Returns RelatingControl.Value without looking at Data.
            return RelatingControl.Value;
        }

        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // An unset or null list yields nothing; otherwise null ids are skipped and the rest
            // keep their order.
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
            // Contributes no ids beyond what the base class yields.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Own id, owner history, name, description, related objects and relating control are
            // remapped through map, while GlobalId and the enum are reused. The copy registers
            // itself in other through the constructor.
            IfcId idcopy_0 = this.IfcId.IfcIdCopy(map);          
            Entry<IfcId> ownerhistorycopy_2 = OwnerHistory.IfcIdCopy(map);        
            Entry<IfcId> namecopy_3 = Name.IfcIdCopy(map);        
            Entry<IfcId> descriptioncopy_4 = Description.IfcIdCopy(map);        
            Entry<ReadOnlyCollection<IfcId>> relatedobjectscopy_5 = RelatedObjects.IfcIdCopy(map);
            Entry<IfcId> relatingcontrolcopy_7 = RelatingControl.IfcIdCopy(map);            
            new IfcRelAssignsToProjectOrder(other,idcopy_0,GlobalId,ownerhistorycopy_2,namecopy_3,descriptioncopy_4,relatedobjectscopy_5,RelatedObjectsType,relatingcontrolcopy_7);
        }

        /// <summary>
        /// Three outcomes: IfcId.Null after deletion, null when nothing changed, otherwise the id
        /// of the rebuilt object. Example: related {#3, #4, #8}, deprecations {#4}: the rebuilt
        /// list is {#3, #8} if the relating control is still valid.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool hasChanged = false;
            // An unset, null or empty list, or one made up only of deprecated ids, deletes the
            // relationship outright.
            if(RelatedObjects.Data!=DataEntry.Value || RelatedObjects.Value==null || RelatedObjects.Value.Count==0 ||  RelatedObjects.Value.All(id=>deprecations.Contains(id)))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }

            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> newRelatedObjects = RelatedObjects;
            // Only when at least one related id is deprecated is a filtered list built; otherwise
            // the entry is reused as is.
            if(RelatedObjects.Value.Any(id=>deprecations.Contains(id)))
            {
                newRelatedObjects = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value,new System.Collections.ObjectModel.ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id=>!deprecations.Contains(id)).ToArray()));
                hasChanged = true;
            }
            // An unset, null or deprecated relating control deletes the relationship regardless of
            // the related list.
            if(RelatingControl.Data!=DataEntry.Value || RelatingControl.Value.IsNull || deprecations.Contains(RelatingControl.Value))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }
            if(!hasChanged) return null;

            // Removal precedes construction, so the old object with this GlobalId is gone before
            // its replacement is registered under a new id.
            Database.RemoveObject(this.IfcId);
            var respawn = new IfcRelAssignsToProjectOrder(Database,new IfcId(Database.MaxIfcId()+1),GlobalId,OwnerHistory,Name,Description,newRelatedObjects,RelatedObjectsType,RelatingControl);
            return respawn.IfcId;
        }

        //IEquatable<IIfcBase>
        public override bool SameData(IIfcBase item)
        {
            if(item==null) return false;
            IfcRelAssignsToProjectOrder otherItem = (item as IfcRelAssignsToProjectOrder);
            if(otherItem==null) return false;
            // GlobalId and OwnerHistory decide SameData only; SameContent ignores them.
            if(GlobalId!=otherItem.GlobalId) return false;
            if(OwnerHistory!=otherItem.OwnerHistory) return false;
            return SameContent(otherItem);
        }

        public override bool SameContent(IIfcBase item)
        {
            if(item==null) return false;
            IfcRelAssignsToProjectOrder otherItem = (item as IfcRelAssignsToProjectOrder);
            if(otherItem==null) return false;
            if(Name!=otherItem.Name) return false;
            if(Description!=otherItem.Description) return false;
            // The related list is compared with the express-set comparison, not with !=.
            if(!RelatedObjects.ContentEqualsExpressSet(otherItem.RelatedObjects)) return false;
            if(RelatedObjectsType!=otherItem.RelatedObjectsType) return false;
            if(RelatingControl!=otherItem.RelatingControl) return false;
            return true;
        }
        
        //STATIC
        private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<ReadOnlyCollection<IfcId>> relatedObjects_5,Entry<IfcObjectTypeEnum> relatedObjectsType_6,Entry<IfcId> relatingControl_7)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc,name_3);
            ImportIO.Add(crc,description_4);
            crc.AddExpressSet(relatedObjects_5); 
            // Storing the Data byte before the optional enum value keeps unset and set entries
            // apart in the hash.
            crc.Add((byte)relatedObjectsType_6.Data);
            if(relatedObjectsType_6.Data==DataEntry.Value)
            {
                crc.Add((byte)relatedObjectsType_6.Value);
            }
            ImportIO.Add(crc,relatingControl_7);
            return crc.Inverse;
        }
  
        //InterfaceIfcBaseDeepComparable
        public override IEnumerable<IfcId> AddOnTo()
        { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Same attribute order as ComputeContentHash, but each reference is hashed by the content
        /// it points to in the database.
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
            ImportDeepComparison.AddDeepHash(crc, this.Database, this.RelatingControl,addOns);

            //addOns
            List<IfcId> a = ((addOns!=null && addOns.TryGetValue(this.IfcId, out List<IfcId> v))?v:null);
            // The add-on list stored for this object's id, or null when none exists, is folded
            // into the hash as a set.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, a, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Fails on null or a different type, then compares attributes as DeepHash hashes them,
        /// references resolved in each item's own database, and finally both add-on lists.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        { 
            if (item == null)  return false;
            IfcRelAssignsToProjectOrder otherItem = item as IfcRelAssignsToProjectOrder;
            if (otherItem == null) return false;

            //DeepEquals
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, otherItem.Database, otherItem.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, otherItem.Database, otherItem.Description, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.RelatedObjects, thisAddOns, otherItem.Database, otherItem.RelatedObjects, itemAddOns)) return false;
            // RelatedObjectsType holds no references and is compared directly.
            if (this.RelatedObjectsType != otherItem.RelatedObjectsType) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.RelatingControl, thisAddOns, otherItem.Database, otherItem.RelatingControl, itemAddOns)) return false;

            //addOns
            List<IfcId> thisAddOnList = (thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> v))?v:null;
            List<IfcId> itemAddOnList = (itemAddOns!=null && itemAddOns.TryGetValue(otherItem.IfcId, out List<IfcId> w))?w:null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnList, thisAddOns, otherItem.Database, itemAddOnList, itemAddOns, true);
        }
    }
}
