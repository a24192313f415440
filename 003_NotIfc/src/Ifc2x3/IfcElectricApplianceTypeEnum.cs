/*
 * Twenty-seven byte values run from NULL at zero through NOTDEFINED at twenty-six; the appliance
 * kinds take one to twenty-four, USERDEFINED is twenty-five, and storage left at its default reads
 * back as NULL.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcElectricApplianceTypeEnum : byte {
		NULL = 0,
		COMPUTER = 1,
		DIRECTWATERHEATER = 2,
		DISHWASHER = 3,
		ELECTRICCOOKER = 4,
		ELECTRICHEATER = 5,
		FACSIMILE = 6,
		FREESTANDINGFAN = 7,
		FREEZER = 8,
		FRIDGE_FREEZER = 9,
		HANDDRYER = 10,
		INDIRECTWATERHEATER = 11,
		MICROWAVE = 12,
		PHOTOCOPIER = 13,
		PRINTER = 14,
		REFRIGERATOR = 15,
		RADIANTHEATER = 16,
		SCANNER = 17,
		TELEPHONE = 18,
		TUMBLEDRYER = 19,
		TV = 20,
		VENDINGMACHINE = 21,
		WASHINGMACHINE = 22,
		WATERHEATER = 23,
		WATERCOOLER = 24,
		USERDEFINED = 25,
		NOTDEFINED = 26,
	}
}
