/*
 * Holds optional water properties, a boolean and six doubles, attached to a material reference in
 * an IfcDatabase. The properties are shared by value: Spawn hashes the content, asks the database
 * for matches through an unregistered probe instance, and returns the lowest-id match before
 * creating anything new. Parsing, ToString and copying all use the same field order, with Material
 * first. AddOnTo names the Material as the object this one attaches to. DeepHash and DeepEquals
 * leave Material out when called as an add-on and include the add-ons recorded for this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{

//ENTITY IfcWaterProperties
//SUBTYPE OF(IfcMaterialProperties);
//   IsPotable : OPTIONAL BOOLEAN;
//   Hardness : OPTIONAL IfcPositiveRatioMeasure;
//   AlkalinityConcentration : OPTIONAL IfcPositiveRatioMeasure;
//   AcidityConcentration : OPTIONAL IfcPositiveRatioMeasure;
//   ImpuritiesContent : OPTIONAL IfcPositiveRatioMeasure;
//   PHLevel : OPTIONAL IfcPHMeasure;
//   DissolvedSolidsContent : OPTIONAL IfcPositiveRatioMeasure;

  /// <summary>
  /// IfcWaterProperties
  /// </summary>
  public sealed class IfcWaterProperties : IfcMaterialProperties
  {
      /// <summary>
      /// Returns the fixed class tag for this entity kind.
      /// </summary>
      public override IfcClassId ClassId()
      { return IfcClassId.IfcWaterProperties; }
    
    /// <summary>
    /// Each field is optional, so Data records whether a value is present. The six measures are
    /// stored as plain doubles.
    /// </summary>
    public readonly Entry<bool> IsPotable;
    public readonly Entry<double> Hardness;
    public readonly Entry<double> AlkalinityConcentration;
    public readonly Entry<double> AcidityConcentration;
    public readonly Entry<double> ImpuritiesContent;
    public readonly Entry<double> PHLevel;
    public readonly Entry<double> DissolvedSolidsContent;

    /// <summary>
    /// IfcWaterProperties Constructor
    /// To be used internally when a IfcWaterProperties is created, to insure it becomes registered in the database
    /// </summary>
    public IfcWaterProperties
    (
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> material_1,
      Entry<bool> isPotable_2,
      Entry<double> hardness_3,
      Entry<double> alkalinityConcentration_4,
      Entry<double> acidityConcentration_5,
      Entry<double> impuritiesContent_6,
      Entry<double> pHLevel_7,
      Entry<double> dissolvedSolidsContent_8
    )
      : this(database, id, material_1, isPotable_2, hardness_3, alkalinityConcentration_4, acidityConcentration_5, impuritiesContent_6, pHLevel_7, dissolvedSolidsContent_8, ComputeContentHash(material_1, isPotable_2, hardness_3, alkalinityConcentration_4, acidityConcentration_5, impuritiesContent_6, pHLevel_7, dissolvedSolidsContent_8))
    {
      // Registration runs after the chained constructor has set all seven fields and the base has
      // stored the hash.
      AddToDatabase();
    }

    /// <summary>
    /// IfcWaterProperties Constructor
    /// To be used when reading from a file, in that case the database should not be automatlly changed, as it already give the correct file structure
    /// </summary>
    private IfcWaterProperties
    (
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> material_1,
      Entry<bool> isPotable_2,
      Entry<double> hardness_3,
      Entry<double> alkalinityConcentration_4,
      Entry<double> acidityConcentration_5,
      Entry<double> impuritiesContent_6,
      Entry<double> pHLevel_7,
      Entry<double> dissolvedSolidsContent_8,
      uint contentHash
    )
      : base(database, id, material_1, contentHash)
    {
      // Material and the content hash are stored by the base constructor. Only the seven value
      // fields are set here.
      IsPotable = isPotable_2;
      Hardness = hardness_3;
      AlkalinityConcentration = alkalinityConcentration_4;
      AcidityConcentration = acidityConcentration_5;
      ImpuritiesContent = impuritiesContent_6;
      PHLevel = pHLevel_7;
      DissolvedSolidsContent = dissolvedSolidsContent_8;
    }

    /// <summary>
    /// Create and add the value to the database
    /// This constructor may return an object that already exist in the database
    /// </summary>
    public static IfcWaterProperties Spawn
    (
      IfcDatabase db,
      Entry<IfcId> material_1,
      Entry<bool> isPotable_2,
      Entry<double> hardness_3,
      Entry<double> alkalinityConcentration_4,
      Entry<double> acidityConcentration_5,
      Entry<double> impuritiesContent_6,
      Entry<double> pHLevel_7,
      Entry<double> dissolvedSolidsContent_8
    )
    {
      // The hash is computed once and shared by the probe and, if none is found, by the new
      // object.
      uint hash = ComputeContentHash(material_1, isPotable_2, hardness_3, alkalinityConcentration_4, acidityConcentration_5, impuritiesContent_6, pHLevel_7, dissolvedSolidsContent_8);
      // The probe goes through the private constructor with a null database and IfcId.Null, so it
      // is never registered. It exists only so ExistingIfcId can look up matching content.
      IEnumerable<IfcId> t = db.ExistingIfcId(new IfcWaterProperties(null, IfcId.Null, material_1, isPotable_2, hardness_3, alkalinityConcentration_4, acidityConcentration_5, impuritiesContent_6, pHLevel_7, dissolvedSolidsContent_8, hash));
      if (t != null)
      {
        // When several objects match, the smallest id wins: matches 12 and 7 return object 7.
        IfcId id = new IfcId(t.Select(x => x.Id).Min());
        return (IfcWaterProperties)db.GetObject(id);
      }
      // The private constructor does not register, so AddToDatabase is called explicitly on the
      // next line. The new id is one past the current maximum.
      IfcWaterProperties p = new IfcWaterProperties(db, new IfcId(db.MaxIfcId() + 1), material_1, isPotable_2, hardness_3, alkalinityConcentration_4, acidityConcentration_5, impuritiesContent_6, pHLevel_7, dissolvedSolidsContent_8, hash);
      p.AddToDatabase();
      return p;
    }

    /// <summary>
    /// Try create a new IfcWaterProperties in the database and return true, or return false and the error message
    /// And can be used if a missing value is OK by using Entry or EntryArray<EntryObject>
    /// </summary>
    public static (bool, IfcBase) TryWaterPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      // Reading starts at index 0 with Material. A field that fails to parse clears r, reports an
      // error and falls back to a Null entry, and a short list reads its missing tail as "$".
      string str; bool r = true;
                str = data.Count > 0 ? data[0] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<IfcId> material_1))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWaterProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
                // A failed boolean falls back to a Null entry holding false.
                str = data.Count > 1 ? data[1] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<bool> isPotable_2))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWaterProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + str); isPotable_2 = new Entry<bool>(DataEntry.Null, false); }
                // A failed measure falls back to a Null entry holding 0. The same rule applies to
                // each double field below.
                str = data.Count > 2 ? data[2] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<double> hardness_3))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWaterProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str); hardness_3 = new Entry<double>(DataEntry.Null, 0
    ); }
                str = data.Count > 3 ? data[3] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<double> alkalinityConcentration_4))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWaterProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str); alkalinityConcentration_4 = new Entry<double>(DataEntry.Null, 0
    ); }
                str = data.Count > 4 ? data[4] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<double> acidityConcentration_5))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWaterProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str); acidityConcentration_5 = new Entry<double>(DataEntry.Null, 0
    ); }
                str = data.Count > 5 ? data[5] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<double> impuritiesContent_6))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWaterProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str); impuritiesContent_6 = new Entry<double>(DataEntry.Null, 0
    ); }
                str = data.Count > 6 ? data[6] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<double> pHLevel_7))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWaterProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str); pHLevel_7 = new Entry<double>(DataEntry.Null, 0
    ); }
                str = data.Count > 7 ? data[7] : "$"; if (!(ImportIO.TryFromIfcString(str, out Entry<double> dissolvedSolidsContent_8))) { r = false; Messages.Handle(Messages.Type.ERROR, "IfcWaterProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str); dissolvedSolidsContent_8 = new Entry<double>(DataEntry.Null, 0
    ); }
                // The public constructor registers the object under the file's id. There is no
                // search for existing equal content here, unlike Spawn.
                return (r, new IfcWaterProperties(database, id, material_1, isPotable_2, hardness_3, alkalinityConcentration_4, acidityConcentration_5, impuritiesContent_6, pHLevel_7, dissolvedSolidsContent_8));
    }

    /// <summary>
    /// Writes Material and the seven value fields in the order that TryWaterPropertiesFromIfcString
    /// reads them.
    /// </summary>
    public override string ToString()
    { 
      return ImportIO.ToIfcString(IfcId) + "= IFCWATERPROPERTIES("
      + ImportIO.ToIfcString(Material) + ","
      + ImportIO.ToIfcString(IsPotable) + ","
      + ImportIO.ToIfcString(Hardness) + ","
      + ImportIO.ToIfcString(AlkalinityConcentration) + ","
      + ImportIO.ToIfcString(AcidityConcentration) + ","
      + ImportIO.ToIfcString(ImpuritiesContent) + ","
      + ImportIO.ToIfcString(PHLevel) + ","
      + ImportIO.ToIfcString(DissolvedSolidsContent) + ");"; }
    
    /// <summary>
    /// The seven value fields hold no ids, so only the inherited references are reported.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() 
    { return base.ReferencedIfcIds(); }

    /// <summary>
    /// Only Material is remapped through map; the value fields are copied as they are. The public
    /// constructor registers the copy in other without checking it for equal existing content.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> newMaterial = ImportExtensions.IfcIdCopy(Material, map);
      new IfcWaterProperties(other, newId, newMaterial, IsPotable, Hardness, AlkalinityConcentration, AcidityConcentration, ImpuritiesContent, PHLevel, DissolvedSolidsContent);
    }

    /// <summary>
    /// The entity has no GlobalId or OwnerHistory, so data equality is content equality.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    /// <summary>
    /// Compares Material and all seven value fields, the same set that ComputeContentHash hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (! (item is IfcWaterProperties it)) return false;
      if (Material != it.Material) return false;
      if (IsPotable != it.IsPotable) return false;
      if (Hardness != it.Hardness) return false;
      if (AlkalinityConcentration != it.AlkalinityConcentration) return false;
      if (AcidityConcentration != it.AcidityConcentration) return false;
      if (ImpuritiesContent != it.ImpuritiesContent) return false;
      if (PHLevel != it.PHLevel) return false;
      if (DissolvedSolidsContent != it.DissolvedSolidsContent) return false;
      return true;
    }

    /// <summary>
    /// Hashes all eight fields in the order SameContent compares them, so equal content gives equal
    /// hashes. Spawn relies on this hash to find existing matches.
    /// </summary>
    private static uint ComputeContentHash
    (
    Entry<IfcId> material_1,
    Entry<bool> isPotable_2,
    Entry<double> hardness_3,
    Entry<double> alkalinityConcentration_4,
    Entry<double> acidityConcentration_5,
    Entry<double> impuritiesContent_6,
    Entry<double> pHLevel_7,
    Entry<double> dissolvedSolidsContent_8
    )
    {
      Crc32 c = new Crc32();
      ImportIO.Add(c, material_1);
      ImportIO.Add(c, isPotable_2);
      ImportIO.Add(c, hardness_3);
      ImportIO.Add(c, alkalinityConcentration_4);
      ImportIO.Add(c, acidityConcentration_5);
      ImportIO.Add(c, impuritiesContent_6);
      ImportIO.Add(c, pHLevel_7);
      ImportIO.Add(c, dissolvedSolidsContent_8);
      return c.Inverse;
    }

    /// <summary>
    /// Returns the Material id only when the entry holds a value and that id is not null; otherwise
    /// the list is empty.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      if (Material.Data == DataEntry.Value)
      {
        IfcId i1 = Material.Value;
        if (!i1.IsNull) { return new List<IfcId>() { Material.Value }; }
      }
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// When callAsAddOn is true, Material is left out of the hash. The value fields are always
    /// hashed directly because they hold no references.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 c = new Crc32();
      if (!callAsAddOn) ImportDeepComparison.AddDeepHash(c, Database, Material, addOns);
      ImportIO.Add(c, IsPotable);
      ImportIO.Add(c, Hardness);
      ImportIO.Add(c, AlkalinityConcentration);
      ImportIO.Add(c, AcidityConcentration);
      ImportIO.Add(c, ImpuritiesContent);
      ImportIO.Add(c, PHLevel);
      ImportIO.Add(c, DissolvedSolidsContent);

      List<IfcId> add;
      // With no addOns dictionary, or no entry for this IfcId, add is null and is passed on as
      // such.
      List<IfcId> addOn_2; add = ((addOns == null) || !addOns.TryGetValue(IfcId, out addOn_2)) ? null : addOn_2;
      c.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
      return c.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (! (item is IfcWaterProperties it)) return false;
      // Applies the same Material rule as DeepHash. The measures after it are compared as whole
      // entries with exact equality.
      if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, Material, thisAddOns, it.Database, it.Material, itemAddOns)) return false;
      if (IsPotable != it.IsPotable) return false;
      if (Hardness != it.Hardness) return false;
      if (AlkalinityConcentration != it.AlkalinityConcentration) return false;
      if (AcidityConcentration != it.AcidityConcentration) return false;
      if (ImpuritiesContent != it.ImpuritiesContent) return false;
      if (PHLevel != it.PHLevel) return false;
      if (DissolvedSolidsContent != it.DissolvedSolidsContent) return false;

      List<IfcId> thisAdd;
      // Each side's add-on list is looked up in its own dictionary under its own IfcId; a missing
      // dictionary or entry yields null.
      List<IfcId> thisAddOn; thisAdd = ((thisAddOns == null) || !thisAddOns.TryGetValue(IfcId, out thisAddOn)) ? null : thisAddOn;
      List<IfcId> itemAdd;
      List<IfcId> itemAddOn; itemAdd = ((itemAddOns == null) || !itemAddOns.TryGetValue(it.IfcId, out itemAddOn)) ? null : itemAddOn;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdd, thisAddOns, it.Database, itemAdd, itemAddOns, true)) return false;
      return true;
    }
  }
}
