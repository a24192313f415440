/*
 * Holds one IFC 2x3 structural point action as an entity of an IfcDatabase and converts it to and
 * from its STEP-style text line. Entities are built through the public constructor, whether by
 * Spawn for new ones, by TryStructuralPointActionFromIfcString during import or by AddCopyTo for
 * copies into another database. That constructor computes a content hash from every attribute
 * except GlobalId and OwnerHistory before AddToDatabase is called. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals all cover that same attribute set, so a change to
 * one attribute must be made in all four together.
 */
namespace NotIfc.Ifc2x3;

using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Runtime.CompilerServices;

public sealed class IfcStructuralPointAction : IfcStructuralAction {
	
	public override IfcClassId ClassId() { return IfcClassId.IfcStructuralPointAction; }
	
	/// <summary>
	/// The content hash is computed from the given attributes before the private constructor hands
	/// it to the base, so AddToDatabase runs on an entity whose hash already matches its data.
	/// Parsed entities and copies come through here too, so each of them has AddToDatabase called
	/// as well.
	/// </summary>
	public IfcStructuralPointAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11))
	{
		AddToDatabase();
	}
	
	/// <summary>
	/// Takes an already computed hash and does not call AddToDatabase; being private, it is reached
	/// only from the public constructor.
	/// </summary>
	IfcStructuralPointAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, contentHash)
	{
	}
	
	/// <summary>
	/// Refuses a GlobalId that the database already maps to an IfcId, throwing rather than creating
	/// a second entity with the same guid. The new id is one above the current maximum, for example
	/// 42 when MaxIfcId returns 41.
	/// </summary>
	public static IfcStructuralPointAction Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11)
	{
		if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception($"IfcStructuralPointAction.Spawn : database already contains guid {globalId_1.IfcGuid}");
		return new IfcStructuralPointAction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11);
	}
	
	/// <summary>
	/// Reads data[1] to data[10] as the ten attributes after the guid, in declaration order;
	/// data[0] is not read because the guid arrives already as globalId_1. A position past the end
	/// of data is read as "$", the STEP mark for an unset value, so a list of 4 strings leaves
	/// data[4] to data[10] to be parsed from "$". A field that fails to parse is reported with its
	/// raw text and replaced by a Null entry, and parsing goes on, so every bad field is reported
	/// and the entity is still built and added.
	/// </summary>
	public static (bool, IfcBase) TryStructuralPointActionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
	{
		// Stays true only while every attribute parses; the caller receives the entity either way
		// and must check this flag.
		var o = true;
		var s0 = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> ownerHistory_2))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointAction {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s0}");
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s1 = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> name_3))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointAction {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s1}");
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s2 = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> description_4))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointAction {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s2}");
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s3 = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(s3, out Entry<IfcId> objectType_5))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointAction {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s3}");
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s4 = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(s4, out Entry<IfcId> objectPlacement_6))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointAction {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s4}");
			objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s5 = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(s5, out Entry<IfcId> representation_7))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointAction {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s5}");
			representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s6 = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(s6, out Entry<IfcId> appliedLoad_8))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointAction {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s6}");
			appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		var s7 = 8 < data.Count ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(s7, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointAction {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcGlobalOrLocalEnum> from {s7}");
			// A failed enum falls back to the NULL member under a Null entry marker, like the Null
			// IfcId used for reference fields.
			globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
		}
		var s8 = 9 < data.Count ? data[9] : "$";
		if (!ImportIO.TryFromIfcString(s8, out Entry<bool> destabilizingLoad_10))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointAction {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {s8}");
			destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false);
		}
		var s9 = 10 < data.Count ? data[10] : "$";
		if (!ImportIO.TryFromIfcString(s9, out Entry<IfcId> causedBy_11))
		{
			o = false;
			Messages.Handle(Messages.Type.Error, $"IfcStructuralPointAction {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s9}");
			causedBy_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		return (o, new IfcStructuralPointAction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11));
	}
	
	/// <summary>
	/// Writes the attributes in the same order the parser reads them from data[1] onward. Name,
	/// Description and ObjectType go through SelectToIfcString with the database, while the other
	/// references and the enum and bool values use the plain form.
	/// </summary>
	public override string ToString()
	{
		return $"{ImportIO.ToIfcString(IfcId)}= IFCSTRUCTURALPOINTACTION({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.ToIfcString(AppliedLoad)},{ImportIO.ToIfcString(GlobalOrLocal)},{ImportIO.ToIfcString(DestabilizingLoad)},{ImportIO.ToIfcString(CausedBy)});";
	}
	
	/// <summary>
	/// Returns exactly what the base reports; every attribute of this type was passed to the base
	/// constructor, and nothing is added here.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		return base.ReferencedIfcIds();
	}
	
	/// <summary>
	/// Maps this entity's own id and each IfcId-valued attribute through map, then builds the copy
	/// in other through the public constructor, so the copy gets its own content hash and its own
	/// AddToDatabase call. GlobalId, GlobalOrLocal and DestabilizingLoad are carried over unchanged
	/// because they hold no IfcId to renumber.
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
		var appliedLoad_8ia = ImportExtensions.IfcIdCopy(AppliedLoad, map);
		var causedBy_10ia = ImportExtensions.IfcIdCopy(CausedBy, map);
		var x = new IfcStructuralPointAction(other, i, GlobalId, ownerHistory_2ia, name_3ia, description_4ia, objectType_5ia, objectPlacement_6ia, representation_7ia, appliedLoad_8ia, GlobalOrLocal, DestabilizingLoad, causedBy_10ia);
	}
	
	/// <summary>
	/// Adds the GlobalId and OwnerHistory checks on top of SameContent.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		if (item is IfcStructuralPointAction x) return (GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x));
		return false;
	}
	
	/// <summary>
	/// Compares exactly the nine attributes that ComputeContentHash uses, leaving out GlobalId and
	/// OwnerHistory.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (item is IfcStructuralPointAction x) return (Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && AppliedLoad == x.AppliedLoad && GlobalOrLocal == x.GlobalOrLocal && DestabilizingLoad == x.DestabilizingLoad && CausedBy == x.CausedBy);
		return false;
	}
	
	/// <summary>
	/// Hashes the same nine attributes that SameContent compares, in constructor order, so
	/// reordering the Add calls changes every resulting hash. The enum goes in as its Data marker
	/// byte, followed by its value byte only when Data is Value. Two unset entries therefore hash
	/// alike whatever enum value they happen to hold.
	/// </summary>
	static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11)
	{
		var crc32 = new Crc32();
		ImportIO.Add(crc32, name_3);
		ImportIO.Add(crc32, description_4);
		ImportIO.Add(crc32, objectType_5);
		ImportIO.Add(crc32, objectPlacement_6);
		ImportIO.Add(crc32, representation_7);
		ImportIO.Add(crc32, appliedLoad_8);
		crc32.Add((Byte)globalOrLocal_9.Data);
		if (globalOrLocal_9.Data == DataEntry.Value) crc32.Add((Byte)globalOrLocal_9.Value);
		ImportIO.Add(crc32, destabilizingLoad_10);
		ImportIO.Add(crc32, causedBy_11);
		return crc32.Inverse;
	}
	
	/// <summary>
	/// Returns an empty sequence; this entity names no other entity that it attaches to as an
	/// add-on.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
	
	/// <summary>
	/// Hashes each reference attribute through ImportDeepComparison.AddDeepHash with Database and
	/// addOns, while the enum and bool go in directly, the enum with the same marker-then-value
	/// rule as the content hash. GlobalId and OwnerHistory stay out here too. The add-on list
	/// stored under this IfcId is hashed last; it is null when addOns is null or has no entry for
	/// this id.
	/// </summary>
	public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
	{
		var crc32 = new Crc32();
		ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, ObjectPlacement, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, Representation, addOns);
		ImportDeepComparison.AddDeepHash(crc32, Database, AppliedLoad, addOns);
		crc32.Add((Byte)GlobalOrLocal.Data);
		if (GlobalOrLocal.Data == DataEntry.Value) crc32.Add((Byte)GlobalOrLocal.Value);
		ImportIO.Add(crc32, DestabilizingLoad);
		ImportDeepComparison.AddDeepHash(crc32, Database, CausedBy, addOns);
		var c1 = addOns != null && addOns.TryGetValue(IfcId, out var l2) ? l2 : null;
		crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, c1, addOns, true));
		return crc32.Inverse;
	}
	
	/// <summary>
	/// Tests the same attributes in the same order as DeepHash and returns false at the first
	/// difference; the two methods must stay in step so that deep-equal entities also hash equally.
	/// References are compared across the two databases, each side with its own add-on dictionary,
	/// while GlobalOrLocal and DestabilizingLoad are compared by value. The add-on lists are looked
	/// up by each entity's own IfcId and may be null on either side.
	/// </summary>
	public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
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
		if (!ImportDeepComparison.DeepEquals(Database, CausedBy, thisAddOns, x.Database, x.CausedBy, itemAddOns)) return false;
		var c1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l2) ? l2 : null;
		var c2 = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var l4) ? l4 : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, c1, thisAddOns, x.Database, c2, itemAddOns, true);

	}

}
