/*
 * Represents one flow-fitting entity held in an IfcDatabase and carries it through creation,
 * parsing, writing, copying and comparison. New instances come from Spawn, which picks the next
 * free id, or from TryFlowFittingFromIfcString, which parses positional string fields; both end in
 * the public constructor, which hashes six attributes and then calls AddToDatabase. ToString
 * writes the fields back out in the same positional order the parser reads. SameData adds GlobalId
 * and OwnerHistory to SameContent's attribute-by-attribute check, while DeepHash and DeepEquals
 * follow referenced entities and add-on lists through the database.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;




namespace NotIfc.Ifc4x3Add2
{
	public class IfcFlowFitting : IfcDistributionFlowElement
	{
		/// <summary>
		/// SameContent and DeepEquals reject any object whose ClassId is not IfcFlowFitting, so a
		/// subclass that overrides this is never equal to a plain fitting.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcFlowFitting;
		}
			
		/// <summary>
		/// The hash of Name through Tag is computed while the constructor arguments are evaluated,
		/// before the base chain runs, and it leaves GlobalId and OwnerHistory out. Only this
		/// constructor calls AddToDatabase; the protected one takes a ready hash and does not.
		/// </summary>
		public IfcFlowFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
		{
			AddToDatabase();
		}
			
		protected IfcFlowFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
			:
			base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			
		}
		
		/// <summary>
		/// Throws when the GUID is already mapped to an id; otherwise the new id is one past
		/// MaxIfcId, so a database whose largest id is 41 gives 42.
		/// </summary>
		public static IfcFlowFitting Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcFlowFitting.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			return new IfcFlowFitting(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);	
		}

		/// <summary>
		/// Reads positions 1 to 7 of data. The GlobalId at position 0 arrives already parsed as
		/// globalId_1, and positions past the end of the list read as "$". A failed field logs an
		/// error, gets a null entry and clears success, but parsing continues and the entity is
		/// built anyway, so callers must check the flag.
		/// </summary>
		public static (bool, IfcBase) TryFlowFittingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string currentValue;
			
			
			
			currentValue = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				name_3 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				description_4 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				objectType_5 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 6 < data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				representation_7 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			currentValue = 7 < data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(currentValue, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error,"IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentValue);
				tag_8 = new Entry<IfcId>(DataEntry.Null ,NotIfc.IfcId.Null);
			}
			
			
			return (success, new IfcFlowFitting(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
		}
		
		/// <summary>
		/// Writes one line: the id, "= IFCFLOWFITTING(", then GlobalId and the seven attributes
		/// separated by commas in the order the parser reads them, and finally ");". Name,
		/// Description, ObjectType and Tag go through SelectToIfcString with Database, while
		/// OwnerHistory, ObjectPlacement and Representation are written directly.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(this.IfcId) +
				"= IFCFLOWFITTING(" +
		
				global::ImportIO.ToIfcString(GlobalId) +","+
			
				ImportIO.ToIfcString(OwnerHistory) +","+
			
				ImportIO.SelectToIfcString(Name, Database) +","+
			
				ImportIO.SelectToIfcString(Description, Database) +","+
			
				ImportIO.SelectToIfcString(ObjectType, Database) +","+
			
				ImportIO.ToIfcString(ObjectPlacement) +","+
			
				ImportIO.ToIfcString(Representation) +","+
			
				ImportIO.SelectToIfcString(Tag, Database) +
			");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		
		/// <summary>
		/// Translates this entity's id and every reference through map and reuses GlobalId
		/// unchanged. The public constructor builds the copy in other, rehashing the translated
		/// entries and registering the result; nothing is returned.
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

			new IfcFlowFitting(other, myCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, tagCopy);
		}
		
		/// <summary>
		/// GlobalId and OwnerHistory must match before SameContent checks the rest.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcFlowFitting))
			{
				return false;
			}
			var casted = (IfcFlowFitting)item;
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
		/// Compares the hashed attributes entry by entry with != and does not follow references;
		/// DeepEquals does that.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcFlowFitting))
			{
				return false;
			}
			var casted = (IfcFlowFitting)item;
			// The is test also admits subclasses, so the exact class id is checked here.
			if(IfcClassId.IfcFlowFitting != casted.ClassId())
			{
				return false;
			}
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
			return true;
		}
		
		/// <summary>
		/// Computes a CRC-32 over the same six attributes that SameContent compares, in a fixed
		/// order. Changing the order or the set of fields changes every hash, and the two methods
		/// must stay in step so that equal content hashes alike.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(tag_8);
			
			return (uint)crc32.Inverse;
		}

		
		/// <summary>
		/// A fitting attaches to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes what each attribute refers to, resolved through Database and addOns, rather than
		/// the raw ids, and leaves GlobalId and OwnerHistory out as ComputeContentHash does. Last,
		/// it folds in the DeepHashExpressSet result for the add-on list stored under this entity's
		/// id. That list is null when addOns is null or holds no entry for the id.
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
			

			var aa = (addOns != null && addOns.TryGetValue(IfcId, out var rr)) ? rr : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, aa, addOns, true));
			
			return (uint)crc32.Inverse;		
		}
		
		/// <summary>
		/// Checks the attributes in DeepHash order and returns false at the first mismatch,
		/// following each object's references in its own database and add-on map. It then compares
		/// the add-on lists looked up for each object's id, with null standing for an absent list.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			
			if (!(item is IfcFlowFitting))
			{
				return false;
			}
			var casted = (IfcFlowFitting)item;

			if(IfcClassId.IfcFlowFitting != casted.ClassId())
			{
				return false;
			}
			
			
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
			

			var aa = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var rr)) ? rr : null;
			var bb = (itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out var ss)) ? ss : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, aa, thisAddOns, casted.Database, bb, itemAddOns, true);
		}
		
	}
}
