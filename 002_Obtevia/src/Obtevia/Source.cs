namespace Obtevia
{
    /// <summary>
    /// Source of (slices of) model data.</summary>
    public enum Source : byte
    {
        /// <summary>
        /// One byte each; values form three ranges starting at 0x00, 0x40 and 0x80.
        /// </summary>
        Null          = 0x00,
        ObteviaStatic   = 0x01,
        Revit         = 0x02,

        IfcExpressMerged = 0x40,
        IfcPsetMerged = 0x41,
        Post4X = 0x42,
        Import           = 0x80,
        ObteviaDatabase = 0x81,
        ObteviaLibrary  = 0x82,
        ObteviaSql = 0x83,
        ObteviaSavedType = 0x84,
        /// <summary>Data the user created in the application (e.g. a material read from a file).</summary>
        User = 0x85,
    }
}
