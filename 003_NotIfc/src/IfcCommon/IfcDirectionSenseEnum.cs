using System;

namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcDirectionSenseEnum : Int32
	{
		/// <summary>
		/// This list is backed by Int32, not byte. NEGATIVE is 2, so the value does not carry the
		/// sign.
		/// </summary>
		NULL,
		POSITIVE,
		NEGATIVE,
	}
}
