/*
 * Keeps one construction equipment resource type record inside an IfcDatabase and covers its life
 * there: it is parsed from a list of IFC text fields, spawned with a fresh id, written back as one
 * text line, and copied or deep-copied into another database. Each instance carries a CRC32
 * content hash over every attribute except GlobalId and OwnerHistory, and the hash is fixed before
 * the base constructor runs. SameContent, DeepHash and DeepEquals cover that same attribute set,
 * so an attribute added to one must be added to all of them. Only the public constructor registers
 * the object with AddToDatabase; the private one builds probes and deep copies that are registered
 * explicitly or not at all. SpawnDeepCopyTo uses a shared map of source to target ids and add-on
 * lists keyed by owner id, so it can reuse matching target objects instead of creating duplicates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static ImportIO;

namespace NotIfc.Ifc4
{
   /// <summary>
   /// ENTITY IfcConstructionEquipmentResourceType
   /// TYPE IfcConstructionEquipmentResourceTypeEnum : ENUMERATION OF	(EARTHMOVING ,HAULING ,LIFTING)
   /// provides the entity IfcConstructionEquipmentResourceType to specify a type of construction resource, which provides generic operating characteristics that are common to all occurrences of a construction equipment resource having this type. It indicates that the construction equipment resource object of this type has a component part that classifies the general characteristics of the equipment. A set of enumerated values for construction equipment type is provided in addition to a predefined type, which can identify any other specific need.
   /// 
   /// ATTRIBUTE PredefinedType : OPTIONAL IfcConstructionEquipmentResourceTypeEnum;
   /// IfcConstructionEquipmentResourceTypeEnum, The predefined types for a construction equipment resource type contains :
   /// .EARTHMOVING. - earth moving equipment, such as ploughers;
   /// .HAULING. - such as carts and fork lifts used within a site;
   /// .LIFTING. - such as lifting equipment within the site.
   /// .NOTDEFINED. - undefined type.
   /// .USERDEFINED. - user defined type.
   /// </summary>
   public sealed class IfcConstructionEquipmentResourceType : IfcConstructionResourceType
   {
      #region Attributes
      /// <summary>
      /// Holds the enum together with its entry state. It is readonly because the content hash is
      /// computed once at construction and would go stale if this changed. Hashing reads the enum
      /// value only when the state is DataEntry.Value.
      /// </summary>
      public readonly Entry<IfcConstructionEquipmentResourceTypeEnum> PredefinedType;
      #endregion

      #region Constructors
      /// <summary>
      /// 
      /// </summary>
      /// <param name="database"></param>
      /// <param name="id"></param>
      /// <param name="globalId_1"></param>
      /// <param name="ownerHistory_2"></param>
      /// <param name="name_3"></param>
      /// <param name="description_4"></param>
      /// <param name="applicableOccurrence_5"></param>
      /// <param name="hasPropertySets_6">INVERSE</param>
      /// <param name="identification_7"></param>
      /// <param name="longDescription_8"></param>
      /// <param name="resourceType_9"></param>
      /// <param name="baseCosts_10"></param>
      /// <param name="baseQuantity_11"></param>
      /// <param name="predefinedType_12"></param>
      public IfcConstructionEquipmentResourceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<NotIfc.IfcId> identification_7, NotIfc.Entry<NotIfc.IfcId> longDescription_8, NotIfc.Entry<NotIfc.IfcId> resourceType_9, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> baseCosts_10, NotIfc.Entry<NotIfc.IfcId> baseQuantity_11, NotIfc.Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_12)
         : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12))
      {
         // Registration happens here and not in the private constructor. Objects built through the
         // private one, such as the probe in SpawnDeepCopyTo, stay out of any database until
         // AddToDatabase is called on them.
         AddToDatabase();
      }

      /// <summary>
      /// Takes an already computed content hash and does not register the object. SpawnDeepCopyTo
      /// calls it with a null database and IfcId.Null to build a throwaway probe.
      /// </summary>
      private IfcConstructionEquipmentResourceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<NotIfc.IfcId> identification_7, NotIfc.Entry<NotIfc.IfcId> longDescription_8, NotIfc.Entry<NotIfc.IfcId> resourceType_9, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> baseCosts_10, NotIfc.Entry<NotIfc.IfcId> baseQuantity_11, NotIfc.Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_12, uint contentHash)
         : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, contentHash)
      {
         PredefinedType = predefinedType_12;
      }
      #endregion

      #region Static methods
      /// <summary>
      /// Spawn a new with no owner, except the database. Will throw an exception if globalId_1 is not unique within the database.
      /// </summary>
      /// <param name="db"></param>
      /// <param name="globalId_1"></param>
      /// <param name="ownerHistory_2"></param>
      /// <param name="name_3"></param>
      /// <param name="description_4"></param>
      /// <param name="applicableOccurrence_5"></param>
      /// <param name="hasPropertySets_6"></param>
      /// <param name="identification_7"></param>
      /// <param name="longDescription_8"></param>
      /// <param name="resourceType_9"></param>
      /// <param name="baseCosts_10"></param>
      /// <param name="baseQuantity_11"></param>
      /// <param name="predefinedType_12"></param>
      /// <returns></returns>
      public static new IfcConstructionEquipmentResourceType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, NotIfc.Entry<NotIfc.IfcId> ownerHistory_2, NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<NotIfc.IfcId> identification_7, NotIfc.Entry<NotIfc.IfcId> longDescription_8, NotIfc.Entry<NotIfc.IfcId> resourceType_9, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> baseCosts_10, NotIfc.Entry<NotIfc.IfcId> baseQuantity_11, NotIfc.Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_12)
      {
         // A GlobalId that db already holds is rejected before an id is taken or an object is
         // built.
         if (db.GetIfcIdForGuid(globalId_1).HasValue)
         {
            throw new Exception("IfcConstructionEquipmentResourceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
         }
         // The new id is one past the current maximum, so a database whose highest id is 41 gives
         // 42. The public constructor then hashes and registers the object.
         return new IfcConstructionEquipmentResourceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12);
      }

      /// <summary>
      /// Rebuilds an instance from IFC text fields that are already split. Index 0 is not read
      /// here, and indexes 1 to 11 map in order to OwnerHistory through PredefinedType. A missing
      /// index is parsed as "$". A field that fails to parse logs a warning, falls back to a null
      /// entry and clears the returned flag, but the object is still built. For example, a list of
      /// 5 items parses indexes 5 to 11 from "$".
      /// </summary>
      public static (bool, IfcBase) TryConstructionEquipmentResourceTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
      {
         string s;
         // Stays true only if all eleven fields parse. Each failure below sets it false without
         // stopping the fields after it.
         bool good = true;

         s = data.Count > 1 ? data[1] : "$";
         if( !ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> ownerHistory_2))
         {
            good = false;
            s = data.Count > 1 ? data[1] : "$";
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcConstructionEquipmentResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            // The null entry gives the constructor a valid argument, so parsing carries on past a
            // bad field.
            ownerHistory_2 = new NotIfc.Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         s = data.Count > 2 ? data[2] : "$";
         if( !ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> name_3))
         {
            good = false;
            s = data.Count > 2 ? data[2] : "$";
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcConstructionEquipmentResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            name_3 = new NotIfc.Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         s = data.Count > 3 ? data[3] : "$";
         if( !ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> description_4))
         {
            good = false;
            s = data.Count > 3 ? data[3] : "$";
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcConstructionEquipmentResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            description_4 = new NotIfc.Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         s = data.Count > 4 ? data[4] : "$";
         if( !ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> applicableOccurrence_5))
         {
            good = false;
            s = data.Count > 4 ? data[4] : "$";
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcConstructionEquipmentResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            applicableOccurrence_5 = new NotIfc.Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         s = data.Count > 5 ? data[5] : "$";
         if( !ImportIO.TryFromIfcString(s, out NotIfc.Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
         {
            good = false;
            s = data.Count > 5 ? data[5] : "$";
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcConstructionEquipmentResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
            // Collection fields fall back to the shared empty id collection rather than a null
            // reference.
            hasPropertySets_6 = new NotIfc.Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }

         s = data.Count > 6 ? data[6] : "$";
         if( !ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> identification_7))
         {
            good = false;
            s = data.Count > 6 ? data[6] : "$";
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcConstructionEquipmentResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            identification_7 = new NotIfc.Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         s = data.Count > 7 ? data[7] : "$";
         if( !ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> longDescription_8))
         {
            good = false;
            s = data.Count > 7 ? data[7] : "$";
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcConstructionEquipmentResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            longDescription_8 = new NotIfc.Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         s = data.Count > 8 ? data[8] : "$";
         if( !ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> resourceType_9))
         {
            good = false;
            s = data.Count > 8 ? data[8] : "$";
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcConstructionEquipmentResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            resourceType_9 = new NotIfc.Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         s = data.Count > 9 ? data[9] : "$";
         if( !ImportIO.TryFromIfcString(s, out NotIfc.Entry<ReadOnlyCollection<IfcId>> baseCosts_10))
         {
            good = false;
            s = data.Count > 9 ? data[9] : "$";
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcConstructionEquipmentResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
            baseCosts_10 = new NotIfc.Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }

         s = data.Count > 10 ? data[10] : "$";
         if( !ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcId> baseQuantity_11))
         {
            good = false;
            s = data.Count > 10 ? data[10] : "$";
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcConstructionEquipmentResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            baseQuantity_11 = new NotIfc.Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }

         // PredefinedType is the last field read, so items after index 11 are ignored.
         s = data.Count > 11 ? data[11] : "$";
         if( !ImportIO.TryFromIfcString(s, out NotIfc.Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_12))
         {
            good = false;
            s = data.Count > 11 ? data[11] : "$";
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcConstructionEquipmentResourceType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcConstructionEquipmentResourceTypeEnum> from {s}");
            // The fallback uses the enum's NULL member. Hashing skips it because the entry state
            // is DataEntry.Null, not DataEntry.Value.
            predefinedType_12 = new NotIfc.Entry<IfcConstructionEquipmentResourceTypeEnum>(DataEntry.Null, IfcConstructionEquipmentResourceTypeEnum.NULL);
         }

         // Built with the public constructor, so the object enters database even when good is
         // false. The caller gets the flag and decides what to do with it.
         return (good, new IfcConstructionEquipmentResourceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12));
      }

      #endregion

      #region NotIfc methods
      /// <summary>
      /// 
      /// </summary>
      /// <returns></returns>
      public override IfcClassId ClassId()
      {
         // Lets callers identify the concrete class without a type test.
         return IfcClassId.IfcConstructionEquipmentResourceType;
      }

      /// <summary>
      /// IfcConstructionEquipmentResourceType to ifc string representation
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         // Writes the attributes in the order the parser reads them, GlobalId first and
         // PredefinedType last. Select-typed attributes go through SelectToIfcString with
         // Database, while plain references, collections and the enum use ImportIO.ToIfcString.
         return ImportIO.ToIfcString(IfcId) + "= IFCCONSTRUCTIONEQUIPMENTRESOURCETYPE(" +
            global::ImportIO.ToIfcString(GlobalId) +
            ","+ImportIO.ToIfcString(OwnerHistory) +
            ","+Name.SelectToIfcString(Database) +
            ","+Description.SelectToIfcString(Database) +
            ","+ApplicableOccurrence.SelectToIfcString(Database) +
            ","+ImportIO.ToIfcString(HasPropertySets) +
            ","+Identification.SelectToIfcString(Database) +
            ","+LongDescription.SelectToIfcString(Database) +
            ","+ResourceType.SelectToIfcString(Database) +
            ","+ImportIO.ToIfcString(BaseCosts) +
            ","+ImportIO.ToIfcString(BaseQuantity) +
            ","+ImportIO.ToIfcString(PredefinedType) +
            ");";
      }

      /// <summary>
      /// Get every IfxId representing an Object referenced by the entity, including owner 
      /// and recursively all IfcIds referenced items, doesn't include inverse
      /// </summary>
      /// <returns></returns>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // Adds nothing of its own because the only attribute declared here is an enum, which
         // holds no id.
         return base.ReferencedIfcIds();
      }

      /// <summary>
      /// Copy entity into to target database with no owner except database, will be given new id and guid
      /// </summary>
      /// <param name="map"></param>
      /// <param name="other"></param>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         // first copy all referenced items that returns null, and store map from old to new id
         var i_IfcId=this.IfcId.IfcIdCopy(map);
         // Each reference is translated through map before construction, so the copy in other
         // points at copied ids rather than ids of this database. GlobalId and PredefinedType hold
         // no ids and go into the copy unmapped.
         var i_OwnerHistory_2=OwnerHistory.IfcIdCopy(map);
         var i_Name_3=Name.IfcIdCopy(map);
         var i_Description_4=Description.IfcIdCopy(map);
         var i_ApplicableOccurrence_5=ApplicableOccurrence.IfcIdCopy(map);
         var i_HasPropertySets_6=HasPropertySets.IfcIdCopy(map);
         var i_Identification_7=Identification.IfcIdCopy(map);
         var i_LongDescription_8=LongDescription.IfcIdCopy(map);
         var i_ResourceType_9=ResourceType.IfcIdCopy(map);
         var i_BaseCosts_10=BaseCosts.IfcIdCopy(map);
         var i_BaseQuantity_11=BaseQuantity.IfcIdCopy(map);

         // then construct a new instance and copy all value arguments
         var c=new IfcConstructionEquipmentResourceType(other, i_IfcId,
            GlobalId,
            i_OwnerHistory_2,
            i_Name_3,
            i_Description_4,
            i_ApplicableOccurrence_5,
            i_HasPropertySets_6,
            i_Identification_7,
            i_LongDescription_8,
            i_ResourceType_9,
            i_BaseCosts_10,
            i_BaseQuantity_11,
            PredefinedType);
      }

      /// <summary>
      /// Does nothing if map already holds this id, so one source object yields at most one target
      /// object. Otherwise the referenced items are spawned first. Next, an existing target object
      /// that deep-equals this one is reused. Only if none matches is a new object created, after
      /// which its add-ons are spawned.
      /// </summary>
      public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
      {
         if(!(map.ContainsKey(this.IfcId)))
         {
            // These run first because their target-side ids feed both the content hash and the
            // probe below. A probe built from source ids would not match objects in target.
            var mp_OwnerHistory_2=OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var mp_Name_3=Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var mp_Description_4=Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var mp_ApplicableOccurrence_5=ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var mp_HasPropertySets_6=HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var mp_Identification_7=Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var mp_LongDescription_8=LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var mp_ResourceType_9=ResourceType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var mp_BaseCosts_10=BaseCosts.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var mp_BaseQuantity_11=BaseQuantity.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            // Keeps the source GlobalId unless target already uses it, in which case
            // target.SpawnGuid supplies a new one.
            var mp_GlobalId=target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            // Hashed from the mapped ids, so the hash describes the object as it would exist in
            // target.
            var mp_ContentHash=ComputeContentHash(mp_Name_3,mp_Description_4,mp_ApplicableOccurrence_5,mp_HasPropertySets_6,mp_Identification_7,mp_LongDescription_8,mp_ResourceType_9,mp_BaseCosts_10,mp_BaseQuantity_11,PredefinedType);
            // The probe has no database and no id and is never registered. It exists only to pass
            // to ExistingIfcId, which returns either null or the candidate ids checked below.
            var mp_e=target.ExistingIfcId(new IfcConstructionEquipmentResourceType(null,IfcId.Null,
               mp_GlobalId,
               mp_OwnerHistory_2,
               mp_Name_3,
               mp_Description_4,
               mp_ApplicableOccurrence_5,
               mp_HasPropertySets_6,
               mp_Identification_7,
               mp_LongDescription_8,
               mp_ResourceType_9,
               mp_BaseCosts_10,
               mp_BaseQuantity_11,
               PredefinedType, mp_ContentHash));
            if(mp_e!=null)
            {
               // Candidates are tried in ascending id order, so when several match, the lowest id
               // is reused. DeepEquals ignores GlobalId and OwnerHistory, so a target object with
               // a different guid can still be chosen.
               foreach(var s in mp_e.OrderBy(x => x.Id))
               {
                  var t=(IfcConstructionEquipmentResourceType)(target.GetObject(s));
                  // callAsAddOn is false because this object is compared as itself, not as another
                  // object's add-on.
                  if( DeepEquals(thisAddOns, t, targetAddOns, false))
                  {
                     // Mapping to the existing object and returning skips both creation and add-on
                     // spawning. The DeepEquals match has already compared the add-ons.
                     map.Add(this.IfcId,s);
                     return;
                  }
               }
            }
            // The id is one past the target's current maximum. The private constructor reuses the
            // hash computed above instead of hashing again.
            var mp_New=new IfcConstructionEquipmentResourceType(target,new IfcId(target.MaxIfcId()+1),
               mp_GlobalId,
               mp_OwnerHistory_2,
               mp_Name_3,
               mp_Description_4,
               mp_ApplicableOccurrence_5,
               mp_HasPropertySets_6,
               mp_Identification_7,
               mp_LongDescription_8,
               mp_ResourceType_9,
               mp_BaseCosts_10,
               mp_BaseQuantity_11,
               PredefinedType, mp_ContentHash);
            // Registered explicitly because the private constructor does not register.
            mp_New.AddToDatabase();
            // Mapped before the add-ons are spawned, so any later call for this source id returns
            // at the ContainsKey check instead of copying again.
            map.Add(this.IfcId,mp_New.IfcId);
            // Add-ons are the ids listed under this object's id in thisAddOns. Ids for which
            // Database.GetObject returns null are skipped, and each remaining add-on is hooked
            // onto the new target id.
            if(thisAddOns.TryGetValue(this.IfcId,out List<IfcId> mp_ia) && mp_ia != null)
            {
               foreach(var i in mp_ia.Select(id => Database.GetObject(id)).Where(x => x != null))
               {
                  i.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, mp_New.IfcId);
               }
            }
         }
      }

      /// <summary>
      /// Does nothing, in line with AddOnTo below returning no owner for this type.
      /// </summary>
      public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
      {
      }

      /// <summary>
      /// Stricter than SameContent: GlobalId and OwnerHistory, which the content hash leaves out,
      /// must match before the content is compared.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
         if(item is IfcConstructionEquipmentResourceType t && GlobalId==t.GlobalId && OwnerHistory==t.OwnerHistory)
         {
            return SameContent(t);
         }
         return false;
      }

      public override bool SameContent(IIfcBase item)
      {
         // Compares the same attributes that ComputeContentHash covers. HasPropertySets goes
         // through the express-set helper, in step with AddExpressSet in the hash, and BaseCosts
         // through ContentEquals.
         if (item is IfcConstructionEquipmentResourceType t && Name == t.Name && Description == t.Description && ApplicableOccurrence == t.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(t.HasPropertySets) && Identification == t.Identification && LongDescription == t.LongDescription && ResourceType == t.ResourceType && BaseCosts.ContentEquals( t.BaseCosts) && BaseQuantity == t.BaseQuantity && PredefinedType == t.PredefinedType)
         {
            return true;
         }
         return false;
      }

      #region ContentHash
      /// <summary>
      /// Static because the constructor chain needs the hash before the base constructor runs.
      /// Covers Name through PredefinedType but not GlobalId or OwnerHistory, so objects differing
      /// only in those two hash alike.
      /// </summary>
      private static uint ComputeContentHash(NotIfc.Entry<NotIfc.IfcId> name_3, NotIfc.Entry<NotIfc.IfcId> description_4, NotIfc.Entry<NotIfc.IfcId> applicableOccurrence_5, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6, NotIfc.Entry<NotIfc.IfcId> identification_7, NotIfc.Entry<NotIfc.IfcId> longDescription_8, NotIfc.Entry<NotIfc.IfcId> resourceType_9, NotIfc.Entry<ReadOnlyCollection<NotIfc.IfcId>> baseCosts_10, NotIfc.Entry<NotIfc.IfcId> baseQuantity_11, NotIfc.Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_12)
      {
         var crc = new Obtevia.Crc32();
          ImportIO.Add(crc, name_3);
          ImportIO.Add(crc, description_4);
          ImportIO.Add(crc, applicableOccurrence_5);
          ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
          ImportIO.Add(crc, identification_7);
          ImportIO.Add(crc, longDescription_8);
          ImportIO.Add(crc, resourceType_9);
          ImportExtensions.Add(crc, baseCosts_10);
          ImportIO.Add(crc, baseQuantity_11);
          // The entry state is hashed first and the enum value only when the state is
          // DataEntry.Value. An unset entry therefore hashes the same whatever enum value it
          // happens to hold.
          crc.Add((byte)predefinedType_12.Data);
          if (predefinedType_12.Data == DataEntry.Value)
          {
            crc.Add((byte)predefinedType_12.Value);
          }
         return crc.Inverse;
      }
      #endregion

      #region Order change maintenance

      /// <summary>
      /// Returns no ids, so this type hooks onto no other object.
      /// </summary>
      public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
      #endregion
      #region DeepHash & DeepEquals

      /// <summary>
      /// Hands each attribute, with Database and addOns, to the deep-hash helpers instead of
      /// hashing raw ids as ComputeContentHash does. It walks the attributes in the same order as
      /// DeepEquals and then folds in the hash of this object's own add-ons.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var crc = new Obtevia.Crc32();
         ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
         ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
         ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
         ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
         ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
         ImportDeepComparison.AddDeepHash(crc, Database, LongDescription, addOns);
         ImportDeepComparison.AddDeepHash(crc, Database, ResourceType, addOns);
         ImportDeepComparison.AddDeepHash(crc, Database, BaseCosts, addOns);
         ImportDeepComparison.AddDeepHash(crc, Database, BaseQuantity, addOns);
         // Same state-then-value scheme as ComputeContentHash.
         crc.Add((byte)PredefinedType.Data);
         if (PredefinedType.Data == DataEntry.Value)
         {
            crc.Add((byte)PredefinedType.Value);
         }
      // Add-ons are looked up under this object's own id. A null dictionary or a missing key gives
      // null, which is passed on unchanged.
      List<IfcId> ownedHasPropertySets= addOns!=null && addOns.TryGetValue(IfcId,out var l) ? l : null;

         crc.Add(Database.DeepHashExpressSet(ownedHasPropertySets, addOns, true));
         return crc.Inverse;
      }

      /// <summary>
      /// Check if <i>this</i> IfcConstructionEquipmentResourceType is equal to <i>item</i>.
      /// Two elements are equal if they are of the same type and hold the same values,
      /// and they reference the same instances. Types referenced must also be equal.
      /// </summary>
      /// <param name="thisAddOns">AddOns for this instances database</param>
      /// <param name="item">The IIfcBase to compare to</param>
      /// <param name="itemAddOns">AddOns for the instance to compare to</param>
      /// <param name="callAsAddOn">True if called directly as an AddOn</param>
      /// <returns>true only if <i>this</i> is equal to <i>item</i></returns>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         // Checks stop at the first attribute that differs, following the order used in DeepHash.
         // As in SameContent, GlobalId and OwnerHistory are not compared.
         if (item == null) return false;
         if (!(item is IfcConstructionEquipmentResourceType tt)) return false;
         if (!Database.DeepEquals(Name , thisAddOns, tt.Database, tt.Name , itemAddOns)) return false;
         if (!Database.DeepEquals(Description , thisAddOns, tt.Database, tt.Description , itemAddOns)) return false;
         if (!Database.DeepEquals(ApplicableOccurrence , thisAddOns, tt.Database, tt.ApplicableOccurrence , itemAddOns)) return false;
         if (!Database.DeepEqualsExpressSet(HasPropertySets , thisAddOns, tt.Database, tt.HasPropertySets , itemAddOns)) return false;
         if (!Database.DeepEquals(Identification , thisAddOns, tt.Database, tt.Identification , itemAddOns)) return false;
         if (!Database.DeepEquals(LongDescription , thisAddOns, tt.Database, tt.LongDescription , itemAddOns)) return false;
         if (!Database.DeepEquals(ResourceType , thisAddOns, tt.Database, tt.ResourceType , itemAddOns)) return false;
         if (!Database.DeepEquals(BaseCosts , thisAddOns, tt.Database, tt.BaseCosts , itemAddOns)) return false;
         if (!Database.DeepEquals(BaseQuantity , thisAddOns, tt.Database, tt.BaseQuantity , itemAddOns)) return false;
         // The enum entry holds no reference, so plain equality is enough here.
         if (PredefinedType != tt.PredefinedType) return false;
      // Each side's add-ons come from its own dictionary under its own id, since the two objects
      // may sit in different databases with different ids.
      List<IfcId> ownedHasPropertySets= thisAddOns!=null && thisAddOns.TryGetValue(IfcId,out var l) ? l : null;

      List<IfcId> ownedtHasPropertySets= itemAddOns!=null && itemAddOns.TryGetValue(tt.IfcId,out var l2) ? l2 : null;

         // The add-on lists take part in equality, so two objects with identical attributes but
         // different add-ons are not equal.
         return Database.DeepEqualsExpressSet(ownedHasPropertySets, thisAddOns, tt.Database, ownedtHasPropertySets, itemAddOns, true);
      }

      #endregion

      #endregion
   }
}
