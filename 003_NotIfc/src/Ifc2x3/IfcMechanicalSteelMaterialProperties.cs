/*
 * Extends the mechanical material record with six more numeric entries and a list of referenced
 * relaxation entities, and repeats the full entity machinery for the wider field set. As in the
 * base class, the public constructor registers at once, Spawn reuses an entity with matching
 * content, and the parser reads positional STEP fields, thirteen here. Its own content hash over
 * all thirteen fields goes through the base's protected constructor, so the base's narrower hash
 * is not used for these objects. The relaxation ids are the only references beyond the material.
 * Reference listing, copying, hashing and comparison each add a step for them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc2x3
{
  public sealed class IfcMechanicalSteelMaterialProperties : IfcMechanicalMaterialProperties {

    /// <summary>
    /// These six numeric entries are hashed and compared by value. Like the base entries, they can
    /// be in Null state.
    /// </summary>
    public readonly Entry<double> YieldStress;
    public readonly Entry<double> UltimateStress;
    public readonly Entry<double> UltimateStrain;
    public readonly Entry<double> HardeningModule;
    public readonly Entry<double> ProportionalStress;
    public readonly Entry<double> PlasticStrain;
    /// <summary>
    /// Holds entity ids. The Entry can be Null and the list can hold null ids, which
    /// ReferencedIfcIds skips. Hashing and comparison go through the ExpressSet helpers rather than
    /// plain equality.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Relaxations;

    public override IfcClassId ClassId() => IfcClassId.IfcMechanicalSteelMaterialProperties;
  #region Constructors
    /// <summary>
    /// Registers on every call, like the base's public constructor. The hash passed on covers all
    /// thirteen fields, not just the six the base stores.
    /// </summary>
    public IfcMechanicalSteelMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6, Entry<double> yieldStress_7, Entry<double> ultimateStress_8, Entry<double> ultimateStrain_9, Entry<double> hardeningModule_10, Entry<double> proportionalStress_11, Entry<double> plasticStrain_12, Entry<ReadOnlyCollection<IfcId>> relaxations_13)
      : this(database, id, material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, yieldStress_7, ultimateStress_8, ultimateStrain_9, hardeningModule_10, proportionalStress_11, plasticStrain_12, relaxations_13, ComputeContentHash(material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, yieldStress_7, ultimateStress_8, ultimateStrain_9, hardeningModule_10, proportionalStress_11, plasticStrain_12, relaxations_13))
    { AddToDatabase(); }
    /// <summary>
    /// Reaches the base's protected constructor, so the first six fields are stored without
    /// registering. Registration is left to the public constructor or Spawn.
    /// </summary>
    private IfcMechanicalSteelMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6, Entry<double> yieldStress_7, Entry<double> ultimateStress_8, Entry<double> ultimateStrain_9, Entry<double> hardeningModule_10, Entry<double> proportionalStress_11, Entry<double> plasticStrain_12, Entry<ReadOnlyCollection<IfcId>> relaxations_13, uint contentHash) : base(database, id, material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, contentHash){
      YieldStress = yieldStress_7;
      UltimateStress = ultimateStress_8;
      UltimateStrain = ultimateStrain_9;
      HardeningModule = hardeningModule_10;
      ProportionalStress = proportionalStress_11;
      PlasticStrain = plasticStrain_12;
      Relaxations = relaxations_13;
    }

    /// <summary>
    /// Follows the same reuse-or-create flow as the base Spawn, but hashes and probes with all
    /// thirteen fields.
    /// </summary>
    public static IfcMechanicalSteelMaterialProperties Spawn(IfcDatabase db, Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6, Entry<double> yieldStress_7, Entry<double> ultimateStress_8, Entry<double> ultimateStrain_9, Entry<double> hardeningModule_10, Entry<double> proportionalStress_11, Entry<double> plasticStrain_12, Entry<ReadOnlyCollection<IfcId>> relaxations_13) {
      uint contentHash = ComputeContentHash(material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, yieldStress_7, ultimateStress_8, ultimateStrain_9, hardeningModule_10, proportionalStress_11, plasticStrain_12, relaxations_13);
      // The probe has a null database and a null id and goes through the private constructor, so
      // it never becomes part of db.
      var ids = db.ExistingIfcId(new IfcMechanicalSteelMaterialProperties(null, IfcId.Null, material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, yieldStress_7, ultimateStress_8, ultimateStrain_9, hardeningModule_10, proportionalStress_11, plasticStrain_12, relaxations_13, contentHash));
      if (ids != null)
        return (IfcMechanicalSteelMaterialProperties)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
      // The new id is MaxIfcId()+1, e.g. 42 after 41. The entity is registered explicitly because
      // the private constructor does not.
      var r = new IfcMechanicalSteelMaterialProperties(db, new IfcId(db.MaxIfcId()+1), material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, yieldStress_7, ultimateStress_8, ultimateStrain_9, hardeningModule_10, proportionalStress_11, plasticStrain_12, relaxations_13, contentHash);
      r.AddToDatabase();
      return r;
    }
    /// <summary>
    /// Reads up to thirteen positional fields; each absent index is treated as "$". For example, a
    /// row of only six strings fills the base fields and leaves all seven steel fields as "$".
    /// </summary>
    public static (bool success, IfcBase item) TryMechanicalSteelMaterialPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data) {
      string s;
      bool success = true;
      // Every field follows one pattern: on a parse failure, log the id and raw text, clear
      // success, substitute a Null entry and continue with the next field.
      s = 0 < data.Count ? data[0] : "$"; if (!s.TryFromIfcString(out Entry<IfcId> material_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 1 < data.Count ? data[1] : "$"; if (!s.TryFromIfcString(out Entry<double> dynamicViscosity_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); dynamicViscosity_2 = new Entry<double>(DataEntry.Null, 0); }
      s = 2 < data.Count ? data[2] : "$"; if (!s.TryFromIfcString(out Entry<double> youngModulus_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); youngModulus_3 = new Entry<double>(DataEntry.Null, 0); }
      s = 3 < data.Count ? data[3] : "$"; if (!s.TryFromIfcString(out Entry<double> shearModulus_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); shearModulus_4 = new Entry<double>(DataEntry.Null, 0); }
      s = 4 < data.Count ? data[4] : "$"; if (!s.TryFromIfcString(out Entry<double> poissonRatio_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); poissonRatio_5 = new Entry<double>(DataEntry.Null, 0); }
      s = 5 < data.Count ? data[5] : "$"; if (!s.TryFromIfcString(out Entry<double> thermalExpansionCoefficient_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); thermalExpansionCoefficient_6 = new Entry<double>(DataEntry.Null, 0); }
      s = 6 < data.Count ? data[6] : "$"; if (!s.TryFromIfcString(out Entry<double> yieldStress_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); yieldStress_7 = new Entry<double>(DataEntry.Null, 0); }
      s = 7 < data.Count ? data[7] : "$"; if (!s.TryFromIfcString(out Entry<double> ultimateStress_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); ultimateStress_8 = new Entry<double>(DataEntry.Null, 0); }
      s = 8 < data.Count ? data[8] : "$"; if (!s.TryFromIfcString(out Entry<double> ultimateStrain_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); ultimateStrain_9 = new Entry<double>(DataEntry.Null, 0); }
      s = 9 < data.Count ? data[9] : "$"; if (!s.TryFromIfcString(out Entry<double> hardeningModule_10)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); hardeningModule_10 = new Entry<double>(DataEntry.Null, 0); }
      s = 10 < data.Count ? data[10] : "$"; if (!s.TryFromIfcString(out Entry<double> proportionalStress_11)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); proportionalStress_11 = new Entry<double>(DataEntry.Null, 0); }
      s = 11 < data.Count ? data[11] : "$"; if (!s.TryFromIfcString(out Entry<double> plasticStrain_12)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<double> from {s}"); plasticStrain_12 = new Entry<double>(DataEntry.Null, 0); }
      // A failed relaxation list falls back to a Null entry holding ImportIO.EmptyIfcIdCollection
      // rather than a null list.
      s = 12 < data.Count ? data[12] : "$"; if (!s.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> relaxations_13)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcMechanicalSteelMaterialProperties {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}"); relaxations_13 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      // The entity is built and registered even when success is false.
      return (success, new IfcMechanicalSteelMaterialProperties(database, id, material_1, dynamicViscosity_2, youngModulus_3, shearModulus_4, poissonRatio_5, thermalExpansionCoefficient_6, yieldStress_7, ultimateStress_8, ultimateStrain_9, hardeningModule_10, proportionalStress_11, plasticStrain_12, relaxations_13));
    }
    #endregion
  #region Methods
    /// <summary>
    /// Appends the seven steel fields after the six base fields, in parser order, on one STEP line.
    /// </summary>
    public override string ToString() => $"{IfcId.ToIfcString()}= IFCMECHANICALSTEELMATERIALPROPERTIES({Material.ToIfcString()},{DynamicViscosity.ToIfcString()},{YoungModulus.ToIfcString()},{ShearModulus.ToIfcString()},{PoissonRatio.ToIfcString()},{ThermalExpansionCoefficient.ToIfcString()},{YieldStress.ToIfcString()},{UltimateStress.ToIfcString()},{UltimateStrain.ToIfcString()},{HardeningModule.ToIfcString()},{ProportionalStress.ToIfcString()},{PlasticStrain.ToIfcString()},{Relaxations.ToIfcString()});";
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // Base references come first. Relaxation ids follow only when the list is present as a
      // value, and null ids are skipped, e.g. ids 5, null, 8 add 5 and 8.
      foreach (var i in base.ReferencedIfcIds()) yield return i;
      if (Relaxations.Data == DataEntry.Value && Relaxations.Value != null) {
        foreach(var i in Relaxations.Value.Where(id => !id.IsNull)) yield return i;
      }
    }
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var _ifcId = IfcId.IfcIdCopy(map);
      var _1 = Material.IfcIdCopy(map);
      // Relaxation ids are remapped through map like the material, so the copy in other points at
      // the mapped entities. The twelve numeric entries carry over unchanged.
      var _13 = Relaxations.IfcIdCopy(map);
      new IfcMechanicalSteelMaterialProperties(other, _ifcId, _1, DynamicViscosity, YoungModulus, ShearModulus, PoissonRatio, ThermalExpansionCoefficient, YieldStress, UltimateStress, UltimateStrain, HardeningModule, ProportionalStress, PlasticStrain, _13);
    }
    public override bool SameData(IIfcBase item) => SameContent(item);
    /// <summary>
    /// No ClassId test is needed because the class is sealed, so the type check alone fixes the
    /// class. The relaxation lists are compared through ContentEqualsExpressSet, matching the
    /// AddExpressSet call in the hash.
    /// </summary>
    public override bool SameContent(IIfcBase item) => item is IfcMechanicalSteelMaterialProperties a && Material == a.Material && DynamicViscosity == a.DynamicViscosity && YoungModulus == a.YoungModulus && ShearModulus == a.ShearModulus && PoissonRatio == a.PoissonRatio && ThermalExpansionCoefficient == a.ThermalExpansionCoefficient && YieldStress == a.YieldStress && UltimateStress == a.UltimateStress && UltimateStrain == a.UltimateStrain && HardeningModule == a.HardeningModule && ProportionalStress == a.ProportionalStress && PlasticStrain == a.PlasticStrain && ImportExtensions.ContentEqualsExpressSet(Relaxations, a.Relaxations);

    /// <summary>
    /// Adds fields in constructor order. The relaxation list goes in through AddExpressSet, so hash
    /// and SameContent treat that list the same way.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> material_1, Entry<double> dynamicViscosity_2, Entry<double> youngModulus_3, Entry<double> shearModulus_4, Entry<double> poissonRatio_5, Entry<double> thermalExpansionCoefficient_6, Entry<double> yieldStress_7, Entry<double> ultimateStress_8, Entry<double> ultimateStrain_9, Entry<double> hardeningModule_10, Entry<double> proportionalStress_11, Entry<double> plasticStrain_12, Entry<ReadOnlyCollection<IfcId>> relaxations_13) {
      var h = new Obtevia.Crc32();
      h.Add(material_1);
      h.Add(dynamicViscosity_2);
      h.Add(youngModulus_3);
      h.Add(shearModulus_4);
      h.Add(poissonRatio_5);
      h.Add(thermalExpansionCoefficient_6);
      h.Add(yieldStress_7);
      h.Add(ultimateStress_8);
      h.Add(ultimateStrain_9);
      h.Add(hardeningModule_10);
      h.Add(proportionalStress_11);
      h.Add(plasticStrain_12);
      h.AddExpressSet(relaxations_13);
      return h.Inverse;
    }

    /// <summary>
    /// Behaves as in the base: the entity hangs on its material when that entry holds a value that
    /// is not null. Relaxations never make it an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      if (Material.Data == DataEntry.Value) { var o = Material.Value; if (!o.IsNull) return new[]{ Material.Value }; }
      return System.Linq.Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
      var h = new Obtevia.Crc32();
      // The material is skipped when hashing as that material's add-on, as in the base.
      // Relaxations below are always hashed, since they are referenced entities and not the owner.
      if (!(callAsAddOn)) { h.AddDeepHash((IfcDataStorage)Database, Material, addOns); }
      h.Add(DynamicViscosity);
      h.Add(YoungModulus);
      h.Add(ShearModulus);
      h.Add(PoissonRatio);
      h.Add(ThermalExpansionCoefficient);
      h.Add(YieldStress);
      h.Add(UltimateStress);
      h.Add(UltimateStrain);
      h.Add(HardeningModule);
      h.Add(ProportionalStress);
      h.Add(PlasticStrain);
      // Relaxations are hashed deeply through the set helper, with the add-on map passed on for
      // the referenced entities.
      h.AddDeepHashExpressSet(Database, Relaxations, addOns);
      // Add-ons registered against this id, or none if the map is null or lacks it, are hashed as
      // a set last.
      List<IfcId>? __addOns = addOns!=null && addOns.TryGetValue(IfcId, out var _ao) ? _ao : null;
      h.Add(SharedDeepComparison.DeepHashExpressSet(Database, __addOns, addOns, true));
      return (uint)h.Inverse;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
      if (item==null) { return false; }
      // Because the class is sealed, the type test is enough, so unlike the base no ClassId check
      // follows.
      if (!(item is IfcMechanicalSteelMaterialProperties a)) { return false; }
      // The material is compared across the two databases only when this is not an add-on
      // comparison, mirroring DeepHash.
      if (!(callAsAddOn)) { if (!((ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Material, thisAddOns, (IfcDataStorage)a.Database, a.Material, itemAddOns)))) { return false; } }
      if (DynamicViscosity != a.DynamicViscosity) { return false; }
      if (YoungModulus != a.YoungModulus) { return false; }
      if (ShearModulus != a.ShearModulus) { return false; }
      if (PoissonRatio != a.PoissonRatio) { return false; }
      if (ThermalExpansionCoefficient != a.ThermalExpansionCoefficient) { return false; }
      if (YieldStress != a.YieldStress) { return false; }
      if (UltimateStress != a.UltimateStress) { return false; }
      if (UltimateStrain != a.UltimateStrain) { return false; }
      if (HardeningModule != a.HardeningModule) { return false; }
      if (ProportionalStress != a.ProportionalStress) { return false; }
      if (PlasticStrain != a.PlasticStrain) { return false; }
      // Relaxation lists are compared structurally as sets across both databases before the add-on
      // lists are looked at.
      if (!(ImportDeepComparison.DeepEqualsExpressSet(Database, Relaxations, thisAddOns, a.Database, a.Relaxations, itemAddOns))) { return false; }
      List<IfcId>? __thisAddOns = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var _thisAO) ? _thisAO : null;
      List<IfcId>? __itemAddOns = itemAddOns!=null && itemAddOns.TryGetValue(a.IfcId, out var _itemAO) ? _itemAO : null;
      // Add-on lists found under each side's own id are compared as sets last; this runs only
      // after every earlier check has passed.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, __thisAddOns, thisAddOns, a.Database, __itemAddOns, itemAddOns, true);
    }
  #endregion

  }
}
