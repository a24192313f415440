/*
 * Adds a second swept-area reference, EndSweptArea, to the revolved solid and repeats each
 * operation of the parent with that fifth attribute included: parsing from and writing to a STEP
 * attribute list, shallow and deep comparison, content hashing, and copying between databases. Its
 * private constructor passes a five-attribute content hash up to the parent's protected
 * constructor, so the stored hash covers EndSweptArea too. Spawn and SpawnDeepCopyTo use that
 * constructor with a null database to build unregistered probes for ExistingIfcId, and register
 * only the copy they keep. Because the class is sealed, the type test in the comparisons stands in
 * for a ClassId check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static NotIfc.ImportIO;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedDeepComparison;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedExtensions;
using IfcLabel = System.String;
using IfcText = System.String;
using IfcInteger = System.Int32;
using IfcBoolean = System.Boolean;
using IfcLogical = System.Nullable<System.Boolean>;
using IfcIdentifier = System.String;
using IfcGloballyUniqueId = Obtevia.QGuid;

namespace NotIfc.Ifc4
{
    public sealed class IfcRevolvedAreaSolidTapered : IfcRevolvedAreaSolid
    {
        
        /// <summary>
        /// A reference like SweptArea: it is mapped, spawned and deep-compared alongside the other
        /// references, and ReferencedIfcIds reports it when it is set.
        /// </summary>
        public readonly Entry<IfcId> EndSweptArea;
        
        public override IfcClassId ClassId() => IfcClassId.IfcRevolvedAreaSolidTapered;
        
        /// <summary>
        /// Registers the entity in database on construction, like the parent's public constructor,
        /// and chains to the private constructor so that the content hash includes EndSweptArea.
        /// </summary>
        public IfcRevolvedAreaSolidTapered(IfcDatabase database, IfcId id, Entry<IfcId>  sweptArea_1, Entry<IfcId>  position_2, Entry<IfcId>  axis_3, Entry<double>  angle_4, Entry<IfcId>  endSweptArea_5) :
            this(database, id, sweptArea_1, position_2, axis_3, angle_4, endSweptArea_5, ComputeContentHash(sweptArea_1, position_2, axis_3, angle_4, endSweptArea_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the entity; it hands the five-attribute hash to the parent's protected
        /// constructor, which passes it on with SweptArea and Position to the swept-area base.
        /// </summary>
        private IfcRevolvedAreaSolidTapered(IfcDatabase database, IfcId id, Entry<IfcId>  sweptArea_1, Entry<IfcId>  position_2, Entry<IfcId>  axis_3, Entry<double>  angle_4, Entry<IfcId>  endSweptArea_5, uint contentHash) :
            base(database, id, sweptArea_1, position_2, axis_3, angle_4, contentHash)
        {
            EndSweptArea = endSweptArea_5;
        }
        
        /// <summary>
        /// Creates a new IfcRevolvedAreaSolidTapered entity input instance if another identical entity does not already exist in another database. Otherwise a reference to the existing entity is returned.
        /// </summary>
        /// <param name="db">IfcDatabase in which to create the new object.</param>
        /// <param name="sweptArea_1">Provide the constructor value for attribute SweptArea.</param>
        /// <param name="position_2">Provide the constructor value for attribute Position.</param>
        /// <param name="axis_3">Provide the constructor value for attribute Axis.</param>
        /// <param name="angle_4">Provide the constructor value for attribute Angle.</param>
        /// <param name="endSweptArea_5">Provide the constructor value for attribute EndSweptArea.</param>
        public static IfcRevolvedAreaSolidTapered Spawn(IfcDatabase db,Entry<IfcId>  sweptArea_1, Entry<IfcId>  position_2, Entry<IfcId>  axis_3, Entry<double>  angle_4, Entry<IfcId>  endSweptArea_5)
        {
            // The hash covers all five attributes, the same set that SameContent compares.
            var hash = ComputeContentHash(sweptArea_1, position_2, axis_3, angle_4, endSweptArea_5);

            var matches = db.ExistingIfcId(new IfcRevolvedAreaSolidTapered(null, IfcId.Null,
                sweptArea_1, position_2, axis_3, angle_4, endSweptArea_5, hash));
            if (matches != null)
            {
                // When several entities match, the one with the smallest id is returned; for
                // example, matches 12, 7 and 30 give 7.
                return (IfcRevolvedAreaSolidTapered) db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
            }
            // The new id is the database maximum plus one, so 41 gives 42; registration is
            // explicit because the private constructor skips it.
            var result = new IfcRevolvedAreaSolidTapered(db, new IfcId(db.MaxIfcId()+1), sweptArea_1, position_2, axis_3, angle_4, endSweptArea_5, hash);
            result.AddToDatabase();
            return result;
        }
        
        /// <summary>
        /// Reads five positional attributes: SweptArea, Position, Axis, Angle and EndSweptArea.
        /// Each failed parse is logged with the entity id and the raw text, replaced by a null
        /// entry, and clears success. Later attributes are still parsed, and the entity is still
        /// built and registered through the public constructor.
        /// </summary>
        public static (bool, IfcBase) TryRevolvedAreaSolidTaperedFromIfcString(IfcDatabase database, IfcId id, QGuid originalGuid, List<string> data)
        {
            string d;
            var success = true;
            
            // Positions past the end of data are read as "$", the STEP unset mark; a list of four
            // items leaves EndSweptArea parsed from "$".
            d = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId>  sweptArea_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRevolvedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                sweptArea_1 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            
            d = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId>  position_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRevolvedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                position_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            
            d = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId>  axis_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRevolvedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                axis_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            
            d = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double>  angle_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRevolvedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + d);
                // A failed angle becomes a null entry carrying default(double), which is 0.
                angle_4 = new Entry<double>(DataEntry.Null,default(double));
            }
            
            d = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId>  endSweptArea_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRevolvedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                endSweptArea_5 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            
            return (success, new IfcRevolvedAreaSolidTapered(database,id,sweptArea_1,position_2,axis_3,angle_4,endSweptArea_5));
        }
        #region export
        /// <summary>
        /// Writes the same layout as the parent with EndSweptArea appended as the fifth attribute,
        /// matching the order the parser reads.
        /// </summary>
        public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCREVOLVEDAREASOLIDTAPERED({ImportIO.ToIfcString(SweptArea)},{ImportIO.ToIfcString(Position)},{ImportIO.ToIfcString(Axis)},{ImportIO.ToIfcString(Angle)},{ImportIO.ToIfcString(EndSweptArea)});";
        #endregion
        /// <summary>
        /// Yields the parent's references, which include Axis, then EndSweptArea when it holds a
        /// value that is not the null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (EndSweptArea.Data==DataEntry.Value && !EndSweptArea.Value.IsNull)
            {
                yield return EndSweptArea.Value;
            }
        }
        #region copy
        /// <summary>
        /// Maps this id and all four references through map, then builds the copy in other with the
        /// public constructor, which registers it; Angle is copied unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // make new ids
            var newId = SharedExtensions.IfcIdCopy(IfcId, map);
            var newSweptAreaId = ImportExtensions.IfcIdCopy(SweptArea, map);
            var newPosId = ImportExtensions.IfcIdCopy(Position, map);
            var newAxisId = ImportExtensions.IfcIdCopy(Axis, map);
            var newEndSweptAreaId = ImportExtensions.IfcIdCopy(EndSweptArea, map);
            // make new enity 
            var x = new IfcRevolvedAreaSolidTapered(other, newId, newSweptAreaId, newPosId, newAxisId, Angle, newEndSweptAreaId); 
        }

        /// <summary>
        /// Returns at once when map already has this id, so an entity reached through several
        /// references is copied only once.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map,Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target,Dictionary<IfcId,List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // All four references are placed in target first, because their target ids feed
                // the content hash and the probe.
                var newSweptArea = SweptArea.IfcIdSpawn(Database,thisAddOns,target,targetAddOns, map);
                var newPosId = Position.IfcIdSpawn(Database,thisAddOns,target,targetAddOns, map);
                var newAxis = Axis.IfcIdSpawn(Database,thisAddOns,target,targetAddOns, map);
                var newEndSweptArea = EndSweptArea.IfcIdSpawn(Database,thisAddOns,target,targetAddOns, map);
                var hash = ComputeContentHash(newSweptArea, newPosId, newAxis, Angle, newEndSweptArea);
                var matches = target.ExistingIfcId(new IfcRevolvedAreaSolidTapered(null,IfcId.Null,
                    newSweptArea, newPosId, newAxis, Angle, newEndSweptArea, hash));
                // Hash matches are candidates only. They are taken in ascending id order, and the
                // first that DeepEquals confirms is mapped to, without spawning add-ons.
                if (matches != null)
                {
                    // OK , we found an alike, but is it exactly the same
                    foreach (var matchId in matches.OrderBy(x => x.Id))
                    {
                        var m = (IfcRevolvedAreaSolidTapered)target.GetObject(matchId);
                        if (this.DeepEquals(thisAddOns, m, targetAddOns, false))
                        {
                            // OK , it is alredy in new database
                            map.Add(IfcId,matchId);
                            return;
                        }
                    }
                }
                // no previous entities with the same content, let's make a copy    
                var copy = new IfcRevolvedAreaSolidTapered(target, new IfcId(target.MaxIfcId()+1), newSweptArea, newPosId, newAxis, Angle, newEndSweptArea, hash);
                // The copy gets the target's maximum id plus one and must be registered
                // explicitly. Its mapping is added before add-ons are spawned, so any spawning
                // that reaches this entity again stops at the map check. Each listed add-on id is
                // resolved in the source database, ids that resolve to null are skipped, and the
                // rest are spawned with the copy's id as their hook.
                copy.AddToDatabase();
                // Set the map 
                map.Add(IfcId,copy.IfcId);
                
                // spawn addOns
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
                {
                   
                    // get eache addOn from this database, and order the spawning
                    foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x=>x!=null))
                    {
                        // Spawn the addOn
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Left empty in line with AddOnTo returning no ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map,Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target,Dictionary<IfcId,List<IfcId>> targetAddOns,IfcId hookId)
        {
            // Do nothing, entity has no addOns
        }
        #endregion
        #region equality
        /// <summary>
        /// Returns true if the entity has identical data to the argument.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // For this entity, same data means the same shallow content.
            return SameContent(item);
        }

        /// <summary>
        /// Returns true if the entity has identical data and attributes to the argument.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Compares referenced ids directly, not the entities behind them. No ClassId check is
            // needed: the class is sealed, so passing the type test already means the same class.
            return (item!=null && 
                 item is IfcRevolvedAreaSolidTapered x
                && SweptArea==x.SweptArea
                && Position==x.Position
                && Axis==x.Axis
                && Angle==x.Angle
                && EndSweptArea==x.EndSweptArea
            );
        }

        /// <summary>
        /// Hashes the five entries in attribute order with CRC32 and returns Inverse; the parent's
        /// four-attribute version is private to the parent, so calls in this class reach this one.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> axis_3, Entry<double> angle_4, Entry<IfcId> endSweptArea_5)
        {
            var hash = new Crc32();
            hash.Add(sweptArea_1);
            hash.Add(position_2);
            hash.Add(axis_3);
            hash.Add(angle_4);
            hash.Add(endSweptArea_5);
            return hash.Inverse;
        }
        #endregion
        #region deep compare
        /// <summary>
        /// Returns no ids, because this entity is not attached as an add-on to any other.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Deep-hashes the three inherited references and EndSweptArea through Database, adds Angle
        /// by value, then folds in the hash of this entity's add-on set, passing null when addOns
        /// is null or has no entry for this id. The inputs mirror DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database,SweptArea,addOns);
            hash.AddDeepHash(Database,Position,addOns);
            hash.AddDeepHash(Database,Axis,addOns);
            hash.Add(Angle);
            hash.AddDeepHash(Database,EndSweptArea,addOns);
            var thisAddOns = addOns!=null && addOns.TryGetValue(IfcId, out var val) ? val : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Stops at the first difference: references are compared by content across the two
            // databases, Angle by value, and the add-on sets of both entities last.
            if (ReferenceEquals(item, null)) return false;
            if (!(item is IfcRevolvedAreaSolidTapered m)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,SweptArea,thisAddOns, m.Database, m.SweptArea, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,Position,thisAddOns, m.Database, m.Position, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,Axis,thisAddOns, m.Database, m.Axis, itemAddOns)) return false;
            if (Angle != m.Angle) return false;
            if (!ImportDeepComparison.DeepEquals(Database,EndSweptArea,thisAddOns, m.Database, m.EndSweptArea, itemAddOns)) return false;
            // Each side's add-ons come from its own dictionary, keyed by its own id; a null
            // dictionary or a missing key yields null.
            var theseAddOns = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var val) ? val : null;
            var itsAddOns = itemAddOns!=null && itemAddOns.TryGetValue(m.IfcId, out var mval) ? mval : null;
            return Database.DeepEqualsExpressSet(theseAddOns, thisAddOns, m.Database, itsAddOns, itemAddOns, true);
        }

        #endregion
    }
}
