/*
 * Defines an RGB colour entity holding an optional name reference and three numeric channels. It
 * has no GlobalId, so identity is pure content: SameData is the same as SameContent, and Spawn
 * reuses an existing object with identical content instead of adding a duplicate. Parsing, copying
 * and deep comparison follow the same scheme as the other entity classes, with the channel values
 * compared and hashed directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcColourRgb : IfcColourSpecification, IIfcColourOrFactor
	{
		/// <summary>
		/// Channel values are kept exactly as parsed or passed; no range is enforced here.
		/// </summary>
		public readonly Entry<double> Red;
		public readonly Entry<double> Green;
		public readonly Entry<double> Blue;
		public override IfcClassId ClassId() { return IfcClassId.IfcColourRgb; }
		public IfcColourRgb( IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> red_2, Entry<double> green_3, Entry<double> blue_4 )
			: this( database, id, name_1, red_2, green_3, blue_4, ComputeContentHash( name_1, red_2, green_3, blue_4 ) )
		{
			AddToDatabase();
		}
		/// <summary>
		/// Sets fields without registering the object. Spawn relies on this to build an
		/// unregistered probe.
		/// </summary>
		private IfcColourRgb( IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<double> red_2, Entry<double> green_3, Entry<double> blue_4, uint contentHash )
			: base( database, id, name_1, contentHash )
		{
			Red = red_2;
			Green = green_3;
			Blue = blue_4;
		}
		/// <summary>
		/// Deduplicates by content. It builds a probe with a null database and a Null id, which the
		/// private constructor never registers, and asks the database for objects with equal
		/// content. If any exist, the one with the smallest id is returned, e.g. matches 12 and 7
		/// yield object 7. Otherwise it creates a new object with id max+1 and registers it
		/// explicitly, since the private constructor does not.
		/// </summary>
		public static IfcColourRgb Spawn( IfcDatabase db, Entry<IfcId> name_1, Entry<double> red_2, Entry<double> green_3, Entry<double> blue_4 )
		{
			uint hash = ComputeContentHash( name_1, red_2, green_3, blue_4 );
			IEnumerable<IfcId> ids = db.ExistingIfcId( new IfcColourRgb( null, IfcId.Null, name_1, red_2, green_3, blue_4, hash) );
			if ( ids != null )
			{
				return (IfcColourRgb)db.GetObject( new IfcId( ids.Select( x => x.Id ).Min() ) );
			}
			var obj = new IfcColourRgb( db, new IfcId(db.MaxIfcId() + 1), name_1, red_2, green_3, blue_4 , hash);
			obj.AddToDatabase();
			return obj;
		}
		/// <summary>
		/// The record has no guid, so the QGuid argument is ignored and Name is read from data[0].
		/// Missing indexes read as "$", and failed fields are logged and replaced by Null entries,
		/// with channels defaulting to 0.0.
		/// </summary>
		public static (bool, IfcBase) TryColourRgbFromIfcString( IfcDatabase database, IfcId id, QGuid _, List<string> data )
		{
			var allOk = true;
			string s = 0 < data.Count ? data[0] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_1 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcColourRgb " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
				name_1 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 1 < data.Count ? data[1] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<double> red_2 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcColourRgb " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s );
				red_2 = new Entry<double>( DataEntry.Null, 0.0);
			}
			s = 2 < data.Count ? data[2] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<double> green_3 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcColourRgb " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s );
				green_3 = new Entry<double>( DataEntry.Null, 0.0);
			}
			s = 3 < data.Count ? data[3] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<double> blue_4 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcColourRgb " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s );
				blue_4 = new Entry<double>( DataEntry.Null, 0.0);
			}
			// The object is registered through the public constructor even when a field failed.
			return (allOk, new IfcColourRgb( database, id, name_1, red_2, green_3, blue_4 ) );
		}
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCCOLOURRGB("
				+ Name.SelectToIfcString( Database )
				+ "," + Red.ToIfcString()
				+ "," + Green.ToIfcString()
				+ "," + Blue.ToIfcString() + ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Only the id and the Name reference are remapped. The channels are numbers and are passed
		/// unchanged.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			IfcId id1_1 = IfcId.IfcIdCopy( map );
			Entry<IfcId> name_1 = Name.IfcIdCopy( map );
			new IfcColourRgb( other, id1_1, name_1, Red, Green, Blue );
		}
		/// <summary>
		/// With no identity fields to check, full equality reduces to content equality.
		/// </summary>
		public override bool SameData( IIfcBase item )
		{
			return SameContent( item );
		}
		public override bool SameContent( IIfcBase item )
		{
			if ( item == null )
			{
				return false;
			}
			if ( !(item is IfcColourRgb other) )
			{
				return false;
			}
			if ( Name != other.Name )
			{
				return false;
			}
			if ( Red != other.Red )
			{
				return false;
			}
			if ( Green != other.Green )
			{
				return false;
			}
			if ( Blue != other.Blue )
			{
				return false;
			}
			return true;
		}
		static uint ComputeContentHash( Entry<IfcId> name_1, Entry<double> red_2, Entry<double> green_3, Entry<double> blue_4 )
		{
			var crc1_5 = new Crc32();
			crc1_5.Add( name_1 );
			crc1_5.Add( red_2 );
			crc1_5.Add( green_3 );
			crc1_5.Add( blue_4 );
			return crc1_5.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// The channels are hashed as stored, and only Name is followed through the database. The
		/// add-on set under this object's IfcId is folded in last, as in the other entity classes.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
		{
			var crc1_5 = new Crc32();
			crc1_5.AddDeepHash( Database, Name, addOns );
			crc1_5.Add( Red );
			crc1_5.Add( Green );
			crc1_5.Add( Blue );
			List<IfcId> thisAddOns = addOns == null ? null : addOns.TryGetValue( IfcId, out var t ) ? t : null;
			crc1_5.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOns, addOns, true ) );
			return crc1_5.Inverse;
		}
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if ( item == null )
			{
				return false;
			}
			if ( !(item is IfcColourRgb other) )
			{
				return false;
			}
			if ( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, other.Database, other.Name, itemAddOns ) )
			{
				return false;
			}
			if ( Red != other.Red )
			{
				return false;
			}
			if ( Green != other.Green )
			{
				return false;
			}
			if ( Blue != other.Blue )
			{
				return false;
			}
			List<IfcId> otherThisAddOns = thisAddOns == null ? null : thisAddOns.TryGetValue( IfcId, out var t ) ? t : null;
			List<IfcId> otherAddOns = itemAddOns == null ? null : itemAddOns.TryGetValue( other.IfcId, out var t2 ) ? t2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, otherThisAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true );
		}
	} // class
} // namespace
