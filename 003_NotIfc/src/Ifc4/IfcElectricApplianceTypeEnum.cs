namespace NotIfc.Ifc4 {
    /// <summary>
    /// Predefined type of an IfcElectricAppliance and its type. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcElectricApplianceTypeEnum : byte {
        NULL = 0,
        DISHWASHER = 1,
        ELECTRICCOOKER = 2,
        FREESTANDINGELECTRICHEATER = 3,
        FREESTANDINGFAN = 4,
        FREESTANDINGWATERCOOLER = 5,
        FREESTANDINGWATERHEATER = 6,
        FREEZER = 7,
        FRIDGE_FREEZER = 8,
        HANDDRYER = 9,
        KITCHENMACHINE = 10,
        MICROWAVE = 11,
        PHOTOCOPIER = 12,
        REFRIGERATOR = 13,
        TUMBLEDRYER = 14,
        VENDINGMACHINE = 15,
        WASHINGMACHINE = 16,
        USERDEFINED = 17,
        NOTDEFINED = 18
    }
}
