/*
 * Models a heat-exchanger type record held in an IFC-style in-memory database. It builds the
 * record, parses it from a list of attribute strings, writes it back as one text line, and copies
 * it into other databases. The public constructor computes a content hash over every attribute
 * except GlobalId and OwnerHistory and then registers the object, while the private constructor
 * takes a ready hash and does not register. The copy paths resolve references through an id map,
 * and SpawnDeepCopyTo reuses an equal object already in the target before creating a new one.
 * Comparison and hashing come in two depths, shallow over raw ids and deep over referenced
 * content.
 */
using Obtevia;
using System.Collections.Generic;
using NotIfc.Ifc4;

using System.Linq;
using System.Collections.ObjectModel;
using System;
using Crc32=Obtevia.Crc32;


namespace NotIfc.Ifc4
{
	
	
	/// <summary>
	/// Adds a single attribute, PredefinedType, to the attributes handled by the base type.
	/// </summary>
	public sealed class IfcHeatExchangerType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// Set only in the private constructor, which both constructors reach; it takes part in the
		/// content hash, SameContent, DeepHash and DeepEquals.
		/// </summary>
		public readonly Entry<IfcHeatExchangerTypeEnum> PredefinedType;
		public override IfcClassId ClassId() => IfcClassId.IfcHeatExchangerType;
		/// <summary>
		/// Every object built here is hashed from its content attributes and registered through
		/// AddToDatabase; Spawn, the string parser and AddCopyTo all construct through this
		/// overload.
		/// </summary>
		public IfcHeatExchangerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHeatExchangerTypeEnum> predefinedType_10)
			: this(database: database, id: id, globalId_1: globalId_1, ownerHistory_2: ownerHistory_2, name_3: name_3, description_4: description_4, applicableOccurrence_5: applicableOccurrence_5, hasPropertySets_6: hasPropertySets_6, representationMaps_7: representationMaps_7, tag_8: tag_8, elementType_9: elementType_9, predefinedType_10: predefinedType_10, contentHash: ComputeContentHash(name_3: name_3, description_4: description_4, applicableOccurrence_5: applicableOccurrence_5, hasPropertySets_6: hasPropertySets_6, representationMaps_7: representationMaps_7, tag_8: tag_8, elementType_9: elementType_9, predefinedType_10: predefinedType_10))
		{
			// Runs after the private constructor has assigned PredefinedType, so the object is
			// complete when it enters the database.
			AddToDatabase();
		}
		/// <summary>
		/// Does not register the object. SpawnDeepCopyTo uses it for an unregistered probe with a
		/// null database, and for the target copy, which it then registers explicitly.
		/// </summary>
		private IfcHeatExchangerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHeatExchangerTypeEnum> predefinedType_10, uint contentHash)
			: base(database: database, id: id, globalId_1: globalId_1, ownerHistory_2: ownerHistory_2, name_3: name_3, description_4: description_4, applicableOccurrence_5: applicableOccurrence_5, hasPropertySets_6: hasPropertySets_6, representationMaps_7: representationMaps_7, tag_8: tag_8, elementType_9: elementType_9, contentHash: contentHash)
		{
			PredefinedType=predefinedType_10;
		}

		/// <summary>
		/// The new id is one past the database's current maximum, so a maximum of 41 yields 42. A
		/// GlobalId already present in the database throws instead of creating a duplicate.
		/// </summary>
		public static IfcHeatExchangerType Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHeatExchangerTypeEnum> predefinedType_10)
		{
			if(db.GetIfcIdForGuid(globalId_1)!=null)
			{
				throw new Exception("IfcHeatExchangerType.Spawn : database already contains guid "+globalId_1.IfcGuid);
			}
			return new IfcHeatExchangerType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// The caller has already parsed GlobalId, so data[0] is skipped and attribute k is read
		/// from data[k]. Each field that fails to parse sets valid to false, logs an error and
		/// falls back to a null entry. The object is still built and registered through the public
		/// constructor even when valid is false.
		/// </summary>
		public static (bool valid, IfcBase result) TryHeatExchangerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool valid=true;
			Entry<IfcId> ownerHistory_2;
			// Trailing items that are absent default to "$", the STEP null marker; with five
			// items, data[7] for Tag is missing, so Tag is parsed from "$".
			string value_0=data.Count>1?data[1]:"$";
			if( !ImportIO.TryFromIfcString( value_0, out ownerHistory_2) )
			{
				valid=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcHeatExchangerType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value_0}" );
				ownerHistory_2=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> name_3;
			string value_1=data.Count>2?data[2]:"$";
			if( !ImportIO.TryFromIfcString( value_1, out name_3) )
			{
				valid=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcHeatExchangerType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value_1}" );
				name_3=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> description_4;
			string value_2=data.Count>3?data[3]:"$";
			if( !ImportIO.TryFromIfcString( value_2, out description_4) )
			{
				valid=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcHeatExchangerType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value_2}" );
				description_4=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> applicableOccurrence_5;
			string value_3=data.Count>4?data[4]:"$";
			if( !ImportIO.TryFromIfcString( value_3, out applicableOccurrence_5) )
			{
				valid=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcHeatExchangerType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value_3}" );
				applicableOccurrence_5=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			string value_4=data.Count>5?data[5]:"$";
			if( !ImportIO.TryFromIfcString( value_4, out hasPropertySets_6) )
			{
				valid=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcHeatExchangerType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {value_4}" );
				// Collection attributes fall back to an empty collection rather than a null
				// reference, so later code can enumerate them.
				hasPropertySets_6=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			string value_5=data.Count>6?data[6]:"$";
			if( !ImportIO.TryFromIfcString( value_5, out representationMaps_7) )
			{
				valid=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcHeatExchangerType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {value_5}" );
				representationMaps_7=new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			Entry<IfcId> tag_8;
			string value_6=data.Count>7?data[7]:"$";
			if( !ImportIO.TryFromIfcString( value_6, out tag_8) )
			{
				valid=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcHeatExchangerType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value_6}" );
				tag_8=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> elementType_9;
			string value_7=data.Count>8?data[8]:"$";
			if( !ImportIO.TryFromIfcString( value_7, out elementType_9) )
			{
				valid=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcHeatExchangerType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {value_7}" );
				elementType_9=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcHeatExchangerTypeEnum> predefinedType_10;
			string value_8=data.Count>9?data[9]:"$";
			if( !ImportIO.TryFromIfcString( value_8, out predefinedType_10) )
			{
				valid=false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcHeatExchangerType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcHeatExchangerTypeEnum> from {value_8}" );
				// The enum attribute falls back to its NULL member, tagged DataEntry.Null.
				predefinedType_10=new Entry<IfcHeatExchangerTypeEnum>(DataEntry.Null, IfcHeatExchangerTypeEnum.NULL);
			}
			// Named arguments select the public constructor, so the result is registered in
			// database before being returned.
			return (valid, new IfcHeatExchangerType(database: database, id: id, globalId_1: globalId_1, ownerHistory_2: ownerHistory_2, name_3: name_3, description_4: description_4, applicableOccurrence_5: applicableOccurrence_5, hasPropertySets_6: hasPropertySets_6, representationMaps_7: representationMaps_7, tag_8: tag_8, elementType_9: elementType_9, predefinedType_10: predefinedType_10));
		}
		/// <summary>
		/// Writes the attributes in the same order the parser reads them. Name, Description,
		/// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with Database, so
		/// the database is needed to render them.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCHEATEXCHANGERTYPE(" +
						global::ImportIO.ToIfcString(GlobalId) + "," + 						ImportIO.ToIfcString(OwnerHistory) + "," + 						ImportIO.SelectToIfcString(Name, Database) + "," + 						ImportIO.SelectToIfcString(Description, Database) + "," + 						ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + 						ImportIO.ToIfcString(HasPropertySets) + "," + 						ImportIO.ToIfcString(RepresentationMaps) + "," + 						ImportIO.SelectToIfcString(Tag, Database) + "," + 						ImportIO.SelectToIfcString(ElementType, Database) + "," + 						ImportIO.ToIfcString(PredefinedType) + ");";
		/// <summary>
		/// No references beyond the base ones, since PredefinedType is an enum value and not an id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		/// <summary>
		/// The map must already hold target ids for this object and every id it references. The
		/// copy keeps the same GlobalId and PredefinedType, and through the public constructor its
		/// hash is recomputed and it is registered in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			new IfcHeatExchangerType(database: other, id: id, globalId_1: GlobalId, ownerHistory_2: ownerHistory_2, name_3: name_3, description_4: description_4, applicableOccurrence_5: applicableOccurrence_5, hasPropertySets_6: hasPropertySets_6, representationMaps_7: representationMaps_7, tag_8: tag_8, elementType_9: elementType_9, predefinedType_10: PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in the map has been copied or matched before, so shared references are
			// handled once per map and repeated calls do nothing.
			if(!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first so their target ids are known; the hash and
				// the equality probe below depend on those remapped ids.
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// The original GlobalId is kept unless the target already uses it, in which case
				// the target supplies a new one.
				var globalId = target.GetIfcIdForGuid(GlobalId)!= null ? target.SpawnGuid(): GlobalId;
				// Hashed over the remapped ids so it can be compared with hashes of objects
				// already in the target.
				var hash = ComputeContentHash(name_3: name_3, description_4: description_4, applicableOccurrence_5: applicableOccurrence_5, hasPropertySets_6: hasPropertySets_6, representationMaps_7: representationMaps_7, tag_8: tag_8, elementType_9: elementType_9, predefinedType_10: PredefinedType); 
				// The probe is built with the private constructor and a null database, so it is
				// never registered. It only serves the lookup of candidate ids in the target.
				var equivalent = target.ExistingIfcId( new IfcHeatExchangerType(null, IfcId.Null, globalId_1: globalId, ownerHistory_2: ownerHistory_2, name_3: name_3, description_4: description_4, applicableOccurrence_5: applicableOccurrence_5, hasPropertySets_6: hasPropertySets_6, representationMaps_7: representationMaps_7, tag_8: tag_8, elementType_9: elementType_9, predefinedType_10: PredefinedType, contentHash: hash) );
				if( equivalent!=null)
				{
					// Candidates are tried in ascending Id order, so the lowest-numbered match
					// that is also deeply equal wins, and repeated runs pick the same one.
					foreach(var eq in equivalent.OrderBy( x=> x.Id))
					{
						var item = (IfcHeatExchangerType)target.GetObject(eq);
						if(this.DeepEquals(thisAddOns, item, targetAddOns, false))
						{
							// Reuses the existing target object and returns early, so no new
							// object is created and no add-ons are copied.
							map.Add(IfcId, eq);
							return;
						}
					}
				}
				// New id is one past the target's current maximum, as in Spawn.
				var targetAttribute = new IfcHeatExchangerType(database: target, id: new IfcId(target.MaxIfcId()+1), globalId_1: globalId, ownerHistory_2: ownerHistory_2, name_3: name_3, description_4: description_4, applicableOccurrence_5: applicableOccurrence_5, hasPropertySets_6: hasPropertySets_6, representationMaps_7: representationMaps_7, tag_8: tag_8, elementType_9: elementType_9, predefinedType_10: PredefinedType, contentHash: hash);
				targetAttribute.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so during that step this
				// object's id already resolves to the new target id.
				map.Add(IfcId,targetAttribute.IfcId);
				if( thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds!=null)
				{
					// Add-on ids that do not resolve to an object in this database are skipped.
					foreach(var addOn in from id in addOnIds select Database.GetObject(id) into obj where ( obj !=null) select obj )
					{
						// Each add-on is attached to the newly created target object through its
						// id.
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, targetAttribute.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Does nothing when this type is asked to spawn as an add-on; together with the empty
		/// AddOnTo below, it never hooks onto another object.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Extends SameContent with GlobalId and OwnerHistory, so two records can share content yet
		/// differ in identity.
		/// </summary>
		public override bool SameData(IIfcBase item) =>( item!=null && (item is IfcHeatExchangerType a) && GlobalId==a.GlobalId && OwnerHistory==a.OwnerHistory && SameContent(a));

		/// <summary>
		/// HasPropertySets uses the set comparer and RepresentationMaps the ordinary one; these
		/// pairings match ComputeContentHash, so objects that compare equal here also hash equal.
		/// </summary>
		public override bool SameContent(IIfcBase item) =>( item!=null && (item is IfcHeatExchangerType a) && Name==a.Name && Description==a.Description && ApplicableOccurrence==a.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, a.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, a.RepresentationMaps) && Tag==a.Tag && ElementType==a.ElementType && PredefinedType==a.PredefinedType);
		/// <summary>
		/// Folds the same attributes, with the same set and list helpers, as SameContent. The
		/// result is returned through Crc32.Inverse.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHeatExchangerTypeEnum> predefinedType_10)
		{
			var c= new Crc32();
			ImportIO.Add( c, name_3);
			ImportIO.Add( c, description_4);
			ImportIO.Add( c, applicableOccurrence_5);
			ImportExtensions.AddExpressSet( c, hasPropertySets_6);
			ImportExtensions.Add( c, representationMaps_7);
			ImportIO.Add( c, tag_8);
			ImportIO.Add( c, elementType_9);
			// The presence tag is always hashed and the enum value only when present, so a null
			// entry adds one byte and a set entry two, and the two states hash differently.
			c.Add((byte)predefinedType_10.Data);
			if(predefinedType_10.Data== DataEntry.Value)
			{
				c.Add((byte)predefinedType_10.Value);
			}
			return c.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Unlike ComputeContentHash, follows each reference into Database and hashes the
		/// referenced content. Structurally equal graphs in different databases can therefore hash
		/// alike, with the add-ons of this object folded in at the end.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if( PredefinedType.Data==DataEntry.Value)
			{
				crc32.Add((byte)PredefinedType.Value);
			}
			List<IfcId> adds;
			// A null addOns dictionary or no entry for this id gives a null list, which is passed
			// on to the set hash unchanged.
			var l1 = addOns!=null && addOns.TryGetValue(IfcId, out adds)?adds: null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, l1, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Checks the same attributes in the same order as DeepHash and returns false at the first
		/// mismatch. Referenced objects are compared by content across the two databases,
		/// PredefinedType is compared directly, and the add-on lists are compared last as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item==null)
				return false;
			var other = item as IfcHeatExchangerType;
			if(other==null)
				return false;
			
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
			{
				return false;
			}
			if(!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
			{
				return false;
			}
			if(PredefinedType!=other.PredefinedType)
				return false;
			List<IfcId> adds;
			var l1 = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out adds)?adds: null;
			List<IfcId> items;
			// The other object's add-ons are looked up by its own id in itemAddOns, not in
			// thisAddOns.
			var l2 = itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out items)? items: null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, l1, thisAddOns, other.Database, l2, itemAddOns, true);
		}
	}
} // NotIfc.Ifc4
