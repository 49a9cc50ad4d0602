/*
 * Registers version 1.0.041 of the service object for the same hardware ID, inheriting everything
 * from the 1.0.35 class except Test, which shows this version string.
 */
using System;
using System.Windows.Forms;
using Lanvarel.alpha400Net;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace alpha400NetSO
{
    [ServiceObject("Alpha-400K Service Object", "1.0.041")]
    [HardwareId(@"HID\Vid_0c70&Pid_0000&Rev_0100")]
    public class alpha400Net_1_0_41 : alpha400Net_1_0_35
    {
        public alpha400Net_1_0_41() {}

        public override void Test()
        {
            MessageBox.Show("1.0.041");
        }
    }
}
