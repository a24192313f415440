// ReSharper disable ClassCannotBeInstantiated
// ReSharper disable CompareOfFloatsByEqualityOperator
// ReSharper disable InconsistentNaming
// ReSharper disable JoinDeclarationAndInitializer
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable PartialTypeWithSinglePart
// ReSharper disable RedundantExtendsListEntry
// ReSharper disable RedundantOverridingMember
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantAttributeUsageProperty
// ReSharper disable UnusedAutoPropertyAccessor.Local
// ReSharper disable RedundantUsingDirective

using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// Holds one map conversion record in an IfcDatabase: two coordinate-system references kept by
    /// the base class plus six double entries, and the code to create, parse, print, copy and
    /// compare it. A record is made in one of two ways. The public constructor computes a CRC32
    /// content hash and registers itself. Spawn first builds an unregistered probe, asks the
    /// database for an equal record, and reuses it if one exists. TryMapConversionFromIfcString
    /// reads the positional strings in the same order ToString writes them. SameContent compares
    /// fields shallowly, while DeepHash and DeepEquals follow both references into their database
    /// and also fold in the add-on lists keyed by this record's IfcId.
    /// </summary>
    public class IfcMapConversion : IfcCoordinateOperation {
        /// <summary>
        /// The subclass overrides this, so the IfcClassId.IfcMapConversion checks in SameContent
        /// and DeepEquals reject IfcMapConversionScaled instances that pass the type test.
        /// </summary>
        public override IfcClassId ClassId() {
            return IfcClassId.IfcMapConversion;
        }

        #region Attributes related to classes` ExpressType

        /// <summary>
        /// All six attributes are readonly Entry values that can carry DataEntry.Null, as the
        /// parser sets on failure; changing a value means building a new instance with a new
        /// content hash.
        /// </summary>
        public readonly Entry<double> Eastings; // DOUBLE
        public readonly Entry<double> Northings; // DOUBLE
        public readonly Entry<double> OrthogonalHeight; // DOUBLE
        public readonly Entry<double> XAxisAbscissa; // DOUBLE
        public readonly Entry<double> XAxisOrdinate; // DOUBLE
        public readonly Entry<double> Scale; // DOUBLE
        #endregion

        #region Constructors

        /// <summary>
        /// Computes the content hash from the eight entries, runs the protected constructor, then
        /// registers through AddToDatabase; unlike Spawn, it makes no duplicate check.
        /// </summary>
        public IfcMapConversion(IfcDatabase database, IfcId id, Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8)
         : this(database, id, sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, unchecked(ComputeContentHash(sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8))) { AddToDatabase(); }
        /// <summary>
        /// Takes a precomputed hash and does not register the instance. It is the shared
        /// initializer, it builds Spawn's unregistered probe, and subclasses chain to it with their
        /// own hash.
        /// </summary>
        protected IfcMapConversion(IfcDatabase database, IfcId id, Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8, uint contentHash)
        : base(database, id, sourceCRS_1, targetCRS_2, contentHash) {
            Eastings = eastings_3;
            Northings = northings_4;
            OrthogonalHeight = orthogonalHeight_5;
            XAxisAbscissa = xAxisAbscissa_6;
            XAxisOrdinate = xAxisOrdinate_7;
            Scale = scale_8;
        }

        public static IfcMapConversion Spawn(IfcDatabase db, Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8) {
            // The hash is computed once and handed to both the probe and any new record, so both
            // carry the same value.
            var contentHash = unchecked(ComputeContentHash(sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8));
            // The probe has a null database and IfcId.Null, and it goes through the protected
            // constructor, so it is never added; it exists only to be matched by ExistingIfcId.
            var existing = db.ExistingIfcId(new IfcMapConversion(null, IfcId.Null, sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, contentHash));
            // When several records match, the smallest Id wins, e.g. matches with Ids 12 and 7
            // return record 7.
            if (existing != null)
                return (IfcMapConversion)db.GetObject(new IfcId(existing.Select(x=> x.Id).Min()));
            // A new record gets the next Id after the database maximum, e.g. 41 when MaxIfcId
            // returns 40. This constructor does not register, so AddToDatabase follows explicitly.
            var item = new IfcMapConversion(db, new IfcId(db.MaxIfcId()+1), sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, contentHash);
            item.AddToDatabase(); return item;
        }

        #endregion

        #region IfcBase readers


        /// <summary>
        /// Parses one record from its positional attribute strings; guid is not read here. Each
        /// failed field logs an error, clears ok and gets a Null entry, so parsing continues and
        /// always returns a registered instance, with ok telling whether every field parsed.
        /// </summary>
        public static (bool, IfcBase) TryMapConversionFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var ok = true; string s;
            // Missing positions read as "$", the STEP token for an unset attribute, so a list of
            // six strings leaves XAxisOrdinate and Scale to be parsed from "$".
            s = 0 < data.Count ? data[0] : "$"; // SourceCRS
            // SourceCRS is parsed as a SELECT and needs the database, whereas TargetCRS at
            // position 1 is parsed as a plain reference.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry< IfcId> sourceCRS_1)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversion {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from " + s);
                sourceCRS_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 1 < data.Count ? data[1] : "$"; // TargetCRS
            if (!ImportIO.TryFromIfcString(s, out Entry< IfcId> targetCRS_2)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversion {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
                targetCRS_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$"; // Eastings
            if (!ImportIO.TryFromIfcString(s, out Entry< double> eastings_3)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversion {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                eastings_3 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 3 < data.Count ? data[3] : "$"; // Northings
            if (!ImportIO.TryFromIfcString(s, out Entry< double> northings_4)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversion {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                northings_4 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 4 < data.Count ? data[4] : "$"; // OrthogonalHeight
            if (!ImportIO.TryFromIfcString(s, out Entry< double> orthogonalHeight_5)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversion {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                orthogonalHeight_5 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 5 < data.Count ? data[5] : "$"; // XAxisAbscissa
            if (!ImportIO.TryFromIfcString(s, out Entry< double> xAxisAbscissa_6)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversion {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                xAxisAbscissa_6 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 6 < data.Count ? data[6] : "$"; // XAxisOrdinate
            if (!ImportIO.TryFromIfcString(s, out Entry< double> xAxisOrdinate_7)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversion {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                xAxisOrdinate_7 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 7 < data.Count ? data[7] : "$"; // Scale
            if (!ImportIO.TryFromIfcString(s, out Entry< double> scale_8)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversion {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                scale_8 = new Entry<double>(DataEntry.Null, default(double)); }
            // Uses the public constructor, so the record is added under the id from the input,
            // with no duplicate check like the one Spawn makes.
            return (ok, new IfcMapConversion(database, id, sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8));
        }

        #endregion

        #region Methods
            
        /// <summary>
        /// Writes one record line with the attributes in the order the parser reads them; SourceCRS
        /// goes through SelectToIfcString with the database, mirroring its SELECT parse.
        /// </summary>
        public override string ToString() {
            return
                $"{ImportIO.ToIfcString(IfcId)}= IFCMAPCONVERSION(" +
                $"{ImportIO.SelectToIfcString(SourceCRS, Database)}," +
                $"{ImportIO.ToIfcString(TargetCRS)}," +
                $"{ImportIO.ToIfcString(Eastings)}," +
                $"{ImportIO.ToIfcString(Northings)}," +
                $"{ImportIO.ToIfcString(OrthogonalHeight)}," +
                $"{ImportIO.ToIfcString(XAxisAbscissa)}," +
                $"{ImportIO.ToIfcString(XAxisOrdinate)}," +
                $"{ImportIO.ToIfcString(Scale)});";
        }

        #region Interfaces

        /// <summary>
        /// The six doubles hold no ids, so the referenced ids are only those the base reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Copies into another database, remapping this record's id and both CRS references through
        /// map while passing the doubles unchanged. The new object is not kept here; the public
        /// constructor registers it in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
            var ifcIdCopy = IfcId.IfcIdCopy(map);
            var sourceCRSCopy = SourceCRS.IfcIdCopy(map);
            var targetCRSCopy = TargetCRS.IfcIdCopy(map);
            new IfcMapConversion(other, ifcIdCopy, sourceCRSCopy, targetCRSCopy, Eastings, Northings, OrthogonalHeight, XAxisAbscissa, XAxisOrdinate, Scale);
        }

        /// <summary>
        /// For this type, data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }

        /// <summary>
        /// Shallow comparison: the CRS references are compared as entries, not followed, and a null
        /// item gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (null == item) return false;
            return item is IfcMapConversion s
                && IfcClassId.IfcMapConversion == s.ClassId()
                && SourceCRS == s.SourceCRS
                && TargetCRS == s.TargetCRS
                && Eastings == s.Eastings
                && Northings == s.Northings
                && OrthogonalHeight == s.OrthogonalHeight
                && XAxisAbscissa == s.XAxisAbscissa
                && XAxisOrdinate == s.XAxisOrdinate
                && Scale == s.Scale;
        }

        #endregion
            
        /// <summary>
        /// Feeds all eight entries into a CRC32 in attribute order and returns its Inverse. The
        /// public constructor and Spawn both call it, so equal input gives equal hashes on either
        /// path.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8) {
            var crc32 = new Crc32();
            crc32.Add(sourceCRS_1);
            crc32.Add(targetCRS_2);
            crc32.Add(eastings_3);
            crc32.Add(northings_4);
            crc32.Add(orthogonalHeight_5);
            crc32.Add(xAxisAbscissa_6);
            crc32.Add(xAxisOrdinate_7);
            crc32.Add(scale_8);

            return crc32.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this record is never an add-on to another record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Unlike ComputeContentHash, this passes the CRS references with the database and add-on
        /// map to AddDeepHash instead of adding them as plain entries.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, SourceCRS, addOns);
            crc32.AddDeepHash(Database, TargetCRS, addOns);
            crc32.Add(Eastings); // double
            crc32.Add(Northings); // double
            crc32.Add(OrthogonalHeight); // double
            crc32.Add(XAxisAbscissa); // double
            crc32.Add(XAxisOrdinate); // double
            crc32.Add(Scale); // double
            List<IfcId> ifcIds;
            // Add-ons are looked up by this record's IfcId; a null map or a missing key gives a
            // null list, which still goes into DeepHashExpressSet.
            var list = addOns != null && addOns.TryGetValue(IfcId, out ifcIds) ? ifcIds : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Returns false at the first difference in field order. The CRS references are compared
        /// across the two databases, and the doubles are compared as entries.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (null == item) return false;
            if (!(item is IfcMapConversion s)) return false;
            // Rejects subclass instances such as IfcMapConversionScaled, which pass the type test
            // above.
            if (!(IfcClassId.IfcMapConversion == s.ClassId())) return false;
            if (! ImportDeepComparison.DeepEquals(Database, SourceCRS, thisAddOns, s.Database, s.SourceCRS, itemAddOns)) return false;
            if (! ImportDeepComparison.DeepEquals(Database, TargetCRS, thisAddOns, s.Database, s.TargetCRS, itemAddOns)) return false;
            if (Eastings != s.Eastings) return false;
            if (Northings != s.Northings) return false;
            if (OrthogonalHeight != s.OrthogonalHeight) return false;
            if (XAxisAbscissa != s.XAxisAbscissa) return false;
            if (XAxisOrdinate != s.XAxisOrdinate) return false;
            if (Scale != s.Scale) return false;
            List<IfcId> list, ifcIds;
            // Each side looks up its own add-ons by its own IfcId in its own map.
            list = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out ifcIds) ? ifcIds : null;
            List<IfcId> itemList, ifcIdsItem;
            itemList = itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out ifcIdsItem) ? ifcIdsItem : null;
            // The last test compares the two add-on lists, either of which may be null.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, list, thisAddOns, s.Database, itemList, itemAddOns, true);
        }

        #endregion
    }
}
