using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2;

/// <summary title="IfcAsymmetricIShapeProfileDef">
/// An asymmetric I-shape profile allows specification of three of the main dimensions (width and
/// thickness of bottom flange, overall flange depth) for the bottom flange and two of the main
/// dimensions (width and thickness) for the upper flange. The example I-shape profile is
/// displayed in Figure 426. </summary>
///
/// <param name="BottomFlangeWidth">
/// Defines the blade width of the asymmetric I-shape bottom flange along the X-axis of the c.
/// curve, the example I-shape profile, width of bottom flange, is displayed in Figure 426. The
/// value of width shall be larger than zero. The IfcPositiveLengthMeasure applies. </param>
/// <param name="OverallDepth">
/// Defines the blade depth of the bottom flange and the web combined of the asymmetric I-shape
/// along the Y-axis of the curve, The example I-shape profile, overall depth, is displayed in
/// Figure 426. The value of depth shall be larger than zero. The IfcPositiveLengthMeasure
/// applies. </param>
/// <param name="WebThickness">
/// Defines the thickness of the web of the asymmetric I-shape along the X-axis of the curve, the
/// example profile, web thickness, is displayed in Figure 426. The value of thickness shall be
/// larger than zero. The IfcPositiveLengthMeasure applies. </param>
/// <param name="BottomFlangeThickness">
/// Defines the thickness of the atop flange of the asymmetric I-shape along the Y-axis of the
/// curve, the example profile, bottom flange thickness, is displayed in Figure 426. The value of
/// thickness shall be larger than zero. The IfcPositiveLengthMeasure applies. </param>
/// <param name="BottomFlangeFilletRadius">
/// Defines the inner radius between the bottom flange and the web along both sides of the
/// I-shape, the example profile, fillet radius, is displayed in Figure 426. The value of radius
/// shall be equal or larger than zero. The IfcNonNegativeLengthMeasure applies. </param>
/// <param name="TopFlangeWidth">
/// Defines the blade width of the asymmetric I-shape top flange along the X-axis of the curve,
/// the example profile, width of left flange, is displayed in Figure 426. The value of width
/// shall be larger than zero. The IfcPositiveLengthMeasure applies. </param>
/// <param name="TopFlangeThickness">
/// Defines the thickness of the top flange of the asymmetric I-shape along the Y-axis of the
/// curve, the example profile, flange thickness, is displayed in Figure 426. The value of
/// thickness shall be larger than zero. The IfcPositiveLengthMeasure applies. </param>
/// <param name="TopFlangeFilletRadius">
/// Defines the inner radius between the top flange and the web along both sides of the I-shape,
/// the example profile, fillet radius, is displayed in Figure 426. The value of radius shall be
/// equal or larger than zero. The IfcNonNegativeLengthMeasure applies. </param>
/// <param name="BottomFlangeEdgeRadius">
/// Defines the edge radius between the bottom flange and the edge along both sides of the
/// I-shape, the example profile, edge radius, is displayed in Figure 426. The value of radius
/// shall be equal or larger than zero. The IfcNonNegativeLengthMeasure applies. </param>
/// <param name="BottomFlangeSlope">
/// Defines the absolute value of the angle between bottom and left flange inner and outer
/// surface, the example profile, flange slope, is displayed in Figure 426. A positive value is
/// used for the positive rotation (counter clock wise) around the Z-axis of the coordinate
/// system. The IfcPlaneAngleMeasure applies. </param>
/// <param name="TopFlangeEdgeRadius">
/// Defines the edge radius between the top flange and the edge along both sides of the I-shape,
/// the example profile, edge radius, is displayed in Figure 426. The value of radius shall be
/// equal or larger than zero. The IfcNonNegativeLengthMeasure applies. </param>
/// <param name="TopFlangeSlope">
/// Defines the absolute value of the angle between the top flange and the left flange inner and
/// outer surface, the example profile, flange slope, is displayed in Figure 426. A positive
/// value is used for the positive rotation (counter clock wise) around the Z-axis of the
/// coordinate system. The IfcPlaneAngleMeasure applies. </param>
public sealed class IfcAsymmetricIShapeProfileDef : IfcParameterizedProfileDef
{
	public readonly Entry<double> BottomFlangeWidth;
	public readonly Entry<double> OverallDepth;
	public readonly Entry<double> WebThickness;
	public readonly Entry<double> BottomFlangeThickness;
	public readonly Entry<double> BottomFlangeFilletRadius;
	public readonly Entry<double> TopFlangeWidth;
	public readonly Entry<double> TopFlangeThickness;
	public readonly Entry<double> TopFlangeFilletRadius;
	public readonly Entry<double> BottomFlangeEdgeRadius;
	public readonly Entry<double> BottomFlangeSlope;
	public readonly Entry<double> TopFlangeEdgeRadius;
	public readonly Entry<double> TopFlangeSlope;

	public override IfcClassId ClassId() => IfcClassId.IfcAsymmetricIShapeProfileDef;

	/// <summary>
	/// Builds the element and registers it in the database right away. The content hash is computed
	/// from the same arguments before chaining, so the stored hash always matches the fields. Any
	/// use of this constructor adds an element, including parsing and copying.
	/// </summary>
	public IfcAsymmetricIShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomFlangeWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> bottomFlangeThickness_7, Entry<double> bottomFlangeFilletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> bottomFlangeEdgeRadius_12, Entry<double> bottomFlangeSlope_13, Entry<double> topFlangeEdgeRadius_14, Entry<double> topFlangeSlope_15 ) : this(database, id, profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15, contentHash: ComputeContentHash(profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15)) { AddToDatabase(); }

	/// <summary>
	/// Sets fields without registering anything, and takes a precomputed hash. Spawn relies on this
	/// to build a lookup probe with a null database and to avoid hashing the same arguments twice.
	/// </summary>
	private IfcAsymmetricIShapeProfileDef(IfcDatabase database, IfcId id, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomFlangeWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> bottomFlangeThickness_7, Entry<double> bottomFlangeFilletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> bottomFlangeEdgeRadius_12, Entry<double> bottomFlangeSlope_13, Entry<double> topFlangeEdgeRadius_14, Entry<double> topFlangeSlope_15, uint contentHash) : base(database, id, profileType_1, profileName_2, position_3, contentHash)
	{
		BottomFlangeWidth = bottomFlangeWidth_4;
		OverallDepth = overallDepth_5;
		WebThickness = webThickness_6;
		BottomFlangeThickness = bottomFlangeThickness_7;
		BottomFlangeFilletRadius = bottomFlangeFilletRadius_8;
		TopFlangeWidth = topFlangeWidth_9;
		TopFlangeThickness = topFlangeThickness_10;
		TopFlangeFilletRadius = topFlangeFilletRadius_11;
		BottomFlangeEdgeRadius = bottomFlangeEdgeRadius_12;
		BottomFlangeSlope = bottomFlangeSlope_13;
		TopFlangeEdgeRadius = topFlangeEdgeRadius_14;
		TopFlangeSlope = topFlangeSlope_15;
	}
	public static IfcAsymmetricIShapeProfileDef Spawn(IfcDatabase db, Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomFlangeWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> bottomFlangeThickness_7, Entry<double> bottomFlangeFilletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> bottomFlangeEdgeRadius_12, Entry<double> bottomFlangeSlope_13, Entry<double> topFlangeEdgeRadius_14, Entry<double> topFlangeSlope_15 )
	{
		var crc = ComputeContentHash(profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15);
		// The probe has no database and a null id and is never added. It exists only so the
		// database can look up elements by hash and content. A non-null result means at least one
		// equal element already exists.
		var prev = db.ExistingIfcId(new IfcAsymmetricIShapeProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15, crc));
		// When several equal elements exist, the lowest id is returned. This way repeated Spawn
		// calls with the same values always resolve to the same element. The cast assumes the
		// object stored under that id is of this class.
		if (prev != null) return (IfcAsymmetricIShapeProfileDef)db.GetObject(new IfcId(prev.Select(x => x.Id).Min()));
		// The new id is one past the current largest id. It is taken before registering, so no
		// other element may be added between these two steps.
		var next = new IfcAsymmetricIShapeProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15, crc);
		// The private constructor does not register, so this call is required. Without it, the
		// returned element would be missing from the database and later Spawn calls would create
		// duplicates.
		next.AddToDatabase();
		return next;
	}
	public static (bool, IfcBase) TryAsymmetricIShapeProfileDefFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<String> data)
	{
		String s;
		bool success = true;
		// A record with fewer than 15 values reads the missing trailing ones as "$", the unset
		// marker. Short records therefore parse as unset fields instead of failing on the index.
		s = 0 < data.Count ? data[0] : "$";
		// A value that cannot be parsed is reported, success is cleared, and an unset entry is
		// used in its place. Parsing continues through every field, so one bad value yields all
		// messages and still produces an element.
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcProfileTypeEnum> profileType_1)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + s); profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL); }
		s = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> profileName_2)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_3)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = 3 < data.Count ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> bottomFlangeWidth_4)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); bottomFlangeWidth_4 = new Entry<double>(DataEntry.Null, default); }
		s = 4 < data.Count ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> overallDepth_5)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); overallDepth_5 = new Entry<double>(DataEntry.Null, default); }
		s = 5 < data.Count ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> webThickness_6)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); webThickness_6 = new Entry<double>(DataEntry.Null, default); }
		s = 6 < data.Count ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> bottomFlangeThickness_7)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); bottomFlangeThickness_7 = new Entry<double>(DataEntry.Null, default); }
		s = 7 < data.Count ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> bottomFlangeFilletRadius_8)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); bottomFlangeFilletRadius_8 = new Entry<double>(DataEntry.Null, default); }
		s = 8 < data.Count ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> topFlangeWidth_9)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); topFlangeWidth_9 = new Entry<double>(DataEntry.Null, default); }
		s = 9 < data.Count ? data[9] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> topFlangeThickness_10)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); topFlangeThickness_10 = new Entry<double>(DataEntry.Null, default); }
		s = 10 < data.Count ? data[10] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> topFlangeFilletRadius_11)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); topFlangeFilletRadius_11 = new Entry<double>(DataEntry.Null, default); }
		s = 11 < data.Count ? data[11] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> bottomFlangeEdgeRadius_12)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); bottomFlangeEdgeRadius_12 = new Entry<double>(DataEntry.Null, default); }
		s = 12 < data.Count ? data[12] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> bottomFlangeSlope_13)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); bottomFlangeSlope_13 = new Entry<double>(DataEntry.Null, default); }
		s = 13 < data.Count ? data[13] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> topFlangeEdgeRadius_14)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); topFlangeEdgeRadius_14 = new Entry<double>(DataEntry.Null, default); }
		s = 14 < data.Count ? data[14] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<double> topFlangeSlope_15)) { success = false; Obtevia.Messages.Handle( Obtevia.Messages.Type.Error, "IfcAsymmetricIShapeProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s); topFlangeSlope_15 = new Entry<double>(DataEntry.Null, default); }
		// The element is built through the public constructor, so it is added to the database even
		// when success is false. Callers that reject failed records must deal with an element that
		// is already registered.
		return (success, new IfcAsymmetricIShapeProfileDef(database, id, profileType_1, profileName_2, position_3, bottomFlangeWidth_4, overallDepth_5, webThickness_6, bottomFlangeThickness_7, bottomFlangeFilletRadius_8, topFlangeWidth_9, topFlangeThickness_10, topFlangeFilletRadius_11, bottomFlangeEdgeRadius_12, bottomFlangeSlope_13, topFlangeEdgeRadius_14, topFlangeSlope_15));
	}
	/// <summary>
	/// Fields are written in the same order as the parser reads indices 0 to 14. Reordering either
	/// side breaks the round trip. ProfileName is written with the database at hand, because it
	/// goes through the select form rather than a plain id.
	/// </summary>
	public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCASYMMETRICISHAPEPROFILEDEF(" + ImportIO.ToIfcString(ProfileType) + "," + ImportIO.SelectToIfcString(ProfileName, Database) + "," + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(BottomFlangeWidth) + "," + ImportIO.ToIfcString(OverallDepth) + "," + ImportIO.ToIfcString(WebThickness) + "," + ImportIO.ToIfcString(BottomFlangeThickness) + "," + ImportIO.ToIfcString(BottomFlangeFilletRadius) + "," + ImportIO.ToIfcString(TopFlangeWidth) + "," + ImportIO.ToIfcString(TopFlangeThickness) + "," + ImportIO.ToIfcString(TopFlangeFilletRadius) + "," + ImportIO.ToIfcString(BottomFlangeEdgeRadius) + "," + ImportIO.ToIfcString(BottomFlangeSlope) + "," + ImportIO.ToIfcString(TopFlangeEdgeRadius) + "," + ImportIO.ToIfcString(TopFlangeSlope) + ");";
	/// <summary>
	/// This class adds no references of its own, because all its own fields are numbers. Only the
	/// ids gathered by the base class are reported.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		foreach (var x in base.ReferencedIfcIds())
			yield return x;
	}

	/// <summary>
	/// Only the id-valued members, the element's own id, ProfileName and Position, are translated
	/// through the map. Type and numeric values are carried over unchanged. The public constructor
	/// registers the copy in the other database.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		var ifcId = IfcId.IfcIdCopy(map);
		var profileName_a = ProfileName.IfcIdCopy(map);
		var position_b = Position.IfcIdCopy(map);
		new IfcAsymmetricIShapeProfileDef(other,ifcId,ProfileType, profileName_a, position_b, BottomFlangeWidth, OverallDepth, WebThickness, BottomFlangeThickness, BottomFlangeFilletRadius, TopFlangeWidth, TopFlangeThickness, TopFlangeFilletRadius, BottomFlangeEdgeRadius, BottomFlangeSlope, TopFlangeEdgeRadius, TopFlangeSlope);
	}
	/// <summary>
	/// Plain data equality is the same as content equality for this class.
	/// </summary>
	public override bool SameData(IIfcBase item) => SameContent(item);
	/// <summary>
	/// Referenced members are compared by id, not by what they point to. Two elements whose
	/// references have equal content but different ids therefore differ here. Numbers are compared
	/// exactly, so 0.1 + 0.2 does not match 0.3.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (item is null) return false;
		if (!(item is IfcAsymmetricIShapeProfileDef target)) return false;
		if (ProfileType != target.ProfileType) return false;
		if (ProfileName != target.ProfileName) return false;
		if (Position != target.Position) return false;
		if (BottomFlangeWidth != target.BottomFlangeWidth) return false;
		if (OverallDepth != target.OverallDepth) return false;
		if (WebThickness != target.WebThickness) return false;
		if (BottomFlangeThickness != target.BottomFlangeThickness) return false;
		if (BottomFlangeFilletRadius != target.BottomFlangeFilletRadius) return false;
		if (TopFlangeWidth != target.TopFlangeWidth) return false;
		if (TopFlangeThickness != target.TopFlangeThickness) return false;
		if (TopFlangeFilletRadius != target.TopFlangeFilletRadius) return false;
		if (BottomFlangeEdgeRadius != target.BottomFlangeEdgeRadius) return false;
		if (BottomFlangeSlope != target.BottomFlangeSlope) return false;
		if (TopFlangeEdgeRadius != target.TopFlangeEdgeRadius) return false;
		if (TopFlangeSlope != target.TopFlangeSlope) return false;
		return true;
	}
	/// <summary>
	/// Feeds the same members, in the same order, that SameContent compares. Elements equal by
	/// SameContent then get equal hashes, which the lookup in Spawn depends on. Adding or
	/// reordering a member must be done in both places.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> bottomFlangeWidth_4, Entry<double> overallDepth_5, Entry<double> webThickness_6, Entry<double> bottomFlangeThickness_7, Entry<double> bottomFlangeFilletRadius_8, Entry<double> topFlangeWidth_9, Entry<double> topFlangeThickness_10, Entry<double> topFlangeFilletRadius_11, Entry<double> bottomFlangeEdgeRadius_12, Entry<double> bottomFlangeSlope_13, Entry<double> topFlangeEdgeRadius_14, Entry<double> topFlangeSlope_15)
	{
		Obtevia.Crc32 crc = new();
		// The state tag is always hashed. The enum value is added only when the entry holds a
		// value, so unset entries hash the same whatever value they carry.
		crc.Add((byte)profileType_1.Data);
		if (profileType_1.Data == DataEntry.Value) crc.Add((byte)profileType_1.Value);
		crc.Add(profileName_2);
		crc.Add(position_3);
		crc.Add(bottomFlangeWidth_4);
		crc.Add(overallDepth_5);
		crc.Add(webThickness_6);
		crc.Add(bottomFlangeThickness_7);
		crc.Add(bottomFlangeFilletRadius_8);
		crc.Add(topFlangeWidth_9);
		crc.Add(topFlangeThickness_10);
		crc.Add(topFlangeFilletRadius_11);
		crc.Add(bottomFlangeEdgeRadius_12);
		crc.Add(bottomFlangeSlope_13);
		crc.Add(topFlangeEdgeRadius_14);
		crc.Add(topFlangeSlope_15);
		return crc.Inverse;
	}
	/// <summary>
	/// This element attaches to nothing, so it contributes no add-on targets.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo()
	{
		return [];
	}

	/// <summary>
	/// Unlike the content hash, referenced members are hashed by the content they lead to. Equal
	/// elements in databases with different numbering therefore hash alike. Add-ons attached to
	/// this element are folded in at the end.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		Obtevia.Crc32 crc = new();
		// The state tag is always hashed, and the value only when one is set, the same as in the
		// content hash.
		crc.Add((byte)ProfileType.Data);
		if (ProfileType.Data == DataEntry.Value) crc.Add((byte)ProfileType.Value);
		crc.AddDeepHash(Database, ProfileName, addOns);
		crc.AddDeepHash(Database, Position, addOns);
		crc.Add(BottomFlangeWidth);
		crc.Add(OverallDepth);
		crc.Add(WebThickness);
		crc.Add(BottomFlangeThickness);
		crc.Add(BottomFlangeFilletRadius);
		crc.Add(TopFlangeWidth);
		crc.Add(TopFlangeThickness);
		crc.Add(TopFlangeFilletRadius);
		crc.Add(BottomFlangeEdgeRadius);
		crc.Add(BottomFlangeSlope);
		crc.Add(TopFlangeEdgeRadius);
		crc.Add(TopFlangeSlope);
		// A null map, or an element with no entry in it, passes a null add-on set on to the set
		// hash.
		var ao = addOns is not null && addOns.TryGetValue(IfcId, out var ia) ? ia : null;
		crc.Add(Database.DeepHashExpressSet(ao, addOns, true));
		return crc.Inverse;
	}

	/// <summary>
	/// Checks the same members in the same order as DeepHash. Referenced members are followed
	/// across both databases instead of being compared by id. Two elements that are equal here must
	/// also hash alike there.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
	{
		if (item is null) return false;
		if (!(item is IfcAsymmetricIShapeProfileDef target)) return false;
		if (ProfileType != target.ProfileType) return false;
		if (!Database.DeepEquals(ProfileName, thisAddOns, target.Database, target.ProfileName, itemAddOns)) return false;
		if (!Database.DeepEquals(Position, thisAddOns, target.Database, target.Position, itemAddOns)) return false;
		if (BottomFlangeWidth != target.BottomFlangeWidth) return false;
		if (OverallDepth != target.OverallDepth) return false;
		if (WebThickness != target.WebThickness) return false;
		if (BottomFlangeThickness != target.BottomFlangeThickness) return false;
		if (BottomFlangeFilletRadius != target.BottomFlangeFilletRadius) return false;
		if (TopFlangeWidth != target.TopFlangeWidth) return false;
		if (TopFlangeThickness != target.TopFlangeThickness) return false;
		if (TopFlangeFilletRadius != target.TopFlangeFilletRadius) return false;
		if (BottomFlangeEdgeRadius != target.BottomFlangeEdgeRadius) return false;
		if (BottomFlangeSlope != target.BottomFlangeSlope) return false;
		if (TopFlangeEdgeRadius != target.TopFlangeEdgeRadius) return false;
		if (TopFlangeSlope != target.TopFlangeSlope) return false;
		var ao = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var ia) ? ia : null;
		// Each side looks up its add-ons under its own id in its own map. A missing map or entry
		// gives a null set for that side only.
		var oo = itemAddOns is not null && itemAddOns.TryGetValue(target.IfcId, out var io) ? io : null;
		return Database.DeepEqualsExpressSet(ao, thisAddOns, target.Database, oo, itemAddOns, true);
	}
}
