/*
 * Holds a spiral whose curvature is given by four polynomial coefficients, together with a
 * position reference passed to the base spiral type. It is created in the same three ways as the
 * other entities. The public constructor registers at once, Spawn looks up duplicates by content
 * hash, and the parser reads a select-typed position followed by four doubles. The position is the
 * only attribute that refers to another entity. Copying therefore remaps it through the id map,
 * and deep hashing and deep equality send it through ImportDeepComparison, while the coefficients
 * are hashed and compared as plain values.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable 1591
#pragma warning disable 612

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <p>
    /// <b>IfcThirdOrderPolynomialSpiral</b>
    /// </p>
    /// <p>
    /// <b>Semantic Definition:</b>
    /// </p>
    /// <p>
    /// A transition curve is used for railway track alignments, highway alignments, pipe lines, a cable tray, or a duct to provide a gradual increase or decrease in the curvature.
    /// This spiral describes its curvature by a third order polynomial.
    /// </p>
    /// <p>
    /// <b>Attribute Definitions:</b>
    /// </p>
    /// <p>
    /// CubicTerm: Coefficient of the cubic term.
    /// QuadraticTerm: Coefficient of the quadratic term.
    /// LinearTerm: Coefficient of the linear term.
    /// ConstantTerm: Constant term.
    /// </p>
    /// </summary>
    public sealed class IfcThirdOrderPolynomialSpiral : IfcSpiral
    {
        #region Attributes
        /// <summary>
        /// Coefficient of the cubic term.
        /// </summary>
        public readonly Entry<double> CubicTerm;
        /// <summary>
        /// Coefficient of the quadratic term.
        /// </summary>
        public readonly Entry<double> QuadraticTerm;
        /// <summary>
        /// Coefficient of the linear term.
        /// </summary>
        public readonly Entry<double> LinearTerm;
        /// <summary>
        /// Constant term.
        /// </summary>
        public readonly Entry<double> ConstantTerm;
        #endregion

        #region IfcBase
        override public IfcClassId ClassId() => IfcClassId.IfcThirdOrderPolynomialSpiral;

        /// <summary>
        /// Computes the hash over position and all four coefficients, then registers the new spiral
        /// in the database.
        /// </summary>
        public IfcThirdOrderPolynomialSpiral(IfcDatabase database,IfcId id
            ,Entry<IfcId> position_1
            ,Entry<double> cubicTerm_2
            ,Entry<double> quadraticTerm_3
            ,Entry<double> linearTerm_4
            ,Entry<double> constantTerm_5)
            : this(database, id, position_1, cubicTerm_2, quadraticTerm_3, linearTerm_4, constantTerm_5, ComputeContentHash(position_1, cubicTerm_2, quadraticTerm_3, linearTerm_4, constantTerm_5)) => AddToDatabase();

        /// <summary>
        /// Hands the position and hash to the base spiral constructor and keeps the four
        /// coefficients here; nothing is registered, which Spawn relies on for its probe.
        /// </summary>
        private IfcThirdOrderPolynomialSpiral(IfcDatabase database, IfcId id
            ,Entry<IfcId> position_1
            ,Entry<double> cubicTerm_2
            ,Entry<double> quadraticTerm_3
            ,Entry<double> linearTerm_4
            ,Entry<double> constantTerm_5
            , uint contentHash)
            : base(database, id, position_1, contentHash)
        {
            CubicTerm = cubicTerm_2;
            QuadraticTerm = quadraticTerm_3;
            LinearTerm = linearTerm_4;
            ConstantTerm = constantTerm_5;
        }

        /// <summary>
        /// Spawn a new and add it to the database
        /// </summary>
        public static IfcThirdOrderPolynomialSpiral Spawn(IfcDatabase db
            ,Entry<IfcId> position_1
            ,Entry<double> cubicTerm_2
            ,Entry<double> quadraticTerm_3
            ,Entry<double> linearTerm_4
            ,Entry<double> constantTerm_5)
        {
            // Hash order is position, cubic, quadratic, linear, constant; the public constructor
            // uses the same method, so equal attributes give equal hashes whichever way the entity
            // was made.
            uint hash = ComputeContentHash(position_1, cubicTerm_2, quadraticTerm_3, linearTerm_4, constantTerm_5);
            // The probe has a null database and null id and is never registered; it exists only to
            // be matched against stored entities.
            var found = db.ExistingIfcId(new IfcThirdOrderPolynomialSpiral(null, IfcId.Null
                , position_1
                , cubicTerm_2
                , quadraticTerm_3
                , linearTerm_4
                , constantTerm_5
                , hash));
            // Among matching spirals the lowest id is returned, so matches 30 and 18 give 18.
            if (found is object)
                return (IfcThirdOrderPolynomialSpiral)db.GetObject(new IfcId(found.Select(x => x.Id).Min()));
            // Without a match the id is the current maximum plus one, for example 57 when the
            // maximum is 56.
            var item = new IfcThirdOrderPolynomialSpiral(db, new IfcId(db.MaxIfcId() + 1)
                , position_1
                , cubicTerm_2
                , quadraticTerm_3
                , linearTerm_4
                , constantTerm_5
                , hash);
            // Needed because the private constructor does not register.
            item.AddToDatabase();
            return item;
        }

        /// <summary>
        /// Deserialize from IFC format
        /// </summary>
        public static (bool success, IfcBase result) TryThirdOrderPolynomialSpiralFromIfcString(IfcDatabase database, IfcId id, QGuid session, List<string> data)
        {
            // Success starts true and turns false on any failed attribute, but parsing always
            // continues through all five.
            bool success = true;
            #pragma warning disable CS0168 // Variable is declared but never used
            // attribute 0: Position
            var stringValue = (0 < data.Count) ? data[0] : "$";
            // The position is parsed as a select and needs the database, unlike the coefficients;
            // on failure the entry is Null and holds a null id.
            if (!ImportIO.TrySelectFromIfcString(stringValue, database, out Entry<IfcId> position_1)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcThirdOrderPolynomialSpiral " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + stringValue);
                position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // attribute 1: CubicTerm
            stringValue = (1 < data.Count) ? data[1] : "$";
            // If data holds only three strings, indices 3 and 4 are read as "$"; a coefficient
            // that fails to parse becomes a Null entry with value 0.
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> cubicTerm_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcThirdOrderPolynomialSpiral " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
                cubicTerm_2 = new Entry<double>(DataEntry.Null, 0);
            }
            // attribute 2: QuadraticTerm
            stringValue = (2 < data.Count) ? data[2] : "$";
            // Same handling as the cubic term, and the message text is identical, so only the raw
            // string tells which coefficient failed.
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> quadraticTerm_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcThirdOrderPolynomialSpiral " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
                quadraticTerm_3 = new Entry<double>(DataEntry.Null, 0);
            }
            // attribute 3: LinearTerm
            stringValue = (3 < data.Count) ? data[3] : "$";
            // The linear term follows the same fallback to a Null entry holding 0.
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> linearTerm_4)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcThirdOrderPolynomialSpiral " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
                linearTerm_4 = new Entry<double>(DataEntry.Null, 0);
            }
            // attribute 4: ConstantTerm
            stringValue = (4 < data.Count) ? data[4] : "$";
            // The constant term is the last attribute; with fewer than five strings it is parsed
            // from "$".
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> constantTerm_5)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcThirdOrderPolynomialSpiral " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
                constantTerm_5 = new Entry<double>(DataEntry.Null, 0);
            }
            #pragma warning restore CS0168 // Variable is declared but never used
            // The spiral is built and registered even if some attributes fell back, so a partly
            // invalid entity can reach the database.
            return (success, new IfcThirdOrderPolynomialSpiral(database, id
                , position_1
                , cubicTerm_2
                , quadraticTerm_3
                , linearTerm_4
                , constantTerm_5
            ));
        }
        #endregion

        #region IfcEntity
        /// <summary>
        /// Make a string used in an Ifc File
        /// </summary>
        override public string ToString()
        {
            // Position is written through SelectToIfcString with the database, then the
            // coefficients in the same order the parser reads them, so a written line parses back
            // attribute for attribute.
            return $"{IfcId.ToIfcString()}= IFCTHIRDORDERPOLYNOMIALSPIRAL({Position.SelectToIfcString(Database)},{CubicTerm.ToIfcString()},{QuadraticTerm.ToIfcString()},{LinearTerm.ToIfcString()},{ConstantTerm.ToIfcString()});";
        }

        /// <summary>
        /// Get all the references to other IfcEntity
        /// </summary>
        override public IEnumerable<IfcId> ReferencedIfcIds()
        {
            // The four coefficients are numbers, so the only possible reference is the position,
            // which the base type reports.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            // Position is remapped through map so the copy points into the target database; the
            // coefficients are values and are passed as they are.
            var position_1 = Position.IfcIdCopy(map);
            new IfcThirdOrderPolynomialSpiral(other, id
                , position_1
                , CubicTerm
                , QuadraticTerm
                , LinearTerm
                , ConstantTerm
                );
        }
        #endregion

        #region Can be Templated
        /// <summary>
        /// Return true if the data in this object and item is the same or nearly the same
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // No tolerance is applied to the coefficients; this is the exact check of SameContent.
            return SameContent(item);
        }

        /// <summary>
        /// Return true if all the data in this object and item is the same, including the Id
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // Position is compared as its stored id entry, not through the entity it refers to;
            // DeepEquals is the method that compares through that reference using both databases.
            if (item is IfcThirdOrderPolynomialSpiral o)
                return Position == o.Position
                    && CubicTerm == o.CubicTerm
                    && QuadraticTerm == o.QuadraticTerm
                    && LinearTerm == o.LinearTerm
                    && ConstantTerm == o.ConstantTerm;
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> cubicTerm_2, Entry<double> quadraticTerm_3, Entry<double> linearTerm_4, Entry<double> constantTerm_5)
        {
            // Every attribute is folded in, position first, so a change to any coefficient changes
            // the hash and Spawn finds no match.
            Crc32 crc = new Crc32();
            crc.Add(position_1);
            crc.Add(cubicTerm_2);
            crc.Add(quadraticTerm_3);
            crc.Add(linearTerm_4);
            crc.Add(constantTerm_5);
            return crc.Inverse;
        }
        #endregion

        #region Deep Comparison
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 deepHash = new Crc32();
            // The position goes through ImportDeepComparison.AddDeepHash with this database and
            // the add-on map, instead of being added as a raw entry like the coefficients.
            ImportDeepComparison.AddDeepHash(deepHash, Database, Position, addOns);
            deepHash.Add(CubicTerm);
            deepHash.Add(QuadraticTerm);
            deepHash.Add(LinearTerm);
            deepHash.Add(ConstantTerm);
            // Add-on entities for this id are hashed last; a missing dictionary or key gives null.
            var add = (addOns is object && addOns.TryGetValue(IfcId, out List<IfcId> ids)) ? ids : null;
            deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
            return deepHash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            if (item is not IfcThirdOrderPolynomialSpiral x)
                return false;
            // The position is checked first, each side resolved in its own database with its own
            // add-on map, before the cheaper coefficient checks.
            if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, x.Database, x.Position, itemAddOns))
                return false;
            // The coefficients must match exactly, entry against entry, with no numeric tolerance.
            if (CubicTerm != x.CubicTerm)
                return false;
            if (QuadraticTerm != x.QuadraticTerm)
                return false;
            if (LinearTerm != x.LinearTerm)
                return false;
            if (ConstantTerm != x.ConstantTerm)
                return false;
            // Only when all attributes agree are the two sides' add-on lists compared, each taken
            // from its own dictionary under its own id.
            var first = (thisAddOns is object && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisIds)) ? thisIds : null;
            var second = (itemAddOns is object && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemIds)) ? itemIds : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, first, thisAddOns,
                x.Database, second, itemAddOns, true);
        }
        #endregion
    }
}
