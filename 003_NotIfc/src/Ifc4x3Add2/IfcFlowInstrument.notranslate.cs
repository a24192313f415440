/*
 * Represents a flow-instrument entity in an IfcDatabase: the inherited distribution-element
 * attributes plus a PredefinedType enum entry stored on this class. Instances come from Spawn,
 * which takes the next free id, or from TryFlowInstrumentFromIfcString, which parses positional
 * string fields; both go through the public constructor, which hashes the content and calls
 * AddToDatabase. ToString writes the fields back in parse order, and PredefinedType takes part in
 * every hash and comparison alongside the inherited attributes.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcFlowInstrument : IfcDistributionControlElement
	{
		/// <summary>
		/// Set once in the private constructor. It holds an enum value rather than an id, so every
		/// comparison, DeepEquals included, uses != on it directly instead of following a
		/// reference.
		/// </summary>
		public readonly Entry<IfcFlowInstrumentTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcFlowInstrument;
		}
			
		/// <summary>
		/// Hashes Name through Tag plus PredefinedType before the base chain runs, and leaves
		/// GlobalId and OwnerHistory out of the hash. AddToDatabase runs only after the private
		/// constructor has assigned PredefinedType.
		/// </summary>
		public IfcFlowInstrument(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFlowInstrumentTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}
			
		/// <summary>
		/// Private and the class is sealed, so nothing else can chain to it: every instance passes
		/// through the public constructor and gets registered.
		/// </summary>
		private IfcFlowInstrument(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFlowInstrumentTypeEnum> predefinedType_9, uint contentHash)
			:
			base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		
		/// <summary>
		/// Throws when the database already maps globalId_1 to an id; otherwise the new id is one
		/// past MaxIfcId, so a largest id of 41 gives 42.
		/// </summary>
		public static IfcFlowInstrument Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFlowInstrumentTypeEnum> predefinedType_9)
		{
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcFlowInstrument.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			return new IfcFlowInstrument(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);	
		}

		/// <summary>
		/// Reads positions 1 to 8 of data. The GlobalId at position 0 arrives already parsed as
		/// globalId_1, and missing positions read as "$". A failed field logs an error naming the
		/// entity id, gets a null entry and clears success, yet the remaining fields are still
		/// parsed.
		/// </summary>
		public static (bool, IfcBase) TryFlowInstrumentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string currentValue;
			
			
			
			currentValue = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowInstrument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowInstrument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				name_3 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowInstrument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				description_4 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowInstrument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				objectType_5 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowInstrument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 6 < data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowInstrument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				representation_7 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 7 < data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowInstrument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				tag_8 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			// Position 8 holds PredefinedType, which is parsed as an enum entry rather than as an
			// id reference.
			currentValue = 8 < data.Count ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcFlowInstrumentTypeEnum> predefinedType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowInstrument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcFlowInstrumentTypeEnum> from " + currentValue);
				predefinedType_9 = new Entry<IfcFlowInstrumentTypeEnum>(DataEntry.Null ,Ifc4x3Add2.IfcFlowInstrumentTypeEnum.NULL);
			}
			// The entity is constructed and registered even when success is false, so callers must
			// check the flag and not rely on the returned object.
			return (success, new IfcFlowInstrument(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		
		/// <summary>
		/// Writes one line in parse order: the id, "= IFCFLOWINSTRUMENT(", GlobalId, the seven
		/// inherited attributes and PredefinedType, then ");". Name, Description, ObjectType and
		/// Tag go through SelectToIfcString with Database.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(this.IfcId) +
				"= IFCFLOWINSTRUMENT(" +
		
				global::ImportIO.ToIfcString(GlobalId) +","+
			
				ImportIO.ToIfcString(OwnerHistory) +","+
			
				ImportIO.SelectToIfcString(Name, Database) +","+
			
				ImportIO.SelectToIfcString(Description, Database) +","+
			
				ImportIO.SelectToIfcString(ObjectType, Database) +","+
			
				ImportIO.ToIfcString(ObjectPlacement) +","+
			
				ImportIO.ToIfcString(Representation) +","+
			
				ImportIO.SelectToIfcString(Tag, Database) +","+
			
				ImportIO.ToIfcString(PredefinedType) +
			");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		
		/// <summary>
		/// Translates this entity's id and every reference through map and keeps GlobalId.
		/// PredefinedType is passed on unchanged because it holds no id. The public constructor
		/// builds and registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var myCopy = this.IfcId.IfcIdCopy(map);

			var ownerHistoryCopy = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var nameCopy = ImportExtensions.IfcIdCopy(Name, map);
			var descriptionCopy = ImportExtensions.IfcIdCopy(Description, map);
			var objectTypeCopy = ImportExtensions.IfcIdCopy(ObjectType, map);
			var objectPlacementCopy = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var representationCopy = ImportExtensions.IfcIdCopy(Representation, map);
			var tagCopy = ImportExtensions.IfcIdCopy(Tag, map);

			new IfcFlowInstrument(other, myCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, tagCopy, PredefinedType);
		}
		
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcFlowInstrument))
			{
				return false;
			}
			var casted = (IfcFlowInstrument)item;
			if (GlobalId != casted.GlobalId)
			{
				return false;
			}
			if (OwnerHistory != casted.OwnerHistory)
			{
				return false;
			}
			return SameContent(casted);
		}

		/// <summary>
		/// No class-id check is needed here: IfcFlowInstrument is sealed, so passing the is test
		/// means the exact type. Compares the six inherited attributes and PredefinedType directly,
		/// leaving out GlobalId and OwnerHistory as ComputeContentHash does.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcFlowInstrument))
			{
				return false;
			}
			var casted = (IfcFlowInstrument)item;
			if (base.Name != casted.Name)
			{
				return false;
			}
			if (base.Description != casted.Description)
			{
				return false;
			}
			if (base.ObjectType != casted.ObjectType)
			{
				return false;
			}
			if (base.ObjectPlacement != casted.ObjectPlacement)
			{
				return false;
			}
			if (base.Representation != casted.Representation)
			{
				return false;
			}
			if (base.Tag != casted.Tag)
			{
				return false;
			}
			if (PredefinedType != casted.PredefinedType)
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Computes a CRC-32 over the six reference entries in a fixed order, then adds
		/// PredefinedType in two parts. The Data state byte always goes in, and the enum value byte
		/// goes in only when the state is Value. A null entry therefore contributes just its state
		/// byte, whatever Value it carries.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFlowInstrumentTypeEnum> predefinedType_9)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(tag_8);
			crc32.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte)(predefinedType_9.Value));
			return (uint)crc32.Inverse;
		}

		
		/// <summary>
		/// A flow instrument attaches to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows each reference through Database and addOns, then adds PredefinedType in the same
		/// two-part form as ComputeContentHash. Last, it folds in the DeepHashExpressSet result for
		/// the add-on list under this id, which is null when addOns is null or has no entry.
		/// GlobalId and OwnerHistory are not hashed.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			
			crc32.AddDeepHash(Database, Name, addOns);
			
			crc32.AddDeepHash(Database, Description, addOns);
			
			crc32.AddDeepHash(Database, ObjectType, addOns);
			
			crc32.AddDeepHash(Database, ObjectPlacement, addOns);
			
			crc32.AddDeepHash(Database, Representation, addOns);
			
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);

			var aa = (addOns != null && addOns.TryGetValue(IfcId, out var rr)) ? rr : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, aa, addOns, true));
			
			return (uint)crc32.Inverse;		
		}
		
		/// <summary>
		/// Checks fields in DeepHash order and stops at the first mismatch. Referenced entities are
		/// compared across the two databases and add-on maps, and PredefinedType is compared
		/// directly. Finally the add-on lists found for each object's id are compared, with null
		/// standing for an absent list.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			
			if (!(item is IfcFlowInstrument))
			{
				return false;
			}
			var casted = (IfcFlowInstrument)item;
			
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, casted.Database, casted.Name, itemAddOns))
			{
				return false;
			}
			
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, casted.Database, casted.Description, itemAddOns))
			{
				return false;
			}
			
			if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, casted.Database, casted.ObjectType, itemAddOns))
			{
				return false;
			}
			
			if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, casted.Database, casted.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			
			if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, casted.Database, casted.Representation, itemAddOns))
			{
				return false;
			}
			
			if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, casted.Database, casted.Tag, itemAddOns))
			{
				return false;
			}
			if(PredefinedType != casted.PredefinedType)
			{
				return false;
			}

			var aa = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var rr)) ? rr : null;
			var bb = (itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out var ss)) ? ss : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, aa, thisAddOns, casted.Database, bb, itemAddOns, true);
		}
		
	}
}
