/*
 * Holds the string tags that mark operation attributes, with a membership test over exactly these
 * five tags, which AttributeExtensions uses to pick operation attributes out of an object's tagged
 * attributes.
 */
namespace OblaVio.Attributes;

public static class AttributeIds
{
    // Operation related Attribute IDs
    public static readonly string OpLocalOpIdAttrId = "localOpIdAttrId";
    public static readonly string OpLocalOpFaceInfoAttrId = "localOpFaceInfoAttrId";
    public static readonly string OpLocalOpMaterialAttrId = "localOpMaterialAttrId";
    public static readonly string OpTranslateIdAttrId = "translateIdAttrId";
    public static readonly string OpTrackFSPAttrId = "trackFSPAttrId";

    public static bool IsOperationAttributeTag(string tag)
    {
        // String == is ordinal, so the match is case-sensitive and a null tag returns false.
        return tag == OpLocalOpIdAttrId ||
               tag == OpLocalOpFaceInfoAttrId ||
               tag == OpLocalOpMaterialAttrId ||
               tag == OpTranslateIdAttrId ||
               tag == OpTrackFSPAttrId;
    }
}
