/*
 * Records a tessellation call for replay: the input brep, the tolerance, and each resulting
 * triangle mesh with its face and material index. SetBrep, SetTolerance and SetResult fill this
 * state, and GetReplayDataImpl later merges it into the replay JSON. Each result tuple becomes one
 * of two forms, chosen by _isBinaryData. A BinaryTessData holds the mesh as a single string, while
 * a StringTessData holds each mesh array as space-separated text.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
using OblaVio.BrepVariants;
using OblaVio.Tessellation;

namespace Obtevia
{
  /// <summary>
  /// Text form of one mesh result; every field is a string, so GetJsonObject can write it as it is.
  /// </summary>
  internal class StringTessData
  {
    private string _faceIndex;
    private string _materialIndex;
    private string _vertexIndices;
    private string _actualEdges;
    private string _twoSidedTriangles;
    private string _points;
    private string _normals;

    /// <summary>
    /// Item1 is the mesh, Item2 the optional face index and Item3 the material index; a null face
    /// index is stored as an empty string.
    /// </summary>
    public StringTessData((TriangleMeshOutput, int?, int) name)
    {
      // If any step throws, the fields not yet set stay null and the object is still built.
      try
      {
        _faceIndex = name.Item2 == null ? string.Empty : name.Item2.ToString();
        _materialIndex = name.Item3.ToString();

        var strBuilder = new StringBuilder();
        // Each element is followed by one space, so indices 0, 1, 2 give "0 1 2 " with a trailing
        // space.
        foreach (var vertexIndex in name.Item1.VertexIndices)
        {
          strBuilder.Append($"{vertexIndex} ");
        }

        _vertexIndices = strBuilder.ToString();
        // The builder is cleared after each list so the next field starts empty.
        strBuilder.Clear();
        foreach (var actualEdge in name.Item1.ActualEdges)
        {
          strBuilder.Append($"{actualEdge} ");
        }

        _actualEdges = strBuilder.ToString();
        strBuilder.Clear();
        foreach (var twoSidedTriangle in name.Item1.TwoSidedTriangle)
        {
          strBuilder.Append($"{twoSidedTriangle} ");
        }

        _twoSidedTriangles = strBuilder.ToString();
        strBuilder.Clear();

        foreach (var point in name.Item1.Points)
        {
          strBuilder.Append($"{point} ");
        }

        _points = strBuilder.ToString();
        strBuilder.Clear();
        foreach (var normal in name.Item1.Normals)
        {
          strBuilder.Append($"{normal} ");
        }

        _normals = strBuilder.ToString();
      }
      catch (System.Exception)
      {
      }
    }

    public JObject GetJsonObject()
    {
      return new JObject
      {
        {ReplayUtils.FaceIndexAttr, _faceIndex},
        {ReplayUtils.MaterialIndexAttr, _materialIndex},
        {ReplayUtils.VertexIndicesAttr, _vertexIndices},
        {ReplayUtils.ActualEdgesAttr, _actualEdges},
        {ReplayUtils.TwoSidedTrianglesAttr, _twoSidedTriangles},
        {ReplayUtils.PointsAttr, _points},
        {ReplayUtils.NormalsAttr, _normals}
      };
    }
  }

  internal class BinaryTessData
  {
    private string _faceIndex;
    private string _materialIndex;
    private string _binaryData;

    public BinaryTessData((TriangleMeshOutput, int?, int) name)
    {
      try
      {
        _faceIndex = name.Item2 == null ? string.Empty : name.Item2.ToString();
        _materialIndex = name.Item3.ToString();
        // WriteTriangleMeshToString serializes the whole mesh into a single string field.
        _binaryData = name.Item1.WriteTriangleMeshToString();
      }
      catch (System.Exception)
      {
      }
    }

    public JObject GetJsonObject()
    {
      return new JObject
      {
        {ReplayUtils.FaceIndexAttr, _faceIndex},
        {ReplayUtils.MaterialIndexAttr, _materialIndex},
        {ReplayUtils.TessellationDataAttr, _binaryData}
      };
    }
  }

  public class TessellationReplay : SolidsReplay
  {
    private string _blankBrep;
    private double _tolerance;

    /// <summary>
    /// Selects the binary form in SetResult; it starts as true.
    /// </summary>
    private bool _isBinaryData = true;

    private List<BinaryTessData> _tessellationBinaryData = new List<BinaryTessData>();

    private List<StringTessData> _tessellationStringData = new List<StringTessData>();

    public TessellationReplay(QLogLevel level, QLogArea area)
      : base(level, area)
    { }

    public static string Name => "Tesselation";

    public override string GetFactoryName()
    {
      return Name;
    }

    public void SetBrep(Brep? brep)
    {
      // The brep is turned into a string, with the label Input, at the moment it is set rather
      // than when the replay is written.
      _blankBrep = SaveBrepToStringImpl(brep, "Input");
    }

    public void SetTolerance(double tol)
    {
      _tolerance = tol;
    }

    /// <summary>
    /// Appends to the existing lists, so repeated calls accumulate results.
    /// </summary>
    public void SetResult(IEnumerable<(TriangleMeshOutput, int?, int)> result)
    {
      if (_isBinaryData)
      {
        foreach (var name in result)
        {
          var data = new BinaryTessData(name);
          _tessellationBinaryData.Add(data);
        }
      }
      else
      {
        foreach (var name in result)
        {
          var data = new StringTessData(name);
          _tessellationStringData.Add(data);
        }
      }
    }

    protected override void GetReplayDataImpl(JObject result)
    {
      var tessellationData = new JArray();

      // Binary entries are written whenever any exist; otherwise the text entries are written, and
      // that list may be empty.
      if (_tessellationBinaryData.Count != 0)
      {
        foreach (var data in _tessellationBinaryData)
        {
          // Each mesh is wrapped in its own object under TriangleMeshOutputAttr inside the array.
          tessellationData.Add(new JObject(new JProperty(ReplayUtils.TriangleMeshOutputAttr, data.GetJsonObject())));
        }
      }
      else
      {
        foreach (var data in _tessellationStringData)
        {
          tessellationData.Add(new JObject(new JProperty(ReplayUtils.TriangleMeshOutputAttr, data.GetJsonObject())));
        }
      }

      // The merged JSON holds the operation data with the format marker and tolerance, the input
      // brep under Breps, and the mesh array under TessellationResultAttr.
      var operationData = new JObject(
        new JProperty(ReplayUtils.OperationData, new JObject(
          new JProperty(ReplayUtils.DataFormat, ReplayUtils.BinaryDataFormatAttr),
          new JProperty(ReplayUtils.ToleranceAttr, _tolerance))),
        new JProperty(ReplayUtils.Breps, new JObject(
          new JProperty(ReplayUtils.InputAttr, new JObject(
            new JProperty(ReplayUtils.BlankBrepAttr, _blankBrep))))),
        new JProperty(ReplayUtils.TessellationResultAttr, tessellationData));
      result.Merge(operationData);
    }
  }

  public class TessellationReplayCreator : ReplayCreator
  {
    public TessellationReplayCreator()
      : base(TessellationReplay.Name) { }

    public override Replay MakeReplay(QLogLevel level, QLogArea area)
    {
      return new TessellationReplay(level, area) { ReplayName = TessellationReplay.Name };
    }

    public override ReplayReader MakeReplayReader(Newtonsoft.Json.Linq.JObject data)
    {
      return new TessellationReplayReader(data);
    }
  }
}
