/*
 * Checks the main window through its private controls. The tests cover settings loaded from XML,
 * the clock label on each tick, the alarm and options dialogs, hiding to the tray icon and the
 * 12-hour conversion helpers. Forms come from NewMain, so their own timer is stopped and each test
 * ticks the form or calls its handlers itself. Dialog buttons are pressed by actions that are
 * queued with OnDialog before the handler that opens the dialog is called.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static ConvenientClock.Tests.Helpers;

namespace ConvenientClock.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void StartShowsTheAlarmAndItsDateFromSettingsAndTheTrayItemSwitchesItOff()
		{
			DateTime tomorrow = DateTime.Today.AddDays(1);
			string path = Path.GetTempFileName();
			// The settings file sets the alarm to 6:30, dated tomorrow and enabled.
			File.WriteAllText(path, "<ConvenientClock><hour>6</hour><minute>30</minute><useAlarmDate>True</useAlarmDate>"
				+ "<alarmYear>" + tomorrow.Year + "</alarmYear><alarmMonth>" + tomorrow.Month + "</alarmMonth>"
				+ "<alarmDay>" + tomorrow.Day + "</alarmDay><enableAlarm>True</enableAlarm></ConvenientClock>");

			using (FormMain form = NewMain(AlarmParams.loadFromXML(path)))
			{
				form.Show();
				Label date = Field<Label>(form, "labelAlarmDate");
				Assert.Equal("06:30", Field<Label>(form, "labelAlarm").Text);
				Assert.True(date.Visible);
				Assert.Equal(tomorrow.Day + "/" + tomorrow.Month, date.Text);
				// While the alarm is enabled, the title carries the alarm time in brackets.
				Assert.Equal("[06:30] Convenient Clock", form.Text);

				// The menu item is passed as the sender, the way its own click would pass it.
				Call(form, "menuItemEnableAlarm_Click", Field<MenuItem>(form, "menuItemEnableAlarm"));
				Assert.False(Field<CheckBox>(form, "checkBoxEnableAlarm").Checked);
				// Switching the alarm off drops the time from the title.
				Assert.Equal("Convenient Clock", form.Text);
			}
		}

		[Fact]
		public void EachTickRedrawsTheTimeWithTheColonBlinking()
		{
			using (FormMain form = NewMain(new AlarmParams()))
			{
				Label time = Field<Label>(form, "labelTime");
				form.TimerTick(null, null);
				string first = time.Text;
				form.TimerTick(null, null);
				Assert.Matches(@"^\d\d[: ]\d\d$", first);
				// Successive ticks alternate a colon and a space at index 2, e.g. 14:07 and then
				// 14 07.
				Assert.NotEqual(first[2], time.Text[2]);
			}
		}

		[Fact]
		public void SetAlarmOkStoresTheTimeAndCancelLeavesIt()
		{
			AlarmParams alarmParams = new AlarmParams();
			using (FormMain form = NewMain(alarmParams))
			{
				form.Show();
				Label alarm = Field<Label>(form, "labelAlarm");
				// Cancel runs first, so the default 07:00 must survive it before OK stores 09:15.
				foreach (string button in new[] { "buttonCancel", "buttonOK" })
				{
					OnDialog<DialogSetAlarm>(dialog =>
					{
						// Only the time of day counts here; the date part is today.
						Field<DateTimePicker>(dialog, "dateTimePickerAlarmTime").Value = DateTime.Today.AddHours(9).AddMinutes(15);
						Press(dialog, button);
					});
					// The handler opens the dialog modally and returns once the queued action has
					// pressed a button.
					Call(form, "menuItemEditAlarm_Click");
					Assert.Equal(button == "buttonOK" ? "09:15" : "07:00", alarm.Text);
				}
				Assert.Equal(9u, alarmParams.hour);
				Assert.Equal(15u, alarmParams.minute);
			}
		}

		[Fact]
		public void SwitchingToAmPmRedrawsTheLabelsAndCancelChangesNothing()
		{
			AlarmParams alarmParams = new AlarmParams();
			alarmParams.hour = 13;
			alarmParams.minute = 5;
			using (FormMain form = NewMain(alarmParams))
			{
				form.Show();
				Label time = Field<Label>(form, "labelTime");
				Label alarm = Field<Label>(form, "labelAlarm");
				foreach (string button in new[] { "buttonCancel", "buttonOK" })
				{
					OnDialog<DialogSetOptions>(dialog =>
					{
						Field<RadioButton>(dialog, "radioButtonAMPM").Checked = true;
						Press(dialog, button);
					});
					Call(form, "menuItemSetOptions_Click");
					if (button == "buttonCancel")
					{
						// After Cancel the 24-hour format and the label are unchanged.
						Assert.True(alarmParams.use24HourFormat);
						Assert.Equal("13:05", alarm.Text);
					}
				}
				Assert.False(alarmParams.use24HourFormat);
				// Hour 13 minute 5 shows as 01:05PM, without the space that the picker shows.
				Assert.Equal("01:05PM", alarm.Text);
				// After OK the clock label also switches to the 12-hour form.
				Assert.Matches(@"^\d\d[: ]\d\d[AP]M$", time.Text);
			}
		}

		[Fact]
		public void EscHidesTheWindowToTheTrayIconAndOpenBringsItBack()
		{
			using (FormMain form = NewMain(new AlarmParams()))
			{
				form.Show();
				NotifyIcon icon = Field<NotifyIcon>(form, "notifyIcon");
				// The Esc key is fed straight to the KeyDown handler.
				Call(form, "FormMain_KeyDown", null, new KeyEventArgs(Keys.Escape));
				DoEventsUntil(() => icon.Visible);
				Assert.True(icon.Visible);

				Call(form, "menuItemOpenConvenientClock_Click");
				Assert.Equal(FormWindowState.Normal, form.WindowState);
				// Opening the window again hides the tray icon.
				Assert.False(icon.Visible);
			}
		}

		[Fact]
		public void StartMinimizedShowsOnlyTheTrayIconAndOpenKeepsTheWindowOpen()
		{
			AlarmParams alarmParams = new AlarmParams();
			alarmParams.startMinimized = true;
			using (FormMain form = NewMain(alarmParams))
			{
				form.Show();
				NotifyIcon icon = Field<NotifyIcon>(form, "notifyIcon");
				DoEventsUntil(() => icon.Visible);
				Assert.True(icon.Visible);
				// While only the icon shows, the window is off the taskbar.
				Assert.False(form.ShowInTaskbar);

				// reopening recreates the window, which must not minimise it again
				Call(form, "menuItemOpenConvenientClock_Click");
				// Events are run so that a late minimise would show up before the checks.
				DoEventsUntil(() => icon.Visible);
				Assert.Equal(FormWindowState.Normal, form.WindowState);
				Assert.False(icon.Visible);
			}
		}

		[Fact]
		public void TwelveHourConversionsAtTheEdges()
		{
			// hour on the 24-hour clock, hour on the 12-hour clock, and whether it is AM
			object[][] cases =
			{
				new object[] { 0u, 12u, true },
				new object[] { 11u, 11u, true },
				new object[] { 12u, 12u, false },
				new object[] { 13u, 1u, false },
				new object[] { 23u, 11u, false },
			};
			foreach (object[] c in cases)
			{
				// Each row goes both ways: 0 maps to 12 and AM, and 12 with AM maps back to 0,
				// while 12 maps to 12 and PM and back to 12.
				Assert.Equal((bool)c[2], FormMain.isAM((uint)c[0]));
				Assert.Equal((uint)c[1], FormMain.toAM_PMFormat((uint)c[0]));
				Assert.Equal((uint)c[0], FormMain.to24HourFormat((uint)c[1], (bool)c[2]));
			}
		}
	}
}
