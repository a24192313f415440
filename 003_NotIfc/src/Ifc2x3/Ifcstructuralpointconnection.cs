/*
 * Holds one IFC 2x3 structural point connection in an IfcDatabase; all seven of its attributes
 * after the guid are IfcId entries. Every instance is built through the public constructor, which
 * hashes every attribute except GlobalId and OwnerHistory and then calls AddToDatabase. Spawn,
 * TryStructuralPointConnectionFromIfcString and AddCopyTo all build through that constructor.
 * SameContent, ComputeContentHash, DeepHash and DeepEquals cover the same six attributes, and
 * ToString writes them back in the order the parser reads them.
 */
namespace NotIfc.Ifc2x3;

using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Runtime.CompilerServices;

public sealed class IfcStructuralPointConnection : IfcStructuralConnection {
	
	public override IfcClassId ClassId() { return IfcClassId.IfcStructuralPointConnection; }
	
	/// <summary>
	/// Computes the hash before chaining to the private constructor, so the base receives it and
	/// AddToDatabase runs afterwards on a fully built entity.
	/// </summary>
	public IfcStructuralPointConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8))
	{
		AddToDatabase();
	}
	
	IfcStructuralPointConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, contentHash)
	{
	}
	
	/// <summary>
	/// Throws when the guid is already known to the database; otherwise the id is MaxIfcId() + 1,
	/// for example 8 when the largest id is 7.
	/// </summary>
	public static IfcStructuralPointConnection Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
	{
		if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception($"IfcStructuralPointConnection.Spawn : database already contains guid {globalId_1.IfcGuid}");
		return new IfcStructuralPointConnection(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8);
	}
	
	/// <summary>
	/// Reads data[1] to data[7] in declaration order and skips data[0], because the guid has
	/// arrived as globalId_1. Missing positions become "$", so with 5 strings data[5] to data[7]
	/// are read as "$". Each failed field is logged with its raw text, replaced by a Null entry and
	/// clears the returned flag, yet the entity is still built and added.
	/// </summary>
	public static (bool, IfcBase) TryStructuralPointConnectionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
	{
		var o = true;
		var s0 = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> ownerHistory_2))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointConnection {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s0}");
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s1 = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> name_3))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointConnection {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s1}");
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s2 = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> description_4))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointConnection {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s2}");
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s3 = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(s3, out Entry<IfcId> objectType_5))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointConnection {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s3}");
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s4 = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(s4, out Entry<IfcId> objectPlacement_6))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointConnection {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s4}");
			objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s5 = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(s5, out Entry<IfcId> representation_7))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointConnection {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s5}");
			representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s6 = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(s6, out Entry<IfcId> appliedCondition_8))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointConnection {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s6}");
			appliedCondition_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		return (o, new IfcStructuralPointConnection(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8));
	}
	
	/// <summary>
	/// Name, Description and ObjectType are written through SelectToIfcString with the database and
	/// the rest in plain form, following the order the parser reads.
	/// </summary>
	public override string ToString()
	{
		return $"{ImportIO.ToIfcString(IfcId)}= IFCSTRUCTURALPOINTCONNECTION({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.ToIfcString(AppliedCondition)});";
	}
	
	/// <summary>
	/// Defers entirely to the base, since every attribute was passed to the base constructor.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds();
	}
	
	/// <summary>
	/// Every attribute is an IfcId entry, so all seven references and the entity's own id are
	/// renumbered through map, and only GlobalId is copied as it is. The copy is built in other
	/// through the public constructor, so it gets its own hash and its own AddToDatabase call.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		var i = SharedExtensions.IfcIdCopy(IfcId, map);
		var ownerHistory_2ia = ImportExtensions.IfcIdCopy(OwnerHistory, map);
		var name_3ia = ImportExtensions.IfcIdCopy(Name, map);
		var description_4ia = ImportExtensions.IfcIdCopy(Description, map);
		var objectType_5ia = ImportExtensions.IfcIdCopy(ObjectType, map);
		var objectPlacement_6ia = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
		var representation_7ia = ImportExtensions.IfcIdCopy(Representation, map);
		var appliedCondition_8ia = ImportExtensions.IfcIdCopy(AppliedCondition, map);
		var x = new IfcStructuralPointConnection(other, i, GlobalId, ownerHistory_2ia, name_3ia, description_4ia, objectType_5ia, objectPlacement_6ia, representation_7ia, appliedCondition_8ia);
	}
	
	/// <summary>
	/// Adds the guid and OwnerHistory checks on top of SameContent.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item is IfcStructuralPointConnection x) return (GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x));
		return false;
	}
	
	/// <summary>
	/// Compares only the six attributes that go into the content hash.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (item is IfcStructuralPointConnection x) return (Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && AppliedCondition == x.AppliedCondition);
		return false;
	}
	
	/// <summary>
	/// Hashes the six attributes that SameContent compares, in constructor order; changing either
	/// the order or the set changes every computed hash.
	/// </summary>
	static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
	{
		var crc32 = new Crc32();
		ImportIO.Add(crc32, name_3);
		ImportIO.Add(crc32, description_4);
		ImportIO.Add(crc32, objectType_5);
		ImportIO.Add(crc32, objectPlacement_6);
		ImportIO.Add(crc32, representation_7);
		ImportIO.Add(crc32, appliedCondition_8);
		return crc32.Inverse;
	}
	
	public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
	
	/// <summary>
	/// Each reference is hashed through ImportDeepComparison.AddDeepHash with Database and addOns,
	/// leaving out GlobalId and OwnerHistory. The add-on list found under this IfcId goes in last,
	/// and it is null when addOns is null or has no entry for the id.
	/// </summary>
	public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
	{
		var crc32 = new Crc32();
		ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, ObjectPlacement, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, Representation, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, AppliedCondition, addOns);
		var c1 = addOns != null && addOns.TryGetValue(IfcId, out var l2) ? l2 : null;
		crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, c1, addOns, true));
		return crc32.Inverse;
	}
	
	/// <summary>
	/// Must test the same attributes as DeepHash and stops at the first mismatch. Each side's
	/// references are resolved in its own database with its own add-on dictionary, and the add-on
	/// lists are looked up by each entity's own IfcId.
	/// </summary>
	public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
	{
		if (item == null) return false;
		if (!(item is IfcStructuralPointConnection x)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, AppliedCondition, thisAddOns, x.Database, x.AppliedCondition, itemAddOns)) return false;
		var c1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l2) ? l2 : null;
		var c2 = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var l4) ? l4 : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, c1, thisAddOns, x.Database, c2, itemAddOns, true);

	}

}
