/*
 * Version 1.0.048 builds on 1.0.47. Besides its own Test message, it overrides DeviceName to fill
 * the resource format string with the serial number and firmware version, in that order.
 */
using System;
using System.Windows.Forms;

namespace alpha400NetSO
{
	[global::Lanvarel.alpha400Net.ServiceObjectAttribute("Alpha-400 Service Object", "1.0.048")]
	[global::Lanvarel.alpha400Net.HardwareIdAttribute("HID\\Vid_0c70&Pid_0000&Rev_0100")]
	public class alpha400Net_1_0_48 : alpha400Net_1_0_47
	{
		public override void Test()
		{
			MessageBox.Show("1.0.48");
		}

		#region DeviceName

		/// <summary>имя устройства</summary>
		public override string DeviceName
		{
			get 
			{
				return String.Format(Resources.IDS_ENVD_DEVICE_NAME, SerialNum, FwVersion);
			}
		}

		#endregion
	}
}
