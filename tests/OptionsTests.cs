/*
 * Checks the options view that a service object reads from the device: which layout class each
 * firmware version gets, and that its storage spans the 8192-byte block. Each section property
 * must map to exactly one storage field on write, and each system option must set only its own
 * bits. Blocks are compared against bytes from Rig.Fill or against all zeros.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Lanvarel.alpha400Net;
using Lanvarel.alpha400Net.EcrDevice;
using Xunit;

public class OptionsTests
{
    /// <summary>Each section property of an options view and the storage field it stands for.</summary>
    static readonly Dictionary<string, string> Sections = new Dictionary<string, string>
    {
        { "SystemOptions", "system_options" }, { "Keyboard", "keyboard" }, { "Users", "users" },
        { "CtoUser", "cto_user" }, { "Header", "header_lines" }, { "Trailer", "trailer_lines" },
        { "Nalogs", "nalogs" }, { "Departments", "departments" }, { "Adjustments", "adjustments" },
        { "Uarts", "uarts" }, { "PayTypes", "pays" }
    };

    /// <summary>
    /// Versions between two layout classes share the older one; for example, 1.0.041 gets
    /// OptionsBase_1_0_35 and 1.0.058 gets OptionsBase_1_0_43.
    /// </summary>
    [Theory]
    [InlineData("1.0.035", "OptionsBase_1_0_35")]
    [InlineData("1.0.041", "OptionsBase_1_0_35")]
    [InlineData("1.0.042", "OptionsBase_1_0_42")]
    [InlineData("1.0.043", "OptionsBase_1_0_43")]
    [InlineData("1.0.058", "OptionsBase_1_0_43")]
    [InlineData("1.0.060", "OptionsBase_1_0_60")]
    [InlineData("1.0.064", "OptionsBase_1_0_60")]
    [InlineData("1.0.066", "OptionsBase_1_0_66")]
    [InlineData("1.0.070", "OptionsBase_1_0_66")]
    public void ReadsTheBlockFromTheDevicesBytesIntoTheLayoutOfItsVersion(string version, string view)
    {
        Ecr ecr;
        EcrServiceObject so = Rig.Open(version, out ecr);
        // Fill gives byte i the value i % 251 + 1, so no byte is zero and a misplaced field shows
        // up.
        Rig.Fill(ecr);

        Options options = so.ReadOptions();

        Assert.Equal(view, options.GetType().Name);
        Assert.Equal(8192, Marshal.SizeOf(options.GetStorage()));
        Dictionary<string, Tuple<int, int>> fields = Rig.Fields(options.GetStorage().GetType());
        byte[] block = Rig.Block(ecr);
        // The first byte of the tenth USER record must equal the low byte of that user's password.
        Assert.Equal(block[fields["users"].Item1 + Marshal.SizeOf(typeof(USER)) * 9], options.Users[9].password & 0xFF);
        Assert.Equal(BitConverter.ToUInt32(block, fields["cto_user"].Item1), options.CtoUser.password);
    }

    [Theory]
    [InlineData("1.0.035")]
    [InlineData("1.0.042")]
    [InlineData("1.0.043")]
    [InlineData("1.0.060")]
    [InlineData("1.0.066")]
    public void EverySectionPropertyReadsAndWritesItsOwnField(string version)
    {
        // The source device is filled and read once to supply values, while ecr starts empty, so
        // every byte not yet written stays zero.
        Ecr source, ecr;
        EcrServiceObject filled = Rig.Open(version, out source);
        Rig.Fill(source);
        Options from = filled.ReadOptions();
        EcrServiceObject so = Rig.Open(version, out ecr);
        Options options = so.ReadOptions();
        Dictionary<string, Tuple<int, int>> fields = Rig.Fields(options.GetStorage().GetType());
        List<string> changed = new List<string>();
        options.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
        // The view's public properties must be exactly the section names, no more and no fewer.
        Assert.Equal(Sections.Keys.OrderBy(k => k), options.GetType().GetProperties().Select(p => p.Name).OrderBy(k => k));

        byte[] filledBlock = Rig.Block(source);
        List<string> written = new List<string>();
        foreach (KeyValuePair<string, string> section in Sections)
        {
            // Sections are copied one at a time and written after each copy, so the check below
            // catches a write that spills into another field.
            options.GetType().GetProperty(section.Key).SetValue(options, from.GetType().GetProperty(section.Key).GetValue(from));
            so.WriteOptions(options);
            written.Add(section.Value);

            byte[] block = Rig.Block(ecr);
            foreach (KeyValuePair<string, Tuple<int, int>> field in fields)
            {
                // Fields already written must match the filled device, and any field not yet
                // written must still be zero.
                byte[] expected = written.Contains(field.Key) ? filledBlock : new byte[8192];
                Assert.True(expected.Skip(field.Value.Item1).Take(field.Value.Item2).SequenceEqual(block.Skip(field.Value.Item1).Take(field.Value.Item2)), section.Key + " -> " + field.Key);
            }
        }
        // Each setter raises PropertyChanged once with its own name, in the order the sections
        // were set.
        Assert.Equal(Sections.Keys, changed);
        Options again = so.ReadOptions();
        // Reading back from the device shows that the departments survived the round trip,
        // compared by price.
        Assert.Equal(((DEPARTMENT[])from.GetType().GetProperty("Departments").GetValue(from)).Select(d => d.price), ((DEPARTMENT[])again.GetType().GetProperty("Departments").GetValue(again)).Select(d => d.price));
    }

    /// <summary>
    /// index is the byte within system_options, mask is the bits the option owns, and bits is what
    /// they must hold; for example, PrinterContrast 2 must leave block[offset] &amp; 0x03 equal to
    /// 2.
    /// </summary>
    [Theory]
    [InlineData("1.0.042", "ShowZReportGross", true, 20, 0x08, 0x08)]
    [InlineData("1.0.042", "PaperEndEnabled", false, 25, 0x02, 0x02)]
    [InlineData("1.0.042", "PrinterContrast", 2, 30, 0x03, 2)]
    [InlineData("1.0.042", "GrossFromReg", true, 31, 0x01, 0x01)]
    [InlineData("1.0.042", "BeepFunctionKeys", true, 32, 0x01, 0x01)]
    [InlineData("1.0.042", "BeepNumericKeys", true, 32, 0x02, 0x02)]
    [InlineData("1.0.042", "BeepVolumme", true, 32, 0x04, 0x04)]
    [InlineData("1.0.042", "ScalesProtocol", 2, 33, 0x03, 2)]
    [InlineData("1.0.042", "AuthorizeTimerAccess", 0x15, 34, 0x3F, 0x15)]
    [InlineData("1.0.042", "DefaultDocType", true, 35, 0x01, 0x01)]
    [InlineData("1.0.043", "ScalesProtocol", 3, 33, 0x03, 3)]
    [InlineData("1.0.060", "AutorizeRefund", true, 37, 0x01, 0x01)]
    [InlineData("1.0.066", "AutorizeStorno", true, 37, 0x02, 0x02)]
    [InlineData("1.0.066", "AutorizeFullStorno", true, 37, 0x04, 0x04)]
    public void EverySystemOptionLandsOnItsOwnByteAndMask(string version, string name, object value, int index, int mask, int bits)
    {
        Ecr ecr;
        EcrServiceObject so = Rig.Open(version, out ecr);
        Options options = so.ReadOptions();
        object system = options.GetType().GetProperty("SystemOptions").GetValue(options);
        int offset = Rig.Fields(options.GetStorage().GetType())["system_options"].Item1 + index;
        // Rig.Property takes the most derived declaration, and the integer data is turned into the
        // enum when the property is one.
        Rig.Property(system, name).SetValue(system, Rig.Property(system, name).PropertyType.IsEnum ? Enum.ToObject(Rig.Property(system, name).PropertyType, value) : value);

        so.WriteOptions(options);

        byte[] block = Rig.Block(ecr);
        Assert.Equal(bits, block[offset] & mask);
        // Clearing the option's byte must leave an all-zero block, which shows the write touched
        // no other byte.
        block[offset] = 0;
        Assert.Equal(new byte[8192], block);
        object again = so.ReadOptions().GetType().GetProperty("SystemOptions").GetValue(so.ReadOptions());
        // Convert.ToInt32 lets bool, enum and int values compare alike; true read back as true
        // gives 1 on both sides.
        Assert.Equal(Convert.ToInt32(value), Convert.ToInt32(Rig.Property(again, name).GetValue(again)));
    }
}
