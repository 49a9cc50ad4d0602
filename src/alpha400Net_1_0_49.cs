/*
 * Version 1.0.049 derives from 1.0.46, not 1.0.48, so the DeviceName override added in 1.0.48 does
 * not apply here.
 */
using System;
using System.Windows.Forms;


namespace alpha400NetSO
{
	[global::Lanvarel.alpha400Net.ServiceObjectAttribute("Alpha-400K Service Object", "1.0.049")]
	[global::Lanvarel.alpha400Net.HardwareIdAttribute("HID\\Vid_0c70&Pid_0000&Rev_0100")]
	public class alpha400Net_1_0_49 : alpha400Net_1_0_46
	{
		public override void Test()
		{
			MessageBox.Show("1.0.49");
		}
	}
}
