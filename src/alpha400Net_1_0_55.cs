/*
 * Version 1.0.055 derives from 1.0.54 and overrides only Test, which shows its own version number
 * in a message box.
 */
using System;
using System.Windows.Forms;

namespace alpha400NetSO
{
	[global::Lanvarel.alpha400Net.ServiceObjectAttribute("Alpha-400K Service Object", "1.0.055")]
	[global::Lanvarel.alpha400Net.HardwareIdAttribute("HID\\Vid_0c70&Pid_0000&Rev_0100")]
	public class alpha400Net_1_0_55 : alpha400Net_1_0_54
	{
		public override void Test()
		{
			MessageBox.Show("1.0.55");
		}
	}
}
