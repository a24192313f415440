using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	/// An L-shaped section profile defined by its parameters.
	/// Ifc definition: IfcLShapeProfileDef
	/// <para>Attributes:</para><list type="number">
	///  <item><term>ProfileType</term><description>Entry&lt;<see cref="IfcProfileTypeEnum"/>&gt;</description></item>
	///  <item><term>ProfileName</term><description>Entry&lt;<see cref="IfcLabel"/>&gt;</description></item>
	///  <item><term>Position</term><description>Entry&lt;<see cref="IfcAxis2Placement2D"/>&gt;</description></item>
	///  <item><term>Depth</term><description>Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
	///  <item><term>Width</term><description>Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
	///  <item><term>Thickness</term><description>Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
	///  <item><term>FilletRadius</term><description>Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
	///  <item><term>EdgeRadius</term><description>Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
	///  <item><term>LegSlope</term><description>Entry&lt;<see cref="IfcPlaneAngleMeasure"/>&gt;</description></item>
	///  <item><term>CentreOfGravityInX</term><description>Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
	///  <item><term>CentreOfGravityInY</term><description>Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
	/// </list>
	public sealed class IfcLShapeProfileDef : IfcParameterizedProfileDef {
		/// <summary>
		/// Attribute <b>Depth</b> of type Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;.
		/// </summary>
		public readonly Entry<double> Depth;
		/// <summary>
		/// Attribute <b>Width</b> of type Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;.
		/// </summary>
		public readonly Entry<double> Width;
		/// <summary>
		/// Attribute <b>Thickness</b> of type Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;.
		/// </summary>
		public readonly Entry<double> Thickness;
		/// <summary>
		/// Attribute <b>FilletRadius</b> of type Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;.
		/// </summary>
		public readonly Entry<double> FilletRadius;
		/// <summary>
		/// Attribute <b>EdgeRadius</b> of type Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;.
		/// </summary>
		public readonly Entry<double> EdgeRadius;
		/// <summary>
		/// Attribute <b>LegSlope</b> of type Entry&lt;<see cref="IfcPlaneAngleMeasure"/>&gt;.
		/// </summary>
		public readonly Entry<double> LegSlope;
		/// <summary>
		/// Attribute <b>CentreOfGravityInX</b> of type Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;.
		/// </summary>
		public readonly Entry<double> CentreOfGravityInX;
		/// <summary>
		/// Attribute <b>CentreOfGravityInY</b> of type Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;.
		/// </summary>
		public readonly Entry<double> CentreOfGravityInY;
		/// <summary>
		/// Returns <see cref="IfcClassId.IfcLShapeProfileDef"/>.
		/// </summary>
		/// <returns>ClasssId of the Type.</returns>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcLShapeProfileDef;
		}
		/// <summary>
		/// Constructor.<para/>
		/// Creates a new LShapeProfileDef and adds it to the database.
		///
		/// <para>Attributes:</para><list type="number">
		///  <item><term>profileType_1</term><description><see cref="IfcProfileDef.ProfileType"/>: Entry&lt;<see cref="IfcProfileTypeEnum"/>&gt;</description></item>
		///  <item><term>profileName_2</term><description><see cref="IfcProfileDef.ProfileName"/>: Entry&lt;<see cref="IfcLabel"/>&gt;</description></item>
		///  <item><term>position_3</term><description><see cref="IfcParameterizedProfileDef.Position"/>: Entry&lt;<see cref="IfcAxis2Placement2D"/>&gt;</description></item>
		///  <item><term>depth_4</term><description><see cref="Depth"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>width_5</term><description><see cref="Width"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>thickness_6</term><description><see cref="Thickness"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>filletRadius_7</term><description><see cref="FilletRadius"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>edgeRadius_8</term><description><see cref="EdgeRadius"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>legSlope_9</term><description><see cref="LegSlope"/>: Entry&lt;<see cref="IfcPlaneAngleMeasure"/>&gt;</description></item>
		///  <item><term>centreOfGravityInX_10</term><description><see cref="CentreOfGravityInX"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>centreOfGravityInY_11</term><description><see cref="CentreOfGravityInY"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		/// </list>
		/// </summary>
		public IfcLShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> thickness_6, Entry<double> filletRadius_7, Entry<double> edgeRadius_8, Entry<double> legSlope_9, Entry<double> centreOfGravityInX_10, Entry<double> centreOfGravityInY_11)
			:this(database, id, profileType_1, profileName_2, position_3, depth_4, width_5, thickness_6, filletRadius_7, edgeRadius_8, legSlope_9, centreOfGravityInX_10, centreOfGravityInY_11, ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, width_5, thickness_6, filletRadius_7, edgeRadius_8, legSlope_9, centreOfGravityInX_10, centreOfGravityInY_11)) {
			// The public constructor always registers the instance, even when an equal one already
			// exists; use Spawn to reuse an existing equal instance instead.
			AddToDatabase();
		}

		/// <summary>
		/// Internal constructor.<para/>
		/// </summary>
		private IfcLShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> thickness_6, Entry<double> filletRadius_7, Entry<double> edgeRadius_8, Entry<double> legSlope_9, Entry<double> centreOfGravityInX_10, Entry<double> centreOfGravityInY_11, uint contentHash)
			:base(database, id, profileType_1, profileName_2, position_3, contentHash) {
			Depth = depth_4;
			Width = width_5;
			Thickness = thickness_6;
			FilletRadius = filletRadius_7;
			EdgeRadius = edgeRadius_8;
			LegSlope = legSlope_9;
			CentreOfGravityInX = centreOfGravityInX_10;
			CentreOfGravityInY = centreOfGravityInY_11;
		}

		/// <summary>
		/// Static constructor.<para/>
		/// Creates a new or uses an existing LShapeProfileDef.
		/// If the database already contains an equal instance it is returned otherwise a new one is created and added to the databse.
		/// 
		/// <para>Attributes:</para><list type="number">
		///  <item><term>profileType_1</term><description><see cref="IfcProfileDef.ProfileType"/>: Entry&lt;<see cref="IfcProfileTypeEnum"/>&gt;</description></item>
		///  <item><term>profileName_2</term><description><see cref="IfcProfileDef.ProfileName"/>: Entry&lt;<see cref="IfcLabel"/>&gt;</description></item>
		///  <item><term>position_3</term><description><see cref="IfcParameterizedProfileDef.Position"/>: Entry&lt;<see cref="IfcAxis2Placement2D"/>&gt;</description></item>
		///  <item><term>depth_4</term><description><see cref="Depth"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>width_5</term><description><see cref="Width"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>thickness_6</term><description><see cref="Thickness"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>filletRadius_7</term><description><see cref="FilletRadius"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>edgeRadius_8</term><description><see cref="EdgeRadius"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>legSlope_9</term><description><see cref="LegSlope"/>: Entry&lt;<see cref="IfcPlaneAngleMeasure"/>&gt;</description></item>
		///  <item><term>centreOfGravityInX_10</term><description><see cref="CentreOfGravityInX"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		///  <item><term>centreOfGravityInY_11</term><description><see cref="CentreOfGravityInY"/>: Entry&lt;<see cref="IfcPositiveLengthMeasure"/>&gt;</description></item>
		/// </list>
		/// </summary>
		public static IfcLShapeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> thickness_6, Entry<double> filletRadius_7, Entry<double> edgeRadius_8, Entry<double> legSlope_9, Entry<double> centreOfGravityInX_10, Entry<double> centreOfGravityInY_11) {
			// The content hash is computed once and handed to the private constructor, so the
			// probe instance and the stored instance carry the same checksum.
			uint contenHash = ComputeContentHash(profileType_1, profileName_2, position_3, depth_4, width_5, thickness_6, filletRadius_7, edgeRadius_8, legSlope_9, centreOfGravityInX_10, centreOfGravityInY_11);
			// The probe instance has no database and a null id and is never added anywhere; it
			// only carries the fields and hash for the lookup.
			IEnumerable<IfcId> matches = db.ExistingIfcId(new IfcLShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, depth_4, width_5, thickness_6, filletRadius_7, edgeRadius_8, legSlope_9, centreOfGravityInX_10, centreOfGravityInY_11, contenHash));
			// A non-null result is taken to hold at least one match; Min would throw on an empty
			// sequence.
			if (matches != null) {
				// When several equal instances exist, the one with the smallest id is returned, so
				// repeated calls with the same fields give the same object.
				return (IfcLShapeProfileDef)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
			}
			// The new id is one above the current maximum, so ids stay unique as long as nothing
			// else adds to the database between this read and AddToDatabase.
			IfcLShapeProfileDef o = new IfcLShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, depth_4, width_5, thickness_6, filletRadius_7, edgeRadius_8, legSlope_9, centreOfGravityInX_10, centreOfGravityInY_11, contenHash);
			// The private constructor does not register, so the instance must be added here
			// explicitly before it is returned.
			o.AddToDatabase();
			return o;
		}

		/// <summary>
		/// Imports a new IfcLShapeProfileDef instance of this class from the given string.
		/// </summary>
		public static (bool success, IfcBase value) TryLShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
			string currentString; bool success = true;
			// A missing trailing field is read as "$", the null marker, so a short argument list
			// parses as if the absent attributes were unset.
			currentString = 0 < data.Count ? data[0] : "$";
			// A parse failure does not abort the import: the error is reported, the field falls
			// back to a Null entry and later fields are still read, so one bad field still yields
			// an instance with success false.
			if (!ImportIO.TryFromIfcString(currentString, out Entry<IfcProfileTypeEnum> profileType_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from " + currentString); profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL); }
			currentString = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(currentString, out Entry<IfcId> profileName_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentString); profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentString = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(currentString, out Entry<IfcId> position_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + currentString); position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			currentString = 3 < data.Count ? data[3] : "$";
			// Numeric fields fall back to a Null entry holding 0; the Null flag, not the 0, marks
			// the value as absent.
			if (!ImportIO.TryFromIfcString(currentString, out Entry<double> depth_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + currentString); depth_4 = new Entry<double>(DataEntry.Null, 0); }
			currentString = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(currentString, out Entry<double> width_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + currentString); width_5 = new Entry<double>(DataEntry.Null, 0); }
			currentString = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(currentString, out Entry<double> thickness_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + currentString); thickness_6 = new Entry<double>(DataEntry.Null, 0); }
			currentString = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(currentString, out Entry<double> filletRadius_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + currentString); filletRadius_7 = new Entry<double>(DataEntry.Null, 0); }
			currentString = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(currentString, out Entry<double> edgeRadius_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + currentString); edgeRadius_8 = new Entry<double>(DataEntry.Null, 0); }
			currentString = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(currentString, out Entry<double> legSlope_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + currentString); legSlope_9 = new Entry<double>(DataEntry.Null, 0); }
			currentString = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(currentString, out Entry<double> centreOfGravityInX_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + currentString); centreOfGravityInX_10 = new Entry<double>(DataEntry.Null, 0); }
			currentString = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(currentString, out Entry<double> centreOfGravityInY_11)) { success = false; Messages.Handle(Messages.Type.Error, "IfcLShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + currentString); centreOfGravityInY_11 = new Entry<double>(DataEntry.Null, 0); }
			// The instance is built and registered even when some fields failed to parse, so the
			// caller must check success rather than the returned value.
			return (success, new IfcLShapeProfileDef(database, id, profileType_1, profileName_2, position_3, depth_4, width_5, thickness_6, filletRadius_7, edgeRadius_8, legSlope_9, centreOfGravityInX_10, centreOfGravityInY_11));
		}

		/// <summary>
		/// Returns the Step21 string for this entity.
		/// </summary>
		public override string ToString() {
			// Fields are written in the same order they are read on import; changing either order
			// alone breaks round trips.
			return ImportIO.ToIfcString(IfcId) + "= IFCLSHAPEPROFILEDEF("
			+ ImportIO.ToIfcString(ProfileType) + ","
			+ ImportIO.SelectToIfcString(ProfileName, Database) + ","
			+ ImportIO.ToIfcString(Position) + ","
			+ ImportIO.ToIfcString(Depth) + ","
			+ ImportIO.ToIfcString(Width) + ","
			+ ImportIO.ToIfcString(Thickness) + ","
			+ ImportIO.ToIfcString(FilletRadius) + ","
			+ ImportIO.ToIfcString(EdgeRadius) + ","
			+ ImportIO.ToIfcString(LegSlope) + ","
			+ ImportIO.ToIfcString(CentreOfGravityInX) + ","
			+ ImportIO.ToIfcString(CentreOfGravityInY) + ");";
		}
		/// <summary>
		/// This instance must be executed at the end.<para/>
		/// Returns all Entities which are directly referenced by THIS.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Every reference this class holds, ProfileName and Position, comes from the base
			// class, so nothing is added here.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Adds a copy of THIS instance to the given database.<para/>
		/// Direct references to other data are replaced by their copied equivalent given in the map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Ids are mapped through the copy map so the copy refers to the copied equivalents in
			// the target database; scalar fields are copied by value.
			IfcId newIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> newProfileName = ProfileName.IfcIdCopy(map);
			Entry<IfcId> newPosition = Position.IfcIdCopy(map);
			// The public constructor registers the copy in the target database, so the unused
			// result is intended.
			new IfcLShapeProfileDef(other, newIfcId, ProfileType, newProfileName, newPosition, Depth, Width, Thickness, FilletRadius, EdgeRadius, LegSlope, CentreOfGravityInX, CentreOfGravityInY);
		}
		/// <summary>
		/// Returns if the instances has the same data and the same references to other such.<para/>
		/// The function does not check the global ID.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
		/// <summary>
		/// Returns if the instances has the same data and the same references to other instances.<para/>
		/// The function does not check if the instances belong to the same database or have the same ID.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item != null && item is IfcLShapeProfileDef cItem) {
				// References are compared as ids, not by the content they point to; two profiles
				// with equal but separately stored positions compare unequal here, unlike
				// DeepEquals.
				if (ProfileType == cItem.ProfileType
					&& ProfileName == cItem.ProfileName
					&& Position == cItem.Position
					&& Depth == cItem.Depth
					&& Width == cItem.Width
					&& Thickness == cItem.Thickness
					&& FilletRadius == cItem.FilletRadius
					&& EdgeRadius == cItem.EdgeRadius
					&& LegSlope == cItem.LegSlope
					&& CentreOfGravityInX == cItem.CentreOfGravityInX
					&& CentreOfGravityInY == cItem.CentreOfGravityInY) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Computes a CRC32 from all attributes (except IfcId).
		/// <para/>Attributes : <see cref="IfcProfileTypeEnum"/>, <see cref="IfcLabel"/>, <see cref="IfcAxis2Placement2D"/>, <see cref="IfcPositiveLengthMeasure"/>, <see cref="IfcPositiveLengthMeasure"/>, <see cref="IfcPositiveLengthMeasure"/>, <see cref="IfcPositiveLengthMeasure"/>, <see cref="IfcPositiveLengthMeasure"/>, <see cref="IfcPlaneAngleMeasure"/>, <see cref="IfcPositiveLengthMeasure"/>, <see cref="IfcPositiveLengthMeasure"/>
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> depth_4, Entry<double> width_5, Entry<double> thickness_6, Entry<double> filletRadius_7, Entry<double> edgeRadius_8, Entry<double> legSlope_9, Entry<double> centreOfGravityInX_10, Entry<double> centreOfGravityInY_11) {
			Crc32 crc = new Crc32();
			// The Null/Value flag is hashed before the value, so an unset field and a set field
			// with the same stored value give different checksums.
			crc.Add((byte)profileType_1.Data);
			// The enum value is hashed only when present and is cut to one byte, so it assumes the
			// enum has no more than 256 members to stay distinct.
			if (profileType_1.Data == DataEntry.Value) crc.Add((byte)profileType_1.Value);
			ImportIO.Add(crc, profileName_2);
			ImportIO.Add(crc, position_3);
			ImportIO.Add(crc, depth_4);
			ImportIO.Add(crc, width_5);
			ImportIO.Add(crc, thickness_6);
			ImportIO.Add(crc, filletRadius_7);
			ImportIO.Add(crc, edgeRadius_8);
			ImportIO.Add(crc, legSlope_9);
			ImportIO.Add(crc, centreOfGravityInX_10);
			ImportIO.Add(crc, centreOfGravityInY_11);
			// The field order here must match DeepHash and the constructor order; reordering
			// changes every stored checksum and breaks duplicate lookup.
			return crc.Inverse;
		}
		/// <summary>
		/// Returns ids of all meta entities to this entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Compute the deep hash.
		/// </summary>
		/// <returns>A CRC32 from all attributes (except IfcId), also those of direct references and the assoziated meta instances and of their direct referenced instances. Reference Cycles ignored.</returns>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			crc.Add((byte)ProfileType.Data);
			if (ProfileType.Data == DataEntry.Value) crc.Add((byte)ProfileType.Value);
			// Referenced entities are hashed by content through the database, so the deep hash
			// does not depend on the ids they happen to have.
			ImportDeepComparison.AddDeepHash(crc, Database, ProfileName, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Position, addOns);
			ImportIO.Add(crc, Depth);
			ImportIO.Add(crc, Width);
			ImportIO.Add(crc, Thickness);
			ImportIO.Add(crc, FilletRadius);
			ImportIO.Add(crc, EdgeRadius);
			ImportIO.Add(crc, LegSlope);
			ImportIO.Add(crc, CentreOfGravityInX);
			ImportIO.Add(crc, CentreOfGravityInY);
			// A missing add-on dictionary or an entity without an entry is treated as having no
			// add-ons rather than failing.
			List<IfcId> hasAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> hasAddOnsOut) ? hasAddOnsOut : null;
			// Add-ons are hashed as a set, so their order does not change the result.
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, hasAddOns, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Compares this instance, including references to other instances with reference cycle detection, with the other instance for equality.
		/// </summary>
		/// <param name="thisAddOns">The hasAddOn list of this instance.</param>
		/// <param name="item">An instance which can be cast into the type of this instance.</param>
		/// <param name="itemAddOns">The hasAddOn list of the other instance.</param>
		/// <param name="callAsAddOn">This instance is a MetaAddOn and this function is called by the referenced instance.</param>
		/// <returns>True if this instance is equal to the other.</returns>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (item is not IfcLShapeProfileDef cItem) return false;
			// Referenced fields are compared deeply across both databases, while scalar fields use
			// direct equality, so two profiles match across models even with different ids.
			if (ProfileType != cItem.ProfileType) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, cItem.Database, cItem.ProfileName, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, cItem.Database, cItem.Position, itemAddOns)) return false;
			if (Depth != cItem.Depth) return false;
			if (Width != cItem.Width) return false;
			if (Thickness != cItem.Thickness) return false;
			if (FilletRadius != cItem.FilletRadius) return false;
			if (EdgeRadius != cItem.EdgeRadius) return false;
			if (LegSlope != cItem.LegSlope) return false;
			if (CentreOfGravityInX != cItem.CentreOfGravityInX) return false;
			if (CentreOfGravityInY != cItem.CentreOfGravityInY) return false;
			List<IfcId> thisHasAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisHasAddOnsOut) ? thisHasAddOnsOut : null;
			List<IfcId> itemHasAddOns = itemAddOns != null && itemAddOns.TryGetValue(cItem.IfcId, out List<IfcId> itemHasAddOnsOut) ? itemHasAddOnsOut : null;
			// Add-on lists are looked up by each instance's own id in its own dictionary, because
			// the two instances may come from different databases with different ids.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisHasAddOns, thisAddOns, cItem.Database, itemHasAddOns, itemAddOns, true);
		}
	}
}
