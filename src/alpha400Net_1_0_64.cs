/*
 * Declares the 1.0.64 service object, inheriting everything through 1.0.62; besides its version
 * and Test message, its attribute gives the service-object name without the K.
 */
using System;
using Lanvarel.alpha400Net;

namespace alpha400NetSO
{
  using Version = System.Version;

  using HardwareIdAttribute    = Lanvarel.alpha400Net.HardwareIdAttribute;
  using ServiceObjectAttribute = Lanvarel.alpha400Net.ServiceObjectAttribute;

  [Lanvarel.alpha400Net.ServiceObject("Alpha-400 Service Object", "1.0.064")]
  [Lanvarel.alpha400Net.HardwareId("HID\\Vid_0c70&Pid_0000&Rev_0100")]
  public class alpha400Net_1_0_64 : alpha400Net_1_0_62
  {
    public override void Test()
    {
      System.Windows.Forms.MessageBox.Show("1.0.64");
    }
  }
}
