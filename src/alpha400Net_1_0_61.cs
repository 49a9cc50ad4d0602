/*
 * Declares the 1.0.61 service object, which inherits all the 1.0.60 option handling and changes
 * only the version in its attributes and Test message.
 */
using System;
using Lanvarel.alpha400Net;

namespace alpha400NetSO
{
  using HardwareIdAttribute    = Lanvarel.alpha400Net.HardwareIdAttribute;
  using ServiceObjectAttribute = Lanvarel.alpha400Net.ServiceObjectAttribute;

  [Lanvarel.alpha400Net.ServiceObject("Alpha-400K Service Object", "1.0.061")]
  [Lanvarel.alpha400Net.HardwareId("HID\\Vid_0c70&Pid_0000&Rev_0100")]
  public class alpha400Net_1_0_61 : alpha400Net_1_0_60
  {
    public override void Test()
    {
      System.Windows.Forms.MessageBox.Show("1.0.61");
    }
  }
}
