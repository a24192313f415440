/*
 * Models a flow meter record held in an IfcDatabase. It can be built from parsed text fields,
 * created by Spawn with a fresh id, or copied into another database, and it writes itself back out
 * as a one-line IFCFLOWMETER record. Every construction path runs through the private constructor,
 * which receives a CRC-based content hash over all attributes except GlobalId and OwnerHistory.
 * Only the public constructor and the explicit copy in SpawnDeepCopyTo call AddToDatabase.
 * Comparison works at three depths: SameContent checks attribute entries, SameData also checks
 * GlobalId and OwnerHistory, and DeepHash and DeepEquals follow references and add-on lists so
 * that SpawnDeepCopyTo can reuse an equal object in the target instead of duplicating it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;

namespace NotIfc.Ifc4
{
   public sealed class IfcFlowMeter : IfcFlowController
   {
      /// <summary>
      /// The only attribute this type adds over its base. It feeds the content hash, SameContent,
      /// DeepHash and DeepEquals, but it holds no IfcId, so the copy methods pass it through
      /// unchanged.
      /// </summary>
      public readonly Entry<IfcFlowMeterTypeEnum> PredefinedType;
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcFlowMeter;
      }
      /// <summary>
      /// Computes the content hash from every attribute except GlobalId and OwnerHistory, so two
      /// meters that differ only in GUID get the same hash. AddToDatabase runs after the private
      /// constructor has set PredefinedType, so the object is complete when it is registered.
      /// </summary>
      public IfcFlowMeter(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4.IfcFlowMeterTypeEnum> predefinedType_9)
         : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
      {
         AddToDatabase();
      }
      /// <summary>
      /// Sets the fields but does not call AddToDatabase itself. SpawnDeepCopyTo relies on this to
      /// build an unregistered probe and a copy whose registration it performs explicitly.
      /// </summary>
      private IfcFlowMeter(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4.IfcFlowMeterTypeEnum> predefinedType_9, UInt32 contentHash)
         : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
      {
         PredefinedType = predefinedType_9;
      }
      /// <summary>
      /// Rejects a GUID that the database already maps to an id, then takes the id one past the
      /// current maximum (for example, a maximum of 41 gives 42). The public constructor adds the
      /// result to db.
      /// </summary>
      public static IfcFlowMeter Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4.IfcFlowMeterTypeEnum> predefinedType_9)
      {
         if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcFlowMeter.Spawn : database already contains guid " + globalId_1.IfcGuid);
         return new IfcFlowMeter(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
      }
      /// <summary>
      /// Fields are positional: index 0 is not read because the GUID arrives already parsed, and
      /// indexes 1 to 8 map in order to ownerHistory through predefinedType. A field that fails to
      /// parse is reported through Messages, replaced by a Null entry, and clears allOk, so an
      /// object is still produced.
      /// </summary>
      public static (Boolean, IfcBase) TryFlowMeterFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
      {
         String parse;
         Boolean allOk = true;
         // A field past the end of the list is read as "$". For example, with data.Count equal to
         // 3, indexes 3 to 8 all fall back to "$".
         parse = data.Count > 1 ? data[1] : "$";
         Entry<IfcId> ownerHistory_2;
         if (!parse.TryFromIfcString(out ownerHistory_2))
         {
            allOk = false;
            Messages.Handle(Messages.Type.Error, "IfcFlowMeter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         parse = data.Count > 2 ? data[2] : "$";
         Entry<IfcId> name_3;
         if (!parse.TryFromIfcString(out name_3))
         {
            allOk = false;
            Messages.Handle(Messages.Type.Error, "IfcFlowMeter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
            name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         parse = data.Count > 3 ? data[3] : "$";
         Entry<IfcId> description_4;
         if (!parse.TryFromIfcString(out description_4))
         {
            allOk = false;
            Messages.Handle(Messages.Type.Error, "IfcFlowMeter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
            description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         parse = data.Count > 4 ? data[4] : "$";
         Entry<IfcId> objectType_5;
         if (!parse.TryFromIfcString(out objectType_5))
         {
            allOk = false;
            Messages.Handle(Messages.Type.Error, "IfcFlowMeter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
            objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         parse = data.Count > 5 ? data[5] : "$";
         Entry<IfcId> objectPlacement_6;
         if (!parse.TryFromIfcString(out objectPlacement_6))
         {
            allOk = false;
            Messages.Handle(Messages.Type.Error, "IfcFlowMeter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
            objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         parse = data.Count > 6 ? data[6] : "$";
         Entry<IfcId> representation_7;
         if (!parse.TryFromIfcString(out representation_7))
         {
            allOk = false;
            Messages.Handle(Messages.Type.Error, "IfcFlowMeter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
            representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         parse = data.Count > 7 ? data[7] : "$";
         Entry<IfcId> tag_8;
         if (!parse.TryFromIfcString(out tag_8))
         {
            allOk = false;
            Messages.Handle(Messages.Type.Error, "IfcFlowMeter " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + parse);
            tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         parse = data.Count > 8 ? data[8] : "$";
         Entry<IfcFlowMeterTypeEnum> predefinedType_9;
         if (!parse.TryFromIfcString(out predefinedType_9))
         {
            allOk = false;
            Messages.Handle(Messages.Type.Error, "IfcFlowMeter " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcFlowMeterTypeEnum> from " + parse);
            // The enum field falls back to IfcFlowMeterTypeEnum.NULL under a Null data marker,
            // matching the Null-entry pattern used for the id fields above.
            predefinedType_9 = new Entry<IfcFlowMeterTypeEnum>(DataEntry.Null, IfcFlowMeterTypeEnum.NULL);
         }
         // The object is built through the public constructor, and so added to the database,
         // whatever allOk holds. The flag only tells the caller whether any field had to be
         // replaced.
         return (allOk, new IfcFlowMeter(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
      }
      public override String ToString()
      {
         // Emits the fields in the same order that TryFlowMeterFromIfcString reads them. Name,
         // Description, ObjectType and Tag are written with SelectToIfcString, which also takes
         // the database; the others use ToIfcString.
         return IfcId.ToIfcString() + "= IFCFLOWMETER(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
      }
      /// <summary>
      /// Because the fields are readonly, this builds a replacement with the same IfcId and
      /// GlobalId plus the new placement and representation. Each new entry is marked Null when its
      /// id IsNull and Value otherwise. Going through the public constructor recomputes the hash
      /// and adds the new object to the database.
      /// </summary>
      public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
      {
         return new IfcFlowMeter(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
      }
      /// <summary>
      /// PredefinedType holds no id, so the base class's reference list already covers every id
      /// this type carries.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         return base.ReferencedIfcIds();
      }
      /// <summary>
      /// Translates this object's id and each id-carrying attribute through map, then builds the
      /// copy in other with the same GlobalId. Nothing is returned; the public constructor adds the
      /// copy to other.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         IfcId IfcId_2 = IfcId.IfcIdCopy(map);
         Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
         Entry<IfcId> name_3 = Name.IfcIdCopy(map);
         Entry<IfcId> description_4 = Description.IfcIdCopy(map);
         Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
         Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
         Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
         Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
         new IfcFlowMeter(other, IfcId_2, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
      }
      public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
      {
         // map also serves as a visited set. An object that has already been copied or matched is
         // skipped, so an entity referenced from several places is handled once.
         if (!map.ContainsKey(IfcId))
         {
            // Referenced entities are spawned first, so their target ids exist before the hash and
            // the probe are built from them.
            Entry<IfcId> IfcId_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> IfcId_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> IfcId_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> IfcId_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> IfcId_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> IfcId_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> IfcId_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source GUID unless the target already uses it, in which case the target
            // supplies a fresh one.
            QGuid
            guid_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            uint
            contentHash = ComputeContentHash(IfcId_3, IfcId_4, IfcId_5, IfcId_6, IfcId_7, IfcId_8, PredefinedType);
            // The probe has no database and a Null id and only carries the data and hash for
            // lookup. ExistingIfcId returns candidate ids from the target, or null when there are
            // none.
            var
            existingIds = target.ExistingIfcId(new IfcFlowMeter(null, IfcId.Null, guid_1, IfcId_2, IfcId_3, IfcId_4, IfcId_5, IfcId_6, IfcId_7, IfcId_8, PredefinedType, contentHash));
            if (existingIds != null)
            {
               // Candidates are tried in ascending id order, so the lowest matching id wins. For
               // example, if candidates 12 and 7 both match, 7 is mapped.
               var
               enumerator_1 = (from x in existingIds orderby x.Id select x).GetEnumerator();
               try
               {
                  while (enumerator_1.MoveNext())
                  {
                     var
                     existingId = enumerator_1.Current;
                     {
                        var
                        target_1 = (IfcFlowMeter)target.GetObject(existingId);
                        // Compares this object's references in its own database against the
                        // candidate's references in the target, add-on lists included. The first
                        // match is recorded in map, and no copy is made.
                        if (DeepEquals(thisAddOns, target_1, targetAddOns, false))
                        {
                           map.Add(IfcId, existingId);
                           return;
                        }
                     }
                  }
               }
               finally
               {
                  enumerator_1.Dispose();
               }
            }
            // No equal object exists, so a new one takes the id one past the target's maximum and
            // reuses the precomputed hash. The private constructor does not register it, hence the
            // explicit AddToDatabase. The mapping is recorded before the add-ons are spawned, and
            // each add-on receives copy.IfcId as its hook.
            var
            copy = new IfcFlowMeter(target, new IfcId(target.MaxIfcId() + 1), guid_1, IfcId_2, IfcId_3, IfcId_4, IfcId_5, IfcId_6, IfcId_7, IfcId_8, PredefinedType, contentHash);
            copy.AddToDatabase();
            map.Add(IfcId, copy.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds))
            {
               if (addOnIds != null)
               {
                  // Add-on ids that the source database cannot resolve to an object are filtered
                  // out as null rather than passed on.
                  var
                  enumerator_2 = (from x in (from id in addOnIds select Database.GetObject(id)) where (x != null) select x).GetEnumerator();
                  try
                  {
                     while (enumerator_2.MoveNext())
                     {
                        var
                        addOn_1 = enumerator_2.Current;
                        {
                           addOn_1.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                        }
                     }
                  }
                  finally
                  {
                     enumerator_2.Dispose();
                  }
               }
            }
         }
      }
      /// <summary>
      /// AddOnTo returns nothing for this type, so a flow meter is not treated as an add-on and
      /// there is nothing to attach when asked to spawn as one.
      /// </summary>
      public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
      {
      }
      /// <summary>
      /// Identity comes first: GlobalId and OwnerHistory must match before SameContent is
      /// consulted. A null item or one of another type yields false.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
         if (item != null)
         {
            var
            target_1 = item as IfcFlowMeter;
            if (target_1 != null)
            {
               if (GlobalId == target_1.GlobalId)
               {
                  if (OwnerHistory == target_1.OwnerHistory)
                  {
                     return SameContent(target_1);
                  }
               }
            }
         }
         return false;
      }
      /// <summary>
      /// Compares the attribute entries directly with ==, without looking up the objects they
      /// reference as DeepEquals does. GlobalId and OwnerHistory are deliberately excluded.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if (item != null)
         {
            var
            target_1 = item as IfcFlowMeter;
            if (target_1 != null)
            {
               if (Name == target_1.Name)
               {
                  if (Description == target_1.Description)
                  {
                     if (ObjectType == target_1.ObjectType)
                     {
                        if (ObjectPlacement == target_1.ObjectPlacement)
                        {
                           if (Representation == target_1.Representation)
                           {
                              if (Tag == target_1.Tag)
                              {
                                 return PredefinedType == target_1.PredefinedType;
                              }
                           }
                        }
                     }
                  }
               }
            }
         }
         return false;
      }
      /// <summary>
      /// Covers the same attributes that SameContent compares, in the same order, so objects that
      /// SameContent judges equal are fed identical inputs. GlobalId and OwnerHistory stay out so
      /// that copies with a new GUID can still match by hash.
      /// </summary>
      private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFlowMeterTypeEnum> predefinedType_9)
      {
         Crc32
         contentHash = new Crc32();
         contentHash.Add(name_3);
         contentHash.Add(description_4);
         contentHash.Add(objectType_5);
         contentHash.Add(objectPlacement_6);
         contentHash.Add(representation_7);
         contentHash.Add(tag_8);
         // The data marker byte is always added, but the enum value only when the marker is Value.
         // As a result, every Null entry hashes the same whatever value it carries.
         contentHash.Add((byte)predefinedType_9.Data);
         if (predefinedType_9.Data == DataEntry.Value) contentHash.Add((byte)predefinedType_9.Value);
         return contentHash.Inverse;
      }
      public override IEnumerable<IfcId> AddOnTo()
      {
         return Enumerable.Empty<IfcId>();
      }
      /// <summary>
      /// Referenced attributes contribute through AddDeepHash, which works with the database and
      /// addOns rather than the raw ids alone. PredefinedType is added directly. Finally, this
      /// object's own add-on list is folded in through DeepHashExpressSet.
      /// </summary>
      public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
      {
         Crc32
         hash = new Crc32();
         ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
         ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
         ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
         ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
         ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
         ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
         hash.Add((byte)PredefinedType.Data);
         if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
         // The list is null when addOns itself is null or has no entry for this object's IfcId.
         var
         addOns_1 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> selAddOn) ? selAddOn : null;
         hash.Add(Database.DeepHashExpressSet(addOns_1, addOns, true));
         return hash.Inverse;
      }
      /// <summary>
      /// Checks attributes in order and exits at the first difference. Reference attributes go
      /// through Database.DeepEquals against the other object's database, while PredefinedType is
      /// compared directly since it references nothing. Each object's add-on list is looked up by
      /// its own IfcId in its own dictionary and then compared with DeepEqualsExpressSet.
      /// </summary>
      public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
      {
         if (item == null) return false;
         var
         item_1 = item as IfcFlowMeter;
         if (item_1 == null) return false;
         if (!Database.DeepEquals(Name, thisAddOns, item_1.Database, item_1.Name, itemAddOns)) return false;
         if (!Database.DeepEquals(Description, thisAddOns, item_1.Database, item_1.Description, itemAddOns)) return false;
         if (!Database.DeepEquals(ObjectType, thisAddOns, item_1.Database, item_1.ObjectType, itemAddOns)) return false;
         if (!Database.DeepEquals(ObjectPlacement, thisAddOns, item_1.Database, item_1.ObjectPlacement, itemAddOns)) return false;
         if (!Database.DeepEquals(Representation, thisAddOns, item_1.Database, item_1.Representation, itemAddOns)) return false;
         if (!Database.DeepEquals(Tag, thisAddOns, item_1.Database, item_1.Tag, itemAddOns)) return false;
         if (PredefinedType != item_1.PredefinedType) return false;
         var
         addOns_1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> selAddOn_1) ? selAddOn_1 : null;
         var
         item_2 = itemAddOns != null && itemAddOns.TryGetValue(item_1.IfcId, out List<IfcId> selAddOn_2) ? selAddOn_2 : null;
         if (!Database.DeepEqualsExpressSet(addOns_1, thisAddOns, item_1.Database, item_2, itemAddOns, true)) return false;
         return true;
      }
   }
}
