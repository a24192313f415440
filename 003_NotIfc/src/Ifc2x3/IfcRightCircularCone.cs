/*
 * Holds a right circular cone: a position reference plus height and bottom radius values.
 * Instances are built by parsing attribute strings, by Spawn (which returns an equal existing cone
 * where one exists), or by AddCopyTo into another database. A shared content hash lets Spawn match
 * a probe against stored cones. DeepHash and DeepEquals compare the position by the content of the
 * entity it references.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcRightCircularCone : IfcCsgPrimitive3D
    {
        public readonly Entry<double> Height;
        public readonly Entry<double> BottomRadius;

        public override IfcClassId ClassId() => IfcClassId.IfcRightCircularCone;
        /// <summary>
        /// Hashes the three attributes, then adds the instance to the database.
        /// </summary>
        public IfcRightCircularCone(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> bottomRadius_3) : this (database, id, position_1, height_2, bottomRadius_3, ComputeContentHash(position_1,height_2,bottomRadius_3)) { AddToDatabase(); }
        /// <summary>
        /// Does not register the instance. Spawn uses this to build a probe and to set the id
        /// before adding.
        /// </summary>
        private IfcRightCircularCone(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> bottomRadius_3, uint contentHash ) : base(database, id, position_1, contentHash)
        {
            Height = height_2;
            BottomRadius = bottomRadius_3;
        }

        //Alternative construction
        public static IfcRightCircularCone Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> height_2, Entry<double> bottomRadius_3)
        {
            uint hash = ComputeContentHash( position_1, height_2, bottomRadius_3); 
            // The probe has a null database and null id; only its attributes and hash are used for
            // the lookup.
            IEnumerable<IfcId>? existing = db.ExistingIfcId(new IfcRightCircularCone(null, IfcId.Null, position_1, height_2, bottomRadius_3, hash));
            // Among matching cones the lowest id is returned: matches 30 and 4 give 4.
            if (null != existing) return (IfcRightCircularCone)db.GetObject(new IfcId( existing.Select(x=>x.Id).Min()));

            // Otherwise a cone is created with id one above the current maximum, for example 41
            // after 40, and added to the database.
            IfcRightCircularCone inst = new IfcRightCircularCone(db, new IfcId(db.MaxIfcId() + 1), position_1, height_2, bottomRadius_3, hash);
            inst.AddToDatabase();
            return inst;
        }
        public static (bool, IfcBase) TryRightCircularConeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            string item;
            bool parseOk = true;
            // Attributes are taken by position; any index past the end of data is parsed as "$".
            item = (0 < data.Count) ? (data[0]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> position_1))
            {
                // A failed attribute logs an error, clears parseOk and falls back to a Null entry,
                // so parsing continues.
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRightCircularCone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
                position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = (1 < data.Count) ? (data[1]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<double> height_2))
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRightCircularCone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
                height_2 = new Entry<double>(DataEntry.Null, default);
            }
            item = (2 < data.Count) ? (data[2]) : "$"; if (!ImportIO.TryFromIfcString(item, out Entry<double> bottomRadius_3))
            {
                parseOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRightCircularCone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
                bottomRadius_3 = new Entry<double>(DataEntry.Null, default);
            }

            // The public constructor adds the cone to the database even when parseOk is false.
            return new(parseOk, new IfcRightCircularCone(database, id, position_1, height_2, bottomRadius_3));
        }

        /// <summary>
        /// Writes the id and the three attributes in the order the parser reads them.
        /// </summary>
        override public string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCRIGHTCIRCULARCONE(" + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(Height) + "," + ImportIO.ToIfcString(BottomRadius) + ");"; }
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Height and BottomRadius are values, so only the base class's references are
            // reported.
            return base.ReferencedIfcIds();
        }
        override public void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The id and Position are translated through map; Height and BottomRadius are copied
            // as they are. The public constructor registers the copy in other.
            IfcId id_c_ = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> position_1_c_ = ImportExtensions.IfcIdCopy(Position, map);
            new IfcRightCircularCone(other, id_c_, position_1_c_, Height, BottomRadius );
        }

        public override bool SameData(IIfcBase item) { return SameContent(item); }
        /// <summary>
        /// Shallow comparison: Position must carry the same id, and both values must be equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            IfcRightCircularCone? inst = item as IfcRightCircularCone;
            if (null != inst)
                return Position == inst.Position && Height == inst.Height && BottomRadius == inst.BottomRadius;

            return false;
        }
        /// <summary>
        /// CRC32 over the three entries in constructor order, shared by both constructor paths.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> height_2, Entry<double> bottomRadius_3)
        {
            Obtevia.Crc32 hash = new();
            ImportIO.Add(hash, position_1);
            ImportIO.Add(hash, height_2);
            ImportIO.Add(hash, bottomRadius_3);
            return hash.Inverse;
        }

        /// <summary>
        /// A cone attaches to no other entity, so callAsAddOn changes nothing in its deep hash or
        /// comparison.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// The position contributes its target's deep hash rather than its id, followed by the two
        /// values and the hash of this id's add-on set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hash = new();
            ImportDeepComparison.AddDeepHash( hash, Database, Position, addOns );
            ImportIO.Add( hash, Height  );
            ImportIO.Add( hash, BottomRadius  );
            List<IfcId>? addOnToList = null;
            if( null != addOns && addOns.TryGetValue( IfcId, out List<IfcId> valAddOn ) )
                addOnToList = valAddOn;
            hash.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnToList, addOns, true ) );
            return hash.Inverse;
        }

        /// <summary>
        /// Returns false on null, on a non-cone, or at the first differing attribute. The add-on
        /// sets of both ids are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (null == item) return false;
            IfcRightCircularCone? inst = item as IfcRightCircularCone;
            if (null == inst) return false;

            if (false == ImportDeepComparison.DeepEquals(Database, Position,    thisAddOns, inst.Database, inst.Position, itemAddOns)) return false;
            if( Height != inst.Height ) return false;
	        if( BottomRadius != inst.BottomRadius ) return false;
            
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
