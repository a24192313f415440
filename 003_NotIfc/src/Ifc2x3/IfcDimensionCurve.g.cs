// See NotIfc-Export project and ctl folder for code generation

using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcDimensionCurve : IfcAnnotationCurveOccurrence
    {
        #region Base function

        public override IfcClassId ClassId() { return IfcClassId.IfcDimensionCurve; }

        public IfcDimensionCurve(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3) : this(database, id, item_1, styles_2, name_3, ComputeContentHash( item_1, styles_2, name_3 )) { AddToDatabase(); }

        private IfcDimensionCurve(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, uint contentHash) : base(database, id, item_1, styles_2, name_3, contentHash)
        {
        }

        public static IfcDimensionCurve Spawn(IfcDatabase db, Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
        {
            uint contenthash = ComputeContentHash( item_1, styles_2, name_3 );
            var existingId = db.ExistingIfcId( new IfcDimensionCurve( null, IfcId.Null, item_1, styles_2, name_3, contenthash ) );
            if ( existingId != null )
            {
                return (IfcDimensionCurve)db.GetObject( new IfcId( existingId.Select( x => x.Id ).Min() ) );
            }
            var newItem = new IfcDimensionCurve( db, new IfcId( db.MaxIfcId() + 1 ), item_1, styles_2, name_3, contenthash );
            newItem.AddToDatabase();
            return newItem;
        }

        public static (bool, IfcBase) TryDimensionCurveFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid owner, System.Collections.Generic.List<string> data)
        {
            string txt;
            bool ok = true;
            txt = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> item_1;
            if ( !ImportIO.TryFromIfcString( txt, out item_1 ) )
            {
                ok = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcDimensionCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt );
                item_1 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            txt = 1 < data.Count ? data[1] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2;
            if ( !ImportIO.TryFromIfcString( txt, out styles_2 ) )
            {
                ok = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcDimensionCurve " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + txt );
                styles_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
            }
            txt = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if ( !ImportIO.TryFromIfcString( txt, out name_3 ) )
            {
                ok = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcDimensionCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt );
                name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            return ( ok, new IfcDimensionCurve( database, id, item_1, styles_2, name_3 ) );
        }

        public override string ToString()
        {
            return "" + IfcId.ToIfcString() + "= IFCDIMENSIONCURVE(" + Item.ToIfcString() + "," + Styles.ToIfcString() + "," + Name.SelectToIfcString( Database ) + ");";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var item_1 = Item.IfcIdCopy( map );
            var styles_2 = Styles.IfcIdCopy( map );
            var name_3 = Name.IfcIdCopy( map );
            var newItem = new IfcDimensionCurve( other, newIfcId, item_1, styles_2, name_3);
        }

        #endregion

        #region Data equality

        public override bool SameData(IIfcBase item)
        {
            return SameContent( item );
        }

        public override bool SameContent(IIfcBase item)
        {
            if ( item is IfcDimensionCurve x )
            {
                if (Item == x.Item && Styles.ContentEqualsExpressSet( x.Styles ) && Name == x.Name)
                {
                    return true;
                }
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add( hash, item_1 );
            ImportExtensions.AddExpressSet( hash, styles_2 );
            ImportIO.Add( hash, name_3 );
            return hash.Inverse;
        }

        #endregion

        #region Relations

        #endregion

        #region Add-on and deep comparison

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            if (Item.Data == DataEntry.Value)
            {
                var x = Item.Value;
                if (!x.IsNull)
                    return new IfcId[] { Item.Value };
            }
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var deephash = new Obtevia.Crc32();
            if (!callAsAddOn)
            {
                ImportDeepComparison.AddDeepHash(deephash, Database, Item, addOns);
            }
            ImportDeepComparison.AddDeepHashExpressSet(deephash, Database, Styles, addOns);
            ImportDeepComparison.AddDeepHash(deephash, Database, Name, addOns);

            System.Collections.Generic.List<IfcId> addOn_i;
            var addOn = addOns != null && addOns.TryGetValue( IfcId, out addOn_i ) ? addOn_i : null;
            deephash.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOn, addOns, true ) );
            return deephash.Inverse;
        }

        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if ( item == null ) return false;
            var x = item as IfcDimensionCurve;
            if ( x == null ) return false;

            if (!callAsAddOn)
                if (!ImportDeepComparison.DeepEquals(Database, Item, thisAddOns, x.Database, x.Item, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Styles, thisAddOns, x.Database, x.Styles, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;

            System.Collections.Generic.List<IfcId> addOn_i;
            var addOn = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out addOn_i ) ? addOn_i : null;
            System.Collections.Generic.List<IfcId> addOn_j;
            var addOn_item = itemAddOns != null && itemAddOns.TryGetValue( x.IfcId, out addOn_j ) ? addOn_j : null;

            if ( !SharedDeepComparison.DeepEqualsExpressSet( Database, addOn, thisAddOns, x.Database, addOn_item, itemAddOns, true ) ) return false;

            return true;
        }

        #endregion

        #region Inverse properties

        /// <summary>Inverse property for IfcTerminatorSymbol.AnnotatedCurve</summary>
        public System.Collections.Generic.IEnumerable<IfcTerminatorSymbol> AnnotatedBySymbols { get { return Database.GetAllEntitiesOfType( IfcClassId.IfcTerminatorSymbol ).Select( x => (IfcTerminatorSymbol)x ).Where( x => x.AnnotatedCurve.Data == DataEntry.Value && x.AnnotatedCurve.Value == IfcId ); } }

        #endregion
    }
}
