/*
 * Abstract base for profile definitions, holding an enum profile type and a profile-name
 * reference. Subclasses supply the content hash through the protected constructor.
 */
using System.Collections.Generic;
using Obtevia;
using static Obtevia.Messages;

#pragma warning disable 1573

namespace NotIfc.Ifc2x3
{
  public abstract class IfcProfileDef : IfcBase
  {
    #region Properties

    public readonly Entry<IfcProfileTypeEnum> ProfileType;
    public readonly Entry<IfcId> ProfileName;

    #endregion

    #region Constructor

    protected IfcProfileDef(IfcDatabase database, IfcId id,
      Entry<IfcProfileTypeEnum> profileType_1,
      Entry<IfcId> profileName_2
      , uint contentHash
      ) : base(database, id, contentHash)
    {
      ProfileType = profileType_1;
      ProfileName = profileName_2;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Only ProfileName is reported, since ProfileType is an enum rather than a reference. It is
    /// yielded only when set and not a null id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (ProfileName.Data == DataEntry.Value)
      {
        var p = ProfileName.Value;
        if (!p.IsNull) yield return ProfileName.Value;
      }
    }
    #endregion
  }
}
