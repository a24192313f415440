/*
 * Represents a hollow rectangular profile record in an IfcDatabase. It extends the plain rectangle
 * with a wall thickness and inner and outer fillet radii, and carries these through parsing, text
 * output, copying and comparison. Instances come from three places: the public constructor; Spawn,
 * which reuses an existing object with equal content; and the parse method, which rebuilds one
 * from a list of field strings. A CRC32 content hash is computed once and handed to the base
 * class, so the database can find candidates with equal content, and SameContent then confirms a
 * match field by field. A deep copy to another database spawns the referenced objects first, then
 * reuses a deep-equal target object if one exists or appends a new one with the next free id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcRectangleHollowProfileDef : IfcRectangleProfileDef
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcRectangleHollowProfileDef; }

		/// <summary>
		/// The three extra dimensions are plain doubles, so unlike ProfileName and Position they
		/// add no references for ReferencedIfcIds, copying or deep comparison to follow.
		/// </summary>
		public readonly Entry<double> WallThickness;
		public readonly Entry<double> InnerFilletRadius;
		public readonly Entry<double> OuterFilletRadius;

		/// <summary>
		/// The content hash is computed from the arguments before chaining, so the private
		/// constructor and the base receive it ready-made, and the object registers itself in
		/// database once its fields are set.
		/// </summary>
		public IfcRectangleHollowProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8)
			: this(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, wallThickness_6, innerFilletRadius_7, outerFilletRadius_8, ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5, wallThickness_6, innerFilletRadius_7, outerFilletRadius_8))
		{
			// This runs only here and never in the private constructor, which lets Spawn and
			// SpawnDeepCopyTo build probe objects that stay out of any database.
			AddToDatabase();
		}

		/// <summary>
		/// Stores the fields without registering; callers that want the object in a database call
		/// AddToDatabase themselves.
		/// </summary>
		private IfcRectangleHollowProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8, uint contentHash)
			: base(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, contentHash)
		{
			WallThickness = wallThickness_6;
			InnerFilletRadius = innerFilletRadius_7;
			OuterFilletRadius = outerFilletRadius_8;
		}

		public static IfcRectangleHollowProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8)
		{
			uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5, wallThickness_6, innerFilletRadius_7, outerFilletRadius_8);
			// The probe has no database and a null id; it only carries the hash and the fields
			// that ExistingIfcId matches against.
			var existingIds = db.ExistingIfcId(new IfcRectangleHollowProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, xDim_4, yDim_5, wallThickness_6, innerFilletRadius_7, outerFilletRadius_8, contentHash));
			if (existingIds != null)
			{
				// Several stored objects may share this content; taking the smallest id means
				// that, for matches 12 and 7, object 7 is returned every time.
				return (IfcRectangleHollowProfileDef)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min())); //Adding the .Min() to make it deterministic
			}
			else
			{
				// New ids extend the current maximum, so a database whose highest id is 40 gives
				// the new profile id 41.
				var result = new IfcRectangleHollowProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, xDim_4, yDim_5, wallThickness_6, innerFilletRadius_7, outerFilletRadius_8, contentHash);
				result.AddToDatabase();
				return result;
			}
		}

		/// <summary>
		/// Reads the eight attributes by position from data, one parse per attribute; guid is not
		/// read here.
		/// </summary>
		public static (bool, IfcBase) TryRectangleHollowProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			var success = true;
			string dataSource;

			// A list shorter than eight entries is padded with "$", so a six-item list reads both
			// fillet radii from "$".
			dataSource = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<IfcProfileTypeEnum> profileType_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from {dataSource}");
				// On a failed parse the error is reported with the record id and source text,
				// success becomes false and a Null entry is used instead, so the later attributes
				// are still parsed.
				profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}

			dataSource = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<IfcId> profileName_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataSource}");
				profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			dataSource = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<IfcId> position_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {dataSource}");
				position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			dataSource = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<double> xDim_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {dataSource}");
				xDim_4 = new Entry<double>(DataEntry.Null, 0d);
			}

			dataSource = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<double> yDim_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {dataSource}");
				yDim_5 = new Entry<double>(DataEntry.Null, 0d);
			}

			dataSource = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<double> wallThickness_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {dataSource}");
				wallThickness_6 = new Entry<double>(DataEntry.Null, 0d);
			}

			dataSource = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<double> innerFilletRadius_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {dataSource}");
				innerFilletRadius_7 = new Entry<double>(DataEntry.Null, 0d);
			}

			dataSource = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(dataSource, out Entry<double> outerFilletRadius_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcRectangleHollowProfileDef {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {dataSource}");
				outerFilletRadius_8 = new Entry<double>(DataEntry.Null, 0d);
			}

			// The object is built, and through the public constructor added to database, even when
			// success is false; the flag only tells the caller that at least one attribute fell
			// back to Null.
			return (success, new IfcRectangleHollowProfileDef(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, wallThickness_6, innerFilletRadius_7, outerFilletRadius_8));
		}

		/// <summary>
		/// Writes the attributes in the order the parser reads them, with ProfileName resolved
		/// against Database through SelectToIfcString rather than written as a bare id.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCRECTANGLEHOLLOWPROFILEDEF("
			 +
			 ImportIO.ToIfcString(ProfileType) + "," + ImportIO.SelectToIfcString(ProfileName, Database) + "," + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(XDim) + "," + ImportIO.ToIfcString(YDim) + "," + ImportIO.ToIfcString(WallThickness) + "," + ImportIO.ToIfcString(InnerFilletRadius) + "," + ImportIO.ToIfcString(OuterFilletRadius)

			   + ");";
		}

		/// <summary>
		/// Only the base references are reported, since the added attributes hold no ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Maps this object's id and its two references through map and rebuilds the profile in
		/// other with the public constructor, which also registers it there; no lookup for equal
		/// content is made.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = SharedExtensions.IfcIdCopy(IfcId, map);
			var profileName_2_copy = ImportExtensions.IfcIdCopy(ProfileName, map);
			var position_3_copy = ImportExtensions.IfcIdCopy(Position, map);
			new IfcRectangleHollowProfileDef(other, newId, ProfileType, profileName_2_copy, position_3_copy, XDim, YDim, WallThickness, InnerFilletRadius, OuterFilletRadius);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An object already in map was copied or matched earlier, so repeated visits through
			// shared references do nothing.
			if (!map.ContainsKey(IfcId))
			{
				// References are spawned first so their target ids are known; the content hash and
				// the lookup below must use target ids, not ids from this database.
				var profileName_2_copy = ImportExtensions.IfcIdSpawn(ProfileName, Database, thisAddOns, target, targetAddOns, map);
				var position_3_copy = ImportExtensions.IfcIdSpawn(Position, Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(ProfileType, profileName_2_copy, position_3_copy, XDim, YDim, WallThickness, InnerFilletRadius, OuterFilletRadius);
				var existingIds = target.ExistingIfcId(new IfcRectangleHollowProfileDef(null, IfcId.Null, ProfileType, profileName_2_copy, position_3_copy, XDim, YDim, WallThickness, InnerFilletRadius, OuterFilletRadius, contentHash));
				if (existingIds != null)
				{
					// Candidates are tried in ascending id order and the first deep-equal one is
					// reused, which keeps the choice stable when several match.
					foreach (var eid in existingIds.OrderBy(x => x.Id))
					{
						var candidate = (IfcRectangleHollowProfileDef)target.GetObject(eid);
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(IfcId, eid);
							return;
						}
					}
				}

				var result = new IfcRectangleHollowProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, profileName_2_copy, position_3_copy, XDim, YDim, WallThickness, InnerFilletRadius, OuterFilletRadius, contentHash);
				result.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, and each add-on receives the
				// new id as its hook.
				map.Add(IfcId, result.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
				{
					foreach (var a in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
				}
			}
		}

		/// <summary>
		/// Nothing to do, matching AddOnTo, which names no object this one attaches to.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// Shallow comparison: references are compared by id, not by what they point to, so a match
		/// is meaningful only within one database. The class is sealed, so the type test alone
		/// rules out every other class.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null)
				return false;
			if (!(item is IfcRectangleHollowProfileDef t))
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
			if (this.WallThickness != t.WallThickness)
				return false;
			if (this.InnerFilletRadius != t.InnerFilletRadius)
				return false;
			if (this.OuterFilletRadius != t.OuterFilletRadius)
				return false;
			return true;
		}

		/// <summary>
		/// Hashes the fields that SameContent compares, in declaration order, with references
		/// entering as ids.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> wallThickness_6, Entry<double> innerFilletRadius_7, Entry<double> outerFilletRadius_8)
		{
			var c = new Crc32();
			c.Add((byte)profileType_1.Data);
			// The enum value is hashed only when the entry holds a value, so two Null entries hash
			// alike whatever placeholder value they carry.
			if (profileType_1.Data == DataEntry.Value)
				c.Add((byte)profileType_1.Value);
			c.Add(profileName_2);
			c.Add(position_3);
			c.Add(xDim_4);
			c.Add(yDim_5);
			c.Add(wallThickness_6);
			c.Add(innerFilletRadius_7);
			c.Add(outerFilletRadius_8);
			return c.Inverse;
		}

		/// <summary>
		/// Returns no hook objects, so this profile is not an add-on of anything.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Works like the content hash, except that each reference contributes the deep hash of the
		/// object it points to and the add-ons attached to this id are hashed last, so equal
		/// structures in different databases hash alike.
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
			c.Add(WallThickness);
			c.Add(InnerFilletRadius);
			c.Add(OuterFilletRadius);
			// When addOns is null or has no entry for this id, a null list is passed on.
			var addOn = addOns != null && addOns.TryGetValue(IfcId, out var aos) ? aos : null;
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return c.Inverse;
		}

		/// <summary>
		/// Structural comparison across databases: plain values are compared directly, the two
		/// references are followed into their own databases, and the add-on sets of both objects
		/// must also match.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null)
				return false;
			if (!(item is IfcRectangleHollowProfileDef t))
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
			if (this.WallThickness != t.WallThickness)
				return false;
			if (this.InnerFilletRadius != t.InnerFilletRadius)
				return false;
			if (this.OuterFilletRadius != t.OuterFilletRadius)
				return false;
			// Each side looks up its add-ons by its own id, since the two objects may come from
			// different databases.
			var addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var aos) ? aos : null;
			var candidateAddOn = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out var caos) ? caos : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, t.Database, candidateAddOn, itemAddOns, true);
		}
	}
}
