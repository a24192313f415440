// IfcReinforcementDefinitionProperties.cs
namespace NotIfc.Ifc2x3 // namespace
{
	using DatabaseType = IfcDatabase;
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using Obtevia;
	/// <summary>
	/// <para>
	/// Schema : Ifc2x3<br/>
	/// TopLevel : True<br/>
	/// Supertype : IfcPropertySetDefinition
	/// </para>
	/// 
	/// </summary>
	public sealed class IfcReinforcementDefinitionProperties : IfcPropertySetDefinition // class itself
    {
	/// <summary>
	/// <para>
	/// Explicit : False<br/>
	/// Type : Entry&lt;IfcId&gt;<br/>
	/// Optional : True
	/// </para>
	/// 
	/// </summary>
		public readonly Entry<IfcId> DefinitionType;

	/// <summary>
	/// <para>
	/// Explicit : False<br/>
	/// Type : Entry&lt;ReadOnlyCollection&lt;IfcId&gt;&gt;<br/>
	/// Optional : True
	/// </para>
	/// 
	/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> ReinforcementSectionDefinitions;

		/// <summary>
		/// Returns the fixed class tag for this entity type; the value does not depend on any
		/// attribute.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcReinforcementDefinitionProperties;
		}

		/// <summary>
		/// Computes the content hash from Name, Description, DefinitionType and
		/// ReinforcementSectionDefinitions only, so two entities that differ just in GlobalId or
		/// OwnerHistory get the same hash. It then hands field assignment to the private
		/// constructor. Spawn, the string parser and AddCopyTo all build through this constructor,
		/// so each of them registers the new object in the given database.
		/// </summary>
		public  IfcReinforcementDefinitionProperties(
			IfcDatabase database
			, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> definitionType_5
			, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6
			)
		: this( database, id, globalId_1, ownerHistory_2, name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6, ComputeContentHash( name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6) )
		{
			// Runs only after the chained constructor has assigned every field, so the database
			// registers a complete object.
			AddToDatabase();
		}

		/// <summary>
		/// Receives the hash already computed so the base class can store it with the shared
		/// attributes; only the two attributes specific to this type are assigned here.
		/// </summary>
		private  IfcReinforcementDefinitionProperties(
			IfcDatabase database
			, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> definitionType_5
			, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6
			, uint contentHash
			) : base( database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			DefinitionType = definitionType_5;
			ReinforcementSectionDefinitions = reinforcementSectionDefinitions_6;
		}

		/// <summary>
		/// Creates and registers a new entity under the next free id. It refuses a GlobalId that
		/// the database already maps to an id, so this path cannot add a second entity with the
		/// same guid.
		/// </summary>
		public static IfcReinforcementDefinitionProperties Spawn(
			 IfcDatabase db
				, QGuid globalId_1
				, Entry<IfcId> ownerHistory_2
				, Entry<IfcId> name_3
				, Entry<IfcId> description_4
				, Entry<IfcId> definitionType_5
				, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6
				)
		{
			// A non-null result means the guid is already taken; the plain Exception carries the
			// guid text for the log.
			if(db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcReinforcementDefinitionProperties.Spawn : database already contains guid "+globalId_1.IfcGuid);
			}
			// The new id is one above the current maximum; for example, if MaxIfcId returns 41 the
			// entity gets 42, and the public constructor then adds it to db.
			return new IfcReinforcementDefinitionProperties(db
			, new IfcId(db.MaxIfcId() + 1)
			, globalId_1
			, ownerHistory_2
			, name_3
			, description_4
			, definitionType_5
			, reinforcementSectionDefinitions_6
			);
		}

		/// <summary>
		/// Builds an entity from attribute strings that are already split. The guid arrives parsed
		/// as globalId_1, so parsing starts at data[1]. Any index past the end of data is read as
		/// "$", the STEP unset marker, so a short list never throws an index error. A failed
		/// attribute is logged, replaced with a Null entry, and parsing goes on, so one pass
		/// reports every bad attribute. The entity is built and registered even when success is
		/// false; the flag only informs the caller.
		/// </summary>
		public static (bool, IfcBase) TryReinforcementDefinitionPropertiesFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data )
		{
			bool success = true;
			string stringValue;
			// With data.Count == 3, indices 1 and 2 come from data, while indices 3, 4 and 5 all
			// read "$".
			stringValue = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString( stringValue, out ownerHistory_2 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcementDefinitionProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString( stringValue, out name_3 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcementDefinitionProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString( stringValue, out description_4 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcementDefinitionProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> definitionType_5;
			if (!ImportIO.TryFromIfcString( stringValue, out definitionType_5 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcementDefinitionProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {stringValue}" );
				definitionType_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null);
			}
			stringValue = 5 < data.Count ? data[5] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6;
			if (!ImportIO.TryFromIfcString( stringValue, out reinforcementSectionDefinitions_6 ))
			{
				success = false;
				Messages.Handle( Messages.Type.Error, $"IfcReinforcementDefinitionProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {stringValue}" );
				// The fallback stores an empty collection rather than null, so code that reads
				// Value without checking Data still gets a list.
				reinforcementSectionDefinitions_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>( DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			// The object is created in both cases, so after a failed parse the database already
			// holds an entity with Null entries for the bad attributes.
			return (success, new IfcReinforcementDefinitionProperties( database, id, globalId_1, ownerHistory_2, name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6));
		}

		/// <summary>
		/// Writes the entity as one STEP data line, with the id first and the attributes in the
		/// order the parser reads them. Name, Description and DefinitionType go through
		/// SelectToIfcString with the database, while the guid, OwnerHistory and the collection use
		/// ToIfcString directly.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCREINFORCEMENTDEFINITIONPROPERTIES("
				+ global::ImportIO.ToIfcString( GlobalId) + ","
				+ ImportIO.ToIfcString( OwnerHistory) + ","
				+ ImportIO.SelectToIfcString( Name, Database) + ","
				+ ImportIO.SelectToIfcString( Description, Database) + ","
				+ ImportIO.SelectToIfcString( DefinitionType, Database) + ","
				+ ImportIO.ToIfcString( ReinforcementSectionDefinitions) + ");";
		}

		/// <summary>
		/// Yields the base ids first, then this type's own references. DefinitionType is yielded
		/// only when it holds a value that is not the null id, followed by each non-null id in
		/// ReinforcementSectionDefinitions. Duplicates are not removed, so an id referenced twice
		/// is yielded twice.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(var id in base.ReferencedIfcIds())
			{
				yield return id;
			}
			if(DefinitionType.Data == DataEntry.Value)
			{
				IfcId id = DefinitionType.Value;
				if(!id.IsNull) { yield return DefinitionType.Value; }
			}
			// The Value null check covers a collection entry marked as Value but holding no list.
			if(ReinforcementSectionDefinitions.Data == DataEntry.Value && ReinforcementSectionDefinitions.Value != null)
			{
				foreach(var sectionId in ReinforcementSectionDefinitions.Value.Where(id => !id.IsNull)) { yield return sectionId; }
			}
		}

		/// <summary>
		/// Copies this entity into another database. Its own id and each reference pass through map
		/// via IfcIdCopy, the GlobalId is kept unchanged, and the public constructor registers the
		/// copy in other. Nothing is returned, so the copy is reached only through other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = this.IfcId.IfcIdCopy( map);
			Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy( map);
			Entry<IfcId> name_3 = this.Name.IfcIdCopy( map);
			Entry<IfcId> description_4 = this.Description.IfcIdCopy( map);
			Entry<IfcId> definitionType_5 = this.DefinitionType.IfcIdCopy( map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6 = this.ReinforcementSectionDefinitions.IfcIdCopy( map);
			new IfcReinforcementDefinitionProperties( other, id, this.GlobalId, ownerHistory_2, name_3, description_4, definitionType_5, reinforcementSectionDefinitions_6);
		}

		/// <summary>
		/// Equal data means the same exact type, the same GlobalId and OwnerHistory, and the same
		/// content as SameContent defines it.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item != null)
			{
				IfcReinforcementDefinitionProperties other = item as IfcReinforcementDefinitionProperties;
				if(other != null && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
				{
					return SameContent( other );
				}
			}
			return false;
		}

		/// <summary>
		/// Compares the same attributes that feed ComputeContentHash, in the same order; GlobalId
		/// and OwnerHistory are left to SameData. Single references are compared with !=, and the
		/// collection with ContentEquals.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item != null)
			{
				IfcReinforcementDefinitionProperties other = item as IfcReinforcementDefinitionProperties;
				if(other != null)
				{
					if(Name != other.Name) { return false; }
					if(Description != other.Description) { return false; }
					if(DefinitionType != other.DefinitionType) { return false; }
					if(!ReinforcementSectionDefinitions.ContentEquals( other.ReinforcementSectionDefinitions)) { return false; }
				}
				else { return false; }
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds a CRC32 over the four content attributes in a fixed order; changing that order
		/// would change every hash this type produces. It returns the hasher's Inverse value.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> definitionType_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> reinforcementSectionDefinitions_6)
		{
			Crc32 hasher = new Crc32();
			hasher.Add( name_3);
			hasher.Add( description_4);
			hasher.Add( definitionType_5);
			hasher.Add( reinforcementSectionDefinitions_6);
			return hasher.Inverse;
		}

		/// <summary>
		/// An entity of this type is an add-on to nothing, so no ids are returned.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Each referenced attribute is passed to AddDeepHash together with the database and the
		/// add-on map, instead of being hashed as a raw id as in the content hash. The add-ons
		/// recorded under this IfcId are then hashed as one set and folded in. With a null
		/// dictionary or no entry for this id, localAddOns is null.
		/// </summary>
		public override uint DeepHash( Dictionary< IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hasher = new Crc32();
			hasher.AddDeepHash( Database, Name, addOns);
			hasher.AddDeepHash( Database, Description, addOns);
			hasher.AddDeepHash( Database, DefinitionType, addOns);
			hasher.AddDeepHash( Database, ReinforcementSectionDefinitions, addOns);
			List<IfcId> localAddOns;
			localAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> dependentIds) ? dependentIds : null;
			hasher.Add( SharedDeepComparison.DeepHashExpressSet( Database, localAddOns, addOns, true));
			return hasher.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash. The same four attributes are compared across the two databases in the
		/// same order, stopping at the first mismatch. Each side's add-on list is then looked up
		/// under that side's own IfcId in its own dictionary, and the two sets are compared.
		/// </summary>
		public override bool DeepEquals(Dictionary< IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary< IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) { return false; }
			IfcReinforcementDefinitionProperties other = item as IfcReinforcementDefinitionProperties;
			if(other == null) { return false; }
			if(!ImportDeepComparison.DeepEquals( Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals( Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals( Database, DefinitionType, thisAddOns, other.Database, other.DefinitionType, itemAddOns)) { return false; }
			if(!ImportDeepComparison.DeepEquals( Database, ReinforcementSectionDefinitions, thisAddOns, other.Database, other.ReinforcementSectionDefinitions, itemAddOns)) { return false; }
			List<IfcId> localAddOns;
			localAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> dependentIds) ? dependentIds : null;
			List<IfcId> otherLocalAddOns;
			otherLocalAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherDependentIds) ? otherDependentIds : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, localAddOns, thisAddOns, other.Database, otherLocalAddOns, itemAddOns, true);
		}
	}
}
