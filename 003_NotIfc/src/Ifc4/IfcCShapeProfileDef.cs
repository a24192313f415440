using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {

	/// <summary>
	/// <para>
	/// An IfcCShapeProfileDef is a parameterized closed profile to be used for e.g. describing steel profiles. The profile type is AREA and it is closed.
	/// </para>
	/// </summary>
	/// <param name="Depth">
	/// The depth of the C-shaped profile measured parallel to the local Y direction in which any constant edge radii are applied.
	///  IfcPositiveLengthMeasure
	/// </param>
	/// <param name="Width">
	/// The width of the C-shaped profile measured parallel to the local X direction of the profile. The Width is measured along the center line of the flange which may run through the middle of the edge fillet. IfcPositiveLengthMeasure
	 /// </param>
	/// <param name="WallThickness">
	/// The wall thickness of the C-shaped profile which may be measured at the transition point of flange-to-web fillet or to the inside or outside edges or faces of the flange or web.
	///  IfcPositiveLengthMeasure
	 /// </param>
	/// <param name="Girth">
	/// The girth of the C-shaped profile. The girth is the inward depth of the C-shaped profile. The wall thickness along the girth is assumed to be constant and equal to the WallThickness. IfcPositiveLengthMeasure
	/// </param>
	/// <param name="InternalFilletRadius">
	/// The radius for the internal fillet. Where used it defines a constant edge radius for all edges of the C-shaped profile. IfcPositiveLengthMeasure
	/// </param>
	public sealed class IfcCShapeProfileDef : IfcParameterizedProfileDef {

		/// <summary>
		/// Each dimension is an Entry, so it can be unset as well as hold a value; a null entry and
		/// a value of zero are kept apart in comparison and hashing.
		/// </summary>
		public readonly Entry<double> Depth;

		public readonly Entry<double> Width;

		public readonly Entry<double> WallThickness;

		public readonly Entry<double> Girth;

		public readonly Entry<double> InternalFilletRadius;

		public override IfcClassId ClassId() => IfcClassId.IfcCShapeProfileDef;

		/// <summary>
		/// <para>
		/// When used for a single value type list defined entries for SELECT constructs are handled by their fundamental type.
		/// </para>
		/// </summary>
		public IfcCShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> wallThickness_6, Entry<double> girth_7, Entry<double> internalFilletRadius_8)
			: this(database, id, profileType_1, profileName_2, position_3, depth_4, width_5, wallThickness_6, girth_7, internalFilletRadius_8, ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, width_5, wallThickness_6, girth_7, internalFilletRadius_8))
			{
			// The public constructor always registers the instance in the store. Spawn and deep
			// copy use the private constructor so they can first probe for an equal record.
			AddToDatabase();
		}

		// Delegate for setting data after hash has been computed
		private IfcCShapeProfileDef (IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> wallThickness_6, Entry<double> girth_7, Entry<double> internalFilletRadius_8, uint contentHash) : base(database, id, profileType_1, profileName_2, position_3, contentHash) {
			Depth = depth_4;
			Width = width_5;
			WallThickness = wallThickness_6;
			Girth = girth_7;
			InternalFilletRadius = internalFilletRadius_8;
		}

		/// <summary>
		/// <para>
		/// Spawn an instance with the provided data into the provided <paramref name="db"/> but reusing <see cref="IfcId"/> in case there already exist an equal instance.
		/// When used for a single value type list defined entries for SELECT constructs are handled uniformly by their fundamental type.
		/// </para>
		/// </summary>
		public static IfcCShapeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> wallThickness_6, Entry<double> girth_7, Entry<double> internalFilletRadius_8) {
			uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, width_5, wallThickness_6, girth_7, internalFilletRadius_8);
			// This probe has no database and a null id, and it is used only as a lookup key for
			// records with equal content.
			var e = db.ExistingIfcId(new IfcCShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, depth_4, width_5, wallThickness_6, girth_7, internalFilletRadius_8, contentHash));
			// If equal records already exist, the lowest id wins, so every caller gets the same
			// record.
			if (e != null) return (IfcCShapeProfileDef)db.GetObject(new IfcId(Enumerable.Min(Enumerable.Select(e, x => x.Id))));
			var s = new IfcCShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, depth_4, width_5, wallThickness_6, girth_7, internalFilletRadius_8, contentHash);
			s.AddToDatabase();
			return s;
		}

		public static (bool, IfcBase) TryCShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			string dataString;
			bool r = true;
			// Each field is read by position, and a missing position is treated as "$", so records
			// with fewer than eight arguments still parse.
			dataString = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcProfileTypeEnum> profileType_1)) {
				r = false;
				Messages.Handle(Messages.Type.Error,"IfcCShapeProfileDef "+id.ToIfcString()+" : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from "+dataString);
				// On failure a field falls back to a null entry and parsing goes on with the rest,
				// so one bad field never stops the record being created.
				profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
				}
			dataString = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> profileName_2)) {
				r = false;
				Messages.Handle(Messages.Type.Error,"IfcCShapeProfileDef "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+dataString);
				profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			dataString = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<IfcId> position_3)) {
				r = false;
				Messages.Handle(Messages.Type.Error,"IfcCShapeProfileDef "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+dataString);
				position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			dataString = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<double> depth_4)) {
				r = false;
				Messages.Handle(Messages.Type.Error,"IfcCShapeProfileDef "+id.ToIfcString()+" : Cannot parse Entry<double> from "+dataString);
				depth_4 = new Entry<double>(DataEntry.Null, default);
				}
			dataString = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<double> width_5)) {
				r = false;
				Messages.Handle(Messages.Type.Error,"IfcCShapeProfileDef "+id.ToIfcString()+" : Cannot parse Entry<double> from "+dataString);
				width_5 = new Entry<double>(DataEntry.Null, default);
				}
			dataString = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<double> wallThickness_6)) {
				r = false;
				Messages.Handle(Messages.Type.Error,"IfcCShapeProfileDef "+id.ToIfcString()+" : Cannot parse Entry<double> from "+dataString);
				wallThickness_6 = new Entry<double>(DataEntry.Null, default);
				}
			dataString = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<double> girth_7)) {
				r = false;
				Messages.Handle(Messages.Type.Error,"IfcCShapeProfileDef "+id.ToIfcString()+" : Cannot parse Entry<double> from "+dataString);
				girth_7 = new Entry<double>(DataEntry.Null, default);
				}
			dataString = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(dataString, out Entry<double> internalFilletRadius_8)) {
				r = false;
				Messages.Handle(Messages.Type.Error,"IfcCShapeProfileDef "+id.ToIfcString()+" : Cannot parse Entry<double> from "+dataString);
				internalFilletRadius_8 = new Entry<double>(DataEntry.Null, default);
				}
			return (r, new IfcCShapeProfileDef(database, id, profileType_1, profileName_2, position_3, depth_4, width_5, wallThickness_6, girth_7, internalFilletRadius_8));
		}

		/// <summary>
		/// The fields are written in the same order they are parsed, so text written here reads
		/// back into an equal record.
		/// </summary>
		public override string ToString() => $"{this.IfcId.ToIfcString()}= IFCCSHAPEPROFILEDEF({ProfileType.ToIfcString()},{ProfileName.SelectToIfcString(Database)},{Position.ToIfcString()},{Depth.ToIfcString()},{Width.ToIfcString()},{WallThickness.ToIfcString()},{Girth.ToIfcString()},{InternalFilletRadius.ToIfcString()});";

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// The C-shape fields are plain numbers, so any references come only from the inherited
			// name and position fields.
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var dstId = this.IfcId.IfcIdCopy(map);
			var dstProfileName_2 = ProfileName.IfcIdCopy(map);
			var dstPosition_3 = Position.IfcIdCopy(map);
			// Only id-typed fields pass through the map. The profile type and the numeric
			// dimensions are copied as they are.
			new IfcCShapeProfileDef(other, dstId, ProfileType, dstProfileName_2, dstPosition_3, Depth, Width, WallThickness, Girth, InternalFilletRadius);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			if (map.ContainsKey(this.IfcId)) return;
			// Referenced records are spawned into the target before hashing, because the hash
			// takes in the target-side ids.
			var dstProfileName_2 = this.ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var dstPosition_3 = this.Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			uint contentHash = ComputeContentHash(ProfileType, dstProfileName_2, dstPosition_3, Depth, Width, WallThickness, Girth, InternalFilletRadius);
			var e = target.ExistingIfcId(new IfcCShapeProfileDef(null, IfcId.Null, ProfileType, dstProfileName_2, dstPosition_3, Depth, Width, WallThickness, Girth, InternalFilletRadius, contentHash));
			if (e != null) {
				// A hash match is only a candidate. Deep equality confirms it, and the lowest
				// matching id is reused.
				foreach (var x in e.OrderBy(x => x.Id)) {
					var obj = (IfcCShapeProfileDef)target.GetObject(x);
					if (DeepEquals(thisAddOns, obj, targetAddOns, false)) { map.Add(this.IfcId,x); return; }
					}
				}
			var r = new IfcCShapeProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, dstProfileName_2, dstPosition_3, Depth, Width, WallThickness, Girth, InternalFilletRadius, contentHash);
			r.AddToDatabase();
			// The source id is mapped before add-ons are processed, so add-ons that point at this
			// record find its new id.
			map.Add(this.IfcId,r.IfcId);
			if (thisAddOns.TryGetValue(this.IfcId, out var thisAddOnList) && thisAddOnList != null) {
				foreach (var x in thisAddOnList.Select(id => Database.GetObject(id)).Where(x => x != null)) x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, r.IfcId);
				}
			}

		public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,IfcId hookId) {}

		public override bool SameData(IIfcBase item) => SameContent(item);

		public override bool SameContent(IIfcBase item) {
			if (item is IfcCShapeProfileDef t) return 
				ProfileType == t.ProfileType &&
				ProfileName == t.ProfileName &&
				Position == t.Position &&
				Depth == t.Depth &&
				Width == t.Width &&
				WallThickness == t.WallThickness &&
				Girth == t.Girth &&
				InternalFilletRadius == t.InternalFilletRadius;
			return false;
			}

		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> wallThickness_6, Entry<double> girth_7, Entry<double> internalFilletRadius_8) {
			Crc32 crc = new Crc32();
			// The entry state is hashed first and the enum value only when one is present, so a
			// null type and the first enum value never collide through their shared value.
			crc.Add((byte) profileType_1.Data);
			if (profileType_1.Data == DataEntry.Value) {
				crc.Add((byte) profileType_1.Value);
				}
			ImportIO.Add(crc, profileName_2);
			ImportIO.Add(crc, position_3);
			ImportIO.Add(crc, depth_4);
			ImportIO.Add(crc, width_5);
			ImportIO.Add(crc, wallThickness_6);
			ImportIO.Add(crc, girth_7);
			ImportIO.Add(crc, internalFilletRadius_8);
			return crc.Inverse;
			}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			// This follows the same state-then-value order as the content hash, so that records
			// DeepEquals treats as equal hash alike.
			crc.Add((byte) this.ProfileType.Data);
			if (this.ProfileType.Data == DataEntry.Value) {
				crc.Add((byte) this.ProfileType.Value);
				}
			// Referenced records are hashed by their content, not their ids, so equal structures
			// in different stores give the same deep hash.
			ImportDeepComparison.AddDeepHash(crc, Database, ProfileName, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Position, addOns);
			ImportIO.Add(crc, Depth);
			ImportIO.Add(crc, Width);
			ImportIO.Add(crc, WallThickness);
			ImportIO.Add(crc, Girth);
			ImportIO.Add(crc, InternalFilletRadius);
			var thisAddOnList = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> ido) ? ido : null;
			// The add-on set is hashed as a set, so the order of add-ons does not change the
			// result.
			crc.Add(Database.DeepHashExpressSet(thisAddOnList, addOns, true));
			return crc.Inverse;
			}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcCShapeProfileDef t)) return false;
			// The cheap value checks sit next to the reference checks, and any mismatch returns
			// early before the add-on sets are compared.
			if (ProfileType != t.ProfileType) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, t.Database, t.ProfileName, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, t.Database, t.Position, itemAddOns)) return false;
			if (Depth != t.Depth) return false;
			if (Width != t.Width) return false;
			if (WallThickness != t.WallThickness) return false;
			if (Girth != t.Girth) return false;
			if (InternalFilletRadius != t.InternalFilletRadius) return false;
			List<IfcId> idos;
			var thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out idos) ? idos : null;
			List<IfcId> ids;
			var itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out ids) ? ids : null;
			// The add-on sets are compared last, and only once every field already matches.
			return Database.DeepEqualsExpressSet(thisAddOnList, thisAddOns, t.Database, itemAddOnList, itemAddOns, true);
			}
		}
	}
