/*
 * Checks two pieces of text that a service object shows. The first is its device name, built from
 * a resource format with the serial number and firmware version. The second is the version that
 * Test reports in a message box, for every class marked with ServiceObjectAttribute.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Resources;

using Lanvarel.alpha400Net;
using Lanvarel.alpha400Net.EcrDevice;
using Xunit;

public class DeviceNameAndTestTests
{
    [Theory]
    [InlineData("1.0.048", "IDS_ENVD_DEVICE_NAME")]
    [InlineData("1.0.050", "IDS_ENVD_DEVICE_NAME")]
    [InlineData("1.0.049", "IDS_DEVICE_NAME")]
    [InlineData("1.0.070", "IDS_DEVICE_NAME")]
    [InlineData("1.0.035", "IDS_DEVICE_NAME")]
    public void NamesTheDeviceWithItsSerialNumberAndFirmware(string version, string resource)
    {
        Ecr ecr;
        EcrServiceObject so = Rig.Open(version, out ecr);
        ResourceManager resources = new ResourceManager("alpha400NetSO.Resources", so.GetType().Assembly);

        // The two resources must differ, or the theory could not tell which one was chosen.
        Assert.NotEqual(resources.GetString("IDS_DEVICE_NAME"), resources.GetString("IDS_ENVD_DEVICE_NAME"));
        Assert.Equal(String.Format(resources.GetString(resource), "1234567", version), so.DeviceName);
        Assert.Contains("1234567", so.DeviceName);
        Assert.Contains(version, so.DeviceName);
    }

    [Fact]
    public void EveryClassTestShowsTheVersionOfItsServiceObjectAttribute()
    {
        // Only attributes declared on the type itself count, and 25 such classes are expected.
        Type[] types = typeof(alpha400NetSO.alpha400Net_1_0_35).Assembly.GetExportedTypes().Where(t => t.GetCustomAttribute<ServiceObjectAttribute>(false) != null).ToArray();
        Assert.Equal(25, types.Length);
        foreach (Type type in types)
        {
            EcrServiceObject so = (EcrServiceObject)Activator.CreateInstance(type);
            string shown = Rig.Answer(so.Test).Single().Trim();
            // Comparing as Version makes "1.0.035" equal "1.0.35", because leading zeros in a
            // component are dropped when it is parsed.
            Assert.Equal(new Version(type.GetCustomAttribute<ServiceObjectAttribute>(false).Version), new Version(shown));
        }
    }
}
