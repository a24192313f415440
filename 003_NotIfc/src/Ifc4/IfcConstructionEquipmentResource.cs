/*
 * Represents one IFC4 construction equipment resource record inside an IfcDatabase and moves it
 * between text, databases and comparisons. It is built from parsed STEP parameters, from Spawn
 * with a fresh id, or as a copy of another instance, and ToString writes the fields back in the
 * same order. ComputeContentHash and SameContent cover the same fields, excluding GlobalId and
 * OwnerHistory. DeepHash and DeepEquals follow references and add-ons. SpawnDeepCopyTo uses those
 * to reuse an equal object already in the target before creating a new one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	///<summary>
	///A construction resource that supports the installation, manipulation and transportation of construction members and building products.
	///
	///HISTORY New entity in IFC2x3.
	///</summary>
	///
	///NOTE Construction equipment might be defined based on its usage as tool, asset, labor and material. The classification by IfcConstructionEquipmentResourceTypes is intended for administration purpose.
	///
	public sealed class IfcConstructionEquipmentResource : IfcConstructionResource
	{
		///HISTORY New attribute in IFC4.
		///<summary>
		///Denotes the predefined types of a construction equipment resource. If it has the value USERDEFINED, then the attribute ObjectType shall be given.
		///</summary>
		public readonly Entry<IfcConstructionEquipmentResourceTypeEnum> PredefinedType;//enum
		
		public override IfcClassId ClassId() { return IfcClassId.IfcConstructionEquipmentResource; }
		
		/// <summary>
		/// Public entry point: computes the content hash from the attributes, then registers the
		/// finished object with AddToDatabase. Every object built through this constructor ends up
		/// in its database.
		/// </summary>
		public IfcConstructionEquipmentResource( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId>  ownerHistory_2, Entry<IfcId>  name_3, Entry<IfcId>  description_4, Entry<IfcId>  objectType_5, Entry<IfcId>  identification_6, Entry<IfcId>  longDescription_7, Entry<IfcId>  usage_8, Entry<ReadOnlyCollection<IfcId>>  baseCosts_9, Entry<IfcId>  baseQuantity_10, Entry<IfcConstructionEquipmentResourceTypeEnum>  predefinedType_11 )
		: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11, ComputeContentHash( name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11 ) )
		{
			AddToDatabase();
		}

		/// <summary>
		/// Stores the attributes and the precomputed hash but does not call AddToDatabase itself.
		/// SpawnDeepCopyTo uses it both for an unregistered probe with a null database and for a
		/// copy that it registers afterwards.
		/// </summary>
		private IfcConstructionEquipmentResource( IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId>  ownerHistory_2, Entry<IfcId>  name_3, Entry<IfcId>  description_4, Entry<IfcId>  objectType_5, Entry<IfcId>  identification_6, Entry<IfcId>  longDescription_7, Entry<IfcId>  usage_8, Entry<ReadOnlyCollection<IfcId>>  baseCosts_9, Entry<IfcId>  baseQuantity_10, Entry<IfcConstructionEquipmentResourceTypeEnum>  predefinedType_11, uint contentHash )
		: base( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, contentHash )
		{
			PredefinedType = predefinedType_11;
		}

		/// <summary>
		/// Creates a new instance whose id is one above the database's current maximum. For
		/// example, a maximum of 41 gives id 42.
		/// </summary>
		public static IfcConstructionEquipmentResource Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId>  ownerHistory_2, Entry<IfcId>  name_3, Entry<IfcId>  description_4, Entry<IfcId>  objectType_5, Entry<IfcId>  identification_6, Entry<IfcId>  longDescription_7, Entry<IfcId>  usage_8, Entry<ReadOnlyCollection<IfcId>>  baseCosts_9, Entry<IfcId>  baseQuantity_10, Entry<IfcConstructionEquipmentResourceTypeEnum>  predefinedType_11 )
		{
			// A guid may occur only once per database, so a second object with the same guid is
			// refused by throwing instead of being added.
			if( db.GetIfcIdForGuid( globalId_1 ) != null )
			{
				throw new Exception("IfcConstructionEquipmentResource.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			else
			{
				return new IfcConstructionEquipmentResource(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11 );
			}
		}

		/// <summary>
		/// Reads positions 1 to 10 of the parameter list in declaration order. Position 0 is not
		/// read because the global id arrives already parsed as globalId_1. The returned flag is
		/// false if any parameter failed, but an object is built and registered either way.
		/// </summary>
		public static (bool, IfcBase) TryConstructionEquipmentResourceFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
		{
			// The local function captures this variable, so it must be set before each parse for
			// the error message to show the text that failed.
			string parameter = "";
			bool ok = true;

			// Marks the whole parse as failed and logs an error, without stopping, so that every
			// bad parameter in one record is reported.
			void ReportParseError( string typeName )
			{
				ok = false;
				Messages.Handle( Messages.Type.Error, "IfcConstructionEquipmentResource " + ImportIO.ToIfcString( id ) + " : Cannot parse " + typeName + " from " + parameter );
			}

			// A list shorter than the expected position is treated as if that parameter were "$".
			parameter = 1<data.Count?data[1]:"$";
			if( !ImportIO.TryFromIfcString( parameter, out Entry<IfcId>  ownerHistory_2 ) )
			{
				ReportParseError( "Entry<IfcId>" );
				// A failed parameter becomes a Null entry, so construction can still proceed with
				// the remaining attributes.
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			parameter = 2<data.Count?data[2]:"$";
			if( !ImportIO.TryFromIfcString( parameter, out Entry<IfcId>  name_3 ) )
			{
				ReportParseError( "Entry<IfcId>" );
				name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			parameter = 3<data.Count?data[3]:"$";
			if( !ImportIO.TryFromIfcString( parameter, out Entry<IfcId>  description_4 ) )
			{
				ReportParseError( "Entry<IfcId>" );
				description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			parameter = 4<data.Count?data[4]:"$";
			if( !ImportIO.TryFromIfcString( parameter, out Entry<IfcId>  objectType_5 ) )
			{
				ReportParseError( "Entry<IfcId>" );
				objectType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			parameter = 5<data.Count?data[5]:"$";
			if( !ImportIO.TryFromIfcString( parameter, out Entry<IfcId>  identification_6 ) )
			{
				ReportParseError( "Entry<IfcId>" );
				identification_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			parameter = 6<data.Count?data[6]:"$";
			if( !ImportIO.TryFromIfcString( parameter, out Entry<IfcId>  longDescription_7 ) )
			{
				ReportParseError( "Entry<IfcId>" );
				longDescription_7 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			parameter = 7<data.Count?data[7]:"$";
			if( !ImportIO.TryFromIfcString( parameter, out Entry<IfcId>  usage_8 ) )
			{
				ReportParseError( "Entry<IfcId>" );
				usage_8 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			parameter = 8<data.Count?data[8]:"$";
			if( !ImportIO.TryFromIfcString( parameter, out Entry<ReadOnlyCollection<IfcId>>  baseCosts_9 ) )
			{
				ReportParseError( "Entry<ReadOnlyCollection<IfcId>>" );
				// The collection attribute falls back to a Null entry that holds an empty id
				// collection rather than a null reference.
				baseCosts_9 = new Entry<ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection );
			}

			parameter = 9<data.Count?data[9]:"$";
			if( !ImportIO.TryFromIfcString( parameter, out Entry<IfcId>  baseQuantity_10 ) )
			{
				ReportParseError( "Entry<IfcId>" );
				baseQuantity_10 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
			}

			parameter = 10<data.Count?data[10]:"$";
			if( !ImportIO.TryFromIfcString( parameter, out Entry<IfcConstructionEquipmentResourceTypeEnum>  predefinedType_11 ) )
			{
				ReportParseError( "Entry<Ifc4.IfcConstructionEquipmentResourceTypeEnum>" );
				// The enum falls back to a Null entry holding the NULL member.
				predefinedType_11 = new Entry<IfcConstructionEquipmentResourceTypeEnum>( DataEntry.Null, IfcConstructionEquipmentResourceTypeEnum.NULL );
			}

			// Uses the public constructor, so even a partly failed parse is added to the database.
			return (ok, new IfcConstructionEquipmentResource( database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11) );
		}

		public override string ToString()
		{
			// Writes the attributes in the same order the parser reads them. Name through
			// LongDescription go through SelectToIfcString, which also receives the database.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCCONSTRUCTIONEQUIPMENTRESOURCE("+global::ImportIO.ToIfcString(GlobalId)+","+ImportIO.ToIfcString(OwnerHistory)+","+ImportIO.SelectToIfcString(Name, Database)+","+ImportIO.SelectToIfcString(Description, Database)+","+ImportIO.SelectToIfcString(ObjectType, Database)+","+ImportIO.SelectToIfcString(Identification, Database)+","+ImportIO.SelectToIfcString(LongDescription, Database)+","+ImportIO.ToIfcString(Usage)+","+ImportIO.ToIfcString(BaseCosts)+","+ImportIO.ToIfcString(BaseQuantity)+","+ImportIO.ToIfcString(PredefinedType)+");";
		}

		///<inheritdoc/>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// No ids are added here because PredefinedType is an enum, not a reference.
			return base.ReferencedIfcIds();
		}

	/// <summary>
	/// Builds a twin in another database by translating this id and every referenced id through
	/// map. GlobalId and PredefinedType are carried over unchanged. The public constructor
	/// registers the twin in other.
	/// </summary>
	public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
		{
			IfcId ifcIdCopy = this.IfcId. IfcIdCopy( map );
			Entry<IfcId> ownerHistoryCopy = OwnerHistory. IfcIdCopy( map );
			Entry<IfcId> nameCopy = Name. IfcIdCopy( map );
			Entry<IfcId> descriptionCopy = Description. IfcIdCopy( map );
			Entry<IfcId> objectTypeCopy = ObjectType. IfcIdCopy( map );
			Entry<IfcId> identificationCopy = Identification. IfcIdCopy( map );
			Entry<IfcId> longDescriptionCopy = LongDescription. IfcIdCopy( map );
			Entry<IfcId> usageCopy = Usage. IfcIdCopy( map );
			Entry<ReadOnlyCollection<IfcId>> baseCostsCopy = BaseCosts. IfcIdCopy( map );
			Entry<IfcId> baseQuantityCopy = BaseQuantity. IfcIdCopy( map );
			new IfcConstructionEquipmentResource( other, ifcIdCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, identificationCopy, longDescriptionCopy, usageCopy, baseCostsCopy, baseQuantityCopy, PredefinedType);
		}

		/// <summary>
		/// Does nothing if this id is already in map, so each source object is copied at most once
		/// per map. Otherwise, referenced objects are spawned first so the copy can point at their
		/// target ids.
		/// </summary>
		public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns )
		{
			if( !map.ContainsKey(this.IfcId) )
			{
				Entry<IfcId> ownerHistory_2 = OwnerHistory. IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> name_3 = Name. IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> description_4 = Description. IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> objectType_5 = ObjectType. IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> identification_6 = Identification. IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> longDescription_7 = LongDescription. IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> usage_8 = Usage. IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<ReadOnlyCollection<IfcId>> baseCosts_9 = BaseCosts. IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				Entry<IfcId> baseQuantity_10 = BaseQuantity. IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
				// The guid is kept when the target does not hold it yet; otherwise the target
				// supplies a new one from SpawnGuid.
				var globalIdCopy = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
				var contentHash = ComputeContentHash( name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, PredefinedType);
				// The probe has no database and a null id. It is only used to ask the target for
				// existing candidates that match it.
				var spawnCopy = target.ExistingIfcId( new IfcConstructionEquipmentResource( null, IfcId.Null, globalIdCopy, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, PredefinedType, contentHash ) );
				IfcConstructionEquipmentResource copy;
				if( spawnCopy != null )
				{
					// Candidates are checked in ascending Id order, so the lowest matching id is
					// reused. Reusing one maps this id to it and returns, which also skips
					// spawning add-ons.
					foreach( var spawnId in spawnCopy.OrderBy( x => x.Id ) )
					{
						var spawn = (IfcConstructionEquipmentResource)target.GetObject( spawnId );
						// Compares this source object, with its add-ons, against the target
						// candidate, with the target's add-ons.
						if( DeepEquals( thisAddOns, spawn, targetAddOns, false) )
						{
							map.Add(this.IfcId, spawnId);
							return;
						}
					}
				}
				// No equal object exists, so a new one is created with id MaxIfcId()+1 through the
				// private constructor. That constructor does not register, so the next line must
				// call AddToDatabase.
				copy = new IfcConstructionEquipmentResource( target, new IfcId(target.MaxIfcId()+1), globalIdCopy, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, PredefinedType, contentHash );
				copy.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so it is already in place
				// while they run.
				map.Add(this.IfcId, copy.IfcId);
				if( thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns!=null )
				{
					// Add-on ids that the source database cannot resolve are skipped. Each
					// remaining add-on is hooked onto the new copy's id.
					foreach( var item in addOns.Select( id => Database.GetObject( id ) ).Where( x => x != null ) )
					{
						item.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, copy.IfcId );
					}
				}
			}
		}

		/// <summary>
		/// Has an empty body, so spawning this type as an add-on has no effect.
		/// </summary>
		public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId )
		{
		}

		///<inheritdoc/>
		public override bool SameData(IIfcBase item)
		{
			// Returns true only for another instance of this type whose GlobalId, OwnerHistory and
			// content all match.
			if ( item == null )
			{
				return false;
			}
			else if (item is IfcConstructionEquipmentResource t)
			{
				if (GlobalId != t.GlobalId) return false;
				if (OwnerHistory != t.OwnerHistory) return false;
				return SameContent(t);
			}
			return false;
		}

		///<inheritdoc/>
		public override bool SameContent(IIfcBase item)
		{
			if ( item == null )
			{
				return false;
			}
			else if (item is IfcConstructionEquipmentResource t)
			{
				if (Name != t.Name) return false;
				if (Description != t.Description) return false;
				if (ObjectType != t.ObjectType) return false;
				if (Identification != t.Identification) return false;
				if (LongDescription != t.LongDescription) return false;
				if (Usage != t.Usage) return false;
				// BaseCosts is compared with ContentEquals rather than !=, because it is a
				// collection of ids.
				if( !BaseCosts.ContentEquals( t.BaseCosts ) ) return false;
				if (BaseQuantity != t.BaseQuantity) return false;
				if (PredefinedType != t.PredefinedType) return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds a CRC32 over every attribute except GlobalId and OwnerHistory, matching
		/// SameContent.
		/// </summary>
		private static uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionEquipmentResourceTypeEnum> predefinedType_11)
		{
			var hasher = new Crc32();
			ImportIO.Add( hasher, name_3 );
			ImportIO.Add( hasher, description_4 );
			ImportIO.Add( hasher, objectType_5 );
			ImportIO.Add( hasher, identification_6 );
			ImportIO.Add( hasher, longDescription_7 );
			ImportIO.Add( hasher, usage_8 );
			ImportExtensions.Add( hasher, baseCosts_9 );
			ImportIO.Add( hasher, baseQuantity_10 );
			// The Data flag is always hashed, and the enum value is hashed only when Data is
			// Value. A Null entry adds one byte and a set value adds two, so the two cases hash
			// differently.
			hasher.Add((byte) predefinedType_11.Data);
			if( predefinedType_11.Data == DataEntry.Value)
				hasher.Add((byte) predefinedType_11.Value);
			return hasher.Inverse;
		}

		///<inheritdoc/>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		
		///<inheritdoc/>
		public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
		{
			var hasher = new Crc32();
			hasher.AddDeepHash(Database, Name, addOns);
			hasher.AddDeepHash(Database, Description, addOns);
			hasher.AddDeepHash(Database, ObjectType, addOns);
			hasher.AddDeepHash(Database, Identification, addOns);
			hasher.AddDeepHash(Database, LongDescription, addOns);
			hasher.AddDeepHash(Database, Usage, addOns);
			hasher.AddDeepHash(Database, BaseCosts, addOns);
			hasher.AddDeepHash(Database, BaseQuantity, addOns);
			hasher.Add( (byte) PredefinedType.Data );
			if( PredefinedType.Data==DataEntry.Value )
				hasher.Add( (byte) PredefinedType.Value );
			// A null dictionary, or no entry for this id, hashes the add-on set as null.
			List<IfcId> addOn_a = addOns != null && addOns.TryGetValue( this.IfcId, out List<IfcId> foundAddOn ) ? foundAddOn : null;
			hasher.Add( Database.DeepHashExpressSet( addOn_a, addOns, true ) );
			return hasher.Inverse;
		}

		///<inheritdoc/>
		public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
		{
			if ( item == null )
			{
				return false;
			}
			else if( item is IfcConstructionEquipmentResource t )
			{
				if (!Database.DeepEquals(Name, thisAddOns, t.Database, t.Name, itemAddOns)) return false;
				if (!Database.DeepEquals(Description, thisAddOns, t.Database, t.Description, itemAddOns)) return false;
				if (!Database.DeepEquals(ObjectType, thisAddOns, t.Database, t.ObjectType, itemAddOns)) return false;
				if (!Database.DeepEquals(Identification, thisAddOns, t.Database, t.Identification, itemAddOns)) return false;
				if (!Database.DeepEquals(LongDescription, thisAddOns, t.Database, t.LongDescription, itemAddOns)) return false;
				if (!Database.DeepEquals(Usage, thisAddOns, t.Database, t.Usage, itemAddOns)) return false;
				if (!Database.DeepEquals(BaseCosts, thisAddOns, t.Database, t.BaseCosts, itemAddOns)) return false;
				if (!Database.DeepEquals(BaseQuantity, thisAddOns, t.Database, t.BaseQuantity, itemAddOns)) return false;
				// The enum is compared directly because it holds no reference to follow.
				if (PredefinedType != t.PredefinedType) return false;
				// Add-on lists are looked up per side, each in its own dictionary and under its
				// own id, because the two objects may come from different databases.
				List<IfcId> thisAddOn_a = thisAddOns != null && thisAddOns.TryGetValue( this.IfcId, out List<IfcId> thisFound ) ? thisFound : null;
				List<IfcId> itemAddOn_a = itemAddOns != null && itemAddOns.TryGetValue( t.IfcId, out List<IfcId> itemFound ) ? itemFound : null;
				if (!Database.DeepEqualsExpressSet(thisAddOn_a, thisAddOns, t.Database, itemAddOn_a, itemAddOns, true)) return false;
				return true;
			}
			return false;
		}

}
}
