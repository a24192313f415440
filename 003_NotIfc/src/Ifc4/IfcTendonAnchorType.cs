/*
 * Represents one tendon anchor type record in an IfcDatabase and moves it between text, databases
 * and comparisons. TryTendonAnchorTypeFromIfcString builds it from split text fields, and ToString
 * writes it back as one text line. AddCopyTo and SpawnDeepCopyTo put it into another database,
 * with a shared map from old ids to new ids. SpawnDeepCopyTo reuses an equal object already in the
 * target when it finds one. ComputeContentHash, SameContent, DeepHash and DeepEquals all check the
 * same attributes in the same order, so a change to one of them must be made in all four.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Adds only PredefinedType to the inherited attributes; every other attribute is held and
	/// stored by IfcReinforcingElementType.
	/// </summary>
	public sealed class IfcTendonAnchorType : IfcReinforcingElementType
	{
		/// <summary>
		/// Holds both the data state and the value: ComputeContentHash and DeepHash read the value
		/// only when Data is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcTendonAnchorTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcTendonAnchorType;
		}
		/// <summary>
		/// Computes the content hash from the attributes and then registers the object in its
		/// database, so every object built with this constructor is added on creation.
		/// </summary>
		public IfcTendonAnchorType( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10 ) : this( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase();}
		/// <summary>
		/// Takes a precomputed hash and never calls AddToDatabase, which lets SpawnDeepCopyTo build
		/// a probe object with a null database and decide for itself when to register.
		/// </summary>
		private IfcTendonAnchorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType=predefinedType_10;
		}
		/// <summary>
		/// Creates a new object with the next free id and refuses a GlobalId that the database
		/// already holds.
		/// </summary>
		public static IfcTendonAnchorType Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10 )
		{
			if (db.GetIfcIdForGuid( globalId_1 ).HasValue)
			{
				throw new Exception("IfcTendonAnchorType.Spawn : database already contains guid "+globalId_1.IfcGuid);
			}
			// The id is one above the current maximum, so a database whose highest id is 41 gives
			// the new object id 42.
			return new IfcTendonAnchorType( db, new IfcId( db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Parses fields 1 to 9 of the text record; field 0 is not read here and arrives as
		/// globalId_1. A failed field is logged, replaced by a null entry and parsing continues, so
		/// one call reports every bad field at once.
		/// </summary>
		public static (bool, IfcBase) TryTendonAnchorTypeFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var ok=true;
			// A short record does not throw: missing trailing fields are parsed as "$", so a list
			// with 5 items parses fields 5 to 9 from "$".
			var str=(1<data.Count)?data[1]:"$";
			if (!ImportIO.TryFromIfcString( str, out Entry<IfcId> ownerHistory_2))
			{
				ok=false;
				Messages.Handle( Messages.Type.Error, "IfcTendonAnchorType "+ImportIO.ToIfcString( id)+" : Cannot parse Entry<IfcId> from "+str);
				// After a failure, ok becomes false and a null entry stands in for the field, so
				// the constructor below still gets a complete set of arguments.
				ownerHistory_2=new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			str=(2<data.Count)?data[2]:"$";
			if (!ImportIO.TryFromIfcString( str, out Entry<IfcId> name_3))
			{
				ok=false;
				Messages.Handle( Messages.Type.Error, "IfcTendonAnchorType "+ImportIO.ToIfcString( id)+" : Cannot parse Entry<IfcId> from "+str);
				name_3=new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			str=(3<data.Count)?data[3]:"$";
			if (!ImportIO.TryFromIfcString( str, out Entry<IfcId> description_4))
			{
				ok=false;
				Messages.Handle( Messages.Type.Error, "IfcTendonAnchorType "+ImportIO.ToIfcString( id)+" : Cannot parse Entry<IfcId> from "+str);
				description_4=new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			str=(4<data.Count)?data[4]:"$";
			if (!ImportIO.TryFromIfcString( str, out Entry<IfcId> applicableOccurrence_5))
			{
				ok=false;
				Messages.Handle( Messages.Type.Error, "IfcTendonAnchorType "+ImportIO.ToIfcString( id)+" : Cannot parse Entry<IfcId> from "+str);
				applicableOccurrence_5=new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			str=(5<data.Count)?data[5]:"$";
			if (!ImportIO.TryFromIfcString( str, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				ok=false;
				Messages.Handle( Messages.Type.Error, "IfcTendonAnchorType "+ImportIO.ToIfcString( id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+str);
				hasPropertySets_6=new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str=(6<data.Count)?data[6]:"$";
			if (!ImportIO.TryFromIfcString( str, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				ok=false;
				Messages.Handle( Messages.Type.Error, "IfcTendonAnchorType "+ImportIO.ToIfcString( id)+" : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+str);
				representationMaps_7=new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str=(7<data.Count)?data[7]:"$";
			if (!ImportIO.TryFromIfcString( str, out Entry<IfcId> tag_8))
			{
				ok=false;
				Messages.Handle( Messages.Type.Error, "IfcTendonAnchorType "+ImportIO.ToIfcString( id)+" : Cannot parse Entry<IfcId> from "+str);
				tag_8=new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			str=(8<data.Count)?data[8]:"$";
			if (!ImportIO.TryFromIfcString( str, out Entry<IfcId> elementType_9))
			{
				ok=false;
				Messages.Handle( Messages.Type.Error, "IfcTendonAnchorType "+ImportIO.ToIfcString( id)+" : Cannot parse Entry<IfcId> from "+str);
				elementType_9=new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			str=(9<data.Count)?data[9]:"$";
			if (!ImportIO.TryFromIfcString( str, out Entry<IfcTendonAnchorTypeEnum> predefinedType_10))
			{
				ok=false;
				Messages.Handle( Messages.Type.Error, "IfcTendonAnchorType "+ImportIO.ToIfcString( id)+" : Cannot parse Entry<Ifc4.IfcTendonAnchorTypeEnum> from "+str);
				predefinedType_10=new Entry<IfcTendonAnchorTypeEnum>( DataEntry.Null, IfcTendonAnchorTypeEnum.NULL);
			}
			// The object is built with the registering constructor even when ok is false, so the
			// caller gets a registered object together with the failure flag.
			return (ok, new IfcTendonAnchorType( database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		public override string ToString()
		{
			// Name, Description, ApplicableOccurrence, Tag and ElementType are written through
			// SelectToIfcString with the database, while the other attributes are written
			// directly.
			return ImportIO.ToIfcString(IfcId)+ "= IFCTENDONANCHORTYPE("+global::ImportIO.ToIfcString( GlobalId)+","+ImportIO.ToIfcString( OwnerHistory)+","+ImportIO.SelectToIfcString( Name, Database)+","+ImportIO.SelectToIfcString( Description, Database)+","+ImportIO.SelectToIfcString( ApplicableOccurrence, Database)+","+ImportIO.ToIfcString( HasPropertySets)+","+ImportIO.ToIfcString( RepresentationMaps)+","+ImportIO.SelectToIfcString( Tag, Database)+","+ImportIO.SelectToIfcString( ElementType, Database)+","+ImportIO.ToIfcString( PredefinedType)+");";
		}
		/// <summary>
		/// PredefinedType is an enum and refers to no other object, so the base list of referenced
		/// ids is complete.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Builds a copy in other with every reference rewritten through map. GlobalId and
		/// PredefinedType are kept unchanged, and the public constructor registers the copy.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId=this.IfcId.IfcIdCopy( map);
			var newOwnerHistory=OwnerHistory.IfcIdCopy( map);
			var newName=Name.IfcIdCopy( map);
			var newDescription=Description.IfcIdCopy( map);
			var newApplicableOccurrence=ApplicableOccurrence.IfcIdCopy( map);
			var newHasPropertySets=HasPropertySets.IfcIdCopy( map);
			var newRepresentationMaps=RepresentationMaps.IfcIdCopy( map);
			var newTag=Tag.IfcIdCopy( map);
			var newElementType=ElementType.IfcIdCopy( map);
			new IfcTendonAnchorType( other, newId, GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
		}
		/// <summary>
		/// Map works as a visited set: an object already mapped is skipped, which stops repeated
		/// copies and cycles. The referenced objects are spawned first, so their target ids exist
		/// before this object is built.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey( IfcId))
			{
				var newOwnerHistory=OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var newName=Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var newDescription=Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var newApplicableOccurrence=ApplicableOccurrence.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var newHasPropertySets=HasPropertySets.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var newRepresentationMaps=RepresentationMaps.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var newTag=Tag.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				var newElementType=ElementType.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map);
				// If the target already holds this GlobalId, a fresh one is spawned, so the target
				// never ends up with two objects sharing a GlobalId.
				var newGlobalId=target.GetIfcIdForGuid( GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				var contentHash=ComputeContentHash( newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
				// This probe object is never added to any database; it only gives ExistingIfcId
				// the hash and content to look up matching objects.
				var testEntry = new IfcTendonAnchorType( null, IfcId.Null, newGlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType, contentHash);
				var possibleEqualIds=target.ExistingIfcId(testEntry);
				if (possibleEqualIds!=null)
				{
					// The candidates are tried in ascending id order, so when several are equal
					// the one with the lowest id is always reused, and repeated runs give the same
					// result.
					foreach (var possibleEqualId in possibleEqualIds.OrderBy(x=>x.Id))
					{
						var possibleEqual=(IfcTendonAnchorType)target.GetObject( possibleEqualId);
						if (DeepEquals( thisAddOns, possibleEqual, targetAddOns, false))
						{
							// The match is recorded in map and nothing new is created, so add-ons
							// of this object are not spawned again for the match.
							map.Add( IfcId, possibleEqualId);
							return;
						}
					}
				}
				var newEntry = new IfcTendonAnchorType( target, new IfcId( target.MaxIfcId()+1), newGlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType, contentHash);
				// The private constructor does not register the object, so this explicit call is
				// needed; without it the new id would not point to anything in target.
				newEntry.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so an add-on that refers
				// back to this object resolves to the new id.
				map.Add( this.IfcId, newEntry.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns!=null)
				{
					foreach (var ao in addOns.Select((id)=>Database.GetObject(id)).Where(x=>x!=null))
					{
						ao.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, newEntry.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Does nothing, because AddOnTo returns no hooks for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Checks GlobalId and OwnerHistory as well as everything SameContent compares; SameContent
		/// alone ignores those two.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item!=null && item is IfcTendonAnchorType other)
			{
				if (GlobalId==other.GlobalId && OwnerHistory==other.OwnerHistory)
				{
					return this.SameContent(other);
				}
			}
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item!=null && item is IfcTendonAnchorType other)
			{
				// HasPropertySets uses the set comparison and RepresentationMaps the plain one,
				// matching how each is hashed in ComputeContentHash and DeepHash.
				if (Name==other.Name && Description==other.Description && ApplicableOccurrence==other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet( other.HasPropertySets) && RepresentationMaps.ContentEquals( other.RepresentationMaps) && Tag==other.Tag && ElementType==other.ElementType && PredefinedType==other.PredefinedType)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, so two objects that differ only in those get the
		/// same hash, in line with SameContent.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTendonAnchorTypeEnum> predefinedType_10)
		{
			var hash=new Crc32();
			hash.Add( name_3);
			hash.Add( description_4);
			hash.Add( applicableOccurrence_5);
			hash.AddExpressSet( hasPropertySets_6);
			hash.Add( representationMaps_7);
			hash.Add( tag_8);
			hash.Add( elementType_9);
			// The data state is hashed before the value, so a null PredefinedType and a set one
			// hash differently even when the stored value bytes are the same.
			hash.Add( (byte)predefinedType_10.Data);
			if (predefinedType_10.Data==DataEntry.Value)
			{
				hash.Add( (byte)predefinedType_10.Value);
			}
			return hash.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Unlike ComputeContentHash, this hashes the referenced objects through the database
		/// rather than their ids, and then adds this object's add-ons.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var deepCrc32=new Crc32();
			deepCrc32.AddDeepHash( Database, Name, addOns);
			deepCrc32.AddDeepHash( Database, Description, addOns);
			deepCrc32.AddDeepHash( Database, ApplicableOccurrence, addOns);
			deepCrc32.AddDeepHashExpressSet( Database, HasPropertySets, addOns);
			deepCrc32.AddDeepHash( Database, RepresentationMaps, addOns);
			deepCrc32.AddDeepHash( Database, Tag, addOns);
			deepCrc32.AddDeepHash( Database, ElementType, addOns);
			deepCrc32.Add( (byte)PredefinedType.Data);
			if (PredefinedType.Data==DataEntry.Value)
			{
				deepCrc32.Add( (byte)PredefinedType.Value);
			}
			// An object with no add-on entry, or a null addOns dictionary, passes null, which
			// DeepHashExpressSet receives as the empty case.
			var addOnList=addOns!=null && addOns.TryGetValue( this.IfcId, out var list) ? list : null;
			deepCrc32.Add( SharedDeepComparison.DeepHashExpressSet( Database, addOnList, addOns, true));
			return deepCrc32.Inverse;
		}
		/// <summary>
		/// Checks the attributes in the same order as DeepHash and stops at the first mismatch.
		/// Each side resolves its references in its own database, so objects in different databases
		/// can compare equal.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item==null)
			{
				return false;
			}
			if (!(item is IfcTendonAnchorType other))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals( Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEqualsExpressSet( Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals( Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals( Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
			{
				return false;
			}
			// The enum is compared directly because it refers to no objects.
			if (PredefinedType!=other.PredefinedType)
			{
				return false;
			}
			var thisAddOnList=thisAddOns!=null && thisAddOns.TryGetValue( this.IfcId, out var thisList) ? thisList : null;
			var itemAddOnList=itemAddOns!=null && itemAddOns.TryGetValue( other.IfcId, out var itemList) ? itemList : null;
			// The add-ons of both objects are compared with the set comparison, so two objects
			// with equal attributes still differ when their add-ons differ.
			return SharedDeepComparison.DeepEqualsExpressSet( Database, thisAddOnList, thisAddOns, other.Database, itemAddOnList, itemAddOns, true);
		}
	}
}
