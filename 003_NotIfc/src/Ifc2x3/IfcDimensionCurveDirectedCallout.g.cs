// See NotIfc-Export project and ctl folder for code generation

using System.Linq;

namespace NotIfc.Ifc2x3
{
    public class IfcDimensionCurveDirectedCallout : IfcDraughtingCallout
    {
        #region Base function

        public override IfcClassId ClassId() { return IfcClassId.IfcDimensionCurveDirectedCallout; }

        public IfcDimensionCurveDirectedCallout(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> contents_1) : this(database, id, contents_1, ComputeContentHash( contents_1 )) { AddToDatabase(); }

        protected IfcDimensionCurveDirectedCallout(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> contents_1, uint contentHash) : base(database, id, contents_1, contentHash)
        {
        }

        public static IfcDimensionCurveDirectedCallout Spawn(IfcDatabase db, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> contents_1)
        {
            uint contenthash = ComputeContentHash( contents_1 );
            var existingId = db.ExistingIfcId( new IfcDimensionCurveDirectedCallout( null, IfcId.Null, contents_1, contenthash ) );
            if ( existingId != null )
            {
                return (IfcDimensionCurveDirectedCallout)db.GetObject( new IfcId( existingId.Select( x => x.Id ).Min() ) );
            }
            var newItem = new IfcDimensionCurveDirectedCallout( db, new IfcId( db.MaxIfcId() + 1 ), contents_1, contenthash );
            newItem.AddToDatabase();
            return newItem;
        }

        public static (bool, IfcBase) TryDimensionCurveDirectedCalloutFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid owner, System.Collections.Generic.List<string> data)
        {
            string txt;
            bool ok = true;
            txt = 0 < data.Count ? data[0] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> contents_1;
            if ( !ImportIO.TrySelectFromIfcString( txt, database, out contents_1 ) )
            {
                ok = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcDimensionCurveDirectedCallout " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + txt );
                contents_1 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
            }
            return ( ok, new IfcDimensionCurveDirectedCallout( database, id, contents_1 ) );
        }

        public override string ToString()
        {
            return "" + IfcId.ToIfcString() + "= IFCDIMENSIONCURVEDIRECTEDCALLOUT(" + Contents.SelectToIfcString( Database ) + ");";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var contents_1 = Contents.IfcIdCopy( map );
            var newItem = new IfcDimensionCurveDirectedCallout( other, newIfcId, contents_1);
        }

        #endregion

        #region Data equality

        public override bool SameData(IIfcBase item)
        {
            return SameContent( item );
        }

        public override bool SameContent(IIfcBase item)
        {
            if ( item is IfcDimensionCurveDirectedCallout x )
            {
                if (IfcClassId.IfcDimensionCurveDirectedCallout == x.ClassId())
                {
                    if ( Contents.ContentEqualsExpressSet( x.Contents ) ) return true;
                }
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> contents_1)
        {
            var hash = new Obtevia.Crc32();
            ImportExtensions.AddExpressSet( hash, contents_1 );
            return hash.Inverse;
        }

        #endregion

        #region Relations

        #endregion

        #region Add-on and deep comparison

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var deephash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHashExpressSet(deephash, Database, Contents, addOns);

            System.Collections.Generic.List<IfcId> addOn_i;
            var addOn = addOns != null && addOns.TryGetValue( IfcId, out addOn_i ) ? addOn_i : null;
            deephash.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOn, addOns, true ) );
            return deephash.Inverse;
        }

        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if ( item == null ) return false;
            var x = item as IfcDimensionCurveDirectedCallout;
            if ( x == null ) return false;
            if ( IfcClassId.IfcDimensionCurveDirectedCallout != x.ClassId() ) return false;

            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Contents, thisAddOns, x.Database, x.Contents, itemAddOns)) return false;

            System.Collections.Generic.List<IfcId> addOn_i;
            var addOn = thisAddOns != null && thisAddOns.TryGetValue( IfcId, out addOn_i ) ? addOn_i : null;
            System.Collections.Generic.List<IfcId> addOn_j;
            var addOn_item = itemAddOns != null && itemAddOns.TryGetValue( x.IfcId, out addOn_j ) ? addOn_j : null;

            if ( !SharedDeepComparison.DeepEqualsExpressSet( Database, addOn, thisAddOns, x.Database, addOn_item, itemAddOns, true ) ) return false;

            return true;
        }

        #endregion

        #region Inverse properties
        #endregion
    }
}
