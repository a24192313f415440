/*
 * Represents one dash-pattern entity holding a visible and an invisible segment length. It can be
 * built three ways: through Spawn, which reuses a stored object with the same content, through the
 * public constructor, or by parsing a list of attribute strings. It can then be printed back as an
 * entity line, copied into another database, and compared or hashed. Both constructor paths
 * compute a CRC32 content hash over the two lengths before the base constructor runs, but only the
 * public constructor and Spawn register the object with its database. The shallow comparison, the
 * content hash and the deep hash all read the same two lengths, so a change to the field list has
 * to be made in each of them.
 */
namespace NotIfc.Ifc2x3
{
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using Obtevia;

    public sealed class IfcCurveStyleFontPattern: IfcBase
    {
        // IFCCURVESTYLEFONTPATTERN 
        // ArgumentCount: 2
        // ArgumentNames: ( VisibleSegmentLength : IfcPositiveLengthMeasure , InvisibleSegmentLength : IfcPositiveLengthMeasure )
        // AttributeNames: VisibleSegmentLength , InvisibleSegmentLength 
        public readonly Entry<double> VisibleSegmentLength;//IfcPositiveLengthMeasure
        public readonly Entry<double> InvisibleSegmentLength;//IfcPositiveLengthMeasure

        public override IfcClassId ClassId() => IfcClassId.IfcCurveStyleFontPattern;
        
        /// <summary>
        /// Computes the content hash from the two lengths, chains to the private constructor, then
        /// registers the new object; the parser and AddCopyTo rely on this registration step.
        /// </summary>
        public IfcCurveStyleFontPattern(IfcDatabase database, IfcId id, 
            Entry<double> visibleSegmentLength_1, 
            Entry<double> invisibleSegmentLength_2)
            : this(database, id, 
                visibleSegmentLength_1, 
                invisibleSegmentLength_2, 
                ComputeContentHash(visibleSegmentLength_1, 
                    invisibleSegmentLength_2))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Stores the fields without registering, which lets Spawn build a lookup object with a
        /// null database and a Null id.
        /// </summary>
        IfcCurveStyleFontPattern(IfcDatabase database, IfcId id, 
            Entry<double> visibleSegmentLength_1, 
            Entry<double> invisibleSegmentLength_2, 
            uint contentHash): base(database, id, contentHash)
        {
            VisibleSegmentLength = visibleSegmentLength_1;
            InvisibleSegmentLength = invisibleSegmentLength_2;
        }

        public static IfcCurveStyleFontPattern Spawn(
            IfcDatabase db,
            Entry<double> visibleSegmentLength_1, 
            Entry<double> invisibleSegmentLength_2)
        {
            uint contentHash = ComputeContentHash(visibleSegmentLength_1, 
                invisibleSegmentLength_2);
            // The lookup object carries only the lengths and their hash, so ExistingIfcId can
            // match on content alone; it is not registered here.
            var existing = db.ExistingIfcId(new IfcCurveStyleFontPattern(
                database: null,
                id: NotIfc.IfcId.Null,
                visibleSegmentLength_1: visibleSegmentLength_1, 
                invisibleSegmentLength_2: invisibleSegmentLength_2,
                contentHash));
            if (existing != null)
            {
                // When several stored objects match, the one with the smallest id is returned;
                // e.g. matches with ids 12 and 7 give object 7, and no new id is used.
                return (IfcCurveStyleFontPattern)db.GetObject(
                    new IfcId(existing.Select(x => x.Id).Min()));
            }
            // A new object takes the next id after the current maximum, e.g. 41 when the largest
            // id is 40, and is registered explicitly because the private constructor does not do
            // it.
            var toAdd = new IfcCurveStyleFontPattern(
                database: db, id: new IfcId(db.MaxIfcId() + 1),
                visibleSegmentLength_1: visibleSegmentLength_1, 
                invisibleSegmentLength_2: invisibleSegmentLength_2,
                contentHash); 
            toAdd.AddToDatabase();
            return toAdd;
        }

        public static (bool, IfcBase) TryCurveStyleFontPatternFromIfcString(
            IfcDatabase database, IfcId id, 
            Obtevia.QGuid guid,
            List<string> data)
        {
            bool noError = true;
            string input;
            // A missing position is parsed as if its text were "$", so a short list still goes
            // through the parser.
            input = data.Count > 0 ? data[0] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<double> visibleSegmentLength_1))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcCurveStyleFontPattern " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + input);
                // A parse failure is not fatal: a warning names the object id and the raw input,
                // the length becomes a Null entry with value 0, and false is returned next to a
                // still-built object.
                visibleSegmentLength_1 = new Entry<double>(DataEntry.Null, 0);
            }
            input = data.Count > 1 ? data[1] : "$" ;
            if (!ImportIO.TryFromIfcString(input, out Entry<double> invisibleSegmentLength_2))
            {
                noError = false;
                Obtevia.Messages.Handle(Messages.Type.Warning, "IfcCurveStyleFontPattern " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + input);
                invisibleSegmentLength_2 = new Entry<double>(DataEntry.Null, 0);
            }
            // Uses the public constructor, so the parsed object is registered with the database
            // even when a field failed to parse.
            return (noError, new IfcCurveStyleFontPattern(database, id, 
                visibleSegmentLength_1, 
                invisibleSegmentLength_2));
        }

        /// <summary>
        /// Writes the id text, "= ", the keyword and the two lengths in attribute order, ending in
        /// ");".
        /// </summary>
        public override string ToString()
        {
            string result = ImportIO.ToIfcString(IfcId) + "= " + "IFCCURVESTYLEFONTPATTERN" + "(";
            result += ImportIO.ToIfcString(VisibleSegmentLength) + ",";
            result += ImportIO.ToIfcString(InvisibleSegmentLength);
            result += ");";
            return result;
        }

        /// <summary>
        /// Both attributes are plain numbers, so there are no ids to report.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Only the object's own id is remapped through map; the lengths hold no references and
            // are passed on as they are.
            var ifcId = this.IfcId.IfcIdCopy(map);
            new IfcCurveStyleFontPattern(other, ifcId, 
                this.VisibleSegmentLength, 
                this.InvisibleSegmentLength);
        }

        /// <summary>
        /// With no identity attributes, same data means same content.
        /// </summary>
        public override bool SameData(IIfcBase item) => this.SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcCurveStyleFontPattern other 
                && this.VisibleSegmentLength == other.VisibleSegmentLength
                && this.InvisibleSegmentLength == other.InvisibleSegmentLength)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes exactly the fields SameContent compares, in the same order, so objects equal
        /// under SameContent get the same hash.
        /// </summary>
        static uint ComputeContentHash(
            Entry<double> visibleSegmentLength_1, 
            Entry<double> invisibleSegmentLength_2)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, visibleSegmentLength_1);
            ImportIO.Add(crc, invisibleSegmentLength_2);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes the two lengths, then folds in the deep hash of the add-on ids listed for this
        /// object in addOns; a null map or a missing key passes a null list on.
        /// </summary>
        public override uint DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns, 
            bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, this.VisibleSegmentLength);
            ImportIO.Add(crc, this.InvisibleSegmentLength);
            List<IfcId> addOnsForThis = null;
            if (addOns != null && addOns.TryGetValue(this.IfcId, out var tmp13)) addOnsForThis = tmp13;
            crc.Add(this.Database.DeepHashExpressSet(
                addOnsForThis, 
                addOns, 
                true));
            return crc.Inverse;
        }

        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns, 
            bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcCurveStyleFontPattern other)) return false;
            // Lengths are compared directly; only after both match are the add-on lists of the two
            // objects compared deeply across their two databases.
            if (this.VisibleSegmentLength != other.VisibleSegmentLength) return false;
            if (this.InvisibleSegmentLength != other.InvisibleSegmentLength) return false;
            List<IfcId> thisDependents = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId,
                out var tmp14)) thisDependents = tmp14;
            List<IfcId> itemDependents = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId,
                out var tmp15)) itemDependents = tmp15;
            if (!this.Database.DeepEqualsExpressSet(
                thisDependents, 
                thisAddOns, 
                other.Database, 
                itemDependents, 
                itemAddOns, 
                true)) return false;
            return true;
        }
    }
}
