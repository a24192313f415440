/*
 * Models a structural surface member of varying thickness within an IfcDatabase. It parses the
 * entity from positional STEP attribute strings, writes a STEP line, creates it with a unique
 * GlobalId, replaces its geometry and copies it into another database. The base class stores every
 * attribute. The public constructor computes a content hash and registers the object, while the
 * private one only builds, for probes passed to ExistingIfcId and for deep copies that are added
 * explicitly. GlobalId and OwnerHistory stay out of the content hash, SameContent, DeepHash and
 * DeepEquals, and SameData adds those two back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using ImportIO = NotIfc.ImportIO;
using Obtevia;

namespace NotIfc.Ifc4

{
	/// <summary>
	/// A structural surface member whose thickness varies over its surface. Instances are immutable;
	/// edits such as UpdateWithGeometry build a new object with the same IfcId instead of changing
	/// fields.
	/// </summary>
	public sealed class IfcStructuralSurfaceMemberVarying : IfcStructuralSurfaceMember
	{
		//IDIOM
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcStructuralSurfaceMemberVarying;
		}

		/// <summary>
		/// Hashes the attributes other than GlobalId and OwnerHistory, then registers the object
		/// with its database.
		/// </summary>
		public IfcStructuralSurfaceMemberVarying(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Passes everything to the base without calling AddToDatabase, so the caller decides
		/// whether the object is registered.
		/// </summary>
		private IfcStructuralSurfaceMemberVarying(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9, uint contentHash)
		: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9, contentHash)
		{
		}

		//SPAWN
		public static IfcStructuralSurfaceMemberVarying Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9)
		{
			// A GlobalId that db already knows makes this throw, instead of reusing that object.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcStructuralSurfaceMemberVarying.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The id is one past the maximum, for example 42 when MaxIfcId() is 41; the public
			// constructor registers the object.
			return new IfcStructuralSurfaceMemberVarying(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9);
		}

		/// <summary>
		/// Position 0 of data holds the GlobalId, which arrives already parsed as globalId_1.
		/// Reading therefore runs from data[1] for OwnerHistory to data[8] for Thickness, and
		/// missing positions read as "$". Each failed field is logged as a warning, set to a null
		/// entry and clears ok. The object is still built with the public constructor and so is
		/// registered.
		/// </summary>
		public static (bool, IfcBase) TryStructuralSurfaceMemberVaryingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var ok = true;

			var v1 = 1 < data.Count() ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(v1, out Entry<IfcId> ownerHistory_2)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Warning, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v1); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
			var v2 = 2 < data.Count() ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(v2, out Entry<IfcId> name_3)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Warning, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v2); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
			var v3 = 3 < data.Count() ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(v3, out Entry<IfcId> description_4)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Warning, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v3); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
			var v4 = 4 < data.Count() ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(v4, out Entry<IfcId> objectType_5)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Warning, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v4); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
			var v5 = 5 < data.Count() ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(v5, out Entry<IfcId> objectPlacement_6)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Warning, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v5); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
			var v6 = 6 < data.Count() ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(v6, out Entry<IfcId> representation_7)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Warning, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v6); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);}
			var v7 = 7 < data.Count() ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(v7, out Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Warning, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcStructuralSurfaceMemberTypeEnum> from " + v7); predefinedType_8 = new Entry<IfcStructuralSurfaceMemberTypeEnum>(DataEntry.Null, IfcStructuralSurfaceMemberTypeEnum.NULL);}
			var v8 = 8 < data.Count() ? data[8] : "$";
			if(!ImportIO.TryFromIfcString(v8, out Entry<double> thickness_9)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Warning, "IfcStructuralSurfaceMemberVarying " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + v8); thickness_9 = new Entry<double>(DataEntry.Null, 0.0);}
			return (ok, new IfcStructuralSurfaceMemberVarying(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8, thickness_9));
		}

		//SERIALIZE
		public override String ToString()
		{
			// Attribute order must match the positional order that
			// TryStructuralSurfaceMemberVaryingFromIfcString reads. Name, Description and ObjectType
			// are written as select values, which need the database to resolve their type.
			return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALSURFACEMEMBERVARYING("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
				+ ImportIO.ToIfcString(ObjectPlacement) + ","
				+ ImportIO.ToIfcString(Representation) + ","
				+ ImportIO.ToIfcString(PredefinedType) + ","
				+ ImportIO.ToIfcString(Thickness) + ");";
		}

		/// <summary>
		/// Returns a new object with the same database, IfcId and other attributes, replacing only
		/// placement and representation; a null id becomes an unset entry. The constructor takes
		/// placement before representation, the reverse of this method's parameters. The public
		/// constructor hands the replacement to AddToDatabase under the existing IfcId and leaves
		/// this object unchanged.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcStructuralSurfaceMemberVarying(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), PredefinedType, Thickness);
		}

		//SERVICES
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// This type reports no references beyond those of the base class.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies into other, with its own id and references translated through map. GlobalId,
		/// PredefinedType and Thickness are kept as they are, and the public constructor registers
		/// the copy.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var iid = IfcId.IfcIdCopy(map);
			var oh = OwnerHistory.IfcIdCopy(map);
			var nm = Name.IfcIdCopy(map);
			var ds = Description.IfcIdCopy(map);
			var ot = ObjectType.IfcIdCopy(map);
			var op = ObjectPlacement.IfcIdCopy(map);
			var rp = Representation.IfcIdCopy(map);
			new IfcStructuralSurfaceMemberVarying(other, iid, GlobalId, oh, nm, ds, ot, op, rp, PredefinedType, Thickness);
		}

		/// <summary>
		/// Returns at once when this object is already in map. Otherwise it spawns the references
		/// first, so the hash holds target ids. It reuses the first DeepEquals candidate in
		/// ascending id order, or else creates, maps and registers a copy and spawns its add-ons.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var oh = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var nm = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var ds = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var ot = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var op = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var rp = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// If target already uses this GlobalId, the copy gets a fresh one from SpawnGuid;
				// otherwise the source GlobalId is kept.
				var gid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
				// GlobalId and OwnerHistory enter neither the hash nor DeepEquals, so a reused
				// target object may carry a different GlobalId or OwnerHistory than this one.
				uint ch = ComputeContentHash(nm, ds, ot, op, rp, PredefinedType, Thickness);
				var existing = target.ExistingIfcId(new IfcStructuralSurfaceMemberVarying(null, IfcId.Null, gid, oh, nm, ds, ot, op, rp, PredefinedType, Thickness, ch));
				if (existing != null)
				{
					foreach (var e in existing.OrderBy(x => x.Id))
					{
						IfcStructuralSurfaceMemberVarying t = (IfcStructuralSurfaceMemberVarying)target.GetObject(e);
						if (DeepEquals(thisAddOns, t, targetAddOns, false))
						{
							map.Add(IfcId, e);
							return;
						}
					}
				}
				// Built with the private constructor and registered once, on the next line.
				var copy = new IfcStructuralSurfaceMemberVarying(target, new IfcId(target.MaxIfcId() + 1), gid, oh, nm, ds, ot, op, rp, PredefinedType, Thickness, ch);
				copy.AddToDatabase();
				// Mapped before the add-ons are spawned, so their calls already find this object's
				// target id.
				map.Add(IfcId, copy.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
				{
					if (addOns != null)
					{
						// Add-on ids that GetObject cannot resolve are skipped; each add-on hooks
						// onto the new copy's id.
						foreach (var x in addOns.Select(x => Database.GetObject(x)).Where(x => x != null))
						{
							x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Does nothing when called.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Requires equal GlobalId and OwnerHistory on top of SameContent, and returns false for
		/// null or another type.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				var o = item as IfcStructuralSurfaceMemberVarying;
				if (o != null && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory)
				{
					return SameContent(o);
				}
			}
			return false;
		}

		/// <summary>
		/// Compares the seven content attributes with ==; GlobalId and OwnerHistory are not part of
		/// the content.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				var o = item as IfcStructuralSurfaceMemberVarying;
				if (o != null
				&& Name == o.Name
				&& Description == o.Description
				&& ObjectType == o.ObjectType
				&& ObjectPlacement == o.ObjectPlacement
				&& Representation == o.Representation
				&& PredefinedType == o.PredefinedType
				&& Thickness == o.Thickness) return true;
			}
			return false;
		}

		/// <summary>
		/// Builds a CRC-32 over the content attributes in declaration order. PredefinedType adds
		/// its Data byte, and its value byte only when Data is Value. An unset type therefore adds
		/// one byte and a set one two, and an unset entry hashes alike whatever value it holds.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralSurfaceMemberTypeEnum> predefinedType_8, Entry<double> thickness_9)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add((byte)predefinedType_8.Data);
			if (predefinedType_8.Data == DataEntry.Value) { crc.Add((byte)predefinedType_8.Value); }
			crc.Add(thickness_9);
			return crc.Inverse;
		}

		/// <summary>
		/// Yields nothing: this member is not an add-on to any object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes references by what they point to via AddDeepHash, PredefinedType and Thickness by
		/// value, and finally the hash of this object's add-on list. That list is null when addOns
		/// is null or has no key for IfcId.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }
			crc.Add(Thickness);
			List<IfcId> c01 = null;
			if (addOns != null) { addOns.TryGetValue(IfcId, out c01); }
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, c01, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Returns false at the first differing field. References are compared across the two
		/// databases, PredefinedType and Thickness by value, and last the two add-on lists, each
		/// null when its dictionary or key is absent.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			var other = item as IfcStructuralSurfaceMemberVarying;
			if (other == null) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
			if (PredefinedType != other.PredefinedType) { return false; }
			if (Thickness != other.Thickness) { return false; }
			List<IfcId> c01 = null;
			if (thisAddOns != null) { thisAddOns.TryGetValue(IfcId, out c01); }
			List<IfcId> i01 = null;
			if (itemAddOns != null) { itemAddOns.TryGetValue(other.IfcId, out i01); }
			return SharedDeepComparison.DeepEqualsExpressSet(Database, c01, thisAddOns, other.Database, i01, itemAddOns, true);
		}
	}
}
