/*
 * Models a set of combustion-product values for one material: a material reference kept by the
 * IfcMaterialProperties base, plus four numeric entries. Construction, Spawn deduplication, STEP
 * parsing and copying work the same way as for the other record types. AddOnTo names the
 * referenced material, so this record acts as an add-on of that material. DeepHash and DeepEquals
 * skip the material when called as an add-on, and compare the numbers by value instead of
 * following references.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcProductsOfCombustionProperties : IfcMaterialProperties
  {
    #region Properties

    public readonly Entry<double> SpecificHeatCapacity;
    public readonly Entry<double> N20Content;
    public readonly Entry<double> COContent;
    public readonly Entry<double> CO2Content;

    public override IfcClassId ClassId() => IfcClassId.IfcProductsOfCombustionProperties;

    #endregion

    #region Constructor

    /// <summary>
    /// The public overload hashes all five fields, including the material that is passed on to the
    /// base class, and then calls AddToDatabase.
    /// </summary>
    public IfcProductsOfCombustionProperties(IfcDatabase database, IfcId id,
      Entry<IfcId> material_1,
      Entry<double> specificHeatCapacity_2,
      Entry<double> n20Content_3,
      Entry<double> cOContent_4,
      Entry<double> cO2Content_5
      ) : this(database, id,
                                          material_1, specificHeatCapacity_2,
                                          n20Content_3, cOContent_4,
                                          cO2Content_5,
                                          ComputeContentHash(
                                          material_1, specificHeatCapacity_2,
                                          n20Content_3, cOContent_4,
                                          cO2Content_5)
                                         )
    {
      AddToDatabase();
    }


    /// <summary>
    /// This overload is private because the class is sealed. It is used by the public overload, by
    /// Spawn for its probe and new record, and it does not call AddToDatabase.
    /// </summary>
    private IfcProductsOfCombustionProperties(IfcDatabase database, IfcId id,
      Entry<IfcId> material_1,
      Entry<double> specificHeatCapacity_2,
      Entry<double> n20Content_3,
      Entry<double> cOContent_4,
      Entry<double> cO2Content_5
       , uint contentHash
      ) : base(database, id, material_1, contentHash)
    {
      SpecificHeatCapacity = specificHeatCapacity_2;
      N20Content = n20Content_3;
      COContent = cOContent_4;
      CO2Content = cO2Content_5;
    }


    /// <summary>
    /// If ExistingIfcId finds equal records, the one with the lowest id is returned. Otherwise a
    /// new record gets MaxIfcId()+1 and is added. For example, with a maximum id of 40 and no
    /// match, the new record is 41.
    /// </summary>
    public static IfcProductsOfCombustionProperties Spawn(IfcDatabase db,
      Entry<IfcId> material_1,
      Entry<double> specificHeatCapacity_2,
      Entry<double> n20Content_3,
      Entry<double> cOContent_4,
      Entry<double> cO2Content_5
      )
    {
      var contentHash = ComputeContentHash(
        material_1, specificHeatCapacity_2,
                                           n20Content_3, cOContent_4,
                                           cO2Content_5
                                          );
      var existing = db.ExistingIfcId(
        new IfcProductsOfCombustionProperties(null, IfcId.Null, material_1,
                                     specificHeatCapacity_2, n20Content_3,
                                     cOContent_4, cO2Content_5, contentHash));
      if (existing != null) return (IfcProductsOfCombustionProperties)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      var s = new IfcProductsOfCombustionProperties(db, new IfcId(db.MaxIfcId() + 1),
        material_1, specificHeatCapacity_2, n20Content_3, cOContent_4,
                                           cO2Content_5,  contentHash);
      s.AddToDatabase();
      return s;
    }

    #endregion

    #region IFC

    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Create instance from IFC STEP string. ID and data section are separated.
    /// </summary>
    /// <param name="database"></param>
    /// <param name="id"></param>
    /// <param name="c"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static (bool success, IfcBase item) TryProductsOfCombustionPropertiesFromIfcString(
      IfcDatabase database, IfcId id,
      QGuid c, List<string> data)
    {
      // Each of the five positions falls back to "$" when the data list is shorter. Every failure
      // clears success, reports through Handle and substitutes a Null entry. A numeric field that
      // fails gets Null with 0 as its value, so parsing [#3, 1.2] leaves the last three fields
      // parsed from "$".
      var success = true;
      string d;
      d = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> material_1))
      {
        success = false;
        Handle(Type.Error,
          "IfcProductsOfCombustionProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
        material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      d = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(d, out Entry<double> specificHeatCapacity_2))
      {
        success = false;
        Handle(Type.Error,
          "IfcProductsOfCombustionProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + d);
        specificHeatCapacity_2 = new Entry<double>(DataEntry.Null, 0);
      }

      d = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(d, out Entry<double> n20Content_3))
      {
        success = false;
        Handle(Type.Error,
          "IfcProductsOfCombustionProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + d);
        n20Content_3 = new Entry<double>(DataEntry.Null, 0);
      }

      d = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(d, out Entry<double> cOContent_4))
      {
        success = false;
        Handle(Type.Error,
          "IfcProductsOfCombustionProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + d);
        cOContent_4 = new Entry<double>(DataEntry.Null, 0);
      }

      d = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(d, out Entry<double> cO2Content_5))
      {
        success = false;
        Handle(Type.Error,
          "IfcProductsOfCombustionProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + d);
        cO2Content_5 = new Entry<double>(DataEntry.Null, 0);
      }


      // Built through the public constructor, so the record is added to the database even when
      // success is false.
      return (success, new IfcProductsOfCombustionProperties(database, id,
        material_1, specificHeatCapacity_2, n20Content_3, cOContent_4,
        cO2Content_5));
    }

    /// <summary>
    /// Writes the material and the four numbers in attribute order as one STEP line.
    /// </summary>
    public override string ToString() =>
      ImportIO.ToIfcString(IfcId) + "= IFCPRODUCTSOFCOMBUSTIONPROPERTIES(" +
      ImportIO.ToIfcString(Material)+ "," +
      ImportIO.ToIfcString(SpecificHeatCapacity)+ "," +
      ImportIO.ToIfcString(N20Content)+ "," +
      ImportIO.ToIfcString(COContent)+ "," +
      ImportIO.ToIfcString(CO2Content)+ 
      ");";

    #endregion

    #region Methods

    /// <summary>
    /// The four numeric fields hold no references, so only the base class's references are
    /// reported.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Only the material id and this record's id are remapped. The four numeric entries are passed
    /// to the new object as they are, since they point at nothing in either database.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var newId = IfcId.IfcIdCopy(map);

      var material_1 = Material.IfcIdCopy(map);

      new IfcProductsOfCombustionProperties(other, newId, material_1, SpecificHeatCapacity,
        N20Content, COContent, CO2Content);
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    /// <summary>
    /// Compares the material reference and each numeric entry with ==. This record's own IfcId is
    /// not compared, so equal values at different ids match.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcProductsOfCombustionProperties _x)
        if (Material == _x.Material)
          if (SpecificHeatCapacity == _x.SpecificHeatCapacity)
            if (N20Content == _x.N20Content)
              if (COContent == _x.COContent)
                if (CO2Content == _x.CO2Content)
                return true;
      return false;
    }

    // ReSharper disable once InconsistentNaming
    // ReSharper disable once MergeConditionalExpression
    // ReSharper disable once RedundantNameQualifier
    private static uint ComputeContentHash(Entry<IfcId> material_1, Entry<double> specificHeatCapacity_2, Entry<double> n20Content_3, Entry<double> cOContent_4, Entry<double> cO2Content_5)
    {
      // Feeds CRC32 with the material first, then the four numbers in attribute order. That order
      // must match the constructor path, or equal records would get different hashes.
      var c = new Crc32();

      ImportIO.Add(c, material_1);

      ImportIO.Add(c, specificHeatCapacity_2);

      ImportIO.Add(c, n20Content_3);

      ImportIO.Add(c, cOContent_4);

      ImportIO.Add(c, cO2Content_5);
      return c.Inverse;
    }

    /// <summary>
    /// Returns the material id only when the material holds a value that is not a null id. An unset
    /// material yields no owner at all.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      {
        var p = Material;
        if (p.Data == DataEntry.Value)
          if (!p.Value.IsNull)
            return new[] { Material.Value };
      }

      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Compute hash that represents this EXPRESS data including its References.
    /// </summary>
    /// <param name="addOns"></param>
    /// <param name="callAsAddOn"></param>
    /// <returns></returns>
    public override uint DeepHash(
      Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // When called as an add-on, the material is left out, so hashing this record from its
      // material's side does not hash that material again. The numbers are added by value.
      var c = new Crc32();

      // IfcProductsOfCombustionProperties
      { if (!callAsAddOn) ImportDeepComparison.AddDeepHash(c, Database, Material, addOns); }

      ImportIO.Add(c, SpecificHeatCapacity);

      ImportIO.Add(c, N20Content);

      ImportIO.Add(c, COContent);

      ImportIO.Add(c, CO2Content);

      List<IfcId> l;
      // Add-ons stored under this IfcId are hashed as a set. A null dictionary or a missing key
      // gives null.
      if (addOns == null || !addOns.TryGetValue(IfcId, out l))
        l = null;
      c.Add(SharedDeepComparison.DeepHashExpressSet(Database, l, addOns, true));

      return c.Inverse;
    }
    
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, 
      bool callAsAddOn)
    {
      // Only a type check is needed here because the class is sealed. The material is compared
      // deeply only when not called as an add-on, matching DeepHash, and each numeric entry must
      // be equal by value before the add-on sets are compared.
      if (!(item is IfcProductsOfCombustionProperties _x)) return false; 

      // IfcProductsOfCombustionProperties
      if (!callAsAddOn)
      { if (!ImportDeepComparison.DeepEquals(Database, Material, thisAddOns, _x.Database, _x.Material, itemAddOns))
        return false; }
      if (SpecificHeatCapacity != _x.SpecificHeatCapacity)
        return false;
      if (N20Content != _x.N20Content)
        return false;
      if (COContent != _x.COContent)
        return false;
      if (CO2Content != _x.CO2Content)
        return false;

      List<IfcId> l;
      List<IfcId> l2;
      if (thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out l))
        l = null;
      if (itemAddOns == null || !itemAddOns.TryGetValue(_x.IfcId, out l2))
        l2 = null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, l, thisAddOns,
        _x.Database, l2, itemAddOns, true);
    }
    #endregion
  }
}
