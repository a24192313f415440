using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Parameterized L-shaped profile; the first three attributes belong to the supertypes, and the
	/// six measures are plain numbers compared by value.
	/// </summary>
	public sealed class IfcLShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>The parameter describing the depth of the L-shape. SELF\IfcLShapeProfileDef.Depth.
		/// </summary>
		public readonly Entry<double> Depth; // : IfcPositiveLengthMeasure;
		/// <summary>The parameter describing the width of the L-shape. SELF\IfcLShapeProfileDef.Width.
		/// </summary>
		public readonly Entry<double> Width; // : OPTIONAL IfcPositiveLengthMeasure;
		/// <summary>A constant thickness across the profile. SELF\IfcLShapeProfileDef.Thickness.
		/// </summary>
		public readonly Entry<double> Thickness; // : IfcPositiveLengthMeasure;
		/// <summary>A radius defining the fillet in the internal root of the L-shape. SELF\IfcLShapeProfileDef.FilletRadius.
		/// </summary>
		public readonly Entry<double> FilletRadius; // : OPTIONAL IfcPositiveLengthMeasure;
		/// <summary>A radius defining the junction of the edges of the L-shape. SELF\IfcLShapeProfileDef.EdgeRadius.
		/// </summary>
		public readonly Entry<double> EdgeRadius; // : OPTIONAL IfcPositiveLengthMeasure;
		/// <summary>The angle of each leg to its axis normal. SELF\IfcLShapeProfileDef.LegSlope.
		/// </summary>
		public readonly Entry<double> LegSlope; // : OPTIONAL IfcPlaneAngleMeasure;
   
		/// <summary>
		/// Declared IFC class: IfcLShapeProfileDef.
		/// </summary>
		public override IfcClassId ClassId() => IfcClassId.IfcLShapeProfileDef;
		
		#region constructor
		/// <param name="profileType_1">
		/// Supertype IfcProfileDef. Description the type of profile definition.
		/// </param>
		/// <param name="profileName_2">
		/// Supertype IfcProfileDef. The name of a standard profile or an in-house profile, as agreed locally and empty when it is not coming from the standard profile library. At subtype IfcIShapeProfileDef the profile name reference the QTO profile library, and it can be used to identify the profile to the library manufacturer profile name.
		/// </param>
		/// <param name="position_3">
		/// Supertype IfcParametrizedProfileDef. The 2D placement of the profile within the 2D object coordinate system. This is independent of the local and the object placement.
		/// </param>
		/// <param name="depth_4">
		/// The parameter describing the depth of the L-shape. SELF\IfcLShapeProfileDef.Depth.
		/// </param>
		/// <param name="width_5">
		/// The parameter describing the width of the L-shape. SELF\IfcLShapeProfileDef.Width.
		/// </param>
		/// <param name="thickness_6">
		/// A constant thickness across the profile. SELF\IfcLShapeProfileDef.Thickness.
		/// </param>
		/// <param name="filletRadius_7">
		/// A radius defining the fillet in the internal root of the L-shape. SELF\IfcLShapeProfileDef.FilletRadius.
		/// </param>
		/// <param name="edgeRadius_8">
		/// A radius defining the junction of the edges of the L-shape. SELF\IfcLShapeProfileDef.EdgeRadius.
		/// </param>
		/// <param name="legSlope_9">
		/// The angle of each leg to its axis normal. SELF\IfcLShapeProfileDef.LegSlope.
		/// </param>
		public IfcLShapeProfileDef(IfcDatabase database, IfcId id, 
		                           Entry<IfcProfileTypeEnum> profileType_1, 
		                           Entry<IfcId> profileName_2, 
		                           Entry<IfcId> position_3, 
		                           Entry<double> depth_4, 
		                           Entry<double> width_5, 
		                           Entry<double> thickness_6, 
		                           Entry<double> filletRadius_7, 
		                           Entry<double> edgeRadius_8, 
		                           Entry<double> legSlope_9)
			: this(database, id, 
			       profileType_1, 
			       profileName_2, 
			       position_3, 
			       depth_4, 
			       width_5, 
			       thickness_6, 
			       filletRadius_7, 
			       edgeRadius_8, 
			       legSlope_9, 
			       ComputeContentHash(profileType_1, 
			                          profileName_2, 
			                          position_3, 
			                          depth_4, 
			                          width_5, 
			                          thickness_6, 
			                          filletRadius_7, 
			                          edgeRadius_8, 
			                          legSlope_9))
		{ AddToDatabase(); }

		/// <summary>
		/// Takes a precomputed hash and does not register itself, which lets Spawn build a probe
		/// that never enters the database.
		/// </summary>
		private IfcLShapeProfileDef(IfcDatabase database, IfcId id,
		                          Entry<IfcProfileTypeEnum> profileType_1, 
		                           Entry<IfcId> profileName_2, 
		                           Entry<IfcId> position_3, 
		                           Entry<double> depth_4, 
		                           Entry<double> width_5, 
		                           Entry<double> thickness_6, 
		                           Entry<double> filletRadius_7, 
		                           Entry<double> edgeRadius_8, 
		                           Entry<double> legSlope_9,
		                          uint contentHash)
			: base(database, id, profileType_1, profileName_2, position_3, contentHash)
		{ 
			Depth = depth_4;
			Width = width_5;
			Thickness = thickness_6;
			FilletRadius = filletRadius_7;
			EdgeRadius = edgeRadius_8;
			LegSlope = legSlope_9;
		}
		#endregion

		/// <summary>
		/// Create or get a IfcLShapeProfileDef object.
		/// </summary>
		/// <param name="db">IfcDatabase</param>
		/// <param name="profileType_1">
		/// Supertype IfcProfileDef. Description the type of profile definition.
		/// </param>
		/// <param name="profileName_2">
		/// Supertype IfcProfileDef. The name of a standard profile or an in-house profile, as agreed locally and empty when it is not coming from the standard profile library. At subtype IfcIShapeProfileDef the profile name reference the QTO profile library, and it can be used to identify the profile to the library manufacturer profile name.
		/// </param>
		/// <param name="position_3">
		/// Supertype IfcParametrizedProfileDef. The 2D placement of the profile within the 2D object coordinate system. This is independent of the local and the object placement.
		/// </param>
		/// <param name="depth_4">
		/// The parameter describing the depth of the L-shape. SELF\IfcLShapeProfileDef.Depth.
		/// </param>
		/// <param name="width_5">
		/// The parameter describing the width of the L-shape. SELF\IfcLShapeProfileDef.Width.
		/// </param>
		/// <param name="thickness_6">
		/// A constant thickness across the profile. SELF\IfcLShapeProfileDef.Thickness.
		/// </param>
		/// <param name="filletRadius_7">
		/// A radius defining the fillet in the internal root of the L-shape. SELF\IfcLShapeProfileDef.FilletRadius.
		/// </param>
		/// <param name="edgeRadius_8">
		/// A radius defining the junction of the edges of the L-shape. SELF\IfcLShapeProfileDef.EdgeRadius.
		/// </param>
		/// <param name="legSlope_9">
		/// The angle of each leg to its axis normal. SELF\IfcLShapeProfileDef.LegSlope.
		/// </param>
		public static IfcLShapeProfileDef Spawn(IfcDatabase db, 
		                                        Entry<IfcProfileTypeEnum> profileType_1, 
		                                        Entry<IfcId> profileName_2, 
		                                        Entry<IfcId> position_3, 
		                                        Entry<double> depth_4, 
		                                        Entry<double> width_5, 
		                                        Entry<double> thickness_6, 
		                                        Entry<double> filletRadius_7, 
		                                        Entry<double> edgeRadius_8, 
		                                        Entry<double> legSlope_9)
		{
			var hash = ComputeContentHash(profileType_1, 
			                              profileName_2, 
			                              position_3, 
			                              depth_4, 
			                              width_5, 
			                              thickness_6, 
			                              filletRadius_7, 
			                              edgeRadius_8, 
			                              legSlope_9);

			// Probe for the duplicate lookup: a null database and a null id, never added anywhere.
			var existingIds = db.ExistingIfcId(new IfcLShapeProfileDef(database: null, 
			                               id: IfcId.Null, 
			                               profileType_1: profileType_1, 
			                               profileName_2: profileName_2, 
			                               position_3: position_3, 
			                               depth_4: depth_4, 
			                               width_5: width_5, 
			                               thickness_6: thickness_6, 
			                               filletRadius_7: filletRadius_7, 
			                               edgeRadius_8: edgeRadius_8, 
			                               legSlope_9: legSlope_9, 
			                               contentHash: hash));
			// The smallest matching id wins, so the same arguments always return the same existing
			// profile.
			if (existingIds != null) {
				return (IfcLShapeProfileDef) db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			}
			// New id is one above the current maximum id in the database.
			var result = new IfcLShapeProfileDef(database: db, id: new IfcId(db.MaxIfcId()+1), 
			                                   profileType_1: profileType_1, 
			                                   profileName_2: profileName_2, 
			                                   position_3: position_3, 
			                                   depth_4: depth_4, 
			                                   width_5: width_5, 
			                                   thickness_6: thickness_6, 
			                                   filletRadius_7: filletRadius_7, 
			                                   edgeRadius_8: edgeRadius_8, 
			                                   legSlope_9: legSlope_9, 
			                                   contentHash: hash);
			result.AddToDatabase();
			return result;
		}
		#region definition from the IFC-file.
		/// <summary>
		/// Create a IfcLShapeProfileDef object from a list of strings, defined in the IFC-file.
		/// </summary>
		/// <param name="data">List of strings containing IFC-STEP-file formatted data.</param>
		public static (bool success, IfcBase o) TryLShapeProfileDefFromIfcString(IfcDatabase database, 
		                                                                       IfcId id,
		                                                                       QGuid c,
		                                                                       List<String> data)
		{
			var success = true;
			string s;
			// Each missing trailing argument becomes "$", so optional measures omitted at the end
			// of the list read as unset.
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcProfileTypeEnum> profileType_1)) { 
				success = false; 
				Messages.Handle(Messages.Type.Error,  "IfcLShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcProfileTypeEnum> from " + s);
				// Each failed attribute is logged, replaced by an unset entry and parsing
				// continues, so the success flag reports any failure but an entity is still built.
				profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL);
			}
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> profileName_2)) { 
				success = false; 
				Messages.Handle(Messages.Type.Error,  "IfcLShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_3)) { 
				success = false; 
				Messages.Handle(Messages.Type.Error,  "IfcLShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> depth_4)) { 
				success = false; 
				Messages.Handle(Messages.Type.Error,  "IfcLShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				// The fallback is marked unset; the zero stored with it is never read as a value.
				depth_4 = new Entry<double>(DataEntry.Null, default(Double));
			}
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> width_5)) { 
				success = false; 
				Messages.Handle(Messages.Type.Error,  "IfcLShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				width_5 = new Entry<double>(DataEntry.Null, default(Double));
			}
			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> thickness_6)) { 
				success = false; 
				Messages.Handle(Messages.Type.Error,  "IfcLShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				thickness_6 = new Entry<double>(DataEntry.Null, default(Double));
			}
			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> filletRadius_7)) { 
				success = false; 
				Messages.Handle(Messages.Type.Error,  "IfcLShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				filletRadius_7 = new Entry<double>(DataEntry.Null, default(Double));
			}
			s = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> edgeRadius_8)) { 
				success = false; 
				Messages.Handle(Messages.Type.Error,  "IfcLShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				edgeRadius_8 = new Entry<double>(DataEntry.Null, default(Double));
			}
			s = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> legSlope_9)) { 
				success = false; 
				Messages.Handle(Messages.Type.Error,  "IfcLShapeProfileDef " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				legSlope_9 = new Entry<double>(DataEntry.Null, default(Double));
			}
			// Built through the public constructor, so the entity enters the database even when
			// success is false.
			return (success, new IfcLShapeProfileDef(database: database, id: id,
			                                       profileType_1: profileType_1, 
			                                       profileName_2: profileName_2, 
			                                       position_3: position_3, 
			                                       depth_4: depth_4, 
			                                       width_5: width_5, 
			                                       thickness_6: thickness_6, 
			                                       filletRadius_7: filletRadius_7, 
			                                       edgeRadius_8: edgeRadius_8, 
			                                       legSlope_9: legSlope_9));
		}
 		#endregion definition from the IFC-file.

		/// <summary>
		/// Returns the data for this object in the IFC-file format. 
		/// </summary>
		public override String ToString()
			=> $"{IfcId.ToIfcString()}= IFCLSHAPEPROFILEDEF({ImportIO.ToIfcString(ProfileType)},{ImportIO.SelectToIfcString(ProfileName, Database)},{ImportIO.ToIfcString(Position)},{ImportIO.ToIfcString(Depth)},{ImportIO.ToIfcString(Width)},{ImportIO.ToIfcString(Thickness)},{ImportIO.ToIfcString(FilletRadius)},{ImportIO.ToIfcString(EdgeRadius)},{ImportIO.ToIfcString(LegSlope)});";

		/// <summary>Returns the Ifc ids that this object uses in itself.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		 
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			// Only the two references are translated through the map; the enum and the numeric
			// measures are copied as they are.
			var ProfileName_1 = ProfileName.IfcIdCopy(map);
			var Position_2 = Position.IfcIdCopy(map);
			// The public constructor adds the copy to the other database; the returned object is
			// discarded.
			new IfcLShapeProfileDef(other, id, ProfileType, ProfileName_1, Position_2, Depth, Width, Thickness, FilletRadius, EdgeRadius, LegSlope);
		}

		/// <inheritdoc/>
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <inheritdoc/>
		public override bool SameContent(IIfcBase item) {
			if (item is IfcLShapeProfileDef o) {
				if (ProfileType != o.ProfileType) { return false; }
				if (ProfileName != o.ProfileName) { return false; }
				if (Position != o.Position) { return false; }
				if (Depth != o.Depth) { return false; }
				if (Width != o.Width) { return false; }
				if (Thickness != o.Thickness) { return false; }
				if (FilletRadius != o.FilletRadius) { return false; }
				if (EdgeRadius != o.EdgeRadius) { return false; }
				if (LegSlope != o.LegSlope) { return false; }
				return true;
			} else {
				return false;
			}
		}

		private static uint ComputeContentHash(Entry<IfcProfileTypeEnum> profileType_1, 
		                                       Entry<IfcId> profileName_2, 
		                                       Entry<IfcId> position_3, 
		                                       Entry<double> depth_4, 
		                                       Entry<double> width_5, 
		                                       Entry<double> thickness_6, 
		                                       Entry<double> filletRadius_7, 
		                                       Entry<double> edgeRadius_8, 
		                                       Entry<double> legSlope_9)
		{
			var c = new Crc32();
			// The unset or value state is hashed first, and the enum value only when one is set,
			// so an unset type and the enum's first member do not hash alike.
			c.Add((byte) profileType_1.Data);
			if (profileType_1.Data == DataEntry.Value) {
				c.Add((byte) profileType_1.Value);
			}
			// Attribute order must match the constructor order; changing it changes stored hashes
			// and stops Spawn from finding duplicates.
			ImportIO.Add(c, profileName_2);
			ImportIO.Add(c, position_3);
			ImportIO.Add(c, depth_4);
			ImportIO.Add(c, width_5);
			ImportIO.Add(c, thickness_6);
			ImportIO.Add(c, filletRadius_7);
			ImportIO.Add(c, edgeRadius_8);
			ImportIO.Add(c, legSlope_9);
			return c.Inverse;
		}
 
        /// <inheritdoc/>
        public override IEnumerable<IfcId> AddOnTo()
	    {
	        return Enumerable.Empty<IfcId>();
	    }
	    
 		/// <inheritdoc/>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var c = new Crc32();
			// Mirrors the enum handling in ComputeContentHash so that deep and content hashes
			// treat the profile type the same way.
			c.Add((byte) ProfileType.Data);
			if (ProfileType.Data == DataEntry.Value) {
				c.Add((byte) ProfileType.Value);
			}
			// References are hashed by what they point to; numeric measures are hashed directly,
			// as they hold no references.
			ImportDeepComparison.AddDeepHash(c, Database, ProfileName, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, Position, addOns);
			ImportIO.Add(c, Depth);
			ImportIO.Add(c, Width);
			ImportIO.Add(c, Thickness);
			ImportIO.Add(c, FilletRadius);
			ImportIO.Add(c, EdgeRadius);
			ImportIO.Add(c, LegSlope);
			var addOnsToThis = (addOns != null && addOns.TryGetValue(IfcId, out var itemAddOns)) ? itemAddOns : null;
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToThis, addOns, true));
			return c.Inverse;
		}
		
 		/// <inheritdoc/>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcLShapeProfileDef o)) { return false; }
			// The enum and the measures are compared by value; only the two references are
			// compared deeply, across databases.
			if (ProfileType != o.ProfileType) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, o.Database, o.ProfileName, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, o.Database, o.Position, itemAddOns)) { return false; }
			// Measures are compared exactly, so values that differ only by rounding are unequal.
			if (Depth != o.Depth) { return false; }
			if (Width != o.Width) { return false; }
			if (Thickness != o.Thickness) { return false; }
			if (FilletRadius != o.FilletRadius) { return false; }
			if (EdgeRadius != o.EdgeRadius) { return false; }
			if (LegSlope != o.LegSlope) { return false; }
			var addOnsToThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var itemAddOns2)) ? itemAddOns2 : null;
			var addOnsToItem = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherItemAddOns)) ? otherItemAddOns : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsToThis, thisAddOns, o.Database, addOnsToItem, itemAddOns, true);

		}

    }
}
