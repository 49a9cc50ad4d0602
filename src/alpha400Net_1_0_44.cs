/*
 * Version 1.0.044 service object for the same hardware id; it inherits everything from 1.0.43 and
 * changes only Test's message.
 */
using System;
using System.Windows.Forms;

namespace alpha400NetSO
{
	[global::Lanvarel.alpha400Net.ServiceObjectAttribute("Alpha-400K Service Object", "1.0.044")]
	[global::Lanvarel.alpha400Net.HardwareIdAttribute("HID\\Vid_0c70&Pid_0000&Rev_0100")]
	public class alpha400Net_1_0_44 : alpha400Net_1_0_43
	{
		public override void Test()
		{
			MessageBox.Show("1.0.44");
		}
	}
}
