/*
 * Represents a cooled-beam entity stored in an IfcDatabase, adding a PredefinedType enum entry to
 * the fields the base class carries. Instances come from Spawn, from TryCooledBeamFromIfcString
 * parsing a list of field strings, or from AddCopyTo and SpawnDeepCopyTo copying into another
 * database. The public constructor computes a CRC32 content hash over every field except GlobalId
 * and OwnerHistory and then registers the object; the private constructor takes a ready hash and
 * does not register, which lets the copy code build probe objects. SameData and SameContent
 * compare raw field values, while DeepHash and DeepEquals follow references through the database
 * and include add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ImportIO = NotIfc.ImportIO;
using SharedExtensions = NotIfc.SharedExtensions;
using ImportExtensions = NotIfc.ImportExtensions;
using ImportDeepComparison = NotIfc.ImportDeepComparison;
using SharedDeepComparison = NotIfc.SharedDeepComparison;

using Obtevia;

namespace NotIfc.Ifc4
{
public sealed class IfcCooledBeam : IfcEnergyConversionDevice
{
   /// <summary>
   /// Readonly, so the object never changes after construction; UpdateWithGeometry builds a new
   /// instance instead of editing this one.
   /// </summary>
   public readonly Entry<IfcCooledBeamTypeEnum> PredefinedType;

   public override IfcClassId ClassId() { return NotIfc.Ifc4.IfcClassId.IfcCooledBeam; }

   /// <summary>
   /// The content hash is taken from name through predefined type only, so two beams differing just
   /// in GlobalId or OwnerHistory get the same hash.
   /// </summary>
   public IfcCooledBeam(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCooledBeamTypeEnum> predefinedType_9)
       : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
   {
       // Registration runs after the chained private constructor has assigned PredefinedType, so
       // the object is complete when the database sees it.
       AddToDatabase();
   }

   /// <summary>
   /// Takes a precomputed hash and does not call AddToDatabase; SpawnDeepCopyTo relies on this to
   /// build an unregistered probe with a null database and to register the real copy itself.
   /// </summary>
   private IfcCooledBeam(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCooledBeamTypeEnum> predefinedType_9, uint contentHash)
       : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
   {
       PredefinedType = predefinedType_9;
   }

   public static IfcCooledBeam Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCooledBeamTypeEnum> predefinedType_9)
   {
       // A GUID already present in the database is refused with an exception rather than creating
       // a second object with the same GlobalId.
       if (db.GetIfcIdForGuid(globalId_1).HasValue)
       {
           throw new Exception("IfcCooledBeam.Spawn : database already contains guid " + globalId_1.IfcGuid);
       }

       // The new id is one past the current maximum, e.g. a maximum of 57 gives 58; the public
       // constructor then adds the object to db.
       return new IfcCooledBeam(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
   }

   /// <summary>
   /// Reads fields from index 1 onward; index 0 is not read here because the GlobalId arrives
   /// already parsed. Each field that fails to parse logs an error, sets success to false and falls
   /// back to a Null entry, so an object is always returned even when success is false.
   /// </summary>
   public static (bool, IfcBase) TryCooledBeamFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
   {
       bool success = true;
       string str;

       // A list shorter than the field count yields "$" for the missing positions instead of an
       // index error, e.g. a list of 5 items gives "$" for indices 5 to 8.
       str = 1 < data.Count ? data[1] : "$";
       Entry<IfcId> ownerHistory_2;
       if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
       {
           success = false;
           Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
           ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
       }

       str = 2 < data.Count ? data[2] : "$";
       Entry<IfcId> name_3;
       if (!ImportIO.TryFromIfcString(str, out name_3))
       {
           success = false;
           Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
           name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
       }

       str = 3 < data.Count ? data[3] : "$";
       Entry<IfcId> description_4;
       if (!ImportIO.TryFromIfcString(str, out description_4))
       {
           success = false;
           Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
           description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
       }

       str = 4 < data.Count ? data[4] : "$";
       Entry<IfcId> objectType_5;
       if (!ImportIO.TryFromIfcString(str, out objectType_5))
       {
           success = false;
           Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
           objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
       }

       str = 5 < data.Count ? data[5] : "$";
       Entry<IfcId> objectPlacement_6;
       if (!ImportIO.TryFromIfcString(str, out objectPlacement_6))
       {
           success = false;
           Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
           objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
       }

       str = 6 < data.Count ? data[6] : "$";
       Entry<IfcId> representation_7;
       if (!ImportIO.TryFromIfcString(str, out representation_7))
       {
           success = false;
           Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
           representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
       }

       str = 7 < data.Count ? data[7] : "$";
       Entry<IfcId> tag_8;
       if (!ImportIO.TryFromIfcString(str, out tag_8))
       {
           success = false;
           Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
           tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
       }

       str = 8 < data.Count ? data[8] : "$";
       Entry<IfcCooledBeamTypeEnum> predefinedType_9;
       // The enum field has its own parser overload and, on failure, falls back to
       // IfcCooledBeamTypeEnum.NULL rather than IfcId.Null.
       if (!ImportIO.TryFromIfcString(str, out predefinedType_9))
       {
           success = false;
           Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcCooledBeamTypeEnum> from " + str);
           predefinedType_9 = new Entry<IfcCooledBeamTypeEnum>(DataEntry.Null, IfcCooledBeamTypeEnum.NULL);
       }

       // Goes through the public constructor, so the object is added to the database whether or
       // not every field parsed.
       return (success, new IfcCooledBeam(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
   }

   /// <summary>
   /// Writes fields in the same order the parser reads them; Name, Description, ObjectType and Tag
   /// go through SelectToIfcString with the database, while OwnerHistory, ObjectPlacement and
   /// Representation are written directly.
   /// </summary>
   public override string ToString()
   {
       return ImportIO.ToIfcString(IfcId) + "= IFCCOOLEDBEAM(" +
           global::ImportIO.ToIfcString(GlobalId) + "," +
           ImportIO.ToIfcString(OwnerHistory) + "," +
           ImportIO.SelectToIfcString(Name, Database) + "," +
           ImportIO.SelectToIfcString(Description, Database) + "," +
           ImportIO.SelectToIfcString(ObjectType, Database) + "," +
           ImportIO.ToIfcString(ObjectPlacement) + "," +
           ImportIO.ToIfcString(Representation) + "," +
           ImportIO.SelectToIfcString(Tag, Database) + "," +
           ImportIO.ToIfcString(PredefinedType) + ");";
   }

   /// <summary>
   /// Keeps the same IfcId and every other field; a null id becomes an entry marked DataEntry.Null,
   /// any other id an entry marked DataEntry.Value, and the public constructor recomputes the hash
   /// from the new placement and representation.
   /// </summary>
   public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
   {
       return new IfcCooledBeam(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
   }

   // Returns all ids referenced by this object
   public override IEnumerable<IfcId> ReferencedIfcIds()
   {
       // PredefinedType is an enum, not a reference, so this class adds no ids to those the base
       // reports.
       return base.ReferencedIfcIds();
   }

   /// <summary>
   /// Every id-valued field is translated through map, while GlobalId and PredefinedType are
   /// carried over unchanged; the public constructor registers the result in other.
   /// </summary>
   public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
       IfcId id_copy = SharedExtensions.IfcIdCopy(IfcId, map);
       Entry<IfcId> ownerHistory_2_copy = ImportExtensions.IfcIdCopy(OwnerHistory, map);
       Entry<IfcId> name_3_copy = ImportExtensions.IfcIdCopy(Name, map);
       Entry<IfcId> description_4_copy = ImportExtensions.IfcIdCopy(Description, map);
       Entry<IfcId> objectType_5_copy = ImportExtensions.IfcIdCopy(ObjectType, map);
       Entry<IfcId> objectPlacement_6_copy = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
       Entry<IfcId> representation_7_copy = ImportExtensions.IfcIdCopy(Representation, map);
       Entry<IfcId> tag_8_copy = ImportExtensions.IfcIdCopy(Tag, map);

       new IfcCooledBeam(other, id_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType);
   }

   /// <summary>
   /// Does nothing if this object is already in map. Otherwise referenced objects are spawned into
   /// target first so their target ids are known, then an equivalent existing object is reused or a
   /// new one is created, and add-ons are copied after it.
   /// </summary>
   public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
   {
       if (!map.ContainsKey(IfcId))
       {
           Entry<IfcId> ownerHistory_2_copy = ImportExtensions.IfcIdSpawn(OwnerHistory, this.Database, thisAddOns, target, targetAddOns, map);
           Entry<IfcId> name_3_copy = ImportExtensions.IfcIdSpawn(Name, this.Database, thisAddOns, target, targetAddOns, map);
           Entry<IfcId> description_4_copy = ImportExtensions.IfcIdSpawn(Description, this.Database, thisAddOns, target, targetAddOns, map);
           Entry<IfcId> objectType_5_copy = ImportExtensions.IfcIdSpawn(ObjectType, this.Database, thisAddOns, target, targetAddOns, map);
           Entry<IfcId> objectPlacement_6_copy = ImportExtensions.IfcIdSpawn(ObjectPlacement, this.Database, thisAddOns, target, targetAddOns, map);
           Entry<IfcId> representation_7_copy = ImportExtensions.IfcIdSpawn(Representation, this.Database, thisAddOns, target, targetAddOns, map);
           Entry<IfcId> tag_8_copy = ImportExtensions.IfcIdSpawn(Tag, this.Database, thisAddOns, target, targetAddOns, map);
           // Keeps the source GUID unless target already uses it, in which case a fresh one is
           // taken from target.
           QGuid globalId_1_copy = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

           // Object copying
           {
               // Hashed from the translated references, the same inputs the public constructor
               // would hash, so the probe and any stored match share one hash.
               uint objectHash = ComputeContentHash(name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType);

               // The probe uses the private constructor with a null database and a Null id, so it
               // is never registered; it only serves to look up candidates in target.
               var copyOptions = target.ExistingIfcId(new IfcCooledBeam(null, IfcId.Null, globalId_1_copy, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType, objectHash));

               if (copyOptions != null)
               {
                   // Candidates are tried in ascending id order, so when several are equivalent
                   // the lowest id is always the one reused.
                   foreach (IfcId existingId in copyOptions.OrderBy(x => x.Id))
                   {
                       var copyOption = (IfcCooledBeam)target.GetObject(existingId);
                       // DeepEquals compares this source object against a target object, each
                       // resolved through its own database and add-on dictionary.
                       if (DeepEquals(thisAddOns, copyOption, targetAddOns, false))
                       {
                           // Recording the mapping before returning lets later references to this
                           // object resolve to the reused one instead of spawning again.
                           map.Add(IfcId, existingId);
                           return;
                       }
                   }
               }

               // Built through the private constructor with the hash already computed, so it must
               // be registered explicitly on the next line.
               IfcCooledBeam copy = new IfcCooledBeam(target, (new IfcId(target.MaxIfcId() + 1)), globalId_1_copy, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType, objectHash);
               copy.AddToDatabase();
               // The mapping is stored before add-ons are copied, so add-ons that look this object
               // up through map find the new id.
               map.Add(IfcId, copy.IfcId);

               // Add-on copying
               List<IfcId> thisAddOnIds;
               // Add-ons are copied only when the source dictionary has a non-null list for this
               // id; ids that no longer resolve to an object are skipped by the null filter.
               if (thisAddOns.TryGetValue(IfcId, out thisAddOnIds)) if (thisAddOnIds != null)
               {
                   foreach (IfcBase addOn in thisAddOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                   {
                       addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                   }
               }
           }

       }
   }

   /// <summary>
   /// Empty: a cooled beam has nothing of its own to copy when hooked to another object, matching
   /// AddOnTo returning no hooks.
   /// </summary>
   public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
   {
   }

   /// <summary>
   /// Requires equal GlobalId and OwnerHistory before checking the remaining fields; references are
   /// compared as entries, not followed.
   /// </summary>
   public override bool SameData(IIfcBase item)
   {
       if (item != null)
       {
           IfcCooledBeam other = item as IfcCooledBeam;
           if (other != null && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
           {
               return SameContent(other);
           }
       }
       return false;
   }

   public override bool SameContent(IIfcBase item)
   {
       if (item != null)
       {
           IfcCooledBeam other = item as IfcCooledBeam;
           // Covers exactly the fields used by ComputeContentHash, so GlobalId and OwnerHistory
           // play no part here.
           if (other != null && Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag)
           {
               return PredefinedType == other.PredefinedType;
           }
       }
       return false;
   }

   /// <summary>
   /// Fields are fed in a fixed order, so the same values always give the same hash.
   /// </summary>
   private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCooledBeamTypeEnum> predefinedType_9)
   {
       Obtevia.Crc32 crc = new Obtevia.Crc32();
       ImportIO.Add(crc, name_3);
       ImportIO.Add(crc, description_4);
       ImportIO.Add(crc, objectType_5);
       ImportIO.Add(crc, objectPlacement_6);
       ImportIO.Add(crc, representation_7);
       ImportIO.Add(crc, tag_8);
       // The Data flag byte is always added but the enum value only when Data is Value, so a Null
       // entry hashes differently from every real value and its stored value is ignored.
       crc.Add((byte)predefinedType_9.Data);
       if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);

       return crc.Inverse;
   }

   /// <summary>
   /// A cooled beam does not attach itself to other objects, so it lists no hook targets.
   /// </summary>
   public override IEnumerable<IfcId> AddOnTo()
   {
       return Enumerable.Empty<IfcId>();
   }


   // Returns a hash of the object
   public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
   {
       // Hashes what the references point to, via the database, rather than raw ids, so equivalent
       // objects in different databases can hash alike; GlobalId and OwnerHistory are left out, as
       // in the content hash.
       Obtevia.Crc32 crc = new Obtevia.Crc32();

       // Local content
       ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
       ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
       ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
       ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
       ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
       ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
       crc.Add((byte)PredefinedType.Data);
       if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);

       // AddOn content
       List<IfcId> thisAddOns;
       // A missing dictionary or a missing entry both give a null list, which is passed on as is.
       if (addOns == null || !addOns.TryGetValue(IfcId, out thisAddOns)) thisAddOns = null;

       // The add-on hash is added as a single value after the local fields.
       crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

       return crc.Inverse;
   }

   // Returns true if items contents are the same, thisAddOns is item's addons and itemAddOns its addons
   public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
   {
       // Checks the same fields as DeepHash, returning false at the first difference, and then
       // compares add-ons.
       if (item == null) return false;

       IfcCooledBeam other = item as IfcCooledBeam;
       if (other == null) return false;

       // Local content
       if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
       if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
       if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
       if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
       if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
       if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
       // The enum is compared directly, since it holds no reference to resolve.
       if (PredefinedType != other.PredefinedType) return false;

       // AddOn content
       List<IfcId> myAddOns;
       // Each side's add-ons are looked up in its own dictionary under its own id, since the two
       // objects may sit in different databases.
       if (thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out myAddOns)) myAddOns = null;

       List<IfcId> otherAddOns;
       if (itemAddOns == null || !itemAddOns.TryGetValue(other.IfcId, out otherAddOns)) otherAddOns = null;

       // Add-ons are compared as collections using each side's database and dictionary; a null
       // list on either side is passed through unchanged.
       if (!SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true)) return false;

       return true;
   }
}

}
