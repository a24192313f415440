/*
 * Groups axis infos by labeled brep id, storing each next to the transformation of the brep it was
 * added for, so one id placed several times keeps separate entries. Lookups match both id and
 * transformation. Write and ReadAxesInfo use one binary layout and must stay in step field for
 * field.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaVio.BrepVariants;
using OblaVio.Transformations;

namespace Obtevia.GeometryOperations;

public class AxesInfos
{
    public readonly double Tolerance;

    private readonly Dictionary<uint, List<(TransformSRT transformation, AxisInfo axisInfo)>> _brepIdToListAxisInfo;

    public AxesInfos(double tolerance)
    {
        Tolerance = tolerance;
        _brepIdToListAxisInfo = new Dictionary<uint, List<(TransformSRT transformation, AxisInfo axisInfo)>>();
    }

    /// <summary>
    /// Keeps the given dictionary itself rather than a copy, so later changes the caller makes to
    /// it show up here.
    /// </summary>
    public AxesInfos(double tolerance, Dictionary<uint, List<(TransformSRT transformation,AxisInfo axisInfo)>> brepIdToListAxisInfo)
    {
        Tolerance = tolerance;
        _brepIdToListAxisInfo = brepIdToListAxisInfo;
    }

    /// <summary>
    /// Appends to the id's existing list. Otherwise it starts a one-element list, and the result
    /// comes from TryAdd.
    /// </summary>
    public bool AddAxisInfo(LabeledBrep labeledBrep, AxisInfo axisInfo)
    {
        if (_brepIdToListAxisInfo.TryGetValue(labeledBrep.Id, out var list))
        {
            list.Add((labeledBrep.Transformation, axisInfo));
            return true;
        }
        return _brepIdToListAxisInfo.TryAdd(labeledBrep.Id,
                                            new List<(TransformSRT transformation, AxisInfo axisInfo)>()
                                                { (labeledBrep.Transformation, axisInfo) });
    }

    /// <summary>
    /// Returns an empty list for an unknown id. Example: id 5 holds (A, x) and (B, y); a brep with
    /// id 5 and transformation B gets only [y].
    /// </summary>
    public List<AxisInfo> GetAxisInfos(LabeledBrep labeledBrep)
    { 
        if (!_brepIdToListAxisInfo.TryGetValue(labeledBrep.Id, out var listOfElements))
        {
            return new List<AxisInfo>();
        }

        return listOfElements.Where(pair => pair.transformation.Equals(labeledBrep.Transformation))
                                .Select(pair => pair.axisInfo).ToList();
    }

    public List<(uint labeledBrepId, TransformSRT transformation, AxisInfo axisInfo)> GetAxesInfosList()
    {
        // The count only sets the starting capacity; AddRange still grows the list if more items
        // arrive.
        var result = new List<(uint, TransformSRT, AxisInfo)>(AxesInfoUtilities.CountElements(this)); 
        foreach (var (labeledBrepId, listInfos) in _brepIdToListAxisInfo)
        { 
            // Flattens each list, repeating its brep id on every tuple.
            result.AddRange(listInfos.Select(infos => (labeledBrepId, infos.transformation, infos.axisInfo)));
        }

        return result;
    }

    /// <summary>
    /// Hands out the live lists, so a caller can change the stored entries through them.
    /// </summary>
    public IReadOnlyDictionary<uint, List<(TransformSRT transformation, AxisInfo axisInfo)>> GetAxesInfos => _brepIdToListAxisInfo;
    
    public int CountLabeledBreps => _brepIdToListAxisInfo.Count;

    /// <summary>
    /// Layout: int brep count, double tolerance, then for each id a uint id, an int pair count and
    /// that many serialized transformation and axis info pairs.
    /// </summary>
    public void Write(BinaryWriter writer)
    {
        writer.Write(CountLabeledBreps);
        writer.Write(Tolerance);
        foreach (var (brepId, list) in _brepIdToListAxisInfo)
        {
            writer.Write(brepId);
            writer.Write(list.Count);
            foreach (var (transformation, axisInfo) in list)
            {
                transformation.SerializeBinary(writer);
                axisInfo.Write(writer);
            }
        }
    }

    public static AxesInfos ReadAxesInfo(BinaryReader reader)
    {
        var dictionarySize = reader.ReadInt32();
        var tolerance = reader.ReadDouble();
        var dictionary = new  Dictionary<uint, List<(TransformSRT transformation, AxisInfo axisInfo)>>(dictionarySize);
        // The post-decrement runs the body exactly dictionarySize times for a positive count.
        while (dictionarySize-- >0)
        {
            var labeledBrepId = reader.ReadUInt32();
            var listSize = reader.ReadInt32();
            var list =
                new List<(TransformSRT transformation, AxisInfo axisInfo)>(listSize);
            while (listSize-- > 0)
            {
                var transformation = TransformSRT.DeserializeBinary(reader);
                var axisInfo = AxisInfo.ReadAxisInfo(reader);
                list.Add((transformation, axisInfo));
            }
            // If an id appears twice in the stream, the first list is kept and the later one is
            // dropped.
            dictionary.TryAdd(labeledBrepId, list);
        }

        return new AxesInfos(tolerance, dictionary);
    }
}
