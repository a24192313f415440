using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Exists If:
    /// 2019-08-08 IFC4 ADD2
    /// A complete set of product properties defining a bar reinforcement element
    /// </summary>
    public sealed class IfcReinforcementBarProperties : IfcPreDefinedProperties
    {
        /// <summary>
        /// Total cross sectional area of reinforcing steel bar
        /// </summary>
        public readonly Entry<double> TotalCrossSectionArea;
        /// <summary>
        /// Structural steel grade assumed
        /// </summary>
        public readonly Entry<IfcId> SteelGrade;
        /// <summary>
        /// Surface geometry of the bar
        /// </summary>
        public readonly Entry<IfcReinforcingBarSurfaceEnum> BarSurface;
        public readonly Entry<double> EffectiveDepth;
        public readonly Entry<double> NominalBarDiameter;
        /// <summary>
        /// Used in structural parts of cross section, leave undefined where cross section is only defined by representation
        /// </summary>
        public readonly Entry<double> BarCount;

        /// <summary>
        /// 2019-08-08 IFC4 ADD2
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcReinforcementBarProperties;
        }

        /// <summary>
        /// Public construction hashes the six attributes first and registers the object in the
        /// database right away, so the content hash never goes stale against the readonly fields.
        /// </summary>
        public IfcReinforcementBarProperties(IfcDatabase database, IfcId id, Entry<double> totalCrossSectionArea_1, Entry<IfcId> steelGrade_2, Entry<IfcReinforcingBarSurfaceEnum> barSurface_3, Entry<double> effectiveDepth_4, Entry<double> nominalBarDiameter_5, Entry<double> barCount_6) : this(database, id, totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6, ComputeContentHash(totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// The private constructor takes a precomputed hash and does not register. Spawn and
        /// SpawnDeepCopyTo use it to build probe objects with a null database, and to build an
        /// object whose registration they control.
        /// </summary>
        private IfcReinforcementBarProperties(IfcDatabase database, IfcId id, Entry<double> totalCrossSectionArea_1, Entry<IfcId> steelGrade_2, Entry<IfcReinforcingBarSurfaceEnum> barSurface_3, Entry<double> effectiveDepth_4, Entry<double> nominalBarDiameter_5, Entry<double> barCount_6, uint contentHash) : base(database, id, contentHash)
        {
            TotalCrossSectionArea = totalCrossSectionArea_1;
            SteelGrade = steelGrade_2;
            BarSurface = barSurface_3;
            EffectiveDepth = effectiveDepth_4;
            NominalBarDiameter = nominalBarDiameter_5;
            BarCount = barCount_6;
        }

        /// <summary>
        /// Searches for an IfcReinforcementBarProperties with the specified content. Creates a new one if no existing one could be found.
        /// </summary>
        public static IfcReinforcementBarProperties Spawn(IfcDatabase db, Entry<double> totalCrossSectionArea_1, Entry<IfcId> steelGrade_2, Entry<IfcReinforcingBarSurfaceEnum> barSurface_3, Entry<double> effectiveDepth_4, Entry<double> nominalBarDiameter_5, Entry<double> barCount_6)
        {
            uint contentHash = ComputeContentHash(totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6);
            // The probe has a null database and IfcId.Null, so it only carries content and hash
            // for the lookup and is never added to any database.
            IEnumerable<IfcId> sameIds = db.ExistingIfcId(new IfcReinforcementBarProperties(null, IfcId.Null, totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6, contentHash));
            // A null result means no entry has matching content. When there are several matches,
            // the lowest id is returned, so repeated calls with the same content give the same
            // object.
            if (sameIds != null)
            {
                return (IfcReinforcementBarProperties)db.GetObject(new IfcId(sameIds.Select(x => x.Id).Min()));
            }
            // New ids are one past the current maximum, so ids stay unique only if nothing else
            // allocates ids between this call and AddToDatabase.
            IfcReinforcementBarProperties n = new IfcReinforcementBarProperties(db, new IfcId(db.MaxIfcId() + 1), totalCrossSectionArea_1, steelGrade_2, barSurface_3, effectiveDepth_4, nominalBarDiameter_5, barCount_6, contentHash);
            n.AddToDatabase();
            return n;
        }

        /// <summary>
        /// Tries to create an IfcReinforcementBarProperties from the given ifc strings. should not set any fields in IfcBase, values were read from corrupt data
        /// </summary>
        public static (bool, IfcBase) TryReinforcementBarPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string temp;
            bool isOk = true;
            // A missing trailing attribute is read as "$", the unset marker, so short attribute
            // lists parse as unset values rather than failing on the index.
            temp = (0 < data.Count) ? data[0] : "$";
            Entry<double> totalcrosssectionarea1;
            if (!ImportIO.TryFromIfcString(temp, out totalcrosssectionarea1))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
                // When parsing fails, the attribute falls back to an unset entry and the object is
                // still built. The caller must check the returned flag to tell corrupt input from
                // valid input.
                totalcrosssectionarea1 = new Entry<double>(DataEntry.Null, 0d);
            }
            temp = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> steelgrade2;
            if (!ImportIO.TryFromIfcString(temp, out steelgrade2))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
                steelgrade2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = (2 < data.Count) ? data[2] : "$";
            Entry<IfcReinforcingBarSurfaceEnum> barsurface3;
            if (!ImportIO.TryFromIfcString(temp, out barsurface3))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcReinforcingBarSurfaceEnum> from " + temp);
                barsurface3 = new Entry<IfcReinforcingBarSurfaceEnum>(DataEntry.Null, IfcReinforcingBarSurfaceEnum.NULL);
            }
            temp = (3 < data.Count) ? data[3] : "$";
            Entry<double> effectivedepte4;
            if (!ImportIO.TryFromIfcString(temp, out effectivedepte4))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
                effectivedepte4 = new Entry<double>(DataEntry.Null, 0d);
            }
            temp = (4 < data.Count) ? data[4] : "$";
            Entry<double> nominalbardiameter5;
            if (!ImportIO.TryFromIfcString(temp, out nominalbardiameter5))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
                nominalbardiameter5 = new Entry<double>(DataEntry.Null, 0d);
            }
            temp = (5 < data.Count) ? data[5] : "$";
            Entry<double> barcount6;
            if (!ImportIO.TryFromIfcString(temp, out barcount6))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcReinforcementBarProperties " + id.ToIfcString() + " : Cannot parse Entry<double> from " + temp);
                barcount6 = new Entry<double>(DataEntry.Null, 0d);
            }
            // The public constructor registers the object in the database even when isOk is false.
            return (isOk, new IfcReinforcementBarProperties(database, id, totalcrosssectionarea1, steelgrade2, barsurface3, effectivedepte4, nominalbardiameter5, barcount6));
        }

        /// <summary>
        /// Creates an Ifc string from this object. The string can be parsed into an Ifc object.
        /// </summary>
        public override string ToString()
        {
            // Attribute order here must match the parse order in
            // TryReinforcementBarPropertiesFromIfcString, or written text will not parse back into
            // the same object. SteelGrade is written through SelectToIfcString because it may
            // point to a select-type item held in the database.
            return this.IfcId.ToIfcString() + "= IFCREINFORCEMENTBARPROPERTIES(" +
            ImportIO.ToIfcString(TotalCrossSectionArea) + "," +
            SteelGrade.SelectToIfcString(Database) + "," +
            BarSurface.ToIfcString() + "," +
            EffectiveDepth.ToIfcString() + "," +
            NominalBarDiameter.ToIfcString() + "," +
            BarCount.ToIfcString() + ");";
        }

        /// <summary>
        /// Enumerates all IfcIds referenced by this object.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // An unset or derived SteelGrade, or one holding a null id, yields nothing, so callers
            // never see IfcId.Null as a reference.
            if (SteelGrade.Data == DataEntry.Value)
            {
                IfcId id = SteelGrade.Value;
                if (!id.IsNull)
                {
                    yield return SteelGrade.Value;
                }
            }
            yield break;
        }

        /// <summary>
        /// Replaces all IfcIds referenced by this object with the new IfcIds from the map, then adds the object into the 'other' database
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Ids are translated through the map, so every referenced item must already be mapped
            // before this is called. The value attributes are shared unchanged.
            IfcId thisidcopy = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> steelgradecopy = SteelGrade.IfcIdCopy(map);
            new IfcReinforcementBarProperties(other, thisidcopy, TotalCrossSectionArea, steelgradecopy, BarSurface, EffectiveDepth, NominalBarDiameter, BarCount);
        }

        /// <summary>
        /// Creates an object with the same content in the target database, and requieres it to be up and running already.
        /// If one already exists, it is mapped instead of created.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already in the map was copied or matched earlier, so repeated or cyclic
            // visits are skipped.
            if (!map.ContainsKey(IfcId))
            {
                // SteelGrade is copied first, because the hash and the duplicate lookup must use
                // the target database's id for it, not the source id.
                Entry<IfcId> steelgradecopy = SteelGrade.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint thisHash = ComputeContentHash(TotalCrossSectionArea, steelgradecopy, BarSurface, EffectiveDepth, NominalBarDiameter, BarCount);
                IEnumerable<IfcId> existings = target.ExistingIfcId(new IfcReinforcementBarProperties(null, IfcId.Null, TotalCrossSectionArea, steelgradecopy, BarSurface, EffectiveDepth, NominalBarDiameter, BarCount, thisHash));
                // Matching hashes may be collisions, so each candidate is confirmed by DeepEquals.
                // Candidates are checked in ascending id order, so the oldest equal object wins.
                if (existings != null) { foreach (IfcId x in existings.OrderBy(x => x.Id))
                    {
                        IfcReinforcementBarProperties existing = (IfcReinforcementBarProperties)target.GetObject(x);
                        if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                        {
                            map.Add(IfcId, x);
                            return;
                        }
                    }
                }
                IfcReinforcementBarProperties spawn = new IfcReinforcementBarProperties(target, new IfcId(target.MaxIfcId() + 1), TotalCrossSectionArea, steelgradecopy, BarSurface, EffectiveDepth, NominalBarDiameter, BarCount, thisHash);
                spawn.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so add-ons that refer back
                // to this object resolve it through the map.
                map.Add(IfcId, spawn.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds))
                {
                    if (addOnIds != null) { 
                        // Add-on ids that no longer resolve to an object in the source database
                        // are skipped.
                        foreach (IfcBase db in addOnIds.Select(id => (IfcBase)Database.GetObject(id)).Where(x => x != null))
                        {
                            db.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates an object with the same content in the target database, and requieres it to be up and running already.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Compares content and unique identifiers of two IfcBase objects. Shallow compare.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // This class has no global id or owner history, so comparing data is the same as
            // comparing content.
            return SameContent(item);
        }

        /// <summary>
        /// Compares content of two IfcBase objects. Shallow compare.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcReinforcementBarProperties other = item as IfcReinforcementBarProperties;
                if (other != null)
                {
                    // SteelGrade is compared as a raw id. Equal steel grades stored under
                    // different ids in different databases compare unequal here; DeepEquals is
                    // needed for that.
                    return TotalCrossSectionArea == other.TotalCrossSectionArea &&
                    SteelGrade == other.SteelGrade &&
                    BarSurface == other.BarSurface &&
                    EffectiveDepth == other.EffectiveDepth &&
                    NominalBarDiameter == other.NominalBarDiameter &&
                    BarCount == other.BarCount;
                }
            }
            return false;
        }

        /// <summary>
        /// The field order and encoding must match DeepHash and SameContent. Otherwise equal
        /// objects could hash differently and Spawn would create duplicates.
        /// </summary>
        private static uint ComputeContentHash(Entry<double> totalCrossSectionArea_1, Entry<IfcId> steelGrade_2, Entry<IfcReinforcingBarSurfaceEnum> barSurface_3, Entry<double> effectiveDepte_4, Entry<double> nominalBarDiameter_5, Entry<double> barCount_6)
        {
            Crc32 crc = new Crc32();
            crc.Add(totalCrossSectionArea_1);
            crc.Add(steelGrade_2);
            // The enum's state byte is always hashed, but its value only when set. Unset entries
            // therefore hash the same whatever value they carry.
            crc.Add((byte)barSurface_3.Data);
            if (barSurface_3.Data == DataEntry.Value)
            {
                crc.Add((byte)barSurface_3.Value);
            }
            crc.Add(effectiveDepte_4);
            crc.Add(nominalBarDiameter_5);
            crc.Add(barCount_6);
            return crc.Inverse;
        }

        /// <summary>
        /// The base class of this class cannot have addons.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// If callAsAddOn is true, cache will not be invalidated, call as add on when deep hashin parents.
        /// If callAsAddOn is false, cache might be invalidated and updated.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.Add(TotalCrossSectionArea);
            // SteelGrade is hashed by the content it points to, not by its id, so equal graphs in
            // different databases give the same deep hash.
            crc.AddDeepHash(Database, SteelGrade, addOns);
            crc.Add((byte)BarSurface.Data);
            if (BarSurface.Data == DataEntry.Value)
            {
                crc.Add((byte)BarSurface.Value);
            }
            crc.Add(EffectiveDepth);
            crc.Add(NominalBarDiameter);
            crc.Add(BarCount);
            List<IfcId> myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ao) ? ao : null;
            // Add-ons attached to this object through the add-on map also feed the hash, so two
            // objects differing only in add-ons hash differently.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Complete check of two objects. Checks the entire object tree recursively to see if the contents of two objects are the same.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            IfcReinforcementBarProperties other = item as IfcReinforcementBarProperties;
            if (other == null)
            {
                return false;
            }
            if (TotalCrossSectionArea != other.TotalCrossSectionArea)
            {
                return false;
            }
            // SteelGrade is compared by following the reference in each object's own database,
            // because the raw ids of two databases are not comparable.
            if (!ImportDeepComparison.DeepEquals(Database, SteelGrade, thisAddOns, other.Database, other.SteelGrade, itemAddOns))
            {
                return false;
            }
            if (BarSurface != other.BarSurface)
            {
                return false;
            }
            if (EffectiveDepth != other.EffectiveDepth)
            {
                return false;
            }
            if (NominalBarDiameter != other.NominalBarDiameter)
            {
                return false;
            }
            if (BarCount != other.BarCount)
            {
                return false;
            }
            // The two objects may live in different databases, so each add-on list is looked up in
            // its own map under its own id.
            List<IfcId> thisaddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
            List<IfcId> itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> x2) ? x2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisaddOns, thisAddOns, other.Database, itemAddOns2, itemAddOns, true))
            {
                return false;
            }
            return true;
        }
    }
}
