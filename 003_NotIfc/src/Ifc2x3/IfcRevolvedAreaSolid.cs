/*
 * Holds a revolved area solid: references to a swept area, a position and an axis, plus an angle.
 * An instance can be parsed from attribute strings, found or created by Spawn, or copied into
 * another database with AddCopyTo. ComputeContentHash serves every construction path, so a probe
 * built in Spawn hashes like any stored instance with the same attributes. ToString writes the
 * attributes in the order the parser reads them. DeepHash and DeepEquals compare referenced
 * entities by content rather than by id.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRevolvedAreaSolid : IfcSweptAreaSolid
    {
        public readonly Entry<IfcId> Axis;
        public readonly Entry<double> Angle;

        public override IfcClassId ClassId() => IfcClassId.IfcRevolvedAreaSolid;
        /// <summary>
        /// Computes the content hash first, then registers the finished instance through
        /// AddToDatabase.
        /// </summary>
        public IfcRevolvedAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> axis_3, Entry<double> angle_4) : this (database, id, sweptArea_1, position_2, axis_3, angle_4, ComputeContentHash(sweptArea_1,position_2,axis_3,angle_4)) { AddToDatabase(); }
        /// <summary>
        /// Does not register itself. This lets Spawn build a probe with no database and choose the
        /// id before adding.
        /// </summary>
        private IfcRevolvedAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> axis_3, Entry<double> angle_4, uint contentHash ) : base(database, id, sweptArea_1, position_2, contentHash)
        {
            Axis = axis_3;
            Angle = angle_4;
        }

        //Alternative construction
        public static IfcRevolvedAreaSolid Spawn(IfcDatabase db, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> axis_3, Entry<double> angle_4)
        {
            uint hash = ComputeContentHash( sweptArea_1, position_2, axis_3, angle_4); 
            // The probe has a null database and a null id, so only its attributes and hash take
            // part in the lookup.
            IEnumerable<IfcId>? existing = db.ExistingIfcId(new IfcRevolvedAreaSolid(null, IfcId.Null, sweptArea_1, position_2, axis_3, angle_4, hash));
            // When matches exist, the lowest id wins: matches 12 and 7 return entity 7. Repeated
            // spawns of equal content therefore share one instance.
            if (null != existing) return (IfcRevolvedAreaSolid)db.GetObject(new IfcId( existing.Select(x=>x.Id).Min()));

            // A new id is one above the current maximum: a maximum of 40 gives 41.
            IfcRevolvedAreaSolid inst = new IfcRevolvedAreaSolid(db, new IfcId(db.MaxIfcId() + 1), sweptArea_1, position_2, axis_3, angle_4, hash);
            inst.AddToDatabase();
            return inst;
        }
        public static (bool, IfcBase) TryRevolvedAreaSolidFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            string item;
            bool parseOk = true;
            // Attributes are read by position; any entry missing from a short list is treated as
            // "$".
            item = (0 < data.Count) ? (data[0]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> sweptArea_1))
            {
                // On failure an error is logged, parseOk is cleared and a Null entry is used
                // instead, so the remaining attributes are still parsed.
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRevolvedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
                sweptArea_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = (1 < data.Count) ? (data[1]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> position_2))
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRevolvedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
                position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = (2 < data.Count) ? (data[2]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> axis_3))
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRevolvedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
                axis_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = (3 < data.Count) ? (data[3]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<double> angle_4))
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRevolvedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
                angle_4 = new Entry<double>(DataEntry.Null, default);
            }

            // The public constructor adds the entity to the database even when parseOk is false.
            return new(parseOk, new IfcRevolvedAreaSolid(database, id, sweptArea_1, position_2, axis_3, angle_4));
        }

        override public string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCREVOLVEDAREASOLID(" + ImportIO.ToIfcString(SweptArea) + "," + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(Axis) + "," + ImportIO.ToIfcString(Angle) + ");"; }
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId i in base.ReferencedIfcIds())
                yield return i;

            if (Axis.Data == DataEntry.Value && !Axis.Value.IsNull)
                yield return Axis.Value;
        }
        override public void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id and each reference are mapped through map. Angle passes through
            // unchanged, and the public constructor registers the copy in other.
            IfcId id_c_ = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> sweptArea_1_c_ = ImportExtensions.IfcIdCopy(SweptArea, map);
            Entry<IfcId> position_2_c_ = ImportExtensions.IfcIdCopy(Position, map);
            Entry<IfcId> axis_3_c_ = ImportExtensions.IfcIdCopy(Axis, map);
            new IfcRevolvedAreaSolid(other, id_c_, sweptArea_1_c_, position_2_c_, axis_3_c_, Angle );
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }
        /// <summary>
        /// References are compared by id only, so two solids pointing at distinct but identical
        /// axis entities differ here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            IfcRevolvedAreaSolid? inst = item as IfcRevolvedAreaSolid;
            if (null != inst)
                return SweptArea == inst.SweptArea && Position == inst.Position && Axis == inst.Axis && Angle == inst.Angle;

            return false;
        }
        /// <summary>
        /// CRC32 over the four entries in constructor order. Reordering these calls changes the
        /// hash of every instance.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> axis_3, Entry<double> angle_4)
        {
            Obtevia.Crc32 hash = new();
            ImportIO.Add(hash, sweptArea_1);
            ImportIO.Add(hash, position_2);
            ImportIO.Add(hash, axis_3);
            ImportIO.Add(hash, angle_4);
            return hash.Inverse;
        }

        /// <summary>
        /// Attaches to no other entity, so callAsAddOn has nothing to skip in DeepHash or
        /// DeepEquals.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// References contribute the deep hash of their targets, so equal geometry under different
        /// ids hashes alike. Angle is hashed as a plain value.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hash = new();
            ImportDeepComparison.AddDeepHash( hash, Database, SweptArea, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, Position, addOns );
            ImportDeepComparison.AddDeepHash( hash, Database, Axis, addOns );
            ImportIO.Add( hash, Angle  );
            List<IfcId>? addOnToList = null;
            if( null != addOns && addOns.TryGetValue( IfcId, out List<IfcId> valAddOn ) )
                addOnToList = valAddOn;
            // Add-ons registered for this id are folded in as a set; when none are registered, a
            // null list is passed.
            hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnToList, addOns, true ) );
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (null == item) return false;
            IfcRevolvedAreaSolid? inst = item as IfcRevolvedAreaSolid;
            if (null == inst) return false;

            if (false == ImportDeepComparison.DeepEquals(Database, SweptArea,    thisAddOns, inst.Database, inst.SweptArea, itemAddOns)) return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Position,     thisAddOns, inst.Database, inst.Position,  itemAddOns)) return false;
            if (false == ImportDeepComparison.DeepEquals(Database, Axis,         thisAddOns, inst.Database, inst.Axis,      itemAddOns)) return false;
            // Angle is checked only after all three references match. The method returns false at
            // the first difference.
            if( Angle != inst.Angle ) return false;
            
            
            List<IfcId>? listThis = null;
            if( null != thisAddOns && thisAddOns.TryGetValue( IfcId, out List<IfcId> addOnThis ) )
                listThis = addOnThis;
            List<IfcId>? listInst = null;
            if( null != itemAddOns && itemAddOns.TryGetValue( inst.IfcId, out List<IfcId> addOnInst ) )
                listInst = addOnInst;
            return SharedDeepComparison.DeepEqualsExpressSet( Database, listThis, thisAddOns, inst.Database, listInst, itemAddOns, true );
        }

    }
}
