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
    /// Extends the map conversion record with three more double entries, FactorX, FactorY and
    /// FactorZ, and repeats each base operation over all eleven attributes. It keeps its own CRC32
    /// content hash over the eleven entries, computed the same way on the public-constructor path
    /// and the Spawn path, so a lookup finds a record only when the factors match too. The parser
    /// reads the factors at positions 8 to 10, after the eight base positions, and ToString writes
    /// them in the same order. Because the class is sealed, its comparisons need only a type test,
    /// and the base class's ClassId check stops plain map conversions from matching it.
    /// </summary>
    public sealed class IfcMapConversionScaled : IfcMapConversion {
        /// <summary>
        /// The base SameContent and DeepEquals require IfcClassId.IfcMapConversion, so returning
        /// this id keeps an instance of this type from equalling a plain IfcMapConversion with the
        /// same eight values.
        /// </summary>
        public override IfcClassId ClassId() {
            return IfcClassId.IfcMapConversionScaled;
        }

        #region Attributes related to classes` ExpressType

        /// <summary>
        /// The three extra entries follow Scale; like the base attributes, they are readonly and
        /// can carry DataEntry.Null when parsing fails.
        /// </summary>
        public readonly Entry<double> FactorX; // DOUBLE
        public readonly Entry<double> FactorY; // DOUBLE
        public readonly Entry<double> FactorZ; // DOUBLE
        #endregion

        #region Constructors

        /// <summary>
        /// Computes the hash over all eleven entries with this class's own ComputeContentHash, then
        /// registers once through AddToDatabase. The chain reaches the base's protected
        /// constructor, which takes that hash and neither recomputes it nor registers.
        /// </summary>
        public IfcMapConversionScaled(IfcDatabase database, IfcId id, Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8, Entry<double> factorX_9, Entry<double> factorY_10, Entry<double> factorZ_11)
            : this(database, id, sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, factorX_9, factorY_10, factorZ_11, unchecked(ComputeContentHash(sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, factorX_9, factorY_10, factorZ_11))) { AddToDatabase(); }
        /// <summary>
        /// Private, since the class is sealed. It takes a ready hash and leaves registration to the
        /// caller, which lets Spawn build an unregistered probe.
        /// </summary>
        private IfcMapConversionScaled(IfcDatabase database, IfcId id, Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8, Entry<double> factorX_9, Entry<double> factorY_10, Entry<double> factorZ_11, uint contentHash)
         : base(database, id, sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, contentHash) {
            FactorX = factorX_9;
            FactorY = factorY_10;
            FactorZ = factorZ_11;
        }

        public static IfcMapConversionScaled Spawn(IfcDatabase db, Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8, Entry<double> factorX_9, Entry<double> factorY_10, Entry<double> factorZ_11) {
            // The hash covers the three factors as well, and it is shared by the probe and any new
            // record.
            var contentHash = unchecked(ComputeContentHash(sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, factorX_9, factorY_10, factorZ_11));
            // The probe has a null database and IfcId.Null and is never added; it carries all
            // eleven values and their hash for ExistingIfcId to match against.
            var existing = db.ExistingIfcId(new IfcMapConversionScaled(null, IfcId.Null, sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, factorX_9, factorY_10, factorZ_11, contentHash));
            if (existing != null)
                return (IfcMapConversionScaled)db.GetObject(new IfcId(existing.Select(x=> x.Id).Min()));
            // A new record gets the next Id after the database maximum, e.g. 41 after 40, and is
            // registered explicitly because the private constructor does not register.
            var item = new IfcMapConversionScaled(db, new IfcId(db.MaxIfcId()+1), sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, factorX_9, factorY_10, factorZ_11, contentHash);
            item.AddToDatabase(); return item;
        }

        #endregion

        #region IfcBase readers

        /// <summary>
        /// Follows the base parser's recovery scheme with three more positions. Each failed field
        /// logs an error naming this class, clears ok and gets a Null entry, and the record is
        /// always built and registered; guid is not read.
        /// </summary>
        public static (bool, IfcBase) TryMapConversionScaledFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            var ok = true; string s;
            // Positions past the end read as "$", so an eight-string record, as written for a
            // plain map conversion, leaves all three factors to be parsed from "$".
            s = 0 < data.Count ? data[0] : "$"; // SourceCRS
            // SourceCRS is parsed as a SELECT and needs the database; TargetCRS below is parsed as
            // a plain reference.
            if (!ImportIO.TrySelectFromIfcString(s, database, out Entry< IfcId> sourceCRS_1)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversionScaled {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from " + s);
                sourceCRS_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 1 < data.Count ? data[1] : "$"; // TargetCRS
            if (!ImportIO.TryFromIfcString(s, out Entry< IfcId> targetCRS_2)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversionScaled {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
                targetCRS_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$"; // Eastings
            if (!ImportIO.TryFromIfcString(s, out Entry< double> eastings_3)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversionScaled {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                eastings_3 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 3 < data.Count ? data[3] : "$"; // Northings
            if (!ImportIO.TryFromIfcString(s, out Entry< double> northings_4)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversionScaled {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                northings_4 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 4 < data.Count ? data[4] : "$"; // OrthogonalHeight
            if (!ImportIO.TryFromIfcString(s, out Entry< double> orthogonalHeight_5)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversionScaled {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                orthogonalHeight_5 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 5 < data.Count ? data[5] : "$"; // XAxisAbscissa
            if (!ImportIO.TryFromIfcString(s, out Entry< double> xAxisAbscissa_6)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversionScaled {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                xAxisAbscissa_6 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 6 < data.Count ? data[6] : "$"; // XAxisOrdinate
            if (!ImportIO.TryFromIfcString(s, out Entry< double> xAxisOrdinate_7)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversionScaled {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                xAxisOrdinate_7 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 7 < data.Count ? data[7] : "$"; // Scale
            if (!ImportIO.TryFromIfcString(s, out Entry< double> scale_8)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversionScaled {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                scale_8 = new Entry<double>(DataEntry.Null, default(double)); }
            // FactorX comes straight after Scale at position 8, matching the order ToString
            // writes.
            s = 8 < data.Count ? data[8] : "$"; // FactorX
            if (!ImportIO.TryFromIfcString(s, out Entry< double> factorX_9)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversionScaled {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                factorX_9 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 9 < data.Count ? data[9] : "$"; // FactorY
            if (!ImportIO.TryFromIfcString(s, out Entry< double> factorY_10)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversionScaled {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                factorY_10 = new Entry<double>(DataEntry.Null, default(double)); }
            s = 10 < data.Count ? data[10] : "$"; // FactorZ
            if (!ImportIO.TryFromIfcString(s, out Entry< double> factorZ_11)) {
                ok = false; Messages.Handle(Messages.Type.Error, $"IfcMapConversionScaled {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from " + s);
                factorZ_11 = new Entry<double>(DataEntry.Null, default(double)); }
            // Uses the public constructor, so the record is added under the input id, with no
            // duplicate check like the one Spawn makes.
            return (ok, new IfcMapConversionScaled(database, id, sourceCRS_1, targetCRS_2, eastings_3, northings_4, orthogonalHeight_5, xAxisAbscissa_6, xAxisOrdinate_7, scale_8, factorX_9, factorY_10, factorZ_11));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes all eleven attributes under IFCMAPCONVERSIONSCALED in the order the parser reads
        /// them, with SourceCRS printed as a SELECT using the database.
        /// </summary>
        public override string ToString() {
            return
                $"{ImportIO.ToIfcString(IfcId)}= IFCMAPCONVERSIONSCALED(" +
                $"{ImportIO.SelectToIfcString(SourceCRS, Database)}," +
                $"{ImportIO.ToIfcString(TargetCRS)}," +
                $"{ImportIO.ToIfcString(Eastings)}," +
                $"{ImportIO.ToIfcString(Northings)}," +
                $"{ImportIO.ToIfcString(OrthogonalHeight)}," +
                $"{ImportIO.ToIfcString(XAxisAbscissa)}," +
                $"{ImportIO.ToIfcString(XAxisOrdinate)}," +
                $"{ImportIO.ToIfcString(Scale)}," +
                $"{ImportIO.ToIfcString(FactorX)}," +
                $"{ImportIO.ToIfcString(FactorY)}," +
                $"{ImportIO.ToIfcString(FactorZ)});";
        }

        #region Interfaces

        /// <summary>
        /// The factors hold no ids, so the referenced ids are only those the base reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Copies into another database, remapping this record's id and both CRS references through
        /// map while passing the nine doubles unchanged. The public constructor registers the copy
        /// in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
            var ifcIdCopy = IfcId.IfcIdCopy(map);
            var sourceCRSCopy = SourceCRS.IfcIdCopy(map);
            var targetCRSCopy = TargetCRS.IfcIdCopy(map);
            new IfcMapConversionScaled(other, ifcIdCopy, sourceCRSCopy, targetCRSCopy, Eastings, Northings, OrthogonalHeight, XAxisAbscissa, XAxisOrdinate, Scale, FactorX, FactorY, FactorZ);
        }

        /// <summary>
        /// For this type, data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }

        /// <summary>
        /// No ClassId test is needed here: the class is sealed, so the type test alone fixes the
        /// exact type. The CRS references are compared as entries, not followed.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (null == item) return false;
            return item is IfcMapConversionScaled s
                && SourceCRS == s.SourceCRS
                && TargetCRS == s.TargetCRS
                && Eastings == s.Eastings
                && Northings == s.Northings
                && OrthogonalHeight == s.OrthogonalHeight
                && XAxisAbscissa == s.XAxisAbscissa
                && XAxisOrdinate == s.XAxisOrdinate
                && Scale == s.Scale
                && FactorX == s.FactorX
                && FactorY == s.FactorY
                && FactorZ == s.FactorZ;
        }

        #endregion

        /// <summary>
        /// A separate private static from the base one. It feeds the first eight entries in the
        /// same order as the base, then the three factors, and returns the CRC32 Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8, Entry<double> factorX_9, Entry<double> factorY_10, Entry<double> factorZ_11) {
            var crc32 = new Crc32();
            crc32.Add(sourceCRS_1);
            crc32.Add(targetCRS_2);
            crc32.Add(eastings_3);
            crc32.Add(northings_4);
            crc32.Add(orthogonalHeight_5);
            crc32.Add(xAxisAbscissa_6);
            crc32.Add(xAxisOrdinate_7);
            crc32.Add(scale_8);
            crc32.Add(factorX_9);
            crc32.Add(factorY_10);
            crc32.Add(factorZ_11);

            return crc32.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this record is never an add-on to another record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Same structure as the base DeepHash, with the three factors added after Scale and before
        /// the add-on set.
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
            crc32.Add(FactorX); // double
            crc32.Add(FactorY); // double
            crc32.Add(FactorZ); // double
            List<IfcId> ifcIds;
            // Add-ons are looked up by this record's IfcId; a null map or a missing key yields a
            // null list, which is still hashed.
            var list = addOns != null && addOns.TryGetValue(IfcId, out ifcIds) ? ifcIds : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// The type test alone fixes the exact type because the class is sealed. The CRS references
        /// are compared across both databases, the nine doubles are compared as entries, and the
        /// method stops at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (null == item) return false;
            if (!(item is IfcMapConversionScaled s)) return false;
            if (! ImportDeepComparison.DeepEquals(Database, SourceCRS, thisAddOns, s.Database, s.SourceCRS, itemAddOns)) return false;
            if (! ImportDeepComparison.DeepEquals(Database, TargetCRS, thisAddOns, s.Database, s.TargetCRS, itemAddOns)) return false;
            if (Eastings != s.Eastings) return false;
            if (Northings != s.Northings) return false;
            if (OrthogonalHeight != s.OrthogonalHeight) return false;
            if (XAxisAbscissa != s.XAxisAbscissa) return false;
            if (XAxisOrdinate != s.XAxisOrdinate) return false;
            if (Scale != s.Scale) return false;
            if (FactorX != s.FactorX) return false;
            if (FactorY != s.FactorY) return false;
            if (FactorZ != s.FactorZ) return false;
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
