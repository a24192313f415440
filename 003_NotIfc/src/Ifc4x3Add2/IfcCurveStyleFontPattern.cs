namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;

    /// <summary>
    /// A line-style pattern made of two plain REAL lengths with no references to other entries.
    /// Spawn reuses an existing entry with the same two lengths instead of adding a duplicate.
    /// </summary>
    public sealed class IfcCurveStyleFontPattern : IfcPresentationItem
    {

        // Attributes

        public readonly Entry<double> VisibleSegmentLength;
        public readonly Entry<double> InvisibleSegmentLength;

        // IfcBase

        /// <summary>
        /// A unique identifier for the IFC type of self.
        /// </summary>
        /// <returns>enum value</returns>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCurveStyleFontPattern;
        }

        /// <summary>
        /// Internal constructor to create self from a unique IfcId and all necessary associated IFC objects.  Also direct IfcId references can be used as parameter.
        /// </summary>
        /// <param name="database">Required to access the IfcDatabase for local lookups.</param>
        /// <param name="id">A unique id, preferably obtained by calling GetFreeIfcId globally on IfcDatabase or IfcModel.</param>
        /// <param name="visibleSegmentLength_1">IFC-file Express data type: REAL. Can be null.</param>
        /// <param name="invisibleSegmentLength_2">IFC-file Express data type: REAL. Can be null.</param>
        public IfcCurveStyleFontPattern(IfcDatabase database, IfcId id, Entry<double> visibleSegmentLength_1, Entry<double> invisibleSegmentLength_2)
            : this(database, id, visibleSegmentLength_1, invisibleSegmentLength_2, ComputeContentHash(visibleSegmentLength_1, invisibleSegmentLength_2))
        {
            // The public path always registers the new instance. Callers must not call
            // AddToDatabase again.
            this.AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash and does not register itself. This lets Spawn build a lookup
        /// probe with no database and hash the inputs only once.
        /// </summary>
        private IfcCurveStyleFontPattern(IfcDatabase database, IfcId id, Entry<double> visibleSegmentLength_1, Entry<double> invisibleSegmentLength_2, uint contentHash)
            : base(database, id, contentHash)
        {
            this.VisibleSegmentLength = visibleSegmentLength_1;
            this.InvisibleSegmentLength = invisibleSegmentLength_2;
        }

        public static IfcCurveStyleFontPattern Spawn(IfcDatabase db, Entry<double> visibleSegmentLength_1, Entry<double> invisibleSegmentLength_2)
        {
            var hash = ComputeContentHash(visibleSegmentLength_1, invisibleSegmentLength_2);
            // This probe has a null database and IfcId.Null and is never added anywhere. It exists
            // only so ExistingIfcId can match stored entries by content.
            var probe = new IfcCurveStyleFontPattern(null, IfcId.Null, visibleSegmentLength_1, invisibleSegmentLength_2, hash);
            var matching = db.ExistingIfcId(probe);
            if (matching != null)
            {
                // If several stored entries match, the lowest id is returned, so repeated calls
                // with equal lengths give the same instance.
                return (IfcCurveStyleFontPattern)db.GetObject(new IfcId(matching.Select(x => x.Id).Min()));
            }
            // The new id is one above the current highest id. The private constructor does not
            // register, so the next line has to add the instance.
            var spawned = new IfcCurveStyleFontPattern(db, new IfcId(db.MaxIfcId() + 1), visibleSegmentLength_1, invisibleSegmentLength_2, hash);
            spawned.AddToDatabase();
            return spawned;
        }

        /// <summary>
        /// Creates an IfcCurveStyleFontPattern from data as obtained from an IFC-file.
        /// </summary>
        /// <param name="database">The database in which the IFC object is loaded.</param>
        /// <param name="id">The IfcId value of the new object.</param>
        /// <param name="c">The unique identifier according to the IFC-file.</param>
        /// <param name="data">List of string values that as they occur in the IFC-file.</param>
        /// <returns>Returns a tuple of success and the newly created self.</returns>
        public static (bool, IfcBase) TryCurveStyleFontPatternFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string s;
            bool b = true;

            // A value beyond the end of the list is read as "$", the STEP unset marker. A short
            // list then parses as null instead of going out of range.
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> visibleSegmentLength_1))
            {
                // A failed parse does not stop the import. It logs a warning, stores a null entry
                // and makes the returned flag false.
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcCurveStyleFontPattern " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                visibleSegmentLength_1 = new Entry<double>(DataEntry.Null, default(double));
            }

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<double> invisibleSegmentLength_2))
            {
                b = false;
                Messages.Handle(Messages.Type.Warning, "IfcCurveStyleFontPattern " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
                invisibleSegmentLength_2 = new Entry<double>(DataEntry.Null, default(double));
            }

            // The instance is built and registered even when the flag is false, so a partly
            // unreadable entry still exists in the database.
            return (b, new IfcCurveStyleFontPattern(database, id, visibleSegmentLength_1, invisibleSegmentLength_2));
        }

        /// <summary>
        /// The SPF (Step Physical File) equivalent of the instance.
        /// </summary>
        /// <returns>string that can be used in a STEP physical file (aka SPF, IFC-file).</returns>
        public override string ToString()
        {
            // The attribute order here must match the parse order: index 0 is the visible length,
            // index 1 the invisible length.
            return ImportIO.ToIfcString(this.IfcId) +
                "= IFCCURVESTYLEFONTPATTERN(" + ImportIO.ToIfcString(this.VisibleSegmentLength) + "," + 
                ImportIO.ToIfcString(this.InvisibleSegmentLength) + ");";
        }

        /// <summary>
        /// This method checks which objects (of type IfcComponent) are referenced directly by this IFC object.
        /// </summary>
        /// <returns>A list of directly referenced models`.</returns>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Both attributes are plain numbers, so nothing is referenced and no id in them needs
            // translating on copy.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// AddCopyTo is called when a model is copied.  The call comes from the IfcModel.AddCopyTo so before creating a copy, check that IfcModel.
        /// </summary>
        /// <param name="map">The id translation map.</param>
        /// <param name="other">The model to copy this instance to.</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = SharedExtensions.IfcIdCopy(IfcId, map);
            // The lengths carry over unchanged because they hold no ids. Only this entry's own id
            // goes through the map, and the public constructor registers the copy in the target.
            new IfcCurveStyleFontPattern(other, copyId, VisibleSegmentLength, InvisibleSegmentLength);
        }

        /// <summary>
        /// Compares data (but not id and identity) with another instance.
        /// </summary>
        /// <param name="item">The instance to compare with.</param>
        /// <returns>Returns true if the types of items match and their data is equal.</returns>
        public override bool SameData(IIfcBase item)
        {
            // There is no GlobalId or OwnerHistory here, so full data equality is the same as
            // content equality.
            return this.SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcCurveStyleFontPattern _item)
            {
                if (this.VisibleSegmentLength != _item.VisibleSegmentLength)
                {
                    return false;
                }
                if (this.InvisibleSegmentLength != _item.InvisibleSegmentLength)
                {
                    return false;
                }
                return true;
            }
            return false;

        }

        /// <summary>
        /// Must hash exactly the fields SameContent compares, so equal content always gives an
        /// equal hash. Changing the order of the adds changes every stored hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<double> visibleSegmentLength_1, Entry<double> invisibleSegmentLength_2)
        {
            var c = new Crc32();
            ImportIO.Add(c, visibleSegmentLength_1);
            ImportIO.Add(c, invisibleSegmentLength_2);
            return c.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mixes the two lengths with the hash of any add-ons listed for this id. With no addOns
        /// map, or no entry for this id, the add-on list is null.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            uint r = 0;
            var c = new Crc32();
            ImportIO.Add(c, VisibleSegmentLength);
            ImportIO.Add(c, InvisibleSegmentLength);
            List<IfcId> addOnList = null;
            if (addOns != null && addOns.TryGetValue(IfcId, out var found))
            {
                addOnList = found;
            }
            // The add-on set is folded in as a single value, so entries attached to this one
            // change its deep hash.
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
            r = c.Inverse;
            return r;
        }

        // now test equality of self itself
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcCurveStyleFontPattern _item))
            {
                return false;
            }

            if (this.VisibleSegmentLength != _item.VisibleSegmentLength)
            {
                return false;
            }
            if (this.InvisibleSegmentLength != _item.InvisibleSegmentLength)
            {
                return false;
            }
            List<IfcId> thisAddOnList = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound))
            {
                thisAddOnList = thisFound;
            }
            List<IfcId> itemAddOnList = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(_item.IfcId, out var itemFound))
            {
                itemAddOnList = itemFound;
            }
            // Only reached when both lengths match. The result then rests on the add-on sets of
            // the two entries, each looked up in its own database.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, _item.Database, itemAddOnList, itemAddOns, true);
        }
    }
}
