/*
 * Models one space-boundary relationship record held in an in-memory entity database, adding a
 * parent-boundary reference to the inherited relationship fields. Records come from parsed text
 * fields, from Spawn with a fresh id, or from copies into another database; the public constructor
 * hashes every field except global id and owner history and registers the object. A deep copy
 * first copies the referenced records, then reuses an equal record in the target, found by content
 * hash and DeepEquals, or creates a new one, and records each source-to-target id in the shared
 * map. RespawnRelationship drops or rebuilds the record when ids it points to are in a deprecation
 * set. Equality and hashing come in a shallow form that compares ids directly and a deep form that
 * follows references into the records they name.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace NotIfc.Ifc4
{
	public class IfcRelSpaceBoundary1stLevel : IfcRelSpaceBoundary
	{
		/// <summary>
		/// Id of another record of this type that contains this one; InnerBoundaries finds children
		/// by matching this field against their own IfcId. The field is read-only, so a changed
		/// value needs a new object, as RespawnRelationship builds.
		/// </summary>
		public readonly Entry< IfcId > ParentBoundary;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelSpaceBoundary1stLevel;
		}
		/// <summary>
		/// Hashes the eight content fields, leaving out global id and owner history, passes the
		/// hash to the protected constructor, and only then registers the fully built object in the
		/// database.
		/// </summary>
		public IfcRelSpaceBoundary1stLevel( IfcDatabase database, IfcId id, QGuid globalId_1, Entry< IfcId > ownerHistory_2, Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > relatingSpace_5, Entry< IfcId > relatedBuildingElement_6, Entry< IfcId > connectionGeometry_7, Entry< IfcPhysicalOrVirtualEnum > physicalOrVirtualBoundary_8, Entry< IfcInternalOrExternalEnum > internalOrExternalBoundary_9, Entry< IfcId > parentBoundary_10 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10,ComputeContentHash(name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Takes a precomputed hash and does not register itself; SpawnDeepCopyTo uses it to build
		/// an unregistered probe with a null database, and to build a copy that it registers
		/// explicitly.
		/// </summary>
		protected IfcRelSpaceBoundary1stLevel( IfcDatabase database, IfcId id, QGuid globalId_1, Entry< IfcId > ownerHistory_2, Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > relatingSpace_5, Entry< IfcId > relatedBuildingElement_6, Entry< IfcId > connectionGeometry_7, Entry< IfcPhysicalOrVirtualEnum > physicalOrVirtualBoundary_8, Entry< IfcInternalOrExternalEnum > internalOrExternalBoundary_9, Entry< IfcId > parentBoundary_10,uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, contentHash)
		{
			ParentBoundary = parentBoundary_10;
		}
		
		/// <summary>
		/// Throws if the global id is already in the database; otherwise the new id is one past the
		/// current maximum, e.g. a maximum of 41 gives 42.
		/// </summary>
		public static IfcRelSpaceBoundary1stLevel Spawn( IfcDatabase db, QGuid globalId_1, Entry< IfcId > ownerHistory_2, Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > relatingSpace_5, Entry< IfcId > relatedBuildingElement_6, Entry< IfcId > connectionGeometry_7, Entry< IfcPhysicalOrVirtualEnum > physicalOrVirtualBoundary_8, Entry< IfcInternalOrExternalEnum > internalOrExternalBoundary_9, Entry< IfcId > parentBoundary_10 )
		{
			if ( db.GetIfcIdForGuid( globalId_1 ).HasValue )
			{
				throw new Exception( "IfcRelSpaceBoundary1stLevel.Spawn : database already contains guid " + globalId_1.IfcGuid );
			}
			return new IfcRelSpaceBoundary1stLevel( db, new IfcId( db.MaxIfcId() + 1 ), globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10 );
		}
		
		/// <summary>
		/// Reads attribute positions 1 to 9 of one parsed record; position 0 is not read here,
		/// since the global id arrives as globalId_1. A missing position is read as "$", the STEP
		/// marker for an unset value, so a list of 5 items yields "$" for positions 5 to 9. A field
		/// that fails to parse logs an error, gets a null entry and clears success, but parsing
		/// goes on, and the object is built and registered even when status is false.
		/// </summary>
		public static ( bool status, IfcBase value ) TryRelSpaceBoundary1stLevelFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List< string > data )
		{
			bool success = true;
			string item = 1 < data.Count ? data[1] : "$";
			if ( ! ImportIO.TryFromIfcString( item, out Entry< IfcId > ownerHistory_2 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				ownerHistory_2 = new Entry< IfcId >(DataEntry.Null,IfcId.Null);
			}
			item = 2 < data.Count ? data[2] : "$";
			if ( ! ImportIO.TryFromIfcString( item, out Entry< IfcId > name_3 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				name_3 = new Entry< IfcId >(DataEntry.Null,IfcId.Null);
			}
			item = 3 < data.Count ? data[3] : "$";
			if ( ! ImportIO.TryFromIfcString( item, out Entry< IfcId > description_4 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				description_4 = new Entry< IfcId >(DataEntry.Null,IfcId.Null);
			}
			item = 4 < data.Count ? data[4] : "$";
			// The relating space is the only reference parsed through the select variant, which is
			// also given the database.
			if ( ! ImportIO.TrySelectFromIfcString( item, database, out Entry< IfcId > relatingSpace_5 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<SELECT (IfcId)> from " + item );
				relatingSpace_5 = new Entry< IfcId >(DataEntry.Null,IfcId.Null);
			}
			item = 5 < data.Count ? data[5] : "$";
			if ( ! ImportIO.TryFromIfcString( item, out Entry< IfcId > relatedBuildingElement_6 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				relatedBuildingElement_6 = new Entry< IfcId >(DataEntry.Null,IfcId.Null);
			}
			item = 6 < data.Count ? data[6] : "$";
			if ( ! ImportIO.TryFromIfcString( item, out Entry< IfcId > connectionGeometry_7 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				connectionGeometry_7 = new Entry< IfcId >(DataEntry.Null,IfcId.Null);
			}
			item = 7 < data.Count ? data[7] : "$";
			if ( ! ImportIO.TryFromIfcString( item, out Entry< IfcPhysicalOrVirtualEnum > physicalOrVirtualBoundary_8 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4.IfcPhysicalOrVirtualEnum> from " + item );
				physicalOrVirtualBoundary_8 = new Entry< IfcPhysicalOrVirtualEnum >(DataEntry.Null,IfcPhysicalOrVirtualEnum.NULL);
			}
			item = 8 < data.Count ? data[8] : "$";
			if ( ! ImportIO.TryFromIfcString( item, out Entry< IfcInternalOrExternalEnum > internalOrExternalBoundary_9 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<Ifc4.IfcInternalOrExternalEnum> from " + item );
				internalOrExternalBoundary_9 = new Entry< IfcInternalOrExternalEnum >(DataEntry.Null,IfcInternalOrExternalEnum.NULL);
			}
			item = 9 < data.Count ? data[9] : "$";
			if ( ! ImportIO.TryFromIfcString( item, out Entry< IfcId > parentBoundary_10 ) )
			{
				success = false;
				Messages.Handle( Messages.Type.Error, "IfcRelSpaceBoundary1stLevel " + ImportIO.ToIfcString( id ) + " : Cannot parse Entry<IfcId> from " + item );
				parentBoundary_10 = new Entry< IfcId >(DataEntry.Null,IfcId.Null);
			}
			return ( success, new IfcRelSpaceBoundary1stLevel( database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSpace_5, relatedBuildingElement_6, connectionGeometry_7, physicalOrVirtualBoundary_8, internalOrExternalBoundary_9, parentBoundary_10 ) );
		}
		
		/// <summary>
		/// Writes the record as one STEP-style line: the id, "=", the entity keyword, then all ten
		/// attributes in declaration order and a closing ");". Name, Description and RelatingSpace
		/// go through the select writer with the database; the rest are written directly.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString( this.IfcId) + "= IFCRELSPACEBOUNDARY1STLEVEL(" + global::ImportIO.ToIfcString( GlobalId ) +
				"," + ImportIO.ToIfcString( OwnerHistory ) +
				"," + ImportIO.SelectToIfcString( Name,Database ) +
				"," + ImportIO.SelectToIfcString( Description,Database ) +
				"," + ImportIO.SelectToIfcString( RelatingSpace,Database ) +
				"," + ImportIO.ToIfcString( RelatedBuildingElement ) +
				"," + ImportIO.ToIfcString( ConnectionGeometry ) +
				"," + ImportIO.ToIfcString( PhysicalOrVirtualBoundary ) +
				"," + ImportIO.ToIfcString( InternalOrExternalBoundary ) +
				"," + ImportIO.ToIfcString( ParentBoundary ) + ");";
		}
		
		
		/// <summary>
		/// Returns the stored space id as it is.
		/// </summary>
		public override IfcId GetRelatingObjectId()
		{
			return RelatingSpace.Value;
		}
		/// <summary>
		/// Yields the building element only when it is set and not null, so the sequence holds zero
		/// or one id.
		/// </summary>
		public override IEnumerable< IfcId > GetRelatedObjectIds()
		{
			if ( RelatedBuildingElement.Data == DataEntry.Value )
			{
				if ( ! RelatedBuildingElement.Value.IsNull )
				{
					yield return RelatedBuildingElement.Value;
				}
			}
		}
		/// <summary>
		/// Lists the base class references first, then the parent boundary under the same
		/// set-and-not-null filter.
		/// </summary>
		public override IEnumerable< IfcId > ReferencedIfcIds()
		{
			foreach ( var r in base.ReferencedIfcIds() )
			{
				yield return r;
			}
			if ( ParentBoundary.Data == DataEntry.Value )
			{
				if ( ! ParentBoundary.Value.IsNull )
				{
					yield return ParentBoundary.Value;
				}
			}
		}
		
		
		/// <summary>
		/// Maps every reference through map, keeps the global id and both enum fields unchanged,
		/// and builds the copy in other through the public constructor, which registers it there;
		/// nothing is returned.
		/// </summary>
		public override void AddCopyTo( Dictionary< IfcId, IfcId > map, IfcDatabase other )
		{
			var newId = this.IfcId.IfcIdCopy( map );
			var OwnerHistory_2 = OwnerHistory.IfcIdCopy( map );
			var Name_3 = Name.IfcIdCopy( map );
			var Description_4 = Description.IfcIdCopy( map );
			var RelatingSpace_5 = RelatingSpace.IfcIdCopy( map );
			var RelatedBuildingElement_6 = RelatedBuildingElement.IfcIdCopy( map );
			var ConnectionGeometry_7 = ConnectionGeometry.IfcIdCopy( map );
			var ParentBoundary_10 = ParentBoundary.IfcIdCopy( map );
			new IfcRelSpaceBoundary1stLevel( other, newId, GlobalId, OwnerHistory_2, Name_3, Description_4, RelatingSpace_5, RelatedBuildingElement_6, ConnectionGeometry_7, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, ParentBoundary_10);
		}
		
		 /// <summary>
		 /// Does nothing if this record is already in map, so a record reached through several
		 /// paths is copied only once. Referenced records are copied first, so their target ids
		 /// exist before the hash and the equality test use them.
		 /// </summary>
		 public override void SpawnDeepCopyTo( Dictionary< IfcId, IfcId > map, Dictionary< IfcId, List< IfcId > > thisAddOns, IfcDatabase target, Dictionary< IfcId, List< IfcId > > targetAddOns)
		{
			if( ! map.ContainsKey( this.IfcId ) )
			{
				var OwnerHistory_2 = OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var Name_3 = Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var Description_4 = Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var RelatingSpace_5 = RelatingSpace.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var RelatedBuildingElement_6 = RelatedBuildingElement.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var ConnectionGeometry_7 = ConnectionGeometry.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var ParentBoundary_10 = ParentBoundary.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				// Keeps the global id unless the target already holds it, in which case the target
				// supplies a new one.
				var globalId = target.GetIfcIdForGuid( GlobalId ).HasValue ? target.SpawnGuid( ) : GlobalId;
				// The hash uses the translated reference ids, so it matches records as they appear
				// in the target database.
				var comparehash = ComputeContentHash(Name_3, Description_4, RelatingSpace_5, RelatedBuildingElement_6, ConnectionGeometry_7, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, ParentBoundary_10);
				// The probe has a null database and is never registered; it only lets the target
				// look up ids of records with matching content.
				var candidates = target.ExistingIfcId(new IfcRelSpaceBoundary1stLevel(null, IfcId.Null, globalId, OwnerHistory_2, Name_3, Description_4, RelatingSpace_5, RelatedBuildingElement_6, ConnectionGeometry_7, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, ParentBoundary_10,comparehash));
				if (candidates != null)
				{
					// Candidates are tried in ascending id order, so the lowest-numbered
					// deep-equal record is reused each time.
					foreach (var id in candidates.OrderBy(x=>x.Id))
					{
						var item = (IfcRelSpaceBoundary1stLevel)target.GetObject(id);
						// On a match, this record maps to the existing one and the method returns
						// without creating a copy or copying add-ons.
						if (DeepEquals(thisAddOns, item, targetAddOns, false))
						{
							map.Add(this.IfcId, id);
							return;
						}
					}
				}
				// No match: the copy gets the id one past the target's maximum, is registered, and
				// is mapped before its add-ons are copied.
				var copy = new IfcRelSpaceBoundary1stLevel( target, new IfcId( target.MaxIfcId() + 1 ), globalId, OwnerHistory_2, Name_3, Description_4, RelatingSpace_5, RelatedBuildingElement_6, ConnectionGeometry_7, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, ParentBoundary_10,comparehash);
				copy.AddToDatabase();
				map.Add( this.IfcId, copy.IfcId );
				// Copies each add-on attached to this record in the source onto the new copy;
				// add-on ids not found in the source database are skipped.
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
				{
					if (addOns != null)
					{
						foreach (var hook in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						{
							hook.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Empty body: this type does not attach itself to another record, which agrees with
		/// AddOnTo returning nothing.
		/// </summary>
		public override void SpawnAddOnTo( Dictionary< IfcId, IfcId > map, Dictionary< IfcId, List< IfcId > > thisAddOns, IfcDatabase target, Dictionary< IfcId, List< IfcId > > targetAddOns, IfcId hookId )
		{
		}
		
		/// <summary>
		/// Returns IfcId.Null when the record is removed without a replacement, null when nothing
		/// changes, and the new id when the record is rebuilt. A missing, null or deprecated space
		/// or building element removes the record at once.
		/// </summary>
		public override IfcId? RespawnRelationship( HashSet< IfcId > deprecations )
		{
			bool hadDepricatedShit = false;
			if ( RelatingSpace.Data != DataEntry.Value || RelatingSpace.Value.IsNull || deprecations.Contains( RelatingSpace.Value ) )
			{
				Database.RemoveObject( this.IfcId );
				return IfcId.Null;
			}
			
			if ( RelatedBuildingElement.Data != DataEntry.Value || RelatedBuildingElement.Value.IsNull || deprecations.Contains( RelatedBuildingElement.Value ) )
			{
				Database.RemoveObject( this.IfcId );
				return IfcId.Null;
			}
			
			var connectionGeometry = ConnectionGeometry;
			// A deprecated connection geometry does not remove the record; it is replaced by a set
			// entry holding a null id, not by an unset entry.
			if ( ConnectionGeometry.Data == DataEntry.Value && deprecations.Contains( ConnectionGeometry.Value ) )
			{
				hadDepricatedShit = true;
				connectionGeometry = new Entry< IfcId >( DataEntry.Value, IfcId.Null );
			}
			
			var parentBoundary = ParentBoundary;
			// The parent boundary follows the same rule as the connection geometry.
			if ( ParentBoundary.Data == DataEntry.Value && deprecations.Contains( ParentBoundary.Value ) )
			{
				hadDepricatedShit = true;
				parentBoundary = new Entry< IfcId >( DataEntry.Value, IfcId.Null );
			}
			
			if ( ! hadDepricatedShit )
			{
				return null;
			}
			// The old record is removed before the replacement is built with the next free id and
			// the same global id, owner history and other fields.
			Database.RemoveObject( this.IfcId );
			return new IfcRelSpaceBoundary1stLevel( Database, new IfcId( Database.MaxIfcId() + 1 ), GlobalId, OwnerHistory, Name, Description, RelatingSpace, RelatedBuildingElement, connectionGeometry, PhysicalOrVirtualBoundary, InternalOrExternalBoundary, parentBoundary ).IfcId;
		}
		
		
		/// <summary>
		/// Adds global id and owner history to the content comparison; each test must pass.
		/// </summary>
		public override bool SameData( IIfcBase item )
		{
			if ( item is IfcRelSpaceBoundary1stLevel typed )
			{
				if ( GlobalId == typed.GlobalId )
				{
					if ( OwnerHistory == typed.OwnerHistory )
					{
						if ( SameContent( item ) )
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Compares the same eight fields that ComputeContentHash uses, with == on the entries. The
		/// class id test rejects derived types that report a different class id even though the
		/// type test passes.
		/// </summary>
		public override bool SameContent( IIfcBase item )
		{
			if ( item is IfcRelSpaceBoundary1stLevel typed )
			{
				if ( IfcClassId.IfcRelSpaceBoundary1stLevel == typed.ClassId() )
				{
					if ( Name == typed.Name )
					{
						if ( Description == typed.Description )
						{
							if ( RelatingSpace == typed.RelatingSpace )
							{
								if ( RelatedBuildingElement == typed.RelatedBuildingElement )
								{
									if ( ConnectionGeometry == typed.ConnectionGeometry )
									{
										if ( PhysicalOrVirtualBoundary == typed.PhysicalOrVirtualBoundary )
										{
											if ( InternalOrExternalBoundary == typed.InternalOrExternalBoundary )
											{
												if ( ParentBoundary == typed.ParentBoundary )
												{
													return true;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Field order sets the hash, and it must cover the same fields as SameContent, since
		/// ExistingIfcId finds candidates by it. Enum fields add their state byte and, only when
		/// set, their value byte, so an unset entry and a set one hash differently. The result is
		/// the finished checksum from Inverse.
		/// </summary>
		private static uint ComputeContentHash( Entry< IfcId > name_3, Entry< IfcId > description_4, Entry< IfcId > relatingSpace_5, Entry< IfcId > relatedBuildingElement_6, Entry< IfcId > connectionGeometry_7, Entry< IfcPhysicalOrVirtualEnum > physicalOrVirtualBoundary_8, Entry< IfcInternalOrExternalEnum > internalOrExternalBoundary_9, Entry< IfcId > parentBoundary_10 )
		{
			var crc = new Crc32();
			crc.Add( name_3 );
			crc.Add( description_4 );
			crc.Add( relatingSpace_5 );
			crc.Add( relatedBuildingElement_6 );
			crc.Add( connectionGeometry_7 );
			crc.Add( (byte)physicalOrVirtualBoundary_8.Data);
			if( physicalOrVirtualBoundary_8.Data == DataEntry.Value) {
				crc.Add( (byte)physicalOrVirtualBoundary_8.Value);
			}
			crc.Add( (byte)internalOrExternalBoundary_9.Data);
			if( internalOrExternalBoundary_9.Data == DataEntry.Value) {
				crc.Add( (byte)internalOrExternalBoundary_9.Value);
			}
			crc.Add( parentBoundary_10 );
			return crc.Inverse;
		}

		
		
		
		public override IEnumerable< IfcId > AddOnTo()
		{
			return Enumerable.Empty< IfcId >();
		}
		
		/// <summary>
		/// Uses the same fields in the same order, but each reference is hashed through the record
		/// it names via AddDeepHash. It then mixes in the hash of this record's add-on set, which
		/// is null when there is no map or no entry for this id.
		/// </summary>
		public override uint DeepHash( Dictionary< IfcId, List< IfcId > > addOns, bool callAsAddOn )
		{
			var crc = new Crc32();
			crc.AddDeepHash( Database, Name, addOns );
			crc.AddDeepHash( Database, Description, addOns );
			crc.AddDeepHash( Database, RelatingSpace, addOns );
			crc.AddDeepHash( Database, RelatedBuildingElement, addOns );
			crc.AddDeepHash( Database, ConnectionGeometry, addOns );
			crc.Add( (byte)PhysicalOrVirtualBoundary.Data);
			if( PhysicalOrVirtualBoundary.Data == DataEntry.Value) {
				crc.Add( (byte)PhysicalOrVirtualBoundary.Value);
			}
			crc.Add( (byte)InternalOrExternalBoundary.Data);
			if( InternalOrExternalBoundary.Data == DataEntry.Value) {
				crc.Add( (byte)InternalOrExternalBoundary.Value);
			}
			crc.AddDeepHash( Database, ParentBoundary, addOns );
			// Reads the add-on list for this id only when the map exists; otherwise the set passed
			// on is null.
			var set = addOns != null && addOns.TryGetValue(this.IfcId, out var ids) ? ids : null;
			crc.Add(Database.DeepHashExpressSet(set, addOns, true));
			return crc.Inverse;
		}
		
		/// <summary>
		/// Mirrors DeepHash field by field and returns false at the first difference. References
		/// are compared across the two databases, while enum fields are compared directly.
		/// </summary>
		public override bool DeepEquals( Dictionary< IfcId, List< IfcId > > thisAddOns, IIfcBase item, Dictionary< IfcId, List< IfcId > > itemAddOns, bool callAsAddOn )
		{
			if( item == null) 
			{
				return false;
			}
			if( !( item is IfcRelSpaceBoundary1stLevel typed ) ) 
			{
				return false;
			}
			if( IfcClassId.IfcRelSpaceBoundary1stLevel != typed.ClassId()) 
			{
				return false;
			}
			if( ! ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns ) )
			{
				return false;
			}
			if( ! ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns ) )
			{
				return false;
			}
			if( ! ImportDeepComparison.DeepEquals( Database, RelatingSpace, thisAddOns, typed.Database, typed.RelatingSpace, itemAddOns ) )
			{
				return false;
			}
			if( ! ImportDeepComparison.DeepEquals( Database, RelatedBuildingElement, thisAddOns, typed.Database, typed.RelatedBuildingElement, itemAddOns ) )
			{
				return false;
			}
			if( ! ImportDeepComparison.DeepEquals( Database, ConnectionGeometry, thisAddOns, typed.Database, typed.ConnectionGeometry, itemAddOns ) )
			{
				return false;
			}
			if( PhysicalOrVirtualBoundary != typed.PhysicalOrVirtualBoundary )
			{
				return false;
			}
			if( InternalOrExternalBoundary != typed.InternalOrExternalBoundary )
			{
				return false;
			}
			if( ! ImportDeepComparison.DeepEquals( Database, ParentBoundary, thisAddOns, typed.Database, typed.ParentBoundary, itemAddOns ) )
			{
				return false;
			}
			// Each side's add-on list is looked up in its own map under its own id, and is null
			// when absent.
			var set = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var ids) ? ids : null;
			var itemSet = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var itemIds) ? itemIds : null;
			// The final result depends on the add-on sets matching across both databases.
			return Database.DeepEqualsExpressSet(set, thisAddOns, typed.Database, itemSet, itemAddOns, true);
		}

		/// <summary>
		/// Scans every record of this class in the database each time it is enumerated and yields
		/// those whose parent boundary is set to this id.
		/// </summary>
		public IEnumerable< IfcRelSpaceBoundary1stLevel > InnerBoundaries => Database.GetAllEntitiesOfType( IfcClassId.IfcRelSpaceBoundary1stLevel ).Select( x=>(IfcRelSpaceBoundary1stLevel)x).Where(x=>x.ParentBoundary.Data == DataEntry.Value && x.ParentBoundary.Value == this.IfcId);
	}
}
