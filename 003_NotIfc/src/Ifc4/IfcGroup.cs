/*
 * Models a group record kept in an IfcDatabase. The public constructor hashes Name, Description
 * and ObjectType with CRC32 and registers the instance. The protected constructor builds an
 * unregistered instance that also serves as a lookup probe. Records are created by Spawn, which
 * refuses a global id already in use, or by TryGroupFromIfcString, which reads positional text
 * fields. SpawnDeepCopyTo copies a group into another database and reuses a deep-equal object
 * found through the content hash before it creates a new one. DeepHash and DeepEquals also take in
 * the add-on list stored under the group's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;

namespace NotIfc.Ifc4
{
#region generated
  public class IfcGroup : IfcObject
  {
    public override IfcClassId ClassId() => IfcClassId.IfcGroup;

    /// <summary>
    /// The chained constructor sets the fields and the hash first, and AddToDatabase then registers
    /// the finished instance.
    /// </summary>
    public IfcGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
    : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Nothing is registered here, so the instance can be built with a null database as a probe for
    /// ExistingIfcId, or added later with an explicit AddToDatabase.
    /// </summary>
    protected IfcGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash)
    : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
    {
    }

    public static IfcGroup Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
    {
      // A global id that is already present raises an exception; the existing object is not
      // returned.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcGroup.Spawn : database already contains guid "+globalId_1.IfcGuid);
      
      // The new id is one above the current maximum, so a maximum of 41 gives 42, and no object is
      // reused by content.
      return new IfcGroup(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
    }
    
    /// <summary>
    /// Fields are read from index 1 on, because the global id arrives already parsed. A field that
    /// fails to parse is logged, set to a null entry and clears Success, but the object is still
    /// built and registered.
    /// </summary>
    public static (bool Success, IfcBase Item) TryGroupFromIfcString(IfcDatabase database, IfcId id,QGuid globalId_1, List<string> data)
    {
	    bool result = true;
	    string s;

      // A missing position is read as "$": with three elements, indexes 3 and 4 both become "$".
      s = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
      {
	      result = false;
	      Messages.Handle(Messages.Type.Error, "IfcGroup "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
	      ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(s, out name_3))
      {
	      result = false;
	      Messages.Handle(Messages.Type.Error, "IfcGroup "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
	      name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(s, out description_4))
      {
	      result = false;
	      Messages.Handle(Messages.Type.Error, "IfcGroup "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
	      description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(s, out objectType_5))
      {
	      result = false;
	      Messages.Handle(Messages.Type.Error, "IfcGroup "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
	      objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      return (result, new IfcGroup(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5));
    }
    
    public override string ToString()
    {
	    string result = "";
	    
	    // Name, Description and ObjectType are written through SelectToIfcString with the
	    // database, unlike GlobalId and OwnerHistory.
	    result += ImportIO.ToIfcString(IfcId)+"= IFCGROUP(";
			result += global::ImportIO.ToIfcString(GlobalId)+",";
			result += ImportIO.ToIfcString(OwnerHistory)+",";
			result += ImportIO.SelectToIfcString(Name, Database)+",";
			result += ImportIO.SelectToIfcString(Description, Database)+",";
			result += ImportIO.SelectToIfcString(ObjectType, Database);
	    result += ");";
	    
	    return result;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
	    // The group adds no references of its own and passes on only the inherited ones.
	    foreach (IfcId x in base.ReferencedIfcIds()) { yield return x; }
    }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
	        // Each reference is remapped through map and the GlobalId is kept as it is. The public
	        // constructor registers the copy in other.
	        IfcId m_IfcId = SharedExtensions.IfcIdCopy(IfcId, map);
          Entry<IfcId> m_OwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
          Entry<IfcId> m_Name = ImportExtensions.IfcIdCopy(Name, map);
          Entry<IfcId> m_Description = ImportExtensions.IfcIdCopy(Description, map);
          Entry<IfcId> m_ObjectType = ImportExtensions.IfcIdCopy(ObjectType, map);
          
	        IfcGroup newInstance = new IfcGroup(other, m_IfcId, GlobalId, m_OwnerHistory, m_Name, m_Description, m_ObjectType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
	        // An existing map entry means this object was already copied, which ends repeated
	        // visits.
	        if (!map.ContainsKey(IfcId))
	        {
		        // Referenced objects are spawned into target first, so the copy can hold their
		        // target ids.
		        Entry<IfcId> new_OwnerHistory = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target,
			        targetAddOns, map);
		        Entry<IfcId> new_Name = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
		        Entry<IfcId> new_Description =
			        ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
		        Entry<IfcId> new_ObjectType =
			        ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);

            // If target already uses this GlobalId, a fresh guid is generated so that the id stays
            // unique there.
            QGuid new_GlobalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

            // This hash is the one the public constructor would compute, which lets ExistingIfcId
            // find groups with the same name, description and object type.
            uint hash = ComputeContentHash(new_Name, new_Description, new_ObjectType);
            var existingIdCandidates = target.ExistingIfcId(new IfcGroup(null, IfcId.Null, new_GlobalId, new_OwnerHistory, new_Name, new_Description, new_ObjectType, hash));
            if (existingIdCandidates != null)
            {
              // Candidates are tried in ascending id order, so the lowest-numbered deep-equal
              // group is mapped and reused instead of making a duplicate.
              foreach (IfcId candidateId in existingIdCandidates.OrderBy(x => x.Id))
              {
                IfcGroup candidate = (IfcGroup)target.GetObject(candidateId);
                if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
		            {
                  map.Add(IfcId, candidateId);
                  return;
                }
              }
            }
            
            // The protected constructor takes the hash that is already computed, so registration
            // needs the explicit call that follows.
            IfcGroup newInstance = new IfcGroup(target, new IfcId(target.MaxIfcId()+1), new_GlobalId, new_OwnerHistory, new_Name, new_Description, new_ObjectType, hash);
            newInstance.AddToDatabase();
            
            // The map entry is added before the add-ons are spawned, so they can resolve the new
            // id.
            map.Add(IfcId, newInstance.IfcId);
            
            // Every add-on listed for this id in thisAddOns is spawned against the new instance;
            // ids whose GetObject result is null are skipped.
            if (thisAddOns.TryGetValue(IfcId, out var addOnsToThis))
            {
	            if (addOnsToThis != null)
	            {
		            foreach (IfcBase other in addOnsToThis.Select(id => Database.GetObject(id)).Where(x => x != null))
		            {
			            other.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInstance.IfcId);
		            }
	            }
            }
	        }
        }

        /// <summary>
        /// A group attaches to nothing as an add-on, so this does nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
	        
        }

        /// <summary>
        /// This check needs equal GlobalId and OwnerHistory as well as the content that SameContent
        /// compares.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
	        if (item != null)
	        {
		        if ((item as IfcGroup) is IfcGroup casted)
		        {
			        if (GlobalId == casted.GlobalId &&
               OwnerHistory == casted.OwnerHistory)
                {
                    return SameContent(casted);
			        }
		        }
	        }
	        return false;
        }

        public override bool SameContent(IIfcBase item)
        {
	        if (item != null)
	        {
		        if ((item as IfcGroup) is IfcGroup casted)
		        {
			        // The ClassId check turns away subclasses that report another class id, even
			        // when the cast succeeds.
			        if (IfcClassId.IfcGroup == casted.ClassId() &&
                Name == casted.Name &&
                Description == casted.Description &&
                ObjectType == casted.ObjectType)
                {
                    return true;
			        }
			        else 
				        return false;
		        }
		        else
			        return false;
	        }
	        return false;
        }
        
        /// <summary>
        /// GlobalId and OwnerHistory are left out, so groups that differ only in these get the same
        /// hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
        {
            Crc32 hasher = new Crc32();
            hasher.Add(name_3);
            hasher.Add(description_4);
            hasher.Add(objectType_5);
            return hasher.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
	        Crc32 hasher = new Crc32();
	        ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
	        ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
	        ImportDeepComparison.AddDeepHash(hasher, Database, ObjectType, addOns);
	        
	        // The add-on list stored under this id, or null when there is none, is hashed as a
	        // set.
	        var _isGroupedBy = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
	        hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, _isGroupedBy, addOns, true));
	        return hasher.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
	        if (item is null) return false;
          if (!(item is IfcGroup casted2)) return false;
	        if (IfcClassId.IfcGroup != casted2.ClassId()) return false;
	        // The three fields are compared through the objects they refer to in each database,
	        // not by raw id.
	        if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, casted2.Database, casted2.Name, itemAddOns))
		        return false;
	        if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, casted2.Database, casted2.Description, itemAddOns))
		        return false;
	        if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, casted2.Database, casted2.ObjectType, itemAddOns))
		        return false;

	        // Each side looks up its add-on list under its own id, and the two lists are compared
	        // as sets.
	        var _isGroupedByThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOn) ? thisAddOn : null;
          var _isGroupedByItem = itemAddOns != null && itemAddOns.TryGetValue(casted2.IfcId, out var itemAddOn) ? itemAddOn : null;
          if (!SharedDeepComparison.DeepEqualsExpressSet(Database, _isGroupedByThis, thisAddOns, casted2.Database, _isGroupedByItem, itemAddOns, true)) return false;

	        return true;
        }
        
#endregion

    /// <summary>
    /// Each enumeration scans every IfcRelAssignsToGroup in the database and keeps those whose
    /// RelatingGroup holds a value equal to this id.
    /// </summary>
    public IEnumerable<IfcRelAssignsToGroup> IsGroupedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToGroup).Select(x => (IfcRelAssignsToGroup)x).Where(x => x.RelatingGroup.Data == DataEntry.Value && x.RelatingGroup.Value == IfcId);
  }
}
