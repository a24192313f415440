/*
 * Represents one relationship record that ties a set of related object ids to a single
 * property-definition id inside an IfcDatabase. Instances are created in three ways: by parsing a
 * row of text fields, by Spawn with a fresh id, or by copying from another database. The public
 * constructor computes a content hash from Name, Description, RelatedObjects and
 * RelatingPropertyDefinition and then registers the object. The deep-copy methods share a
 * source-to-target id map so that each source object is copied at most once. They reuse an
 * existing target object when its content and deep add-on structure match, and attached add-ons
 * follow their hook. RespawnRelationship prunes deprecated ids and removes, keeps or rebuilds the
 * record.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4
{
	// Entity type declaration for IfcRelDefinesByProperties
	//------------------------------------------------------

	public sealed class IfcRelDefinesByProperties : IfcRelDefines
	{
		/// <summary>
		/// Treated as an unordered set: hashing, SameContent and deep comparison all use the
		/// ExpressSet variants. When the entry is not in the Value state, or holds a null
		/// collection, it contributes no ids.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;
		public readonly Entry<IfcId> RelatingPropertyDefinition;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelDefinesByProperties;
		}

		/// <summary>
		/// The content hash deliberately leaves out GlobalId and OwnerHistory. AddToDatabase runs
		/// after the chained constructor, so every object built through this overload is registered
		/// in its database.
		/// </summary>
		public IfcRelDefinesByProperties( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6, ComputeContentHash(name_3,description_4,relatedObjects_5,relatingPropertyDefinition_6)) {
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object. SpawnDeepCopyTo relies on this to build an unregistered
		/// probe with a null database, and it calls AddToDatabase itself for a real copy.
		/// </summary>
		private IfcRelDefinesByProperties( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6, uint contentHash ) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash ) {
			RelatedObjects = relatedObjects_5;
			RelatingPropertyDefinition = relatingPropertyDefinition_6;
		}

		public static IfcRelDefinesByProperties Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6 ) {
			// A duplicate guid is an exception, not a message. The new id is one above the current
			// maximum, so a maximum of 41 gives id 42.
			if( db.GetIfcIdForGuid(globalId_1).HasValue )
				throw new Exception( "IfcRelDefinesByProperties.Spawn : database already contains guid " + globalId_1.IfcGuid );
			return new IfcRelDefinesByProperties( db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6 );
		}

		/// <summary>
		/// Field data[0] is not read here; the guid arrives already parsed as globalId_1. A missing
		/// index is treated as "$". A parse failure logs an error, substitutes a Null entry and
		/// carries on, so the object is always constructed and registered, even when ok comes back
		/// false.
		/// </summary>
		public static (bool, IfcBase) TryRelDefinesByPropertiesFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data ) {
			bool ok = true;
			string ifcString;

			ifcString = (1 < data.Count) ? data[1] : "$";
			if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcId> ownerHistory_2 ) ) {
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcRelDefinesByProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString );
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			ifcString = (2 < data.Count) ? data[2] : "$";
			if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcId> name_3 ) ) {
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcRelDefinesByProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString );
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			ifcString = (3 < data.Count) ? data[3] : "$";
			if( !ImportIO.TryFromIfcString( ifcString, out Entry<IfcId> description_4 ) ) {
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcRelDefinesByProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString );
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			ifcString = (4 < data.Count) ? data[4] : "$";
			if( !ImportIO.TryFromIfcString( ifcString, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 ) ) {
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcRelDefinesByProperties " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcString );
				// The fallback is an empty collection rather than null, so later readers of Value
				// do not meet a null list from a failed parse.
				relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,ImportIO.EmptyIfcIdCollection);
			}

			ifcString = (5 < data.Count) ? data[5] : "$";
			// Unlike the other fields, this one is parsed as a select, which needs the database.
			if( !ImportIO.TrySelectFromIfcString( ifcString, database, out Entry<IfcId> relatingPropertyDefinition_6 ) ) {
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcRelDefinesByProperties " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + ifcString );
				relatingPropertyDefinition_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			return (ok, new IfcRelDefinesByProperties( database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6 ));
		}

		public override string ToString()
		{
			// Fields are written in parse order. Name, Description and RelatingPropertyDefinition
			// go through the select formatter, which needs the Database.
			return IfcId.ToIfcString() + "= IFCRELDEFINESBYPROPERTIES(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name,Database) + "," +
				ImportIO.SelectToIfcString(Description,Database) + "," +
				ImportIO.ToIfcString(RelatedObjects) + "," +
				ImportIO.SelectToIfcString(RelatingPropertyDefinition,Database) + ");";
		}

		public override IfcId GetRelatingObjectId()
		{
			// Returns Value whatever the Data state, so callers may receive IfcId.Null.
			return RelatingPropertyDefinition.Value;
		}

		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			if( RelatedObjects.Data==DataEntry.Value && RelatedObjects.Value!=null )
			{
				foreach( IfcId id in RelatedObjects.Value.Where(id => !id.IsNull) )
					yield return id;
			}
		}

		/// <summary>
		/// Yields the base ids first, then related ids, then the relating id. Null ids are skipped
		/// but duplicates are not removed.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach( IfcId id in base.ReferencedIfcIds() )
				yield return id;
			if( RelatedObjects.Data==DataEntry.Value && RelatedObjects.Value!=null )
			{
				foreach( IfcId id in RelatedObjects.Value.Where(id => !id.IsNull) )
					yield return id;
			}
			if( RelatingPropertyDefinition.Data==DataEntry.Value )
			{
				IfcId id = RelatingPropertyDefinition.Value;
				if( !id.IsNull )
					yield return RelatingPropertyDefinition.Value;
			}
		}

		public override void AddCopyTo( Dictionary<IfcId,IfcId> map, IfcDatabase other )
		{
			// Every reference, including this object's own id, is translated through the map.
			// GlobalId is kept unchanged, and the public constructor registers the copy in other
			// without the guid check that Spawn performs.
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
			Entry<IfcId> relatingPropertyDefinition_6 = RelatingPropertyDefinition.IfcIdCopy(map);

			_ = new IfcRelDefinesByProperties( other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6 );
		}

		public override void SpawnDeepCopyTo( Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns )
		{
			// An id that is already mapped means the object has been copied or matched before.
			// This stops repeated copies and recursion through reference cycles.
			if( !map.ContainsKey( IfcId ) )
			{
				// Referenced objects are spawned first, so each entry already holds target ids
				// before the hash and the content lookup use them.
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> name_3 = Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> description_4 = Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 = RelatedObjects.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> relatingPropertyDefinition_6 = RelatingPropertyDefinition.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				// The source guid is kept unless the target already uses it; only then is a fresh
				// guid spawned.
				QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

				uint hash = ComputeContentHash(name_3,description_4,relatedObjects_5,relatingPropertyDefinition_6);
				// This probe has a null database and a Null id. It goes through the private
				// constructor, so it is never registered and serves only for ExistingIfcId's
				// content lookup.
				IEnumerable<IfcId> sameContentCandidates = target.ExistingIfcId( new IfcRelDefinesByProperties(null,IfcId.Null,globalId_1,ownerHistory_2,name_3,description_4,relatedObjects_5,relatingPropertyDefinition_6,hash) );
				if( sameContentCandidates!=null )
				{
					// Candidates are checked in ascending id order, so when several match, the
					// lowest id is reused.
					foreach( IfcId foundId in sameContentCandidates.OrderBy( x => x.Id ) )
					{
						IfcRelDefinesByProperties found = (IfcRelDefinesByProperties)target.GetObject(foundId);
						// Passing callAsAddOn false makes RelatedObjects part of the comparison,
						// so a match must relate the same objects.
						if( DeepEquals( thisAddOns, found, targetAddOns, false ) )
						{
							map.Add( IfcId, foundId );
							return;
						}
					}
				}

				// The private constructor takes the precomputed hash, so the object must be
				// registered explicitly.
				IfcRelDefinesByProperties spawn = new IfcRelDefinesByProperties( target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6, hash );
				spawn.AddToDatabase();
				map.Add( IfcId, spawn.IfcId );

				// The map entry already exists at this point. Add-ons that lead back to this
				// object therefore resolve to the spawn instead of copying it again. Ids missing
				// from the source database are skipped.
				if( thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns!=null )
				{
					foreach( var addOnObject in addOns.Select(id => Database.GetObject(id)).Where(x => x!=null) )
					{
						addOnObject.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, spawn.IfcId );
					}
				}
			}
		}

		/// <summary>
		/// As an add-on, the copy relates only to hookId, and its original related objects are
		/// dropped. It always gets a fresh guid, and its id is recorded in targetAddOns under
		/// hookId, creating the list when needed.
		/// </summary>
		public override void SpawnAddOnTo( Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId )
		{
			if( !map.ContainsKey( IfcId ) )
			{
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> name_3 = Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> description_4 = Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>( new[] { hookId } ));
				Entry<IfcId> relatingPropertyDefinition_6 = RelatingPropertyDefinition.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				QGuid globalId_1 = target.SpawnGuid();
				IfcRelDefinesByProperties spawn = IfcRelDefinesByProperties.Spawn( target, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6 );
				map.Add( IfcId, spawn.IfcId );
				
				if( targetAddOns.TryGetValue(hookId,out List<IfcId> addOns) )
					addOns.Add( spawn.IfcId );
				else
					targetAddOns.Add( hookId, new List<IfcId>{ spawn.IfcId } );
			}
		}

		/// <summary>Return the IfcId of the respawned IfcXXX or IfcNull if the object no longer exists. </summary>
		public override IfcId? RespawnRelationship( HashSet<IfcId> deprecations )
		{
			// The return value has three cases: IfcId.Null when the record is removed, null when
			// it is unchanged, and the new id when it is rebuilt.
			bool changed = false;
			// For example, related {5,7} with deprecations {5,7} removes the record, while
			// deprecations {5} rebuilds it with {7}.
			if( RelatedObjects.Data!=DataEntry.Value || RelatedObjects.Value==null || RelatedObjects.Value.Count==0 || RelatedObjects.Value.All( id => deprecations.Contains(id) ) )
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 = RelatedObjects;
			if( RelatedObjects.Value.Any( id => deprecations.Contains(id) ) )
			{
				relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>( RelatedObjects.Value.Where( id => !deprecations.Contains(id) ).ToArray() ));
				changed = true;
			}

			// The relating id is checked only after the related set is pruned. A missing or
			// deprecated relating id removes the record even if the related set survived.
			if( RelatingPropertyDefinition.Data!=DataEntry.Value || RelatingPropertyDefinition.Value.IsNull || deprecations.Contains(RelatingPropertyDefinition.Value) )
			{
				Database.RemoveObject(IfcId);
				return IfcId.Null;
			}
			if( !changed )
				return null;

			// The old record is removed before the replacement is created. The replacement keeps
			// the same GlobalId and gets id max+1.
			Database.RemoveObject(IfcId);
			return new IfcRelDefinesByProperties( Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects_5, RelatingPropertyDefinition ).IfcId;
		}

		/// <summary>
		/// Adds GlobalId and OwnerHistory to the fields that SameContent compares.
		/// </summary>
		public override bool SameData( IIfcBase item )
		{
			if( item==null )
				return false;
			if( !(item is IfcRelDefinesByProperties casted) )
				return false;
			if( GlobalId!=casted.GlobalId )
				return false;
			if( OwnerHistory!=casted.OwnerHistory )
				return false;
			return SameContent( casted );
		}

		public override bool SameContent( IIfcBase item )
		{
			if( item==null )
				return false;
			if( !(item is IfcRelDefinesByProperties casted) )
				return false;
			if( Name!=casted.Name )
				return false;
			if( Description!=casted.Description )
				return false;
			// The sets are compared without regard to order, matching AddExpressSet in the hash.
			if( !RelatedObjects.ContentEqualsExpressSet( casted.RelatedObjects ) )
				return false;
			if( RelatingPropertyDefinition!=casted.RelatingPropertyDefinition )
				return false;
			return true;
		}

		/// <summary>
		/// Covers the same four fields as SameContent, so records with equal content get equal
		/// hashes. The ExistingIfcId lookup in SpawnDeepCopyTo depends on this.
		/// </summary>
		private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6 )
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.AddExpressSet(relatedObjects_5);
			crc32.Add(relatingPropertyDefinition_6);
			return crc32.Inverse;
		}

		/// <summary>
		/// The related objects are the objects this record is attached to as an add-on. Null ids
		/// are filtered out.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if( RelatedObjects.Data==DataEntry.Value && RelatedObjects.Value!=null )
				return RelatedObjects.Value.Where(id => !id.IsNull);
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// When callAsAddOn is true, RelatedObjects is skipped, since for an add-on it only points
		/// back at the hook. The hash of this object's own add-on list is folded in last.
		/// </summary>
		public override uint DeepHash( Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn )
		{
			Crc32 crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			if( !callAsAddOn )
				crc32.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
			crc32.AddDeepHash(Database, RelatingPropertyDefinition, addOns);
			var addOnIds = (addOns!=null && addOns.TryGetValue(IfcId,out List<IfcId> addOnList)) ? addOnList : null;
			crc32.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnIds, addOns, true ) );
			return crc32.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash field for field, including skipping RelatedObjects when callAsAddOn is
		/// true, so deep-equal objects also hash alike.
		/// </summary>
		public override bool DeepEquals( Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if( item==null )
				return false;
			if( !(item is IfcRelDefinesByProperties casted) )
				return false;
			if( !ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, casted.Database, casted.Name, itemAddOns) ) 
				return false;
			if( !ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, casted.Database, casted.Description, itemAddOns) ) 
				return false;
			if( !callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, casted.Database, casted.RelatedObjects, itemAddOns) ) 
				return false;
			if( !ImportDeepComparison.DeepEquals(Database, RelatingPropertyDefinition, thisAddOns, casted.Database, casted.RelatingPropertyDefinition, itemAddOns) ) 
				return false;
			// When an add-on dictionary is absent or has no entry for an id, null is passed as
			// that side's add-on list.
			var addOnsThis = (thisAddOns!=null && thisAddOns.TryGetValue(IfcId,out List<IfcId> addOnsThisList)) ? addOnsThisList : null;
			var addOnsItem = (itemAddOns!=null && itemAddOns.TryGetValue(casted.IfcId,out List<IfcId> addOnsItemList)) ? addOnsItemList : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, addOnsThis, thisAddOns, casted.Database, addOnsItem, itemAddOns, true );
		}
	}
}
