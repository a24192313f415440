// See NotIfc-Export project and ctl folder for code generation

using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcDimensionCalloutRelationship : IfcDraughtingCalloutRelationship
    {
        #region Base function

        public override IfcClassId ClassId() { return IfcClassId.IfcDimensionCalloutRelationship; }

        public IfcDimensionCalloutRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDraughtingCallout_3, Entry<IfcId> relatedDraughtingCallout_4) : this(database, id, name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4, ComputeContentHash( name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4 )) { AddToDatabase(); }

        private IfcDimensionCalloutRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDraughtingCallout_3, Entry<IfcId> relatedDraughtingCallout_4, uint contentHash) : base(database, id, name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4, contentHash)
        {
        }

        public static IfcDimensionCalloutRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDraughtingCallout_3, Entry<IfcId> relatedDraughtingCallout_4)
        {
            uint contenthash = ComputeContentHash( name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4 );
            var existingId = db.ExistingIfcId( new IfcDimensionCalloutRelationship( null, IfcId.Null, name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4, contenthash ) );
            if ( existingId != null )
            {
                return (IfcDimensionCalloutRelationship)db.GetObject( new IfcId( existingId.Select( x => x.Id ).Min() ) );
            }
            var newItem = new IfcDimensionCalloutRelationship( db, new IfcId( db.MaxIfcId() + 1 ), name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4, contenthash );
            newItem.AddToDatabase();
            return newItem;
        }

        public static (bool, IfcBase) TryDimensionCalloutRelationshipFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid owner, System.Collections.Generic.List<string> data)
        {
            string txt;
            bool ok = true;
            txt = 0 < data.Count ? data[0] : "$";
            Entry<IfcId> name_1;
            if ( !ImportIO.TryFromIfcString( txt, out name_1 ) )
            {
                ok = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcDimensionCalloutRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt );
                name_1 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            txt = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> description_2;
            if ( !ImportIO.TryFromIfcString( txt, out description_2 ) )
            {
                ok = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcDimensionCalloutRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt );
                description_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            txt = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> relatingDraughtingCallout_3;
            if ( !ImportIO.TryFromIfcString( txt, out relatingDraughtingCallout_3 ) )
            {
                ok = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcDimensionCalloutRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt );
                relatingDraughtingCallout_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            txt = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> relatedDraughtingCallout_4;
            if ( !ImportIO.TryFromIfcString( txt, out relatedDraughtingCallout_4 ) )
            {
                ok = false;
                Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcDimensionCalloutRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt );
                relatedDraughtingCallout_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
            }
            return ( ok, new IfcDimensionCalloutRelationship( database, id, name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4 ) );
        }

        public override string ToString()
        {
            return "" + IfcId.ToIfcString() + "= IFCDIMENSIONCALLOUTRELATIONSHIP(" + Name.SelectToIfcString( Database ) + "," + Description.SelectToIfcString( Database ) + "," + RelatingDraughtingCallout.ToIfcString() + "," + RelatedDraughtingCallout.ToIfcString() + ");";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy( map );
            var description_2 = Description.IfcIdCopy( map );
            var relatingDraughtingCallout_3 = RelatingDraughtingCallout.IfcIdCopy( map );
            var relatedDraughtingCallout_4 = RelatedDraughtingCallout.IfcIdCopy( map );
            var newItem = new IfcDimensionCalloutRelationship( other, newIfcId, name_1, description_2, relatingDraughtingCallout_3, relatedDraughtingCallout_4);
        }

        #endregion

        #region Data equality

        public override bool SameData(IIfcBase item)
        {
            return SameContent( item );
        }

        public override bool SameContent(IIfcBase item)
        {
            if ( item is IfcDimensionCalloutRelationship x )
            {
                if (Name == x.Name && Description == x.Description && RelatingDraughtingCallout == x.RelatingDraughtingCallout && RelatedDraughtingCallout == x.RelatedDraughtingCallout)
                {
                    return true;
                }
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDraughtingCallout_3, Entry<IfcId> relatedDraughtingCallout_4)
        {
            var hash = new Obtevia.Crc32();
            ImportIO.Add( hash, name_1 );
            ImportIO.Add( hash, description_2 );
            ImportIO.Add( hash, relatingDraughtingCallout_3 );
            ImportIO.Add( hash, relatedDraughtingCallout_4 );
            return hash.Inverse;
        }

        #endregion

        #region Relations

        #endregion

        #region Add-on and deep comparison

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedDraughtingCallout.Data == DataEntry.Value)
            {
                var x = RelatedDraughtingCallout.Value;
                if (!x.IsNull)
                    return new IfcId[] { RelatedDraughtingCallout.Value };
            }
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var deephash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(deephash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(deephash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(deephash, Database, RelatingDraughtingCallout, addOns);
            if (!callAsAddOn)
            {
                ImportDeepComparison.AddDeepHash(deephash, Database, RelatedDraughtingCallout, addOns);
            }

            System.Collections.Generic.List<IfcId> addOn_i;
            var addOn = addOns != null && addOns.TryGetValue( IfcId, out addOn_i ) ? addOn_i : null;
            deephash.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOn, addOns, true ) );
            return deephash.Inverse;
        }

        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if ( item == null ) return false;
            var x = item as IfcDimensionCalloutRelationship;
            if ( x == null ) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RelatingDraughtingCallout, thisAddOns, x.Database, x.RelatingDraughtingCallout, itemAddOns)) return false;
            if (!callAsAddOn)
                if (!ImportDeepComparison.DeepEquals(Database, RelatedDraughtingCallout, thisAddOns, x.Database, x.RelatedDraughtingCallout, itemAddOns)) return false;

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
