// ***** Generated file by QIfcGenerator tool *****



namespace NotIfc.Ifc4
{
  using System;
  using System.Linq;
  using System.Text;
  using System.Collections.Generic;
  using NotImplementedException = System.NotImplementedException;
  using Message = Obtevia.Messages;
  using static NotIfc.ImportIO;

  using System.CodeDom.Compiler;

  /// <summary>
  /// Reference:
  /// http://www.buildingsmart-tech.org/ifc/IFC4/Add2/html/schema/ifcmeasureresource/lexical/ifcmaterialprofile.htm
  /// </summary>
  [GeneratedCode("QIfcGenerator", "1.0.0.0")]
  public class IfcMaterialProfile : IfcMaterialDefinition, IMaterialProfile
  {
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    public readonly Entry<IfcId> Material;
    public readonly Entry<IfcId> Profile;
    public readonly Entry<Int32> Priority;
    public readonly Entry<IfcId> Category;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcMaterialProfile;
    }

    public string GetName
    {
      get
      {
        if (Name.Data != DataEntry.Value) return null;
        return Database.GetString(Name.Value);
      }
    }

    public string GetDescription
    {
      get
      {
        if (Description.Data != DataEntry.Value) return null;
        return Database.GetString(Description.Value);
      }
    }

    public string GetCategory
    {
      get
      {
        if (Category.Data != DataEntry.Value) return null;
        return Database.GetString(Category.Value);
      }
    }

    public IMaterial GetMaterial
    {
      get
      {
        if (Material.Data != DataEntry.Value) return null;
        return Database.GetObject(Material.Value) as IMaterial;
      }
    }

    public Int32? GetPriority
    {
      get
      {
        if (Priority.Data != DataEntry.Value) return null;
        return Priority.Value;
      }
    }

    public IfcMaterialProfile(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> material_3, Entry<IfcId> profile_4, Entry<Int32> priority_5, Entry<IfcId> category_6) : this(database, id, name_1, description_2, material_3, profile_4, priority_5, category_6, ComputeContentHash(name_1, description_2, material_3, profile_4, priority_5, category_6)) {
      AddToDatabase();
    }

    protected IfcMaterialProfile(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> material_3, Entry<IfcId> profile_4, Entry<Int32> priority_5, Entry<IfcId> category_6, UInt32 contentHash) : base(database, id, contentHash) {
      Name = name_1;
      Description = description_2;
      Material = material_3;
      Profile = profile_4;
      Priority = priority_5;
      Category = category_6;
    }

    public static IfcMaterialProfile Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> material_3, Entry<IfcId> profile_4, Entry<Int32> priority_5, Entry<IfcId> category_6)
    {
      var hash = ComputeContentHash(name_1, description_2, material_3, profile_4, priority_5, category_6);
      var existing = db.ExistingIfcId(new IfcMaterialProfile(null, IfcId.Null, name_1, description_2, material_3, profile_4, priority_5, category_6, hash));
      if (existing != null) return db.GetObject(new IfcId(existing.Select(x => x.Id).Min())) as IfcMaterialProfile;

      var ret = new IfcMaterialProfile(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, material_3, profile_4, priority_5, category_6, hash);
      ret.AddToDatabase();
      return ret;
    }

    public static (bool, IfcBase) TryMaterialProfileFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
    {
      var s = string.Empty;
      var good = true;
      s = data.Count > 0 ? data[0] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { good = false; Message.Handle(Message.Type.Error, "IfcMaterialProfile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2)) { good = false; Message.Handle(Message.Type.Error, "IfcMaterialProfile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> material_3)) { good = false; Message.Handle(Message.Type.Error, "IfcMaterialProfile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); material_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 3 ? data[3] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> profile_4)) { good = false; Message.Handle(Message.Type.Error, "IfcMaterialProfile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); profile_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 4 ? data[4] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<Int32> priority_5)) { good = false; Message.Handle(Message.Type.Error, "IfcMaterialProfile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Int32> from " + s); priority_5 = new Entry<Int32>(DataEntry.Null, 0); }
      s = data.Count > 5 ? data[5] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> category_6)) { good = false; Message.Handle(Message.Type.Error, "IfcMaterialProfile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); category_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var ret = new IfcMaterialProfile(database, id, name_1, description_2, material_3, profile_4, priority_5, category_6);
      return (good, ret);
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCMATERIALPROFILE("
        + ImportIO.SelectToIfcString(Name, Database) + ","+ ImportIO.SelectToIfcString(Description, Database) + ","+ ImportIO.ToIfcString(Material) + ","+ ImportIO.ToIfcString(Profile) + ","+ ImportIO.ToIfcString(Priority) + ","+ ImportIO.SelectToIfcString(Category, Database) + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
        yield return Name.Value;
      if (Description.Data == DataEntry.Value && !Description.Value.IsNull)
        yield return Description.Value;
      if (Material.Data == DataEntry.Value && !Material.Value.IsNull)
        yield return Material.Value;
      if (Profile.Data == DataEntry.Value && !Profile.Value.IsNull)
        yield return Profile.Value;
      if (Category.Data == DataEntry.Value && !Category.Value.IsNull)
        yield return Category.Value;
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var name_1 = Name.IfcIdCopy(map);
      var description_2 = Description.IfcIdCopy(map);
      var material_3 = Material.IfcIdCopy(map);
      var profile_4 = Profile.IfcIdCopy(map);
      var category_6 = Category.IfcIdCopy(map);
      new IfcMaterialProfile(other, id, name_1, description_2, material_3, profile_4, Priority, category_6);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var material_3 = Material.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var profile_4 = Profile.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var category_6 = Category.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        var hash = ComputeContentHash(name_1, description_2, material_3, profile_4, Priority, category_6);
        var existings = target.ExistingIfcId(new IfcMaterialProfile(null, IfcId.Null, name_1, description_2, material_3, profile_4, Priority, category_6, hash));
        if (existings != null)
        {
          foreach (var existingId in existings.OrderBy(x => x.Id))
          {
            var existing = (IfcMaterialProfile)target.GetObject(existingId);
            if (DeepEquals(thisAddOns, existing, targetAddOns, false))
            {
              map.Add(IfcId, existingId);
              return;
            }
          }
        }

        var item = new IfcMaterialProfile(target, new IfcId(target.MaxIfcId() + 1), name_1, description_2, material_3, profile_4, Priority, category_6, hash);
        item.AddToDatabase(); // Content must be added before any forward references
        map.Add(IfcId, item.IfcId);

        if (thisAddOns.TryGetValue(IfcId, out List<IfcId> aox) && aox != null)
        {
          foreach (var addOn in aox.Select(id => Database.GetObject(id)).Where(x => x != null))
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
        }
      }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    public override bool SameData(IIfcBase item) => SameContent(item);

    public override bool SameContent(IIfcBase item)
    {
      return (item is IfcMaterialProfile o
        && IfcClassId.IfcMaterialProfile == o.ClassId()
        && Name == o.Name && Description == o.Description && Material == o.Material && Profile == o.Profile && Priority == o.Priority && Category == o.Category
      );
    }

    static UInt32 ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> material_3, Entry<IfcId> profile_4, Entry<Int32> priority_5, Entry<IfcId> category_6)
    {
      Obtevia.Crc32 hash = new Obtevia.Crc32();
      hash.Add(name_1);
      hash.Add(description_2);
      hash.Add(material_3);
      hash.Add(profile_4);
      hash.Add(priority_5);
      hash.Add(category_6);
      return hash.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Obtevia.Crc32 hash = new Obtevia.Crc32();
      hash.AddDeepHash(Database, Name, addOns);
      hash.AddDeepHash(Database, Description, addOns);
      hash.AddDeepHash(Database, Material, addOns);
      hash.AddDeepHash(Database, Profile, addOns);
      hash.Add(Priority);
      hash.AddDeepHash(Database, Category, addOns);
      var aox = addOns != null && addOns.TryGetValue(IfcId, out var outerAddOn) ? outerAddOn : null;
      hash.Add(Database.DeepHashExpressSet(aox, addOns, true));

      return hash.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      if (!(item is IfcMaterialProfile other)) return false;
      if (IfcClassId.IfcMaterialProfile != other.ClassId()) return false;
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(Material, thisAddOns, other.Database, other.Material, itemAddOns)) return false;
      if (!Database.DeepEquals(Profile, thisAddOns, other.Database, other.Profile, itemAddOns)) return false;
      if (Priority != other.Priority) return false;
      if (!Database.DeepEquals(Category, thisAddOns, other.Database, other.Category, itemAddOns)) return false;
      var aox = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var outerAddOn) ? outerAddOn : null;
      var otheraox = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otheraux) ? otheraux : null;
      return Database.DeepEqualsExpressSet(aox, thisAddOns, other.Database, otheraox, itemAddOns, true);
    }

    public IEnumerable<IfcMaterialProfileSet> ToMaterialProfileSet  => Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialProfileSet).Select(x => (IfcMaterialProfileSet)x).Where(x => x.MaterialProfiles.Data == DataEntry.Value && x.MaterialProfiles.Value != null && x.MaterialProfiles.Value.Contains(IfcId));

  }
}
