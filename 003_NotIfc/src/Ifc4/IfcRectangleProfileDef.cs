/*
 * Represents a rectangular profile with XDim and YDim in an IfcDatabase, and is the base that the
 * hollow profile extends through the protected constructor. A CRC32 content hash is computed up
 * front and stored by the base. Spawn and SpawnDeepCopyTo use that hash to find reusable objects
 * before appending a new one. The parse, text and copy methods handle the five attributes in one
 * fixed order. Both comparisons also check the exact class id, so a subclass instance with the
 * same rectangle fields is not taken as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public class IfcRectangleProfileDef : IfcParameterizedProfileDef
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcRectangleProfileDef; }

		/// <summary>
		/// These are plain doubles; the only references this class holds are ProfileName and
		/// Position from the base.
		/// </summary>
		public readonly Entry<double> XDim;
		public readonly Entry<double> YDim;

		/// <summary>
		/// Computes the hash for these five fields and registers the object; subclasses skip this
		/// constructor and pass their own wider hash through the protected one.
		/// </summary>
		public IfcRectangleProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5)
			: this(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Used by subclasses, which hash their extra fields too; this constructor never registers
		/// the object.
		/// </summary>
		protected IfcRectangleProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, uint contentHash)
			: base(database, id, profileType_1, profileName_2, position_3, contentHash)
		{
			XDim = xDim_4;
			YDim = yDim_5;
		}

		public static IfcRectangleProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5)
		{
			uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5);
			// A probe object outside any database, built only to query by hash and content.
			var existingIds = db.ExistingIfcId(new IfcRectangleProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, xDim_4, yDim_5, contentHash));
			if (existingIds != null)
			{
				return (IfcRectangleProfileDef)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min())); //Adding the .Min() to make it deterministic
			}
			else
			{
				var result = new IfcRectangleProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, xDim_4, yDim_5, contentHash);
				result.AddToDatabase();
				return result;
			}
		}

		/// <summary>
		/// Positional parser for the five attributes: entries past the fifth are ignored, and
		/// missing ones are read as "$".
		/// </summary>
		public static (bool, IfcBase) TryRectangleProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			var success = true;
			string dataSource;

			dataSource = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<IfcProfileTypeEnum> profileType_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from {dataSource}");
				// A failure does not stop parsing: the error is logged, success turns false, and a
				// Null entry with a default value takes the place of the attribute.
				profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}

			dataSource = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<IfcId> profileName_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataSource}");
				profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			dataSource = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<IfcId> position_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataSource}");
				position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			dataSource = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<double> xDim_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {dataSource}");
				xDim_4 = new Entry<double>(DataEntry.Null, 0d);
			}

			dataSource = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<double> yDim_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {dataSource}");
				yDim_5 = new Entry<double>(DataEntry.Null, 0d);
			}

			// The public constructor adds the result to database whatever success reports.
			return (success, new IfcRectangleProfileDef(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5));
		}

		/// <summary>
		/// The field order here matches the order in which the parser reads them.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCRECTANGLEPROFILEDEF("
			 +
			 ImportIO.ToIfcString(ProfileType) + "," + ImportIO.SelectToIfcString(ProfileName, Database) + "," + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(XDim) + "," + ImportIO.ToIfcString(YDim)

			   + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// A direct copy with remapped ids; no object with equal content is looked up in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = SharedExtensions.IfcIdCopy(IfcId, map);
			var profileName_2_copy = ImportExtensions.IfcIdCopy(ProfileName, map);
			var position_3_copy = ImportExtensions.IfcIdCopy(Position, map);
			new IfcRectangleProfileDef(other, newId, ProfileType, profileName_2_copy, position_3_copy, XDim, YDim);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Skipping mapped ids means each source object is copied at most once per map.
			if (!map.ContainsKey(IfcId))
			{
				var profileName_2_copy = ImportExtensions.IfcIdSpawn(ProfileName, Database, thisAddOns, target, targetAddOns, map);
				var position_3_copy = ImportExtensions.IfcIdSpawn(Position, Database, thisAddOns, target, targetAddOns, map);
				// The hash is taken over the target-side reference ids returned by the two spawns
				// above.
				var contentHash = ComputeContentHash(ProfileType, profileName_2_copy, position_3_copy, XDim, YDim);
				var existingIds = target.ExistingIfcId(new IfcRectangleProfileDef(null, IfcId.Null, ProfileType, profileName_2_copy, position_3_copy, XDim, YDim, contentHash));
				if (existingIds != null)
				{
					// Ascending id order makes the reused object the lowest-numbered deep-equal
					// match.
					foreach (var eid in existingIds.OrderBy(x => x.Id))
					{
						var candidate = (IfcRectangleProfileDef)target.GetObject(eid);
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(IfcId, eid);
							return;
						}
					}
				}

				// With no match, the copy is appended with an id one past the target's current
				// maximum.
				var result = new IfcRectangleProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, profileName_2_copy, position_3_copy, XDim, YDim, contentHash);
				result.AddToDatabase();
				map.Add(IfcId, result.IfcId);
				// The source object's add-ons are re-created in target, hooked onto the new id; a
				// missing or null list means there are none.
				if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
				{
					foreach (var a in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
				}
			}
		}

		/// <summary>
		/// There is no add-on behaviour to copy, since AddOnTo returns nothing to hook onto.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is null)
				return false;
			if (!(item is IfcRectangleProfileDef t))
				return false;
			// The type test also accepts subclasses; this class id check stops a hollow profile
			// with equal XDim and YDim from counting as the same content.
			if (IfcClassId.IfcRectangleProfileDef != t.ClassId())
				return false;
			if (this.ProfileType != t.ProfileType)
				return false;
			if (this.ProfileName != t.ProfileName)
				return false;
			if (this.Position != t.Position)
				return false;
			if (this.XDim != t.XDim)
				return false;
			if (this.YDim != t.YDim)
				return false;
			return true;
		}

		/// <summary>
		/// Covers the five fields SameContent compares, in declaration order, with references
		/// hashed by id.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5)
		{
			var c = new Crc32();
			c.Add((byte)profileType_1.Data);
			// A Null profile type contributes only its flag byte.
			if (profileType_1.Data == DataEntry.Value)
				c.Add((byte)profileType_1.Value);
			c.Add(profileName_2);
			c.Add(position_3);
			c.Add(xDim_4);
			c.Add(yDim_5);
			return c.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Deep variant: references are hashed through the objects they point to, and this object's
		/// add-on set is folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var c = new Crc32();
			c.Add((byte)ProfileType.Data);
			if (ProfileType.Data == DataEntry.Value)
				c.Add((byte)ProfileType.Value);
			c.AddDeepHash(Database, ProfileName, addOns);
			c.AddDeepHash(Database, Position, addOns);
			c.Add(XDim);
			c.Add(YDim);
			var addOn = addOns != null && addOns.TryGetValue(IfcId, out var aos) ? aos : null;
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return c.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null)
				return false;
			if (!(item is IfcRectangleProfileDef t))
				return false;
			// Same exact-class rule as SameContent, so the deep matching in SpawnDeepCopyTo never
			// reuses a subclass object for a plain rectangle.
			if (IfcClassId.IfcRectangleProfileDef != t.ClassId())
				return false;
			if (this.ProfileType != t.ProfileType)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.ProfileName, thisAddOns, t.Database, t.ProfileName, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.Position, thisAddOns, t.Database, t.Position, itemAddOns))
				return false;
			if (this.XDim != t.XDim)
				return false;
			if (this.YDim != t.YDim)
				return false;
			// A missing add-on entry on either side is passed on as a null list.
			var addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var aos) ? aos : null;
			var candidateAddOn = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var caos) ? caos : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, t.Database, candidateAddOn, itemAddOns, true);
		}
	}
}
