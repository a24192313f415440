/*
 * Represents a crane rail F profile as a database entity: nine double-valued dimensions on top of
 * the profile type, name and position held by the base class. Instances enter an IfcDatabase in
 * one of two ways. The public constructor hashes all twelve attributes and registers the object at
 * once. Spawn first looks for an existing entity with the same content and reuses it.
 * TryCraneRailFShapeProfileDefFromIfcString rebuilds an instance from the split arguments of a
 * STEP line, and ToString writes one back in the same order. SameContent, the Crc32 content hash,
 * DeepHash and DeepEquals all cover the same twelve attributes: the shallow checks compare the two
 * references by id, the deep ones resolve them through the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// A crane rail F shape can be described by its characteristic properties (height, head width, head depth, web thickness, foot depth, foot width). In the data cases of ifc extensions, the geometric distinctions of rail shapes are introduced by subtypes of IfcCraneRailFShapeProfileDef.
	/// 
	/// This entity inherits the section's subtype mechanism from its supertype IfcProfileDef. The section's final subtypes define the section by specifying the respective section type explicitly.
	/// </summary>
	public sealed class IfcCraneRailFShapeProfileDef : IfcParameterizedProfileDef
	{
		/// <summary>
		/// The overall height of the profile, given by the height of the IfcCraneRailFShapeProfileDef along the y-axis.
		/// </summary>
		public readonly Entry<double> OverallHeight;
		
		/// <summary>
		/// The width of the head, given by the size of the profile along the x-axis.
		/// </summary>
		public readonly Entry<double> HeadWidth;
		
		/// <summary>
		/// The fillet radius at the web.
		/// </summary>
		public readonly Entry<double> Radius;
		
		/// <summary>
		/// The depth of the head, measured from the bottom to the depth of the head's bottom fillet, given as the length along the y-axis.
		/// </summary>
		public readonly Entry<double> HeadDepth2;
		
		/// <summary>
		/// The depth of the head, measured from the bottom to the start of the sloped part on both flanges, given as the length along the x-axis.
		/// </summary>
		public readonly Entry<double> HeadDepth3;
		
		/// <summary>
		/// The vertical thickness of the web, given as the width of the profile along the vertical line x=0.
		/// </summary>
		public readonly Entry<double> WebThickness;
		
		/// <summary>
		/// The distance from the foot bottom up to the end of the bottom fillet, essentially the length along the y axis.
		/// </summary>
		public readonly Entry<double> BaseDepth1;
		
		/// <summary>
		/// The total width of the foot (along x axis).
		/// </summary>
		public readonly Entry<double> BaseDepth2;
		
		/// <summary>
		/// The position of the centre of gravity in the area enveloped by the profile along the centre-of-gravity line (a vertical line passing through x=0) for the standard position of the profile.
		/// </summary>
		public readonly Entry<double> CentreOfGravityInY;

		/// <summary>
		/// <para><strong>Partial constructor :</strong></para>
		/// <para><strong>AddToDatabase MUST be called !</strong></para>
		/// </summary>
		public sealed override IfcClassId ClassId() => IfcClassId.IfcCraneRailFShapeProfileDef;
		/// <summary>
		/// Hashes all twelve attributes, builds the object through the private constructor and then
		/// calls AddToDatabase, so an object made with this constructor is registered in database
		/// immediately; the string parser and AddCopyTo rely on that.
		/// </summary>
		public IfcCraneRailFShapeProfileDef ( IfcDatabase database , IfcId id , Entry<IfcProfileTypeEnum> profileType_1 , Entry<IfcId> profileName_2 , Entry<IfcId> position_3 , Entry<double> overallHeight_4 , Entry<double> headWidth_5 , Entry<double> radius_6 , Entry<double> headDepth2_7 , Entry<double> headDepth3_8 , Entry<double> webThickness_9 , Entry<double> baseDepth1_10 , Entry<double> baseDepth2_11 , Entry<double> centreOfGravityInY_12 ) : this ( database , id , profileType_1 , profileName_2 , position_3 , overallHeight_4 , headWidth_5 , radius_6 , headDepth2_7 , headDepth3_8 , webThickness_9 , baseDepth1_10 , baseDepth2_11 , centreOfGravityInY_12 , ComputeContentHash ( profileType_1 , profileName_2 , position_3 , overallHeight_4 , headWidth_5 , radius_6 , headDepth2_7 , headDepth3_8 , webThickness_9 , baseDepth1_10 , baseDepth2_11 , centreOfGravityInY_12 )) { AddToDatabase () ; }
		/// <summary>
		/// Stores the attributes with a precomputed hash and does not register the object; Spawn
		/// uses it for the unregistered probe and for the new entity it registers itself.
		/// </summary>
		IfcCraneRailFShapeProfileDef ( IfcDatabase database , IfcId id , Entry<IfcProfileTypeEnum> profileType_1 , Entry<IfcId> profileName_2 , Entry<IfcId> position_3 , Entry<double> overallHeight_4 , Entry<double> headWidth_5 , Entry<double> radius_6 , Entry<double> headDepth2_7 , Entry<double> headDepth3_8 , Entry<double> webThickness_9 , Entry<double> baseDepth1_10 , Entry<double> baseDepth2_11 , Entry<double> centreOfGravityInY_12 , uint contentHash ) 
		: base ( database , id , profileType_1 , profileName_2 , position_3 , contentHash )
		{
			// The dimensions are stored as given: no range or sign check is made here, so zero,
			// negative or Null entries are accepted.
			OverallHeight = overallHeight_4 ;
			HeadWidth = headWidth_5 ;
			Radius = radius_6 ;
			HeadDepth2 = headDepth2_7 ;
			HeadDepth3 = headDepth3_8 ;
			WebThickness = webThickness_9 ;
			BaseDepth1 = baseDepth1_10 ;
			BaseDepth2 = baseDepth2_11 ;
			CentreOfGravityInY = centreOfGravityInY_12 ;
		}
		public static IfcCraneRailFShapeProfileDef Spawn ( IfcDatabase db , Entry<IfcProfileTypeEnum> profileType_1 , Entry<IfcId> profileName_2 , Entry<IfcId> position_3 , Entry<double> overallHeight_4 , Entry<double> headWidth_5 , Entry<double> radius_6 , Entry<double> headDepth2_7 , Entry<double> headDepth3_8 , Entry<double> webThickness_9 , Entry<double> baseDepth1_10 , Entry<double> baseDepth2_11 , Entry<double> centreOfGravityInY_12 )
		{
			// The hash is computed once and shared by the probe and the new entity, so both carry
			// identical content hashes.
			var hash = ComputeContentHash ( profileType_1 , profileName_2 , position_3 , overallHeight_4 , headWidth_5 , radius_6 , headDepth2_7 , headDepth3_8 , webThickness_9 , baseDepth1_10 , baseDepth2_11 , centreOfGravityInY_12 ) ;
			// The probe has a null database and IfcId.Null and serves only to describe the wanted
			// content; it is never added to the database.
			var found = db.ExistingIfcId ( new IfcCraneRailFShapeProfileDef ( null , IfcId.Null , profileType_1 , profileName_2 , position_3 , overallHeight_4 , headWidth_5 , radius_6 , headDepth2_7 , headDepth3_8 , webThickness_9 , baseDepth1_10 , baseDepth2_11 , centreOfGravityInY_12 , hash ) ) ;
			// When several entities match, the one with the smallest id is reused and nothing new
			// is created; for matches #12 and #7 the result is #7.
			if ( found != null )
				return (IfcCraneRailFShapeProfileDef)db.GetObject ( new IfcId ( found.Select ( x => x.Id ).Min () ) ) ;
			// New ids follow the current maximum: with MaxIfcId() returning 40 the new profile
			// gets #41.
			var toReturn = new IfcCraneRailFShapeProfileDef ( db , new IfcId ( db.MaxIfcId () + 1 ) , profileType_1 , profileName_2 , position_3 , overallHeight_4 , headWidth_5 , radius_6 , headDepth2_7 , headDepth3_8 , webThickness_9 , baseDepth1_10 , baseDepth2_11 , centreOfGravityInY_12 , hash ) ;
			// Registration happens here, after the object is fully built, because the private
			// constructor does not call AddToDatabase.
			toReturn.AddToDatabase () ;
			return toReturn ;
		}
		/// <summary>
		/// Reads the twelve positional arguments data[0] to data[11] in declared attribute order;
		/// the entity id comes in separately.
		/// </summary>
		public static ( bool , IfcBase ) TryCraneRailFShapeProfileDefFromIfcString ( IfcDatabase database , IfcId id , Obtevia.QGuid globalId_0 , List<string> data )
		{
			var ok = true ;
			// An index past the end of data is read as the string "$", the STEP marker for an
			// unset value, so a short argument list does not throw an index error.
			var dataStr = 0 < data.Count ? data [ 0 ] : "$" ; ;
			Entry<IfcProfileTypeEnum> profileType_1 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out profileType_1 ) )
			{
				// A failed parse clears ok, reports an error naming the entity and the raw text,
				// and substitutes a Null entry, so parsing continues and every bad argument is
				// reported in one pass.
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<Ifc2x3.IfcProfileTypeEnum> from {dataStr}" ) ;
				// The enum fallback carries IfcProfileTypeEnum.NULL as its placeholder; the double
				// fallbacks below carry 0.
				profileType_1 = new Entry<IfcProfileTypeEnum> ( DataEntry.Null , IfcProfileTypeEnum.NULL ) ;
			}
			dataStr = 1 < data.Count ? data [ 1 ] : "$" ; ;
			Entry<IfcId> profileName_2 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out profileName_2 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<IfcId> from {dataStr}" ) ;
				profileName_2 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
			}
			dataStr = 2 < data.Count ? data [ 2 ] : "$" ; ;
			Entry<IfcId> position_3 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out position_3 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<IfcId> from {dataStr}" ) ;
				position_3 = new Entry<IfcId> ( DataEntry.Null , IfcId.Null ) ;
			}
			dataStr = 3 < data.Count ? data [ 3 ] : "$" ; ;
			Entry<double> overallHeight_4 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out overallHeight_4 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<double> from {dataStr}" ) ;
				overallHeight_4 = new Entry<double> ( DataEntry.Null , 0 ) ;
			}
			dataStr = 4 < data.Count ? data [ 4 ] : "$" ; ;
			Entry<double> headWidth_5 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out headWidth_5 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<double> from {dataStr}" ) ;
				headWidth_5 = new Entry<double> ( DataEntry.Null , 0 ) ;
			}
			dataStr = 5 < data.Count ? data [ 5 ] : "$" ; ;
			Entry<double> radius_6 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out radius_6 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<double> from {dataStr}" ) ;
				radius_6 = new Entry<double> ( DataEntry.Null , 0 ) ;
			}
			dataStr = 6 < data.Count ? data [ 6 ] : "$" ; ;
			Entry<double> headDepth2_7 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out headDepth2_7 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<double> from {dataStr}" ) ;
				headDepth2_7 = new Entry<double> ( DataEntry.Null , 0 ) ;
			}
			dataStr = 7 < data.Count ? data [ 7 ] : "$" ; ;
			Entry<double> headDepth3_8 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out headDepth3_8 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<double> from {dataStr}" ) ;
				headDepth3_8 = new Entry<double> ( DataEntry.Null , 0 ) ;
			}
			dataStr = 8 < data.Count ? data [ 8 ] : "$" ; ;
			Entry<double> webThickness_9 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out webThickness_9 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<double> from {dataStr}" ) ;
				webThickness_9 = new Entry<double> ( DataEntry.Null , 0 ) ;
			}
			dataStr = 9 < data.Count ? data [ 9 ] : "$" ; ;
			Entry<double> baseDepth1_10 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out baseDepth1_10 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<double> from {dataStr}" ) ;
				baseDepth1_10 = new Entry<double> ( DataEntry.Null , 0 ) ;
			}
			dataStr = 10 < data.Count ? data [ 10 ] : "$" ; ;
			Entry<double> baseDepth2_11 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out baseDepth2_11 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<double> from {dataStr}" ) ;
				baseDepth2_11 = new Entry<double> ( DataEntry.Null , 0 ) ;
			}
			dataStr = 11 < data.Count ? data [ 11 ] : "$" ; ;
			Entry<double> centreOfGravityInY_12 ;
			if ( ! ImportIO.TryFromIfcString ( dataStr , out centreOfGravityInY_12 ) )
			{
				ok = false ;
				Obtevia.Messages.Handle ( Obtevia.Messages.Type.Error , $"IfcCraneRailFShapeProfileDef {ImportIO.ToIfcString ( id )} : Cannot parse Entry<double> from {dataStr}" ) ;
				centreOfGravityInY_12 = new Entry<double> ( DataEntry.Null , 0 ) ;
			}
			// The entity is built and registered through the public constructor even when ok is
			// false, so the caller receives the partial object together with the failure flag.
			return ( ok , new IfcCraneRailFShapeProfileDef ( database , id , profileType_1 , profileName_2 , position_3 , overallHeight_4 , headWidth_5 , radius_6 , headDepth2_7 , headDepth3_8 , webThickness_9 , baseDepth1_10 , baseDepth2_11 , centreOfGravityInY_12 ) ) ;
		}
		
		/// <summary>
		/// Writes the attributes prefixed by the entity id, in the order the parser reads them;
		/// ProfileName goes through SelectToIfcString with the Database, while the rest use
		/// ToIfcString.
		/// </summary>
		public sealed override string ToString () => $"{ImportIO.ToIfcString ( IfcId )}= IFCCRANERAILFSHAPEPROFILEDEF({ImportIO.ToIfcString ( ProfileType )},{ImportIO.SelectToIfcString ( ProfileName , Database )},{ImportIO.ToIfcString ( Position )},{ImportIO.ToIfcString ( OverallHeight )},{ImportIO.ToIfcString ( HeadWidth )},{ImportIO.ToIfcString ( Radius )},{ImportIO.ToIfcString ( HeadDepth2 )},{ImportIO.ToIfcString ( HeadDepth3 )},{ImportIO.ToIfcString ( WebThickness )},{ImportIO.ToIfcString ( BaseDepth1 )},{ImportIO.ToIfcString ( BaseDepth2 )},{ImportIO.ToIfcString ( CentreOfGravityInY )});" ;
		/// <summary>
		/// The nine dimensions are plain doubles, so the references are exactly those the base
		/// class reports.
		/// </summary>
		public sealed override IEnumerable<IfcId> ReferencedIfcIds () => base.ReferencedIfcIds () ;
		public sealed override void AddCopyTo ( Dictionary<IfcId,IfcId> map , IfcDatabase other )
		{
			// Remaps this entity's id and the two reference attributes through map; the enum and
			// the doubles are copied unchanged. The public constructor registers the copy in
			// other, which is why the local is not used afterwards.
			var newIfcId = SharedExtensions.IfcIdCopy ( IfcId , map ) ;
			var newProfileName = ProfileName.IfcIdCopy ( map ) ;
			var newPosition = Position.IfcIdCopy ( map ) ;
			var dummy = new IfcCraneRailFShapeProfileDef ( other , newIfcId , ProfileType , newProfileName , newPosition , OverallHeight , HeadWidth , Radius , HeadDepth2 , HeadDepth3 , WebThickness , BaseDepth1 , BaseDepth2 , CentreOfGravityInY ) ;
		}
		/// <summary>
		/// The type has no GlobalId or OwnerHistory, so data equality reduces to content equality.
		/// </summary>
		public override bool SameData ( IIfcBase item ) => SameContent ( item ) ;
		public sealed override bool SameContent ( IIfcBase item )
		{
            // Returns true only when all twelve attributes match; ProfileName and Position are
            // compared as ids, so equal content stored under different ids counts as different.
            if ( item != null )
                if ( item is IfcCraneRailFShapeProfileDef aux )
				if ( this.ProfileType == aux.ProfileType )
				if ( this.ProfileName == aux.ProfileName )
				if ( this.Position == aux.Position )
				if ( this.OverallHeight == aux.OverallHeight )
				if ( this.HeadWidth == aux.HeadWidth )
				if ( this.Radius == aux.Radius )
				if ( this.HeadDepth2 == aux.HeadDepth2 )
				if ( this.HeadDepth3 == aux.HeadDepth3 )
				if ( this.WebThickness == aux.WebThickness )
				if ( this.BaseDepth1 == aux.BaseDepth1 )
				if ( this.BaseDepth2 == aux.BaseDepth2 )
				if( this.CentreOfGravityInY == aux.CentreOfGravityInY )
                    return true ;
            return false ;
		}
		/// <summary>
		/// Feeds the attributes into the checksum in declaration order, so reordering them changes
		/// every hash.
		/// </summary>
		static uint ComputeContentHash ( Entry<IfcProfileTypeEnum> profileType_1 , Entry<IfcId> profileName_2 , Entry<IfcId> position_3 , Entry<double> overallHeight_4 , Entry<double> headWidth_5 , Entry<double> radius_6 , Entry<double> headDepth2_7 , Entry<double> headDepth3_8 , Entry<double> webThickness_9 , Entry<double> baseDepth1_10 , Entry<double> baseDepth2_11 , Entry<double> centreOfGravityInY_12 )
		{
			var crc32 = new Obtevia.Crc32 () ;
			// The enum contributes its Data state byte and, only when that state is Value, its
			// value byte, so all Null entries hash alike whatever placeholder they carry.
			crc32.Add ( ( byte ) profileType_1.Data ) ;
			if ( profileType_1.Data == DataEntry.Value )
				crc32.Add ( ( byte ) profileType_1.Value ) ;
			crc32.Add ( profileName_2 ) ;
			crc32.Add ( position_3 ) ;
			crc32.Add ( overallHeight_4 ) ;
			crc32.Add ( headWidth_5 ) ;
			crc32.Add ( radius_6 ) ;
			crc32.Add ( headDepth2_7 ) ;
			crc32.Add ( headDepth3_8 ) ;
			crc32.Add ( webThickness_9 ) ;
			crc32.Add ( baseDepth1_10 ) ;
			crc32.Add ( baseDepth2_11 ) ;
			crc32.Add ( centreOfGravityInY_12 ) ;
			return crc32.Inverse ;
		}
		
		public sealed override IEnumerable<IfcId> AddOnTo () => Enumerable.Empty<IfcId> () ;
		public sealed override uint DeepHash ( Dictionary<IfcId,List<IfcId>> addOns , bool callAsAddOn )
		{
			// Unlike ComputeContentHash, ProfileName and Position are added through
			// ImportDeepComparison.AddDeepHash with the database and addOns rather than as raw
			// entries; the enum and dimensions are hashed the same way as there.
			var crc32 = new Obtevia.Crc32 () ;
			crc32.Add ( ( byte ) ProfileType.Data ) ;
			if ( ProfileType.Data == DataEntry.Value )
				crc32.Add ( ( byte ) ProfileType.Value ) ;
			ImportDeepComparison.AddDeepHash( crc32 , Database , ProfileName , addOns) ;
			ImportDeepComparison.AddDeepHash( crc32 , Database , Position , addOns) ;
			crc32.Add ( OverallHeight ) ;
			crc32.Add ( HeadWidth ) ;
			crc32.Add ( Radius ) ;
			crc32.Add ( HeadDepth2 ) ;
			crc32.Add ( HeadDepth3 ) ;
			crc32.Add ( WebThickness ) ;
			crc32.Add ( BaseDepth1 ) ;
			crc32.Add ( BaseDepth2 ) ;
			crc32.Add ( CentreOfGravityInY ) ;
			// The add-on list for this IfcId is null when addOns is null or has no entry for it;
			// DeepHashExpressSet hashes that list and the result is folded in last.
			var exInverseIfcBases = addOns != null && addOns.TryGetValue ( IfcId , out var e ) ? e : null ;
			crc32.Add ( SharedDeepComparison.DeepHashExpressSet ( Database , exInverseIfcBases , addOns , true ) ) ;
			return crc32.Inverse ;
		}
		public sealed override bool DeepEquals ( Dictionary<IfcId,List<IfcId>> thisAddOns , IIfcBase item , Dictionary<IfcId,List<IfcId>> itemAddOns , bool callAsAddOn )
		{
			// Returns false at the first difference, so the cheap type check precedes the
			// attribute comparisons.
			if ( item == null )
				return false ;
			var src = item as IfcCraneRailFShapeProfileDef ;
			if ( src == null )
				return false ;
			if ( ProfileType != src.ProfileType )
				return false ;
			// References are resolved through Database.DeepEquals against src.Database, so the two
			// entities may live in different databases.
			if ( ! Database.DeepEquals ( ProfileName , thisAddOns , src.Database , src.ProfileName , itemAddOns ) )
				return false ;
			if ( ! Database.DeepEquals ( Position , thisAddOns , src.Database , src.Position , itemAddOns ) )
				return false ;
			if ( OverallHeight != src.OverallHeight )
				return false ;
			if ( HeadWidth != src.HeadWidth )
				return false ;
			if ( Radius != src.Radius )
				return false ;
			if ( HeadDepth2 != src.HeadDepth2 )
				return false ;
			if ( HeadDepth3 != src.HeadDepth3 )
				return false ;
			if ( WebThickness != src.WebThickness )
				return false ;
			if ( BaseDepth1 != src.BaseDepth1 )
				return false ;
			if ( BaseDepth2 != src.BaseDepth2 )
				return false ;
			if ( CentreOfGravityInY != src.CentreOfGravityInY )
				return false ;
			// Each side looks up its own add-on list by its own IfcId, with a missing dictionary
			// or key giving null, and DeepEqualsExpressSet compares the two lists.
			var thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue ( IfcId , out var ta ) ? ta : null ;
			var itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue ( src.IfcId , out var ia ) ? ia : null ;
			return SharedDeepComparison.DeepEqualsExpressSet ( Database , thisAddOns2 , thisAddOns , src.Database , itemAddOns2 , itemAddOns , true ) ;
		}
	}
}
