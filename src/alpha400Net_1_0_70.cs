/*
 * Registers version 1.0.070, which inherits everything from 1.0.68 and overrides only Test to
 * display its own version string.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using Lanvarel.alpha400Net;
using Lanvarel.alpha400Net.Editors;

namespace alpha400NetSO
{
  [ServiceObject("Alpha-400 Service Object", "1.0.070")]
  [HardwareId("HID\\Vid_0c70&Pid_0000&Rev_0100")]
  public class alpha400Net_1_0_70 : alpha400Net_1_0_68
  {
    public override void Test()
    {
      MessageBox.Show("1.0.70");
    }
  }
}
