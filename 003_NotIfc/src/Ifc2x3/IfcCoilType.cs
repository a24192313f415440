/*
 * Defines the coil-type entity for the Ifc2x3 schema: the inherited type attributes plus a
 * PredefinedType enum. Objects enter a database by three routes: Spawn builds a new object with a
 * fresh id, TryCoilTypeFromIfcString builds one from a parsed record, and AddCopyTo rebuilds one
 * in another database with remapped references. Before construction, a content hash is computed
 * over every attribute except GlobalId and OwnerHistory and passed to the base class. SameContent
 * compares exactly those attributes, and SameData also checks the two identity fields. DeepHash
 * and DeepEquals repeat the comparison through referenced objects and their add-on lists, which
 * may live in two databases.
 */
using System;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcCoilType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// Enumerated attribute held directly rather than as a reference, so it is copied unchanged
		/// by AddCopyTo and adds no ids to ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcCoilTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcCoilType; }
		/// <summary>
		/// Public entry point: it computes the content hash from the non-identity attributes,
		/// delegates field setup to the private constructor, and only then calls AddToDatabase, so
		/// the object is fully initialised before it is registered.
		/// </summary>
		public IfcCoilType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10 )
			: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash( name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 ) )
		{
			AddToDatabase();
		}
		/// <summary>
		/// Sets fields without registering the object; the public constructor adds registration on
		/// top of it.
		/// </summary>
		private IfcCoilType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10, uint contentHash )
			: base( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash )
		{
			PredefinedType = predefinedType_10;
		}
		/// <summary>
		/// Refuses a GlobalId that the database already maps to an id, because each guid may
		/// identify only one object; the exception message carries the guid in its file form.
		/// </summary>
		public static IfcCoilType Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10 )
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcCoilType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one above the current maximum, e.g. a database whose highest id is 41
			// gets 42. The public constructor then registers the object.
			return new IfcCoilType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Builds an object from the raw attribute strings of one record. GlobalId arrives already
		/// parsed, so data[0] is never read and parsing starts at index 1 with OwnerHistory. A
		/// field that fails to parse is logged as an error and replaced by a Null entry, and
		/// parsing continues, so one bad field does not stop the others from being read.
		/// </summary>
		public static (bool, IfcBase) TryCoilTypeFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
		{
			var allOk = true;
			// Indexes past the end of data are read as "$", the file-format null token, so a
			// record with too few fields parses the missing ones as unset rather than throwing.
			string s = 1 < data.Count ? data[1] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> ownerHistory_2 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcCoilType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> name_3 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcCoilType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
				name_3 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> description_4 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcCoilType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
				description_4 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> applicableOccurrence_5 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcCoilType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
				applicableOccurrence_5 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcCoilType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s );
				// Collection attributes fall back to a shared empty id collection, not to a null
				// reference.
				hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			s = 6 < data.Count ? data[6] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcCoilType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s );
				representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}
			s = 7 < data.Count ? data[7] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> tag_8 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcCoilType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
				tag_8 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 8 < data.Count ? data[8] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<IfcId> elementType_9 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcCoilType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s );
				elementType_9 = new Entry<IfcId>( DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 9 < data.Count ? data[9] : "$";
			if ( !ImportIO.TryFromIfcString( s, out Entry<IfcCoilTypeEnum> predefinedType_10 ) )
			{
				allOk = false;
				Messages.Handle( Messages.Type.Error, "IfcCoilType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcCoilTypeEnum> from " + s );
				// The enum fallback pairs a Null entry with the enum's NULL member.
				predefinedType_10 = new Entry<IfcCoilTypeEnum>( DataEntry.Null, IfcCoilTypeEnum.NULL);
			}
			// The object is constructed, and so registered, even when allOk is false. The caller
			// receives both the flag and the object.
			return (allOk, new IfcCoilType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10) );
		}
		/// <summary>
		/// Writes the attributes in schema order, comma-separated. Select-typed attributes go
		/// through SelectToIfcString with the owning Database, while GlobalId, OwnerHistory, the
		/// two collections and the enum use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCCOILTYPE(" + GlobalId.ToIfcString()
				+ "," + OwnerHistory.ToIfcString()
				+ "," + Name.SelectToIfcString( Database )
				+ "," + Description.SelectToIfcString( Database )
				+ "," + ApplicableOccurrence.SelectToIfcString( Database )
				+ "," + HasPropertySets.ToIfcString()
				+ "," + RepresentationMaps.ToIfcString()
				+ "," + Tag.SelectToIfcString( Database )
				+ "," + ElementType.SelectToIfcString( Database )
				+ "," + PredefinedType.ToIfcString() + ");";
		}
		/// <summary>
		/// PredefinedType holds no reference, so the base list of referenced ids is complete for
		/// this class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Rebuilds this object in another database. Its own id and every id-bearing attribute are
		/// translated through map, while GlobalId and PredefinedType are passed as they are. The
		/// public constructor registers the result in other.
		/// </summary>
		public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			IfcId id1_1 = IfcId.IfcIdCopy( map );
			Entry<IfcId> ownerHistory_1 = OwnerHistory.IfcIdCopy( map );
			Entry<IfcId> name_1 = Name.IfcIdCopy( map );
			Entry<IfcId> description_1 = Description.IfcIdCopy( map );
			Entry<IfcId> applicableOccurrence_1 = ApplicableOccurrence.IfcIdCopy( map );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_1 = HasPropertySets.IfcIdCopy( map );
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_1 = RepresentationMaps.IfcIdCopy( map );
			Entry<IfcId> tag_1 = Tag.IfcIdCopy( map );
			Entry<IfcId> elementType_1 = ElementType.IfcIdCopy( map );
			new IfcCoilType( other, id1_1, GlobalId, ownerHistory_1, name_1, description_1, applicableOccurrence_1, hasPropertySets_1, representationMaps_1, tag_1, elementType_1, PredefinedType );
		}
		/// <summary>
		/// Full equality: the identity fields GlobalId and OwnerHistory must match, and then
		/// everything covered by SameContent.
		/// </summary>
		public override bool SameData( IIfcBase item )
		{
			if ( item == null )
			{
				return false;
			}
			if ( !(item is IfcCoilType other) )
			{
				return false;
			}
			if ( GlobalId != other.GlobalId )
			{
				return false;
			}
			if ( OwnerHistory != other.OwnerHistory )
			{
				return false;
			}
			return SameContent( other );
		}
		/// <summary>
		/// Compares only the attributes that also feed ComputeContentHash, so two objects differing
		/// just in GlobalId or OwnerHistory count as equal here.
		/// </summary>
		public override bool SameContent( IIfcBase item )
		{
			if ( item == null )
			{
				return false;
			}
			if ( !(item is IfcCoilType other) )
			{
				return false;
			}
			if ( Name != other.Name )
			{
				return false;
			}
			if ( Description != other.Description )
			{
				return false;
			}
			if ( ApplicableOccurrence != other.ApplicableOccurrence )
			{
				return false;
			}
			// HasPropertySets is compared with the set variant and RepresentationMaps with the
			// plain one. Both hash methods keep the same split.
			if ( !HasPropertySets.ContentEqualsExpressSet( other.HasPropertySets ) )
			{
				return false;
			}
			if ( !RepresentationMaps.ContentEquals( other.RepresentationMaps ) )
			{
				return false;
			}
			if ( Tag != other.Tag )
			{
				return false;
			}
			if ( ElementType != other.ElementType )
			{
				return false;
			}
			if ( PredefinedType != other.PredefinedType )
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Hashes the same attributes SameContent compares, in attribute order. The result is
		/// computed before construction because the base constructor takes it as an argument.
		/// </summary>
		static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoilTypeEnum> predefinedType_10 )
		{
			var crc1_11 = new Crc32();
			crc1_11.Add( name_3 );
			crc1_11.Add( description_4 );
			crc1_11.Add( applicableOccurrence_5 );
			crc1_11.AddExpressSet( hasPropertySets_6 );
			crc1_11.Add( representationMaps_7 );
			crc1_11.Add( tag_8 );
			crc1_11.Add( elementType_9 );
			// The presence flag is hashed first, and the enum value only when the entry holds a
			// value. An unset PredefinedType therefore contributes just its flag byte, whatever
			// value it stores.
			crc1_11.Add( (byte)predefinedType_10.Data );
			if ( predefinedType_10.Data == DataEntry.Value )
			{
				crc1_11.Add( (byte)predefinedType_10.Value );
			}
			return crc1_11.Inverse;
		}
		/// <summary>
		/// This type attaches to no other object as an add-on, so it returns an empty sequence.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Like ComputeContentHash, but each reference is hashed through the object it points to in
		/// Database, so equal structures with different ids can hash alike. After the attributes, a
		/// hash of the add-on set recorded for this object's own IfcId is folded in.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
		{
			var crc1_7 = new Crc32();
			crc1_7.AddDeepHash( Database, Name, addOns );
			crc1_7.AddDeepHash( Database, Description, addOns );
			crc1_7.AddDeepHash( Database, ApplicableOccurrence, addOns );
			crc1_7.AddDeepHashExpressSet( Database, HasPropertySets, addOns );
			crc1_7.AddDeepHash( Database,  RepresentationMaps, addOns );
			crc1_7.AddDeepHash( Database,  Tag, addOns );
			crc1_7.AddDeepHash( Database,  ElementType, addOns );
			crc1_7.Add( (byte)PredefinedType.Data );
			if ( PredefinedType.Data == DataEntry.Value )
			{
				crc1_7.Add( (byte)PredefinedType.Value );
			}
			// With no add-on map, or no entry for this id, the add-on list is null and is hashed
			// as such.
			List<IfcId> thisAddOns = addOns == null ? null : addOns.TryGetValue( IfcId, out var t ) ? t : null;
			crc1_7.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOns, addOns, true ) );
			return crc1_7.Inverse;
		}
		/// <summary>
		/// Structural counterpart of SameContent. References are followed into each object's own
		/// database, so the two objects may come from different databases with unrelated ids. The
		/// enum is still compared directly.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if ( item == null )
			{
				return false;
			}
			if ( !(item is IfcCoilType other) )
			{
				return false;
			}
			if ( !ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, other.Database, other.Name, itemAddOns ) )
			{
				return false;
			}
			if ( !ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, other.Database, other.Description, itemAddOns ) )
			{
				return false;
			}
			if ( !ImportDeepComparison.DeepEquals( Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns ) )
			{
				return false;
			}
			if ( !ImportDeepComparison.DeepEqualsExpressSet( Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns ) )
			{
				return false;
			}
			if ( !ImportDeepComparison.DeepEquals( Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns ) )
			{
				return false;
			}
			if ( !ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns ) )
			{
				return false;
			}
			if ( !ImportDeepComparison.DeepEquals( Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns ) )
			{
				return false;
			}
			if ( PredefinedType != other.PredefinedType )
			{
				return false;
			}
			// Each object's add-on list is looked up under its own IfcId in its own map. A missing
			// map or missing entry gives null, and the two lists are then compared as sets.
			List<IfcId> otherThisAddOns = thisAddOns == null ? null : thisAddOns.TryGetValue( IfcId, out var t ) ? t : null;
			List<IfcId> otherAddOns = itemAddOns == null ? null : itemAddOns.TryGetValue( other.IfcId, out var t2 ) ? t2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, otherThisAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true );
		}
	} // class
} // namespace
