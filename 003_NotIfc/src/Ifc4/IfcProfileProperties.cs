/*
 * Models a property set tied to one profile definition: building it, parsing it from STEP text,
 * writing it back, copying it between databases, and comparing it by content or in depth. The
 * four-argument constructor and Spawn both end in AddToDatabase. The private constructor only
 * builds an object, and Spawn and SpawnDeepCopyTo use it to make an unregistered probe for
 * ExistingIfcId. ComputeContentHash, SameContent, DeepHash and DeepEquals all cover the same four
 * fields. ProfileDefinition is also the add-on hook that AddOnTo returns, and the deep methods
 * skip it when callAsAddOn is true.
 */
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4{
  public sealed class IfcProfileProperties : IfcExtendedProperties{
    /// <summary>
    /// Reference to the profile definition. When it holds a non-null value, it is both a referenced
    /// id and the host this object attaches to as an add-on.
    /// </summary>
    public readonly Entry<IfcId> ProfileDefinition;
    /// <summary>IfcProfileProperties</summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcProfileProperties; }

    /// <summary>
    /// Computes the content hash from the four fields and registers the new object in the database,
    /// so each call adds an entry. Parsing and AddCopyTo both create objects through this
    /// constructor.
    /// </summary>
    public IfcProfileProperties(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> properties_3, Entry<IfcId> profileDefinition_4)
      : this(database, id, name_1, description_2, properties_3, profileDefinition_4, ComputeContentHash(name_1, description_2, properties_3, profileDefinition_4))
    {
      AddToDatabase();
    }
    /// <summary>
    /// Builds an object without registering it. With a null database and IfcId.Null it gives a
    /// probe object that is used only for lookups by content.
    /// </summary>
    IfcProfileProperties(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> properties_3, Entry<IfcId> profileDefinition_4, uint contentHash)
      : base(database, id, name_1, description_2, properties_3, contentHash)
    {
      ProfileDefinition = profileDefinition_4;
    }

    /// <summary>
    /// Returns an existing equal object when the database reports any, and otherwise creates one.
    /// For example, if ExistingIfcId yields ids 7 and 3, object 3 is returned; if nothing matches
    /// and MaxIfcId is 41, the new object gets id 42.
    /// </summary>
    public static IfcProfileProperties Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> properties_3, Entry<IfcId> profileDefinition_4)
    {
      var h = ComputeContentHash(name_1, description_2, properties_3, profileDefinition_4);
      var e = db.ExistingIfcId(new IfcProfileProperties(null, IfcId.Null, name_1, description_2, properties_3, profileDefinition_4, h));
      // Only the lowest matching id is used, so repeated Spawn calls with the same content return
      // the same object.
      if(e != null) { return (IfcProfileProperties)db.GetObject(new IfcId(e.Select(x => x.Id).Min())); }
      var o = new IfcProfileProperties(db, new IfcId(db.MaxIfcId()+1), name_1, description_2, properties_3, profileDefinition_4, h);
      o.AddToDatabase();
      return o;
    }

    /// <summary>
    /// Parses the four STEP attributes by position, and a position past the end of data is read as
    /// the unset token $. A field that fails to parse logs a warning, is replaced by a null entry
    /// (an empty collection for Properties) and sets success to false. The object is still built
    /// and registered through the public constructor.
    /// </summary>
    public static (bool success, IfcBase item) TryProfilePropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
    {
      var s = "$";
      var success = true;

      s = 0<data.Count ? data[0] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProfileProperties "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 1<data.Count ? data[1] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProfileProperties "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 2<data.Count ? data[2] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> properties_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProfileProperties "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);
        properties_3 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 3<data.Count ? data[3] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> profileDefinition_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProfileProperties "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s);
        profileDefinition_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcProfileProperties(database, id, name_1, description_2, properties_3, profileDefinition_4));
    }
    ///<summary>Content as IFC-SPF-string</summary>
    public override string ToString() { 
      // Writes the instance as id= IFCPROFILEPROPERTIES(...) in the same attribute order the
      // parser reads. Name and Description go through the select writer, which is given the
      // database.
      return ImportIO.ToIfcString(this.IfcId)+"= IFCPROFILEPROPERTIES("+
      ImportIO.SelectToIfcString(Name, Database)+","+ImportIO.SelectToIfcString(Description, Database)+","+ImportIO.ToIfcString(Properties)+","+ImportIO.ToIfcString(ProfileDefinition)+");"; 
    }
    /// <summary>
    /// Adds ProfileDefinition to the base references, but only when it holds a value and that value
    /// is not IfcId.Null.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach(var x in base.ReferencedIfcIds())
      {
        yield return x;
      }
      if(ProfileDefinition.Data == DataEntry.Value) { var id = ProfileDefinition.Value; if(!id.IsNull) { yield return ProfileDefinition.Value; } }
    }
    /// <summary>
    /// Recreates this object in other, with its own id and every reference translated through map.
    /// The public constructor registers the copy there.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var a = this.IfcId.IfcIdCopy(map);
      var b = Name.IfcIdCopy(map);
      var c = Description.IfcIdCopy(map);
      var d = Properties.IfcIdCopy(map);
      var e = ProfileDefinition.IfcIdCopy(map);
      new IfcProfileProperties(other, a, b, c, d, e);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // This object was already copied earlier in this run, so there is nothing more to do.
      if(map.ContainsKey(IfcId)) return;
      var ss1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss3 = Properties.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss4 = ProfileDefinition.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // Spawning the referenced objects can recurse back to this one and map it, so the check is
      // repeated before a second copy is created.
      if(map.ContainsKey(IfcId)) return;
      var h = ComputeContentHash(ss1, ss2, ss3, ss4);
      // Candidates share the content hash. Each one is confirmed with DeepEquals in ascending id
      // order, and the first full match is reused and mapped.
      var e = target.ExistingIfcId(new IfcProfileProperties(null, IfcId.Null, ss1, ss2, ss3, ss4, h));
      if(e != null)
      {
        foreach(var t in e.OrderBy(x=>x.Id))
        {
          var o = (IfcProfileProperties)target.GetObject(t);
          if(this.DeepEquals(thisAddOns, o, targetAddOns, false))
          {
            map.Add(this.IfcId, t);
            return;
          }
        }
      }
      // No match was found: create the object with the next free id, record the mapping, then copy
      // this object's own add-ons and hook them onto the new id.
      var z = new IfcProfileProperties(target, new IfcId(target.MaxIfcId()+1), ss1, ss2, ss3, ss4, h);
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
    /// Copies this object as an add-on of hookId. ProfileDefinition is replaced by the hook, Spawn
    /// reuses an equal object if target already has one, and the result is appended to targetAddOns
    /// under hookId, creating the list on first use.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      if(map.ContainsKey(IfcId)) return;
      var ss1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss3 = Properties.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var ss4 = new Entry<IfcId>(DataEntry.Value, hookId);
      var item = Spawn(target, ss1, ss2, ss3, ss4);
      map.Add(IfcId, item.IfcId);
      if(targetAddOns.TryGetValue(hookId, out List<IfcId> list)) { list.Add(item.IfcId);  } else { targetAddOns.Add(hookId, new List<IfcId> { item.IfcId });  }
    }
    /// <summary>
    /// There is no data beyond the content fields, so data equality is the same as content
    /// equality.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item)
    {
      if(item != null && item is IfcProfileProperties o)
      {
        // Properties is compared as a set of ids through ContentEqualsExpressSet, and the other
        // fields by ==. Referenced objects are not followed here, unlike in DeepEquals.
        return Name == o.Name && Description == o.Description && Properties.ContentEqualsExpressSet(o.Properties) && ProfileDefinition == o.ProfileDefinition;
      }
      return false;
    }
    /// <summary>
    /// Computes a CRC32 over the four fields in a fixed order, adding Properties through the set
    /// helper. The same inputs give the same value, which the constructors store and which travels
    /// with the probe handed to ExistingIfcId.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> properties_3, Entry<IfcId> profileDefinition_4)
    {
      var h = new Obtevia.Crc32();
      ImportIO.Add(h, name_1);
      ImportIO.Add(h, description_2);
      ImportExtensions.AddExpressSet(h, properties_3);
      ImportIO.Add(h, profileDefinition_4);
      return h.Inverse;
    }
    /// <summary>
    /// Makes this object an add-on of its profile definition when that reference is set and not
    /// null; otherwise it attaches to nothing.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      if(ProfileDefinition.Data == DataEntry.Value) { var id = ProfileDefinition.Value; if(!id.IsNull) { return new IfcId[] { ProfileDefinition.Value }; } }
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Hashes the referenced content through the database rather than the raw ids, then folds in
    /// the deep hash of this object's own add-on list. When callAsAddOn is true the
    /// ProfileDefinition hook is left out, so add-ons that differ only in their host hash alike.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var h = new Obtevia.Crc32();
      h.AddDeepHash(Database, Name, addOns);
      h.AddDeepHash(Database, Description, addOns);
      h.AddDeepHashExpressSet(Database, Properties, addOns);
      if(!callAsAddOn) { h.AddDeepHash(Database, ProfileDefinition, addOns); }
      var own = addOns!=null && addOns.TryGetValue(IfcId, out List<IfcId> ownAddOns) ? ownAddOns : null;
      h.Add(Database.DeepHashExpressSet(own, addOns, true));
      return h.Inverse;
    }
    /// <summary>
    /// Uses the same field order as DeepHash and skips ProfileDefinition in the same case. It then
    /// compares the add-on lists of both objects, each looked up under its own id in its own map.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if(item == null) { return false; }
      if(!(item is IfcProfileProperties i)) { return false; }
      if(!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) { return false; }
      if(!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) { return false; }
      if(!Database.DeepEqualsExpressSet(Properties, thisAddOns, i.Database, i.Properties, itemAddOns)) { return false; }
      if(!callAsAddOn && !Database.DeepEquals(ProfileDefinition, thisAddOns, i.Database, i.ProfileDefinition, itemAddOns)) { return false; }
      var ownA = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ownAddOnsA) ? ownAddOnsA : null;
      var ownB = itemAddOns!=null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> ownAddOnsB) ? ownAddOnsB : null;
      return Database.DeepEqualsExpressSet(ownA, thisAddOns, i.Database, ownB, itemAddOns, true);
    }
  }
}
