/*
 * Models the project root entity: building it, a GUID-guarded Spawn, parsing its attributes from
 * STEP text, writing them back, copying between databases, and comparing by content or in depth.
 * The content hash and every content comparison leave out GlobalId and OwnerHistory, and only
 * SameData checks those two. As a result, projects with different GUIDs can still match as equal
 * content. SpawnDeepCopyTo reuses an equal project found in the target or creates one, taking a
 * fresh GUID when the target already holds this one. AddOnTo returns nothing and SpawnAddOnTo does
 * nothing, but the project's own add-ons are still copied.
 */
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4{
  public sealed class IfcProject : IfcContext{
    /// <summary>IfcProject</summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcProject; }

    /// <summary>
    /// Hashes every field except GlobalId and OwnerHistory, then registers the new project in the
    /// database.
    /// </summary>
    public IfcProject(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9, ComputeContentHash(name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Builds a project without registering it. SpawnDeepCopyTo passes a null database here to make
    /// a lookup probe.
    /// </summary>
    IfcProject(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9, contentHash)
    {
    }

    /// <summary>
    /// Creates a new project without looking for equal content, and throws if db already holds the
    /// GUID. For example, with MaxIfcId at 41 the project gets id 42.
    /// </summary>
    public static IfcProject Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9)
    {
      if(db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcProject.Spawn : database already contains guid "+globalId_1.IfcGuid); }
      return new IfcProject(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9);
    }

    /// <summary>
    /// Reads attributes 1 to 8 only; index 0 is skipped because the GUID arrives as globalId_1.
    /// Missing positions are read as $. Each parse failure logs a warning, substitutes a null entry
    /// (an empty collection for RepresentationContexts) and clears success. The project is still
    /// constructed and registered.
    /// </summary>
    public static (bool success, IfcBase item) TryProjectFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      var s = "$";
      var success = true;

      s = 1<data.Count ? data[1] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProject "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 2<data.Count ? data[2] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProject "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 3<data.Count ? data[3] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProject "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 4<data.Count ? data[4] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProject "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 5<data.Count ? data[5] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> longName_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProject "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
        longName_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 6<data.Count ? data[6] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> phase_7))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProject "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
        phase_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 7<data.Count ? data[7] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationContexts_8))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProject "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);
        representationContexts_8 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 8<data.Count ? data[8] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> unitsInContext_9))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProject "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
        unitsInContext_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcProject(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, phase_7, representationContexts_8, unitsInContext_9));
    }
    ///<summary>Content as IFC-SPF-string</summary>
    public override string ToString() { 
      // Writes all nine attributes in the order the parser reads them. The text-like fields go
      // through the select writer, which is given the database.
      return ImportIO.ToIfcString(this.IfcId)+"= IFCPROJECT("+
      global::ImportIO.ToIfcString(GlobalId)+","+ImportIO.ToIfcString(OwnerHistory)+","+
      ImportIO.SelectToIfcString(Name, Database)+","+ImportIO.SelectToIfcString(Description, Database)+","+ImportIO.SelectToIfcString(ObjectType, Database)+","+
      ImportIO.SelectToIfcString(LongName, Database)+","+ImportIO.SelectToIfcString(Phase, Database)+","+ImportIO.ToIfcString(RepresentationContexts)+","+ImportIO.ToIfcString(UnitsInContext)+");"; 
    }
    /// <summary>
    /// Adds no references beyond those the base reports.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Keeps the same GlobalId in other while translating every id through map. The public
    /// constructor registers the copy, and unlike Spawn it makes no GUID check.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var a = this.IfcId.IfcIdCopy(map);
      var ss1 = OwnerHistory.IfcIdCopy(map);
      var ss2 = Name.IfcIdCopy(map);
      var ss3 = Description.IfcIdCopy(map);
      var ss4 = ObjectType.IfcIdCopy(map);
      var ss5 = LongName.IfcIdCopy(map);
      var ss6 = Phase.IfcIdCopy(map);
      var ss7 = RepresentationContexts.IfcIdCopy(map);
      var ss8 = UnitsInContext.IfcIdCopy(map);
      new IfcProject(other, a, GlobalId, ss1, ss2, ss3, ss4, ss5, ss6, ss7, ss8);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // This project was already copied earlier in this run.
      if(map.ContainsKey(IfcId)) return;
      // Copies each referenced object into target first, so the new project can point at their
      // target ids.
      var ss1 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss2 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss3 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss4 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss5 = LongName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss6 = Phase.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss7 = RepresentationContexts.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss8 = UnitsInContext.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // The copy keeps its GUID unless target already uses it, in which case target supplies a new
      // one.
      var qid = target.GetIfcIdForGuid(GlobalId);
      var guid = qid.HasValue ? target.SpawnGuid() : GlobalId;
      // OwnerHistory and the GUID are not part of the hash, so a candidate can still match even
      // when its GUID differs.
      var h = ComputeContentHash(ss2, ss3, ss4, ss5, ss6, ss7, ss8);
      var e = target.ExistingIfcId(new IfcProject(null, IfcId.Null, guid, ss1, ss2, ss3, ss4, ss5, ss6, ss7, ss8, h));
      if(e != null)
      {
        // Candidates are checked in ascending id order, and the first deep match is mapped and
        // reused without creating anything.
        foreach(var t in e.OrderBy(x=>x.Id))
        {
          var o = (IfcProject)target.GetObject(t);
          if(this.DeepEquals(thisAddOns, o, targetAddOns, false))
          {
            map.Add(this.IfcId, t);
            return;
          }
        }
      }
      // No match was found: a new project with the next free id is registered and mapped, then
      // this project's own add-ons are copied onto it.
      var z = new IfcProject(target, new IfcId(target.MaxIfcId()+1), guid, ss1, ss2, ss3, ss4, ss5, ss6, ss7, ss8, h);
      z.AddToDatabase();
      map.Add(this.IfcId, z.IfcId);
      if(thisAddOns.TryGetValue(this.IfcId, out List<IfcId> list) && list!=null)
      {
        foreach(var add in list.Select(id => Database.GetObject(id)).Where(x => x != null))
        {
          add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, z.IfcId);
        }
      }
    }
    /// <summary>
    /// Does nothing and adds no mapping entry, in line with AddOnTo reporting no host for a
    /// project.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    public override bool SameData(IIfcBase item)
    {
      if(item != null && item is IfcProject o)
      {
        // Stricter than SameContent, because GlobalId and OwnerHistory must also match.
        return GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory && this.SameContent(o);
      }
      return false;
    }
    public override bool SameContent(IIfcBase item)
    {
      if(item != null && item is IfcProject o)
      {
        // RepresentationContexts is compared as a set of ids and every other field by ==. GlobalId
        // and OwnerHistory are left to SameData.
        return Name == o.Name && Description == o.Description && ObjectType == o.ObjectType && LongName == o.LongName && Phase == o.Phase && RepresentationContexts.ContentEqualsExpressSet(o.RepresentationContexts) && UnitsInContext == o.UnitsInContext;
      }
      return false;
    }
    /// <summary>
    /// Computes a CRC32 over the seven content fields in a fixed order, adding the contexts through
    /// the set helper. The GUID and owner history stay out, so equal content hashes alike across
    /// different GUIDs.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, Entry<IfcId> phase_7, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationContexts_8, Entry<IfcId> unitsInContext_9)
    {
      var h = new Obtevia.Crc32();
      ImportIO.Add(h, name_3);
      ImportIO.Add(h, description_4);
      ImportIO.Add(h, objectType_5);
      ImportIO.Add(h, longName_6);
      ImportIO.Add(h, phase_7);
      ImportExtensions.AddExpressSet(h, representationContexts_8);
      ImportIO.Add(h, unitsInContext_9);
      return h.Inverse;
    }
    /// <summary>
    /// A project hooks onto nothing, so this method never makes it an add-on of another object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Deep hash over the referenced content plus this project's own add-ons, excluding GlobalId
    /// and OwnerHistory. callAsAddOn is not consulted, because there is no hook field to skip.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var h = new Obtevia.Crc32();
      h.AddDeepHash(Database, Name, addOns);
      h.AddDeepHash(Database, Description, addOns);
      h.AddDeepHash(Database, ObjectType, addOns);
      h.AddDeepHash(Database, LongName, addOns);
      h.AddDeepHash(Database, Phase, addOns);
      h.AddDeepHashExpressSet(Database, RepresentationContexts, addOns);
      h.AddDeepHash(Database, UnitsInContext, addOns);
      var own = addOns!=null && addOns.TryGetValue(IfcId, out List<IfcId> ownAddOns) ? ownAddOns : null;
      h.Add(Database.DeepHashExpressSet(own, addOns, true));
      return h.Inverse;
    }
    /// <summary>
    /// Compares the seven content fields through the database, then the add-on lists each side
    /// holds under its own id. callAsAddOn has no effect here.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item == null) { return false; }
      if(!(item is IfcProject i)) { return false; }
      if(!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) { return false; }
      if(!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) { return false; }
      if(!Database.DeepEquals(ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) { return false; }
      if(!Database.DeepEquals(LongName, thisAddOns, i.Database, i.LongName, itemAddOns)) { return false; }
      if(!Database.DeepEquals(Phase, thisAddOns, i.Database, i.Phase, itemAddOns)) { return false; }
      if(!Database.DeepEqualsExpressSet(RepresentationContexts, thisAddOns, i.Database, i.RepresentationContexts, itemAddOns)) { return false; }
      if(!Database.DeepEquals(UnitsInContext, thisAddOns, i.Database, i.UnitsInContext, itemAddOns)) { return false; }
      var ownA = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ownAddOnsA) ? ownAddOnsA : null;
      var ownB = itemAddOns!=null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> ownAddOnsB) ? ownAddOnsB : null;
      return Database.DeepEqualsExpressSet(ownA, thisAddOns, i.Database, ownB, itemAddOns, true);
    }
  }
}
