/*
 * Declares the 1.0.62 service object, inheriting everything through 1.0.61; only the version in
 * its attributes and its Test message differ.
 */
using System;
using Lanvarel.alpha400Net;

namespace alpha400NetSO
{
  using HardwareIdAttribute    = Lanvarel.alpha400Net.HardwareIdAttribute;
  using ServiceObjectAttribute = Lanvarel.alpha400Net.ServiceObjectAttribute;

  [Lanvarel.alpha400Net.ServiceObject("Alpha-400K Service Object", "1.0.062")]
  [Lanvarel.alpha400Net.HardwareId("HID\\Vid_0c70&Pid_0000&Rev_0100")]
  public class alpha400Net_1_0_62 : alpha400Net_1_0_61
  {
    public override void Test()
    {
      System.Windows.Forms.MessageBox.Show("1.0.62");
    }
  }
}
