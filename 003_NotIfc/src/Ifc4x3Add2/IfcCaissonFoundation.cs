using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;
using NotIfc;

#pragma warning disable IDE1006 // Naming Styles

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Entity IfcCaissonFoundation definition.
	/// </summary>
	/// <param name="PredefinedType">Provides an indication of the predefined type as defined by the subtype of this IfcCaissonFoundation instance.</param>
	public sealed class IfcCaissonFoundation : IfcDeepFoundation
	{ /// <summary>
		/// Provides an indication of the predefined type as defined by the subtype of this IfcCaissonFoundation instance.
		/// </summary>
		public readonly Entry<IfcCaissonFoundationTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCaissonFoundation;
		}
#region Constructors
		/// <summary>
		/// The content hash covers every attribute except GlobalId and OwnerHistory. It has to
		/// exist before base construction because the base constructor takes it, which is why this
		/// chains to a private constructor.
		/// </summary>
		public IfcCaissonFoundation(IfcDatabase database, IfcId id,  Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCaissonFoundationTypeEnum> predefinedType_9) :
			this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			// Runs after the private constructor has set PredefinedType, so the database receives
			// a fully initialised object.
			AddToDatabase();
		}
		/// <summary>
		/// Does not register the object, so registration happens in the public constructor alone.
		/// </summary>
		private IfcCaissonFoundation(IfcDatabase database, IfcId id,  Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCaissonFoundationTypeEnum> predefinedType_9, uint contentHash) :
			base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			this.PredefinedType = predefinedType_9;
		}
		public static IfcCaissonFoundation Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCaissonFoundationTypeEnum> predefinedType_9)
		{
			// Spawn refuses a guid the database already maps to an id, so it never creates a
			// second object under that guid.
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcCaissonFoundation.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one above the current maximum, so a maximum of 41 gives the new object
			// 42.
			return new IfcCaissonFoundation(db, new IfcId(db.MaxIfcId() + 1),  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
#endregion
#region Import from IFC String

		/// <summary>
		/// data holds the attributes in file order. Index 0 is the GlobalId, which the caller has
		/// already parsed, so reading starts at 1. An index past the end reads as "$" instead of
		/// throwing.
		/// </summary>
		public static (bool, IfcBase) TryCaissonFoundationFromIfcString(IfcDatabase database, IfcId id,  Obtevia.QGuid globalId_1, 
			List<string> data)
		{
			bool ok = true;
			string item = 1 < data.Count ? data[1] : "$";
			// A parse failure is logged, replaced by a Null entry and clears ok. Parsing
			// continues, so every bad attribute is reported in one pass.
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectType_5))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectPlacement_6))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> representation_7))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> tag_8))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			item = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcCaissonFoundationTypeEnum> predefinedType_9))
			{
				ok = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCaissonFoundation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCaissonFoundationTypeEnum> from " + item);
				// The enum falls back to its NULL member under a Null data tag.
				predefinedType_9 = new Entry<IfcCaissonFoundationTypeEnum>(DataEntry.Null, IfcCaissonFoundationTypeEnum.NULL);
			}
			// The constructor registers the object in database, so it is added even when ok is
			// false.
			return (ok, new IfcCaissonFoundation(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
#endregion
#region ToString Support
		/// <summary>
		/// Attribute order matches the indices the parser reads, from 0 for GlobalId to 8 for
		/// PredefinedType. Name, Description, ObjectType and Tag are written through
		/// SelectToIfcString, which also takes Database.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCCAISSONFOUNDATION(" + 
			global::ImportIO.ToIfcString(GlobalId) +  "," 
				+ ImportIO.ToIfcString(OwnerHistory) +  "," 
				+ ImportIO.SelectToIfcString(Name, Database) +  "," 
				+ ImportIO.SelectToIfcString(Description, Database) +  "," 
				+ ImportIO.SelectToIfcString(ObjectType, Database) +  "," 
				+ ImportIO.ToIfcString(ObjectPlacement) +  "," 
				+ ImportIO.ToIfcString(Representation) +  "," 
				+ ImportIO.SelectToIfcString(Tag, Database) +  "," 
				+ ImportIO.ToIfcString(PredefinedType) +  ");";
		}
#endregion
#region ReferencedIfcIds Support
		/// <summary>
		/// PredefinedType is an enum and holds no ids, so the inherited references are all there
		/// are.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{{ 
				foreach (var v in base.ReferencedIfcIds()) yield return v;
			}
}
#endregion
#region AddCopyTo Support
		/// <summary>
		/// Every id-bearing attribute is translated through map. GlobalId and PredefinedType are
		/// carried over unchanged, so the copy in other keeps this guid. Constructing the copy
		/// registers it there.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			new IfcCaissonFoundation(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}
#endregion
#region SameData Content Support
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
            // GlobalId and OwnerHistory are compared only here. SameContent and the content hash
            // leave both out.
            if (item is IfcCaissonFoundation m && GlobalId == m.GlobalId && OwnerHistory == m.OwnerHistory)
            {
                return SameContent(m);
            }
            return false;
        }
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (item is IfcCaissonFoundation x)
            {
                return Name == x.Name 
				    && Description == x.Description 
				    && ObjectType == x.ObjectType 
				    && ObjectPlacement == x.ObjectPlacement 
				    && Representation == x.Representation 
				    && Tag == x.Tag
				    && PredefinedType == x.PredefinedType;  
			}
			return false;
		}
		/// <summary>
		/// Must cover exactly the attributes SameContent compares, so objects with equal content
		/// get equal hashes.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> objectType_5, 
			Entry<IfcId> objectPlacement_6, 
			Entry<IfcId> representation_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcCaissonFoundationTypeEnum> predefinedType_9 
			)
		{
			Crc32 result = new Crc32();
			ImportIO.Add(result, name_3);
			ImportIO.Add(result, description_4);
			ImportIO.Add(result, objectType_5);
			ImportIO.Add(result, objectPlacement_6);
			ImportIO.Add(result, representation_7);
			ImportIO.Add(result, tag_8);
			// The data tag goes in first and the enum byte only for a Value entry, so a Null entry
			// does not hash like a Value.
			result.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) result.Add((byte)predefinedType_9.Value);
			return result.Inverse;
		}
#endregion
#region AddOns
		/// <summary>
		/// Not an add-on to any entity, so nothing is listed.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{{ 
				foreach (var v in Enumerable.Empty<IfcId>()) yield return v;
			}
}
#endregion
		/// <summary>
		/// Unlike the content hash, this follows referenced ids through Database. Objects with
		/// different ids but equal referenced content therefore hash alike. Add-ons registered
		/// under this IfcId are folded in last as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
		{
			Crc32 result = new Crc32();
			result.AddDeepHash(Database, Name, addOns);
			result.AddDeepHash(Database, Description, addOns);
			result.AddDeepHash(Database, ObjectType, addOns);
			result.AddDeepHash(Database, ObjectPlacement, addOns);
			result.AddDeepHash(Database, Representation, addOns);
			result.AddDeepHash(Database, Tag, addOns);
			result.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) result.Add((byte)PredefinedType.Value);
			// A missing add-on map, or no entry for this id, passes null to DeepHashExpressSet.
			List<IfcId> addOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOn1) ? addOn1 : null;
			result.Add(Database.DeepHashExpressSet(addOn, addOns, true));
			return result.Inverse;
		}

		/// <summary>
		/// Checks the same attributes in the same order as DeepHash, so deeply equal objects hash
		/// equal. Each side resolves references in its own Database, so objects from two databases
		/// can compare equal.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
		{
			if (item == null) return false;
			if (!(item is Ifc4x3Add2.IfcCaissonFoundation i)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, i.Database, i.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
			if (PredefinedType != i.PredefinedType) return false;
			List<IfcId> addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOn1) ? addOn1 : null;
			// The other object's add-ons are looked up under its own IfcId in itemAddOns, not
			// under this object's id.
			List<IfcId> addOn2 = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> addOn3) ? addOn3 : null;
			if (!Database.DeepEqualsExpressSet(addOn, thisAddOns, i.Database, addOn2, itemAddOns, true)) return false;
			return true;
		}
	}
}
