/*
 * Holds one IFCSTRUCTURALPOINTACTION record of an IfcDatabase; all of its attribute values are
 * passed to and kept by the IfcStructuralAction base. The public constructor computes a CRC32 of
 * every attribute except GlobalId and OwnerHistory, hands it down through the private constructor,
 * and then registers the object with AddToDatabase. New objects come from Spawn, from the string
 * importer, which logs bad attributes and replaces them with unset entries, or from AddCopyTo,
 * which rebuilds the record in another database with remapped ids. SameData and SameContent
 * compare stored ids directly, while DeepHash and DeepEquals follow references through the
 * database and also take in the add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2
{
   public sealed class IfcStructuralPointAction : IfcStructuralAction
   {
      public override IfcClassId ClassId() { return IfcClassId.IfcStructuralPointAction; }

      /// <summary>
      /// Registering happens only here, after the whole constructor chain has stored every field.
      /// The content hash covers attributes 3 to 10, so two records that differ only in GlobalId or
      /// OwnerHistory get the same hash.
      /// </summary>
      public IfcStructuralPointAction(IfcDatabase database, IfcId id,
	      QGuid globalId_1, 
	      Entry<IfcId> ownerHistory_2, 
	      Entry<IfcId> name_3, 
	      Entry<IfcId> description_4, 
	      Entry<IfcId> objectType_5, 
	      Entry<IfcId> objectPlacement_6, 
	      Entry<IfcId> representation_7, 
	      Entry<IfcId> appliedLoad_8, 
	      Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, 
	      Entry<bool> destabilizingLoad_10) 
	      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10))
      {
         AddToDatabase();
      }

      /// <summary>
      /// Lets the hash be computed once, in the constructor initializer, before the base
      /// constructor runs. This constructor does not call AddToDatabase itself.
      /// </summary>
      private 	IfcStructuralPointAction(IfcDatabase database, IfcId id,
	      QGuid globalId_1, 
	      Entry<IfcId> ownerHistory_2, 
	      Entry<IfcId> name_3, 
	      Entry<IfcId> description_4, 
	      Entry<IfcId> objectType_5, 
	      Entry<IfcId> objectPlacement_6, 
	      Entry<IfcId> representation_7, 
	      Entry<IfcId> appliedLoad_8, 
	      Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, 
	      Entry<bool> destabilizingLoad_10, 
	      uint contentHash) 
	      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, contentHash)
      {
      }

      /// <summary>
      /// Allocates the next free id, so if MaxIfcId is 41 the new action gets 42. A guid that is
      /// already known throws before any object is built.
      /// </summary>
      public static IfcStructuralPointAction Spawn(IfcDatabase db,  QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10)
      {
         if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcStructuralPointAction.Spawn : database already contains guid " + globalId_1.IfcGuid);
		 
         return new IfcStructuralPointAction(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10);
      }

      /// <summary>Constructor that can detect errors. Normal constructor assumed specification by code being followed.</summary>
      public static (bool, IfcBase) TryStructuralPointActionFromIfcString(
	      IfcDatabase database, 
	      IfcId id, 
	      QGuid globalId_1, 
	      List<string> data)
      {
	      // ok becomes false if any attribute fails to parse, but each failure still leaves a
	      // usable value, an entry marked Null. The caller therefore always gets an instance along
	      // with the flag. data[0] is never read here because the GlobalId arrives already parsed
	      // as globalId_1. Items missing from the end of a short list are parsed as the text "$".
	      var ok = true;
	      string str;
	      str = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      str = 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> appliedLoad_8)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
	      // For the enum, the fallback pairs DataEntry.Null with IfcGlobalOrLocalEnum.NULL, so
	      // both the flag and the value read as unset.
	      str = 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcGlobalOrLocalEnum> from " + str); globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);}
	      // The bool fallback stores default(bool), which is false, under a Null flag.
	      str = 9 < data.Count ? data[9] : "$"; if (!ImportIO.TryFromIfcString(str, out Entry<bool> destabilizingLoad_10)) { ok = false;  Messages.Handle(Messages.Type.Error, "IfcStructuralPointAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + str); destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, default);}

		// This goes through the public constructor, so the object is hashed and added to the
		// database even when ok is false.
		return (ok, new IfcStructuralPointAction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10));
	  }
		
		/// <summary>
		/// Fields are written in the same order the importer reads data[1] to data[9]. Name,
		/// Description and ObjectType go through SelectToIfcString together with the database,
		/// while the other references are written with plain ToIfcString.
		/// </summary>
		public override string ToString()	
		=> ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALPOINTACTION("+global::ImportIO.ToIfcString(GlobalId)
			+ "," + ImportIO.ToIfcString(OwnerHistory)
			+ "," + ImportIO.SelectToIfcString(Name, Database)
			+ "," + ImportIO.SelectToIfcString(Description, Database)
			+ "," + ImportIO.SelectToIfcString(ObjectType, Database)
			+ "," + ImportIO.ToIfcString(ObjectPlacement)
			+ "," + ImportIO.ToIfcString(Representation)
			+ "," + ImportIO.ToIfcString(AppliedLoad)
			+ "," + ImportIO.ToIfcString(GlobalOrLocal)
			+ "," + ImportIO.ToIfcString(DestabilizingLoad) + ");";
			
		/// <summary>
		/// The class adds no referenced ids beyond those the base yields.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every id-bearing attribute and the object's own id are translated through map. GlobalId,
		/// GlobalOrLocal and DestabilizingLoad are carried over unchanged. The new object registers
		/// itself in other through the public constructor, so it is not returned. Unlike Spawn,
		/// this method does not check whether the guid already exists in other.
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
			var appliedLoadCopy = AppliedLoad.IfcIdCopy(map);

			new IfcStructuralPointAction(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, appliedLoadCopy, GlobalOrLocal, DestabilizingLoad);
		}

		/// <summary>
		/// Matches only when the identity fields (GlobalId and OwnerHistory) and all content fields
		/// are equal.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcStructuralPointAction x)) return false;

			return GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);
		}
		
		/// <summary>
		/// Compares ids rather than the objects they point at. Two actions that refer to separate
		/// but identical entities therefore differ here; DeepEquals handles that case.
		/// </summary>
		public override bool SameContent(IIfcBase item) 
		{
			if (item == null) return false;
			if (!(item is IfcStructuralPointAction x)) return false;

			return Name == x.Name
				&& Description == x.Description
				&& ObjectType == x.ObjectType
				&& ObjectPlacement == x.ObjectPlacement
				&& Representation == x.Representation
				&& AppliedLoad == x.AppliedLoad
				&& GlobalOrLocal == x.GlobalOrLocal
				&& DestabilizingLoad == x.DestabilizingLoad;
		}

		/// <summary>
		/// Feeds each entry to the CRC in attribute order, so reordering these calls changes every
		/// stored hash. For the enum, the Data flag is added first and the value only when the flag
		/// is Value. An unset enum therefore hashes the same whatever value it holds.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10)
		{
			var c = new Crc32();
			c.Add(name_3);
			c.Add(description_4);
			c.Add(objectType_5);
			c.Add(objectPlacement_6);
			c.Add(representation_7);
			c.Add(appliedLoad_8);
			c.Add((byte)globalOrLocal_9.Data);
			if (globalOrLocal_9.Data == DataEntry.Value)
				c.Add((byte)globalOrLocal_9.Value);
			c.Add(destabilizingLoad_10);

			return c.Inverse;
		}

		/// <summary>
		/// Returns an empty sequence, so this record is never attached as an add-on to another
		/// entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}


      /// <summary>
      /// Hashes each reference through AddDeepHash with the database, so the hash follows what is
      /// referenced rather than the raw ids. GlobalId and OwnerHistory are left out, and
      /// callAsAddOn is not read. Last, the add-on list stored under this IfcId is folded in; when
      /// there is no map or no entry, null is passed.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var c = new Crc32();
         c.AddDeepHash(Database, Name, addOns);
         c.AddDeepHash(Database, Description, addOns);
         c.AddDeepHash(Database, ObjectType, addOns);
         c.AddDeepHash(Database, ObjectPlacement, addOns);
         c.AddDeepHash(Database, Representation, addOns);
         c.AddDeepHash(Database, AppliedLoad, addOns);
         c.Add((byte)GlobalOrLocal.Data);
         if (GlobalOrLocal.Data == DataEntry.Value) c.Add((byte)GlobalOrLocal.Value);
         c.Add(DestabilizingLoad);
         var addOnList = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
         c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));

         return c.Inverse;
      }

      /// <summary>
      /// Checks the fields in the same order as DeepHash and returns at the first mismatch. Each
      /// side's references are resolved against its own Database, so objects in two different
      /// databases can be compared. The enum and bool entries are compared directly. The result
      /// then depends on the two add-on lists, each looked up under its own object's IfcId.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if (item == null) return false;
         if (!(item is IfcStructuralPointAction x)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
         if (!ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, x.Database, x.AppliedLoad, itemAddOns)) return false;
         if (GlobalOrLocal != x.GlobalOrLocal) return false;
         if (DestabilizingLoad != x.DestabilizingLoad) return false;
         var addOnList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
         var xaddOnList = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> xlist)) ? xlist : null;
         return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnList, thisAddOns, x.Database, xaddOnList, itemAddOns, true);
      }
   }
}
