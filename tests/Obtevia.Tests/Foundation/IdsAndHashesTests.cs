/*
 * Checks identifier and hash helpers against fixed values: a QGuid round-trips through
 * System.Guid, its 22-character IFC text and a binary stream, malformed IFC text gives an invalid
 * id, and Crc32 and MT19937 reproduce known outputs for fixed inputs.
 */
using System;
using System.IO;
namespace Obtevia.Tests.Foundation;

public class IdsAndHashesTests
{
    [Fact]
    public void QGuidConvertsBetweenSystemGuidIfcTextAndBinary()
    {
        var guid = Guid.Parse("00000000-0000-0000-0000-000000000001");
        var qGuid = new QGuid(guid);
        Assert.Equal("0000000000000000000001", qGuid.IfcGuid);
        Assert.Equal(qGuid, new QGuid(qGuid.IfcGuid));
        Assert.Equal(guid, qGuid.ToGuid());

        var random = new QGuid(Guid.NewGuid());
        Assert.Equal(random, new QGuid(random.IfcGuid));
        // Twenty-two characters of 6 bits hold 132 bits, so for a 128-bit value the leading
        // character stays within '0' to '3'.
        Assert.InRange(random.IfcGuid[0], '0', '3');
        using var stream = new MemoryStream();
        random.WriteTo(new BinaryWriter(stream));
        // The stream is rewound so that ReadFrom starts at the bytes WriteTo just wrote, not at
        // their end.
        stream.Position = 0;
        Assert.Equal(random, QGuid.ReadFrom(new BinaryReader(stream)));
    }

    [Fact]
    public void MalformedIfcTextGivesTheInvalidId()
    {
        Assert.False(new QGuid("too short").IsValid);
        Assert.False(new QGuid("4000000000000000000000").IsValid); // first digit carries only 2 bits
        Assert.False(QGuid.Empty.IsValid);
    }

    [Fact]
    public void Crc32MatchesTheStandardCheckValue()
    {
        var crc = new Crc32();
        foreach (var b in "123456789"u8.ToArray())
            crc.Add(b);
        Assert.Equal(0xCBF43926u, crc.Value);
    }

    [Fact]
    public void MersenneTwisterGivesTheReferenceSequence()
    {
        var twister = new MT19937(5489u);
        Assert.Equal(3499211612u, twister.Next());
        Assert.Equal(581869302u, twister.Next());
    }
}
