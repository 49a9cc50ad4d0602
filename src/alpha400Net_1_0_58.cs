/*
 * Version 1.0.058 extends 1.0.56, whose chain runs back through 1.0.49, so it lacks the 1.0.48
 * DeviceName override.
 */
using System;
using System.Windows.Forms;

namespace alpha400NetSO
{
	[global::Lanvarel.alpha400Net.ServiceObjectAttribute("Alpha-400K Service Object", "1.0.058")]
	[global::Lanvarel.alpha400Net.HardwareIdAttribute("HID\\Vid_0c70&Pid_0000&Rev_0100")]
	public class alpha400Net_1_0_58 : alpha400Net_1_0_56
	{
		public override void Test()
		{
			MessageBox.Show("1.0.58");
		}
	}
}
