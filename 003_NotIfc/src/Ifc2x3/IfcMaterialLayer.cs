/*
 * Represents one material layer with a thickness and a ventilation flag, and exposes these through
 * interface getters that return defaults for unset data. Hashing, parsing, writing, copying and
 * comparison cover Material, LayerThickness and IsVentilated in that order. Only Material is an
 * id, so only it is translated on copy and followed by the deep comparison; the two values are
 * hashed and compared directly. The layer is an add-on to nothing, and ToMaterialLayerSet finds
 * the layer sets that list it by scanning every IfcMaterialLayerSet in the database.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// ENTITY MaterialLayer
  /// A layer of material of constant thickness within a material layer set.
  /// </summary>
  public sealed class IfcMaterialLayer : IfcBase, IIfcMaterialSelect, IMaterialSelect, IIfcObjectReferenceSelect, IMaterialLayer, IMaterialDefinition
  {
		/// <summary>
		/// Material that makes up the material layer.
		/// </summary>
		public readonly Entry<IfcId> Material;

		/// <summary>
		/// Thickness of the material layer.
		/// </summary>
		public readonly Entry < double > LayerThickness;

		/// <summary>
		/// Indication that the material layer is considered to be ventilated (TRUE) or not (FALSE).
		/// </summary>
		public readonly Entry<LOGICAL> IsVentilated;

      
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcMaterialLayer;
    }

    /// <summary>
    /// Returns null when Material is not in the Value state. Otherwise the object is looked up and
    /// cast with as, so an object that is not an IMaterial also gives null.
    /// </summary>
    public IMaterial? GetMaterial => (Material.Data != DataEntry.Value)? null : Database.GetObject(Material.Value) as IMaterial;

    /// <summary>
    /// An unset or Null thickness reads as 0.0, which looks the same as a stored zero.
    /// </summary>
    public double GetLayerThickness => LayerThickness.Data == DataEntry.Value? LayerThickness.Value: 0.0;

    /// <summary>
    /// TRUE maps to true and FALSE to false. Any other LOGICAL value, such as LOGICAL.NULL, gives
    /// null, and so does any entry not in the Value state.
    /// </summary>
    public System.Nullable<bool> GetIsVentilated => IsVentilated.Data == DataEntry.Value? (IsVentilated.Value switch{
            LOGICAL.FALSE => false,
            LOGICAL.TRUE => true,
            _ => null
          }) : null;

    /// <summary>
    /// These interface members have no attribute behind them on this entity: priority is always
    /// null, and name, description and category are always empty.
    /// </summary>
    public System.Nullable<int> GetPriority => null;

    public string GetName => string.Empty;

    public string GetDescription => string.Empty;
    public string GetCategory => string.Empty;

    /// <summary>
		/// Constructor for IfcMaterialLayer.
		/// Will insert this in to the IfcDatabase.
		/// </summary> 
    public IfcMaterialLayer(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3)
			: this(database, id, material_1, layerThickness_2, isVentilated_3, ComputeContentHash(material_1, layerThickness_2, isVentilated_3))
		{
			// Registration happens only here; the private constructor leaves the entity
			// unregistered for Spawn's probe.
			AddToDatabase();
		}
		private IfcMaterialLayer(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3, uint contentHash)
			: base(database, id, contentHash)
		{
			this.Material = material_1;
			this.LayerThickness = layerThickness_2;
			this.IsVentilated = isVentilated_3;
		}

		/// <summary>
		/// Will find the id of an existing object in the <paramref name="db"/>IfcDatabase
		/// that corresponds to the parameters, or will otherwise create a new object.
		/// Will insert a new object in to the IfcDatabase.
		/// </summary>
		public static IfcMaterialLayer Spawn(IfcDatabase db, Entry<IfcId> material_1, Entry<double> layerThickness_2, Entry<LOGICAL> isVentilated_3)
		{
			uint contentHash = ComputeContentHash(material_1, layerThickness_2, isVentilated_3);
			// The probe is built with a null database and IfcId.Null, and is used only to match
			// stored content with the same hash.
			System.Collections.Generic.IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcMaterialLayer(null, IfcId.Null, material_1, layerThickness_2, isVentilated_3, contentHash));
			if (ids != null)
			{
				// With several matches, the lowest numeric id is returned; for example, 8 and 5
				// give 5.
				return (IfcMaterialLayer)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(ids, x => x.Id))));
			}
			// The new id is one above the current maximum, so a maximum of 99 gives 100.
			var ent = new IfcMaterialLayer(db, new IfcId(db.MaxIfcId() + 1), material_1, layerThickness_2, isVentilated_3, contentHash);
			ent.AddToDatabase();
			return ent;
		}

    /// <summary>
    /// Reads Material, LayerThickness and IsVentilated from positions 0 to 2, with a missing
    /// position read as "$". A failed field is reported, replaced with a Null entry, and clears the
    /// flag. The entity is built and registered either way.
    /// </summary>
    public static System.ValueTuple<bool, IfcBase>
      TryMaterialLayerFromIfcString(IfcDatabase database, IfcId id, QGuid C, List<string> data)
    {
      System.String tmp;
      var successful_parsing = true;
      {
        tmp = (0 < data.Count) ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(tmp, out Entry<IfcId> material_1))
        {
          successful_parsing = false;
          Messages.Handle(
                Messages.Type.Error,
                "IfcMaterialLayer " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp
          );
          material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        tmp = (1 < data.Count) ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(tmp, out Entry<double> layerThickness_2))
        {
          successful_parsing = false;
          Messages.Handle(
                Messages.Type.Error,
                "IfcMaterialLayer " + id.ToIfcString() + " : Cannot parse Entry<double> from " + tmp
          );
          // A failed thickness is stored as Null with value 0, which GetLayerThickness also
          // reports as 0.0.
          layerThickness_2 = new Entry<double>(DataEntry.Null, 0);
        }
        tmp = (2 < data.Count) ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(tmp, out Entry<LOGICAL> isVentilated_3))
        {
          successful_parsing = false;
          Messages.Handle(
                Messages.Type.Error,
                "IfcMaterialLayer " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + tmp
          );
          // A failed flag is stored as Null holding LOGICAL.NULL, which GetIsVentilated turns into
          // null.
          isVentilated_3 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
        }
        return (successful_parsing, new IfcMaterialLayer(database, id, material_1, layerThickness_2, isVentilated_3));
      }
    }

    /// <summary>
    /// Writes the three attributes in the order the parser reads them.
    /// </summary>
    public override string ToString()
      => ((
           (
             ((this.IfcId.ToIfcString() + "= IFCMATERIALLAYER(")
               + ImportIO.ToIfcString(Material) + ",")
               + ImportIO.ToIfcString(LayerThickness) + ",")
               + ImportIO.ToIfcString(IsVentilated)
          ) + ");");

    /// <summary>
    /// Only Material is yielded, and only when it is set and not null; thickness and ventilation
    /// are plain values.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
    {  
			if (Material.Data == DataEntry.Value)
			{
				var id = Material.Value;
				if (!id.IsNull)
				{
					yield return Material.Value;
				}
			}
    }

    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copy_0 = SharedExtensions.IfcIdCopy(this.IfcId, map);
      var copy_1 = Material.IfcIdCopy(map);
      // Thickness and ventilation are values, not ids, so they are carried over unchanged and only
      // Material goes through map.
      var copy_2 = LayerThickness;
      var copy_3 = IsVentilated;
      var copy = new IfcMaterialLayer(other, copy_0, copy_1, copy_2, copy_3);
    }

    public override bool SameData(IIfcBase? item)
      => this.SameContent(item);

    /// <summary>
    /// All three attributes are compared with Entry equality; only another IfcMaterialLayer can
    /// match.
    /// </summary>
    public override bool SameContent(IIfcBase? item)
    {
      return item switch
      {
        IfcMaterialLayer m
          => (
                Material == m.Material
                && LayerThickness == m.LayerThickness
                && IsVentilated == m.IsVentilated
          ),
        _ => false
      };
    }

    /// <summary>
    /// CRC32 over Material, LayerThickness and IsVentilated in that order, with Inverse as the
    /// result. This must stay in step with SameContent for Spawn's reuse to find matches.
    /// </summary>
    private static uint ComputeContentHash(
		  Entry<IfcId> material_1
		, Entry<double> layerThickness_2
		, Entry<LOGICAL> isVentilated_3
		)
    {
      var Crc = new Crc32();
      ImportIO.Add(Crc, material_1);
      ImportIO.Add(Crc, layerThickness_2);
      ImportIO.Add(Crc, isVentilated_3);
      return Crc.Inverse;
    }

    /// <summary>
    /// The layer is not an add-on to any other entity, so the result is always empty.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return System.Linq.Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// callAsAddOn is not used here. Material is always followed into Database, and the two values
    /// are hashed directly with ImportIO.Add, as in ComputeContentHash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
      var Crc = new Crc32();
      ImportDeepComparison.AddDeepHash(Crc, Database, Material, addOns);
    	ImportIO.Add(Crc, LayerThickness);
    	ImportIO.Add(Crc, IsVentilated);
      List<IfcId>? addOns2 = (addOns != null && addOns.TryGetValue(this.IfcId, out var addOns2T)) ? addOns2T : null;
      Crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns2, addOns, true));
      return Crc.Inverse;
    }

    /// <summary>
    /// Follows DeepHash's order: type, then Material followed through both databases, then
    /// thickness and ventilation compared as entries, and last the add-on lists of both sides, each
    /// looked up under its own id.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)

    {
      if (item == null)
      {
        return false;
      }
      if (item is not IfcMaterialLayer o)
      {
        return false;
      }
			if (!ImportDeepComparison.DeepEquals(Database, Material, thisAddOns, o.Database, o.Material, itemAddOns))
			{
				return false;
			}
			// The values are compared directly, with no lookup into either database.
			if (LayerThickness != o.LayerThickness)
			{
				return false;
			}
			if (IsVentilated != o.IsVentilated)
			{
				return false;
			}
      List<IfcId>? addOns2 = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOns2T)) ? addOns2T : null;
      List<IfcId>? item_addOns2 = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var item_addOns2T)) ? item_addOns2T : null;
      if (!(SharedDeepComparison.DeepEqualsExpressSet(Database, addOns2, thisAddOns, o.Database, item_addOns2, itemAddOns, true)))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Scans every IfcMaterialLayerSet in the database each time the result is enumerated, keeping
    /// those whose MaterialLayers is in the Value state, is non-null and contains this layer's id.
    /// Because the range variable is typed, the query casts each returned entity to
    /// IfcMaterialLayerSet.
    /// </summary>
    public IEnumerable<IfcMaterialLayerSet> ToMaterialLayerSet => from IfcMaterialLayerSet x in Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialLayerSet) where x.MaterialLayers.Data ==DataEntry.Value && x.MaterialLayers.Value!=null && x.MaterialLayers.Value.Contains(this.IfcId) select x;
  }
}
