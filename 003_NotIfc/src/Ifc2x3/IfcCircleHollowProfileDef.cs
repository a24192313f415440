/*
 * Holds one IFCCIRCLEHOLLOWPROFILEDEF record: the four profile fields of IfcCircleProfileDef plus
 * WallThickness. Its public constructor hashes all five fields and hands that hash to the base
 * class's protected constructor. As a result the base never computes its own hash, and the record
 * is registered once, by this class. Parsing, Spawn, copying and the comparison methods follow the
 * same pattern as the base class, each extended with WallThickness as the last field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcCircleHollowProfileDef : IfcCircleProfileDef
	{
		public readonly Entry<double>                              WallThickness;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCircleHollowProfileDef;
		}
		/// <summary>
		/// Registration happens only here. The private constructor chains to the base's protected
		/// one, which neither hashes nor registers, so the base's public constructor and its
		/// AddToDatabase call are not reached.
		/// </summary>
		public IfcCircleHollowProfileDef(
			IfcDatabase                                  database,
			IfcId                                        id,
			Entry<IfcProfileTypeEnum /* .AREA. */>       profileType_1,
			Entry<IfcId /* IfcLabel */>                  profileName_2,
			Entry<IfcId /* IfcAxis2Placement2D */>       position_3,
			Entry<double /* Positive IfcPositiveLengthMeasure */> radius_4,
			Entry<double /* IfcPositiveLengthMeasure */> wallThickness_5
			) : this(database, id, profileType_1, profileName_2, position_3, radius_4, wallThickness_5, ComputeContentHash(profileType_1, profileName_2, position_3, radius_4, wallThickness_5))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Sets only WallThickness; the inherited fields and the five-field hash are stored by the
		/// base constructor.
		/// </summary>
		private IfcCircleHollowProfileDef(
			IfcDatabase                                  database,
			IfcId                                        id,
			Entry<IfcProfileTypeEnum /* .AREA. */>       profileType_1,
			Entry<IfcId /* IfcLabel */>                  profileName_2,
			Entry<IfcId /* IfcAxis2Placement2D */>       position_3,
			Entry<double /* Positive IfcPositiveLengthMeasure */> radius_4,
			Entry<double /* IfcPositiveLengthMeasure */> wallThickness_5,
			uint                                         contentHash
			) : base(database, id, profileType_1, profileName_2, position_3, radius_4, contentHash)
		{
			WallThickness                                    = wallThickness_5;
		}
		/// <summary>
		/// Looks for an existing record with the same five-field content, using a probe that has a
		/// null database and is not registered by its constructor. If several records match, the
		/// one with the smallest Id is returned. Otherwise the new record gets MaxIfcId() + 1 and
		/// is registered explicitly, because the private constructor does not do it.
		/// </summary>
		public static IfcCircleHollowProfileDef Spawn(
			IfcDatabase                                  db,
			Entry<IfcProfileTypeEnum /* .AREA. */>       profileType_1,
			Entry<IfcId /* IfcLabel */>                  profileName_2,
			Entry<IfcId /* IfcAxis2Placement2D */>       position_3,
			Entry<double /* Positive IfcPositiveLengthMeasure */> radius_4,
			Entry<double /* IfcPositiveLengthMeasure */> wallThickness_5
			)
		{
			uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, radius_4, wallThickness_5);
			var nearObject = db.ExistingIfcId(new IfcCircleHollowProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, radius_4, wallThickness_5, contentHash));
			if (nearObject != null) return (IfcCircleHollowProfileDef)db.GetObject(new IfcId(nearObject.Select(x => x.Id).Min()));
			var obj = new IfcCircleHollowProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, radius_4, wallThickness_5, contentHash);
			obj.AddToDatabase();
			return obj;
		}
		/// <summary>
		/// Reads five positional arguments in this order: profile type, profile name, position,
		/// radius, wall thickness. Any index past the end of data reads as "$". Each failure is
		/// logged, clears ok and leaves a null entry holding zero or NULL, and parsing continues so
		/// that every bad field gets reported. The record is built and registered even when ok is
		/// false.
		/// </summary>
		public static (bool, IfcBase) TryCircleHollowProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool ok = true;
			string stepData = 0 < data.Count ? data[0] : "$";
			Entry<IfcProfileTypeEnum /* .AREA. */> profileType_1;
			if (!ImportIO.TryFromIfcString(stepData, out profileType_1)) {
            	ok = false;
	           Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + stepData);
			   profileType_1 = new Entry<IfcProfileTypeEnum /* .AREA. */>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}

			stepData = 1 < data.Count ? data[1] : "$";
			Entry<IfcId /* IfcLabel */> profileName_2;
			if (!ImportIO.TryFromIfcString(stepData, out profileName_2)) {
            	ok = false;
	           Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stepData);
			   profileName_2 = new Entry<IfcId /* IfcLabel */>(DataEntry.Null, IfcId.Null);
			}

			stepData = 2 < data.Count ? data[2] : "$";
			Entry<IfcId /* IfcAxis2Placement2D */> position_3;
			if (!ImportIO.TryFromIfcString(stepData, out position_3)) {
            	ok = false;
	           Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stepData);
			   position_3 = new Entry<IfcId /* IfcAxis2Placement2D */>(DataEntry.Null, IfcId.Null);
			}

			stepData = 3 < data.Count ? data[3] : "$";
			Entry<double /* Positive IfcPositiveLengthMeasure */> radius_4;
			if (!ImportIO.TryFromIfcString(stepData, out radius_4)) {
                ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stepData);
				radius_4 = new Entry<double /* Positive IfcPositiveLengthMeasure */>(DataEntry.Null, 0);
			}

			stepData = 4 < data.Count ? data[4] : "$";
			Entry<double /* IfcPositiveLengthMeasure */> wallThickness_5;
			if (!ImportIO.TryFromIfcString(stepData, out wallThickness_5)) {
                ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + stepData);
				wallThickness_5 = new Entry<double /* IfcPositiveLengthMeasure */>(DataEntry.Null, 0);
			}


			return (ok, new IfcCircleHollowProfileDef(database, id, profileType_1, profileName_2, position_3, radius_4, wallThickness_5));
		}

		/// <summary>
		/// Emits the five arguments in parse order, comma separated, after the id text and "=
		/// IFCCIRCLEHOLLOWPROFILEDEF(". ProfileName goes through the select writer together with
		/// the database, while Position is written directly.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCCIRCLEHOLLOWPROFILEDEF(" +
				ImportIO.ToIfcString(ProfileType) + "," +
				ImportIO.SelectToIfcString(ProfileName, Database) + "," +
				ImportIO.ToIfcString(Position) + "," +
				ImportIO.ToIfcString(Radius) + "," +
				ImportIO.ToIfcString(WallThickness) +
				");"
			;
		}


		/// <summary>
		/// Adds nothing of its own, because WallThickness is a number; only the inherited
		/// references are reported.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var x in base.ReferencedIfcIds()) yield return x;
		}

		/// <summary>
		/// Only the record's own id, ProfileName and Position are remapped through map.
		/// ProfileType, Radius and WallThickness are values and pass unchanged to the public
		/// constructor, which registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id_1 = this.IfcId.IfcIdCopy(map);
			var id_2 = ProfileName.IfcIdCopy(map);
			var id_3 = Position   .IfcIdCopy(map);
			new IfcCircleHollowProfileDef(other, id_1, ProfileType, id_2, id_3, Radius, WallThickness);
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		/// <summary>
		/// No class-id check follows the cast because the class is sealed. The stored entries,
		/// including the two references, are compared as they are, without following them into the
		/// database.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var temp = item as IfcCircleHollowProfileDef;
			if (temp == null) return false;
			if (!(ProfileType == temp.ProfileType)) return false;
			if (!(ProfileName == temp.ProfileName)) return false;
			if (!(Position    == temp.Position)) return false;
			if (!(Radius == temp.Radius)) return false;
			if (!(WallThickness == temp.WallThickness)) return false;
			return true;
		}

		/// <summary>
		/// For ProfileType, the CRC takes the entry's Data state and adds the enum value only when
		/// Data is DataEntry.Value. Two entries that are not set therefore hash alike, whatever
		/// value they carry. The other four entries go in whole, in constructor order.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcProfileTypeEnum /* .AREA. */>       profileType_1,
			Entry<IfcId /* IfcLabel */>                  profileName_2,
			Entry<IfcId /* IfcAxis2Placement2D */>       position_3,
			Entry<double /* Positive IfcPositiveLengthMeasure */> radius_4,
			Entry<double /* IfcPositiveLengthMeasure */> wallThickness_5
			)
		{
			var crc = new Crc32();
			crc.Add                                           ((byte)profileType_1.Data); if (profileType_1.Data == DataEntry.Value) crc.Add((byte)profileType_1.Value);
			crc.Add                                           (profileName_2);
			crc.Add                                           (position_3);
			crc.Add                                           (radius_4);
			crc.Add                                           (wallThickness_5);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// ProfileName and Position add the deep hash of what they reference, and ProfileType is
		/// hashed as in ComputeContentHash. Radius and WallThickness are hashed by value, and the
		/// add-on id set registered under this IfcId closes the hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.Add                                                                 ((byte)ProfileType.Data); if (ProfileType.Data == DataEntry.Value) crc.Add((byte)ProfileType.Value);
			crc.AddDeepHash(Database, ProfileName                       , addOns);
			crc.AddDeepHash(Database, Position                          , addOns);
			crc.Add                                                                 (Radius);
			crc.Add                                                                 (WallThickness);
			List<IfcId> set_1 = null; if (addOns != null && addOns.TryGetValue(this.IfcId, out var temp_1)) set_1 = temp_1;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, set_1, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Uses the same field order as DeepHash. References are compared across the two databases,
		/// each side using its own add-on map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var temp = item as IfcCircleHollowProfileDef;
			if (temp == null) return false;
			if (!(ProfileType == temp.ProfileType)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ProfileName                       , thisAddOns, temp.Database, temp.ProfileName                       , itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Position                          , thisAddOns, temp.Database, temp.Position                          , itemAddOns)) return false;
			if (!(Radius == temp.Radius)) return false;
			if (!(WallThickness == temp.WallThickness)) return false;
			List<IfcId> set_1 = null; if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var temp_1)) set_1 = temp_1;
			List<IfcId> set_2 = null; if (itemAddOns != null && itemAddOns.TryGetValue(temp.IfcId, out var temp_2)) set_2 = temp_2;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, set_1, thisAddOns, temp.Database, set_2, itemAddOns, true);
		}
	}
}
