/*
 * Version 1.0.050 derives from 1.0.48, keeping its DeviceName override and changing only the Test
 * message.
 */
using System;
using System.Windows.Forms;


namespace alpha400NetSO
{
	[global::Lanvarel.alpha400Net.ServiceObjectAttribute("Alpha-400K Service Object", "1.0.050")]
	[global::Lanvarel.alpha400Net.HardwareIdAttribute("HID\\Vid_0c70&Pid_0000&Rev_0100")]
	public class alpha400Net_1_0_50 : alpha400Net_1_0_48
	{
		public override void Test()
		{
			MessageBox.Show("1.0.50");
		}
	}
}
