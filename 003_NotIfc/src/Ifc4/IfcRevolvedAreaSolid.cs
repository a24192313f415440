/*
 * Holds an axis reference and an angle value on top of the swept-area attributes, and lets the
 * entity be parsed from a STEP attribute list, written back as a STEP line, copied between
 * databases and compared. Entities are created either by the public constructor, which registers
 * them at once, or by Spawn, which first looks for a stored entity with the same shallow content.
 * The content hash and SameContent compare referenced ids directly, while DeepHash and DeepEquals
 * follow references into the database so that entities from different databases can be matched.
 * SpawnDeepCopyTo combines both: it copies references first, then reuses a deep-equal entity or
 * creates a new one and records the mapping.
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
    public class IfcRevolvedAreaSolid : IfcSweptAreaSolid
    {
        
        /// <summary>
        /// Reference to another entity; ReferencedIfcIds reports it only when it holds a value that
        /// is not the null id.
        /// </summary>
        public readonly Entry<IfcId> Axis;
        
        /// <summary>
        /// Stored as a plain value rather than a reference, so copying passes it unchanged and deep
        /// comparison checks it with != instead of following it.
        /// </summary>
        public readonly Entry<double> Angle;
        
        public override IfcClassId ClassId() => IfcClassId.IfcRevolvedAreaSolid;
        
        /// <summary>
        /// Registers the entity in database as soon as it is built; callers that want to reuse an
        /// existing entity with the same content go through Spawn instead.
        /// </summary>
        public IfcRevolvedAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId>  sweptArea_1, Entry<IfcId>  position_2, Entry<IfcId>  axis_3, Entry<double>  angle_4) :
            this(database, id, sweptArea_1, position_2, axis_3, angle_4, ComputeContentHash(sweptArea_1, position_2, axis_3, angle_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Builds the entity without registering it. Spawn and SpawnDeepCopyTo use it with a null
        /// database and the null id to make a probe for ExistingIfcId, and call AddToDatabase
        /// themselves only for the copy they keep. The content hash is passed in so the subclass
        /// can supply one covering its extra attribute.
        /// </summary>
        protected IfcRevolvedAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId>  sweptArea_1, Entry<IfcId>  position_2, Entry<IfcId>  axis_3, Entry<double>  angle_4, uint contentHash) :
            base(database, id, sweptArea_1, position_2, contentHash)
        {
            Axis = axis_3;
            Angle = angle_4;
        }
        
        /// <summary>
        /// Creates a new IfcRevolvedAreaSolid entity input instance if another identical entity does not already exist in another database. Otherwise a reference to the existing entity is returned.
        /// </summary>
        /// <param name="db">IfcDatabase in which to create the new object.</param>
        /// <param name="sweptArea_1">Provide the constructor value for attribute SweptArea.</param>
        /// <param name="position_2">Provide the constructor value for attribute Position.</param>
        /// <param name="axis_3">Provide the constructor value for attribute Axis.</param>
        /// <param name="angle_4">Provide the constructor value for attribute Angle.</param>
        public static IfcRevolvedAreaSolid Spawn(IfcDatabase db,Entry<IfcId>  sweptArea_1, Entry<IfcId>  position_2, Entry<IfcId>  axis_3, Entry<double>  angle_4)
        {
            // The hash covers the same four attributes that SameContent compares.
            var hash = ComputeContentHash(sweptArea_1, position_2, axis_3, angle_4);

            // A null result from ExistingIfcId is taken to mean that no stored entity matches the
            // probe.
            var matches = db.ExistingIfcId(new IfcRevolvedAreaSolid(null, IfcId.Null,
                sweptArea_1, position_2, axis_3, angle_4, hash));
            if (matches != null)
            {
                // Several matches resolve to the smallest id: with matches 12, 7 and 30, the
                // entity with id 7 is returned, cast to this type.
                return (IfcRevolvedAreaSolid) db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
            }
            // The new id is one above the database's current maximum, so a maximum of 41 gives 42;
            // the protected constructor does not register, hence the explicit AddToDatabase.
            var result = new IfcRevolvedAreaSolid(db, new IfcId(db.MaxIfcId()+1), sweptArea_1, position_2, axis_3, angle_4, hash);
            result.AddToDatabase();
            return result;
        }
        
        /// <summary>
        /// Reads the positional attributes in the order SweptArea, Position, Axis, Angle. A failed
        /// parse is logged with the entity id and the raw text, that attribute becomes a null
        /// entry, and success turns false. Parsing still continues, and an entity is still built
        /// and registered through the public constructor, so the caller gets both the flag and the
        /// partly filled entity.
        /// </summary>
        public static (bool, IfcBase) TryRevolvedAreaSolidFromIfcString(IfcDatabase database, IfcId id, QGuid originalGuid, List<string> data)
        {
            string d;
            var success = true;
            
            // A position past the end of data is read as "$", the STEP mark for an unset value;
            // with only two items, Axis and Angle are both parsed from "$".
            d = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId>  sweptArea_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRevolvedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                sweptArea_1 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            
            d = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId>  position_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRevolvedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                position_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            
            d = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId>  axis_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRevolvedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                axis_3 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            
            d = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double>  angle_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,"IfcRevolvedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + d);
                // The fallback angle is a null entry carrying default(double), which is 0.
                angle_4 = new Entry<double>(DataEntry.Null,default(double));
            }
            
            return (success, new IfcRevolvedAreaSolid(database,id,sweptArea_1,position_2,axis_3,angle_4));
        }
        #region export
        /// <summary>
        /// Writes the entity id, an equals sign, the upper-case entity name and the four
        /// attributes, in the same order the parser reads them, ending with a semicolon.
        /// </summary>
        public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCREVOLVEDAREASOLID({ImportIO.ToIfcString(SweptArea)},{ImportIO.ToIfcString(Position)},{ImportIO.ToIfcString(Axis)},{ImportIO.ToIfcString(Angle)});";
        #endregion
        /// <summary>
        /// Yields the base class's references first, then Axis, leaving out an Axis that holds no
        /// value or holds the null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (Axis.Data==DataEntry.Value && !Axis.Value.IsNull)
            {
                yield return Axis.Value;
            }
        }
        #region copy
        /// <summary>
        /// Maps this entity's id and its three references through map, then builds the copy in
        /// other with the public constructor, which registers it; Angle needs no mapping and is
        /// passed as is.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // make new ids
            var newId = SharedExtensions.IfcIdCopy(IfcId, map);
            var newSweptAreaId = ImportExtensions.IfcIdCopy(SweptArea, map);
            var newPosId = ImportExtensions.IfcIdCopy(Position, map);
            var newAxisId = ImportExtensions.IfcIdCopy(Axis, map);
            // make new enity 
            var x = new IfcRevolvedAreaSolid(other, newId, newSweptAreaId, newPosId, newAxisId, Angle); 
        }

        /// <summary>
        /// Does nothing when map already holds this entity's id, so an entity reached through
        /// several references is copied only once per map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map,Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target,Dictionary<IfcId,List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // References are placed in target before this entity, because the content hash and
                // the probe need their target ids.
                var newSweptArea = SweptArea.IfcIdSpawn(Database,thisAddOns,target,targetAddOns, map);
                var newPosId = Position.IfcIdSpawn(Database,thisAddOns,target,targetAddOns, map);
                var newAxis = Axis.IfcIdSpawn(Database,thisAddOns,target,targetAddOns, map);
                var hash = ComputeContentHash(newSweptArea, newPosId, newAxis, Angle);
                var matches = target.ExistingIfcId(new IfcRevolvedAreaSolid(null,IfcId.Null,
                    newSweptArea, newPosId, newAxis, Angle, hash));
                // Hash matches are only candidates. They are tried in ascending id order, and the
                // first one that DeepEquals confirms is recorded in map.
                if (matches != null)
                {
                    // OK , we found an alike, but is it exactly the same
                    foreach (var matchId in matches.OrderBy(x => x.Id))
                    {
                        var m = (IfcRevolvedAreaSolid)target.GetObject(matchId);
                        if (this.DeepEquals(thisAddOns, m, targetAddOns, false))
                        {
                            // OK , it is alredy in new database
                            map.Add(IfcId,matchId);
                            // Reusing a match returns without spawning this entity's add-ons.
                            return;
                        }
                    }
                }
                // no previous entities with the same content, let's make a copy    
                var copy = new IfcRevolvedAreaSolid(target, new IfcId(target.MaxIfcId()+1), newSweptArea, newPosId, newAxis, Angle, hash);
                // The mapping is added before the add-ons are spawned, so any spawning that
                // reaches this entity again stops at the map check. Each listed add-on id is then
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
            // Compares referenced ids directly, not the entities behind them; DeepEquals is the
            // comparison that follows them. The ClassId check stops an
            // IfcRevolvedAreaSolidTapered, which passes the type test, from counting as equal to a
            // plain one.
            return (item!=null && 
                 item is IfcRevolvedAreaSolid x
                && ClassId()==x.ClassId()
                && SweptArea==x.SweptArea
                && Position==x.Position
                && Axis==x.Axis
                && Angle==x.Angle
            );
        }

        /// <summary>
        /// Hashes the four entries in attribute order with CRC32 and returns the Inverse value;
        /// this hash goes to the base constructor and into ExistingIfcId probes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> axis_3, Entry<double> angle_4)
        {
            var hash = new Crc32();
            hash.Add(sweptArea_1);
            hash.Add(position_2);
            hash.Add(axis_3);
            hash.Add(angle_4);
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
        /// Follows each reference into Database with AddDeepHash, so the result depends on
        /// referenced content rather than ids. Angle is added directly, then the hash of the
        /// add-ons recorded for this id, with null passed when addOns is null or has no entry. The
        /// inputs mirror the checks in DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database,SweptArea,addOns);
            hash.AddDeepHash(Database,Position,addOns);
            hash.AddDeepHash(Database,Axis,addOns);
            hash.Add(Angle);
            var thisAddOns = addOns!=null && addOns.TryGetValue(IfcId, out var val) ? val : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Stops at the first difference: type and class first, then each reference compared by
            // content across the two databases, then Angle by value, and finally the add-on sets
            // of both entities.
            if (ReferenceEquals(item, null)) return false;
            if (!(item is IfcRevolvedAreaSolid m)) return false;
            if (ClassId() != m.ClassId()) return false;
            if (!ImportDeepComparison.DeepEquals(Database,SweptArea,thisAddOns, m.Database, m.SweptArea, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,Position,thisAddOns, m.Database, m.Position, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,Axis,thisAddOns, m.Database, m.Axis, itemAddOns)) return false;
            if (Angle != m.Angle) return false;
            // Each side's add-ons are looked up by its own id in its own dictionary; a null
            // dictionary or a missing entry gives null for that side.
            var theseAddOns = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out var val) ? val : null;
            var itsAddOns = itemAddOns!=null && itemAddOns.TryGetValue(m.IfcId, out var mval) ? mval : null;
            return Database.DeepEqualsExpressSet(theseAddOns, thisAddOns, m.Database, itsAddOns, itemAddOns, true);
        }

        #endregion
    }
}
