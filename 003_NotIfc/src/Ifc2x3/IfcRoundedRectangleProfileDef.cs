/*
 * Models a rounded rectangle profile, adding RoundingRadius to the attributes of
 * IfcRectangleProfileDef. The entity has no GlobalId, so Spawn identifies it by content alone: it
 * hashes the attributes, looks for an equal profile already in the database and reuses it,
 * creating a new one only if none matches. The parser, ToString, AddCopyTo and the comparison
 * methods all use the attribute order ProfileType, ProfileName, Position, XDim, YDim,
 * RoundingRadius. DeepHash and DeepEquals resolve references through the database instead of
 * comparing ids.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3 {

	public sealed class IfcRoundedRectangleProfileDef : IfcRectangleProfileDef {
		public override IfcClassId ClassId()=> IfcClassId.IfcRoundedRectangleProfileDef;
		/// <summary>
		/// Required attribute, but a failed parse still leaves a Null entry with 0 as its value.
		/// </summary>
		public readonly Entry<double> RoundingRadius;	//double
		/// <summary>
		/// Used by the parser and AddCopyTo. Unlike Spawn, it registers the object without looking
		/// for an equal existing profile.
		/// </summary>
		public IfcRoundedRectangleProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> roundingRadius_6)
			: this(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6, ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6)) {
			AddToDatabase();
		}
		/// <summary>
		/// Leaves the object unregistered, which lets Spawn build a probe with no database and a
		/// Null id.
		/// </summary>
		private IfcRoundedRectangleProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> roundingRadius_6, UInt32 contentHash)
			: base(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, contentHash) {
			this.RoundingRadius = roundingRadius_6;
		}
		public static IfcRoundedRectangleProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> roundingRadius_6)
		{
			UInt32 contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6);
			// The probe exists only to be matched by ExistingIfcId. It was built with the private
			// constructor, so it never enters db.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcRoundedRectangleProfileDef(null, NotIfc.IfcId.Null, profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6, contentHash));
			// A non-null result means a match was found, and the match with the lowest id wins:
			// matches #12 and #7 return #7.
			if (existing != null)
				return (IfcRoundedRectangleProfileDef)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

			// The new id is one past the maximum. Registration is called explicitly here because
			// the private constructor skips it.
			IfcRoundedRectangleProfileDef newIfc = new IfcRoundedRectangleProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6, contentHash);
			newIfc.AddToDatabase();
			return newIfc;
		}
		/// <summary>
		/// Parsing starts at data[0] because this entity has no GlobalId slot. Items past the end
		/// of data are read as "$". Failures are logged, replaced by Null entries and reported
		/// through the bool, but the object is still created and registered.
		/// </summary>
		public static (bool, IfcBase) TryRoundedRectangleProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string s;
			bool ok = true;
			//parse attribute 0 : Entry<IfcProfileTypeEnum> ProfileType
			s = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcProfileTypeEnum> profileType_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + s);
				// The enum fallback uses the NULL member as its placeholder value.
				profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}
			//parse attribute 1 : Entry<IfcId> ProfileName
			s = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> profileName_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				profileName_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			//parse attribute 2 : Entry<IfcId> Position
			s = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				position_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			//parse attribute 3 : Entry<double> XDim
			s = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<double> xDim_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				xDim_4 = new Entry<double>(DataEntry.Null, 0);
			}
			//parse attribute 4 : Entry<double> YDim
			s = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<double> yDim_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				yDim_5 = new Entry<double>(DataEntry.Null, 0);
			}
			//parse attribute 5 : Entry<double> RoundingRadius
			s = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<double> roundingRadius_6))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedRectangleProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				roundingRadius_6 = new Entry<double>(DataEntry.Null, 0);
			}
			return (ok, new IfcRoundedRectangleProfileDef(database, id, profileType_1, profileName_2, position_3, xDim_4, yDim_5, roundingRadius_6));
		}
		public override string ToString()
		{
			// Attribute order matches the parser's indices 0 to 5. ProfileName is written through
			// SelectToIfcString with the database.
			string str = this.IfcId.ToIfcString() + "= IFCROUNDEDRECTANGLEPROFILEDEF(";
			str += ImportIO.ToIfcString(ProfileType) + ",";
			str += ImportIO.SelectToIfcString(ProfileName,Database) + ",";
			str += ImportIO.ToIfcString(Position) + ",";
			str += ImportIO.ToIfcString(XDim) + ",";
			str += ImportIO.ToIfcString(YDim) + ",";
			str += ImportIO.ToIfcString(RoundingRadius);
			return str + ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Only ProfileName and Position are references, so only they are remapped. ProfileType and
		/// the three dimensions are copied as values, and the copy is registered in other with no
		/// check for an equal profile.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId copyId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> copy_ProfileName = ProfileName.IfcIdCopy(map);
			Entry<IfcId> copy_Position = Position.IfcIdCopy(map);
			IfcRoundedRectangleProfileDef copy = new IfcRoundedRectangleProfileDef(other, copyId, ProfileType, copy_ProfileName, copy_Position, XDim, YDim, RoundingRadius);
		}
		/// <summary>
		/// With no GlobalId or owner data, identity and content are the same thing here.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			if (!(item is IfcRoundedRectangleProfileDef other)) return false;
			if (ProfileType != other.ProfileType) return false;
			if (ProfileName != other.ProfileName) return false;
			if (Position != other.Position) return false;
			if (XDim != other.XDim) return false;
			if (YDim != other.YDim) return false;
			if (RoundingRadius != other.RoundingRadius) return false;
			return true;
		}
		/// <summary>
		/// ProfileType adds its Data state byte, and its value byte only when Data is Value. Any
		/// two Null entries therefore hash the same, whatever placeholder they carry.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> xDim_4, Entry<double> yDim_5, Entry<double> roundingRadius_6) {
			Crc32 crc = new Crc32();
			crc.Add((byte)profileType_1.Data);
			if (profileType_1.Data == DataEntry.Value)
				crc.Add((byte)profileType_1.Value);
			crc.Add(profileName_2);
			crc.Add(position_3);
			crc.Add(xDim_4);
			crc.Add(yDim_5);
			crc.Add(roundingRadius_6);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Hashes ProfileType the same way ComputeContentHash does. References are followed through
		/// AddDeepHash, and the add-ons listed under this IfcId are hashed last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			crc.Add((byte)ProfileType.Data);
			if (ProfileType.Data == DataEntry.Value)
				crc.Add((byte)ProfileType.Value);
			crc.AddDeepHash(Database, ProfileName, addOns);
			crc.AddDeepHash(Database, Position, addOns);
			crc.Add(XDim);
			crc.Add(YDim);
			crc.Add(RoundingRadius);
			List<IfcId> addOn = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnlist) ? addOnlist : null);
			crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// ProfileType and the three dimensions are compared directly. The two references are
		/// resolved in each side's own database, in the order DeepHash uses, before the add-on sets
		/// are compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcRoundedRectangleProfileDef other)) return false;
			if (ProfileType != other.ProfileType) return false;
			if (!Database.DeepEquals(ProfileName, thisAddOns, other.Database, other.ProfileName, itemAddOns)) return false;
			if (!Database.DeepEquals(Position, thisAddOns, other.Database, other.Position, itemAddOns)) return false;
			if (XDim != other.XDim) return false;
			if (YDim != other.YDim) return false;
			if (RoundingRadius != other.RoundingRadius) return false;
			List<IfcId> addOn = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnlist) ? addOnlist : null);
			List<IfcId> thatAddOn = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> thatAddOnlist) ? thatAddOnlist : null);
			if (!Database.DeepEqualsExpressSet(addOn, thisAddOns, other.Database, thatAddOn, itemAddOns, true)) return false;
			return true;
		}
	}
}
