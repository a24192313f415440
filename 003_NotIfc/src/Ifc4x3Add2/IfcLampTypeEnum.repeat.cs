/*
 * Declares IfcLampTypeEnum with four members numbered from zero, NULL first.
 */
namespace NotIfc.Ifc4x3Add2
{
	public enum IfcLampTypeEnum // ENUMERATION ////////////////////////////////
	{
		NULL, USERDEFINED, OUTLET, SWITCHCONTROLLER
	}
}
