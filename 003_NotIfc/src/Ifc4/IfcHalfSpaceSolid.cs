/*
 * Models a half-space solid record made of a base surface reference and an agreement flag, and
 * both go into the CRC32 content hash. Spawn returns the lowest-id object that ExistingIfcId
 * reports for that hash, and only otherwise registers a new one. Parsing, text output, copying
 * between databases, deep hashing and deep equality follow the same pattern as the group record.
 * BaseSurface is compared through the object it refers to, and AgreementFlag is compared directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;

namespace NotIfc.Ifc4
{
#region generated
  public class IfcHalfSpaceSolid : IfcGeometricRepresentationItem, IIfcBooleanOperand
  {
    /// <summary>
    /// This is the only field that refers to another record, and the one that is remapped or
    /// spawned during copies.
    /// </summary>
    public readonly Entry<IfcId> BaseSurface;

    /// <summary>
    /// A plain flag entry that is copied unchanged and compared by value.
    /// </summary>
    public readonly Entry<bool> AgreementFlag;

    public override IfcClassId ClassId() => IfcClassId.IfcHalfSpaceSolid;

    /// <summary>
    /// After the chained constructor sets the fields and the hash, the instance is added to the
    /// database.
    /// </summary>
    public IfcHalfSpaceSolid(IfcDatabase database, IfcId id, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2)
    : this(database, id, baseSurface_1, agreementFlag_2, ComputeContentHash(baseSurface_1, agreementFlag_2))
    {
      AddToDatabase();
    }

    /// <summary>
    /// This constructor does no registration, so a null database can be used to build lookup
    /// probes.
    /// </summary>
    protected IfcHalfSpaceSolid(IfcDatabase database, IfcId id, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2, uint contentHash)
    : base(database, id, contentHash)
    {
	    BaseSurface = baseSurface_1;
AgreementFlag = agreementFlag_2;
    }

    public static IfcHalfSpaceSolid Spawn(IfcDatabase db, Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2)
    {
      uint hash = ComputeContentHash(baseSurface_1, agreementFlag_2);
    // The probe has a null database and id and is used only to query by content.
    var existingIdCandidates = db.ExistingIfcId(new IfcHalfSpaceSolid(null, IfcId.Null, baseSurface_1, agreementFlag_2, hash));
    // When several candidates match, the smallest Id wins: candidates 17 and 9 return object 9.
    if (existingIdCandidates != null) 
      return (IfcHalfSpaceSolid)db.GetObject(new IfcId(existingIdCandidates.Select(x => x.Id).Min()));
    
      // With no match, the new id is the maximum plus one, and the protected constructor needs the
      // explicit AddToDatabase that follows.
      IfcHalfSpaceSolid newInstance = new IfcHalfSpaceSolid(db, new IfcId(db.MaxIfcId() + 1), baseSurface_1, agreementFlag_2, hash);
      newInstance.AddToDatabase();
      return newInstance;
    }
    
    /// <summary>
    /// Fields start at index 0, and globalId is not used because this record has no global id. A
    /// failed field is logged, nulled and clears Success, but the object is still created and
    /// registered.
    /// </summary>
    public static (bool Success, IfcBase Item) TryHalfSpaceSolidFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
    {
	    bool result = true;
	    string s;

      s = 0 < data.Count ? data[0] : "$";
      Entry<IfcId> baseSurface_1;
      if (!ImportIO.TryFromIfcString(s, out baseSurface_1))
      {
	      result = false;
	      Messages.Handle(Messages.Type.Error, "IfcHalfSpaceSolid "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
	      baseSurface_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      s = 1 < data.Count ? data[1] : "$";
      Entry<bool> agreementFlag_2;
      if (!ImportIO.TryFromIfcString(s, out agreementFlag_2))
      {
	      result = false;
	      Messages.Handle(Messages.Type.Error, "IfcHalfSpaceSolid "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<bool> from "+s);
	      // A flag that fails to parse becomes a null entry with the value false.
	      agreementFlag_2 = new Entry<bool>(DataEntry.Null, false);
      }

      return (result, new IfcHalfSpaceSolid(database, id, baseSurface_1, agreementFlag_2));
    }
    
    public override string ToString()
    {
	    string result = "";
	    
	    result += ImportIO.ToIfcString(IfcId)+"= IFCHALFSPACESOLID(";
			result += ImportIO.ToIfcString(BaseSurface)+",";
			result += ImportIO.ToIfcString(AgreementFlag);
	    result += ");";
	    
	    return result;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
	    // A null or absent BaseSurface contributes no reference.
	    if (BaseSurface.Data == DataEntry.Value && !BaseSurface.Value.IsNull) yield return BaseSurface.Value;
    }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
	        IfcId m_IfcId = SharedExtensions.IfcIdCopy(IfcId, map);
          Entry<IfcId> m_BaseSurface = ImportExtensions.IfcIdCopy(BaseSurface, map);
// The flag holds no ids, so it needs no remapping.
var m_AgreementFlag = AgreementFlag;
          
	        IfcHalfSpaceSolid newInstance = new IfcHalfSpaceSolid(other, m_IfcId, m_BaseSurface, m_AgreementFlag);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
	        // An existing map entry means this solid was already copied.
	        if (!map.ContainsKey(IfcId))
	        {
		        // The base surface is spawned into target first so that the copy refers to its
		        // target id.
		        Entry<IfcId> new_BaseSurface = ImportExtensions.IfcIdSpawn(BaseSurface, Database, thisAddOns, target, targetAddOns, map);
var new_AgreementFlag = AgreementFlag;

            uint hash = ComputeContentHash(new_BaseSurface, new_AgreementFlag);
            // There is no global id to collide with, so only content decides whether an object is
            // reused.
            var existingIdCandidates = target.ExistingIfcId(new IfcHalfSpaceSolid(null, IfcId.Null, new_BaseSurface, new_AgreementFlag, hash));
            if (existingIdCandidates != null)
            {
              // The lowest-id candidate that is deep-equal is mapped, and no new object is
              // created.
              foreach (IfcId candidateId in existingIdCandidates.OrderBy(x => x.Id))
              {
                IfcHalfSpaceSolid candidate = (IfcHalfSpaceSolid)target.GetObject(candidateId);
                if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
		            {
                  map.Add(IfcId, candidateId);
                  return;
                }
              }
            }
            
            IfcHalfSpaceSolid newInstance = new IfcHalfSpaceSolid(target, new IfcId(target.MaxIfcId()+1), new_BaseSurface, new_AgreementFlag, hash);
            newInstance.AddToDatabase();
            
            // Recording the mapping before the add-ons are spawned lets them find the new id.
            map.Add(IfcId, newInstance.IfcId);
            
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

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
	        
        }

        /// <summary>
        /// The record has no identity fields, so data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }

        public override bool SameContent(IIfcBase item)
        {
	        if (item != null)
	        {
		        if ((item as IfcHalfSpaceSolid) is IfcHalfSpaceSolid casted)
		        {
			        // Candidates must report exactly this class id, which turns away subclasses
			        // that override ClassId.
			        if (IfcClassId.IfcHalfSpaceSolid == casted.ClassId() &&
                BaseSurface == casted.BaseSurface &&
                AgreementFlag == casted.AgreementFlag)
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
        /// Two solids with the same surface reference and flag get the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> baseSurface_1, Entry<bool> agreementFlag_2)
        {
            Crc32 hasher = new Crc32();
            hasher.Add(baseSurface_1);
            hasher.Add(agreementFlag_2);
            return hasher.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
	        Crc32 hasher = new Crc32();
	        ImportDeepComparison.AddDeepHash(hasher, Database, BaseSurface, addOns);
	        // The flag is hashed directly, while BaseSurface is hashed through the object it
	        // refers to.
	        hasher.Add(AgreementFlag);
	        
	        var _addOns = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
	        hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, _addOns, addOns, true));
	        return hasher.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
	        if (item is null) return false;
          if (!(item is IfcHalfSpaceSolid casted2)) return false;
	        if (IfcClassId.IfcHalfSpaceSolid != casted2.ClassId()) return false;
	        if (!ImportDeepComparison.DeepEquals(Database, BaseSurface, thisAddOns, casted2.Database, casted2.BaseSurface, itemAddOns)) return false;
	        if (AgreementFlag != casted2.AgreementFlag) return false;

	        // The add-on lists found under each side's id are compared as sets.
	        var _addOnsThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOn) ? thisAddOn : null;
          var _addOnsItem = itemAddOns != null && itemAddOns.TryGetValue(casted2.IfcId, out var itemAddOn) ? itemAddOn : null;
          if (!SharedDeepComparison.DeepEqualsExpressSet(Database, _addOnsThis, thisAddOns, casted2.Database, _addOnsItem, itemAddOns, true)) return false;

	        return true;
        }
        
#endregion
    
  }
}
