/*
 * Defines a curve style font entity: an optional name reference plus a list of pattern ids. It
 * follows the same lifecycle as the other entities here: parsing, Spawn or AddCopyTo builds it,
 * and the public constructor registers it. A CRC32 content hash over name and list, fixed at
 * construction, lets Spawn find an equal stored font. The pattern list is a collection attribute,
 * so it is hashed, compared, written and traversed with collection helpers instead of the
 * single-id ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    public sealed class IfcCurveStyleFont : IfcBase, IIfcCurveStyleFontSelect, IIfcCurveFontOrScaledCurveFontSelect
    {
        public readonly Entry<IfcId> Name; // IfcLabel
        /// <summary>
        /// An Entry around a read-only list of pattern ids; ReferencedIfcIds checks for a null
        /// Value before walking it.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> PatternList; // IfcCurveStyleFontPattern
        #region ClassInfo
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCurveStyleFont;
        }
        #endregion
        /// <summary>
        /// Each call registers the new font in database through AddToDatabase.
        /// </summary>
        public IfcCurveStyleFont(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<ReadOnlyCollection<IfcId>> patternList)
            : this(database, id, name, patternList, ComputeContentHash(name, patternList))
        {
            AddToDatabase();
        }
        private IfcCurveStyleFont(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<ReadOnlyCollection<IfcId>> patternList, uint contentHash)
            : base(database, id, contentHash)
        {
            Name = name;
            PatternList = patternList;
        }
        public static IfcCurveStyleFont Spawn(IfcDatabase db, Entry<IfcId> name, Entry<ReadOnlyCollection<IfcId>> patternList)
        {
            // test similar first
            uint contentHash = ComputeContentHash(name, patternList);
            // A detached probe with no database and a Null id, used only for hash and content
            // matching; a null result means no equal font is stored.
            IEnumerable<IfcId> similarIfcIds = db.ExistingIfcId(new IfcCurveStyleFont(null, NotIfc.IfcId.Null, name, patternList, contentHash));
            if (similarIfcIds != null)
            {
                // Among several equal fonts, the one with the lowest id is returned.
                return (IfcCurveStyleFont)db.GetObject(new IfcId(similarIfcIds.Select(x => x.Id).Min()));
            }
            // add item
            IfcCurveStyleFont i = new IfcCurveStyleFont(db, new IfcId(db.MaxIfcId() + 1), name, patternList, contentHash);
            // The new id is MaxIfcId plus one; registration is explicit because the private
            // constructor skips it.
            i.AddToDatabase();
            return i;
        }
        /// <summary>
        /// Reads Name from position 0 and PatternList from position 1, treating missing positions
        /// as "$". On failure ok turns false and a Null entry is used, with
        /// ImportIO.EmptyIfcIdCollection as the list. The font is still created and registered.
        /// </summary>
        public static (bool ok, IfcBase ifcbase) TryCurveStyleFontFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool ok = true;
            string s;
            // Name
            s = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> Name))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyleFont " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                Name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // PatternList
            s = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> PatternList))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyleFont " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                PatternList = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            return (ok, new IfcCurveStyleFont(database, id, Name, PatternList));
        }
        public override string ToString()
        {
            // PatternList is written with its own ToIfcString, not with the select writer used for
            // Name.
            return ImportIO.ToIfcString(IfcId) + "= IFCCURVESTYLEFONT("
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + PatternList.ToIfcString() + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
                yield return Name.Value;
            // Pattern ids are yielded in list order, skipping Null ids, and only when the entry
            // holds a value with a non-null list.
            if (PatternList.Data == DataEntry.Value && PatternList.Value != null)
                foreach (var i in PatternList.Value.Where(id => !id.IsNull))
                    yield return i;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> name = Name.IfcIdCopy(map);
            // The whole list is remapped through map, while the scalar attributes are remapped one
            // by one.
            Entry<ReadOnlyCollection<IfcId>> patternList = PatternList.IfcIdCopy(map);
            new IfcCurveStyleFont(other, id, name, patternList);
        }
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var i = item as IfcCurveStyleFont;
            if (i == null)
                return false;

            if (Name != i.Name)
                return false;
            // The list is compared with ContentEquals instead of the != used for Name.
            return PatternList.ContentEquals(i.PatternList);
        }
        private static uint ComputeContentHash(Entry<IfcId> name, Entry<ReadOnlyCollection<IfcId>> patternList)
        {
            Crc32 c = new Crc32();            
            ImportIO.Add(c, name);
            // The list is hashed through ImportExtensions.Add rather than ImportIO.Add; the order
            // of the two Add calls must stay fixed.
            ImportExtensions.Add(c, patternList);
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
            ImportDeepComparison.AddDeepHash(crc, Database, PatternList, addOns);
            // Add-ons of this id, or null when none are recorded, are hashed as a set after the
            // attributes.
            List<IfcId> i = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ii) ? ii : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, i, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            IfcCurveStyleFont i = item as IfcCurveStyleFont;
            if (i == null)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns))
                return false;
            // The pattern list is deep-compared as one entry across both databases.
            if (!ImportDeepComparison.DeepEquals(Database, PatternList, thisAddOns, i.Database, i.PatternList, itemAddOns))
                return false;
            List<IfcId> x, y;
            // Each side's add-ons are looked up under its own id and compared as a set.
            x = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out y) ? y : null;
            List<IfcId> v, w;
            v = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out w) ? w : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, x, thisAddOns, i.Database, v, itemAddOns, true);
        }
    }
}
