/*
 * Models one structural curve action entity held in an IFC database, with two enum attributes
 * beyond those of its base class. The public constructor computes a content hash from every
 * attribute except GlobalId and OwnerHistory, then registers the object in its database. The
 * protected constructor builds an object without calling AddToDatabase, which SpawnDeepCopyTo
 * relies on for its lookup probe. Import goes through TryStructuralCurveActionFromIfcString, which
 * substitutes Null entries for fields it cannot parse, and ToString writes the attributes back in
 * the same order. SameData and SameContent compare referenced ids directly, while DeepHash and
 * DeepEquals follow references into the database and include add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportIO;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedDeepComparison;
using static NotIfc.SharedExtensions;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Fields are readonly, and UpdateWithGeometry returns a new object rather than changing this
	/// one.
	/// </summary>
	public class IfcStructuralCurveAction : IfcStructuralAction
	{
		/// <summary>
		/// Each Entry pairs a DataEntry state with a value, and the hashing code reads the value
		/// only when the state is Value.
		/// </summary>
		public readonly Entry<IfcProjectedOrTrueLengthEnum> ProjectedOrTrue;
		public readonly Entry<IfcStructuralCurveActivityTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcStructuralCurveAction;
		}

		/// <summary>
		/// The content hash covers attributes 3 to 12 only, so two objects that differ only in
		/// GlobalId or OwnerHistory get the same hash. AddToDatabase runs after every field is set,
		/// so any object built through this constructor is entered in the given database.
		/// </summary>
		public IfcStructuralCurveAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Stores the attributes and a precomputed hash without calling AddToDatabase.
		/// SpawnDeepCopyTo uses it both for a probe with a null database and for the final copy,
		/// which it then registers explicitly.
		/// </summary>
		protected IfcStructuralCurveAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, contentHash)
		{
			this.ProjectedOrTrue = projectedOrTrue_11;
			this.PredefinedType = predefinedType_12;
		}

		/// <summary>
		/// Throws if db already holds this GlobalId. Otherwise the new id is one past db's highest,
		/// so a MaxIfcId of 41 gives 42, and the public constructor registers the object.
		/// </summary>
		public static IfcStructuralCurveAction Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12)
		{
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcStructuralCurveAction.Spawn : database already contains guid "+globalId_1.IfcGuid);
			}
			return new IfcStructuralCurveAction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12);
		}

		/// <summary>
		/// Attribute n is read from data[n-1]. Index 0 is not read here because the GlobalId
		/// arrives already parsed as globalId_1. A field that fails to parse logs a warning, gets a
		/// Null entry and clears noerr, and parsing carries on. The object is therefore always
		/// created and registered, and the bool tells the caller whether anything was substituted.
		/// </summary>
		public static (bool,IfcBase) TryStructuralCurveActionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Stays true only if all eleven parsed fields succeed.
			var noerr = true;
			// Missing trailing items read as "$", the same as an unset field. With data.Count of
			// 5, for example, attributes 6 to 12 all read "$".
			var data2 = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(data2, out Entry<IfcId> ownerHistory_2)) 
			{
				noerr = false;
				Messages.Handle(Messages.Type.WARNING, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data2);
				// Falls back to a Null entry holding IfcId.Null, so the object can still be built.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var data3 = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(data3, out Entry<IfcId> name_3)) 
			{
				noerr = false;
				Messages.Handle(Messages.Type.WARNING, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data3);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var data4 = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(data4, out Entry<IfcId> description_4)) 
			{
				noerr = false;
				Messages.Handle(Messages.Type.WARNING, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data4);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var data5 = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(data5, out Entry<IfcId> objectType_5)) 
			{
				noerr = false;
				Messages.Handle(Messages.Type.WARNING, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data5);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var data6 = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(data6, out Entry<IfcId> objectPlacement_6)) 
			{
				noerr = false;
				Messages.Handle(Messages.Type.WARNING, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data6);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var data7 = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(data7, out Entry<IfcId> representation_7)) 
			{
				noerr = false;
				Messages.Handle(Messages.Type.WARNING, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data7);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var data8 = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(data8, out Entry<IfcId> appliedLoad_8)) 
			{
				noerr = false;
				Messages.Handle(Messages.Type.WARNING, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data8);
				appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var data9 = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(data9, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)) 
			{
				noerr = false;
				Messages.Handle(Messages.Type.WARNING, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcGlobalOrLocalEnum> from " + data9);
				// Enum fallbacks pair DataEntry.Null with the enum's NULL member.
				globalOrLocal_9 = new Entry<Ifc4.IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
			}
			var data10 = (9 < data.Count) ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(data10, out Entry<bool> destabilizingLoad_10)) 
			{
				noerr = false;
				Messages.Handle(Messages.Type.WARNING, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + data10);
				// The bool fallback is a Null entry holding false.
				destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false);
			}
			var data11 = (10 < data.Count) ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(data11, out Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11)) 
			{
				noerr = false;
				Messages.Handle(Messages.Type.WARNING, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProjectedOrTrueLengthEnum> from " + data11);
				projectedOrTrue_11 = new Entry<Ifc4.IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL);
			}
			var data12 = (11 < data.Count) ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(data12, out Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12)) 
			{
				noerr = false;
				Messages.Handle(Messages.Type.WARNING, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcStructuralCurveActivityTypeEnum> from " + data12);
				predefinedType_12 = new Entry<Ifc4.IfcStructuralCurveActivityTypeEnum>(DataEntry.Null, IfcStructuralCurveActivityTypeEnum.NULL);
			}
			// Built with the public constructor, so the object is added to the database even when
			// noerr is false.
			var item = new IfcStructuralCurveAction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12);
			return (noerr, item);
		}

		/// <summary>
		/// Writes one step line with the attributes in the same order the parser reads them, so the
		/// output can be read back. Name, Description and ObjectType go through SelectToIfcString,
		/// which also receives the database, unlike the other references.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId)+"= IFCSTRUCTURALCURVEACTION("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
				+ ImportIO.ToIfcString(ObjectPlacement) + ","
				+ ImportIO.ToIfcString(Representation) + ","
				+ ImportIO.ToIfcString(AppliedLoad) + ","
				+ ImportIO.ToIfcString(GlobalOrLocal) + ","
				+ ImportIO.ToIfcString(DestabilizingLoad) + ","
				+ ImportIO.ToIfcString(ProjectedOrTrue) + ","
				+ ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Placement and representation are replaced. A null id becomes a Null entry and any other
		/// id becomes a Value entry. The public constructor recomputes the content hash from the
		/// new values and calls AddToDatabase with the same IfcId.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcStructuralCurveAction(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull?DataEntry.Null:DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull?DataEntry.Null:DataEntry.Value, representationId), AppliedLoad, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
		}

		/// <summary>
		/// Only the base class contributes ids, because the enum and bool fields added here hold
		/// none.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Looks up this object's id and each id-bearing attribute in map. GlobalId and the enum
		/// and bool attributes are copied unchanged. Building through the public constructor
		/// registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var appliedLoad_8 = AppliedLoad.IfcIdCopy(map);
			new IfcStructuralCurveAction(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
		}

		/// <summary>
		/// map records what has already been copied, so this returns at once for an object already
		/// done. Each reference is spawned first, depth first, so the target ids are known before
		/// this object is hashed and matched. A probe built with the protected constructor finds
		/// same-content candidates. The first deep-equal candidate is reused, and only if none
		/// matches is a new object added.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (map.ContainsKey(IfcId)) return;
			var ownerHistory_1 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name_2 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_3 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var objectType_4 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var objectPlacement_5 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var representation_6 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var appliedLoad_7 = AppliedLoad.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// A GlobalId already present in target is replaced by a freshly spawned one, so the
			// new object never shares a guid with an existing one.
			var globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			var contentHash = ComputeContentHash(name_2, description_3, objectType_4, objectPlacement_5, representation_6, appliedLoad_7, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
			// The probe has a null database and IfcId.Null because it exists only for the lookup
			// and is never registered.
			var existing = target.ExistingIfcId(new IfcStructuralCurveAction(null, IfcId.Null, globalId, ownerHistory_1, name_2, description_3, objectType_4, objectPlacement_5, representation_6, appliedLoad_7, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType, contentHash));
			if(existing!=null)
			{
				// Checking candidates in ascending id order makes the choice deterministic, so the
				// lowest matching id wins when several match.
				foreach(var id in existing.OrderBy(x=>x.Id))
				{
					var obj = (IfcStructuralCurveAction) target.GetObject(id);
					// Compares this object, using thisAddOns, with the candidate in target, using
					// targetAddOns.
					if (DeepEquals(thisAddOns, obj, targetAddOns, false))
					{
						map.Add(IfcId, id);
						return;
					}
				}
			}
			var other = new IfcStructuralCurveAction(target, new IfcId(target.MaxIfcId()+1), globalId, ownerHistory_1, name_2, description_3, objectType_4, objectPlacement_5, representation_6, appliedLoad_7, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType, contentHash);
			// Registered explicitly because the protected constructor does not do it. The map
			// entry follows, so add-ons spawned next can be hooked to the new id.
			other.AddToDatabase();
			map.Add(IfcId, other.IfcId);
			// Skipped when there is no add-on list, when the list is null, or when an id resolves
			// to no object.
			if(thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
			{
				foreach(var ifcBase in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
				{
					ifcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, other.IfcId);
				}
			}
		}

		/// <summary>
		/// Empty because this type is never attached as an add-on, which matches AddOnTo returning
		/// nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Adds the GlobalId and OwnerHistory checks that SameContent leaves out, mirroring what
		/// the content hash excludes.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
				return false;
			var other = item as IfcStructuralCurveAction;
			if (other == null)
				return false;
			if (GlobalId != other.GlobalId)
				return false;
			if (OwnerHistory != other.OwnerHistory)
				return false;
			return SameContent(other);
		}

		/// <summary>
		/// A shallow comparison: reference attributes are compared as ids and are not followed.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
				return false;
			var other = item as IfcStructuralCurveAction;
			if (other == null)
				return false;
			// The as-cast accepts subclasses, so this rejects any object whose ClassId differs.
			if (IfcClassId.IfcStructuralCurveAction != other.ClassId()) return false;
			if (Name != other.Name)
				return false;
			if (Description != other.Description)
				return false;
			if (ObjectType != other.ObjectType)
				return false;
			if (ObjectPlacement != other.ObjectPlacement)
				return false;
			if (Representation != other.Representation)
				return false;
			if (AppliedLoad != other.AppliedLoad)
				return false;
			if (GlobalOrLocal != other.GlobalOrLocal)
				return false;
			if (DestabilizingLoad != other.DestabilizingLoad)
				return false;
			if (ProjectedOrTrue != other.ProjectedOrTrue)
				return false;
			if (PredefinedType != other.PredefinedType)
				return false;
			return true;
		}

		/// <summary>
		/// Builds a CRC32 over the same fields that SameContent compares. Each enum adds its Data
		/// byte, and adds its value byte only when Data is Value. Two Null entries therefore hash
		/// alike whatever placeholder value they hold, and a Null enum adds one byte while a set
		/// one adds two.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12)
		{
			var hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add(objectPlacement_6);
			hash.Add(representation_7);
			hash.Add(appliedLoad_8);
			hash.Add((byte)globalOrLocal_9.Data);
			if(globalOrLocal_9.Data==DataEntry.Value) hash.Add((byte)globalOrLocal_9.Value);
			hash.Add(destabilizingLoad_10);
			hash.Add((byte)projectedOrTrue_11.Data);
			if(projectedOrTrue_11.Data==DataEntry.Value) hash.Add((byte)projectedOrTrue_11.Value);
			hash.Add((byte)predefinedType_12.Data);
			if(predefinedType_12.Data==DataEntry.Value) hash.Add((byte)predefinedType_12.Value);
			// The hash returns its Inverse as the final value, and DeepHash ends the same way.
			return hash.Inverse;
		}

		/// <summary>
		/// Returns nothing, so this object never hangs off another.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows the same field order as ComputeContentHash, but hashes referenced objects
		/// through AddDeepHash instead of their raw ids. It then folds in a hash of this object's
		/// add-on list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, ObjectPlacement, addOns);
			hash.AddDeepHash(Database, Representation, addOns);
			hash.AddDeepHash(Database, AppliedLoad, addOns);
			hash.Add((byte)GlobalOrLocal.Data);
			if(GlobalOrLocal.Data==DataEntry.Value) hash.Add((byte)GlobalOrLocal.Value);
			hash.Add(DestabilizingLoad);
			hash.Add((byte)ProjectedOrTrue.Data);
			if(ProjectedOrTrue.Data==DataEntry.Value) hash.Add((byte)ProjectedOrTrue.Value);
			hash.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data==DataEntry.Value) hash.Add((byte)PredefinedType.Value);
			// A null dictionary or a missing entry yields a null list, which is passed on to
			// DeepHashExpressSet.
			List<IfcId> list = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> any)) ? any : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Follows references across the two databases through Database.DeepEquals, compares enums
		/// and the bool directly, and finally compares the add-on lists. Each add-on list is looked
		/// up in its own dictionary under its own object's id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			var other = item as IfcStructuralCurveAction;
			if (other == null)
				return false;
			if (IfcClassId.IfcStructuralCurveAction != other.ClassId()) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
				return false;
			if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
				return false;
			if (!Database.DeepEquals(AppliedLoad, thisAddOns, other.Database, other.AppliedLoad, itemAddOns))
				return false;
			if (GlobalOrLocal != other.GlobalOrLocal)
				return false;
			if (DestabilizingLoad != other.DestabilizingLoad)
				return false;
			if (ProjectedOrTrue != other.ProjectedOrTrue)
				return false;
			if (PredefinedType != other.PredefinedType)
				return false;
			// thisAddOns is keyed by this object's id and itemAddOns by the other object's id, so
			// the two lists can come from different databases.
			List<IfcId> list = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> listof)) ? listof : null;
			List<IfcId> other2 = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherlistof)) ? otherlistof : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, list, thisAddOns, other.Database, other2, itemAddOns, true);
		}
	}
}
