/*
 * Represents one boundary node condition with seven inherited stiffness attributes plus a warping
 * stiffness, and keeps it registered in an IfcDatabase. Objects arrive in three ways: the public
 * constructor registers them under a given id, Spawn reuses a content-equal stored object or
 * registers a new one under the next free id, and the text parser builds one from up to eight
 * positional fields. The private constructor only assigns fields, so it also serves as an
 * unregistered probe for lookups. The content hash, the shallow SameContent check and the deep
 * hash and equality pair all visit the attributes in one fixed order, warping stiffness last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcBoundaryNodeConditionWarping : IfcBoundaryNodeCondition
    {
        /// <summary>
        /// Eighth attribute; the other seven are held by the base class. Only when its Data is
        /// Value and the id is not null does it count as a reference in ReferencedIfcIds, and
        /// AddCopyTo remaps it through the id map like the others.
        /// </summary>
        public readonly Entry<IfcId> WarpingStiffness;
        public override IfcClassId ClassId() { return IfcClassId.IfcBoundaryNodeConditionWarping; }
        /// <summary>
        /// Computes the content hash from all eight attributes before any field is set and hands it
        /// to the private constructor. Use this when the id is already chosen, as the parser and
        /// AddCopyTo do; Spawn picks the id itself.
        /// </summary>
        public IfcBoundaryNodeConditionWarping(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7, Entry<IfcId> warpingStiffness_8) : this(database, id, name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8, ComputeContentHash(name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8)) 
        {
            // Runs after the chained private constructor has assigned WarpingStiffness, so the
            // object is registered with all eight attributes already in place.
            AddToDatabase();
        }
        /// <summary>
        /// Assigns the field without registering, which lets Spawn build a throwaway probe with a
        /// null database and a null id.
        /// </summary>
        private IfcBoundaryNodeConditionWarping(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7, Entry<IfcId> warpingStiffness_8, uint contentHash) : base(database, id, name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, contentHash) 
        {
            WarpingStiffness = warpingStiffness_8;
        }
        /// <summary>
        /// Returns an object with these attributes, creating and registering one only when the
        /// database reports no match.
        /// </summary>
        public static IfcBoundaryNodeConditionWarping Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7, Entry<IfcId> warpingStiffness_8) 
        {
            // Computed once and reused for both the probe and, if needed, the new object.
            uint contentHash = ComputeContentHash(name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8);
            // The probe exists only to be matched and is never registered; a null result is
            // treated as no match.
            var existing = db.ExistingIfcId(new IfcBoundaryNodeConditionWarping(null, NotIfc.IfcId.Null, name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8, contentHash));
            // Several stored objects can match; the lowest id wins, so matches with ids 7 and 12
            // return the object with id 7.
            if (existing != null) { return (IfcBoundaryNodeConditionWarping)db.GetObject(new IfcId(existing.Select((x) => x.Id).Min())); }
            else 
            {
                // New ids extend past the current maximum: with a maximum of 41 the new object
                // gets 42. The private constructor is used so that registration happens exactly
                // once, on the next line.
                IfcBoundaryNodeConditionWarping s = new IfcBoundaryNodeConditionWarping(db, new IfcId(db.MaxIfcId() + 1), name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8, contentHash);
                s.AddToDatabase();
                return s;
            }
        }
        /// <summary>
        /// Parses eight positional fields in declaration order, reading a missing position as "$".
        /// A field that fails to parse is logged as an error, replaced by a Null entry and turns
        /// the first tuple item false, yet the object is still built and registered through the
        /// public constructor, so a partly filled entity can enter the database.
        /// </summary>
        public static (bool, IfcBase) TryBoundaryNodeConditionWarpingFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) 
        {
            bool successful = true;
            string dataString = (0 < data.Count ? data[0] : "$");
            // Name is parsed with the plain parser; the seven stiffness fields go through the
            // select parser, which also receives the database.
            if(!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> name_1))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataString);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (1 < data.Count ? data[1] : "$");
            if(!ImportIO.TrySelectFromIfcString(dataString, database, out Entry<IfcId> translationalStiffnessX_2))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataString);
                translationalStiffnessX_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (2 < data.Count ? data[2] : "$");
            if(!ImportIO.TrySelectFromIfcString(dataString, database, out Entry<IfcId> translationalStiffnessY_3))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataString);
                translationalStiffnessY_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (3 < data.Count ? data[3] : "$");
            if(!ImportIO.TrySelectFromIfcString(dataString, database, out Entry<IfcId> translationalStiffnessZ_4))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataString);
                translationalStiffnessZ_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (4 < data.Count ? data[4] : "$");
            if(!ImportIO.TrySelectFromIfcString(dataString, database, out Entry<IfcId> rotationalStiffnessX_5))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataString);
                rotationalStiffnessX_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (5 < data.Count ? data[5] : "$");
            if(!ImportIO.TrySelectFromIfcString(dataString, database, out Entry<IfcId> rotationalStiffnessY_6))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataString);
                rotationalStiffnessY_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (6 < data.Count ? data[6] : "$");
            if(!ImportIO.TrySelectFromIfcString(dataString, database, out Entry<IfcId> rotationalStiffnessZ_7))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataString);
                rotationalStiffnessZ_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataString = (7 < data.Count ? data[7] : "$");
            if(!ImportIO.TrySelectFromIfcString(dataString, database, out Entry<IfcId> warpingStiffness_8))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + dataString);
                warpingStiffness_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Built under the caller's id rather than a new one, so ids read from the text are
            // kept.
            return (successful, new IfcBoundaryNodeConditionWarping(database, id, name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8));
        }
        public override string ToString() 
        {
            // Writes the attributes in the same positional order the parser reads them, each one,
            // Name included, through the select writer against this object's database.
            return (ImportIO.ToIfcString(IfcId) + "= IFCBOUNDARYNODECONDITIONWARPING("
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(TranslationalStiffnessX, Database) + ","
                + ImportIO.SelectToIfcString(TranslationalStiffnessY, Database) + ","
                + ImportIO.SelectToIfcString(TranslationalStiffnessZ, Database) + ","
                + ImportIO.SelectToIfcString(RotationalStiffnessX, Database) + ","
                + ImportIO.SelectToIfcString(RotationalStiffnessY, Database) + ","
                + ImportIO.SelectToIfcString(RotationalStiffnessZ, Database) + ","
                + ImportIO.SelectToIfcString(WarpingStiffness, Database) + ");");
        }
        /// <summary>
        /// Yields the base class's references first, then the warping stiffness only when it holds
        /// a value whose id is not null; a Null entry or a null id adds nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() 
        {
            foreach (IfcId i in base.ReferencedIfcIds()) yield return i;
            if (WarpingStiffness.Data == DataEntry.Value)
            {
                IfcId r = WarpingStiffness.Value;
                if (!r.IsNull) yield return WarpingStiffness.Value;
            }
            yield break;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
        {
            // The object's own id and each attribute are translated through map before the copy is
            // built for the other database.
            var id_ = IfcId.IfcIdCopy(map);
            var name_1 = NotIfc.ImportExtensions.IfcIdCopy(Name, map);
            var translationalStiffnessX_2 = NotIfc.ImportExtensions.IfcIdCopy(TranslationalStiffnessX, map);
            var translationalStiffnessY_3 = NotIfc.ImportExtensions.IfcIdCopy(TranslationalStiffnessY, map);
            var translationalStiffnessZ_4 = NotIfc.ImportExtensions.IfcIdCopy(TranslationalStiffnessZ, map);
            var rotationalStiffnessX_5 = NotIfc.ImportExtensions.IfcIdCopy(RotationalStiffnessX, map);
            var rotationalStiffnessY_6 = NotIfc.ImportExtensions.IfcIdCopy(RotationalStiffnessY, map);
            var rotationalStiffnessZ_7 = NotIfc.ImportExtensions.IfcIdCopy(RotationalStiffnessZ, map);
            var warpingStiffness_8 = NotIfc.ImportExtensions.IfcIdCopy(WarpingStiffness, map);
            // The public constructor registers the copy in other, so nothing is returned.
            var copy = new IfcBoundaryNodeConditionWarping(other, id_, name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8);
        }
        /// <summary>
        /// Shallow check: the eight entries are compared with ==, not the objects they refer to,
        /// and the object's own id is not compared.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item) 
        {
            // An item of any other type compares unequal.
            if(item != null && item is IfcBoundaryNodeConditionWarping other) 
            {
                if(Name == other.Name &&TranslationalStiffnessX == other.TranslationalStiffnessX &&TranslationalStiffnessY == other.TranslationalStiffnessY &&TranslationalStiffnessZ == other.TranslationalStiffnessZ &&RotationalStiffnessX == other.RotationalStiffnessX &&RotationalStiffnessY == other.RotationalStiffnessY &&RotationalStiffnessZ == other.RotationalStiffnessZ &&WarpingStiffness == other.WarpingStiffness)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Feeds the eight entries into a CRC32 in fixed order and returns its Inverse; reordering
        /// the calls changes the hash. Every instance carries this value, Spawn's probe included.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7, Entry<IfcId> warpingStiffness_8) 
        {
            Crc32 c = new Crc32();
            ImportIO.Add(c, name_1);
            ImportIO.Add(c, translationalStiffnessX_2);
            ImportIO.Add(c, translationalStiffnessY_3);
            ImportIO.Add(c, translationalStiffnessZ_4);
            ImportIO.Add(c, rotationalStiffnessX_5);
            ImportIO.Add(c, rotationalStiffnessY_6);
            ImportIO.Add(c, rotationalStiffnessZ_7);
            ImportIO.Add(c, warpingStiffness_8);
            return c.Inverse;
        }
        /// <summary>
        /// Reports no ids this object is added onto.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Unlike ComputeContentHash, each attribute is passed with Database and addOns to
        /// AddDeepHash, in the same order. The add-on list stored for this IfcId is hashed last as
        /// one set value.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn) 
        {
            Crc32 deephash = new Crc32();
            ImportDeepComparison.AddDeepHash(deephash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(deephash, Database, TranslationalStiffnessX, addOns);
            ImportDeepComparison.AddDeepHash(deephash, Database, TranslationalStiffnessY, addOns);
            ImportDeepComparison.AddDeepHash(deephash, Database, TranslationalStiffnessZ, addOns);
            ImportDeepComparison.AddDeepHash(deephash, Database, RotationalStiffnessX, addOns);
            ImportDeepComparison.AddDeepHash(deephash, Database, RotationalStiffnessY, addOns);
            ImportDeepComparison.AddDeepHash(deephash, Database, RotationalStiffnessZ, addOns);
            ImportDeepComparison.AddDeepHash(deephash, Database, WarpingStiffness, addOns);
            // Null when addOns itself is null or holds no entry for this IfcId; DeepHashExpressSet
            // receives that null as is.
            var lin1 = (addOns != null && addOns.TryGetValue(IfcId, out var lin2) ? lin2 : null);
            deephash.Add(SharedDeepComparison.DeepHashExpressSet(Database, lin1, addOns, true));
            return deephash.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash: attributes are compared across the two databases in the same order,
        /// returning false at the first mismatch. The add-on lists are compared last, each looked
        /// up in its own dictionary under its own object's IfcId.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcBoundaryNodeConditionWarping)) return false;
            var other = (IfcBoundaryNodeConditionWarping)item;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessX, thisAddOns, other.Database, other.TranslationalStiffnessX, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessY, thisAddOns, other.Database, other.TranslationalStiffnessY, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessZ, thisAddOns, other.Database, other.TranslationalStiffnessZ, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RotationalStiffnessX, thisAddOns, other.Database, other.RotationalStiffnessX, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RotationalStiffnessY, thisAddOns, other.Database, other.RotationalStiffnessY, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RotationalStiffnessZ, thisAddOns, other.Database, other.RotationalStiffnessZ, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, WarpingStiffness, thisAddOns, other.Database, other.WarpingStiffness, itemAddOns)) return false;
            var lin3 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var lin4) ? lin4 : null);
            var lin5 = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var lin6) ? lin6 : null);
            return (SharedDeepComparison.DeepEqualsExpressSet(Database, lin3, thisAddOns, other.Database, lin5, itemAddOns, true));
        }
    }
}
