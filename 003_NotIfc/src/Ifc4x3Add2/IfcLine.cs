/*
 * Represents one IFC line as an immutable record of two id references, Pnt and Dir, and its base
 * curve class carries no attributes of its own. Objects are created through the public
 * constructor, which also registers them, or through Spawn, which reuses the lowest-id object in
 * the database with equal content. They are parsed from an attribute list and written back as a
 * STEP-style line. Shallow comparison and the CRC32 content hash use raw ids, while DeepHash and
 * DeepEquals resolve both references and the add-on lists through each side's database.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Obtevia;
using static NotIfc.ImportIO;
using static NotIfc.ImportExtensions;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the type checks in SameContent and DeepEquals only match other IfcLine objects.
    /// </summary>
    public sealed class IfcLine : IfcCurve
    {
        public readonly Entry<IfcId> Pnt;
        public readonly Entry<IfcId> Dir;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcLine;
        }

        public IfcLine(
            IfcDatabase database, IfcId id,
            Entry<IfcId> pnt_1,
            Entry<IfcId> dir_2
        ) : this(database, id,
            pnt_1,
            dir_2,
            ComputeContentHash(pnt_1,
                               dir_2)
        )
        { AddToDatabase(); }

        /// <summary>
        /// The base constructor receives only the database, the id and the hash, so Pnt and Dir are
        /// the only content this class carries. Like the other private constructor in this
        /// document, it does not register the object, which lets Spawn build a probe object.
        /// </summary>
        private IfcLine(
            IfcDatabase database, IfcId id,
            Entry<IfcId> pnt_1,
            Entry<IfcId> dir_2,
            uint contentHash
        ) : base(database, id,
            contentHash)
        {
            this.Pnt = pnt_1;
            this.Dir = dir_2;
        }

        /// <summary>
        /// Computes the hash once and searches db using a detached probe object. It returns the
        /// matching object with the smallest id, or else creates one with id MaxIfcId()+1 and
        /// registers it explicitly.
        /// </summary>
        public static IfcLine Spawn(
            IfcDatabase db,
            Entry<IfcId> pnt_1,
            Entry<IfcId> dir_2
        )
        {
            uint hash = ComputeContentHash(pnt_1,
                                           dir_2);
            var obj_id = db.ExistingIfcId(new IfcLine(null, IfcId.Null,
                                                      pnt_1,
                                                      dir_2,
                                                      hash));
            if (obj_id != null)
                return (IfcLine)db.GetObject(new IfcId(obj_id.Select(x => x.Id).Min()));
            var obj = new IfcLine(db, new IfcId(db.MaxIfcId()+1),
                                  pnt_1,
                                  dir_2,
                                  hash);
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Missing entries in data are read as `$`. A failed parse logs an error, clears the flag
        /// and substitutes a null reference, and the object is built and registered either way.
        /// </summary>
        public static (bool, IfcBase) TryLineFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool ret = true;
            var read_string = (0 < data.Count) ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<IfcId> pnt_1))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLine {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {read_string}");
                pnt_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            read_string = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(read_string, out Entry<IfcId> dir_2))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, $"IfcLine {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {read_string}");
                dir_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (ret, new IfcLine(database, id,
                                     pnt_1,
                                     dir_2));
        }

        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCLINE(" +
                ImportIO.ToIfcString(Pnt) + "," +
                ImportIO.ToIfcString(Dir) +
                ");";
        }

        /// <summary>
        /// Unlike the light source class, there is no base call, because the base contributes no
        /// references. Pnt is yielded before Dir, each only when it holds a value other than
        /// IfcId.Null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Pnt.Data == DataEntry.Value)
            {
                var value = Pnt.Value;
                if (!value.IsNull)
                    yield return Pnt.Value;
            }
            if (Dir.Data == DataEntry.Value)
            {
                var value = Dir.Value;
                if (!value.IsNull)
                    yield return Dir.Value;
            }
        }

        /// <summary>
        /// Maps this object's id and both references through map and constructs the copy in other,
        /// where the public constructor registers it.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id_dest = SharedExtensions.IfcIdCopy(IfcId, map);
            var pnt_1_dest = Pnt.IfcIdCopy(map);
            var dir_2_dest = Dir.IfcIdCopy(map);
            new IfcLine(other, id_dest,
                       pnt_1_dest,
                       dir_2_dest);
        }

        public override bool SameData(IIfcBase item)
        {
            return this.SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var b = item as IfcLine;
            if (b == null)
                return false;
            if (!(Pnt == b.Pnt))
                return false;
            if (!(Dir == b.Dir))
                return false;
            return true;
        }

        /// <summary>
        /// Hashes Pnt then Dir, in the order SameContent compares them, so equal content always
        /// gives an equal hash.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> pnt_1,
            Entry<IfcId> dir_2
        )
        {
            Crc32 calc = new Crc32();
            calc.Add(pnt_1);
            calc.Add(dir_2);
            return calc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Both references are hashed by following them with the add-on map, and then this object's
        /// add-on list is folded in. A null map or a missing key gives a null list.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var calc = new Crc32();
            calc.AddDeepHash(Database, Pnt, addOns);
            calc.AddDeepHash(Database, Dir, addOns);
            var aoTo = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
            calc.Add(SharedDeepComparison.DeepHashExpressSet(Database, aoTo, addOns, true));
            return calc.Inverse;
        }

        /// <summary>
        /// Returns false for null or for another type. Otherwise Pnt, Dir and then the two add-on
        /// lists must each match, with each side resolved in its own database.
        /// </summary>
        public override bool DeepEquals(
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IIfcBase item,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null)
                return false;
            var b = item as IfcLine;
            if (b == null)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Pnt, thisAddOns, b.Database, b.Pnt, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Dir, thisAddOns, b.Database, b.Dir, itemAddOns))
                return false;
            var aoThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l) ? l : null;
            var aoOther = itemAddOns != null && itemAddOns.TryGetValue(b.IfcId, out var l2) ? l2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, aoThis, thisAddOns, b.Database, aoOther, itemAddOns, true))
                return false;
            return true;
        }
    }
}
