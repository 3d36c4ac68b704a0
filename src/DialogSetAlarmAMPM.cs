using System;
using System.Windows.Forms;


namespace ConvenientClock
{
	// the alarm settings dialog for the 12-hour clock: all is DialogSetAlarm's, but for the
	// alarm time, which is shown with AM/PM
	public class DialogSetAlarmAMPM : DialogSetAlarm
	{
		/// <summary>
		/// The picker's Value stays in 24-hour time, so DialogSetAlarm reads and stores it as it
		/// is; only the way it is shown changes.
		/// </summary>
		public DialogSetAlarmAMPM( AlarmParams alarmParams )
			:	base( alarmParams )
		{
			dateTimePickerAlarmTime.Format = DateTimePickerFormat.Custom;
			dateTimePickerAlarmTime.CustomFormat = "hh':'mm tt";
		}
	}
}
