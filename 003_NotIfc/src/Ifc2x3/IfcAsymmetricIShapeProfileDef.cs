/*
 * Holds an I-section profile whose top flange has its own width, thickness and fillet radius, plus
 * a centre-of-gravity value, as an object with read-only fields in an IfcDatabase. Objects reach
 * the database in two ways: Spawn hashes the twelve attributes and reuses an equal stored object
 * when one exists, and the public constructor is used by the importer and by merge copies.
 * TryAsymmetricIShapeProfileDefFromIfcString turns one instance's attribute strings into entries,
 * and ToString writes them back in the same order. SameContent and ComputeContentHash compare
 * stored ids and values as they are, while DeepHash and DeepEquals follow the two references into
 * their databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Inherits the first eight attributes from IfcIShapeProfileDef; the four fields below extend
	/// it and occupy positions 8 to 11 in both the importer and ToString.
	/// </summary>
	public sealed class IfcAsymmetricIShapeProfileDef : IfcIShapeProfileDef
    {

		/// <summary>
		/// Each Entry pairs a DataEntry tag with a value; when the importer cannot parse an
		/// attribute it stores DataEntry.Null with a default value.
		/// </summary>
		public readonly Entry<double> TopFlangeWidth;
		public readonly Entry<double> TopFlangeThickness;
		public readonly Entry<double> TopFlangeFilletRadius;
		public readonly Entry<double> CentreOfGravityInY;
		
		public override IfcClassId ClassId()
        {
			return IfcClassId.IfcAsymmetricIShapeProfileDef;
        }

        /// <summary>
        /// Computes the content hash from the same arguments and then calls AddToDatabase, so every
        /// object built this way is registered under the given id at once.
        /// </summary>
        public IfcAsymmetricIShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> centreOfGravityInY_12)
            : this(database, id, profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, centreOfGravityInY_12, ComputeContentHash(profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, centreOfGravityInY_12))
        {
			AddToDatabase();
        }
        
        /// <summary>
        /// Only assigns fields and never touches the database, which lets Spawn build a throwaway
        /// probe with a null database and IfcId.Null.
        /// </summary>
        private IfcAsymmetricIShapeProfileDef( IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> centreOfGravityInY_12, uint contentHash) 
            : base(database, id, profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, contentHash)
        {
			TopFlangeWidth = topFlangeWidth_9;
			TopFlangeThickness = topFlangeThickness_10;
			TopFlangeFilletRadius = topFlangeFilletRadius_11;
			CentreOfGravityInY = centreOfGravityInY_12;
		}

        public static IfcAsymmetricIShapeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> centreOfGravityInY_12)
        {
			// Existance check
			var ch = ComputeContentHash(profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, centreOfGravityInY_12);
			// The probe carries the precomputed hash so ExistingIfcId can match on content; ex is
			// null when nothing matches.
			var ex = db.ExistingIfcId(new Ifc2x3.IfcAsymmetricIShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, centreOfGravityInY_12, ch));
			if (ex != null)
            {
				// Several stored objects may match, and the smallest id wins: matches #12 and #40
				// give #12, so repeated calls with equal data keep returning #12.
				return (Ifc2x3.IfcAsymmetricIShapeProfileDef)db.GetObject(new IfcId(ex.Select(x => x.Id).Min()));
            }
			// A new object takes the id one above the current maximum, e.g. #41 when #40 is
			// highest, and needs the explicit AddToDatabase because the private constructor does
			// not add it.
			var n = new Ifc2x3.IfcAsymmetricIShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, overallWidth_4, overallDepth_5, webThickness_6, flangeThickness_7, filletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, centreOfGravityInY_12, ch);
			n.AddToDatabase();
			return n;
        }

		/// <summary>
		/// Used by importer
		/// </summary>
		public static (bool, IfcBase) TryAsymmetricIShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
			// success starts true and is cleared by any attribute that fails to parse; parsing
			// still continues so every bad attribute gets its own error message.
			var success = true;

			// A position missing from data is treated as if it had been written as "$", so a short
			// list never causes an index error.
			var ProfileType_1str = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(ProfileType_1str, out Entry<IfcProfileTypeEnum> ProfileType_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from {ProfileType_1str}");
				// The fallback Null entry lets construction go ahead despite the parse failure.
				ProfileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}
			var ProfileName_2str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ProfileName_2str, out Entry<IfcId> ProfileName_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {ProfileName_2str}");
				ProfileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var Position_3str = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(Position_3str, out Entry<IfcId> Position_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<IfcId> from {Position_3str}");
				Position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var OverallWidth_4str = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(OverallWidth_4str, out Entry<double> OverallWidth_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {OverallWidth_4str}");
				OverallWidth_4 = new Entry<double>(DataEntry.Null, default(double));
			}
			var OverallDepth_5str = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(OverallDepth_5str, out Entry<double> OverallDepth_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {OverallDepth_5str}");
				OverallDepth_5 = new Entry<double>(DataEntry.Null, default(double));
			}
			var WebThickness_6str = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(WebThickness_6str, out Entry<double> WebThickness_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {WebThickness_6str}");
				WebThickness_6 = new Entry<double>(DataEntry.Null, default(double));
			}
			var FlangeThickness_7str = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(FlangeThickness_7str, out Entry<double> FlangeThickness_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {FlangeThickness_7str}");
				FlangeThickness_7 = new Entry<double>(DataEntry.Null, default(double));
			}
			var FilletRadius_8str = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(FilletRadius_8str, out Entry<double> FilletRadius_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {FilletRadius_8str}");
				FilletRadius_8 = new Entry<double>(DataEntry.Null, default(double));
			}
			// Positions 8 to 11 carry the attributes added by this class and follow the same
			// fallback pattern.
			var TopFlangeWidth_9str = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(TopFlangeWidth_9str, out Entry<double> TopFlangeWidth_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {TopFlangeWidth_9str}");
				TopFlangeWidth_9 = new Entry<double>(DataEntry.Null, default(double));
			}
			var TopFlangeThickness_10str = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(TopFlangeThickness_10str, out Entry<double> TopFlangeThickness_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {TopFlangeThickness_10str}");
				TopFlangeThickness_10 = new Entry<double>(DataEntry.Null, default(double));
			}
			var TopFlangeFilletRadius_11str = data.Count > 10 ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(TopFlangeFilletRadius_11str, out Entry<double> TopFlangeFilletRadius_11))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {TopFlangeFilletRadius_11str}");
				TopFlangeFilletRadius_11 = new Entry<double>(DataEntry.Null, default(double));
			}
			var CentreOfGravityInY_12str = data.Count > 11 ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(CentreOfGravityInY_12str, out Entry<double> CentreOfGravityInY_12))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAsymmetricIShapeProfileDef {id.ToIfcString()} : Cannot parse Entry<double> from {CentreOfGravityInY_12str}");
				CentreOfGravityInY_12 = new Entry<double>(DataEntry.Null, default(double));
			}
			// Built through the public constructor, so the object is added to the database under
			// id even when success is false; the caller receives both the flag and the object.
			return (success, new IfcAsymmetricIShapeProfileDef(database, id, ProfileType_1, ProfileName_2, Position_3, OverallWidth_4, OverallDepth_5, WebThickness_6, FlangeThickness_7, FilletRadius_8, TopFlangeWidth_9, TopFlangeThickness_10, TopFlangeFilletRadius_11, CentreOfGravityInY_12));
		}
		
        public override string ToString()
        {
            // Writes the attributes in the order the importer reads them, positions 0 to 11;
            // ProfileName is the only one written through SelectToIfcString with the database.
            return $"{IfcId.ToIfcString()}= IFCASYMMETRICISHAPEPROFILEDEF("+
			$"{ProfileType.ToIfcString()},"+
			$"{ProfileName.SelectToIfcString(Database)},"+
			$"{Position.ToIfcString()},"+
			$"{OverallWidth.ToIfcString()},"+
			$"{OverallDepth.ToIfcString()},"+
			$"{WebThickness.ToIfcString()},"+
			$"{FlangeThickness.ToIfcString()},"+
			$"{FilletRadius.ToIfcString()},"+
			$"{TopFlangeWidth.ToIfcString()},"+
			$"{TopFlangeThickness.ToIfcString()},"+
			$"{TopFlangeFilletRadius.ToIfcString()},"+
			$"{CentreOfGravityInY.ToIfcString()}"+
			");";
        }
		
		#region Refence-related
		
        /// <summary>
        /// Yields only the ids collected by the base class; the four fields added here are numeric
        /// and hold no references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
                yield return x;
        }
		#endregion
		
		#region Merge-related
		
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
			// This object's own id and both reference fields are translated through map by
			// IfcIdCopy, so the copy's references are expressed in the target's ids.
			var IfcId_0 = this.IfcId.IfcIdCopy(map);
			var ProfileName_2 = this.ProfileName.IfcIdCopy(map);
			var Position_3 = this.Position.IfcIdCopy(map);
            // The public constructor registers the copy in other as it is created; enum and
            // numeric entries pass unchanged.
            var item = new Ifc2x3.IfcAsymmetricIShapeProfileDef(other, IfcId_0, ProfileType, ProfileName_2, Position_3, OverallWidth, OverallDepth, WebThickness, FlangeThickness, FilletRadius, TopFlangeWidth, TopFlangeThickness, TopFlangeFilletRadius, CentreOfGravityInY);
        }

        public override bool SameData(IIfcBase item)
        {
			// Plain data equality is treated as identical to content equality for this type.
			return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
			// Compares every attribute with ==, so reference fields match only when they hold the
			// same ids, not when they point to equal objects; null or any other type gives false.
			if (item != null && item is Ifc2x3.IfcAsymmetricIShapeProfileDef other &&
				this.ProfileType == other.ProfileType && 
				this.ProfileName == other.ProfileName && 
				this.Position == other.Position && 
				this.OverallWidth == other.OverallWidth && 
				this.OverallDepth == other.OverallDepth && 
				this.WebThickness == other.WebThickness && 
				this.FlangeThickness == other.FlangeThickness && 
				this.FilletRadius == other.FilletRadius && 
				this.TopFlangeWidth == other.TopFlangeWidth && 
				this.TopFlangeThickness == other.TopFlangeThickness && 
				this.TopFlangeFilletRadius == other.TopFlangeFilletRadius && 
				this.CentreOfGravityInY == other.CentreOfGravityInY)
				return true;
			return false;
        }
		/// <summary>
		/// Covers the same twelve attributes that SameContent compares, so the hash Spawn computes
		/// fits the equality check used to find existing objects.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> overallWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> flangeThickness_7, Entry<double> filletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> centreOfGravityInY_12)
        {
			var h = new Crc32();
			// The enum is hashed as its DataEntry tag byte, plus its value byte only when the tag
			// is Value, so two unset entries hash alike whatever value they store.
			h.Add((byte)profileType_1.Data);
			if (profileType_1.Data == DataEntry.Value)
				h.Add((byte)profileType_1.Value);
			// References are hashed by their ids here, whereas DeepHash passes them through
			// AddDeepHash with the database.
			h.Add(profileName_2);
			h.Add(position_3);
			h.Add(overallWidth_4);
			h.Add(overallDepth_5);
			h.Add(webThickness_6);
			h.Add(flangeThickness_7);
			h.Add(filletRadius_8);
			h.Add(topFlangeWidth_9);
			h.Add(topFlangeThickness_10);
			h.Add(topFlangeFilletRadius_11);
			h.Add(centreOfGravityInY_12);
			return h.Inverse;
		}

		#endregion

		#region Deep comparison

		public override IEnumerable<IfcId> AddOnTo()
        {
			return Enumerable.Empty<IfcId>();
		}

        /// <summary>
        /// Mirrors ComputeContentHash field for field, except that ProfileName and Position go
        /// through AddDeepHash with the database and addOns, and the hash of this object's add-on
        /// list is appended at the end.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
			var h = new Crc32();

			h.Add((byte)ProfileType.Data);
			if (ProfileType.Data == DataEntry.Value)
				h.Add((byte)ProfileType.Value);
			h.AddDeepHash(Database, ProfileName, addOns);
			h.AddDeepHash(Database, Position, addOns);
			h.Add(OverallWidth);
			h.Add(OverallDepth);
			h.Add(WebThickness);
			h.Add(FlangeThickness);
			h.Add(FilletRadius);
			h.Add(TopFlangeWidth);
			h.Add(TopFlangeThickness);
			h.Add(TopFlangeFilletRadius);
			h.Add(CentreOfGravityInY);

			// addOns may be null or may lack this id; in either case x is null and
			// DeepHashExpressSet receives null.
			var x = (addOns != null && addOns.TryGetValue(this.IfcId, out var y) ? y : null);
			h.Add(Database.DeepHashExpressSet(x, addOns, true));
			return h.Inverse;
		}

        /// <summary>
        /// Checks fields in the same order as DeepHash and returns false at the first mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
			if (item == null) return false;
			var o = item as Ifc2x3.IfcAsymmetricIShapeProfileDef;
			if (o == null) return false;
			// ProfileType and every numeric entry are compared directly; only the two references
			// are resolved, each in its own database, which may differ between the two objects.
			if (ProfileType != o.ProfileType) return false;
			if (!Database.DeepEquals(ProfileName, thisAddOns, o.Database, o.ProfileName, itemAddOns)) return false;
			if (!Database.DeepEquals(Position, thisAddOns, o.Database, o.Position, itemAddOns)) return false;
			if (OverallWidth != o.OverallWidth) return false;
			if (OverallDepth != o.OverallDepth) return false;
			if (WebThickness != o.WebThickness) return false;
			if (FlangeThickness != o.FlangeThickness) return false;
			if (FilletRadius != o.FilletRadius) return false;
			if (TopFlangeWidth != o.TopFlangeWidth) return false;
			if (TopFlangeThickness != o.TopFlangeThickness) return false;
			if (TopFlangeFilletRadius != o.TopFlangeFilletRadius) return false;
			if (CentreOfGravityInY != o.CentreOfGravityInY) return false;

			// Each add-on list is looked up by that object's own id in its own map, then the two
			// lists are passed to DeepEqualsExpressSet.
			var x = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var y) ? y : null);
			var z = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var q) ? q : null);
			return Database.DeepEqualsExpressSet(x, thisAddOns, o.Database, z, itemAddOns, true);
		}
		
		#endregion
	}
}
