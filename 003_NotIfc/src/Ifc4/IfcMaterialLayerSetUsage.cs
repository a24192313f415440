/*
 * Represents an IFC4 material layer set usage: an immutable record of a layer set reference, two
 * direction enums and two lengths, each held as an Entry that may or may not carry a value. Every
 * instance carries a CRC content hash over its attributes, and the database uses it to find
 * instances that may be the same. Spawn and SpawnDeepCopyTo reuse a matching instance instead of
 * adding a duplicate. The string import, ToString export and copy methods move instances between
 * text and databases. DeepHash and DeepEquals compare instances across databases, following the
 * referenced layer set and any add-ons.
 */
using NotIfc;
using NotIfc.IfcCommon;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcmateriallayersetusage.htm
    /// ENTITY IfcMaterialLayerSetUsage
    /// SUBTYPE OF(IfcMaterialUsageDefinition);
    /// 	ForLayerSet : IfcMaterialLayerSet;
    /// 	LayerSetDirection : IfcLayerSetDirectionEnum;
    /// 	DirectionSense : IfcDirectionSenseEnum;
    /// 	OffsetFromReferenceLine : IfcLengthMeasure;
    /// 	ReferenceExtent : OPTIONAL IfcPositiveLengthMeasure;
    /// END_ENTITY;
    /// https://standards.buildingsmart.org/IFC/RELEASE/IFC4_2/HTML/link/ifcmateriallayersetusage.htm
    /// </summary>
    public sealed class IfcMaterialLayerSetUsage : IfcMaterialUsageDefinition, IMaterialLayerSetUsage
    {
        /// <summary>
        /// Returns an equal instance if the database already has one, otherwise creates and
        /// registers a new one. When several matches exist, the one with the smallest id wins. A
        /// new instance gets one past the current maximum id, so with a maximum of 41 it becomes
        /// 42.
        /// </summary>
        public static IfcMaterialLayerSetUsage Spawn(IfcDatabase db, Entry<IfcId> forLayerSet_1, Entry<IfcLayerSetDirectionEnum> layerSetDirection_2, Entry<IfcDirectionSenseEnum> directionSense_3, Entry<double> offsetFromReferenceLine_4, Entry<double> referenceExtent_5)
        {
            // The hash is computed once here and passed to the probe and to the new instance, so
            // neither recomputes it.
            var contentHash = ComputeContentHash(forLayerSet_1,layerSetDirection_2,directionSense_3,offsetFromReferenceLine_4,referenceExtent_5);

            //Search for existing
            var existing = db.ExistingIfcId(new IfcMaterialLayerSetUsage(null, IfcId.Null, forLayerSet_1,layerSetDirection_2,directionSense_3,offsetFromReferenceLine_4,referenceExtent_5, contentHash));
            // The probe goes through the private constructor with a null database and a null id,
            // so it is never registered; it only carries the values and hash for the lookup.
            if (existing != null)
            {
                //return earliest created one
                return (IfcMaterialLayerSetUsage)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            }

            //Not found, spawn new
            var instance = new IfcMaterialLayerSetUsage(db, new IfcId(db.MaxIfcId() + 1), forLayerSet_1,layerSetDirection_2,directionSense_3,offsetFromReferenceLine_4,referenceExtent_5, contentHash);
            // The private constructor does not register the object, so this call is what makes the
            // new instance visible in the database.
            instance.AddToDatabase();
            return instance;
        }

        /// <summary>
        /// Enum attributes are hashed as their Data state byte, with the value byte added only when
        /// a value is present. This means an unset entry and a set one produce different input even
        /// if their stored Value fields match. The other three entries go to the Crc32 Add
        /// overloads as whole entries.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> forLayerSet_1, Entry<IfcLayerSetDirectionEnum> layerSetDirection_2, Entry<IfcDirectionSenseEnum> directionSense_3, Entry<double> offsetFromReferenceLine_4, Entry<double> referenceExtent_5)
        {
            var crc = new Crc32();
            crc.Add(forLayerSet_1);
            crc.Add((byte)layerSetDirection_2.Data);
            if (layerSetDirection_2.Data == DataEntry.Value)
            {
                crc.Add((byte)layerSetDirection_2.Value);
            }
            crc.Add((byte)directionSense_3.Data);
            if (directionSense_3.Data == DataEntry.Value)
            {
                crc.Add((byte)directionSense_3.Value);
            }
            crc.Add(offsetFromReferenceLine_4);
            crc.Add(referenceExtent_5);
            return crc.Inverse;
        }


        /// <summary>
        /// All five attributes are readonly because the content hash is computed from them at
        /// construction; changing one later would leave the stored hash out of step.
        /// </summary>
        public readonly Entry<IfcId> ForLayerSet;
        public readonly Entry<IfcLayerSetDirectionEnum> LayerSetDirection;
        public readonly Entry<IfcDirectionSenseEnum> DirectionSense;
        public readonly Entry<double> OffsetFromReferenceLine;
        public readonly Entry<double> ReferenceExtent;

        /// <summary>
        /// The public constructor computes the hash itself and registers the instance in the given
        /// database. Import and AddCopyTo rely on it, so anything built through it is added right
        /// away.
        /// </summary>
        public IfcMaterialLayerSetUsage(IfcDatabase database,
            IfcId id,
            Entry<IfcId> forLayerSet_1,
            Entry<IfcLayerSetDirectionEnum> layerSetDirection_2,
            Entry<IfcDirectionSenseEnum> directionSense_3,
            Entry<double> offsetFromReferenceLine_4,
            Entry<double> referenceExtent_5)
            : this(database,
                  id, 
                  forLayerSet_1,
                  layerSetDirection_2,
                  directionSense_3,
                  offsetFromReferenceLine_4,
                  referenceExtent_5,
                  ComputeContentHash(forLayerSet_1,layerSetDirection_2,directionSense_3,offsetFromReferenceLine_4,referenceExtent_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Only assigns state; it does not register. Spawn and SpawnDeepCopyTo use it for lookup
        /// probes and register explicitly afterwards.
        /// </summary>
        private IfcMaterialLayerSetUsage(IfcDatabase database,
            IfcId id,
            Entry<IfcId> forLayerSet_1,
            Entry<IfcLayerSetDirectionEnum> layerSetDirection_2,
            Entry<IfcDirectionSenseEnum> directionSense_3,
            Entry<double> offsetFromReferenceLine_4,
            Entry<double> referenceExtent_5,
            uint contentHash)
            : base(database, id, contentHash)
        {
            this.ForLayerSet = forLayerSet_1;
            this.LayerSetDirection = layerSetDirection_2;
            this.DirectionSense = directionSense_3;
            this.OffsetFromReferenceLine = offsetFromReferenceLine_4;
            this.ReferenceExtent = referenceExtent_5;
        }

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcMaterialLayerSetUsage;
        }

        //added from IFC Schema

        public IMaterialLayerSet LayerSet => ForLayerSet.Data == DataEntry.Value ? Database.GetObject(ForLayerSet.Value) as IMaterialLayerSet : null;
        /// <summary>
        /// Each getter falls back to a NULL enum member, or to 0 for the lengths, when its entry
        /// holds no value.
        /// </summary>
        public NotIfc.IfcCommon.IfcLayerSetDirectionEnum GetLayerSetDirection => LayerSetDirection.Data == DataEntry.Value ? (NotIfc.IfcCommon.IfcLayerSetDirectionEnum)LayerSetDirection.Value : NotIfc.IfcCommon.IfcLayerSetDirectionEnum.NULL;
        public NotIfc.IfcCommon.IfcDirectionSenseEnum GetDirectionSense => DirectionSense.Data == DataEntry.Value ? (NotIfc.IfcCommon.IfcDirectionSenseEnum)DirectionSense.Value : NotIfc.IfcCommon.IfcDirectionSenseEnum.NULL;
        public double GetOffsetFromReferenceLine => OffsetFromReferenceLine.Data == DataEntry.Value ? OffsetFromReferenceLine.Value : 0;
        public double? GetReferenceExtent => ReferenceExtent.Data == DataEntry.Value ? ReferenceExtent.Value : 0;


        //****
        //**** Generic
        //****
        #region GenericImport
        public static (bool Success, IfcBase Instance) TryMaterialLayerSetUsageFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            // A parse failure does not stop the import. The error is logged, a Null entry is
            // substituted, and the other attributes are still parsed, so an instance is always
            // built and returned with Success set to false.
            var success = true;
            string item;

            // Missing trailing arguments are read as "$", the STEP-file marker for an unset
            // attribute, so a short list is treated like explicit unset values.
            item = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> entry_forLayerSet_1))
            { success = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialLayerSetUsage " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); entry_forLayerSet_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            item = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<NotIfc.Ifc4.IfcLayerSetDirectionEnum> entry_layerSetDirection_2))
            { success = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialLayerSetUsage " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcLayerSetDirectionEnum> from " + item); entry_layerSetDirection_2 = new Entry<NotIfc.Ifc4.IfcLayerSetDirectionEnum>(DataEntry.Null, NotIfc.Ifc4.IfcLayerSetDirectionEnum.NULL); }
            item = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<NotIfc.Ifc4.IfcDirectionSenseEnum> entry_directionSense_3))
            { success = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialLayerSetUsage " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDirectionSenseEnum> from " + item); entry_directionSense_3 = new Entry<NotIfc.Ifc4.IfcDirectionSenseEnum>(DataEntry.Null, NotIfc.Ifc4.IfcDirectionSenseEnum.NULL); }
            item = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> entry_offsetFromReferenceLine_4))
            { success = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialLayerSetUsage " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item); entry_offsetFromReferenceLine_4 = new Entry<double>(DataEntry.Null, 0); }
            item = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(item, out Entry<double> entry_referenceExtent_5))
            { success = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialLayerSetUsage " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item); entry_referenceExtent_5 = new Entry<double>(DataEntry.Null, 0); }

            // Passing the database here means the instance is registered under the given id even
            // when some attributes failed to parse.
            return (success,new IfcMaterialLayerSetUsage(database, id, entry_forLayerSet_1, entry_layerSetDirection_2, entry_directionSense_3, entry_offsetFromReferenceLine_4, entry_referenceExtent_5));
        }
        #endregion

        #region GenericExport
        public override string ToString()
        {
            // Writes the attributes in the same schema order that the import reads them from the
            // data list, so the output can be parsed back.
            return ImportIO.ToIfcString(IfcId) + "= IFCMATERIALLAYERSETUSAGE(" + ImportIO.ToIfcString(ForLayerSet) + "," + ImportIO.ToIfcString(LayerSetDirection) + "," + ImportIO.ToIfcString(DirectionSense) + "," + ImportIO.ToIfcString(OffsetFromReferenceLine) + "," + ImportIO.ToIfcString(ReferenceExtent) + ");";
        }
        #endregion

        #region Algorithms
        /// <summary>
        /// The layer set is the only attribute that refers to another object. It is yielded only
        /// when it holds a value that is not a null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (ForLayerSet.Data == DataEntry.Value && !ForLayerSet.Value.IsNull)
            {
                yield return ForLayerSet.Value;
            }
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the object's own id and the layer set reference are translated through the map.
            // The enums and lengths are copied as they are, and the public constructor registers
            // the copy in the other database.
            var id = IfcId.IfcIdCopy(map);
            var entry_forLayerSet_1 = ImportExtensions.IfcIdCopy(ForLayerSet, map);
            new IfcMaterialLayerSetUsage(other, id, entry_forLayerSet_1, this.LayerSetDirection, this.DirectionSense, this.OffsetFromReferenceLine, this.ReferenceExtent);
        }

        //Replicates deep structure, but merge when possible
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entry already in the map means this object was copied or matched earlier, so
            // repeated visits through shared references do nothing.
            if (!map.ContainsKey(this.IfcId))
            {
                // The referenced layer set is spawned or matched in the target first. That way the
                // hash and lookup below use its id in the target, not its id in this database.
                var entry_forLayerSet_1 = ImportExtensions.IfcIdSpawn(ForLayerSet,Database, thisAddOns,target, targetAddOns,map);
                var contentHash = ComputeContentHash(entry_forLayerSet_1, this.LayerSetDirection, this.DirectionSense, this.OffsetFromReferenceLine, this.ReferenceExtent);

                //Search for existing
                var existing = target.ExistingIfcId(new IfcMaterialLayerSetUsage(null, IfcId.Null, entry_forLayerSet_1, this.LayerSetDirection,this.DirectionSense, this.OffsetFromReferenceLine, this.ReferenceExtent, contentHash));
                if (existing != null)
                {
                    //Determine whether full comparison removes all doubt
                    foreach (var ex in existing.OrderBy(x => x.Id)) //this could eventually disturb deeper mapping
                    {
                        // Candidates with the same hash are checked in ascending id order with a
                        // full deep comparison, because matching hashes alone do not prove
                        // equality. The first one that passes is reused.
                        var other = (IfcMaterialLayerSetUsage)target.GetObject(ex);
                        if (DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            map.Add(this.IfcId, ex);
                            return;
                        }
                    }
                }

                //Not found, spawn new
                var instance = new IfcMaterialLayerSetUsage(target, new IfcId(target.MaxIfcId() + 1), entry_forLayerSet_1, this.LayerSetDirection, this.DirectionSense, this.OffsetFromReferenceLine, this.ReferenceExtent, contentHash);
                // The map entry is added only after registration and before add-ons are spawned,
                // so each add-on can resolve this object's new id through the map or the hook id.
                instance.AddToDatabase();
                        
                map.Add(this.IfcId, instance.IfcId);

                //Add Add-On objects that reference this object
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null)
                {
                    // Add-on ids that do not resolve to an object in this database are skipped.
                    foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, instance.IfcId); 
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing: AddOnTo below is empty, so this type never attaches to another object as
        /// an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        { 
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcMaterialLayerSetUsage instance)
            {
                // The layer set is compared by its raw id, so this test only means something
                // between instances in the same database. DeepEquals is the version for comparing
                // across databases.
                if (ForLayerSet == instance.ForLayerSet &&
                    LayerSetDirection == instance.LayerSetDirection &&
                    DirectionSense == instance.DirectionSense &&
                    OffsetFromReferenceLine == instance.OffsetFromReferenceLine &&
                    ReferenceExtent == instance.ReferenceExtent)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Deep
        /// <summary>
        /// Returns no ids, consistent with the empty SpawnAddOnTo.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Follows ComputeContentHash, but hashes the referenced layer set by its deep content
        /// instead of its id. It also adds a hash of this object's add-on list, which is null when
        /// the dictionary is null or has no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, this.ForLayerSet, addOns);
            crc.Add((byte)this.LayerSetDirection.Data);
            if (this.LayerSetDirection.Data == DataEntry.Value)
                crc.Add((byte)this.LayerSetDirection.Value);
            crc.Add((byte)this.DirectionSense.Data);
            if (this.DirectionSense.Data == DataEntry.Value)
                crc.Add((byte)this.DirectionSense.Value);
            crc.Add(this.OffsetFromReferenceLine);
            crc.Add(this.ReferenceExtent);
            var lookup = addOns == null ? null : (addOns.TryGetValue(this.IfcId, out var hashMap) ? hashMap : null);
            crc.Add(Database.DeepHashExpressSet(lookup, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Cheapest checks come first: type, then the layer set compared deeply across both
        /// databases, then the scalar entries, and finally the two add-on lists, each looked up by
        /// its own object's id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcMaterialLayerSetUsage instance)) return false;
            if (!Database.DeepEquals(this.ForLayerSet, thisAddOns, instance.Database, instance.ForLayerSet, itemAddOns))
                return false;
            if (this.LayerSetDirection != instance.LayerSetDirection)
                return false;
            if (this.DirectionSense != instance.DirectionSense)
                return false;
            if (this.OffsetFromReferenceLine != instance.OffsetFromReferenceLine)
                return false;
            if (this.ReferenceExtent != instance.ReferenceExtent)
                return false;
            var lookup1 = thisAddOns == null ? null : (thisAddOns.TryGetValue(this.IfcId, out var hashMap) ? hashMap : null);
            var lookup2 = itemAddOns == null ? null : (itemAddOns.TryGetValue(instance.IfcId, out var hashMap2) ? hashMap2 : null);
            return Database.DeepEqualsExpressSet(lookup1, thisAddOns, instance.Database, lookup2, itemAddOns, true);
        }
        #endregion
    }
}
