/*
 * Holds a U-shaped profile made of three inherited profile attributes and seven numeric
 * dimensions, and lets it be spawned, parsed from text, printed, compared and copied between
 * databases. Instances come from Spawn, which hands a throwaway probe to ExistingIfcId and reuses
 * the lowest-numbered match, or from the parser, which builds and registers an object even when
 * some attributes fail to parse. A CRC content hash over all ten attributes is computed before
 * construction and passed to the base class. Deep copying first copies the referenced name and
 * position objects into the target, then maps to a deeply equal existing object or creates a new
 * one and carries its add-ons across.
 */
using System.Linq;

namespace NotIfc.Ifc4 {
	/// <summary>
	///** http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifcushapeprofiledef.htm
	/// 
	/// </summary>
	public sealed class IfcUShapeProfileDef : IfcParameterizedProfileDef {
		/// <summary>
		/// Each dimension is an Entry holding a value together with its data state. They are set
		/// once in the private constructor and feed hashing, equality and text output in this
		/// declared order.
		/// </summary>
		public readonly Entry<double> Depth;
		public readonly Entry<double> FlangeWidth;
		public readonly Entry<double> WebThickness;
		public readonly Entry<double> FlangeThickness;
		public readonly Entry<double> FilletRadius;
		public readonly Entry<double> EdgeRadius;
		public readonly Entry<double> FlangeSlope;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcUShapeProfileDef;
		}
		
		/// <summary>
		/// do not use the constructor directly
		/// </summary>
		/// <param name="database"></param>
		/// <param name="id"></param>
		/// <param name="profileType_1"></param>
		/// <param name="profileName_2"></param>
		/// <param name="position_3"></param>
		/// <param name="depth_4"></param>
		/// <param name="flangeWidth_5"></param>
		/// <param name="webThickness_6"></param>
		/// <param name="flangeThickness_7"></param>
		/// <param name="filletRadius_8"></param>
		/// <param name="edgeRadius_9"></param>
		/// <param name="flangeSlope_10"></param>
		public IfcUShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9, Entry<double> flangeSlope_10) : this(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9, flangeSlope_10, 
			ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9, flangeSlope_10)) {
			// Registration happens only in this public constructor, after the private one has set
			// every field. The private constructor leaves the instance unregistered, which Spawn
			// and SpawnDeepCopyTo rely on to build probe instances with a null database.
			this.AddToDatabase();
		}
		
		/// <summary>
		/// do not use the constructor directly
		/// </summary>
		/// <param name="database"></param>
		/// <param name="id"></param>
		/// <param name="profileType_1"></param>
		/// <param name="profileName_2"></param>
		/// <param name="position_3"></param>
		/// <param name="depth_4"></param>
		/// <param name="flangeWidth_5"></param>
		/// <param name="webThickness_6"></param>
		/// <param name="flangeThickness_7"></param>
		/// <param name="filletRadius_8"></param>
		/// <param name="edgeRadius_9"></param>
		/// <param name="flangeSlope_10"></param>
		/// <param name="contentHash"></param>
		private IfcUShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9, Entry<double> flangeSlope_10, uint contentHash) : base(database, id, profileType_1, profileName_2, position_3, contentHash) {
			// The base constructor has already received the precomputed content hash, so the hash
			// must be computed from these same arguments before the call.
			Depth = depth_4;
			FlangeWidth = flangeWidth_5;
			WebThickness = webThickness_6;
			FlangeThickness = flangeThickness_7;
			FilletRadius = filletRadius_8;
			EdgeRadius = edgeRadius_9;
			FlangeSlope = flangeSlope_10;
		}

		/// <summary>
		/// spawn a new instance of IfcUShapeProfileDef
		/// </summary>
		/// <param name="db"></param>
		/// <param name="profileType_1"></param>
		/// <param name="profileName_2"></param>
		/// <param name="position_3"></param>
		/// <param name="depth_4"></param>
		/// <param name="flangeWidth_5"></param>
		/// <param name="webThickness_6"></param>
		/// <param name="flangeThickness_7"></param>
		/// <param name="filletRadius_8"></param>
		/// <param name="edgeRadius_9"></param>
		/// <param name="flangeSlope_10"></param>
		/// <returns>non-null IfcUShapeProfileDef</returns>
		public static IfcUShapeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9, Entry<double> flangeSlope_10) {
			// The hash is computed once and shared by the probe and by any new instance, so both
			// carry the same value.
			uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9, flangeSlope_10);
			// The probe has a null database and IfcId.Null and never calls AddToDatabase, so it
			// exists only to be matched against what the database already holds.
			var existing = db.ExistingIfcId(new IfcUShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9, flangeSlope_10, contentHash));
			// When several matches exist, the lowest id wins. For example, matches with ids 7 and
			// 3 return the object with id 3.
			if (existing != null) return (IfcUShapeProfileDef)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(existing, (x) => x.Id))));
			// The new id is one past the current maximum, so if MaxIfcId returns 41 the new
			// profile gets 42. The private constructor is used so that AddToDatabase runs exactly
			// once, on the next line.
			var ret = new IfcUShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9, flangeSlope_10, contentHash);
			ret.AddToDatabase();
			return ret;
		}

		/// <summary>
		/// TryUShapeProfileDefFromIfcString - tries to read the given data into a new instance of IfcUShapeProfileDef
		/// </summary>
		/// <param name="database"></param>
		/// <param name="id"></param>
		/// <param name="c"></param>
		/// <param name="data"></param>
		/// <returns>an IfcUShapeProfileDef if all data are valid</returns>
		public static (bool, IfcBase) TryUShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, System.Collections.Generic.List<string> data) {
			// ok only records whether every attribute parsed. The object is built and registered
			// in any case, and the caller receives both.
			var ok = true;
			string s;
			// A missing position in data is read as "$", the STEP marker for an unset value. With
			// four items, indices 4 through 9 all fall back to "$".
			s = 0 < data.Count ? data[0] : "$";
			// On a parse failure the error is reported with this object's id, ok becomes false,
			// and the attribute is replaced by a Null entry with a default value, so parsing
			// continues with the next attribute.
			Entry<IfcProfileTypeEnum> profileType_1; if (!ImportIO.TryFromIfcString(s, out profileType_1)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + s); profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL); }
            s = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> profileName_2; if (!ImportIO.TryFromIfcString(s, out profileName_2)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> position_3; if (!ImportIO.TryFromIfcString(s, out position_3)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
			// Failed numeric attributes fall back to a Null entry holding 0, which
			// ComputeContentHash still hashes through its Entry overload.
			Entry<double> depth_4; if (!ImportIO.TryFromIfcString(s, out depth_4)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); depth_4 = new Entry<double>(DataEntry.Null, 0d); }
            s = 4 < data.Count ? data[4] : "$";
			Entry<double> flangeWidth_5; if (!ImportIO.TryFromIfcString(s, out flangeWidth_5)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); flangeWidth_5 = new Entry<double>(DataEntry.Null, 0d); }
            s = 5 < data.Count ? data[5] : "$";
			Entry<double> webThickness_6; if (!ImportIO.TryFromIfcString(s, out webThickness_6)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); webThickness_6 = new Entry<double>(DataEntry.Null, 0d); }
            s = 6 < data.Count ? data[6] : "$";
			Entry<double> flangeThickness_7; if (!ImportIO.TryFromIfcString(s, out flangeThickness_7)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); flangeThickness_7 = new Entry<double>(DataEntry.Null, 0d); }
            s = 7 < data.Count ? data[7] : "$";
			Entry<double> filletRadius_8; if (!ImportIO.TryFromIfcString(s, out filletRadius_8)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); filletRadius_8 = new Entry<double>(DataEntry.Null, 0d); }
            s = 8 < data.Count ? data[8] : "$";
			Entry<double> edgeRadius_9; if (!ImportIO.TryFromIfcString(s, out edgeRadius_9)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); edgeRadius_9 = new Entry<double>(DataEntry.Null, 0d); }
            s = 9 < data.Count ? data[9] : "$";
			Entry<double> flangeSlope_10; if (!ImportIO.TryFromIfcString(s, out flangeSlope_10)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); flangeSlope_10 = new Entry<double>(DataEntry.Null, 0d); }
            // The public constructor registers the result in database under the given id, even
            // when ok is false.
            return (ok, new IfcUShapeProfileDef(database, id, profileType_1, profileName_2, position_3, depth_4, flangeWidth_5, webThickness_6, flangeThickness_7, filletRadius_8, edgeRadius_9, flangeSlope_10));
		}
		
		public override string ToString() {
			// The attributes are printed in the same order the parser reads them. ProfileName goes
			// through SelectToIfcString with the database, while every other attribute uses plain
			// ToIfcString.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCUSHAPEPROFILEDEF(" +
				ImportIO.ToIfcString(ProfileType) + "," +
				ImportIO.SelectToIfcString(ProfileName, Database) + "," +
				ImportIO.ToIfcString(Position) + "," +
				ImportIO.ToIfcString(Depth) + "," +
				ImportIO.ToIfcString(FlangeWidth) + "," +
				ImportIO.ToIfcString(WebThickness) + "," +
				ImportIO.ToIfcString(FlangeThickness) + "," +
				ImportIO.ToIfcString(FilletRadius) + "," +
				ImportIO.ToIfcString(EdgeRadius) + "," +
				ImportIO.ToIfcString(FlangeSlope) + ");";
		}

		/// <summary>
		/// The seven dimensions are plain numbers, so the only references are the inherited ones.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

		/// <summary>
		/// adds a copy of this to another database
		/// </summary>
		/// <param name="map"></param>
		/// <param name="other"></param>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// The object's own id and both references are translated through map, and the numeric
			// values are copied unchanged. No duplicate check is made, and the public constructor
			// registers the copy in other.
			var this_IfcId = this.IfcId.IfcIdCopy(map);
			var profileName_2 = ProfileName.IfcIdCopy(map);
			var position_3 = Position.IfcIdCopy(map);
			new IfcUShapeProfileDef(other, this_IfcId, ProfileType, profileName_2, position_3, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, EdgeRadius, FlangeSlope);
		}
		
		/// <summary>
		/// spawns a deep copy of this to another database
		/// tries to match existing
		/// </summary>
		/// <param name="map"></param>
		/// <param name="thisAddOns"></param>
		/// <param name="target"></param>
		public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
			// An entry in map means this object was already copied. Skipping it avoids a second
			// copy and the exception Dictionary.Add throws on a repeated key.
			if (!map.ContainsKey(this.IfcId)) {
				// Referenced objects are spawned into target first, so the hash and the probe
				// below use their target ids rather than ids from this database.
				var profileName_2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var position_3 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(ProfileType, profileName_2, position_3, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, EdgeRadius, FlangeSlope);
				var existing = target.ExistingIfcId(new IfcUShapeProfileDef(null, IfcId.Null, ProfileType, profileName_2, position_3, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, EdgeRadius, FlangeSlope, contentHash));
				// Candidates sharing the content hash are checked in ascending id order. The first
				// one that is also deeply equal, including add-ons, becomes the mapping, and
				// nothing new is created.
				if (existing != null) foreach (var x in existing.OrderBy((x) => x.Id)) { var r = (IfcUShapeProfileDef)target.GetObject(x); if (DeepEquals(thisAddOns, r, targetAddOns, false)) { map.Add(this.IfcId, x); return; } }
				var result = new IfcUShapeProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, profileName_2, position_3, Depth, FlangeWidth, WebThickness, FlangeThickness, FilletRadius, EdgeRadius, FlangeSlope, contentHash);
				result.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so they can find this
				// object's target id through map.
				map.Add(this.IfcId, result.IfcId);
				// Add-ons registered against this object are looked up by id, and ids that resolve
				// to no object are skipped. Each remaining add-on is hooked to the new copy
				// through result.IfcId.
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && (!(addOns is null))) foreach (var a in addOns.Select(id => Database.GetObject(id)).Where(x => !(x is null))) a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
			}
		}
		
		/// <summary>
		/// spawns this AddOn-Object to another database and hook it up to an existing copy
		/// </summary>
		/// <param name="map"></param>
		/// <param name="thisAddOns"></param>
		/// <param name="target"></param>
		/// <param name="hookId"></param>
		public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {
		}

		/// <summary>
		/// Equality of data and equality of content are the same check for this type.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }

		public override bool SameContent(IIfcBase item) {
			// References are compared as ids, not by the objects they point to. Two profiles
			// pointing to equal but separate position objects therefore differ here, unlike in
			// DeepEquals.
			if (!(item is null) && item is IfcUShapeProfileDef otherItem) return 
				ProfileType == otherItem.ProfileType && 
				ProfileName == otherItem.ProfileName && 
                Position == otherItem.Position && 
                Depth == otherItem.Depth && 
                FlangeWidth == otherItem.FlangeWidth && 
                WebThickness == otherItem.WebThickness && 
                FlangeThickness == otherItem.FlangeThickness && 
                FilletRadius == otherItem.FilletRadius && 
                EdgeRadius == otherItem.EdgeRadius && 
                FlangeSlope == otherItem.FlangeSlope;
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> flangeWidth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> edgeRadius_9, Entry<double> flangeSlope_10) {
			var hash = new Obtevia.Crc32();
			// The data state byte is always written, but the enum byte is added only when the
			// entry holds a value. Unset entries therefore hash alike whatever enum value they
			// carry.
			hash.Add((byte)profileType_1.Data); if (profileType_1.Data == DataEntry.Value) hash.Add((byte)profileType_1.Value);
			// References contribute their ids, so identical dimensions with different referenced
			// ids produce different hashes.
			hash.Add(profileName_2);
			hash.Add(position_3);
			hash.Add(depth_4);
			hash.Add(flangeWidth_5);
			hash.Add(webThickness_6);
			hash.Add(flangeThickness_7);
			hash.Add(filletRadius_8);
			hash.Add(edgeRadius_9);
			hash.Add(flangeSlope_10);
			return hash.Inverse;
		}

		/// <summary>
		/// List of IfcIds that this instance bounds
		/// </summary>
		/// <returns></returns>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
			// The sequence is empty, so instances of this type do not attach to other objects as
			// add-ons.
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// hashcode that respects addOns
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
			// This follows the same order as ComputeContentHash, but the two references are hashed
			// by their content through AddDeepHash rather than by their ids.
			var hash = new Obtevia.Crc32();
			hash.Add((byte)ProfileType.Data); if (ProfileType.Data == DataEntry.Value) hash.Add((byte)ProfileType.Value);
			ImportDeepComparison.AddDeepHash(hash, Database, ProfileName, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Position, addOns);
			hash.Add(Depth);
			hash.Add(FlangeWidth);
			hash.Add(WebThickness);
			hash.Add(FlangeThickness);
			hash.Add(FilletRadius);
			hash.Add(EdgeRadius);
			hash.Add(FlangeSlope);

			// implicit inverse property
			System.Collections.Generic.List<IfcId> itemAddOns; if (addOns is null || !addOns.TryGetValue(this.IfcId, out itemAddOns)) itemAddOns = null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// compares two instances 
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) return false;
			var other = item as IfcUShapeProfileDef; if (other is null) return false;
			// The profile type is compared before the references, so a mismatch exits before the
			// more expensive deep comparison of referenced objects.
			if (ProfileType != other.ProfileType) return false;
			// Each side's reference is resolved in its own database with its own add-on map, so
			// objects in two different databases can compare equal.
			if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, other.Database, other.ProfileName, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;
			if (Depth != other.Depth) return false;
			if (FlangeWidth != other.FlangeWidth) return false;
			if (WebThickness != other.WebThickness) return false;
			if (FlangeThickness != other.FlangeThickness) return false;
			if (FilletRadius != other.FilletRadius) return false;
			if (EdgeRadius != other.EdgeRadius) return false;
			if (FlangeSlope != other.FlangeSlope) return false;

			// implicit inverse reference
			System.Collections.Generic.List<IfcId> thisAddOnIds; if (thisAddOns is null || !thisAddOns.TryGetValue(this.IfcId, out thisAddOnIds)) thisAddOnIds = null;
			System.Collections.Generic.List<IfcId> itemAddOnIds; if (itemAddOns is null || !itemAddOns.TryGetValue(other.IfcId, out itemAddOnIds)) itemAddOnIds = null;
			// This object is equal only if the add-on sets attached to the two objects also match
			// deeply.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, other.Database, itemAddOnIds, itemAddOns, true);
		}

	}
}
