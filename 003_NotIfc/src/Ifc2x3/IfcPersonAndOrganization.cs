/*
 * Holds a record that pairs a person reference, an organization reference and a list of role
 * references, and registers it in an IfcDatabase. Objects enter a database in three ways. Spawn
 * reuses an object with equal content or takes the next free id, the parser builds one from
 * positional text fields, and AddCopyTo rebuilds one in another database with remapped ids. A
 * CRC32 content hash is computed once at construction and passed to the base. SameContent compares
 * the stored references, while DeepHash and DeepEquals compare what those references resolve to,
 * plus any add-ons listed for this id.
 */
using System;
using System.Collections.Generic;

using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcPersonAndOrganization : IfcBase, IIfcActorSelect, IIfcObjectReferenceSelect
	{
		/// <summary>
		/// Each attribute is an Entry whose Data says whether a value is present; only entries with
		/// Data == DataEntry.Value are followed as references.
		/// </summary>
		public readonly Entry<IfcId> ThePerson;
		public readonly Entry<IfcId> TheOrganization;
		/// <summary>
		/// Role references are hashed with ImportExtensions.Add and compared with ContentEquals,
		/// the non-set helpers, unlike HasQuantities in IfcPhysicalComplexQuantity.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Roles;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPersonAndOrganization;
		}
		/// <summary>
		/// This is the public path: it computes the content hash, stores the fields and then
		/// registers the object in database, so constructing it is enough to add it. No duplicate
		/// lookup is made here, unlike in Spawn.
		/// </summary>
		public IfcPersonAndOrganization(IfcDatabase database, IfcId id, Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3) :
			this( database, id, thePerson_1, theOrganization_2, roles_3, ComputeContentHash( thePerson_1, theOrganization_2, roles_3 ) )
		{
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields only and never registers the object, which lets Spawn build an
		/// unregistered probe with a null database.
		/// </summary>
		private IfcPersonAndOrganization(IfcDatabase database, IfcId id, Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3, uint contentHash) :
			base( database, id, contentHash )
		{
			this.ThePerson = thePerson_1;
			this.TheOrganization = theOrganization_2;
			this.Roles = roles_3;
		}
		public static IfcPersonAndOrganization Spawn(IfcDatabase db, Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3)
		{
			// The hash is computed once and passed to both the probe and the new object, so both
			// carry the same value.
			uint contentHash = ComputeContentHash( thePerson_1, theOrganization_2, roles_3 );
			// The probe has no database and IfcId.Null; it exists only so ExistingIfcId can be
			// asked for objects with equal content.
			var previousId = db.ExistingIfcId( new IfcPersonAndOrganization( null, IfcId.Null, thePerson_1, theOrganization_2, roles_3, contentHash ) );
			if (previousId != null)
			{
				// When several ids match, the smallest wins: matches 7 and 12 return the object
				// with id 7, so repeated calls yield the same object.
				return (IfcPersonAndOrganization)db.GetObject( new IfcId( previousId.Select( x => x.Id ).Min() ) );
			}
			
			// The new id follows the current maximum, so with MaxIfcId() at 40 the new object gets
			// 41.
			var n = new IfcPersonAndOrganization( db, new IfcId( db.MaxIfcId() + 1 ), thePerson_1, theOrganization_2, roles_3, contentHash );
			// Registration is explicit here because the private constructor doesn't add the
			// object.
			n.AddToDatabase();
			return n;
		}
		
        /// <summary>
        /// Parses attributes by position from data, and a missing position is read as "$". For
        /// example, a list with two items parses Roles from "$". A field that fails to parse logs a
        /// warning, becomes a Null entry and clears success. The object is still built and, through
        /// the public constructor, added to database even when success is false.
        /// </summary>
        public static (bool,IfcBase) TryPersonAndOrganizationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool success = true;
						string dataItem = 0 < data.Count ? data[0] : "$";
						Entry<IfcId> thePerson_1; if (!ImportIO.TryFromIfcString( dataItem, out thePerson_1 )) { success = false; Messages.Handle( Messages.Type.Warning, "IfcPersonAndOrganization " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataItem ); thePerson_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
						dataItem = 1 < data.Count ? data[1] : "$";
						Entry<IfcId> theOrganization_2; if (!ImportIO.TryFromIfcString( dataItem, out theOrganization_2 )) { success = false; Messages.Handle( Messages.Type.Warning, "IfcPersonAndOrganization " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + dataItem ); theOrganization_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
						dataItem = 2 < data.Count ? data[2] : "$";
						// A failed Roles parse falls back to a Null entry holding
						// ImportIO.EmptyIfcIdCollection rather than a null collection.
						Entry<ReadOnlyCollection<IfcId>> roles_3; if (!ImportIO.TryFromIfcString( dataItem, out roles_3 )) { success = false; Messages.Handle( Messages.Type.Warning, "IfcPersonAndOrganization " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataItem ); roles_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
						return (success, new IfcPersonAndOrganization(
								database,
								id,
								thePerson_1,
								theOrganization_2,
								roles_3
				));
        }
        public override string ToString()
        {
					// Writes the id, the entity keyword and the three attributes in constructor
					// order, each through ImportIO.ToIfcString.
					return ImportIO.ToIfcString( this.IfcId ) + "= IFCPERSONANDORGANIZATION(" + 
							ImportIO.ToIfcString( this.ThePerson ) + "," + 
							ImportIO.ToIfcString( this.TheOrganization ) + "," + 
							ImportIO.ToIfcString( this.Roles ) + ");";
        }
				/// <summary>
				/// Yields non-null ids in attribute order: person, then organization, then each
				/// non-null role. Entries without a value and a null role collection yield nothing.
				/// </summary>
				public override IEnumerable<IfcId> ReferencedIfcIds()
				{
					if (this.ThePerson.Data == DataEntry.Value )
					{
						var id = this.ThePerson.Value;
						if (!id.IsNull)
							yield return this.ThePerson.Value;
					}
					if (this.TheOrganization.Data == DataEntry.Value )
					{
						var id = this.TheOrganization.Value;
						if (!id.IsNull)
							yield return this.TheOrganization.Value;
					}
					if (this.Roles.Data == DataEntry.Value && this.Roles.Value != null)
						foreach (IfcId id in this.Roles.Value.Where( id=>!id.IsNull ))
							yield return id;
				}
				
				/// <summary>
				/// Translates this object's id and every reference through map. The public
				/// constructor registers the copy in other, so nothing needs to be returned.
				/// </summary>
				public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
				{
					var id = this.IfcId.IfcIdCopy( map );
					var thePerson_copy = this.ThePerson.IfcIdCopy( map );
					var theOrganization_copy = this.TheOrganization.IfcIdCopy( map );
					var roles_copy = this.Roles.IfcIdCopy( map );
					var c = new IfcPersonAndOrganization( other, id, thePerson_copy, theOrganization_copy, roles_copy);
				}
				/// <summary>
				/// For this type, data equality is the same as content equality.
				/// </summary>
				public override bool SameData(IIfcBase item)
				{
					return SameContent( item );
				}
				/// <summary>
				/// Compares the stored entries directly without resolving them in the database, and
				/// returns false for null or a different type. It covers the same three fields,
				/// with the same list helper, as ComputeContentHash.
				/// </summary>
				public override bool SameContent(IIfcBase item)
				{
					if (item == null) return false;
					var typedItem = item as IfcPersonAndOrganization;
					if (typedItem == null) return false;
					if (ThePerson != typedItem.ThePerson) return false;
					if (TheOrganization != typedItem.TheOrganization) return false;
					if (!Roles.ContentEquals(typedItem.Roles)) return false;
					return true;
				}
				/// <summary>
				/// Computes a CRC32 over the fields in constructor order and returns hash.Inverse.
				/// Changing the order, or the helper used for any field, changes every content hash
				/// value.
				/// </summary>
				private static uint ComputeContentHash(Entry<IfcId> thePerson_1, Entry<IfcId> theOrganization_2, Entry<ReadOnlyCollection<IfcId>> roles_3)
				{
					var hash = new Crc32();
					ImportIO.Add( hash, thePerson_1 );
					ImportIO.Add( hash, theOrganization_2 );
					ImportExtensions.Add( hash, roles_3 );
					return hash.Inverse;
				}
				/// <summary>
				/// Contributes no add-ons to any other object.
				/// </summary>
				public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
				
				/// <summary>
				/// Unlike the content hash, this hashes what the references resolve to in Database,
				/// then the add-ons listed for this id.
				/// </summary>
				public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
				{
					var hash = new Crc32();
					ImportDeepComparison.AddDeepHash( hash, this.Database, this.ThePerson, addOns );
					ImportDeepComparison.AddDeepHash( hash, this.Database, this.TheOrganization, addOns );
					ImportDeepComparison.AddDeepHash( hash, this.Database, this.Roles, addOns );
					List<IfcId> addOnsForThis;
					// A null addOns map and a missing key both give a null add-on list.
					addOnsForThis = addOns != null && addOns.TryGetValue( this.IfcId, out addOnsForThis ) ? addOnsForThis : null;
					hash.Add( SharedDeepComparison.DeepHashExpressSet( this.Database, addOnsForThis, addOns, true ) );
					return hash.Inverse;
				}
				/// <summary>
				/// Mirrors DeepHash field by field across two databases and stops at the first
				/// mismatch, then compares both objects' add-on lists with the set helper. The
				/// fields and helpers must match DeepHash so that deep-equal objects hash alike.
				/// </summary>
				public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
				{
					if (item==null) return false;
					var itemTyped = item as IfcPersonAndOrganization;
					if (itemTyped==null) return false;
					if (!ImportDeepComparison.DeepEquals( this.Database, this.ThePerson, thisAddOns, itemTyped.Database, itemTyped.ThePerson, itemAddOns )) return false;
					if (!ImportDeepComparison.DeepEquals( this.Database, this.TheOrganization, thisAddOns, itemTyped.Database, itemTyped.TheOrganization, itemAddOns )) return false;
					if (!ImportDeepComparison.DeepEquals( this.Database, this.Roles, thisAddOns, itemTyped.Database, itemTyped.Roles, itemAddOns )) return false;
					List<IfcId> thisAddOnsForThis, itemAddOnsForItem;
					// On either side, a null map or an id with no entry gives a null list.
					thisAddOnsForThis = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out thisAddOnsForThis ) ? thisAddOnsForThis : null;
					itemAddOnsForItem = itemAddOns != null && itemAddOns.TryGetValue( itemTyped.IfcId, out itemAddOnsForItem ) ? itemAddOnsForItem : null;
					return SharedDeepComparison.DeepEqualsExpressSet( this.Database, thisAddOnsForThis, thisAddOns, itemTyped.Database, itemAddOnsForItem, itemAddOns, true );
				}
	}

}
