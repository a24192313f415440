/*
 * Models a connection between a relating and a related element that adds a collection of realizing
 * elements and an optional connection type. The public constructor computes a CRC32 content hash
 * and registers the entity in its database, so every creation path here (Spawn, string import,
 * copy, respawn) adds a new entity. RespawnRelationship rebuilds the relationship under a new id
 * when ids it references are deprecated. SameData, SameContent, the content hash, DeepHash and
 * DeepEquals compare or hash the same seven non-identity attributes in the same order.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

#nullable enable
#pragma warning disable 1591
#pragma warning disable 1572

namespace NotIfc.Ifc4x3Add2
{

public sealed class IfcRelConnectsWithRealizingElements : IfcRelConnectsElements
{
	/// <summary>
	/// Unlike the single references, this collection is hashed and compared through the ExpressSet
	/// helpers rather than with the == operator.
	/// </summary>
	public readonly Entry<ReadOnlyCollection<IfcId>> RealizingElements;
	public readonly Entry<IfcId> ConnectionType;

	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcRelConnectsWithRealizingElements;
	}

	/// <summary>
	/// The hash is computed by a static method inside the chained call because it must exist before
	/// the base constructor runs. It leaves out GlobalId and OwnerHistory, matching SameContent.
	/// AddToDatabase runs only after both fields below are assigned.
	/// </summary>
	public IfcRelConnectsWithRealizingElements( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<IfcId>> realizingElements_8, Entry<IfcId> connectionType_9 )
		: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9, ComputeContentHash( name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9 ) )
	{
		AddToDatabase();
	}

	/// <summary>
	/// Only reached through the public constructor's chain, so on its own it does not register the
	/// entity.
	/// </summary>
	IfcRelConnectsWithRealizingElements( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<IfcId>> realizingElements_8, Entry<IfcId> connectionType_9, uint contentHash )
		: base( database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, contentHash )
	{
		this.RealizingElements = realizingElements_8;
		this.ConnectionType = connectionType_9;
	}

	public static IfcRelConnectsWithRealizingElements Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<IfcId>> realizingElements_8, Entry<IfcId> connectionType_9 )
	{
		// Spawn refuses a GlobalId that is already in use and throws instead of returning the
		// existing entity.
		if ( db.GetIfcIdForGuid( globalId_1 ).HasValue )
		{
			throw new Exception( "IfcRelConnectsWithRealizingElements.Spawn : database already contains guid " + globalId_1.IfcGuid );
		}

		// The new id is one past the current maximum, for example 121 when the highest id is 120.
		// The constructor registers it, so the next Spawn would get 122.
		return new IfcRelConnectsWithRealizingElements( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9 );
	}

	/// <summary>
	/// data[0] is never read here because the global id arrives already parsed. Attributes are read
	/// by position from data[1] to data[8]. The entity is built and registered even when ok is
	/// false, with Null entries in place of any attribute that failed to parse.
	/// </summary>
	public static (bool, IfcBase) TryRelConnectsWithRealizingElementsFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
	{
		string item;
		bool ok = true;
		// Missing trailing items are parsed as "$". With only three items in data, positions 3 to
		// 8 all take that text.
		item = data.Count > 1 ? data[1] : "$";

		if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, $"IfcRelConnectsWithRealizingElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		item = data.Count > 2 ? data[2] : "$";

		if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, $"IfcRelConnectsWithRealizingElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
			name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		item = data.Count > 3 ? data[3] : "$";

		if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, $"IfcRelConnectsWithRealizingElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
			description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		item = data.Count > 4 ? data[4] : "$";

		if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> connectionGeometry_5))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, $"IfcRelConnectsWithRealizingElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
			connectionGeometry_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		item = data.Count > 5 ? data[5] : "$";

		if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> relatingElement_6))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, $"IfcRelConnectsWithRealizingElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
			relatingElement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		item = data.Count > 6 ? data[6] : "$";

		if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> relatedElement_7))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, $"IfcRelConnectsWithRealizingElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
			relatedElement_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		item = data.Count > 7 ? data[7] : "$";

		if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> realizingElements_8))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, $"IfcRelConnectsWithRealizingElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {item}");
			// The fallback holds an empty collection rather than null, so code that enumerates
			// Value does not meet null after a failed parse.
			realizingElements_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
		}

		item = data.Count > 8 ? data[8] : "$";

		if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> connectionType_9))
		{
			ok = false;
			Messages.Handle(Messages.Type.Error, $"IfcRelConnectsWithRealizingElements {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item}");
			connectionType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
		}

		return ( ok, new IfcRelConnectsWithRealizingElements( database, id, globalId_1, ownerHistory_2, name_3, description_4, connectionGeometry_5, relatingElement_6, relatedElement_7, realizingElements_8, connectionType_9 ) );
	}

	public override string ToString()
	{
		// Name, Description and ConnectionType go through SelectToIfcString with the database. The
		// other references use the plain ToIfcString overloads.
		return $"{ImportIO.ToIfcString(IfcId)}= IFCRELCONNECTSWITHREALIZINGELEMENTS({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.ToIfcString(ConnectionGeometry)},{ImportIO.ToIfcString(RelatingElement)},{ImportIO.ToIfcString(RelatedElement)},{ImportIO.ToIfcString(RealizingElements)},{ImportIO.SelectToIfcString(ConnectionType, Database)});";
	}

	public override IfcId GetRelatingObjectId()
	{
		// Returns the stored id as is, whether or not the entry holds a value.
		return RelatingElement.Value;
	}

	public override IEnumerable<IfcId> GetRelatedObjectIds()
	{
		// Yields at most one id, and nothing when the entry is not a value or holds a null id.
		if (RelatedElement.Data == DataEntry.Value)
		{
			var value = RelatedElement.Value;
			if (!value.IsNull)
			{
				yield return RelatedElement.Value;
			}
		}
	}

	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		// Base references come first, then the non-null realizing elements, then the connection
		// type.
		foreach (var i in base.ReferencedIfcIds()) yield return i;

		// Both the entry state and a null collection are checked before enumerating.
		if (RealizingElements.Data == DataEntry.Value && RealizingElements.Value != null)
		{
			foreach ( var item in RealizingElements.Value.Where(id => !id.IsNull) )
			{
				yield return item;
			}
		}

		if (ConnectionType.Data == DataEntry.Value)
		{
			var value = ConnectionType.Value;
			if (!value.IsNull)
			{
				yield return ConnectionType.Value;
			}
		}
	}

	public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
	{
		// Ids are remapped through map while the GlobalId is kept. The clone registers itself in
		// the other database through the public constructor.
		IfcRelConnectsWithRealizingElements clone = new IfcRelConnectsWithRealizingElements( other, this.IfcId.IfcIdCopy( map ), this.GlobalId, this.OwnerHistory.IfcIdCopy( map ), this.Name.IfcIdCopy( map ), this.Description.IfcIdCopy( map ), this.ConnectionGeometry.IfcIdCopy( map ), this.RelatingElement.IfcIdCopy( map ), this.RelatedElement.IfcIdCopy( map ), this.RealizingElements.IfcIdCopy( map ), this.ConnectionType.IfcIdCopy( map ) );
	}

	/// <summary>
	/// There are three outcomes. It returns null when nothing references a deprecated id. It
	/// returns IfcId.Null when the relationship is removed outright. Otherwise it returns the id of
	/// a replacement. Fields are readonly, so any change is made by removing this entity and
	/// constructing a new one.
	/// </summary>
	public override IfcId? RespawnRelationship( HashSet<IfcId> deprecations )
	{
		bool respawn = false;
		Entry<IfcId> connectionGeometry_5 = this.ConnectionGeometry;
		if ( this.ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains( this.ConnectionGeometry.Value ) )
		{
			respawn = true;
			// A deprecated single reference becomes DataEntry.Null.
			connectionGeometry_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
		}
		// Without both end elements the relationship has no meaning, so it is removed even if the
		// connection geometry was already marked for a rebuild.
		if ( this.RelatingElement.Data != DataEntry.Value || this.RelatingElement.Value.IsNull || deprecations.Contains( this.RelatingElement.Value ) || this.RelatedElement.Data != DataEntry.Value || this.RelatedElement.Value.IsNull || deprecations.Contains( this.RelatedElement.Value ) )
		{
			Database.RemoveObject( IfcId );
			return IfcId.Null;
		}
		Entry<ReadOnlyCollection<IfcId>> realizingElements_8 = this.RealizingElements;
		// For [#5,#6,#7] with #6 deprecated, the result is [#5,#7]. Null ids are also dropped, and
		// the entry stays a value even if the collection ends up empty.
		if ( this.RealizingElements.Data == DataEntry.Value && this.RealizingElements.Value.Any(id => deprecations.Contains( id )) )
		{
			realizingElements_8 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Value, new ReadOnlyCollection<IfcId>( this.RealizingElements.Value.Where(id => !id.IsNull && !deprecations.Contains( id )).ToArray() ) );
			respawn = true;
		}
		Entry<IfcId> connectionType_9 = this.ConnectionType;
		if ( this.ConnectionType.Data == DataEntry.Value && deprecations.Contains( this.ConnectionType.Value ) )
		{
			respawn = true;
			// As with the connection geometry, a deprecated connection type becomes
			// DataEntry.Null.
			connectionType_9 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
		}
		if ( !respawn )
		{
			// For IfcId? this is null, which callers can tell apart from IfcId.Null returned on
			// removal.
			return default;
		}

		// The old entity is removed before its replacement takes the next free id.
		Database.RemoveObject( IfcId );

		// OwnerHistory, Name and Description are carried over unchanged because they are not
		// checked against deprecations.
		return new IfcRelConnectsWithRealizingElements( Database, new IfcId( Database.MaxIfcId() + 1 ), GlobalId, OwnerHistory, Name, Description, connectionGeometry_5, RelatingElement, RelatedElement, realizingElements_8, connectionType_9 ).IfcId;
	}

	public override bool SameData( IIfcBase item )
	{
		if (item is IfcRelConnectsWithRealizingElements typedItem)
		{
			// Identity attributes are checked here. Everything else is delegated to SameContent.
			if (this.GlobalId == typedItem.GlobalId &&
				this.OwnerHistory == typedItem.OwnerHistory)
			{
				return this.SameContent( item );
			}
		}

		return false;
	}

	public override bool SameContent( IIfcBase item )
	{
		if (item is IfcRelConnectsWithRealizingElements typedItem)
		{
			// Entries are compared by value with ==, while the realizing elements use
			// ContentEqualsExpressSet.
			if (this.Name == typedItem.Name &&
				this.Description == typedItem.Description &&
				this.ConnectionGeometry == typedItem.ConnectionGeometry &&
				this.RelatingElement == typedItem.RelatingElement &&
				this.RelatedElement == typedItem.RelatedElement &&
				this.RealizingElements.ContentEqualsExpressSet( typedItem.RealizingElements ) &&
				this.ConnectionType == typedItem.ConnectionType)
			{
				return true;
			}
		}

		return false;
	}

	static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> connectionGeometry_5, Entry<IfcId> relatingElement_6, Entry<IfcId> relatedElement_7, Entry<ReadOnlyCollection<IfcId>> realizingElements_8, Entry<IfcId> connectionType_9 )
	{
		// The attributes are added in the same order as in SameContent. Reordering the calls
		// changes every stored hash.
		var crc32 = new Crc32();

		crc32.Add( name_3 );
		crc32.Add( description_4 );
		crc32.Add( connectionGeometry_5 );
		crc32.Add( relatingElement_6 );
		crc32.Add( relatedElement_7 );
		crc32.AddExpressSet( realizingElements_8 );
		crc32.Add( connectionType_9 );

		return crc32.Inverse;
	}

	/// <summary>
	/// This entity is never attached as an add-on to another entity.
	/// </summary>
	public override IEnumerable<NotIfc.IfcId> AddOnTo() => System.Linq.Enumerable.Empty<NotIfc.IfcId>();

	/// <summary>
	/// Referenced entities are hashed through the database rather than by id, so equal structures
	/// under different ids can hash alike. Add-ons registered for this id are then folded in.
	/// </summary>
	public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>>? addOns, bool callAsAddOn)
	{
		var crc32 = new Crc32();

		crc32.AddDeepHash( Database, Name, addOns );
		crc32.AddDeepHash( Database, Description, addOns );
		crc32.AddDeepHash( Database, ConnectionGeometry, addOns );
		crc32.AddDeepHash( Database, RelatingElement, addOns );
		crc32.AddDeepHash( Database, RelatedElement, addOns );
		crc32.AddDeepHashExpressSet( Database, RealizingElements, addOns );
		crc32.AddDeepHash( Database, ConnectionType, addOns );
		// An id with no entry in addOns, or a null addOns, contributes null to the add-on hash.
		var thisListAddOns = addOns is not null && addOns.TryGetValue( IfcId, out var thisList ) ? thisList : null;
		crc32.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisListAddOns, addOns, true ) );
		
		return crc32.Inverse;
	}

	public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>>? thisAddOns, NotIfc.IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>>? itemAddOns, bool callAsAddOn)
	{
		// Checks run in DeepHash's attribute order and stop at the first mismatch. The add-on
		// lists for the two ids are compared last.
		if ( item == null ) return false;
		if ( item is not IfcRelConnectsWithRealizingElements typedItem ) return false;
		if (!ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals( Database, ConnectionGeometry, thisAddOns, typedItem.Database, typedItem.ConnectionGeometry, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals( Database, RelatingElement, thisAddOns, typedItem.Database, typedItem.RelatingElement, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals( Database, RelatedElement, thisAddOns, typedItem.Database, typedItem.RelatedElement, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEqualsExpressSet( Database, RealizingElements, thisAddOns, typedItem.Database, typedItem.RealizingElements, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals( Database, ConnectionType, thisAddOns, typedItem.Database, typedItem.ConnectionType, itemAddOns)) return false;
		var thisListAddOns = thisAddOns is not null && thisAddOns.TryGetValue( IfcId, out var thisList ) ? thisList : null;
		var itemListAddOns = itemAddOns is not null && itemAddOns.TryGetValue( typedItem.IfcId, out var itemList ) ? itemList : null;
		return SharedDeepComparison.DeepEqualsExpressSet( Database, thisListAddOns, thisAddOns, typedItem.Database, itemListAddOns, itemAddOns, true );
	}
} // class

} // namespace

#pragma warning restore 1572
#pragma warning restore 1591
#nullable disable
