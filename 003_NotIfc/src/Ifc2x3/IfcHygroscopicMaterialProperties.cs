using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	using IfcLabel = String;
	using IfcIntegerCountRateMeasure = System.Int32;
	using IfcParameterValue = System.Double;
	using IfcTimeStamp = System.Int32;
	using IfcCountMeasure = System.UInt32;
	using IfcIdentifier = System.String;
	using IfcTimeOrRatioSelect = System.Double;
	using IfcBoolean = System.Boolean;
	using IfcText = System.String;

	/// <summary>
	/// Entity IfcHygroscopicMaterialProperties definition.
	/// </summary>
	/// <param name="database">Database the instance should be part of.</param>
	/// <param name="id">Unique id of this instance.</param>
	/// <param name="material_1">Material which is being described by these properties.</param>
	/// <param name="upperVaporResistanceFactor_2">The vapour resistance of a moist material increases with increasing relative humidity. This is best approximated by a linear fit between two values, corresponding to the vapour resistance factor under dry conditions and under saturating conditions.</param>
	/// <param name="lowerVaporResistanceFactor_3">The vapour resistance of a moist material increases with increasing relative humidity. This is best approximated by a linear fit between two values, corresponding to the vapour resistance factor under dry conditions and under saturating conditions.</param>
	/// <param name="isothermalMoistureCapacity_4">The capacity of a material to absorb and release water.</param>
	/// <param name="vaporPermeability_5">The parameter defines moisture permeability of the material in vapour state.</param>
	/// <param name="moistureDiffusivity_6">The material parameter relevant for combined heat and mass transfer.</param>
	/// <remarks>
	/// IFC definition (from IFC2x3.exp file) : 
	/// ENTITY IfcHygroscopicMaterialProperties
	///  SUBTYPE OF (IfcMaterialProperties);
	///   UpperVaporResistanceFactor	: OPTIONAL IfcPositiveRatioMeasure;
	///   LowerVaporResistanceFactor	: OPTIONAL IfcPositiveRatioMeasure;
	///   IsothermalMoistureCapacity	: OPTIONAL IfcIsothermalMoistureCapacityMeasure;
	///   VaporPermeability	: OPTIONAL IfcVaporPermeabilityMeasure;
	///   MoistureDiffusivity	: OPTIONAL IfcMoistureDiffusivityMeasure;
	/// END_ENTITY;
	/// 
	/// Definition from IFC2x3 documentation : 
	/// IfcHygroscopicMaterialProperties defines the energy storage and transfer properties applicable to any material which can absorb water. 
	/// The material properties can be attached to any material either directly (when UsageName is included) or in a material profile set (when UsageName is omitted, in which case the profile is also unnecessary).
	/// </remarks>
	public sealed class IfcHygroscopicMaterialProperties : IfcMaterialProperties
	{
		#region Explicit attribute fields
		/// <summary>
		/// The vapour resistance of a moist material increases with increasing relative humidity. This is best approximated by a linear fit between two values, corresponding to the vapour resistance factor under dry conditions and under saturating conditions.<br/><br/>
		/// 
		/// UpperVaporResistanceFactor	: OPTIONAL IfcPositiveRatioMeasure;
		/// </summary>
		public readonly Entry<double> UpperVaporResistanceFactor;
		/// <summary>
		/// The vapour resistance of a moist material increases with increasing relative humidity. This is best approximated by a linear fit between two values, corresponding to the vapour resistance factor under dry conditions and under saturating conditions.<br/><br/>
		/// 
		/// LowerVaporResistanceFactor	: OPTIONAL IfcPositiveRatioMeasure;
		/// </summary>
		public readonly Entry<double> LowerVaporResistanceFactor;
		/// <summary>
		/// The capacity of a material to absorb and release water.<br/><br/>
		/// 
		/// IsothermalMoistureCapacity	: OPTIONAL IfcIsothermalMoistureCapacityMeasure;
		/// </summary>
		public readonly Entry<double> IsothermalMoistureCapacity;
		/// <summary>
		/// The parameter defines moisture permeability of the material in vapour state.<br/><br/>
		/// 
		/// VaporPermeability	: OPTIONAL IfcVaporPermeabilityMeasure;
		/// </summary>
		public readonly Entry<double> VaporPermeability;
		/// <summary>
		/// The material parameter relevant for combined heat and mass transfer.<br/><br/>
		/// 
		/// MoistureDiffusivity	: OPTIONAL IfcMoistureDiffusivityMeasure;
		/// </summary>
		public readonly Entry<double> MoistureDiffusivity;
		#endregion

		#region Constructors
		/// <param name="database">Database the instance should be part of.</param>
		/// <param name="id">Unique id of this instance.</param>
		/// <param name="material_1">Material which is being described by these properties.</param>
		/// <param name="upperVaporResistanceFactor_2">The vapour resistance of a moist material increases with increasing relative humidity. This is best approximated by a linear fit between two values, corresponding to the vapour resistance factor under dry conditions and under saturating conditions.</param>
		/// <param name="lowerVaporResistanceFactor_3">The vapour resistance of a moist material increases with increasing relative humidity. This is best approximated by a linear fit between two values, corresponding to the vapour resistance factor under dry conditions and under saturating conditions.</param>
		/// <param name="isothermalMoistureCapacity_4">The capacity of a material to absorb and release water.</param>
		/// <param name="vaporPermeability_5">The parameter defines moisture permeability of the material in vapour state.</param>
		/// <param name="moistureDiffusivity_6">The material parameter relevant for combined heat and mass transfer.</param>
		/// <remarks>
		/// IFC definition (from IFC2x3.exp file) : 
		/// ENTITY IfcHygroscopicMaterialProperties
		///  SUBTYPE OF (IfcMaterialProperties);
		///   UpperVaporResistanceFactor	: OPTIONAL IfcPositiveRatioMeasure;
		///   LowerVaporResistanceFactor	: OPTIONAL IfcPositiveRatioMeasure;
		///   IsothermalMoistureCapacity	: OPTIONAL IfcIsothermalMoistureCapacityMeasure;
		///   VaporPermeability	: OPTIONAL IfcVaporPermeabilityMeasure;
		///   MoistureDiffusivity	: OPTIONAL IfcMoistureDiffusivityMeasure;
		/// END_ENTITY;
		/// 
		/// Definition from IFC2x3 documentation : 
		/// IfcHygroscopicMaterialProperties defines the energy storage and transfer properties applicable to any material which can absorb water. 
		/// The material properties can be attached to any material either directly (when UsageName is included) or in a material profile set (when UsageName is omitted, in which case the profile is also unnecessary).
		/// </remarks>
		public IfcHygroscopicMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> upperVaporResistanceFactor_2, Entry<double> lowerVaporResistanceFactor_3, Entry<double> isothermalMoistureCapacity_4, Entry<double> vaporPermeability_5, Entry<double> moistureDiffusivity_6)
			: this( database, id, material_1, upperVaporResistanceFactor_2, lowerVaporResistanceFactor_3, isothermalMoistureCapacity_4, vaporPermeability_5, moistureDiffusivity_6, ComputeContentHash(material_1, upperVaporResistanceFactor_2, lowerVaporResistanceFactor_3, isothermalMoistureCapacity_4, vaporPermeability_5, moistureDiffusivity_6)) 
		{
			// Only this public constructor registers the instance. Spawn uses the private
			// constructor with a null database to build a probe that is never registered.
			AddToDatabase();
		}
		
		/// <summary>
		/// The base type stores Material and also receives the hash, so Material takes part in
		/// content-based lookup.
		/// </summary>
		private IfcHygroscopicMaterialProperties(IfcDatabase database, IfcId id, Entry<IfcId> material_1, Entry<double> upperVaporResistanceFactor_2, Entry<double> lowerVaporResistanceFactor_3, Entry<double> isothermalMoistureCapacity_4, Entry<double> vaporPermeability_5, Entry<double> moistureDiffusivity_6, UInt32 contentHash) 
			: base( database, id, material_1, contentHash ) 
		{
			this.UpperVaporResistanceFactor = upperVaporResistanceFactor_2;
			this.LowerVaporResistanceFactor = lowerVaporResistanceFactor_3;
			this.IsothermalMoistureCapacity = isothermalMoistureCapacity_4;
			this.VaporPermeability = vaporPermeability_5;
			this.MoistureDiffusivity = moistureDiffusivity_6;

		}

		/// <summary>
		/// Unlike a type with a GlobalId, this entity has no identity of its own. Spawn therefore
		/// reuses an existing instance whose content matches, and creates a new one only when none
		/// exists.
		/// </summary>
		public static IfcHygroscopicMaterialProperties Spawn(IfcDatabase db, Entry<IfcId> material_1, Entry<double> upperVaporResistanceFactor_2, Entry<double> lowerVaporResistanceFactor_3, Entry<double> isothermalMoistureCapacity_4, Entry<double> vaporPermeability_5, Entry<double> moistureDiffusivity_6)
		{
			uint hash = ComputeContentHash(material_1, upperVaporResistanceFactor_2, lowerVaporResistanceFactor_3, isothermalMoistureCapacity_4, vaporPermeability_5, moistureDiffusivity_6);
			// The probe has a null database and a null id and is only used to ask for instances
			// with the same hash and content.
			var instances = db.ExistingIfcId( new IfcHygroscopicMaterialProperties( null, IfcId.Null, material_1, upperVaporResistanceFactor_2, lowerVaporResistanceFactor_3, isothermalMoistureCapacity_4, vaporPermeability_5, moistureDiffusivity_6, hash ) );
			// When there are several matches, the lowest id is chosen, so repeated calls always
			// return the same instance.
			if ( instances is object) 
				return (IfcHygroscopicMaterialProperties) db.GetObject(new IfcId( instances.Min( x => x.Id ) ));
			var spawn = new IfcHygroscopicMaterialProperties(db, new IfcId(db.MaxIfcId() + 1), material_1, upperVaporResistanceFactor_2, lowerVaporResistanceFactor_3, isothermalMoistureCapacity_4, vaporPermeability_5, moistureDiffusivity_6, hash);
			// The private constructor does not register the instance, so it is registered here,
			// after the duplicate check has passed.
			spawn.AddToDatabase();
			return spawn;
		}
		/// <summary>
		/// This entity has no GlobalId, so its first attribute is at index 0, unlike rooted types.
		/// The guid argument is not used. A failed or missing attribute is logged, becomes an unset
		/// entry, and makes success false, but the instance is still built and registered.
		/// </summary>
		public static new (bool success, IfcBase instance) TryHygroscopicMaterialPropertiesFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<String> data)
		{
			String s;
			bool success = true;
			s = data.Count > 0 ? data[0] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<IfcId> read_material_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHygroscopicMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				read_material_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 1 ? data[1] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<double> read_upperVaporResistanceFactor_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHygroscopicMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				// The 0.0 only fills the slot. Because the entry is marked Null, hashing and
				// writing treat it as unset.
				read_upperVaporResistanceFactor_2 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 2 ? data[2] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<double> read_lowerVaporResistanceFactor_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHygroscopicMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				read_lowerVaporResistanceFactor_3 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 3 ? data[3] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<double> read_isothermalMoistureCapacity_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHygroscopicMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				read_isothermalMoistureCapacity_4 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 4 ? data[4] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<double> read_vaporPermeability_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHygroscopicMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				read_vaporPermeability_5 = new Entry<double>(DataEntry.Null, 0.0);
			}
			s = data.Count > 5 ? data[5] : "$";
			if ( !ImportIO.TryFromIfcString(s, out Entry<double> read_moistureDiffusivity_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcHygroscopicMaterialProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
				read_moistureDiffusivity_6 = new Entry<double>(DataEntry.Null, 0.0);
			}
			return (success, new IfcHygroscopicMaterialProperties(database, id, read_material_1, read_upperVaporResistanceFactor_2, read_lowerVaporResistanceFactor_3, read_isothermalMoistureCapacity_4, read_vaporPermeability_5, read_moistureDiffusivity_6));
		}
		#endregion

		#region XBimSerialization
		/// <summary>
		/// Returns a "valid Ifc string" representation of this instance, i.e. :
		/// 
		/// "id= IFCHYGROSCOPICMATERIALPROPERTIES(material_1,upperVaporResistanceFactor_2,lowerVaporResistanceFactor_3,isothermalMoistureCapacity_4,vaporPermeability_5,moistureDiffusivity_6);"
		/// </summary>
		/// <returns>Ifc string</returns>
		public override String ToString()
		{
			// The field order must match the read indices 0 to 5, so that a written line parses
			// back to equal content.
			return string.Concat(ImportIO.ToIfcString(IfcId) + "= IFCHYGROSCOPICMATERIALPROPERTIES(",
ImportIO.ToIfcString(Material),",",
ImportIO.ToIfcString(UpperVaporResistanceFactor),",",
ImportIO.ToIfcString(LowerVaporResistanceFactor),",",
ImportIO.ToIfcString(IsothermalMoistureCapacity),",",
ImportIO.ToIfcString(VaporPermeability),",",
ImportIO.ToIfcString(MoistureDiffusivity), ");");
		}
		#endregion

		#region IIfcBase interfaces
		/// <summary>
		/// Report all referenced IfcId of this instance.
		/// </summary>
		/// <returns>Referenced IfcId list</returns>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach( IfcId id in base.ReferencedIfcIds() ) yield return id;		}

		/// <summary>
		/// Add a copy of this instance to the other database, by using the map values already known, and extend it with the other ones.
		/// </summary>
		/// <param name="map">Map from this database ids to the other database ids.</param>
		/// <param name="other">Other IfcDatabase to add a copy to.</param>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newid = IfcId.IfcIdCopy(map);
			// Only Material is an id and needs remapping. The measures are plain doubles and are
			// copied as they are.
			Entry<IfcId> newmaterial_1 = Material.IfcIdCopy(map);
			IfcHygroscopicMaterialProperties newcopy = new IfcHygroscopicMaterialProperties(other, newid, newmaterial_1, UpperVaporResistanceFactor, LowerVaporResistanceFactor, IsothermalMoistureCapacity, VaporPermeability, MoistureDiffusivity);
		}

		/// <summary>
		/// Compare this entity to an other entity, and verify if they share same values.
		/// </summary>
		/// <param name="item">Other entity to compare with.</param>
		/// <returns>True if both entities have same values, otherwise False.</returns>
		public override bool SameData(IIfcBase item)
		{
			// With no GlobalId or OwnerHistory, data equality is the same as content equality.
			return SameContent(item);
		}

		/// <summary>
		/// Compare this entity to an other entity, and verify if they share same contents : * are both entities of same type ? * does both entities have same attribute values ?
		/// </summary>
		/// <param name="item">Other entity to compare with.</param>
		/// <returns>True if both entities have same contents, otherwise False.</returns>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null)
				return false;
			if ( !(item is IfcHygroscopicMaterialProperties casted_item) )
				return false;
			if (!( Material == casted_item.Material ))		    	return false;
			// The doubles are compared exactly, through entry equality. A value that has gone
			// through a text round trip with lost precision will count as different content.
			if (!( UpperVaporResistanceFactor == casted_item.UpperVaporResistanceFactor ))		    	return false;
			if (!( LowerVaporResistanceFactor == casted_item.LowerVaporResistanceFactor ))		    	return false;
			if (!( IsothermalMoistureCapacity == casted_item.IsothermalMoistureCapacity ))		    	return false;
			if (!( VaporPermeability == casted_item.VaporPermeability ))		    	return false;
			if (!( MoistureDiffusivity == casted_item.MoistureDiffusivity ))		    	return false;
			return true;
		}
		#endregion

		#region Content hash
		/// <summary>
		/// Material is included, so identical measures on different materials are never merged by
		/// Spawn.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> material_1, Entry<double> upperVaporResistanceFactor_2, Entry<double> lowerVaporResistanceFactor_3, Entry<double> isothermalMoistureCapacity_4, Entry<double> vaporPermeability_5, Entry<double> moistureDiffusivity_6)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add( crc, material_1 );
			ImportIO.Add( crc, upperVaporResistanceFactor_2 );
			ImportIO.Add( crc, lowerVaporResistanceFactor_3 );
			ImportIO.Add( crc, isothermalMoistureCapacity_4 );
			ImportIO.Add( crc, vaporPermeability_5 );
			ImportIO.Add( crc, moistureDiffusivity_6 );
			return crc.Inverse;
		}
		#endregion
		
		#region IIfcBaseDeep interfaces
		public override IEnumerable<IfcId> AddOnTo() 
		{
			// The properties are an add-on to their material. In deep comparison they are hashed
			// and compared as part of that material. With no material set, they attach to nothing.
			return Material.Data != DataEntry.Value || Material.Value.IsNull ? Enumerable.Empty<IfcId>() : new IfcId[]{Material.Value};
		}
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) 
		{
			Crc32 crc = new Crc32();
			// When this is hashed as an add-on of its material, the material is skipped. Following
			// it would come back to the material currently being hashed and never stop.
			if (!callAsAddOn) ImportDeepComparison.AddDeepHash(crc, Database, Material, addOns);
			ImportIO.Add( crc, UpperVaporResistanceFactor );
			ImportIO.Add( crc, LowerVaporResistanceFactor );
			ImportIO.Add( crc, IsothermalMoistureCapacity );
			ImportIO.Add( crc, VaporPermeability );
			ImportIO.Add( crc, MoistureDiffusivity );
			List<IfcId> thisAddOns = addOns is null ? null : addOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsValues) ? thisAddOnsValues : null;
			crc.Add( SharedDeepComparison.DeepHashExpressSet( Database, thisAddOns, addOns, true ) );
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
		{
			if (item is null) return false;
			if ( !(item is IfcHygroscopicMaterialProperties casted_item) ) return false;
			// Material is skipped when called as an add-on, for the same reason as in DeepHash.
			// The two must agree, or equal instances could hash differently.
			if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, Material, thisAddOns, casted_item.Database, casted_item.Material, itemAddOns))	return false;
			if (UpperVaporResistanceFactor != casted_item.UpperVaporResistanceFactor)	return false;
			if (LowerVaporResistanceFactor != casted_item.LowerVaporResistanceFactor)	return false;
			if (IsothermalMoistureCapacity != casted_item.IsothermalMoistureCapacity)	return false;
			if (VaporPermeability != casted_item.VaporPermeability)	return false;
			if (MoistureDiffusivity != casted_item.MoistureDiffusivity)	return false;
			List<IfcId> thisAddOns_ = thisAddOns is null ? null : thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOns__Values) ? thisAddOns__Values : null;
			List<IfcId> itemAddOns_ = itemAddOns is null ? null : itemAddOns.TryGetValue(casted_item.IfcId, out List<IfcId> itemAddOns_Values) ? itemAddOns_Values : null;
			// Add-ons are looked up by each instance's own id on its own side, because ids differ
			// between the two databases.
			return SharedDeepComparison.DeepEqualsExpressSet( Database, thisAddOns_, thisAddOns, casted_item.Database, itemAddOns_, itemAddOns, true );
		}
		#endregion
		#region IIfcBase interface

		public override IfcClassId ClassId() => IfcClassId.IfcHygroscopicMaterialProperties;
		#endregion
	}
}
