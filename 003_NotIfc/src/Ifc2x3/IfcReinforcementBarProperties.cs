using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// The IfcReinforcementBarProperties defines individual reinforcing bars and bar families that are described by the axis positioning elements.
    /// </summary>
    public sealed class IfcReinforcementBarProperties : IfcBase
    {
        /// <summary>
        /// Cross section are of the reinforcing bar or bar family, summarized for all reinforcing bars.
        /// </summary>
        public readonly Entry<double> TotalCrossSectionArea;
        /// <summary>
        /// Reference to the IfcMaterial defining the steel grade.
        /// </summary>
        /// <remarks>
        ///Relationship is IfcRelAssociatesMaterial
        ///</remarks>
        public readonly Entry<IfcId> SteelGrade;
        /// <summary>
        /// The type of the surface of the steel bar, can be plain, textured or ribbed.
        /// </summary>
        public readonly Entry<IfcReinforcingBarSurfaceEnum> BarSurface;
        /// <summary>
        /// Effective depth which is the distance between concrete compression area and center of reinforcement.
        /// </summary>
        public readonly Entry<double> EffectiveDepth;
        /// <summary>
        /// Nominal diameter of the reinforcing bar, i.e. the diameter of the reinforcement bar without surface deformation.
        /// </summary>
        public readonly Entry<double> NominalBarDiameter;
        /// <summary>
        /// Number of reinforcing bars within a bar family. The number is zero if no bar family is present.
        /// </summary>
        public readonly Entry<double> BarCount;
        public override IfcClassId ClassId() => IfcClassId.IfcReinforcementBarProperties;

        /// <summary>
        /// Construct without checking for duplicates.  For internal use.
        /// </summary>
        public IfcReinforcementBarProperties(IfcDatabase database, IfcId id, 
                 

                Entry<double> totalCrossSectionArea_1,
              Entry<IfcId> steelGrade_2,
              Entry<IfcReinforcingBarSurfaceEnum> barSurface_3,
              Entry<double> effectiveDepth_4,
              Entry<double> nominalBarDiameter_5,
              Entry<double> barCount_6) : this(database, id, totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6, ComputeContentHash(totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6))
        {
            // Registers right away with no duplicate check; Spawn is the path that reuses an equal
            // existing entity.
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash and does not register, so Spawn can build an unstored probe.
        /// </summary>
        private IfcReinforcementBarProperties(IfcDatabase database, IfcId id, 
                 
             
              Entry<double> totalCrossSectionArea_1,
              Entry<IfcId> steelGrade_2,
              Entry<IfcReinforcingBarSurfaceEnum> barSurface_3,
              Entry<double> effectiveDepth_4,
              Entry<double> nominalBarDiameter_5,
              Entry<double> barCount_6,
              uint contentHash) : base(database, id, contentHash)
        {
            TotalCrossSectionArea = totalCrossSectionArea_1;
            SteelGrade = steelGrade_2;
            BarSurface = barSurface_3;
            EffectiveDepth = effectiveDepth_4;
            NominalBarDiameter = nominalBarDiameter_5;
            BarCount = barCount_6;
        }
        /// <summary>
        /// In parallel this may fail to find existing duplicate entities, which will then be created.
        /// Use Database.Cleanup() after parallel computations to remove duplicates. 
        /// </summary>
        public static IfcReinforcementBarProperties Spawn(IfcDatabase db, 
                 
           
              Entry<double> totalCrossSectionArea_1,
              Entry<IfcId> steelGrade_2,
              Entry<IfcReinforcingBarSurfaceEnum> barSurface_3,
              Entry<double> effectiveDepth_4,
              Entry<double> nominalBarDiameter_5,
              Entry<double> barCount_6)
        {
            // The same hash goes to the probe and to the entity that gets kept.
            var ch = ComputeContentHash(totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6);
            // The probe has no database and a null id; it exists only for the lookup.
            var equalIds = db.ExistingIfcId(new IfcReinforcementBarProperties(null, IfcId.Null, totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6, ch));
            if (equalIds is not null)
            {
                // Of several equal entities, the lowest id is returned, so the result stays
                // stable.
                return (IfcReinforcementBarProperties)db.GetObject(new IfcId(equalIds.Select(x=>x.Id).Min()));
            }
            // The id is one past the current maximum; parallel calls can collide or create
            // duplicates.
            var e = new IfcReinforcementBarProperties(
             db, new IfcId(db.MaxIfcId() + 1), 
             totalCrossSectionArea_1,steelGrade_2,barSurface_3,effectiveDepth_4,nominalBarDiameter_5,barCount_6, ch);
            e.AddToDatabase();
            return e;
        }


        /// <summary>
        /// Reads six fields in file order. Missing positions read as "$", and a field that fails to
        /// parse is logged and set to Null, so an entity is always returned.
        /// </summary>
        public static (bool success, IfcBase entity) TryReinforcementBarPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string dataStr;
            bool success = true;
            dataStr = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<double> totalCrossSectionArea_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataStr);
                // A failed area is stored as Null with 0 behind it; the marker keeps it apart from
                // a real zero area.
                totalCrossSectionArea_1 = new Entry<double>(DataEntry.Null, 0);
            }
            dataStr = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> steelGrade_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataStr);
                steelGrade_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataStr = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcReinforcingBarSurfaceEnum> barSurface_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcReinforcingBarSurfaceEnum> from " + dataStr);
                barSurface_3 = new Entry<IfcReinforcingBarSurfaceEnum>(DataEntry.Null, IfcReinforcingBarSurfaceEnum.NULL);
            }
            dataStr = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<double> effectiveDepth_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataStr);
                effectiveDepth_4 = new Entry<double>(DataEntry.Null, 0);
            }
            dataStr = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<double> nominalBarDiameter_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataStr);
                nominalBarDiameter_5 = new Entry<double>(DataEntry.Null, 0);
            }
            dataStr = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<double> barCount_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + dataStr);
                // The bar count is read as a double, the same as the other numeric fields.
                barCount_6 = new Entry<double>(DataEntry.Null, 0);
            }
            // The public constructor keeps the file id and registers with no duplicate check.
            return (success, new IfcReinforcementBarProperties(database,id,totalCrossSectionArea_1,steelGrade_2,barSurface_3,effectiveDepth_4,nominalBarDiameter_5,barCount_6));
        }

        public override string ToString()
        {
            // The output order has to match the parse order so that written files read back.
            return ImportIO.ToIfcString(IfcId) + "= IFCREINFORCEMENTBARPROPERTIES(" + 
             
              
              ImportIO.ToIfcString(TotalCrossSectionArea) + "," +
              ImportIO.SelectToIfcString(SteelGrade, Database) + "," +
              ImportIO.ToIfcString(BarSurface) + "," +
              ImportIO.ToIfcString(EffectiveDepth) + "," +
              ImportIO.ToIfcString(NominalBarDiameter) + "," +
              ImportIO.ToIfcString(BarCount) + ");";

        }
        /// <summary>
        /// Returned IfcIds are not checked for nullity or duplicates.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only the steel grade holds a reference; a Null, unset or null id yields nothing.
            if (SteelGrade.Data == DataEntry.Value) { IfcId a = SteelGrade.Value; if ((!a.IsNull)) yield return SteelGrade.Value; }
        }

        /// <summary>
        /// Only the steel grade and this entity's own id are remapped; the numbers and the enum are
        /// copied as they are.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var iei_ = this.IfcId.IfcIdCopy(map);
            var steelGrade_2_ = SteelGrade.IfcIdCopy(map);
            new IfcReinforcementBarProperties(other, iei_, TotalCrossSectionArea, steelGrade_2_, BarSurface, EffectiveDepth, NominalBarDiameter, BarCount);
        }

        /// <summary>
        /// Is this entity the same as another entity.  Ignores IfcId and other instance variables that may be different from instance to instance.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        /// <summary>
        /// Has this entity got the same data as another entity.  Ignores IfcId and other instance variables that may be different from instance to instance.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Doubles are compared exactly, so values that differ only by rounding count as
            // different.
            if (item is not null)
                if (item is IfcReinforcementBarProperties other)
                    if (TotalCrossSectionArea == other.TotalCrossSectionArea)
                        if (SteelGrade == other.SteelGrade)
                            if (BarSurface == other.BarSurface)
                                if (EffectiveDepth == other.EffectiveDepth)
                                    if (NominalBarDiameter == other.NominalBarDiameter)
                                        if (BarCount == other.BarCount)
                                        {
                                            return true;
                                        }
            return false;
        }
        /// <summary>
        /// Covers the same six fields as SameContent, so equal content always gets equal hashes.
        /// </summary>
        private static uint ComputeContentHash(
                Entry<double> totalCrossSectionArea_1,
              Entry<IfcId> steelGrade_2,
              Entry<IfcReinforcingBarSurfaceEnum> barSurface_3,
              Entry<double> effectiveDepth_4,
              Entry<double> nominalBarDiameter_5,
              Entry<double> barCount_6)
        {
            var c = new Crc32();
            ImportIO.Add(c, totalCrossSectionArea_1);
            ImportIO.Add(c, steelGrade_2);
            // The marker is hashed before the enum value so that Null and set values do not
            // collide.
            c.Add((byte)barSurface_3.Data);
            if (barSurface_3.Data == DataEntry.Value) c.Add((byte)barSurface_3.Value);
            ImportIO.Add(c, effectiveDepth_4);
            ImportIO.Add(c, nominalBarDiameter_5);
            ImportIO.Add(c, barCount_6);
            return c.Inverse;
        }

        /// <summary>
        /// This type is never an add-on of another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Hash of the variables in this entity also referenced entities that appear only as AddOns.  Used for deep comparison.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            ImportIO.Add(c, TotalCrossSectionArea);
            // Only the steel grade is resolved deeply; the numbers and the enum are hashed
            // directly.
            ImportDeepComparison.AddDeepHash(c, Database, SteelGrade, addOns);
            c.Add((byte)BarSurface.Data);
            if (BarSurface.Data == DataEntry.Value) c.Add((byte)BarSurface.Value);
            ImportIO.Add(c, EffectiveDepth);
            ImportIO.Add(c, NominalBarDiameter);
            ImportIO.Add(c, BarCount);
            // The add-on list is null when no map is given or this id has no entry; it is hashed
            // as an unordered set.
            List<IfcId> ad1; List<IfcId> ad2; ad1 = addOns is not null && addOns.TryGetValue(IfcId, out ad2) ? ad2 : null;
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, ad1, addOns, true));
            return c.Inverse;
        }
        /// <summary>
        /// Is this entity the same as another entity.  Ignores IfcId and other instance variables that may be different from instance to instance.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Fields are checked in the same order as DeepHash, with the direct comparisons kept
            // beside the single deep reference check.
            if (item is null) return false; if (!(item is IfcReinforcementBarProperties i)) return false;
            if (TotalCrossSectionArea != i.TotalCrossSectionArea) return false;
            if (!ImportDeepComparison.DeepEquals(Database, SteelGrade, thisAddOns, i.Database, i.SteelGrade, itemAddOns)) return false;
            if (BarSurface != i.BarSurface) return false;
            if (EffectiveDepth != i.EffectiveDepth) return false;
            if (NominalBarDiameter != i.NominalBarDiameter) return false;
            if (BarCount != i.BarCount) return false;
            List<IfcId> ad1; List<IfcId> ad2; ad1 = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out ad2) ? ad2 : null;
            // Each side's add-ons are looked up under its own id, because the two databases may
            // number their entities differently.
            List<IfcId> ad3; List<IfcId> ad4; ad3 = itemAddOns is not null && itemAddOns.TryGetValue(i.IfcId, out ad4) ? ad4 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ad1, thisAddOns, i.Database, ad3, itemAddOns, true);
        }
    }

}
