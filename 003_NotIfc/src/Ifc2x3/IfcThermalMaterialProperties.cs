/*
 * Holds the thermal values of a material, an inherited Material reference plus four doubles, and
 * wires them into an IfcDatabase. Records are parsed attribute by attribute, with defaults for
 * missing or unreadable values. Spawn reuses an object with the same content or creates one with
 * the next free id, and AddCopyTo moves an object into another database with mapped ids. AddOnTo
 * names Material as the object this one is attached to, and that link shapes DeepHash and
 * DeepEquals: when callAsAddOn is set, Material is skipped and only the four values and this
 * object's own add-ons count.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
   public sealed class IfcThermalMaterialProperties : IfcMaterialProperties
   {
      public readonly Entry<double> SpecificHeatCapacity;
      public readonly Entry<double> BoilingPoint;
      public readonly Entry<double> FreezingPoint;
      public readonly Entry<double> ThermalConductivity;
      public override IfcClassId ClassId()
      {
         return IfcClassId.IfcThermalMaterialProperties;
      }
      /// <summary>
      /// All five values, including Material, which the base class stores, feed the content hash
      /// before the object is registered.
      /// </summary>
      public IfcThermalMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> specificHeatCapacity_2, Entry<double> boilingPoint_3, Entry<double> freezingPoint_4, Entry<double> thermalConductivity_5)
         : this(database, id, material_1, specificHeatCapacity_2, boilingPoint_3, freezingPoint_4, thermalConductivity_5, ComputeContentHash(material_1, specificHeatCapacity_2, boilingPoint_3, freezingPoint_4, thermalConductivity_5))
      {
         AddToDatabase();
      }
      /// <summary>
      /// Material is passed to the base constructor, which stores it; this constructor does not
      /// register the object.
      /// </summary>
      private IfcThermalMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> specificHeatCapacity_2, Entry<double> boilingPoint_3, Entry<double> freezingPoint_4, Entry<double> thermalConductivity_5, uint contentHash)
         : base(database, id, material_1, contentHash)
      {
         SpecificHeatCapacity = specificHeatCapacity_2;
         BoilingPoint = boilingPoint_3;
         FreezingPoint = freezingPoint_4;
         ThermalConductivity = thermalConductivity_5;
      }
      public static IfcThermalMaterialProperties Spawn(IfcDatabase db, Entry<IfcId> material_1, Entry<double> specificHeatCapacity_2, Entry<double> boilingPoint_3, Entry<double> freezingPoint_4, Entry<double> thermalConductivity_5)
      {
         var contentHash = ComputeContentHash(material_1, specificHeatCapacity_2, boilingPoint_3, freezingPoint_4, thermalConductivity_5);
         // The probe has no database and a null id, so it exists only for the ExistingIfcId
         // lookup.
         var sameContent = db.ExistingIfcId(new IfcThermalMaterialProperties(null, IfcId.Null, material_1, specificHeatCapacity_2, boilingPoint_3, freezingPoint_4, thermalConductivity_5, contentHash));
         // With matches #4 and #11 the method returns #4.
         if (sameContent != null)
         {
            // use existing instance
            return (IfcThermalMaterialProperties)db.GetObject(new IfcId(sameContent.Select(x => x.Id).Min()));
         }
         else
         {
            // spawn new instance
            var newInstance = new IfcThermalMaterialProperties(db, new IfcId(db.MaxIfcId() + 1), material_1, specificHeatCapacity_2, boilingPoint_3, freezingPoint_4, thermalConductivity_5, contentHash);
            // Registered here with id MaxIfcId() + 1, so 21 after a maximum of 20.
            newInstance.AddToDatabase();
            return newInstance;
         }
      }
      public static (bool, IfcBase) TryThermalMaterialPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
      {
         var success = true;
         string attr;
         // Attributes are read by position in this order: Material, SpecificHeatCapacity,
         // BoilingPoint, FreezingPoint, ThermalConductivity. Any position past the end of data is
         // read as "$".
         attr = data.Count > 0 ? data[0] : "$";
         if (!ImportIO.TryFromIfcString(attr, out Entry<IfcId> material_1))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcThermalMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + attr);
            material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
         }
         attr = data.Count > 1 ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(attr, out Entry<double> specificHeatCapacity_2))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcThermalMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + attr);
            // A value that fails to parse becomes a Null entry holding 0; the record is still
            // built, and success turns false.
            specificHeatCapacity_2 = new Entry<double>(DataEntry.Null, 0);
         }
         attr = data.Count > 2 ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(attr, out Entry<double> boilingPoint_3))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcThermalMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + attr);
            boilingPoint_3 = new Entry<double>(DataEntry.Null, 0);
         }
         attr = data.Count > 3 ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(attr, out Entry<double> freezingPoint_4))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcThermalMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + attr);
            freezingPoint_4 = new Entry<double>(DataEntry.Null, 0);
         }
         attr = data.Count > 4 ? data[4] : "$";
         if (!ImportIO.TryFromIfcString(attr, out Entry<double> thermalConductivity_5))
         {
            success = false;
            Messages.Handle(Messages.Type.Error, "IfcThermalMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + attr);
            thermalConductivity_5 = new Entry<double>(DataEntry.Null, 0);
         }
         // The object is built and registered under the file's id even if some attributes failed.
         var ifc = new IfcThermalMaterialProperties(database, id, material_1, specificHeatCapacity_2, boilingPoint_3, freezingPoint_4, thermalConductivity_5);
         return (success, ifc);
      }
      public override string ToString()
      {
         // Attributes are written in the same order in which the parse method reads them.
         return IfcId.ToIfcString() + "= IFCTHERMALMATERIALPROPERTIES("
            + (Material).ToIfcString() + ","
            + (SpecificHeatCapacity).ToIfcString() + ","
            + (BoilingPoint).ToIfcString() + ","
            + (FreezingPoint).ToIfcString() + ","
            + (ThermalConductivity).ToIfcString() + ");";
      }
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // Material is the only attribute that can refer to another object, and the base class
         // reports it.
         return base.ReferencedIfcIds();
      }
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         // Only ids are mapped. The four doubles hold no references and go to the copy unchanged,
         // and the public constructor registers the copy in other.
         var newId = IfcId.IfcIdCopy(map);
         var materialCopy = (Material).IfcIdCopy(map);
         var new_ = new IfcThermalMaterialProperties(other, newId, materialCopy, SpecificHeatCapacity, BoilingPoint, FreezingPoint, ThermalConductivity);
      }
      public override bool SameData(IIfcBase item)
      {
         return SameContent(item);
      }
      public override bool SameContent(IIfcBase item)
      {
         if (item != null && item is IfcThermalMaterialProperties ifcTm)
         {
            // Compares the same five entries that ComputeContentHash hashes, so Spawn's hash
            // lookup and this test agree on what counts as equal content.
            return (Material == ifcTm.Material)
               && (SpecificHeatCapacity == ifcTm.SpecificHeatCapacity)
               && (BoilingPoint == ifcTm.BoilingPoint)
               && (FreezingPoint == ifcTm.FreezingPoint)
               && (ThermalConductivity == ifcTm.ThermalConductivity);
         }
         return false;
      }
      private static uint ComputeContentHash(Entry<IfcId> material_1, Entry<double> specificHeatCapacity_2, Entry<double> boilingPoint_3, Entry<double> freezingPoint_4, Entry<double> thermalConductivity_5)
      {
         var crc = new Crc32();
         ImportIO.Add(crc, material_1);
         ImportIO.Add(crc, specificHeatCapacity_2);
         ImportIO.Add(crc, boilingPoint_3);
         ImportIO.Add(crc, freezingPoint_4);
         ImportIO.Add(crc, thermalConductivity_5);
         return crc.Inverse;
      }
      public override IEnumerable<IfcId> AddOnTo()
      {
         // A Material that is Null or holds a null id leaves this object attached to nothing.
         if ((Material).Data == DataEntry.Value)
         {
            var id = (Material).Value;
            if (!id.IsNull)
            {
               return new IfcId[] { (Material).Value };
            }
         }
         return Enumerable.Empty<IfcId>();
      }
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var crc = new Crc32();
         // When this object is hashed as an add-on, Material, the object it is attached to, is
         // left out; otherwise the hash follows Material into its resolved content.
         if (!callAsAddOn)
         {
            ImportDeepComparison.AddDeepHash(crc, Database, (Material), addOns);
         }
         // The doubles are hashed directly because they refer to nothing.
         ImportIO.Add(crc, SpecificHeatCapacity);
         ImportIO.Add(crc, BoilingPoint);
         ImportIO.Add(crc, FreezingPoint);
         ImportIO.Add(crc, ThermalConductivity);
         var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var thisAddOnsL) ? thisAddOnsL : null;
         crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
         return crc.Inverse;
      }
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if (item == null)
         {
            return false;
         }
         var ifcTm = item as IfcThermalMaterialProperties;
         if (ifcTm == null)
         {
            return false;
         }
         // Material is compared only when not called as an add-on, matching DeepHash so that
         // objects found equal also hash equally.
         if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, (Material), thisAddOns, ifcTm.Database, (ifcTm.Material), itemAddOns))
         {
            return false;
         }
         // The doubles are compared with the Entry operator, the same test SameContent uses.
         if (SpecificHeatCapacity != ifcTm.SpecificHeatCapacity)
         {
            return false;
         }
         if (BoilingPoint != ifcTm.BoilingPoint)
         {
            return false;
         }
         if (FreezingPoint != ifcTm.FreezingPoint)
         {
            return false;
         }
         if (ThermalConductivity != ifcTm.ThermalConductivity)
         {
            return false;
         }
         // Last, the add-on lists stored under each object's own id are compared, with null used
         // when either map or key is missing.
         var thisAddOnsT = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnsL) ? thisAddOnsL : null;
         var itemAddOnsT = itemAddOns != null && itemAddOns.TryGetValue(ifcTm.IfcId, out var itemAddOnsL) ? itemAddOnsL : null;
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsT, thisAddOns, ifcTm.Database, itemAddOnsT, itemAddOns, true);
      }
   }
}
