/*
 * Wraps a tile-symbol-with-style entity that is handled only for the Ifc2x3Tc1 schema and holds
 * one Symbol reference. The single public constructor reads an Ifc2x3 entity. Spawn creates one in
 * db.Database2x3 and throws for the other versions.
 */
using System;
using Obtevia.MicroIfc;
using NotIfc.Ifc2x3;

namespace NotIfc.Geometry
{
    public sealed class FillAreaStyleTileSymbolWithStyle : GeometricRepresentationItem
    {
        #region Fields

        public readonly IfcId Symbol;

        #endregion

        #region Constructors

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.FillAreaStyleTileSymbolWithStyle;
        /// <summary>
        /// An absent Symbol becomes IfcId.Null.
        /// </summary>
        public FillAreaStyleTileSymbolWithStyle(IfcFillAreaStyleTileSymbolWithStyle item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Symbol.HasValue ? item.Symbol.Value : IfcId.Null) { }

        private FillAreaStyleTileSymbolWithStyle(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId symbol)
            : base(version, ifcId)
        {
            Symbol = symbol;
        }

        #endregion

        #region Spawn

        public static FillAreaStyleTileSymbolWithStyle Spawn(Database db, IfcId symbol)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    // symbol maps to a Null entry when IsNull and to a Value entry otherwise.
                    var ifc2x3 = IfcFillAreaStyleTileSymbolWithStyle.Spawn(db.Database2x3, symbol.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, symbol));
                    return new FillAreaStyleTileSymbolWithStyle(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, symbol);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    // Ifc4Add2Tc1 and Ifc4x3Add2 databases throw a plain Exception before anything
                    // is written. Unknown versions throw NotImplementedException instead.
                    throw new Exception("Ifc4Add2Tc1.IfcFillAreaStyleTileSymbolWithStyle does not exist.");
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    throw new Exception("Ifc4x3Add2.IfcFillAreaStyleTileSymbolWithStyle does not exist.");
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }

        #endregion
    }
}
