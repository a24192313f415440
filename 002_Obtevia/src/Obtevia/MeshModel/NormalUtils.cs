/*
 * Packs a unit normal into two bytes, yaw and pitch, each counting steps of 2π/256 radians, and
 * unpacks them through 256-entry sine and cosine tables. The static constructor fills those tables
 * and encodes UnitX. Encoding does not read the tables, but decoding and Invert do, so nothing may
 * decode before the tables are assigned.
 */
using System;
using System.Linq;
using System.Numerics;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia.MeshModel;

public static class NormalUtils
{
    public static Vector2<byte> UnitX;

    private const float _factor = (float)(2 * Math.PI) / 256;
    private const float _invFactor = 1 / _factor;

    public static readonly float[] Sin;
    public static readonly float[] Cos;

    /// <summary>
    /// Atan2(x, z) spans [-π, π], which is [-128, 128] steps, and Asin(-Y) spans [-64, 64] steps.
    /// Negative steps wrap when cast to byte, for example -64 becomes 192, which the periodic
    /// tables read as the same angle. UnitX (1,0,0) encodes to yaw 64 and pitch 0. Y must lie in
    /// [-1, 1] for Asin to return a number.
    /// </summary>
    public static Vector2<byte> EncodeToYawPitch(in Vector3 normalized)
    {
        float x = RemoveSign(normalized.X);
        float y = RemoveSign(-normalized.Y);
        float z = RemoveSign(normalized.Z);

        var yaw = (int)MathF.Round(_invFactor * MathF.Atan2(x, z));
        var pitch = (int)MathF.Round(_invFactor * MathF.Asin(y));
        byte yawByte = (byte)yaw;
        byte pitchByte = (byte)pitch;
        return new Vector2<byte>(yawByte, pitchByte);
    }

    /// <summary>
    /// Takes the grid step below instead of the nearest one; the Ceiling variant takes the step
    /// above, so 63.4 steps gives 63 here and 64 there.
    /// </summary>
    public static Vector2<byte> EncodeToYawPitch_Floor(in Vector3 normalized)
    {
        float x = RemoveSign(normalized.X);
        float y = RemoveSign(-normalized.Y);
        float z = RemoveSign(normalized.Z);

        var yaw = (int)MathF.Floor(_invFactor * MathF.Atan2(x, z));
        var pitch = (int)MathF.Floor(_invFactor * MathF.Asin(y));
        byte yawByte = (byte)yaw;
        byte pitchByte = (byte)pitch;
        return new Vector2<byte>(yawByte, pitchByte);
    }

    public static Vector2<byte> EncodeToYawPitch_Ceiling(in Vector3 normalized)
    {
        float x = RemoveSign(normalized.X);
        float y = RemoveSign(-normalized.Y);
        float z = RemoveSign(normalized.Z);

        var yaw = (int)MathF.Ceiling(_invFactor * MathF.Atan2(x, z));
        var pitch = (int)MathF.Ceiling(_invFactor * MathF.Asin(y));
        byte yawByte = (byte)yaw;
        byte pitchByte = (byte)pitch;
        return new Vector2<byte>(yawByte, pitchByte);
    }

    /// <summary>
    /// -0f compares equal to +0f, so either zero returns +0. This matters for Atan2: atan2(0, -0)
    /// is π but atan2(0, +0) is 0, so the normal (0,1,-0) would otherwise get yaw 128 instead of 0.
    /// </summary>
    public static float RemoveSign(float f)
    {
        if (f == -0f)
        {
            return 0f;
        }
        return f;
    }
    
    public static double RemoveSign(double f)
    {
        if (f == -0d)
        {
            return 0d;
        }
        return f;
    }
    

    /// <summary>
    /// Reads X as yaw and Y as pitch; the Y result is negated to undo the -Y taken during encoding.
    /// </summary>
    public static Vector3 DecodeFromYawPitch(in Vector2<byte> pitchYaw)
    {
        var yaw = pitchYaw.X;
        var pitch = pitchYaw.Y;

        var cp = Cos[pitch];
        var sy = Sin[yaw];
        var cy = Cos[yaw];

        return new Vector3(
            (cp * sy),
            -Sin[pitch],
            (cp * cy)
        );
    }

    public static Vector3Double DecodeFromYawPitchDouble(in Vector2<byte> pitchYaw)
    {
        var yaw = pitchYaw.X;
        var pitch = pitchYaw.Y;

        var cp = Cos[pitch];
        var sy = Sin[yaw];
        var cy = Cos[yaw];

        return new Vector3Double(
            (cp * sy),
            -Sin[pitch],
            (cp * cy)
        );
    }

    /// <summary>
    /// Works through the quantised direction, so the result is the nearest encodable opposite and
    /// not necessarily an exact inverse.
    /// </summary>
    public static Vector2<byte> Invert(in Vector2<byte> pitchYaw)
    {
        var v = -DecodeFromYawPitch(pitchYaw);
        return EncodeToYawPitch(v);
    }

    static NormalUtils()
    {
        var unitXV = Vector3.UnitX;
        UnitX = EncodeToYawPitch(unitXV);
        Sin = Enumerable.Range(0, 256).Select(x => MathF.Sin(_factor * x)).ToArray();
        Cos = Enumerable.Range(0, 256).Select(x => MathF.Cos(_factor * x)).ToArray();
    }
}
