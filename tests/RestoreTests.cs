/*
 * Saves the options of a filled device to a file, then restores that file into the options of a
 * fresh device of the same or another version. Restore's message boxes are answered through
 * Rig.Answer. A file of the same version loads with no box, and a file of another accepted version
 * asks first: it is converted on Yes and ignored on No. Unsupported versions, other content or
 * broken text raise one error box and leave the new device's block zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Lanvarel.alpha400Net;
using Lanvarel.alpha400Net.EcrDevice;
using Xunit;

public class RestoreTests
{
    /// <summary>
    /// This is the single box text expected when a file cannot be restored.
    /// </summary>
    const string Unsupported = "Ошибка. Версия файла не поддерживается.";

    /// <summary>A file saved by the options view of a version, read from a filled device.</summary>
    static string Saved(string version, out Ecr ecr)
    {
        EcrServiceObject so = Rig.Open(version, out ecr);
        Rig.Fill(ecr);
        string file = Path.GetTempFileName();
        so.ReadOptions().Save(file);
        return file;
    }

    /// <summary>Restores the file into the options of a new device and writes them back to it.</summary>
    static List<string> Restore(string version, string file, out Ecr ecr, out List<string> changed, params string[] answers)
    {
        EcrServiceObject so = Rig.Open(version, out ecr);
        Options options = so.ReadOptions();
        List<string> names = changed = new List<string>();
        options.PropertyChanged += (sender, e) => names.Add(e.PropertyName);
        List<string> boxes = Rig.Answer(() => options.Restore(file, null), answers);
        so.WriteOptions(options);
        return boxes;
    }

    static IEnumerable<byte> Fields(Ecr ecr)
    {
        // Compares only the bytes up to the end of the last field of the 1.0.35 layout, leaving
        // out the bytes past it.
        return Rig.Block(ecr).Take(Rig.Fields(typeof(alpha400NetSO.alpha400Net_1_0_35.OptionsStorage)).Values.Max(f => f.Item1 + f.Item2));
    }

    [Theory]
    [InlineData("1.0.035")]
    [InlineData("1.0.042")]
    [InlineData("1.0.043")]
    [InlineData("1.0.060")]
    [InlineData("1.0.066")]
    public void OwnVersionIsTakenAsIs(string version)
    {
        Ecr source, ecr;
        List<string> changed;
        string file = Saved(version, out source);

        // No box may appear for a file of the device's own version.
        Assert.Empty(Restore(version, file, out ecr, out changed));

        // A single PropertyChanged with an empty name stands for all properties changing at once.
        Assert.Equal(new[] { "" }, changed);
        Assert.Equal(Fields(source), Fields(ecr));
    }

    [Theory]
    [InlineData("1.0.035", "1.0.042", "ранней")]
    [InlineData("1.0.043", "1.0.042", "поздней")]
    [InlineData("1.0.035", "1.0.043", "ранней")]
    [InlineData("1.0.042", "1.0.043", "ранней")]
    [InlineData("1.0.035", "1.0.060", "ранней")]
    [InlineData("1.0.042", "1.0.060", "ранней")]
    [InlineData("1.0.043", "1.0.060", "ранней")]
    [InlineData("1.0.035", "1.0.066", "ранней")]
    [InlineData("1.0.042", "1.0.066", "ранней")]
    [InlineData("1.0.043", "1.0.066", "ранней")]
    [InlineData("1.0.060", "1.0.066", "ранней")]
    public void OtherVersionIsConvertedAfterYesAndKeptAfterNo(string fileVersion, string version, string age)
    {
        Ecr source, ecr;
        List<string> changed;
        string file = Saved(fileVersion, out source);

        List<string> boxes = Restore(version, file, out ecr, out changed, "No");

        Assert.Equal("Предупреждение. Загружаемый файл более " + age + " версии.", boxes.Single().Split('\n')[0]);
        // After No, the options stay as read from the empty device, so writing them leaves all
        // 8192 bytes zero.
        Assert.Equal(new byte[8192], Rig.Block(ecr));

        Assert.Single(Restore(version, file, out ecr, out changed, "Yes"));

        byte[] from = Rig.Block(source), block = Rig.Block(ecr);
        Dictionary<string, Tuple<int, int>> fields = Rig.Fields(typeof(alpha400NetSO.alpha400Net_1_0_35.OptionsStorage));
        // Every section except system_options must arrive byte for byte.
        foreach (KeyValuePair<string, Tuple<int, int>> field in fields.Where(f => f.Key != "system_options"))
        {
            Assert.Equal(from.Skip(field.Value.Item1).Take(field.Value.Item2), block.Skip(field.Value.Item1).Take(field.Value.Item2));
        }
        // Options that the file has keep their values; those it lacks get their defaults.
        int system = fields["system_options"].Item1;
        // Files of 1.0.035 lack the options checked below, which then take defaults: contrast 3,
        // bit 0x08 of byte 20 set, and byte 34 at 0x1F.
        bool kept = fileVersion != "1.0.035";
        Assert.Equal(from.Skip(system).Take(20), block.Skip(system).Take(20));
        Assert.Equal(kept ? from[system + 30] & 0x03 : 3, block[system + 30] & 0x03);
        Assert.Equal(kept ? from[system + 20] & 0x08 : 0x08, block[system + 20] & 0x08);
        // Ordinal comparison works because all the versions have the same width; for example,
        // "1.0.042" sorts before "1.0.043" on the last character.
        Assert.Equal(string.CompareOrdinal(fileVersion, "1.0.043") >= 0 ? from[system + 33] & 0x03 : 0, block[system + 33] & 0x03);
        Assert.Equal(kept ? from[system + 34] & 0x3F : 0x1F, block[system + 34] & 0x3F);
        Assert.Equal(string.CompareOrdinal(version, "1.0.060") >= 0 ? 0 : from[system + 37] & 0x01, block[system + 37] & 0x01);
    }

    /// <summary>
    /// The newer-version files listed here, a file holding a CTO_USER, and a cut-off SOAP envelope
    /// must all be refused.
    /// </summary>
    [Theory]
    [InlineData("1.0.035", "1.0.042")]
    [InlineData("1.0.042", "1.0.060")]
    [InlineData("1.0.043", "1.0.060")]
    [InlineData("1.0.060", "1.0.066")]
    [InlineData("1.0.066", "CTO_USER")]
    [InlineData("1.0.035", "garbage")]
    [InlineData("1.0.042", "garbage")]
    [InlineData("1.0.043", "garbage")]
    [InlineData("1.0.060", "garbage")]
    [InlineData("1.0.066", "garbage")]
    public void UnknownOrUnreadableFileIsReportedAndOptionsStay(string version, string kind)
    {
        Ecr source, ecr;
        List<string> changed;
        string file = Path.GetTempFileName();
        if (kind == "garbage")
        {
            File.WriteAllText(file, "<SOAP-ENV:Envelope>");
        }
        else if (kind == "CTO_USER")
        {
            XmlUtil.ToSoap(new CTO_USER { password = 7 }, file);
        }
        else
        {
            file = Saved(kind, out source);
        }

        // Exactly one box with that text must appear, and writing afterwards must leave the block
        // all zero.
        Assert.Equal(new[] { Unsupported }, Restore(version, file, out ecr, out changed));

        Assert.Equal(new byte[8192], Rig.Block(ecr));
    }

    [Fact]
    public void FileOfAnotherAssemblyVersionBindsToTheTypesOfThisOne()
    {
        Ecr source, ecr;
        List<string> changed;
        string file = Saved("1.0.066", out source);
        // Rewrites the URL-encoded assembly names and versions in the SOAP type references, after
        // which the restore must still succeed with no box.
        File.WriteAllText(file, File.ReadAllText(file)
            .Replace("alpha400NetSO%2C%20Version%3D1.0.0.0", "alpha400NetSO_old%2C%20Version%3D0.9.1.0")
            .Replace("Lanvarel.alpha400Net%2C%20Version%3D1.0.0.0", "Lanvarel.alpha400Net.Old%2C%20Version%3D3.2.0.0"));

        Assert.Empty(Restore("1.0.066", file, out ecr, out changed));

        Assert.Equal(Fields(source), Fields(ecr));
    }
}
