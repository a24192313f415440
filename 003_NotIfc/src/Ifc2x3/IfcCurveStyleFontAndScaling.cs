/*
 * Defines an entity that pairs a curve font reference with a numeric scaling factor and an
 * optional name. Construction, parsing, cross-database copying and Spawn's reuse of an equal
 * stored entity work as for the other entities. The public constructor registers each instance,
 * and a CRC32 over name, font and scaling, set at construction, drives duplicate lookup. The
 * scaling is a plain double, not a reference: ReferencedIfcIds skips it, AddCopyTo copies it
 * unchanged, and even the deep comparison hashes and compares it by value. Name and CurveFont are
 * followed as references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    public sealed class IfcCurveStyleFontAndScaling : IfcBase, IIfcCurveFontOrScaledCurveFontSelect
    {
        public readonly Entry<IfcId> Name; // IfcLabel
        public readonly Entry<IfcId> CurveFont; // IfcCurveStyleFontSelect
        /// <summary>
        /// A plain number, not an id; a parse failure leaves it at 0 with Null state.
        /// </summary>
        public readonly Entry<double> CurveFontScaling; // IfcPositiveRatioMeasure
        #region ClassInfo
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCurveStyleFontAndScaling;
        }
        #endregion
        /// <summary>
        /// Each call registers the new entity in database.
        /// </summary>
        public IfcCurveStyleFontAndScaling(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> curveFont, Entry<double> curveFontScaling)
            : this(database, id, name, curveFont, curveFontScaling, ComputeContentHash(name, curveFont, curveFontScaling))
        {
            AddToDatabase();
        }
        private IfcCurveStyleFontAndScaling(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> curveFont, Entry<double> curveFontScaling, uint contentHash)
            : base(database, id, contentHash)
        {
            Name = name;
            CurveFont = curveFont;
            CurveFontScaling = curveFontScaling;
        }
        public static IfcCurveStyleFontAndScaling Spawn(IfcDatabase db, Entry<IfcId> name, Entry<IfcId> curveFont, Entry<double> curveFontScaling)
        {
            // test similar first
            uint contentHash = ComputeContentHash(name, curveFont, curveFontScaling);
            // A probe without a database or id that carries only content and hash for the lookup;
            // null means no match.
            IEnumerable<IfcId> similarIfcIds = db.ExistingIfcId(new IfcCurveStyleFontAndScaling(null, NotIfc.IfcId.Null, name, curveFont, curveFontScaling, contentHash));
            if (similarIfcIds != null)
            {
                // The lowest of the matching ids is returned and nothing new is added.
                return (IfcCurveStyleFontAndScaling)db.GetObject(new IfcId(similarIfcIds.Select(x => x.Id).Min()));
            }
            // add item
            IfcCurveStyleFontAndScaling i = new IfcCurveStyleFontAndScaling(db, new IfcId(db.MaxIfcId() + 1), name, curveFont, curveFontScaling, contentHash);
            // The new id is one past the largest, e.g. 101 when MaxIfcId returns 100; the private
            // constructor does not register, so this call does.
            i.AddToDatabase();
            return i;
        }
        /// <summary>
        /// Positions 0 to 2 of data hold Name, CurveFont and CurveFontScaling, and absent positions
        /// read as "$". Each failure logs an error, clears ok and substitutes a Null entry. The
        /// entity is still built and registered, so callers must check ok.
        /// </summary>
        public static (bool ok, IfcBase ifcbase) TryCurveStyleFontAndScalingFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool ok = true;
            string s;
            // Name
            s = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> Name))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyleFontAndScaling " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                Name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // CurveFont
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> CurveFont))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyleFontAndScaling " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                CurveFont = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // CurveFontScaling
            s = data.Count > 2 ? data[2] : "$";
            // The scaling parses as a plain double entry, not as a select, so database is not
            // passed.
            if (!ImportIO.TryFromIfcString(s, out Entry<double> CurveFontScaling))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyleFontAndScaling " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
                CurveFontScaling = new Entry<double>(DataEntry.Null, 0d);
            }
            return (ok, new IfcCurveStyleFontAndScaling(database, id, Name, CurveFont, CurveFontScaling));
        }
        public override string ToString()
        {
            // The scaling is written by its own ToIfcString; Name and CurveFont go through the
            // select writer with Database.
            return ImportIO.ToIfcString(IfcId) + "= IFCCURVESTYLEFONTANDSCALING("
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(CurveFont, Database) + ","
                + CurveFontScaling.ToIfcString() + ");";
        }
        /// <summary>
        /// Only Name and CurveFont can reference other entities; the scaling adds nothing here.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
                yield return Name.Value;
            if (CurveFont.Data == DataEntry.Value && !CurveFont.Value.IsNull)
                yield return CurveFont.Value;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> name = Name.IfcIdCopy(map);
            Entry<IfcId> curveFont = CurveFont.IfcIdCopy(map);
            // CurveFontScaling passes through unchanged because only ids are remapped.
            new IfcCurveStyleFontAndScaling(other, id, name, curveFont, CurveFontScaling);
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var i = item as IfcCurveStyleFontAndScaling;
            if (i == null)
                return false;

            if (Name != i.Name)
                return false;
            if (CurveFont != i.CurveFont)
                return false;
            // The scaling is compared with the Entry == operator, after the two references.
            return CurveFontScaling == i.CurveFontScaling;
        }
        private static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> curveFont, Entry<double> curveFontScaling)
        {
            Crc32 c = new Crc32();            
            ImportIO.Add(c, name);
            ImportIO.Add(c, curveFont);
            // The hash order of name, font and scaling must stay fixed, since Spawn matches stored
            // entities by this value.
            ImportIO.Add(c, curveFontScaling);
            return c.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, CurveFont, addOns);
            // The scaling is added by value with ImportIO.Add, as in the content hash, since there
            // is no reference to follow.
            ImportIO.Add(crc, CurveFontScaling);
            List<IfcId> i = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ii) ? ii : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, i, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            IfcCurveStyleFontAndScaling i = item as IfcCurveStyleFontAndScaling;
            if (i == null)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, CurveFont, thisAddOns, i.Database, i.CurveFont, itemAddOns))
                return false;
            // The scaling is compared directly, not through ImportDeepComparison, matching how
            // DeepHash treats it.
            if (CurveFontScaling != i.CurveFontScaling)
                return false;
            List<IfcId> x, y;
            // Add-on lists are looked up under each side's own id (null when absent) and compared
            // as a set.
            x = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out y) ? y : null;
            List<IfcId> v, w;
            v = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out w) ? w : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, x, thisAddOns, i.Database, v, itemAddOns, true);
        }
    }
}
