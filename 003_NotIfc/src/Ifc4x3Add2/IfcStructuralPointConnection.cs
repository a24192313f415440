/*
 * Holds one IFCSTRUCTURALPOINTCONNECTION record of an IfcDatabase. It keeps
 * ConditionCoordinateSystem itself and passes the other attributes to the IfcStructuralConnection
 * base. The public constructor computes a CRC32 of every attribute except GlobalId and
 * OwnerHistory, passes it down through the private constructor, and registers the object
 * afterwards. Objects come from Spawn, from the tolerant string importer, or from AddCopyTo into
 * another database. Shallow comparison looks at stored ids; DeepHash and DeepEquals follow
 * references and add-on lists. ReferencedIfcIds adds the coordinate system to the base's ids
 * whenever it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2
{
   public sealed class IfcStructuralPointConnection : IfcStructuralConnection
   {
      /// <summary>
      /// This is the only attribute added over the base. It is a reference entry set once, in the
      /// private constructor, and the trailing note names the type it is meant to point at.
      /// </summary>
      public readonly Entry<IfcId> ConditionCoordinateSystem;	// IfcAxis2Placement
	  
      public override IfcClassId ClassId() { return IfcClassId.IfcStructuralPointConnection; }

      /// <summary>
      /// The object is registered here, after the private constructor has assigned
      /// ConditionCoordinateSystem, so the object is complete when it enters the database.
      /// </summary>
      public IfcStructuralPointConnection(IfcDatabase database, IfcId id,
	      QGuid globalId_1, 
	      Entry<IfcId> ownerHistory_2, 
	      Entry<IfcId> name_3, 
	      Entry<IfcId> description_4, 
	      Entry<IfcId> objectType_5, 
	      Entry<IfcId> objectPlacement_6, 
	      Entry<IfcId> representation_7, 
	      Entry<IfcId> appliedCondition_8, 
	      Entry<IfcId> conditionCoordinateSystem_9) 
	      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, conditionCoordinateSystem_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, conditionCoordinateSystem_9))
      {
         AddToDatabase();
      }

      /// <summary>
      /// The first eight attributes and the hash go to the base. Attribute 9 is kept in the field
      /// here. This constructor does not call AddToDatabase itself.
      /// </summary>
      private 	IfcStructuralPointConnection(IfcDatabase database, IfcId id,
	      QGuid globalId_1, 
	      Entry<IfcId> ownerHistory_2, 
	      Entry<IfcId> name_3, 
	      Entry<IfcId> description_4, 
	      Entry<IfcId> objectType_5, 
	      Entry<IfcId> objectPlacement_6, 
	      Entry<IfcId> representation_7, 
	      Entry<IfcId> appliedCondition_8, 
	      Entry<IfcId> conditionCoordinateSystem_9, 
	      uint contentHash) 
	      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, contentHash)
      {
			ConditionCoordinateSystem = conditionCoordinateSystem_9;
	  }

      /// <summary>
      /// The new object gets MaxIfcId plus one; with a maximum of 7 it becomes 8. A guid already
      /// present in the database throws first.
      /// </summary>
      public static IfcStructuralPointConnection Spawn(IfcDatabase db,  QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8, Entry<IfcId> conditionCoordinateSystem_9)
      {
         if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcStructuralPointConnection.Spawn : database already contains guid " + globalId_1.IfcGuid);
		 
         return new IfcStructuralPointConnection(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, conditionCoordinateSystem_9);
      }

      /// <summary>Constructor that can detect errors. Normal constructor assumed specification by code being followed.</summary>
      public static (bool, IfcBase) TryStructuralPointConnectionFromIfcString(
	      IfcDatabase database, 
	      IfcId id, 
	      QGuid globalId_1, 
	      List<string> data)
      {
	      // Each attribute that fails to parse clears ok, logs an error naming this id, and is
	      // replaced by a Null entry holding IfcId.Null. Parsing then continues with the next
	      // attribute, so one bad item does not hide later ones. A list of Count 8 leaves the
	      // coordinate system parsed from "$".
	      var ok = true;
	      string str;
	      str = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> appliedCondition_8)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); appliedCondition_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> conditionCoordinateSystem_9)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); conditionCoordinateSystem_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}

		// The object is built, hashed and added to the database whether or not ok is true.
		return (ok, new IfcStructuralPointConnection(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, conditionCoordinateSystem_9));
	  }
		
		/// <summary>
		/// The output order matches the importer's data indices 1 to 8 followed by the coordinate
		/// system. Name, Description and ObjectType use SelectToIfcString with the database.
		/// </summary>
		public override string ToString()	
		=> ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALPOINTCONNECTION("+global::ImportIO.ToIfcString(GlobalId)
			+ "," + ImportIO.ToIfcString(OwnerHistory)
			+ "," + ImportIO.SelectToIfcString(Name, Database)
			+ "," + ImportIO.SelectToIfcString(Description, Database)
			+ "," + ImportIO.SelectToIfcString(ObjectType, Database)
			+ "," + ImportIO.ToIfcString(ObjectPlacement)
			+ "," + ImportIO.ToIfcString(Representation)
			+ "," + ImportIO.ToIfcString(AppliedCondition)
			+ "," + ImportIO.ToIfcString(ConditionCoordinateSystem) + ");";
			
		/// <summary>
		/// Yields the base's ids first, then the coordinate system's id only if the entry holds a
		/// value and that id is not null. A set entry holding IfcId.Null adds nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var iterator in base.ReferencedIfcIds()) yield return iterator;
			
			if (ConditionCoordinateSystem.Data == DataEntry.Value) { var u = ConditionCoordinateSystem.Value; if (! u.IsNull) yield return ConditionCoordinateSystem.Value; }

		}

		/// <summary>
		/// All references, the coordinate system among them, and the object's own id are remapped
		/// through map, while GlobalId is kept. The copy registers itself in other via the public
		/// constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var idCopy = IfcId.IfcIdCopy(map);
			var ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
			var nameCopy = Name.IfcIdCopy(map);
			var descriptionCopy = Description.IfcIdCopy(map);
			var objectTypeCopy = ObjectType.IfcIdCopy(map);
			var objectPlacementCopy = ObjectPlacement.IfcIdCopy(map);
			var representationCopy = Representation.IfcIdCopy(map);
			var appliedConditionCopy = AppliedCondition.IfcIdCopy(map);
			var conditionCoordinateSystemCopy = ConditionCoordinateSystem.IfcIdCopy(map);

			new IfcStructuralPointConnection(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, appliedConditionCopy, conditionCoordinateSystemCopy);
		}

		/// <summary>
		/// Adds the GlobalId and OwnerHistory checks on top of SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcStructuralPointConnection x)) return false;

			return GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);
		}
		
		/// <summary>
		/// Compares the raw stored entries, so equal-looking targets behind different ids do not
		/// match.
		/// </summary>
		public override bool SameContent(IIfcBase item) 
		{
			if (item == null) return false;
			if (!(item is IfcStructuralPointConnection x)) return false;

			return Name == x.Name
				&& Description == x.Description
				&& ObjectType == x.ObjectType
				&& ObjectPlacement == x.ObjectPlacement
				&& Representation == x.Representation
				&& AppliedCondition == x.AppliedCondition
				&& ConditionCoordinateSystem == x.ConditionCoordinateSystem;
		}

		/// <summary>
		/// Adds the seven reference entries in attribute order. Changing that order changes the
		/// hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8, Entry<IfcId> conditionCoordinateSystem_9)
		{
			var c = new Crc32();
			c.Add(name_3);
			c.Add(description_4);
			c.Add(objectType_5);
			c.Add(objectPlacement_6);
			c.Add(representation_7);
			c.Add(appliedCondition_8);
			c.Add(conditionCoordinateSystem_9);

			return c.Inverse;
		}
				
		/// <summary>
		/// The connection is never attached as an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}


      /// <summary>
      /// Each reference, the coordinate system included, is hashed by what it leads to through
      /// AddDeepHash rather than by its id. GlobalId and OwnerHistory are left out. The add-on set
      /// stored under this IfcId is folded in last, or null when there is none.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var c = new Crc32();
         c.AddDeepHash(Database, Name, addOns);
         c.AddDeepHash(Database, Description, addOns);
         c.AddDeepHash(Database, ObjectType, addOns);
         c.AddDeepHash(Database, ObjectPlacement, addOns);
         c.AddDeepHash(Database, Representation, addOns);
         c.AddDeepHash(Database, AppliedCondition, addOns);
         c.AddDeepHash(Database, ConditionCoordinateSystem, addOns);
         var addOnList = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
         c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));

         return c.Inverse;
      }

      /// <summary>
      /// Follows the same field order as DeepHash and returns false at the first reference that
      /// differs. Each side is resolved in its own database, and the add-on lists are looked up
      /// under each object's own IfcId before the two sets are compared.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if (item == null) return false;
         if (!(item is IfcStructuralPointConnection x)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, AppliedCondition, thisAddOns, x.Database, x.AppliedCondition, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ConditionCoordinateSystem, thisAddOns, x.Database, x.ConditionCoordinateSystem, itemAddOns)) return false;
         var addOnList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
         var xaddOnList = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> xlist)) ? xlist : null;
         return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnList, thisAddOns, x.Database, xaddOnList, itemAddOns, true);
      }
   }
}
