
/*
 * Converts enumeration values read under the Ifc2x3 schema into the matching Ifc4 enumeration
 * values, with one private static method per enum. Each method first checks the incoming Entry's
 * Data marker: if it is anything other than DataEntry.Value, the marker is carried over unchanged
 * and the value becomes the Ifc4 NULL member. Otherwise a switch returns the Ifc4 member with the
 * same name as the Ifc2x3 member. A value without a case falls to default, which yields NULL still
 * marked as Value. The methods share no state and can run in any order.
 */
namespace NotIfc.Ifc2x3
{


	public static partial class Conversion
	{

		/// <summary>
		/// Maps an Ifc2x3 derived-unit kind to the Ifc4 kind of the same name. Each case names both
		/// members in code, so the mapping is by name and does not depend on the two enums having
		/// the same numeric values or the same member order. For example, (Value, Ifc2x3
		/// TORQUEUNIT) becomes (Value, Ifc4 TORQUEUNIT). The case list has USERDEFINED but no
		/// NOTDEFINED entry, so anything outside these names reaches default.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcDerivedUnitEnum> ConvertDerivedUnitEnum(Entry<NotIfc.Ifc2x3.IfcDerivedUnitEnum> original)
		{
			// Any Data marker other than Value means the entry carries no usable enum member, so
			// original.Value is not read at all. The marker itself is passed through, so whatever
			// state it records survives the schema change.
			if(original.Data != NotIfc.DataEntry.Value)
			{
				// The result pairs the original marker with NULL. For example, an input whose Data
				// is some non-Value marker M and whose Value is PHUNIT comes back as (M, NULL),
				// not as (M, PHUNIT).
				return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(original.Data, NotIfc.Ifc4.IfcDerivedUnitEnum.NULL);
			}

			// Only reached when Data is Value. Every case returns immediately, so the order of the
			// cases has no effect on the result. A new member must be added as its own case, or it
			// silently becomes NULL.
			switch(original.Value)
			{
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.ANGULARVELOCITYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.ANGULARVELOCITYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.COMPOUNDPLANEANGLEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.COMPOUNDPLANEANGLEUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.DYNAMICVISCOSITYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.DYNAMICVISCOSITYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.HEATFLUXDENSITYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.HEATFLUXDENSITYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.INTEGERCOUNTRATEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.INTEGERCOUNTRATEUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.ISOTHERMALMOISTURECAPACITYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.ISOTHERMALMOISTURECAPACITYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.KINEMATICVISCOSITYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.KINEMATICVISCOSITYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.LINEARVELOCITYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.LINEARVELOCITYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.MASSDENSITYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.MASSDENSITYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.MASSFLOWRATEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.MASSFLOWRATEUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.MOISTUREDIFFUSIVITYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.MOISTUREDIFFUSIVITYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.MOLECULARWEIGHTUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.MOLECULARWEIGHTUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.SPECIFICHEATCAPACITYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.SPECIFICHEATCAPACITYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.THERMALADMITTANCEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.THERMALADMITTANCEUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.THERMALCONDUCTANCEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.THERMALCONDUCTANCEUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.THERMALRESISTANCEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.THERMALRESISTANCEUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.THERMALTRANSMITTANCEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.THERMALTRANSMITTANCEUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.VAPORPERMEABILITYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.VAPORPERMEABILITYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.VOLUMETRICFLOWRATEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.VOLUMETRICFLOWRATEUNIT);
				// These cases sit after VOLUMETRICFLOWRATEUNIT and are not in alphabetical order.
				// Because each case returns by exact name, reordering or inserting cases anywhere
				// in the list does not change any mapping.
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.ROTATIONALFREQUENCYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.ROTATIONALFREQUENCYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.TORQUEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.TORQUEUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.MOMENTOFINERTIAUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.MOMENTOFINERTIAUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.LINEARMOMENTUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.LINEARMOMENTUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.LINEARFORCEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.LINEARFORCEUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.PLANARFORCEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.PLANARFORCEUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.MODULUSOFELASTICITYUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.MODULUSOFELASTICITYUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.SHEARMODULUSUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.SHEARMODULUSUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.LINEARSTIFFNESSUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.LINEARSTIFFNESSUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.ROTATIONALSTIFFNESSUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.ROTATIONALSTIFFNESSUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.MODULUSOFSUBGRADEREACTIONUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.MODULUSOFSUBGRADEREACTIONUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.ACCELERATIONUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.ACCELERATIONUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.CURVATUREUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.CURVATUREUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.HEATINGVALUEUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.HEATINGVALUEUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.IONCONCENTRATIONUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.IONCONCENTRATIONUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.LUMINOUSINTENSITYDISTRIBUTIONUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.LUMINOUSINTENSITYDISTRIBUTIONUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.MASSPERLENGTHUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.MASSPERLENGTHUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.MODULUSOFLINEARSUBGRADEREACTIONUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.MODULUSOFLINEARSUBGRADEREACTIONUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.MODULUSOFROTATIONALSUBGRADEREACTIONUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.MODULUSOFROTATIONALSUBGRADEREACTIONUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.PHUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.PHUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.ROTATIONALMASSUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.ROTATIONALMASSUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.SECTIONAREAINTEGRALUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.SECTIONAREAINTEGRALUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.SECTIONMODULUSUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.SECTIONMODULUSUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.SOUNDPOWERUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.SOUNDPOWERUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.SOUNDPRESSUREUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.SOUNDPRESSUREUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.TEMPERATUREGRADIENTUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.TEMPERATUREGRADIENTUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.THERMALEXPANSIONCOEFFICIENTUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.THERMALEXPANSIONCOEFFICIENTUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.WARPINGCONSTANTUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.WARPINGCONSTANTUNIT);
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.WARPINGMOMENTUNIT: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.WARPINGMOMENTUNIT);
				// USERDEFINED is carried across as USERDEFINED. Any accompanying user-defined text
				// is not part of this Entry and is not touched here.
				case NotIfc.Ifc2x3.IfcDerivedUnitEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.USERDEFINED);
				// Any value without a case, including one cast from an integer with no named
				// member, gives NULL but keeps the Data marker as Value. A caller cannot tell from
				// Data alone that the value was dropped, so it has to check for NULL itself.
				default: return new Entry<NotIfc.Ifc4.IfcDerivedUnitEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDerivedUnitEnum.NULL);
			}
		}
		/// <summary>
		/// Maps a direction sense between the schemas. Only POSITIVE and NEGATIVE have cases, so
		/// any other value that is marked as Value comes out as (Value, NULL).
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcDirectionSenseEnum> ConvertDirectionSenseEnum(Entry<NotIfc.Ifc2x3.IfcDirectionSenseEnum> original)
		{
			// The same guard as the other converters: a non-Value marker skips the switch and
			// keeps the marker.
			if(original.Data != NotIfc.DataEntry.Value)
			{
				// For example, a non-Value marker M with any value at all returns (M, Ifc4 NULL).
				return new Entry<NotIfc.Ifc4.IfcDirectionSenseEnum>(original.Data, NotIfc.Ifc4.IfcDirectionSenseEnum.NULL);
			}

			// There are two cases, and each returns the Ifc4 member with the same name.
			switch(original.Value)
			{
				case NotIfc.Ifc2x3.IfcDirectionSenseEnum.POSITIVE: return new Entry<NotIfc.Ifc4.IfcDirectionSenseEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDirectionSenseEnum.POSITIVE);
				case NotIfc.Ifc2x3.IfcDirectionSenseEnum.NEGATIVE: return new Entry<NotIfc.Ifc4.IfcDirectionSenseEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDirectionSenseEnum.NEGATIVE);
				// Anything outside POSITIVE and NEGATIVE lands here. The marker stays Value while
				// the value becomes NULL.
				default: return new Entry<NotIfc.Ifc4.IfcDirectionSenseEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDirectionSenseEnum.NULL);
			}
		}
		/// <summary>
		/// Maps the kind of distribution chamber (duct, pit, manhole, sump and so on) one-to-one by
		/// name, including both USERDEFINED and NOTDEFINED. For example, (Value, Ifc2x3 SUMP)
		/// becomes (Value, Ifc4 SUMP).
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum> ConvertDistributionChamberElementTypeEnum(Entry<NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum> original)
		{
			// A non-Value marker bypasses the switch, so original.Value is ignored in that case.
			if(original.Data != NotIfc.DataEntry.Value)
			{
				// The incoming marker is preserved and the value is set to NULL.
				return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(original.Data, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.NULL);
			}

			// Ten named cases, each an identity mapping by name. Their order does not matter
			// because every case returns at once.
			switch(original.Value)
			{
				case NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum.FORMEDDUCT: return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.FORMEDDUCT);
				case NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum.INSPECTIONCHAMBER: return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.INSPECTIONCHAMBER);
				case NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum.INSPECTIONPIT: return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.INSPECTIONPIT);
				case NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum.MANHOLE: return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.MANHOLE);
				case NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum.METERCHAMBER: return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.METERCHAMBER);
				case NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum.SUMP: return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.SUMP);
				case NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum.TRENCH: return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.TRENCH);
				case NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum.VALVECHAMBER: return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.VALVECHAMBER);
				case NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.USERDEFINED);
				// NOTDEFINED is a real member on both sides and maps to itself. It is distinct
				// from NULL, which only the guard and the default produce.
				case NotIfc.Ifc2x3.IfcDistributionChamberElementTypeEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.NOTDEFINED);
				// A value with no case becomes NULL, still marked as Value.
				default: return new Entry<NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDistributionChamberElementTypeEnum.NULL);
			}
		}
		/// <summary>
		/// Maps a document confidentiality level by name: PUBLIC, RESTRICTED, CONFIDENTIAL and
		/// PERSONAL, plus USERDEFINED and NOTDEFINED. For example, (Value, Ifc2x3 RESTRICTED)
		/// becomes (Value, Ifc4 RESTRICTED).
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcDocumentConfidentialityEnum> ConvertDocumentConfidentialityEnum(Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum> original)
		{
			// A non-Value marker is passed through without reading the enum value.
			if(original.Data != NotIfc.DataEntry.Value)
			{
				// The result is (original marker, NULL).
				return new Entry<NotIfc.Ifc4.IfcDocumentConfidentialityEnum>(original.Data, NotIfc.Ifc4.IfcDocumentConfidentialityEnum.NULL);
			}

			// Six named cases, each returning the Ifc4 member with the same name.
			switch(original.Value)
			{
				case NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum.PUBLIC: return new Entry<NotIfc.Ifc4.IfcDocumentConfidentialityEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentConfidentialityEnum.PUBLIC);
				case NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum.RESTRICTED: return new Entry<NotIfc.Ifc4.IfcDocumentConfidentialityEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentConfidentialityEnum.RESTRICTED);
				case NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum.CONFIDENTIAL: return new Entry<NotIfc.Ifc4.IfcDocumentConfidentialityEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentConfidentialityEnum.CONFIDENTIAL);
				case NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum.PERSONAL: return new Entry<NotIfc.Ifc4.IfcDocumentConfidentialityEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentConfidentialityEnum.PERSONAL);
				case NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcDocumentConfidentialityEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentConfidentialityEnum.USERDEFINED);
				case NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcDocumentConfidentialityEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentConfidentialityEnum.NOTDEFINED);
				// Unmatched values map to NULL under the Value marker, the same as in the other
				// converters.
				default: return new Entry<NotIfc.Ifc4.IfcDocumentConfidentialityEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentConfidentialityEnum.NULL);
			}
		}
		/// <summary>
		/// Maps a document status by name. DRAFT, FINALDRAFT, FINAL, REVISION and NOTDEFINED have
		/// cases, and there is no USERDEFINED case here. For example, (Value, Ifc2x3 FINALDRAFT)
		/// becomes (Value, Ifc4 FINALDRAFT), not FINAL.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcDocumentStatusEnum> ConvertDocumentStatusEnum(Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum> original)
		{
			// As above, any marker other than Value short-circuits before the switch.
			if(original.Data != NotIfc.DataEntry.Value)
			{
				// The marker is kept and the status value becomes NULL.
				return new Entry<NotIfc.Ifc4.IfcDocumentStatusEnum>(original.Data, NotIfc.Ifc4.IfcDocumentStatusEnum.NULL);
			}

			// FINALDRAFT and FINAL are separate cases with exact-name matching, so neither one can
			// absorb the other.
			switch(original.Value)
			{
				case NotIfc.Ifc2x3.IfcDocumentStatusEnum.DRAFT: return new Entry<NotIfc.Ifc4.IfcDocumentStatusEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentStatusEnum.DRAFT);
				case NotIfc.Ifc2x3.IfcDocumentStatusEnum.FINALDRAFT: return new Entry<NotIfc.Ifc4.IfcDocumentStatusEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentStatusEnum.FINALDRAFT);
				case NotIfc.Ifc2x3.IfcDocumentStatusEnum.FINAL: return new Entry<NotIfc.Ifc4.IfcDocumentStatusEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentStatusEnum.FINAL);
				case NotIfc.Ifc2x3.IfcDocumentStatusEnum.REVISION: return new Entry<NotIfc.Ifc4.IfcDocumentStatusEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentStatusEnum.REVISION);
				case NotIfc.Ifc2x3.IfcDocumentStatusEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcDocumentStatusEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentStatusEnum.NOTDEFINED);
				// Any status outside the five listed names becomes NULL while Data stays Value.
				default: return new Entry<NotIfc.Ifc4.IfcDocumentStatusEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDocumentStatusEnum.NULL);
			}
		}
		/// <summary>
		/// Maps how a door panel opens (swinging, double acting, sliding, folding, revolving,
		/// rolling up), plus USERDEFINED and NOTDEFINED, to the Ifc4 member of the same name. For
		/// example, (Value, Ifc2x3 ROLLINGUP) becomes (Value, Ifc4 ROLLINGUP).
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcDoorPanelOperationEnum> ConvertDoorPanelOperationEnum(Entry<NotIfc.Ifc2x3.IfcDoorPanelOperationEnum> original)
		{
			// A non-Value marker skips the mapping entirely.
			if(original.Data != NotIfc.DataEntry.Value)
			{
				// The original marker is returned with NULL as the operation.
				return new Entry<NotIfc.Ifc4.IfcDoorPanelOperationEnum>(original.Data, NotIfc.Ifc4.IfcDoorPanelOperationEnum.NULL);
			}

			// Eight named cases. Members with underscores, such as DOUBLE_ACTING, are matched by
			// their exact name like all the others.
			switch(original.Value)
			{
				case NotIfc.Ifc2x3.IfcDoorPanelOperationEnum.SWINGING: return new Entry<NotIfc.Ifc4.IfcDoorPanelOperationEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelOperationEnum.SWINGING);
				case NotIfc.Ifc2x3.IfcDoorPanelOperationEnum.DOUBLE_ACTING: return new Entry<NotIfc.Ifc4.IfcDoorPanelOperationEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelOperationEnum.DOUBLE_ACTING);
				case NotIfc.Ifc2x3.IfcDoorPanelOperationEnum.SLIDING: return new Entry<NotIfc.Ifc4.IfcDoorPanelOperationEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelOperationEnum.SLIDING);
				case NotIfc.Ifc2x3.IfcDoorPanelOperationEnum.FOLDING: return new Entry<NotIfc.Ifc4.IfcDoorPanelOperationEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelOperationEnum.FOLDING);
				case NotIfc.Ifc2x3.IfcDoorPanelOperationEnum.REVOLVING: return new Entry<NotIfc.Ifc4.IfcDoorPanelOperationEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelOperationEnum.REVOLVING);
				case NotIfc.Ifc2x3.IfcDoorPanelOperationEnum.ROLLINGUP: return new Entry<NotIfc.Ifc4.IfcDoorPanelOperationEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelOperationEnum.ROLLINGUP);
				case NotIfc.Ifc2x3.IfcDoorPanelOperationEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcDoorPanelOperationEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelOperationEnum.USERDEFINED);
				case NotIfc.Ifc2x3.IfcDoorPanelOperationEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcDoorPanelOperationEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelOperationEnum.NOTDEFINED);
				// An operation without a case becomes NULL, still marked as Value.
				default: return new Entry<NotIfc.Ifc4.IfcDoorPanelOperationEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelOperationEnum.NULL);
			}
		}
		/// <summary>
		/// Maps a door panel position by name. LEFT, MIDDLE, RIGHT and NOTDEFINED have cases, and
		/// there is no USERDEFINED case. For example, (Value, Ifc2x3 MIDDLE) becomes (Value, Ifc4
		/// MIDDLE).
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcDoorPanelPositionEnum> ConvertDoorPanelPositionEnum(Entry<NotIfc.Ifc2x3.IfcDoorPanelPositionEnum> original)
		{
			// Same guard: only an entry marked Value has its position read.
			if(original.Data != NotIfc.DataEntry.Value)
			{
				// The marker passes through and the position becomes NULL.
				return new Entry<NotIfc.Ifc4.IfcDoorPanelPositionEnum>(original.Data, NotIfc.Ifc4.IfcDoorPanelPositionEnum.NULL);
			}

			// Four cases, each returning the Ifc4 position with the same name.
			switch(original.Value)
			{
				case NotIfc.Ifc2x3.IfcDoorPanelPositionEnum.LEFT: return new Entry<NotIfc.Ifc4.IfcDoorPanelPositionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelPositionEnum.LEFT);
				case NotIfc.Ifc2x3.IfcDoorPanelPositionEnum.MIDDLE: return new Entry<NotIfc.Ifc4.IfcDoorPanelPositionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelPositionEnum.MIDDLE);
				case NotIfc.Ifc2x3.IfcDoorPanelPositionEnum.RIGHT: return new Entry<NotIfc.Ifc4.IfcDoorPanelPositionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelPositionEnum.RIGHT);
				case NotIfc.Ifc2x3.IfcDoorPanelPositionEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcDoorPanelPositionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelPositionEnum.NOTDEFINED);
				// Any other position, marked as Value, comes back as (Value, NULL).
				default: return new Entry<NotIfc.Ifc4.IfcDoorPanelPositionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorPanelPositionEnum.NULL);
			}
		}
		/// <summary>
		/// Maps a door construction material by name, covering single materials, the ALUMINIUM_WOOD
		/// and ALUMINIUM_PLASTIC combinations, USERDEFINED and NOTDEFINED. For example, (Value,
		/// Ifc2x3 HIGH_GRADE_STEEL) becomes (Value, Ifc4 HIGH_GRADE_STEEL), not STEEL.
		/// </summary>
		private static Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum> ConvertDoorStyleConstructionEnum(Entry<NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum> original)
		{
			// A non-Value marker bypasses the switch and is kept as it is.
			if(original.Data != NotIfc.DataEntry.Value)
			{
				// The result is (original marker, NULL).
				return new Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum>(original.Data, NotIfc.Ifc4.IfcDoorStyleConstructionEnum.NULL);
			}

			// Combination materials have their own cases. Exact-name matching keeps ALUMINIUM_WOOD
			// from turning into ALUMINIUM or WOOD.
			switch(original.Value)
			{
				case NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum.ALUMINIUM: return new Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleConstructionEnum.ALUMINIUM);
				case NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum.HIGH_GRADE_STEEL: return new Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleConstructionEnum.HIGH_GRADE_STEEL);
				case NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum.STEEL: return new Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleConstructionEnum.STEEL);
				case NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum.WOOD: return new Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleConstructionEnum.WOOD);
				case NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum.ALUMINIUM_WOOD: return new Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleConstructionEnum.ALUMINIUM_WOOD);
				case NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum.ALUMINIUM_PLASTIC: return new Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleConstructionEnum.ALUMINIUM_PLASTIC);
				case NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum.PLASTIC: return new Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleConstructionEnum.PLASTIC);
				case NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum.USERDEFINED: return new Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleConstructionEnum.USERDEFINED);
				case NotIfc.Ifc2x3.IfcDoorStyleConstructionEnum.NOTDEFINED: return new Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleConstructionEnum.NOTDEFINED);
				// A material with no case becomes NULL while Data stays Value, so a caller that
				// needs to notice a dropped value has to test for NULL.
				default: return new Entry<NotIfc.Ifc4.IfcDoorStyleConstructionEnum>(NotIfc.DataEntry.Value, NotIfc.Ifc4.IfcDoorStyleConstructionEnum.NULL);
			}
		}
	}
}
