/*
 * Stores one set of mechanical material values as a database entity: five numeric entries plus the
 * material reference inherited from the base class. It also supplies what the database needs to
 * create, parse, write, copy, deduplicate and compare these entities. Entities come into being
 * three ways. The public constructor registers itself at once, Spawn reuses an entity whose
 * content matches, and the parser builds one from positional STEP fields. The content hash is
 * handed to the base class on construction and covers every stored field, in the order SameContent
 * compares them. The entity attaches as an add-on to its material, which decides how DeepHash and
 * DeepEquals treat that reference.
 */
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3
{
  public class IfcMechanicalMaterialProperties : IfcMaterialProperties {

    /// <summary>
    /// Each Entry pairs a DataEntry state with a value. The parser stores a Null state with 0 when
    /// a field cannot be read, so check Data before trusting Value.
    /// </summary>
    public readonly Entry<double> DynamicViscosity;
    public readonly Entry<double> YoungModulus;
    public readonly Entry<double> ShearModulus;
    public readonly Entry<double> PoissonRatio;
    public readonly Entry<double> ThermalExpansionCoefficient;

    public override IfcClassId ClassId() => IfcClassId.IfcMechanicalMaterialProperties;
  #region Constructors
    /// <summary>
    /// Computes the content hash from the arguments, delegates to the protected constructor, then
    /// registers. Every call therefore adds a new entity to database even when an equal one exists;
    /// Spawn is the path that reuses one.
    /// </summary>
    public IfcMechanicalMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6)
      : this(database, id, material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, ComputeContentHash(material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6))
    { AddToDatabase(); }
    /// <summary>
    /// Stores the fields without registering. Spawn uses it to build an unregistered probe with a
    /// null database and null id. The subclass passes its own wider content hash through it to the
    /// base.
    /// </summary>
    protected IfcMechanicalMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6, uint contentHash) : base(database, id, material_1, contentHash){
      DynamicViscosity = dynamicViscosity_2;
      YoungModulus = youngModulus_3;
      ShearModulus = shearModulus_4;
      PoissonRatio = poissonRatio_5;
      ThermalExpansionCoefficient = thermalExpansionCoefficient_6;
    }

    /// <summary>
    /// Returns an existing entity with the same content when the database reports one; otherwise it
    /// creates and registers a new one.
    /// </summary>
    public static IfcMechanicalMaterialProperties Spawn(IfcDatabase db, Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6) {
      uint contentHash = ComputeContentHash(material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6);
      // The probe goes through the protected constructor, so it is never added to db;
      // ExistingIfcId only uses it for the lookup.
      var ids = db.ExistingIfcId(new IfcMechanicalMaterialProperties(null, IfcId.Null, material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, contentHash));
      if (ids != null)
        return (IfcMechanicalMaterialProperties)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
      // A new id is one past the current maximum: with MaxIfcId 41 the entity gets 42.
      // AddToDatabase is called explicitly because the protected constructor does not register.
      var r = new IfcMechanicalMaterialProperties(db, new IfcId(db.MaxIfcId()+1), material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, contentHash);
      r.AddToDatabase();
      return r;
    }
    /// <summary>
    /// Reads six positional fields in the order material, viscosity, Young modulus, shear modulus,
    /// Poisson ratio, thermal expansion. Each index beyond data.Count is read as "$", the STEP
    /// unset marker, e.g. a list of four strings leaves the last two as "$".
    /// </summary>
    public static (bool success, IfcBase item) TryMechanicalMaterialPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data) {
      string s;
      bool success = true;
      // A field that fails to parse is logged with the id and raw text, clears success and is
      // replaced by a Null entry. Parsing then continues, so every bad field in the row gets
      // reported.
      s = 0 < data.Count ? data[0] : "$"; if (!s.TryFromIfcString(out Entry<IfcId> material_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalMaterialProperties {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 1 < data.Count ? data[1] : "$"; if (!s.TryFromIfcString(out Entry<double> dynamicViscosity_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); dynamicViscosity_2 = new Entry<double>(DataEntry.Null, 0); }
      s = 2 < data.Count ? data[2] : "$"; if (!s.TryFromIfcString(out Entry<double> youngModulus_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); youngModulus_3 = new Entry<double>(DataEntry.Null, 0); }
      s = 3 < data.Count ? data[3] : "$"; if (!s.TryFromIfcString(out Entry<double> shearModulus_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); shearModulus_4 = new Entry<double>(DataEntry.Null, 0); }
      s = 4 < data.Count ? data[4] : "$"; if (!s.TryFromIfcString(out Entry<double> poissonRatio_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); poissonRatio_5 = new Entry<double>(DataEntry.Null, 0); }
      s = 5 < data.Count ? data[5] : "$"; if (!s.TryFromIfcString(out Entry<double> thermalExpansionCoefficient_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); thermalExpansionCoefficient_6 = new Entry<double>(DataEntry.Null, 0); }
      // The entity is built and registered through the public constructor even when success is
      // false, so callers receive an object whose failed fields are Null.
      return (success, new IfcMechanicalMaterialProperties(database, id, material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6));
    }
    #endregion
  #region Methods
    /// <summary>
    /// Writes the entity as one STEP data line, with fields in the same order the parser reads
    /// them.
    /// </summary>
    public override string ToString() => $"{IfcId.ToIfcString()}= IFCMECHANICALMATERIALPROPERTIES({Material.ToIfcString()},{DynamicViscosity.ToIfcString()},{YoungModulus.ToIfcString()},{ShearModulus.ToIfcString()},{PoissonRatio.ToIfcString()},{ThermalExpansionCoefficient.ToIfcString()});";
    /// <summary>
    /// The numeric entries hold no ids, so the references the base reports are the whole list.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Remaps this id and the material id through map and registers the copy in other via the
    /// public constructor. The numeric entries carry over as they are.
    /// </summary>
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var _ifcId = IfcId.IfcIdCopy(map);
      var _1 = Material.IfcIdCopy(map);
      new IfcMechanicalMaterialProperties(other, _ifcId, _1, DynamicViscosity, YoungModulus, ShearModulus, PoissonRatio, ThermalExpansionCoefficient);
    }
    public override bool SameData(IIfcBase item) => SameContent(item);
    /// <summary>
    /// The ClassId test rejects subclass instances such as the steel variant: they pass the type
    /// check but carry extra fields this comparison would ignore.
    /// </summary>
    public override bool SameContent(IIfcBase item) => item is IfcMechanicalMaterialProperties a && IfcClassId.IfcMechanicalMaterialProperties == a.ClassId() && Material == a.Material && DynamicViscosity == a.DynamicViscosity && YoungModulus == a.YoungModulus && ShearModulus == a.ShearModulus && PoissonRatio == a.PoissonRatio && ThermalExpansionCoefficient == a.ThermalExpansionCoefficient;

    /// <summary>
    /// Fields are added in constructor order and the inverse CRC is returned. A subclass with more
    /// fields supplies its own hash instead of this one.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6) {
      var h = new Obtevia.Crc32();
      h.Add(material_1);
      h.Add(dynamicViscosity_2);
      h.Add(youngModulus_3);
      h.Add(shearModulus_4);
      h.Add(poissonRatio_5);
      h.Add(thermalExpansionCoefficient_6);
      return h.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() {
      // Attaches this entity to its material: it yields the material id only when the entry holds
      // a value that is not null, otherwise nothing.
      if (Material.Data == DataEntry.Value) { var o = Material.Value; if (!o.IsNull) return new[]{ Material.Value }; }
      return System.Linq.Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
      var h = new Obtevia.Crc32();
      // When called as an add-on, the material is skipped, since that material is the owner this
      // entity hangs on (see AddOnTo). Otherwise the material is hashed deeply, with the add-on
      // map passed along.
      if (!(callAsAddOn)) { h.AddDeepHash((IfcDataStorage)Database, Material, addOns); }
      h.Add(DynamicViscosity);
      h.Add(YoungModulus);
      h.Add(ShearModulus);
      h.Add(PoissonRatio);
      h.Add(ThermalExpansionCoefficient);
      // Add-ons registered against this id are hashed as a set and mixed in last; there are none
      // if the map is null or lacks the id.
      List<IfcId>? __addOns = addOns!=null && addOns.TryGetValue(IfcId, out var _ao) ? _ao : null;
      h.Add(SharedDeepComparison.DeepHashExpressSet(Database, __addOns, addOns, true));
      return (uint)h.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
      if (item==null) { return false; }
      if (!(item is IfcMechanicalMaterialProperties a)) { return false; }
      // This is the same subclass rejection as in SameContent.
      if (IfcClassId.IfcMechanicalMaterialProperties != a.ClassId()) { return false; }
      // Mirrors DeepHash: the material is compared structurally across the two databases unless
      // this call comes from comparing that material's add-ons.
      if (!(callAsAddOn)) { if (!((ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Material, thisAddOns, (IfcDataStorage)a.Database, a.Material, itemAddOns)))) { return false; } }
      if (DynamicViscosity != a.DynamicViscosity) { return false; }
      if (YoungModulus != a.YoungModulus) { return false; }
      if (ShearModulus != a.ShearModulus) { return false; }
      if (PoissonRatio != a.PoissonRatio) { return false; }
      if (ThermalExpansionCoefficient != a.ThermalExpansionCoefficient) { return false; }
      List<IfcId>? __thisAddOns = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var _thisAO) ? _thisAO : null;
      List<IfcId>? __itemAddOns = itemAddOns!=null && itemAddOns.TryGetValue(a.IfcId, out var _itemAO) ? _itemAO : null;
      // Finally, the add-on lists found under each side's own id are compared as sets; a list
      // missing on either side is passed as null.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, __thisAddOns, thisAddOns, a.Database, __itemAddOns, itemAddOns, true);
    }
  #endregion

  }
}
