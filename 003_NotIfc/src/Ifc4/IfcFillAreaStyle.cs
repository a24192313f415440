/*
 * Keeps one fill-area style record in an IfcDatabase and moves it in and out: parsing it from
 * positional text fields, writing it back as a text line, and copying it into other databases.
 * Each instance carries a CRC32 content hash of its three fields. Spawn and SpawnDeepCopyTo hash
 * an unregistered probe with a null database so the target database can offer candidates with that
 * hash before anything new is created. SameContent compares field values directly, while DeepHash
 * and DeepEquals follow the referenced records and the add-on lists keyed by IfcId.
 */
using System;
using System.Collections.Generic;
using NotIfc;
using System.Linq;
using NotIfc.Ifc4;
using Obtevia;
namespace NotIfc.Ifc4
{
	// Type
	public sealed class IfcFillAreaStyle : IfcPresentationStyle, IIfcPresentationStyleSelect
	{
		/// <summary>
		/// The entry may be Null instead of holding a collection, and ids inside it may be null
		/// ids; ReferencedIfcIds skips both.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> FillStyles;
		public readonly Entry<Boolean> ModelorDraughting;
		public override IfcClassId ClassId() => IfcClassId.IfcFillAreaStyle;
		/// <summary>
		/// Computes the content hash, then always registers the object through AddToDatabase, so
		/// callers must not add it again.
		/// </summary>
		public IfcFillAreaStyle( IfcDatabase database, IfcId id , Entry<IfcId> name_1 , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> fillStyles_2 , Entry<Boolean> modelorDraughting_3 ) :
			this( database, id, name_1, fillStyles_2, modelorDraughting_3, ComputeContentHash(name_1, fillStyles_2, modelorDraughting_3 ) ) { AddToDatabase();}
		/// <summary>
		/// Leaves registration to the caller. Spawn and SpawnDeepCopyTo use it both for probes with
		/// a null database and for new records they add themselves, passing a hash they already
		/// computed.
		/// </summary>
		IfcFillAreaStyle( IfcDatabase database, IfcId id , Entry<IfcId> name_1 , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> fillStyles_2 , Entry<Boolean> modelorDraughting_3, uint contentHash ) :
			base( database, id, name_1 , contentHash)
		{
			FillStyles = fillStyles_2;
			ModelorDraughting = modelorDraughting_3;
		}
		/// <summary>
		/// Reuses an equal record when one exists, otherwise creates one. If ids 17 and 9 match,
		/// the record with id 9 is returned; if none match and MaxIfcId() returns 41, the new
		/// record gets id 42.
		/// </summary>
		public static IfcFillAreaStyle Spawn( IfcDatabase db ,Entry<IfcId> name_1 , Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> fillStyles_2 , Entry<Boolean> modelorDraughting_3 )
		{
			uint computedContentHash = ComputeContentHash(name_1, fillStyles_2, modelorDraughting_3 );
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcFillAreaStyle( null, IfcId.Null, name_1, fillStyles_2, modelorDraughting_3, computedContentHash ));
			if ( existing != null) return (IfcFillAreaStyle)db.GetObject( new IfcId(existing.Select(x => x.Id).Min()));
			else
			{
				IfcFillAreaStyle self = new IfcFillAreaStyle( db, new IfcId(db.MaxIfcId() + 1), name_1, fillStyles_2, modelorDraughting_3, computedContentHash );
				self.AddToDatabase();
				return self;
			}
		}
		/// <summary>
		/// Fields are read by position (0 name, 1 fill styles, 2 boolean), and a missing position
		/// is read as "$". A field that fails to parse is logged, makes success false and becomes a
		/// Null entry, so the object is still built and, through the public constructor, added to
		/// database.
		/// </summary>
		public static (bool, IfcBase) TryFillAreaStyleFromIfcString( IfcDatabase database, IfcId id, Obtevia.QGuid guid_, List<string> data )
		{
			bool success = true;
			string sNameSTRING = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> Name;
			if ( ! ImportIO.TryFromIfcString( sNameSTRING, out Name ) )
			{
				success = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcFillAreaStyle " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + sNameSTRING );
				Name = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}
			string sFillStylesLIST = 1 < data.Count ? data[1] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> FillStyles;
			if ( ! ImportIO.TrySelectFromIfcString( sFillStylesLIST, database, out FillStyles ) )
			{
				success = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcFillAreaStyle " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<SELECT (IfcId)> from " + sFillStylesLIST );
				FillStyles = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			string sModelorDraughtingBOOLEAN = 2 < data.Count ? data[2] : "$";
			Entry<Boolean> ModelorDraughting;
			if ( ! ImportIO.TryFromIfcString( sModelorDraughtingBOOLEAN, out ModelorDraughting ) )
			{
				success = false;
				Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcFillAreaStyle " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<bool> from " + sModelorDraughtingBOOLEAN );
				ModelorDraughting = new Entry<Boolean>( DataEntry.Null, false );
			}
			return ( success, new IfcFillAreaStyle( database, id, Name, FillStyles, ModelorDraughting ) );
		}
		public override string ToString()
		{
			// Name and FillStyles go through the select writer with Database and the boolean
			// through the plain writer, matching how each is parsed.
			return ImportIO.ToIfcString( IfcId ) + "= IFCFILLAREASTYLE(" + ImportIO.SelectToIfcString( Name, Database ) + "," + ImportIO.SelectToIfcString( FillStyles, Database ) + "," + ImportIO.ToIfcString( ModelorDraughting ) + ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach ( IfcId id in base.ReferencedIfcIds() )
				yield return id;
			if ( FillStyles.Data == DataEntry.Value && FillStyles.Value != null )
				foreach ( IfcId x in FillStyles.Value.Where( id => ! id.IsNull ) )
					yield return x;
		}
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other  )
		{
			// The own id and both references are translated through map, and the boolean is copied
			// unchanged. The public constructor registers the result in other.
			IfcId mapperId = SharedExtensions.IfcIdCopy( IfcId, map);
			Entry<IfcId> mapperName_1 = ImportExtensions.IfcIdCopy( Name, map );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> mapperFillStyles_2 = ImportExtensions.IfcIdCopy( FillStyles, map );
			new IfcFillAreaStyle( other, mapperId, mapperName_1, mapperFillStyles_2, ModelorDraughting );
		}
		public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
		{
			// A source id already in map was handled earlier, so it is skipped and map keeps one
			// target per source.
			if ( ! map.ContainsKey( IfcId ) )
			{
				// References are spawned into target first, so the hash and the probe below use
				// target ids.
				Entry<IfcId> mapperName_1 = ImportExtensions.IfcIdSpawn( Name, Database, thisAddOns, target, targetAddOns, map );
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> mapperFillStyles_2 = ImportExtensions.IfcIdSpawn( FillStyles, Database, thisAddOns, target, targetAddOns, map );
				uint computedContentHash = ComputeContentHash(mapperName_1, mapperFillStyles_2, ModelorDraughting );
				IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcFillAreaStyle( null, IfcId.Null, mapperName_1, mapperFillStyles_2, ModelorDraughting, computedContentHash ));
				if ( existing != null)
				{
					// Same-hash candidates are tried in ascending id order, and the first
					// deep-equal one is reused.
					foreach ( IfcId id in existing.OrderBy( x => x.Id))
					{
						IfcFillAreaStyle instance = (IfcFillAreaStyle)target.GetObject(id);
						if ( DeepEquals( thisAddOns, instance, targetAddOns, false ) )
						{
							map.Add( IfcId, id);
							return;
						}
					}
				}
				IfcFillAreaStyle self = new IfcFillAreaStyle( target, new IfcId(target.MaxIfcId() + 1), mapperName_1, mapperFillStyles_2, ModelorDraughting , computedContentHash );
				self.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so they can hook onto
				// self.IfcId.
				map.Add( IfcId, self.IfcId );
				if ( thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
					foreach ( IfcBase addon in addOns.Select( id => Database.GetObject(id)).Where( x => x != null))
						addon.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, self.IfcId);
			}
		}
		public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId )
		{
		}
		public override bool SameData( IIfcBase item )
		{
			return SameContent( item);
		}
		public override bool SameContent( IIfcBase item )
		{
			// Name and the boolean are compared with ==, and FillStyles with the ExpressSet
			// helper, as in ComputeContentHash.
			if ( item != null && item is IfcFillAreaStyle x)
				return
					Name == x.Name &&
					ImportExtensions.ContentEqualsExpressSet( FillStyles, x.FillStyles) &&
					ModelorDraughting == x.ModelorDraughting;
			return false;
		}
		/// <summary>
		/// Every hash stored on an object comes from here, so probe and stored hashes agree.
		/// Changing the fields or their order changes all hashes.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> fillStyles_2, Entry<Boolean> modelorDraughting_3)
		{
			Crc32 crc32 = new Crc32();
			ImportIO.Add( crc32, name_1 );
			ImportExtensions.AddExpressSet( crc32, fillStyles_2 );
			ImportIO.Add( crc32, modelorDraughting_3 );
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Unlike the content hash, references are hashed through the records they point to in
		/// Database. The hash of this object's own add-on list (null when absent) is added last.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns , bool callAsAddOn )
		{
			Crc32 crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash( crc32, Database, Name, addOns );
			ImportDeepComparison.AddDeepHashExpressSet( crc32, Database, FillStyles, addOns );
			ImportIO.Add( crc32, ModelorDraughting );
			List<IfcId> ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
			crc32.Add( SharedDeepComparison.DeepHashExpressSet( Database, ownAddOns, addOns, true) );
			return crc32.Inverse;
		}
		/// <summary>
		/// Returns at the first difference. Referenced records are compared in each object's own
		/// database, then the add-on lists looked up by each side's id.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns , IIfcBase item , Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if ( item == null ) return false;
			if ( ! ( item is IfcFillAreaStyle x ) ) return false;
			if ( ! ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, x.Database, x.Name, itemAddOns ) ) return false;
			if ( ! ImportDeepComparison.DeepEqualsExpressSet( Database, FillStyles, thisAddOns, x.Database, x.FillStyles, itemAddOns ) ) return false;
			if ( ! ( ModelorDraughting == x.ModelorDraughting ) ) return false;
			List<IfcId> first = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l_1 ) ? l_1 : null;
			List<IfcId> second = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> l_2 ) ? l_2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, first, thisAddOns, x.Database, second, itemAddOns, true);
		}
	}
}
