/*
 * Holds an IFC4 building entity in an IfcDatabase. It adds two elevation values and an address
 * reference to the spatial-structure fields inherited from the base. Objects come from three
 * places: Spawn (a fresh id, with a guid that must be unused), TryBuildingFromIfcString (parsing a
 * STEP argument list), or a copy into another database. The public constructor hashes the content
 * fields and registers the object. ToString writes the object back as a STEP line. SameData and
 * SameContent compare objects shallowly, and DeepHash and DeepEquals compare them through the
 * objects they reference. SpawnDeepCopyTo uses these to reuse an equal object in the target
 * instead of adding a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcBuilding : IfcSpatialStructureElement
	{
		/// <summary>
		/// The elevations are plain doubles wrapped in Entry, so they are written, hashed and
		/// compared as values and are never followed as references.
		/// </summary>
		public readonly Entry<double> ElevationOfRefHeight;
		public readonly Entry<double> ElevationOfTerrain;
		/// <summary>
		/// This field is the only reference added by this class. ReferencedIfcIds lists it, and the
		/// copy methods remap it.
		/// </summary>
		public readonly Entry<IfcId> BuildingAddress;
		#region implement IIfcBase
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcBuilding;
		}
		/// <summary>
		/// The hash is computed over the content fields only, leaving out the guid and owner
		/// history. The object is then added to the database, so every caller of this constructor
		/// gets a registered object.
		/// </summary>
		public IfcBuilding(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevationOfRefHeight_10, Entry<double> elevationOfTerrain_11, Entry<IfcId> buildingAddress_12)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevationOfRefHeight_10, elevationOfTerrain_11, buildingAddress_12, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevationOfRefHeight_10, elevationOfTerrain_11, buildingAddress_12))
		{
			this.AddToDatabase();
		}
		/// <summary>
		/// This constructor only stores fields and never registers the object. SpawnDeepCopyTo uses
		/// it for an unregistered lookup probe with a null database, and registers its real result
		/// explicitly.
		/// </summary>
		IfcBuilding(
				IfcDatabase database, 
				IfcId id, 
				QGuid globalId_1,	Entry<IfcId> ownerHistory_2,	Entry<IfcId> name_3,	Entry<IfcId> description_4,	Entry<IfcId> objectType_5,	Entry<IfcId> objectPlacement_6,	Entry<IfcId> representation_7,	Entry<IfcId> longName_8,	Entry<IfcElementCompositionEnum> compositionType_9,	Entry<double> elevationOfRefHeight_10,	Entry<double> elevationOfTerrain_11,	Entry<IfcId> buildingAddress_12, 
				uint contentHash
			) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash)
		{
			this.ElevationOfRefHeight=elevationOfRefHeight_10;
			this.ElevationOfTerrain=elevationOfTerrain_11;
			this.BuildingAddress=buildingAddress_12;
		}

		/// <summary>
		/// The method rejects a guid already present in db, then takes the next id after the
		/// current maximum; for example, a maximum of 41 gives id 42.
		/// </summary>
		public static IfcBuilding Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevationOfRefHeight_10, Entry<double> elevationOfTerrain_11, Entry<IfcId> buildingAddress_12)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcBuilding.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcBuilding(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevationOfRefHeight_10, elevationOfTerrain_11, buildingAddress_12);
		}
		/// <summary>
		/// Arguments are read by position. Index 0 is not read here because the guid arrives
		/// already parsed.
		/// </summary>
		public static (bool, IfcBase) TryBuildingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success=true;
			string arg;
			// A missing trailing argument is replaced by "$" and parsed the same way as an
			// explicit one.
			arg=data.Count>1 ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!arg.TryFromIfcString(out ownerHistory_2))
			{
				success=false;
				// A field that fails to parse logs a warning, clears success and falls back to a
				// null entry. The object is still built through the public constructor and added
				// to the database.
				Messages.Handle(Messages.Type.Warning, "IfcBuilding "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+arg);
				ownerHistory_2=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg=data.Count>2 ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!arg.TryFromIfcString(out name_3))
			{
				success=false;
				Messages.Handle(Messages.Type.Warning, "IfcBuilding "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+arg);
				name_3=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg=data.Count>3 ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!arg.TryFromIfcString(out description_4))
			{
				success=false;
				Messages.Handle(Messages.Type.Warning, "IfcBuilding "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+arg);
				description_4=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg=data.Count>4 ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!arg.TryFromIfcString(out objectType_5))
			{
				success=false;
				Messages.Handle(Messages.Type.Warning, "IfcBuilding "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+arg);
				objectType_5=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg=data.Count>5 ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!arg.TryFromIfcString(out objectPlacement_6))
			{
				success=false;
				Messages.Handle(Messages.Type.Warning, "IfcBuilding "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+arg);
				objectPlacement_6=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg=data.Count>6 ? data[6] : "$";
			Entry<IfcId> representation_7;
			if (!arg.TryFromIfcString(out representation_7))
			{
				success=false;
				Messages.Handle(Messages.Type.Warning, "IfcBuilding "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+arg);
				representation_7=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg=data.Count>7 ? data[7] : "$";
			Entry<IfcId> longName_8;
			if (!arg.TryFromIfcString(out longName_8))
			{
				success=false;
				Messages.Handle(Messages.Type.Warning, "IfcBuilding "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+arg);
				longName_8=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg=data.Count>8 ? data[8] : "$";
			Entry<IfcElementCompositionEnum> compositionType_9;
			if (!arg.TryFromIfcString(out compositionType_9))
			{
				success=false;
				Messages.Handle(Messages.Type.Warning, "IfcBuilding "+id.ToIfcString()+" : Cannot parse Entry<Ifc4.IfcElementCompositionEnum> from "+arg);
				// The enum fallback uses the enum's NULL member rather than an id.
				compositionType_9=new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
			}
			arg=data.Count>9 ? data[9] : "$";
			Entry<double> elevationOfRefHeight_10;
			if (!arg.TryFromIfcString(out elevationOfRefHeight_10))
			{
				success=false;
				Messages.Handle(Messages.Type.Warning, "IfcBuilding "+id.ToIfcString()+" : Cannot parse Entry<double> from "+arg);
				// Here the value 0 is only a placeholder; the Null data flag is what marks the
				// entry as absent.
				elevationOfRefHeight_10=new Entry<double>(DataEntry.Null, 0);
			}
			arg=data.Count>10 ? data[10] : "$";
			Entry<double> elevationOfTerrain_11;
			if (!arg.TryFromIfcString(out elevationOfTerrain_11))
			{
				success=false;
				Messages.Handle(Messages.Type.Warning, "IfcBuilding "+id.ToIfcString()+" : Cannot parse Entry<double> from "+arg);
				elevationOfTerrain_11=new Entry<double>(DataEntry.Null, 0);
			}
			arg=data.Count>11 ? data[11] : "$";
			Entry<IfcId> buildingAddress_12;
			if (!arg.TryFromIfcString(out buildingAddress_12))
			{
				success=false;
				Messages.Handle(Messages.Type.Warning, "IfcBuilding "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+arg);
				buildingAddress_12=new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (success, new IfcBuilding(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, elevationOfRefHeight_10, elevationOfTerrain_11, buildingAddress_12));
		}

		/// <summary>
		/// Attributes are written in the same order the parser reads them. Name, Description,
		/// ObjectType and LongName go through SelectToIfcString with the database, while the other
		/// fields use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return
				IfcId.ToIfcString() + "= IFCBUILDING("+global::ImportIO.ToIfcString(GlobalId)+","+OwnerHistory.ToIfcString()+","+Name.SelectToIfcString(Database)+","+Description.SelectToIfcString(Database)+","+ObjectType.SelectToIfcString(Database)+","+ObjectPlacement.ToIfcString()+","+Representation.ToIfcString()+","+LongName.SelectToIfcString(Database)+","+CompositionType.ToIfcString()+","+ElevationOfRefHeight.ToIfcString()+","+ElevationOfTerrain.ToIfcString()+","+BuildingAddress.ToIfcString()+");";
		}
		#endregion

		/// <summary>
		/// The method returns a new object with the placement and representation replaced, each
		/// marked Null when the given id is null. It keeps this object's IfcId and guid and uses
		/// the public constructor, so the result is also added to the database.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			var newObject=new IfcBuilding(this.Database, this.IfcId, this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), this.LongName, this.CompositionType, this.ElevationOfRefHeight, this.ElevationOfTerrain, this.BuildingAddress);
			return newObject;
		}

		#region implement IIfcBase
		/// <summary>
		/// The address is yielded after the inherited references, but only when it holds a value
		/// and its id is not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(IfcId id in base.ReferencedIfcIds())
			{
				yield return id;
			}
			if (this.BuildingAddress.Data == DataEntry.Value)
			{
				var vid=this.BuildingAddress.Value;
				if (!vid.IsNull)
				{
					yield return this.BuildingAddress.Value;
				}
			}
		}
		/// <summary>
		/// Every id-valued field and the object's own id are remapped through map. The guid, enum
		/// and elevations are kept unchanged. The public constructor registers the copy in other,
		/// and the returned reference is not kept.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newIfcId=this.IfcId.IfcIdCopy(map);
			var newOwnerHistory_2=this.OwnerHistory.IfcIdCopy(map);
			var newName_3=this.Name.IfcIdCopy(map);
			var newDescription_4=this.Description.IfcIdCopy(map);
			var newObjectType_5=this.ObjectType.IfcIdCopy(map);
			var newObjectPlacement_6=this.ObjectPlacement.IfcIdCopy(map);
			var newRepresentation_7=this.Representation.IfcIdCopy(map);
			var newLongName_8=this.LongName.IfcIdCopy(map);
			var newBuildingAddress_12=this.BuildingAddress.IfcIdCopy(map);
			new IfcBuilding(other, newIfcId, this.GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newLongName_8, this.CompositionType, this.ElevationOfRefHeight, this.ElevationOfTerrain, newBuildingAddress_12);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			/* Copy shallow on values which are not complex objects */
			if (!map.ContainsKey(this.IfcId))
			{
				// Referenced objects are copied first so their target ids exist before this
				// object's hash and lookup are computed.
				var newOwnerHistory_2=this.OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var newName_3=this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var newDescription_4=this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var newObjectType_5=this.ObjectType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var newObjectPlacement_6=this.ObjectPlacement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var newRepresentation_7=this.Representation.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var newLongName_8=this.LongName.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var newBuildingAddress_12=this.BuildingAddress.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);

				// A guid already used in the target is replaced by a fresh one, keeping guids
				// unique there.
				var newGuid=target.GetIfcIdForGuid(this.GlobalId).HasValue ? target.SpawnGuid() : this.GlobalId;
				var contentHash=ComputeContentHash(newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newLongName_8, this.CompositionType, this.ElevationOfRefHeight, this.ElevationOfTerrain, newBuildingAddress_12);
				// The probe, which has no database and a null id, finds target objects with a
				// matching content hash. Candidates are checked in id order, and the first one
				// that DeepEquals this object is reused through the map.
				var newObj=target.ExistingIfcId(new IfcBuilding(null, IfcId.Null, newGuid, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newLongName_8, this.CompositionType, this.ElevationOfRefHeight, this.ElevationOfTerrain, newBuildingAddress_12, contentHash));
				if (newObj!=null)
				{
					foreach (var jd in newObj.OrderBy(x => x.Id))
					{
						var item=(IfcBuilding)target.GetObject(jd);
						if (this.DeepEquals(thisAddOns, (IIfcBase)item, targetAddOns, false))
						{
							map.Add(this.IfcId, jd);
							return;
						}
					}
				}
				// When no equal object is found, a new one is registered with the next free target
				// id. The mapping is recorded before add-ons are copied, and the add-ons attach to
				// result's id.
				var result=new IfcBuilding(target, new IfcId(target.MaxIfcId()+1), newGuid, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newLongName_8, this.CompositionType, this.ElevationOfRefHeight, this.ElevationOfTerrain, newBuildingAddress_12, contentHash);
				result.AddToDatabase();
				map.Add(this.IfcId, result.IfcId);

				// Only add-ons listed under this object's id, and still present in the source
				// database, are copied.
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns!=null)
				{
					foreach(var item in addOns.Select(id => this.Database.GetObject(id)).Where(x => x!=null))
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// This method does nothing for this type, and AddOnTo below returns no ids either.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Guid and owner history are compared first as a quick reject. Only when both match is the
		/// full field comparison in SameContent run.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item!=null)
			{
				if (item is IfcBuilding o)
				{
					if (this.GlobalId==o.GlobalId && this.OwnerHistory==o.OwnerHistory) // Fast detection
					{
						return this.SameContent(item);
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Each content field is compared with Entry equality, without following references into
		/// either database.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item!=null)
			{
				if (item is IfcBuilding o)
				{
					if (this.Name==o.Name && this.Description==o.Description && this.ObjectType==o.ObjectType && this.ObjectPlacement==o.ObjectPlacement && this.Representation==o.Representation && this.LongName==o.LongName && this.CompositionType==o.CompositionType && this.ElevationOfRefHeight==o.ElevationOfRefHeight && this.ElevationOfTerrain==o.ElevationOfTerrain && this.BuildingAddress==o.BuildingAddress)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// The CRC covers the content fields in a fixed order, so objects that differ only in guid
		/// or owner history hash alike. The enum adds its data-flag byte, plus its value byte only
		/// when present, so a null enum hashes differently from any set value.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<double> elevationOfRefHeight_10, Entry<double> elevationOfTerrain_11, Entry<IfcId> buildingAddress_12)
		{
			var crc=new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(longName_8);
			crc.Add((byte)compositionType_9.Data);
			if(compositionType_9.Data==DataEntry.Value)
			{
				crc.Add((byte)compositionType_9.Value);
			}
			crc.Add(elevationOfRefHeight_10);
			crc.Add(elevationOfTerrain_11);
			crc.Add(buildingAddress_12);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike the content hash, references are followed through AddDeepHash, so equal
		/// structures in different databases can hash alike. The enum and elevations are added
		/// directly.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc=new Crc32();
			crc.AddDeepHash(Database, this.Name, addOns);
			crc.AddDeepHash(Database, this.Description, addOns);
			crc.AddDeepHash(Database, this.ObjectType, addOns);
			crc.AddDeepHash(Database, this.ObjectPlacement, addOns);
			crc.AddDeepHash(Database, this.Representation, addOns);
			crc.AddDeepHash(Database, this.LongName, addOns);
			crc.Add((byte)this.CompositionType.Data);
			if(this.CompositionType.Data==DataEntry.Value)
			{
				crc.Add((byte)this.CompositionType.Value);
			}
			crc.Add(this.ElevationOfRefHeight);
			crc.Add(this.ElevationOfTerrain);
			crc.AddDeepHash(Database, this.BuildingAddress, addOns);
			List<IfcId> addOnsList;
			// The add-ons under this id are hashed as a set. A missing entry, or a null
			// dictionary, is hashed as a null list so the hash is still defined.
			if (addOns!=null && addOns.TryGetValue(this.IfcId, out addOnsList))
			{
				crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnsList, addOns, true));
			}
			else
			{
				crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, (List<IfcId>)null, addOns, true));
			}
			return crc.Inverse;
		}
		/// <summary>
		/// Fields are checked in the same order as DeepHash. References are followed into each
		/// side's own database, and the enum and elevations are compared directly. The method
		/// returns false at the first mismatch, then requires the add-on sets under both ids to
		/// match, treating an absent entry as null.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item==null)
			{
				return false;
			}
			var o=item as IfcBuilding;
			if (o==null)
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, o.Database, o.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, o.Database, o.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, o.Database, o.Representation, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, this.LongName, thisAddOns, o.Database, o.LongName, itemAddOns))
			{
				return false;
			}
			if (this.CompositionType!=o.CompositionType)
			{
				return false;
			}
			if (this.ElevationOfRefHeight!=o.ElevationOfRefHeight)
			{
				return false;
			}
			if (this.ElevationOfTerrain!=o.ElevationOfTerrain)
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(this.Database, this.BuildingAddress, thisAddOns, o.Database, o.BuildingAddress, itemAddOns))
			{
				return false;
			}
			List<IfcId> thisAddOnsList;
			List<IfcId> itemAddOnsList;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, (thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out thisAddOnsList))?thisAddOnsList:null, thisAddOns, o.Database, (itemAddOns!=null && itemAddOns.TryGetValue(o.IfcId, out itemAddOnsList))?itemAddOnsList:null, itemAddOns, true);
		}
		#endregion

	}
}
