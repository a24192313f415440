/*
 * Represents an opening element: the inherited product attributes (global id, owner history, name,
 * description, object type, placement, representation, tag) plus a predefined type. It is parsed
 * from positional text, written as a STEP-style line, and copied between databases. Spawn refuses
 * a GUID already in the database and otherwise always creates a new entity. The content hash and
 * DeepEquals ignore GlobalId and OwnerHistory, so SpawnDeepCopyTo can reuse a target element that
 * has another GUID. SameData adds those two checks on top of SameContent. HasFillings finds the
 * fill relations that point at this element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
 /// <summary>
 /// Not sealed, yet SameContent and DeepEquals demand this exact class id, so an instance of a
 /// derived class never matches.
 /// </summary>
 public class IfcOpeningElement : IfcFeatureElementSubtraction
 {
  /// <summary>
  /// Hashed as its Data byte followed by the enum byte only when a value is present.
  /// </summary>
  public readonly Entry<IfcOpeningElementTypeEnum> PredefinedType;
  public override IfcClassId ClassId()
  {
   return IfcClassId.IfcOpeningElement;
  }
  
  /// <summary>
  /// The hash leaves out GlobalId and OwnerHistory; the object registers itself once the fields are
  /// set.
  /// </summary>
  public IfcOpeningElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOpeningElementTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
  {
   AddToDatabase();
  }

  /// <summary>
  /// Does not register, so it serves for unregistered probes and lets derived classes pass their
  /// own hash.
  /// </summary>
  protected IfcOpeningElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOpeningElementTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
  {
   PredefinedType = predefinedType_9;
  }

  /// <summary>
  /// Throws if the GUID is already used; otherwise creates at MaxIfcId()+1, registered by the
  /// public constructor. No content match is attempted, unlike SpawnDeepCopyTo.
  /// </summary>
  public static IfcOpeningElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOpeningElementTypeEnum> predefinedType_9)
  {
   if (db.GetIfcIdForGuid(globalId_1) != null)
   {
    throw new Exception("IfcOpeningElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
   }
   return new IfcOpeningElement(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
  }

  /// <summary>
  /// data[0] is never read because the global id arrives as globalId_1, so attributes come from
  /// positions 1 to 8. Missing positions read as "$", failures log, clear success and fall back to
  /// null entries, and the element is built and registered regardless.
  /// </summary>
  public static (bool, IfcBase) TryOpeningElementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
  {
   bool success = true;
   var txt = 1 < data.Count ? data[1] : "$";
   if (!txt.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOpeningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   txt = 2 < data.Count ? data[2] : "$";
   if (!txt.TryFromIfcString(out Entry<IfcId> name_3))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOpeningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
    name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   txt = 3 < data.Count ? data[3] : "$";
   if (!txt.TryFromIfcString(out Entry<IfcId> description_4))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOpeningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
    description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   txt = 4 < data.Count ? data[4] : "$";
   if (!txt.TryFromIfcString(out Entry<IfcId> objectType_5))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOpeningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
    objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   txt = 5 < data.Count ? data[5] : "$";
   if (!txt.TryFromIfcString(out Entry<IfcId> objectPlacement_6))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOpeningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
    objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   txt = 6 < data.Count ? data[6] : "$";
   if (!txt.TryFromIfcString(out Entry<IfcId> representation_7))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOpeningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
    representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   txt = 7 < data.Count ? data[7] : "$";
   if (!txt.TryFromIfcString(out Entry<IfcId> tag_8))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOpeningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
    tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
   }
   txt = 8 < data.Count ? data[8] : "$";
   if (!txt.TryFromIfcString(out Entry<IfcOpeningElementTypeEnum> predefinedType_9))
   {
    success = false;
    Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOpeningElement " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcOpeningElementTypeEnum> from " + txt);
    // A failed enum parse falls back to the NULL member with a Null flag.
    predefinedType_9 = new Entry<IfcOpeningElementTypeEnum>(DataEntry.Null, IfcOpeningElementTypeEnum.NULL);
   }
   return (success, new IfcOpeningElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
  }
  
  /// <summary>
  /// Name, Description, ObjectType and Tag go through SelectToIfcString with the database, while
  /// the other references use plain ToIfcString.
  /// </summary>
  public override string ToString() { return this.IfcId.ToIfcString() + "= IFCOPENINGELEMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";  }
  
  /// <summary>
  /// Keeps the same IfcId, GUID and every other field, replacing only placement and representation.
  /// A null id becomes a Null entry, e.g. a null representationId gives Entry(DataEntry.Null,
  /// representationId). The result goes through the public constructor and so calls AddToDatabase.
  /// </summary>
  public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
  {
   return new IfcOpeningElement(Database,
                                this.IfcId,
                                this.GlobalId,
                                this.OwnerHistory,
                                this.Name,
                                this.Description,
                                this.ObjectType,
                                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                                this.Tag,
                                this.PredefinedType);
  }

  /// <summary>
  /// This class adds no reference fields, since PredefinedType is an enum, so the base set is
  /// returned as is.
  /// </summary>
  public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
  
  /// <summary>
  /// GlobalId is carried over unchanged while every reference, including OwnerHistory, is remapped
  /// through map.
  /// </summary>
  public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
  {
   var i_0 = this.IfcId.IfcIdCopy(map);
   var ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
   var name_3 = this.Name.IfcIdCopy(map);
   var description_4 = this.Description.IfcIdCopy(map);
   var objectType_5 = this.ObjectType.IfcIdCopy(map);
   var objectPlacement_6 = this.ObjectPlacement.IfcIdCopy(map);
   var representation_7 = this.Representation.IfcIdCopy(map);
   var tag_8 = this.Tag.IfcIdCopy(map);
   new IfcOpeningElement(other,i_0,this.GlobalId,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,this.PredefinedType);
  }

  public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns)
  {
   if (map.ContainsKey(this.IfcId))
   {
    // Nothing to do
   }
   else
   {
    // References, owner history included, are spawned in target first so the hash and probe below
    // use target-side ids.
    var ownerHistory_2 = this.OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var name_3 = this.Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var description_4 = this.Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var objectType_5 = this.ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var objectPlacement_6 = this.ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var representation_7 = this.Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    var tag_8 = this.Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
    // Keeps the source GUID unless target already uses it, in which case a fresh one is generated.
    // The hash and DeepEquals skip the GUID, so this choice does not affect matching.
    var globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
    var hash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
    var matchingItems = target.ExistingIfcId(new IfcOpeningElement(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash));
    if (matchingItems != null)
    {
     // The first candidate in ascending id order that DeepEquals accepts is reused, whatever its
     // GUID; no new element is then created.
     foreach (var mid in matchingItems.OrderBy(x => x.Id))
     {
      var mitem = (IfcOpeningElement)target.GetObject(mid);
      if (DeepEquals(thisAddOns, mitem, targetAddOns, false))
      {
       map.Add(IfcId,mid);
       return; // success
      }
     }
    }
    // No equal element exists in target: allocate the next id and register.
    var item = new IfcOpeningElement(target, new IfcId(target.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash);
    item.AddToDatabase();
    // Recorded before add-ons are spawned, so revisiting this source element during that step
    // finds it in map and returns at once.
    map.Add(IfcId,item.IfcId);

    // Add-ons hooked to the source id are spawned onto the new element; ids whose objects are not
    // found are skipped.
    if (thisAddOns.TryGetValue(this.IfcId,out List<IfcId> ids) && ids != null)
    {
     var addOnObjs = ids.Select(id => Database.GetObject(id)).Where(x => x!=null);
     foreach (var addOn in addOnObjs)
     {
      addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
     }
    }
   }
  }

  /// <summary>
  /// Empty body; AddOnTo also reports no hooks for this element.
  /// </summary>
  public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId)
  {
  }
  
  /// <summary>
  /// Full equality: GUID and owner history first, then the content fields through SameContent.
  /// </summary>
  public override bool SameData(IIfcBase item)
  {
   if (item == null)
   {
    return false;
   }
   var cItem = item as IfcOpeningElement;
   if (cItem == null)
   {
    return false;
   }
   if (this.GlobalId != cItem.GlobalId) { return false; }
   if (this.OwnerHistory != cItem.OwnerHistory) { return false; }
   return SameContent(cItem);
  }
  
  public override bool SameContent(IIfcBase item)
  {
   if (item == null)
   {
    return false;
   }
   var cItem = item as IfcOpeningElement;
   if (cItem == null)
   {
    return false;
   }
   // The cast above accepts subclasses; this line rejects them.
   if (IfcClassId.IfcOpeningElement != cItem.ClassId()) { return false; }
   // References are compared by id, not by the content they point to.
   if (this.Name != cItem.Name) { return false; }
   if (this.Description != cItem.Description) { return false; }
   if (this.ObjectType != cItem.ObjectType) { return false; }
   if (this.ObjectPlacement != cItem.ObjectPlacement) { return false; }
   if (this.Representation != cItem.Representation) { return false; }
   if (this.Tag != cItem.Tag) { return false; }
   if (this.PredefinedType != cItem.PredefinedType) { return false; }
   
   return true;
  }
  
  /// <summary>
  /// Two elements differing only in GlobalId or OwnerHistory get the same hash.
  /// </summary>
  static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOpeningElementTypeEnum> predefinedType_9)
  {
   var x = new Obtevia.Crc32();
   ImportIO.Add(x, name_3);
   ImportIO.Add(x, description_4);
   ImportIO.Add(x, objectType_5);
   ImportIO.Add(x, objectPlacement_6);
   ImportIO.Add(x, representation_7);
   ImportIO.Add(x, tag_8);
   // The flag byte always goes in first, so entries differing only in Data still hash apart.
   x.Add((byte)predefinedType_9.Data);
   if (predefinedType_9.Data == DataEntry.Value) x.Add((byte)predefinedType_9.Value);
   return x.Inverse;
  }
  
  public override IEnumerable<IfcId> AddOnTo()
  {
   return Enumerable.Empty<IfcId>();
  }

  /// <summary>
  /// Hashes references through the entities they point to, then folds in the add-on set for this
  /// id; GlobalId and OwnerHistory stay out, as in the content hash.
  /// </summary>
  public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
  {
   var x = new Obtevia.Crc32();
   ImportDeepComparison.AddDeepHash(x, Database, Name, addOns);
   ImportDeepComparison.AddDeepHash(x, Database, Description, addOns);
   ImportDeepComparison.AddDeepHash(x, Database, ObjectType, addOns);
   ImportDeepComparison.AddDeepHash(x, Database, ObjectPlacement, addOns);
   ImportDeepComparison.AddDeepHash(x, Database, Representation, addOns);
   ImportDeepComparison.AddDeepHash(x, Database, Tag, addOns);
   x.Add((byte)PredefinedType.Data);
   if (PredefinedType.Data == DataEntry.Value) x.Add((byte)PredefinedType.Value);
   
   List<IfcId> expr_addOns = null;
   if (addOns?.TryGetValue(this.IfcId, out var expr_ids) == true) { expr_addOns = expr_ids; }
   
   x.Add(SharedDeepComparison.DeepHashExpressSet(Database, expr_addOns, addOns, true));
   
   return x.Inverse;
  }
  
  /// <summary>
  /// Follows DeepHash's order, so elements that compare equal here also share the same inputs to
  /// DeepHash.
  /// </summary>
  public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
  {
   if (item == null)
   {
    return false;
   }
   var cItem = item as IfcOpeningElement;
   if (cItem == null)
   {
    return false;
   }
   if (IfcClassId.IfcOpeningElement != cItem.ClassId()) { return false; }
   if (ImportDeepComparison.DeepEquals(Database, this.Name, thisAddOns, cItem.Database, cItem.Name, itemAddOns) == false) { return false; }
   if (ImportDeepComparison.DeepEquals(Database, this.Description, thisAddOns, cItem.Database, cItem.Description, itemAddOns) == false) { return false; }
   if (ImportDeepComparison.DeepEquals(Database, this.ObjectType, thisAddOns, cItem.Database, cItem.ObjectType, itemAddOns) == false) { return false; }
   if (ImportDeepComparison.DeepEquals(Database, this.ObjectPlacement, thisAddOns, cItem.Database, cItem.ObjectPlacement, itemAddOns) == false) { return false; }
   if (ImportDeepComparison.DeepEquals(Database, this.Representation, thisAddOns, cItem.Database, cItem.Representation, itemAddOns) == false) { return false; }
   if (ImportDeepComparison.DeepEquals(Database, this.Tag, thisAddOns, cItem.Database, cItem.Tag, itemAddOns) == false) { return false; }
   // PredefinedType references nothing, so it is compared directly.
   if (this.PredefinedType != cItem.PredefinedType) { return false; }
   
   List<IfcId> expr_addOns;
   expr_addOns = null;
   if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var expr_ids) == true) { expr_addOns = expr_ids; }
   List<IfcId> expr_item_addOns;
   expr_item_addOns = null;
   if (itemAddOns != null && itemAddOns.TryGetValue(cItem.IfcId, out var expr_item_ids) == true) { expr_item_addOns = expr_item_ids; }
   
   if (SharedDeepComparison.DeepEqualsExpressSet(Database, expr_addOns, thisAddOns, cItem.Database, expr_item_addOns, itemAddOns, true) == false) { return false; }
   
   return true;
  }
  
  /// <summary>
  /// Scans every IfcRelFillsElement in the database and keeps those whose RelatingOpeningElement
  /// holds a value equal to this id. The Select and Where run each time the sequence is enumerated,
  /// so each access repeats the scan.
  /// </summary>
  public IEnumerable<IfcRelFillsElement> HasFillings { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelFillsElement).Select(x => (IfcRelFillsElement)x).Where(x => x.RelatingOpeningElement.Data == DataEntry.Value && x.RelatingOpeningElement.Value == this.IfcId); } }
 }
}
