// ***** Generated file by QIfcGenerator tool *****



namespace NotIfc.Ifc4
{
  using System;
  using System.Linq;
  using System.Text;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using NotImplementedException = System.NotImplementedException;
  using Message = Obtevia.Messages;
  using static NotIfc.ImportIO;

  using System.CodeDom.Compiler;

  /// <summary>
  /// Reference:
  /// http://www.buildingsmart-tech.org/ifc/IFC4/Add2/html/schema/ifcmeasureresource/lexical/ifcmaterialprofileset.htm
  /// </summary>
  [GeneratedCode("QIfcGenerator", "1.0.0.0")]
  public sealed class IfcMaterialProfileSet : IfcMaterialDefinition, IMaterialProfileSet
  {
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    public readonly Entry<ReadOnlyCollection<IfcId>> MaterialProfiles;
    public readonly Entry<IfcId> CompositeProfile;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcMaterialProfileSet;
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

    public IEnumerable<IMaterialProfile> GetMaterialProfiles
    {
      get
      {
        if (MaterialProfiles.Data != DataEntry.Value) return null;
        return MaterialProfiles.Value.Select(Database.GetObject).OfType<IMaterialProfile>();
      }
    }

    public IfcMaterialProfileSet(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> materialProfiles_3, Entry<IfcId> compositeProfile_4) : this(database, id, name_1, description_2, materialProfiles_3, compositeProfile_4, ComputeContentHash(name_1, description_2, materialProfiles_3, compositeProfile_4)) {
      AddToDatabase();
    }

    private IfcMaterialProfileSet(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> materialProfiles_3, Entry<IfcId> compositeProfile_4, UInt32 contentHash) : base(database, id, contentHash) {
      Name = name_1;
      Description = description_2;
      MaterialProfiles = materialProfiles_3;
      CompositeProfile = compositeProfile_4;
    }

    public static IfcMaterialProfileSet Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> materialProfiles_3, Entry<IfcId> compositeProfile_4)
    {
      var hash = ComputeContentHash(name_1, description_2, materialProfiles_3, compositeProfile_4);
      var existing = db.ExistingIfcId(new IfcMaterialProfileSet(null, IfcId.Null, name_1, description_2, materialProfiles_3, compositeProfile_4, hash));
      if (existing != null) return db.GetObject(new IfcId(existing.Select(x => x.Id).Min())) as IfcMaterialProfileSet;

      var ret = new IfcMaterialProfileSet(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, materialProfiles_3, compositeProfile_4, hash);
      ret.AddToDatabase();
      return ret;
    }

    public static (bool, IfcBase) TryMaterialProfileSetFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
    {
      var s = string.Empty;
      var good = true;
      s = data.Count > 0 ? data[0] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { good = false; Message.Handle(Message.Type.Error, "IfcMaterialProfileSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2)) { good = false; Message.Handle(Message.Type.Error, "IfcMaterialProfileSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> materialProfiles_3)) { good = false; Message.Handle(Message.Type.Error, "IfcMaterialProfileSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); materialProfiles_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      s = data.Count > 3 ? data[3] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> compositeProfile_4)) { good = false; Message.Handle(Message.Type.Error, "IfcMaterialProfileSet " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); compositeProfile_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      var ret = new IfcMaterialProfileSet(database, id, name_1, description_2, materialProfiles_3, compositeProfile_4);
      return (good, ret);
    }

    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCMATERIALPROFILESET("
        + ImportIO.SelectToIfcString(Name, Database) + ","+ ImportIO.SelectToIfcString(Description, Database) + ","+ ImportIO.ToIfcString(MaterialProfiles) + ","+ ImportIO.ToIfcString(CompositeProfile) + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
        yield return Name.Value;
      if (Description.Data == DataEntry.Value && !Description.Value.IsNull)
        yield return Description.Value;
      if (MaterialProfiles.Data == DataEntry.Value && MaterialProfiles.Value != null)
        foreach (var opt in MaterialProfiles.Value.Where(id => !id.IsNull))
          yield return opt;
      if (CompositeProfile.Data == DataEntry.Value && !CompositeProfile.Value.IsNull)
        yield return CompositeProfile.Value;
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var name_1 = Name.IfcIdCopy(map);
      var description_2 = Description.IfcIdCopy(map);
      var materialProfiles_3 = MaterialProfiles.IfcIdCopy(map);
      var compositeProfile_4 = CompositeProfile.IfcIdCopy(map);
      new IfcMaterialProfileSet(other, id, name_1, description_2, materialProfiles_3, compositeProfile_4);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(IfcId))
      {
        var name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var materialProfiles_3 = MaterialProfiles.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var compositeProfile_4 = CompositeProfile.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        var hash = ComputeContentHash(name_1, description_2, materialProfiles_3, compositeProfile_4);
        var existings = target.ExistingIfcId(new IfcMaterialProfileSet(null, IfcId.Null, name_1, description_2, materialProfiles_3, compositeProfile_4, hash));
        if (existings != null)
        {
          foreach (var existingId in existings.OrderBy(x => x.Id))
          {
            var existing = (IfcMaterialProfileSet)target.GetObject(existingId);
            if (DeepEquals(thisAddOns, existing, targetAddOns, false))
            {
              map.Add(IfcId, existingId);
              return;
            }
          }
        }

        var item = new IfcMaterialProfileSet(target, new IfcId(target.MaxIfcId() + 1), name_1, description_2, materialProfiles_3, compositeProfile_4, hash);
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
      return (item is IfcMaterialProfileSet o
        && Name == o.Name && Description == o.Description && MaterialProfiles.ContentEquals(o.MaterialProfiles) && CompositeProfile == o.CompositeProfile
      );
    }

    static UInt32 ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> materialProfiles_3, Entry<IfcId> compositeProfile_4)
    {
      Obtevia.Crc32 hash = new Obtevia.Crc32();
      hash.Add(name_1);
      hash.Add(description_2);
      hash.Add(materialProfiles_3);
      hash.Add(compositeProfile_4);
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
      hash.AddDeepHash(Database, MaterialProfiles, addOns);
      hash.AddDeepHash(Database, CompositeProfile, addOns);
      var aox = addOns != null && addOns.TryGetValue(IfcId, out var outerAddOn) ? outerAddOn : null;
      hash.Add(Database.DeepHashExpressSet(aox, addOns, true));

      return hash.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) return false;
      if (!(item is IfcMaterialProfileSet other)) return false;
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(MaterialProfiles, thisAddOns, other.Database, other.MaterialProfiles, itemAddOns)) return false;
      if (!Database.DeepEquals(CompositeProfile, thisAddOns, other.Database, other.CompositeProfile, itemAddOns)) return false;
      var aox = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var outerAddOn) ? outerAddOn : null;
      var otheraox = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otheraux) ? otheraux : null;
      return Database.DeepEqualsExpressSet(aox, thisAddOns, other.Database, otheraox, itemAddOns, true);
    }

  }
}
