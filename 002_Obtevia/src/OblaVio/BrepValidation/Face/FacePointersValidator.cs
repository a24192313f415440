/*
 * Checks the pointers of a face: its upward faceuse, its loops, each loop's loopuse and that
 * loopuse's mate, and its surface. Unlike the orientation check, a broken loop skips only to the
 * next loop. Every loop is therefore examined, and several defects can come from one face.
 */
using Teltazo.SolidsSharp.Brep;
using System.Collections.Generic;

namespace OblaVio.BrepValidation.Face
{
  internal class FacePointersValidator : ValidatorBase<IwFace>
  {
    public FacePointersValidator(ValidatorOptions options) : base(options, DefectSeverity.Information) { }

    protected override IEnumerable<Defect> ProcessValidation(IwFace face)
    {
      // A missing upward faceuse is reported but does not stop the loop and surface checks.
      if (face.m_pFU == null)
        yield return new Defect(DefectType.FaceHasNullUpwardFaceuse, face);

      var loops = face.GetLoops();
      if (loops.Count == 0)
      {
        yield return new Defect(DefectType.FaceHasNoLoops, face);
      }
      else
      {
        foreach (var loop in loops)
        {
          if (loop == null)
          {
            yield return new Defect(DefectType.FaceHasNullLoop, face);
            continue;
          }

          if (loop.m_pLU == null)
          {
            yield return new Defect(DefectType.LoopHasNullLoopuse, loop);
            continue;
          }

          var loopuse = loop.m_pLU;
          {
            if (loopuse.m_pL == null)
              yield return new Defect(DefectType.LoopuseHasNullLoop, loopuse);
            if (loopuse.m_pEUorVU == null)
              yield return new Defect(DefectType.LoopuseHasNullEdgeUseOrVertexuse, loopuse);
            if (loopuse.m_pLUMate == null)
            {
              yield return new Defect(DefectType.LoopuseHasNullMate, loopuse);
              // Without a mate, the mate's own links cannot be read, so the next loop is taken.
              continue;
            }

            // The mate is held to the same loop, mate and edgeuse-or-vertexuse links as the
            // loopuse itself.
            if (loopuse.m_pLUMate.m_pL == null)
              yield return new Defect(DefectType.LoopuseHasNullLoop, loopuse.m_pLUMate);
            if (loopuse.m_pLUMate.m_pLUMate == null)
              yield return new Defect(DefectType.LoopuseHasNullMate, loopuse.m_pLUMate);
            if (loopuse.m_pLUMate.m_pEUorVU == null)
              yield return new Defect(DefectType.LoopuseHasNullEdgeUseOrVertexuse, loopuse.m_pLUMate);
          }
        }
      }

      // The surface is checked regardless of what the loop checks found.
      if (face.m_pSurface == null)
        yield return new Defect(DefectType.FaceHasNullSurface, face);
    }
  }
}
