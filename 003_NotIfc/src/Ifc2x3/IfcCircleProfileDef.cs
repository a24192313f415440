/*
 * Holds one IFCCIRCLEPROFILEDEF record: profile type, a profile name reference, a position
 * reference and Radius, on top of IfcParameterizedProfileDef. Unlike the sealed classes, this one
 * can be subclassed. Its protected constructor accepts a ready-made hash and does not register, so
 * a subclass such as IfcCircleHollowProfileDef can hash its extra fields and register once itself.
 * Because of that, SameContent and DeepEquals compare class ids, so a subclass record never equals
 * a plain one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public class IfcCircleProfileDef : IfcParameterizedProfileDef
	{
		public readonly Entry<double>                              Radius;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCircleProfileDef;
		}
		/// <summary>
		/// Hashes the four fields and registers the record. A subclass must not chain here, or
		/// registration would happen before its own fields are set and with a hash that leaves them
		/// out.
		/// </summary>
		public IfcCircleProfileDef(
			IfcDatabase                                  database,
			IfcId                                        id,
			Entry<IfcProfileTypeEnum /* .AREA. */>       profileType_1,
			Entry<IfcId /* IfcLabel */>                  profileName_2,
			Entry<IfcId /* IfcAxis2Placement2D */>       position_3,
			Entry<double /* Positive IfcPositiveLengthMeasure */> radius_4
			) : this(database, id, profileType_1, profileName_2, position_3, radius_4, ComputeContentHash(profileType_1, profileName_2, position_3, radius_4))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Takes the hash from the caller and stores Radius; the rest goes to
		/// IfcParameterizedProfileDef.
		/// </summary>
		protected IfcCircleProfileDef(
			IfcDatabase                                  database,
			IfcId                                        id,
			Entry<IfcProfileTypeEnum /* .AREA. */>       profileType_1,
			Entry<IfcId /* IfcLabel */>                  profileName_2,
			Entry<IfcId /* IfcAxis2Placement2D */>       position_3,
			Entry<double /* Positive IfcPositiveLengthMeasure */> radius_4,
			uint                                         contentHash
			) : base(database, id, profileType_1, profileName_2, position_3, contentHash)
		{
			Radius                                           = radius_4;
		}
		/// <summary>
		/// The probe is not registered by its constructor. The smallest matching Id is reused;
		/// otherwise the new record gets MaxIfcId() + 1, for example 8 after 7, and is registered
		/// explicitly.
		/// </summary>
		public static IfcCircleProfileDef Spawn(
			IfcDatabase                                  db,
			Entry<IfcProfileTypeEnum /* .AREA. */>       profileType_1,
			Entry<IfcId /* IfcLabel */>                  profileName_2,
			Entry<IfcId /* IfcAxis2Placement2D */>       position_3,
			Entry<double /* Positive IfcPositiveLengthMeasure */> radius_4
			)
		{
			uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, radius_4);
			var nearObject = db.ExistingIfcId(new IfcCircleProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, radius_4, contentHash));
			if (nearObject != null) return (IfcCircleProfileDef)db.GetObject(new IfcId(nearObject.Select(x => x.Id).Min()));
			var obj = new IfcCircleProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, radius_4, contentHash);
			obj.AddToDatabase();
			return obj;
		}
		/// <summary>
		/// Arguments map by position: 0 is the profile type, 1 the profile name, 2 the position and
		/// 3 the radius, and missing ones read as "$". Failures are logged with the record id, set
		/// the tuple's flag to false and leave null entries. The record is still constructed and
		/// registered, so a partly broken line still occupies its id.
		/// </summary>
		public static (bool, IfcBase) TryCircleProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool ok = true;
			string stepData = 0 < data.Count ? data[0] : "$";
			Entry<IfcProfileTypeEnum /* .AREA. */> profileType_1;
			if (!ImportIO.TryFromIfcString(stepData, out profileType_1)) {
            	ok = false;
	           Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + stepData);
			   profileType_1 = new Entry<IfcProfileTypeEnum /* .AREA. */>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}

			stepData = 1 < data.Count ? data[1] : "$";
			Entry<IfcId /* IfcLabel */> profileName_2;
			if (!ImportIO.TryFromIfcString(stepData, out profileName_2)) {
            	ok = false;
	           Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stepData);
			   profileName_2 = new Entry<IfcId /* IfcLabel */>(DataEntry.Null, IfcId.Null);
			}

			stepData = 2 < data.Count ? data[2] : "$";
			Entry<IfcId /* IfcAxis2Placement2D */> position_3;
			if (!ImportIO.TryFromIfcString(stepData, out position_3)) {
            	ok = false;
	           Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stepData);
			   position_3 = new Entry<IfcId /* IfcAxis2Placement2D */>(DataEntry.Null, IfcId.Null);
			}

			stepData = 3 < data.Count ? data[3] : "$";
			Entry<double /* Positive IfcPositiveLengthMeasure */> radius_4;
			if (!ImportIO.TryFromIfcString(stepData, out radius_4)) {
                ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stepData);
				radius_4 = new Entry<double /* Positive IfcPositiveLengthMeasure */>(DataEntry.Null, 0);
			}


			return (ok, new IfcCircleProfileDef(database, id, profileType_1, profileName_2, position_3, radius_4));
		}

		/// <summary>
		/// The order of the arguments written here matches the parse indices 0 to 3.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCCIRCLEPROFILEDEF(" +
				ImportIO.ToIfcString(ProfileType) + "," +
				ImportIO.SelectToIfcString(ProfileName, Database) + "," +
				ImportIO.ToIfcString(Position) + "," +
				ImportIO.ToIfcString(Radius) +
				");"
			;
		}


		/// <summary>
		/// Radius is a value, so only the inherited references are reported.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var x in base.ReferencedIfcIds()) yield return x;
		}

		/// <summary>
		/// ProfileType and Radius are values and pass through unchanged; only ids are translated by
		/// map, and the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_1 = this.IfcId.IfcIdCopy(map);
			var id_2 = ProfileName.IfcIdCopy(map);
			var id_3 = Position   .IfcIdCopy(map);
			new IfcCircleProfileDef(other, id_1, ProfileType, id_2, id_3, Radius);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		/// <summary>
		/// The as-cast also accepts subclasses, so the class-id check rejects a hollow profile
		/// compared against a plain one even when the shared four fields match. The reverse
		/// direction is already rejected by the subclass's own cast.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var temp = item as IfcCircleProfileDef;
			if (temp == null) return false;
			if (!(IfcClassId.IfcCircleProfileDef == temp.ClassId())) return false;
			if (!(ProfileType == temp.ProfileType)) return false;
			if (!(ProfileName == temp.ProfileName)) return false;
			if (!(Position    == temp.Position)) return false;
			if (!(Radius == temp.Radius)) return false;
			return true;
		}

		/// <summary>
		/// ProfileType contributes its Data state byte, plus its value byte only when set. For
		/// example, an entry with Data Null hashes the same whatever value it stores. Spawn uses
		/// the result to look up equal records.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcProfileTypeEnum /* .AREA. */>       profileType_1,
			Entry<IfcId /* IfcLabel */>                  profileName_2,
			Entry<IfcId /* IfcAxis2Placement2D */>       position_3,
			Entry<double /* Positive IfcPositiveLengthMeasure */> radius_4
			)
		{
			var crc = new Crc32();
			crc.Add                                           ((byte)profileType_1.Data); if (profileType_1.Data == DataEntry.Value) crc.Add((byte)profileType_1.Value);
			crc.Add                                           (profileName_2);
			crc.Add                                           (position_3);
			crc.Add                                           (radius_4);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes references by the content they point to and values directly, then the add-on set
		/// stored for this IfcId. A null addOns map or a missing key hashes as a null set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.Add                                                                 ((byte)ProfileType.Data); if (ProfileType.Data == DataEntry.Value) crc.Add((byte)ProfileType.Value);
			crc.AddDeepHash(Database, ProfileName                       , addOns);
			crc.AddDeepHash(Database, Position                          , addOns);
			crc.Add                                                                 (Radius);
			List<IfcId> set_1 = null; if (addOns != null && addOns.TryGetValue(this.IfcId, out var temp_1)) set_1 = temp_1;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, set_1, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Applies the same class-id guard as SameContent, then checks the fields in DeepHash
		/// order, following references in each record's own database and add-on map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var temp = item as IfcCircleProfileDef;
			if (temp == null) return false;
			if (!(IfcClassId.IfcCircleProfileDef == temp.ClassId())) return false;
			if (!(ProfileType == temp.ProfileType)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ProfileName                       , thisAddOns, temp.Database, temp.ProfileName                       , itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Position                          , thisAddOns, temp.Database, temp.Position                          , itemAddOns)) return false;
			if (!(Radius == temp.Radius)) return false;
			List<IfcId> set_1 = null; if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var temp_1)) set_1 = temp_1;
			List<IfcId> set_2 = null; if (itemAddOns != null && itemAddOns.TryGetValue(temp.IfcId, out var temp_2)) set_2 = temp_2;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, set_1, thisAddOns, temp.Database, set_2, itemAddOns, true);
		}
	}
}
