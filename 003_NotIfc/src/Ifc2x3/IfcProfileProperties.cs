/*
 * Abstract base for profile-property records, storing two references: a profile name and a profile
 * definition. Subclasses pass their content hash through the protected constructor and can extend
 * ReferencedIfcIds.
 */
using System.Collections.Generic;
using Obtevia;
using static Obtevia.Messages;

#pragma warning disable 1573

namespace NotIfc.Ifc2x3
{
  public abstract class IfcProfileProperties : IfcBase
  {
    #region Properties

    public readonly Entry<IfcId> ProfileName;
    public readonly Entry<IfcId> ProfileDefinition;

    #endregion

    #region Constructor

    protected IfcProfileProperties(IfcDatabase database, IfcId id,
      Entry<IfcId> profileName_1,
      Entry<IfcId> profileDefinition_2
      , uint contentHash
      ) : base(database, id, contentHash)
    {
      ProfileName = profileName_1;
      ProfileDefinition = profileDefinition_2;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Yields ProfileName, then ProfileDefinition, each only when its Data is Value and its id is
    /// not null. For example, an unset name with definition 8 yields only 8.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      {
        var p = ProfileName;
        if (p.Data == DataEntry.Value)
        {
          var v = p.Value;
          if (!v.IsNull) yield return ProfileName.Value;
        }
      }

      {
        var p = ProfileDefinition;
        if (p.Data == DataEntry.Value)
        {
          var v=p.Value;
          if (!v.IsNull) yield return ProfileDefinition.Value;
        }
      }
    }
    #endregion
  }
}
