using Teltazo.SolidsSharp.Core;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
  /// <summary>
  /// Helper class for Optimizer to track potentially useful information
  /// </summary>
  public class FSPTracker
  {
    public void AddFSPsToTrack(IEnumerable<GeometryTable.FullSubentPath> fsps)
    {
      foreach (var instPath in fsps)
        AddFSPToTrack(instPath);
    }
    public void AddFSPToTrack(GeometryTable.FullSubentPath fsp)
    {
      // An instance path is added once, and its first mapping is to itself. Paths that are already
      // tracked keep whatever mapping they have.
      if (!_mapping.TryGetValue(fsp.InstancePath, out var mappingInfo)) _mapping[fsp.InstancePath] = mappingInfo = new MappingInfo(fsp.InstancePath);

      // An empty SubentId tracks only the instance path. A subent that is already tracked keeps
      // its remapped value rather than being reset to itself.
      if (fsp.SubentId.IsEmpty() || mappingInfo.SubEntMapping.ContainsKey(fsp.SubentId)) return;
      mappingInfo.SubEntMapping[fsp.SubentId] = fsp.SubentId;
    }

    /// <summary>
    /// When geometry is not only changed, but actually removed/added, this will remap the given InstancePath/SubentIds
    /// </summary>
    public GeometryTable.FullSubentPath? GetRemappedFSP(GeometryTable.FullSubentPath fsp)
    {
      if (!_mapping.TryGetValue(fsp.InstancePath, out var mappingInfo)) return null;
      
      // An empty SubentId resolves to the mapped path with a null subent, so a tracked path always
      // answers even when none of its subents are tracked.
      if(fsp.SubentId.IsEmpty()) return new GeometryTable.FullSubentPath(mappingInfo.MappedPath, GeometryTable.SubentId.CreateNull());
      if (!mappingInfo.SubEntMapping.TryGetValue(fsp.SubentId, out var subentId))return null;
      return new GeometryTable.FullSubentPath(mappingInfo.MappedPath, subentId);
    }

    /// <summary>
    /// Callback to GeometryGUI/GeometryManager.OnApplyModification to make a tracker more useful
    /// </summary>
    /// <param name="geomDiff">The validity change returned by GeometryManager.OnApplyModification</param>
    /// <param name="trackerToTable">The GeometryTracker that got used to create a GeometryTable in OnUpdateGeometryTable call.</param>
    public async Task UpdateOnApplyModification(GeometryTableModifications geomDiff, GeometryTable.GeometryTracker trackerToTable)
    {
      // The keys are copied to an array because entries are removed while the loop runs.
      foreach (var oldPath in _mapping.Keys.ToArray())
      {
        // Each entry is updated from its current mapped path, not its original key, so the changes
        // build up over several modifications.
        var currentPath = _mapping[oldPath].MappedPath;
        var failback = geomDiff.TryGetUpdatedPath(currentPath, out var newPath);
        
        // A path that no longer exists is dropped together with all of its subents, so
        // GetRemappedFSP then returns null for it.
        if (!failback) //THIS InstPath got removed/invalidated
        {
          _mapping.Remove(oldPath);
          continue;
        }

        var mappingInfo = _mapping[oldPath];
        // The updated path is turned into the instance path of the new table through
        // trackerToTable.
        mappingInfo.MappedPath = trackerToTable.MapInstancePath(newPath);
        foreach (var oldSubent in mappingInfo.SubEntMapping.Keys.ToArray())
        {
          var currentSubent = mappingInfo.SubEntMapping[oldSubent];
          // The subent is looked up with the path from before the change, because
          // GetMappedSubentId works on the state before the modification.
          var remappedSubent = await geomDiff.GetMappedSubentId(currentPath, currentSubent);
          // A subent with no mapping after the change is dropped, while its instance path stays
          // tracked.
          if (!remappedSubent.HasValue)
            mappingInfo.SubEntMapping.Remove(oldSubent);
          else
            mappingInfo.SubEntMapping[oldSubent] = remappedSubent.Value;
        }
      }
    }

    /// <summary>
    /// The keys are the instance paths as they were first added. MappedPath holds where each one is
    /// now.
    /// </summary>
    private Dictionary<GeometryTable.InstancePath, MappingInfo> _mapping = new Dictionary<GeometryTable.InstancePath, MappingInfo>();
    
    private class MappingInfo
    {
      public GeometryTable.InstancePath MappedPath;
      public Dictionary<GeometryTable.SubentId, GeometryTable.SubentId> SubEntMapping;

      public MappingInfo(GeometryTable.InstancePath mappedPath)
      {
        this.MappedPath = mappedPath;
        this.SubEntMapping = new Dictionary<GeometryTable.SubentId, GeometryTable.SubentId>();
      }
    }
  }
}
