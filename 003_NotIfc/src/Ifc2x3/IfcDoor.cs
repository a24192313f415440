/*
 * Models a door record that lives in an IfcDatabase, adding an overall height and width to the
 * shared building-element attributes. An instance comes from Spawn (fresh id, unique guid), from
 * TryDoorFromIfcString (attributes parsed from strings), or from AddCopyTo (ids remapped into
 * another database); each route ends in the public constructor, which computes a content hash and
 * then registers the object. ToString writes the attributes back in the order the parser reads
 * them. SameData and SameContent compare stored ids and values directly, while DeepHash and
 * DeepEquals resolve referenced entities through the database and also fold in the add-on list
 * kept for this door's IfcId.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
   public sealed class IfcDoor : IfcBuildingElement
   {
       /// <summary>
       /// Set only in the private constructor and never changed afterwards; both dimensions go into
       /// the content hash, the output string and every comparison method.
       /// </summary>
       public readonly Entry<double> OverallHeight;
       public readonly Entry<double> OverallWidth;
       public override IfcClassId ClassId(){return IfcClassId.IfcDoor;}

       /// <summary>
       /// The hash has to be computed here because it is an argument to the chained constructor;
       /// AddToDatabase runs only after that constructor's body has assigned both dimensions, so
       /// the object is complete when it is registered.
       /// </summary>
       public IfcDoor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10)
         : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10)){AddToDatabase();}



       /// <summary>
       /// Takes a precomputed hash and does not register the object; callers outside the class
       /// reach it only through the public constructor.
       /// </summary>
       private IfcDoor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10, uint contentHash)
        :base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
       {
           OverallHeight = overallHeight_9;
           OverallWidth = overallWidth_10;
       }


       /// <summary>
       /// The new id is one past the database's current largest id, so a maximum of 41 gives 42; a
       /// guid the database already knows raises an exception before anything is built.
       /// </summary>
       public static IfcDoor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10)
       {
           if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcDoor.Spawn : database already contains guid " + globalId_1.IfcGuid); }
           return new IfcDoor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10);
       }


       /// <summary>
       /// Index 0 of data is never read because the guid arrives already parsed; indexes 1 to 9 map
       /// in order to owner history through overall width. A failed field is reported, marks the
       /// result as not worked and is replaced by a null entry, so parsing carries on through the
       /// rest of the list.
       /// </summary>
       public static (bool worked, IfcBase obj) TryDoorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
       {
           bool ok = true;
           string s;
           // A list shorter than ten items is padded with "$", the STEP null marker; eight items,
           // for example, leave height and width read from "$".
           s = 1 < data.Count ? data[1] : "$";
           if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
           s = 2 < data.Count ? data[2] : "$";
           if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
           s = 3 < data.Count ? data[3] : "$";
           if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
           s = 4 < data.Count ? data[4] : "$";
           if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
           s = 5 < data.Count ? data[5] : "$";
           if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
           s = 6 < data.Count ? data[6] : "$";
           if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
           s = 7 < data.Count ? data[7] : "$";
           if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
           s = 8 < data.Count ? data[8] : "$";
           // The numeric fields fall back to a null entry holding 0 rather than a null id.
           if (!ImportIO.TryFromIfcString(s, out Entry<double> overallHeight_9)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); overallHeight_9 = new Entry<double>(DataEntry.Null, 0d); }
           s = 9 < data.Count ? data[9] : "$";
           if (!ImportIO.TryFromIfcString(s, out Entry<double> overallWidth_10)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcDoor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); overallWidth_10 = new Entry<double>(DataEntry.Null, 0d); }
           // The door is built through the public constructor and so is added to the database even
           // when worked is false.
           return (ok, new IfcDoor(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, overallHeight_9, overallWidth_10));
       }


       /// <summary>
       /// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
       /// database, while the other references are written as plain ids; the field order matches
       /// the indexes read by TryDoorFromIfcString.
       /// </summary>
       public override string ToString(){return ImportIO.ToIfcString(IfcId) + "= IFCDOOR(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(OverallHeight) + "," + ImportIO.ToIfcString(OverallWidth) + ");";}
       /// <summary>
       /// Height and width are plain numbers, so the door adds no ids beyond those the base class
       /// reports.
       /// </summary>
       public override IEnumerable<IfcId> ReferencedIfcIds(){return base.ReferencedIfcIds();}
       /// <summary>
       /// Own id and each referenced id are translated through map; GlobalId and both dimensions
       /// are copied as they are. The new door registers itself in other through its constructor,
       /// which is why nothing is returned.
       /// </summary>
       public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
       {
           var copy_id = SharedExtensions.IfcIdCopy(IfcId, map);
           Entry<IfcId> copy_5 = OwnerHistory.IfcIdCopy(map);
           Entry<IfcId> copy_6 = Name.IfcIdCopy(map);
           Entry<IfcId> copy_7 = Description.IfcIdCopy(map);
           Entry<IfcId> copy_8 = ObjectType.IfcIdCopy(map);
           Entry<IfcId> copy_9 = ObjectPlacement.IfcIdCopy(map);
           Entry<IfcId> copy_10 = Representation.IfcIdCopy(map);
           Entry<IfcId> copy_11 = Tag.IfcIdCopy(map);
           new IfcDoor(other, copy_id, GlobalId, copy_5, copy_6, copy_7, copy_8, copy_9, copy_10, copy_11, OverallHeight, OverallWidth);
       }
       /// <summary>
       /// Null, or an object that is not a door, gives false; identity fields must match before the
       /// content check is made.
       /// </summary>
       public override bool SameData(IIfcBase item)
       {
           if (item != null)
           {
               var c = item as IfcDoor;
               if (c != null)
               {
                   if ((GlobalId == c.GlobalId)&&(OwnerHistory == c.OwnerHistory)) {return SameContent(c);}
               }
           }
           return false;
       }

       /// <summary>
       /// Compares exactly the attributes fed to ComputeContentHash, so GlobalId and OwnerHistory
       /// play no part here.
       /// </summary>
       public override bool SameContent(IIfcBase item)
       {
           if (item != null)
           {
               var c = item as IfcDoor;
               if (c != null)
               {
                   if ((Name == c.Name)&&(Description == c.Description)&&(ObjectType == c.ObjectType)&&(ObjectPlacement == c.ObjectPlacement)&&(Representation == c.Representation)&&(Tag == c.Tag)&&(OverallHeight == c.OverallHeight)&&(OverallWidth == c.OverallWidth)) {return true;}
               }
           }
           return false;
       }


       /// <summary>
       /// Leaves out GlobalId and OwnerHistory, the same fields SameContent ignores; the order of
       /// the Add calls is part of the hash, so reordering them changes every stored value.
       /// </summary>
       private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> overallHeight_9, Entry<double> overallWidth_10)
       {
           var hasher = new Crc32();
           ImportIO.Add(hasher, name_3);
           ImportIO.Add(hasher, description_4);
           ImportIO.Add(hasher, objectType_5);
           ImportIO.Add(hasher, objectPlacement_6);
           ImportIO.Add(hasher, representation_7);
           ImportIO.Add(hasher, tag_8);
           ImportIO.Add(hasher, overallHeight_9);
           ImportIO.Add(hasher, overallWidth_10);
           return hasher.Inverse;
       }

       /// <summary>
       /// The door attaches itself as an add-on to no other entity.
       /// </summary>
       public sealed override IEnumerable<IfcId> AddOnTo()
       {
           return Enumerable.Empty<IfcId>();
       }

       /// <summary>
       /// The six references are hashed through the entities they point to in Database rather than
       /// by id, so equal structures under different ids hash alike; OwnerHistory and GlobalId are
       /// left out.
       /// </summary>
       public sealed override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
       {
           var hasher = new Crc32();
           ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
           ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
           ImportDeepComparison.AddDeepHash(hasher, Database, ObjectType, addOns);
           ImportDeepComparison.AddDeepHash(hasher, Database, ObjectPlacement, addOns);
           ImportDeepComparison.AddDeepHash(hasher, Database, Representation, addOns);
           ImportDeepComparison.AddDeepHash(hasher, Database, Tag, addOns);
           ImportIO.Add(hasher, OverallHeight);
           ImportIO.Add(hasher, OverallWidth);

           // With no add-on map, or no entry for this door's id, a null list is passed on to the
           // set hash.
           var s = addOns != null && addOns.TryGetValue(IfcId, out var addOnList) ? addOnList : null;
           hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, s, addOns, true));

           return hasher.Inverse;
       }

       /// <summary>
       /// Checks the same fields in the same order as DeepHash and stops at the first mismatch;
       /// each side resolves its references in its own database, so doors held in two different
       /// databases can compare equal.
       /// </summary>
       public sealed override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
       {
           if (ReferenceEquals(null, item)) { return false; }
           var c = item as IfcDoor;
           if (ReferenceEquals(null, c)) { return false; }
           if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, c.Database, c.Name, itemAddOns)) { return false;}
           if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, c.Database, c.Description, itemAddOns)) { return false;}
           if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, c.Database, c.ObjectType, itemAddOns)) { return false;}
           if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, c.Database, c.ObjectPlacement, itemAddOns)) { return false;}
           if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, c.Database, c.Representation, itemAddOns)) { return false;}
           if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, c.Database, c.Tag, itemAddOns)) { return false;}
           // The dimensions hold no references and are compared directly.
           if (OverallHeight != c.OverallHeight) { return false; }
           if (OverallWidth != c.OverallWidth) { return false; }

           // The add-on lists are looked up by each door's own id in its own map, so the two ids
           // need not be equal.
           var thisSetofreferencedby = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisList) ? thisList : null;
           var itemSetofreferencedby = itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out var itemList) ? itemList : null;
           return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSetofreferencedby, thisAddOns, c.Database, itemSetofreferencedby, itemAddOns, true);
       }
   }
}
