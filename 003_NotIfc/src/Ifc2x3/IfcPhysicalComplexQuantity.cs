/*
 * Holds a quantity that groups other quantities through a set of references, together with
 * discrimination, quality and usage references, and registers it in an IfcDatabase. Name and
 * Description are passed to the IfcPhysicalQuantity base, but every routine here handles them
 * beside the four own fields. Spawn reuses an object with equal content or takes the next id, the
 * parser builds one from positional text, and AddCopyTo rebuilds it in another database with
 * remapped ids. HasQuantities goes through the ExpressSet variant of every hash and comparison
 * helper, while the single references are compared as stored entries.
 */
using System;
using System.Collections.Generic;

using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcPhysicalComplexQuantity : IfcPhysicalQuantity
	{
		/// <summary>
		/// References to the grouped quantities. Each grouped quantity finds this object again
		/// through IfcPhysicalQuantity.PartOfComplex, which scans for this field.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> HasQuantities;
		public readonly Entry<IfcId> Discrimination;
		public readonly Entry<IfcId> Quality;
		public readonly Entry<IfcId> Usage;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPhysicalComplexQuantity;
		}
		/// <summary>
		/// Computes the content hash over all six attributes, the inherited ones included, then
		/// registers the object in database; no duplicate lookup is done.
		/// </summary>
		public IfcPhysicalComplexQuantity(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> hasQuantities_3, Entry<IfcId> discrimination_4, Entry<IfcId> quality_5, Entry<IfcId> usage_6) :
			this( database, id, name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6, ComputeContentHash( name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6 ) )
		{
			AddToDatabase();
		}
		/// <summary>
		/// Passes Name, Description and the hash to the base and sets the remaining fields. It
		/// never registers the object, which lets Spawn build an unregistered probe.
		/// </summary>
		private IfcPhysicalComplexQuantity(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> hasQuantities_3, Entry<IfcId> discrimination_4, Entry<IfcId> quality_5, Entry<IfcId> usage_6, uint contentHash) :
			base( database, id, name_1, description_2, contentHash )
		{
			this.HasQuantities = hasQuantities_3;
			this.Discrimination = discrimination_4;
			this.Quality = quality_5;
			this.Usage = usage_6;
		}
		public static IfcPhysicalComplexQuantity Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> hasQuantities_3, Entry<IfcId> discrimination_4, Entry<IfcId> quality_5, Entry<IfcId> usage_6)
		{
			uint contentHash = ComputeContentHash( name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6 );
			// The probe has a null database and IfcId.Null and serves only as the lookup key for
			// ExistingIfcId.
			var previousId = db.ExistingIfcId( new IfcPhysicalComplexQuantity( null, IfcId.Null, name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6, contentHash ) );
			if (previousId != null)
			{
				// Among several matching ids the smallest is returned, so matches 3 and 9 give the
				// object with id 3.
				return (IfcPhysicalComplexQuantity)db.GetObject( new IfcId( previousId.Select( x => x.Id ).Min() ) );
			}
			
			// The new id is one above the current maximum, so 40 becomes 41.
			var n = new IfcPhysicalComplexQuantity( db, new IfcId( db.MaxIfcId() + 1 ), name_1, description_2, hasQuantities_3, discrimination_4, quality_5, usage_6, contentHash );
			// Explicit registration is needed because the private constructor doesn't add the
			// object.
			n.AddToDatabase();
			return n;
		}
		
        /// <summary>
        /// Reads six attributes by position in constructor order, and a short list pads with "$".
        /// For example, data with four items parses Quality and Usage from "$". Each failed field
        /// logs a warning naming this entity and id, becomes a Null entry and clears success. The
        /// object is still built and registered either way.
        /// </summary>
        public static (bool,IfcBase) TryPhysicalComplexQuantityFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
						string dataItem = 0 < data.Count ? data[0] : "$";
						Entry<IfcId> name_1; if (!ImportIO.TryFromIfcString( dataItem, out name_1 )) { success = false; Messages.Handle( Messages.Type.Warning, "IfcPhysicalComplexQuantity " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataItem ); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
						dataItem = 1 < data.Count ? data[1] : "$";
						Entry<IfcId> description_2; if (!ImportIO.TryFromIfcString( dataItem, out description_2 )) { success = false; Messages.Handle( Messages.Type.Warning, "IfcPhysicalComplexQuantity " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataItem ); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
						dataItem = 2 < data.Count ? data[2] : "$";
						// A failed HasQuantities parse falls back to a Null entry holding
						// ImportIO.EmptyIfcIdCollection rather than a null collection.
						Entry<ReadOnlyCollection<IfcId>> hasQuantities_3; if (!ImportIO.TryFromIfcString( dataItem, out hasQuantities_3 )) { success = false; Messages.Handle( Messages.Type.Warning, "IfcPhysicalComplexQuantity " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataItem ); hasQuantities_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
						dataItem = 3 < data.Count ? data[3] : "$";
						Entry<IfcId> discrimination_4; if (!ImportIO.TryFromIfcString( dataItem, out discrimination_4 )) { success = false; Messages.Handle( Messages.Type.Warning, "IfcPhysicalComplexQuantity " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataItem ); discrimination_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
						dataItem = 4 < data.Count ? data[4] : "$";
						Entry<IfcId> quality_5; if (!ImportIO.TryFromIfcString( dataItem, out quality_5 )) { success = false; Messages.Handle( Messages.Type.Warning, "IfcPhysicalComplexQuantity " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataItem ); quality_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
						dataItem = 5 < data.Count ? data[5] : "$";
						Entry<IfcId> usage_6; if (!ImportIO.TryFromIfcString( dataItem, out usage_6 )) { success = false; Messages.Handle( Messages.Type.Warning, "IfcPhysicalComplexQuantity " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataItem ); usage_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
						return (success, new IfcPhysicalComplexQuantity(
								database,
								id,
								name_1,
								description_2,
								hasQuantities_3,
								discrimination_4,
								quality_5,
								usage_6
				));
        }
        public override string ToString()
        {
					// Name, Description, Discrimination, Quality and Usage go through
					// SelectToIfcString with Database, so their written form can depend on it.
					// HasQuantities is written with plain ToIfcString.
					return ImportIO.ToIfcString( this.IfcId ) + "= IFCPHYSICALCOMPLEXQUANTITY(" + 
							ImportIO.SelectToIfcString( this.Name, this.Database ) + "," + 
							ImportIO.SelectToIfcString( this.Description, this.Database ) + "," + 
							ImportIO.ToIfcString( this.HasQuantities ) + "," + 
							ImportIO.SelectToIfcString( this.Discrimination, this.Database ) + "," + 
							ImportIO.SelectToIfcString( this.Quality, this.Database ) + "," + 
							ImportIO.SelectToIfcString( this.Usage, this.Database ) + ");";
        }
				/// <summary>
				/// Yields the base references first (Name, Description), then the non-null grouped
				/// quantities, then Discrimination, Quality and Usage. Entries without a value and
				/// null ids are skipped.
				/// </summary>
				public override IEnumerable<IfcId> ReferencedIfcIds()
				{
					foreach (var id in base.ReferencedIfcIds())
						yield return id;
					if (this.HasQuantities.Data == DataEntry.Value && this.HasQuantities.Value != null)
						foreach (IfcId id in this.HasQuantities.Value.Where( id=>!id.IsNull ))
							yield return id;
					if (this.Discrimination.Data == DataEntry.Value )
					{
						var id = this.Discrimination.Value;
						if (!id.IsNull)
							yield return this.Discrimination.Value;
					}
					if (this.Quality.Data == DataEntry.Value )
					{
						var id = this.Quality.Value;
						if (!id.IsNull)
							yield return this.Quality.Value;
					}
					if (this.Usage.Data == DataEntry.Value )
					{
						var id = this.Usage.Value;
						if (!id.IsNull)
							yield return this.Usage.Value;
					}
				}
				
				/// <summary>
				/// Translates the own id and all six references through map. The public constructor
				/// registers the copy in other, so nothing needs to be returned.
				/// </summary>
				public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
				{
					var id = this.IfcId.IfcIdCopy( map );
					var name_copy = this.Name.IfcIdCopy( map );
					var description_copy = this.Description.IfcIdCopy( map );
					var hasQuantities_copy = this.HasQuantities.IfcIdCopy( map );
					var discrimination_copy = this.Discrimination.IfcIdCopy( map );
					var quality_copy = this.Quality.IfcIdCopy( map );
					var usage_copy = this.Usage.IfcIdCopy( map );
					var c = new IfcPhysicalComplexQuantity( other, id, name_copy, description_copy, hasQuantities_copy, discrimination_copy, quality_copy, usage_copy);
				}
				/// <summary>
				/// For this type, data equality is the same as content equality.
				/// </summary>
				public override bool SameData(IIfcBase item)
				{
					return SameContent( item );
				}
				/// <summary>
				/// Compares the stored entries, including the inherited Name and Description,
				/// without resolving them. HasQuantities uses the set comparison to match
				/// AddExpressSet in ComputeContentHash.
				/// </summary>
				public override bool SameContent(IIfcBase item)
				{
					if (item == null) return false;
					var typedItem = item as IfcPhysicalComplexQuantity;
					if (typedItem == null) return false;
					if (Name != typedItem.Name) return false;
					if (Description != typedItem.Description) return false;
					if (!HasQuantities.ContentEqualsExpressSet(typedItem.HasQuantities)) return false;
					if (Discrimination != typedItem.Discrimination) return false;
					if (Quality != typedItem.Quality) return false;
					if (Usage != typedItem.Usage) return false;
					return true;
				}
				/// <summary>
				/// Computes a CRC32 over all six attributes in constructor order and returns
				/// hash.Inverse. Reordering the calls, or changing a helper, changes every content
				/// hash value.
				/// </summary>
				private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> hasQuantities_3, Entry<IfcId> discrimination_4, Entry<IfcId> quality_5, Entry<IfcId> usage_6)
				{
					var hash = new Crc32();
					ImportIO.Add( hash, name_1 );
					ImportIO.Add( hash, description_2 );
					ImportExtensions.AddExpressSet( hash, hasQuantities_3 );
					ImportIO.Add( hash, discrimination_4 );
					ImportIO.Add( hash, quality_5 );
					ImportIO.Add( hash, usage_6 );
					return hash.Inverse;
				}
				/// <summary>
				/// Contributes no add-ons to any other object.
				/// </summary>
				public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
				
				/// <summary>
				/// Hashes what each reference resolves to in Database, then the add-ons listed for
				/// this id.
				/// </summary>
				public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
				{
					var hash = new Crc32();
					ImportDeepComparison.AddDeepHash( hash, this.Database, this.Name, addOns );
					ImportDeepComparison.AddDeepHash( hash, this.Database, this.Description, addOns );
					// The set variant here pairs with DeepEqualsExpressSet in DeepEquals; changing
					// only one would let deep-equal objects hash differently.
					ImportDeepComparison.AddDeepHashExpressSet( hash, this.Database, this.HasQuantities, addOns );
					ImportDeepComparison.AddDeepHash( hash, this.Database, this.Discrimination, addOns );
					ImportDeepComparison.AddDeepHash( hash, this.Database, this.Quality, addOns );
					ImportDeepComparison.AddDeepHash( hash, this.Database, this.Usage, addOns );
					List<IfcId> addOnsForThis;
					// A null addOns map and a missing key both give a null add-on list.
					addOnsForThis = addOns != null && addOns.TryGetValue( this.IfcId, out addOnsForThis ) ? addOnsForThis : null;
					hash.Add( SharedDeepComparison.DeepHashExpressSet( this.Database, addOnsForThis, addOns, true ) );
					return hash.Inverse;
				}
				/// <summary>
				/// Mirrors DeepHash field by field across the two databases, stopping at the first
				/// mismatch, then compares both objects' add-on lists with the set helper.
				/// </summary>
				public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
				{
					if (item==null) return false;
					var itemTyped = item as IfcPhysicalComplexQuantity;
					if (itemTyped==null) return false;
					if (!ImportDeepComparison.DeepEquals( this.Database, this.Name, thisAddOns, itemTyped.Database, itemTyped.Name, itemAddOns )) return false;
					if (!ImportDeepComparison.DeepEquals( this.Database, this.Description, thisAddOns, itemTyped.Database, itemTyped.Description, itemAddOns )) return false;
					if (!ImportDeepComparison.DeepEqualsExpressSet( this.Database, this.HasQuantities, thisAddOns, itemTyped.Database, itemTyped.HasQuantities, itemAddOns )) return false;
					if (!ImportDeepComparison.DeepEquals( this.Database, this.Discrimination, thisAddOns, itemTyped.Database, itemTyped.Discrimination, itemAddOns )) return false;
					if (!ImportDeepComparison.DeepEquals( this.Database, this.Quality, thisAddOns, itemTyped.Database, itemTyped.Quality, itemAddOns )) return false;
					if (!ImportDeepComparison.DeepEquals( this.Database, this.Usage, thisAddOns, itemTyped.Database, itemTyped.Usage, itemAddOns )) return false;
					List<IfcId> thisAddOnsForThis, itemAddOnsForItem;
					// On either side, a null map or an id with no entry gives a null list.
					thisAddOnsForThis = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out thisAddOnsForThis ) ? thisAddOnsForThis : null;
					itemAddOnsForItem = itemAddOns != null && itemAddOns.TryGetValue( itemTyped.IfcId, out itemAddOnsForItem ) ? itemAddOnsForItem : null;
					return SharedDeepComparison.DeepEqualsExpressSet( this.Database, thisAddOnsForThis, thisAddOns, itemTyped.Database, itemAddOnsForItem, itemAddOns, true );
				}
	}

}
