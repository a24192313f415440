/*
 * Defines a curve style entity: a presentation style that holds a font, a width and a colour, each
 * stored as an Entry of an IfcId. Instances come from three places: the parser
 * TryCurveStyleFromIfcString, Spawn (which reuses an equal stored entity before making a new one)
 * and AddCopyTo (which builds a copy in another database). The public constructor registers every
 * instance it builds in its database. A CRC32 content hash over the attributes, in one fixed order
 * and computed once at construction, drives duplicate lookup. SameContent, ReferencedIfcIds,
 * DeepHash and DeepEquals walk the same attributes to compare the entity or to follow its
 * references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    public sealed class IfcCurveStyle : IfcPresentationStyle, IIfcPresentationStyleSelect
    {
        /// <summary>
        /// Select-valued attributes: each Entry pairs a data state with an IfcId, and
        /// ReferencedIfcIds counts the id as a reference only when the state is DataEntry.Value and
        /// the id is not Null.
        /// </summary>
        public readonly Entry<IfcId> CurveFont; // IfcCurveStyleFontSelect
        public readonly Entry<IfcId> CurveWidth; // IfcSizeSelect
        public readonly Entry<IfcId> CurveColour; // IfcColour
        #region ClassInfo
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCurveStyle;
        }
        #endregion
        /// <summary>
        /// Hashes the attributes, runs the private constructor, then calls AddToDatabase, so each
        /// call of this constructor adds an entity to database.
        /// </summary>
        public IfcCurveStyle(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> curveFont, Entry<IfcId> curveWidth, Entry<IfcId> curveColour)
            : this(database, id, name, curveFont, curveWidth, curveColour, ComputeContentHash(name, curveFont, curveWidth, curveColour))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Stores the fields without registering anything; Spawn uses it for a detached probe and
        /// for the new instance, which Spawn registers itself.
        /// </summary>
        private IfcCurveStyle(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> curveFont, Entry<IfcId> curveWidth, Entry<IfcId> curveColour, uint contentHash)
            : base(database, id, name, contentHash)
        {
            CurveFont = curveFont;
            CurveWidth = curveWidth;
            CurveColour = curveColour;
        }
        public static IfcCurveStyle Spawn(IfcDatabase db, Entry<IfcId> name, Entry<IfcId> curveFont, Entry<IfcId> curveWidth, Entry<IfcId> curveColour)
        {
            // test similar first
            uint contentHash = ComputeContentHash(name, curveFont, curveWidth, curveColour);
            // The probe has no database and a Null id, so it only carries content and hash for
            // ExistingIfcId to match; a null result means no equal entity is stored.
            IEnumerable<IfcId> similarIfcIds = db.ExistingIfcId(new IfcCurveStyle(null, NotIfc.IfcId.Null, name, curveFont, curveWidth, curveColour, contentHash));
            if (similarIfcIds != null)
            {
                // When several stored entities match, the lowest id wins: with matches 12 and 40,
                // entity 12 is returned and nothing is added.
                return (IfcCurveStyle)db.GetObject(new IfcId(similarIfcIds.Select(x => x.Id).Min()));
            }
            // add item
            IfcCurveStyle i = new IfcCurveStyle(db, new IfcId(db.MaxIfcId() + 1), name, curveFont, curveWidth, curveColour, contentHash);
            // The new id is one past the current maximum, e.g. 58 when MaxIfcId returns 57;
            // registration is explicit here because the private constructor skips it.
            i.AddToDatabase();
            return i;
        }
        /// <summary>
        /// Reads Name, CurveFont, CurveWidth and CurveColour from positions 0 to 3 of data, and a
        /// missing position reads as "$". Each failure logs an error, clears ok and substitutes a
        /// Null entry. The entity is still built and registered, so callers must check ok.
        /// </summary>
        public static (bool ok, IfcBase ifcbase) TryCurveStyleFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool ok = true;
            string s;
            // Name
            s = data.Count > 0 ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> Name))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                Name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // CurveFont
            s = data.Count > 1 ? data[1] : "$";
            // The three style attributes are select types and parse through TrySelectFromIfcString
            // with database, while Name uses TryFromIfcString.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> CurveFont))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyle " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                CurveFont = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // CurveWidth
            s = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> CurveWidth))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyle " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                CurveWidth = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // CurveColour
            s = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> CurveColour))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcCurveStyle " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                CurveColour = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            return (ok, new IfcCurveStyle(database, id, Name, CurveFont, CurveWidth, CurveColour));
        }
        public override string ToString()
        {
            // Writes the entity's id, then "= IFCCURVESTYLE(", then the four attributes separated
            // by commas, in the same order the parser reads them.
            return ImportIO.ToIfcString(IfcId) + "= IFCCURVESTYLE("
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(CurveFont, Database) + ","
                + ImportIO.SelectToIfcString(CurveWidth, Database) + ","
                + ImportIO.SelectToIfcString(CurveColour, Database) + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first, then each style attribute that holds a value with a
            // non-Null id; unset or Null entries yield nothing.
            foreach (var i in base.ReferencedIfcIds())
                yield return i;
            if (CurveFont.Data == DataEntry.Value && !CurveFont.Value.IsNull)
                yield return CurveFont.Value;
            if (CurveWidth.Data == DataEntry.Value && !CurveWidth.Value.IsNull)
                yield return CurveWidth.Value;
            if (CurveColour.Data == DataEntry.Value && !CurveColour.Value.IsNull)
                yield return CurveColour.Value;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id and each referenced id are translated through map; the public
            // constructor then registers the copy in other.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> name = Name.IfcIdCopy(map);
            Entry<IfcId> curveFont = CurveFont.IfcIdCopy(map);
            Entry<IfcId> curveWidth = CurveWidth.IfcIdCopy(map);
            Entry<IfcId> curveColour = CurveColour.IfcIdCopy(map);
            new IfcCurveStyle(other, id, name, curveFont, curveWidth, curveColour);
        }
        public override bool SameData(IIfcBase item)
        {
            // For this entity, data equality and content equality are the same test.
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var i = item as IfcCurveStyle;
            if (i == null)
                return false;

            // Compares attributes with Entry inequality and stops at the first difference; the
            // same four attributes feed ComputeContentHash.
            if (Name != i.Name)
                return false;
            if (CurveFont != i.CurveFont)
                return false;
            if (CurveWidth != i.CurveWidth)
                return false;
            return CurveColour == i.CurveColour;
        }
        private static uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> curveFont, Entry<IfcId> curveWidth, Entry<IfcId> curveColour)
        {
            // CRC32 over the attributes in a fixed order; reordering the Add calls changes every
            // hash, so the order must stay the same for all instances that are compared.
            Crc32 c = new Crc32();            
            ImportIO.Add(c, name);
            ImportIO.Add(c, curveFont);
            ImportIO.Add(c, curveWidth);
            ImportIO.Add(c, curveColour);
            return c.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
            // References are hashed through ImportDeepComparison with Database and addOns, in the
            // same order that DeepEquals compares them.
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, CurveFont, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, CurveWidth, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, CurveColour, addOns);
            // Add-ons recorded under this id are hashed as a set after the attributes; with no
            // addOns dictionary, or no entry for this id, null is passed.
            List<IfcId> i = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ii) ? ii : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, i, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            IfcCurveStyle i = item as IfcCurveStyle;
            if (i == null)
                return false;
            // Each attribute is compared across the two databases, and the first mismatch ends the
            // check.
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, CurveFont, thisAddOns, i.Database, i.CurveFont, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, CurveWidth, thisAddOns, i.Database, i.CurveWidth, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, CurveColour, thisAddOns, i.Database, i.CurveColour, itemAddOns))
                return false;
            List<IfcId> x, y;
            // Each side's add-on list is looked up under that side's own id (null when absent) and
            // compared as a set last.
            x = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out y) ? y : null;
            List<IfcId> v, w;
            v = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out w) ? w : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, x, thisAddOns, i.Database, v, itemAddOns, true);
        }
    }
}
