/*
 * Represents an IFC 4 curve style: a name, a font, a width and a colour reference, plus a
 * model-or-draughting flag. The public constructor computes a CRC32 content hash and registers the
 * instance in its database. The private constructor only stores fields, so Spawn and
 * SpawnDeepCopyTo can build lookup probes with a null database. Both of those reuse an entity with
 * matching content before allocating the next id above MaxIfcId. Deep copying threads one
 * source-to-target id map through the IfcIdSpawn calls, so reference fields are resolved into
 * target ids before hashing.
 */
namespace NotIfc.Ifc4
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using NotIfc;
	using Obtevia;
	/// <summary>Instance of IFCCURVESTYLE in IFC 4</summary>
	public sealed class IfcCurveStyle : IfcPresentationStyle, IIfcPresentationStyleSelect
	{
		/// <inheritdoc/>
		public readonly Entry<IfcId> CurveFont;
		/// <inheritdoc/>
		public readonly Entry<IfcId> CurveWidth; // (SELECT: IfcLengthMeasure IfcSizeSelect, IfcDescriptiveMeasure, IfcPositiveRatioMeasure IfcNonNegativeLengthMeasure IfcNormalisedRatioMeasure IfcPositiveLengthMeasure IfcDerivedMeasureValue IfcMeasureValue or IfcPositiveLengthMeasure)
		/// <inheritdoc/>
		public readonly Entry<IfcId> CurveColour; // (SELECT: IfcColourOrFactor IfcColourSelect)
		/// <inheritdoc/>
		public readonly Entry<bool> ModelOrDraughting;
		public sealed override IfcClassId ClassId() => IfcClassId.IfcCurveStyle;
		/// <summary>Spawns an IfcCurveStyle with content</summary>
		public IfcCurveStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> curveFont_2, Entry<IfcId> curveWidth_3, Entry<IfcId> curveColour_4, Entry<bool> modelOrDraughting_5) : this(database, id, name_1, curveFont_2, curveWidth_3, curveColour_4, modelOrDraughting_5,
			ComputeContentHash(name_1, curveFont_2, curveWidth_3, curveColour_4, modelOrDraughting_5))
		{
			// Registration runs only after the private constructor has set every field and the
			// hash, so the database receives a complete object.
			AddToDatabase();
		}
		/// <summary>
		/// Takes a precomputed hash so one hash value can serve both a probe and the final
		/// instance; Name and the hash go to the base class, and the other four fields are stored
		/// here.
		/// </summary>
		private IfcCurveStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> curveFont_2, Entry<IfcId> curveWidth_3, Entry<IfcId> curveColour_4, Entry<bool> modelOrDraughting_5, uint contentHash) : base(database, id, name_1, contentHash)
		{
			CurveFont = curveFont_2;
			CurveWidth = curveWidth_3;
			CurveColour = curveColour_4;
			ModelOrDraughting = modelOrDraughting_5;
		}
		/// <summary>Spawns an IfcCurveStyle with content.
		/// If an IfcCurveStyle with the same content exists in the IfcDatabase then it will be returned instead.</summary>
		public static IfcCurveStyle Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> curveFont_2, Entry<IfcId> curveWidth_3, Entry<IfcId> curveColour_4, Entry<bool> modelOrDraughting_5)
		{
			uint contentHash = ComputeContentHash(name_1, curveFont_2, curveWidth_3, curveColour_4, modelOrDraughting_5);
			// A probe with a null database and IfcId.Null serves only as the lookup key for
			// ExistingIfcId, and a null result means no match was found.
			IEnumerable<IfcId> ids = db.ExistingIfcId(new IfcCurveStyle(null, IfcId.Null, name_1, curveFont_2, curveWidth_3, curveColour_4, modelOrDraughting_5, contentHash));
			if (ids != null)
			{
				// When several stored entities match, the lowest id is returned; for example, ids
				// 12, 7 and 30 give 7.
				return (IfcCurveStyle)db.GetObject((new IfcId(ids.Select(x => x.Id).Min())));
			}
			// The new id is one above the current maximum, so a maximum of 40 gives 41; because
			// the private constructor does not register, AddToDatabase is called explicitly next.
			var ret = new IfcCurveStyle(db, new IfcId(db.MaxIfcId() + 1), name_1, curveFont_2, curveWidth_3, curveColour_4, modelOrDraughting_5, contentHash);
			ret.AddToDatabase();
			return ret;
		}
		/// <summary>Tries to create IfcCurveStyle with content from the data.</summary>
		public static (bool, IfcBase) TryCurveStyleFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
		{
			string s;
			bool complete = true;
			// A missing trailing attribute is read as "$". Each attribute is parsed independently:
			// a failure is logged, replaced by a Null entry and clears complete, so parsing of the
			// remaining attributes continues.
			s = (0 < data.Count) ? data[0] : "$";
			Entry<IfcId> name_1;
			if (!ImportIO.TryFromIfcString(s, out name_1))
			{
				complete = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurveStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> curveFont_2;
			// Font, width and colour use select parsing, which needs the database, while name uses
			// the plain parser.
			if (!ImportIO.TrySelectFromIfcString(s, database, out curveFont_2))
			{
				complete = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurveStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				curveFont_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> curveWidth_3;
			if (!ImportIO.TrySelectFromIfcString(s, database, out curveWidth_3))
			{
				complete = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurveStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				curveWidth_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> curveColour_4;
			if (!ImportIO.TrySelectFromIfcString(s, database, out curveColour_4))
			{
				complete = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurveStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				curveColour_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (4 < data.Count) ? data[4] : "$";
			Entry<bool> modelOrDraughting_5;
			if (!ImportIO.TryFromIfcString(s, out modelOrDraughting_5))
			{
				complete = false;
				Messages.Handle(Obtevia.Messages.Type.Error, "IfcCurveStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
				modelOrDraughting_5 = new Entry<bool>(DataEntry.Null, false);
			}
			// The public constructor registers the object even when complete is false, so the
			// caller gets both the flag and a stored instance.
			return (complete, new IfcCurveStyle(database, id, name_1, curveFont_2, curveWidth_3, curveColour_4, modelOrDraughting_5));
		}
		/// <summary>
		/// Attributes are written in the same order the parser reads indexes 0 to 4, so the output
		/// lines up with TryCurveStyleFromIfcString.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId)
			+ "= IFCCURVESTYLE("
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.SelectToIfcString(CurveFont, Database) + ","
			+ ImportIO.SelectToIfcString(CurveWidth, Database) + ","
			+ ImportIO.SelectToIfcString(CurveColour, Database) + ","
			+ ImportIO.ToIfcString(ModelOrDraughting) + ");";
		/// <summary>
		/// Base-class ids come first; then each of font, width and colour is yielded only when it
		/// holds a value whose id is not null, and the flag is skipped because it is not a
		/// reference.
		/// </summary>
		public sealed override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
			{
				yield return id;
			}
			if (CurveFont.Data == DataEntry.Value)
			{
				var id = CurveFont.Value;
				if (!id.IsNull)
					yield return CurveFont.Value;
			}
			if (CurveWidth.Data == DataEntry.Value)
			{
				var id = CurveWidth.Value;
				if (!id.IsNull)
					yield return CurveWidth.Value;
			}
			if (CurveColour.Data == DataEntry.Value)
			{
				var id = CurveColour.Value;
				if (!id.IsNull)
					yield return CurveColour.Value;
			}
		}
		/// <summary>
		/// Every id, including this entity's own, is translated through map, and the flag is copied
		/// unchanged; the public constructor recomputes the hash from the mapped values and
		/// registers the copy in other.
		/// </summary>
		public sealed override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			Entry<IfcId> name_1 = Name.IfcIdCopy(map);
			Entry<IfcId> curveFont_2 = CurveFont.IfcIdCopy(map);
			Entry<IfcId> curveWidth_3 = CurveWidth.IfcIdCopy(map);
			Entry<IfcId> curveColour_4 = CurveColour.IfcIdCopy(map);
			new IfcCurveStyle(other, id, name_1, curveFont_2, curveWidth_3, curveColour_4, ModelOrDraughting);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already present in map has already been copied, so repeated visits do
			// nothing.
			if (!map.ContainsKey(IfcId))
			{
				// References are spawned into the target first, so the hash and the probe below
				// use target ids rather than source ids.
				Entry<IfcId> name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> curveFont_2 = CurveFont.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> curveWidth_3 = CurveWidth.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> curveColour_4 = CurveColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(name_1, curveFont_2, curveWidth_3, curveColour_4, ModelOrDraughting);
				var existing = target.ExistingIfcId(new IfcCurveStyle(null, IfcId.Null, name_1, curveFont_2, curveWidth_3, curveColour_4, ModelOrDraughting, contentHash));
				if (existing != null)
				{
					// Candidates are checked in ascending id order, and the first one that is
					// deep-equal, including its add-ons, is reused and recorded in map.
					foreach (var ifcId in existing.OrderBy(x => x.Id))
					{
						var item = (IfcCurveStyle)target.GetObject(ifcId);
						if (DeepEquals(thisAddOns, item, targetAddOns, false))
						{
							map.Add(IfcId, ifcId);
							return;
						}
					}
				}
				// With no match, the next free id is allocated and the copy is registered; the
				// mapping is recorded before any add-ons are spawned, and each add-on receives
				// spawn.IfcId as its hook.
				var spawn = new IfcCurveStyle(target, new IfcId(target.MaxIfcId() + 1), name_1, curveFont_2, curveWidth_3, curveColour_4, ModelOrDraughting, contentHash);
				spawn.AddToDatabase();
				map.Add(IfcId, spawn.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var list) && list != null)
				{
					// Add-on ids that do not resolve to an object in the source database are
					// dropped.
					var items = list.Select(id => Database.GetObject(id)).Where(x => x != null);
					foreach (var item in items)
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
					}
				}
			}
		}
		public sealed override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		public sealed override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// Shallow equality requires the same type and all five fields equal by ==; reference
		/// fields are compared as ids without following them.
		/// </summary>
		public sealed override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				var other = item as IfcCurveStyle;
				if (other != null)
				{
					if (Name == other.Name)
					{
						if (CurveFont == other.CurveFont)
						{
							if (CurveWidth == other.CurveWidth)
							{
								if (CurveColour == other.CurveColour)
								{
									return ModelOrDraughting == other.ModelOrDraughting;
								}
							}
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// The fields are hashed in a fixed order, so changing that order would change every
		/// computed hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> curveFont_2, Entry<IfcId> curveWidth_3, Entry<IfcId> curveColour_4, Entry<bool> modelOrDraughting_5)
		{
			Crc32 contentHash = new Crc32();
			contentHash.Add(name_1);
			contentHash.Add(curveFont_2);
			contentHash.Add(curveWidth_3);
			contentHash.Add(curveColour_4);
			contentHash.Add(modelOrDraughting_5);
			return contentHash.Inverse;
		}
		public sealed override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Unlike ComputeContentHash, reference fields go through AddDeepHash with the database and
		/// the add-on map. This entity's own add-on list, or null when it has none, is then folded
		/// in.
		/// </summary>
		public sealed override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 contentHash = new Crc32();
			contentHash.AddDeepHash(Database, Name, addOns);
			contentHash.AddDeepHash(Database, CurveFont, addOns);
			contentHash.AddDeepHash(Database, CurveWidth, addOns);
			contentHash.AddDeepHash(Database, CurveColour, addOns);
			contentHash.Add(ModelOrDraughting);
			var innerAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var list)) ? list : null;
			contentHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, innerAddOns, addOns, true));
			return contentHash.Inverse;
		}
		/// <summary>
		/// Mirrors DeepHash: the fields are compared one by one, then the add-on lists of both
		/// entities are compared, each looked up under its own id in its own map.
		/// </summary>
		public sealed override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcCurveStyle o)) // Also covers if (o == null)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, CurveFont, thisAddOns, o.Database, o.CurveFont, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, CurveWidth, thisAddOns, o.Database, o.CurveWidth, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, CurveColour, thisAddOns, o.Database, o.CurveColour, itemAddOns)) return false;
			if (ModelOrDraughting != o.ModelOrDraughting) return false;
			var fromAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list)) ? list : null;
			var toAddOns = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var o_list)) ? o_list : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, fromAddOns, thisAddOns, o.Database, toAddOns, itemAddOns, true);
		}
	}
}
