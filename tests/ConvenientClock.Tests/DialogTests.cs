/*
 * Drives the alarm and alarm-setting dialogs through their modal loops with xUnit. Each test first
 * queues an action with OnDialog, then opens a dialog or ticks the main form. The queued action
 * reads the shown controls and presses a button from inside the loop, which is what lets the
 * opening call return. Private fields and handlers are reached by reflection through Field, Press
 * and Call. Several tests depend on the machine's clock, a working sound library and /bin/sh.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static ConvenientClock.Tests.Helpers;

namespace ConvenientClock.Tests
{
	public class DialogTests
	{
		[Fact]
		public void TheAlarmRunsItsTasksAndStopsBeepingAndSoundWhenItCloses()
		{
			// A random folder keeps the sound file and the marker apart from other runs.
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			string marker = Path.Combine(folder, "ran");
			AlarmParams alarmParams = new AlarmParams();
			alarmParams.alarmMessage = "Tea is ready";
			alarmParams.useBeep = true;
			alarmParams.useSoundAlarm = true;
			alarmParams.soundPath = WriteWav(Path.Combine(folder, "ring.wav"));
			alarmParams.useRunProgram = true;
			alarmParams.programPath = "/bin/sh";
			// The shell writes a file at the marker path, so the test can see that the program was
			// started.
			alarmParams.programArgs = "-c \"echo ran > '" + marker + "'\"";

			// These are filled inside the timer callback and asserted only after the dialog has
			// closed, outside the message loop.
			bool beeping = false, soundHeld = false;
			string message = null;
			// The constructor already starts the beeping, the sound and the program, before
			// ShowDialog.
			using (DialogAlarm dialog = new DialogAlarm(alarmParams))
			{
				OnDialog<DialogAlarm>(shown =>
				{
					message = Field<Label>(shown, "labelMessage").Text;
					beeping = Beeper.isBeeping();
					// while the dialog's player holds the sound library, no second player can start
					try { new BassPlayer(44100).Dispose(); } catch (Exception) { soundHeld = true; }
					Press(shown, "buttonOK");
				});
				// ShowDialog returns only because the queued action pressed OK.
				Assert.Equal(DialogResult.OK, dialog.ShowDialog());
			}

			Assert.Equal("Tea is ready", message);
			Assert.True(beeping);
			Assert.True(soundHeld);
			// Closing ran stopAlarm through the Closed handler, so the beeping has stopped.
			Assert.False(Beeper.isBeeping());
			// A new player now starts without throwing, so the dialog's player was disposed.
			new BassPlayer(44100).Dispose();
			// The program runs on its own, so the marker is waited for up to 50 × 100 ms = 5 s.
			for (int i = 0; i < 50 && !File.Exists(marker); i++)
				Thread.Sleep(100);
			Assert.True(File.Exists(marker));
		}

		[Fact]
		public void AnEggTimerCountedDownToZeroRingsAndCancelSwitchesTheAlarmOff()
		{
			AlarmParams alarmParams = new AlarmParams();
			alarmParams.useEggTimer = true;
			alarmParams.eggMinute = 1;
			using (FormMain form = NewMain(alarmParams))
			{
				form.Show();
				CheckBox enable = Field<CheckBox>(form, "checkBoxEnableAlarm");
				// Setting Checked raises no Click, so the click handler is called as a click would
				// call it.
				enable.Checked = true;
				Call(form, "checkBoxEnableAlarm_Click");
				// One tick counts a second off the one-minute timer: 00:01:00 becomes 00:00:59.
				form.TimerTick(null, null);
				Assert.Equal("00:00:59", Field<Label>(form, "labelAlarm").Text);

				bool rang = false;
				OnDialog<DialogAlarm>(dialog => { rang = true; Press(dialog, "buttonCancel"); });
				// 59 more ticks reach zero, and the alarm dialog opens from inside TimerTick,
				// where the queued action presses Cancel.
				for (int i = 0; i < 59; i++)
					form.TimerTick(null, null);
				Assert.True(rang);
				Assert.False(enable.Checked);
			}
		}

		[Fact]
		public void OkOnAClockTimeAlarmKeepsItForTheNextDay()
		{
			// Waiting 5 s near a minute's end makes the hour and minute below be read after the
			// roll-over, so the first tick still falls in the alarm minute.
			if (DateTime.Now.Second > 55)
				Thread.Sleep(5000);
			// an alarm without a date, and one dated today
			foreach (bool dated in new[] { false, true })
			{
				AlarmParams alarmParams = new AlarmParams();
				// The alarm is set to the current minute so that the first tick rings it.
				alarmParams.hour = (uint)DateTime.Now.Hour;
				alarmParams.minute = (uint)DateTime.Now.Minute;
				alarmParams.useAlarmDate = dated;
				alarmParams.enableAlarm = true;
				using (FormMain form = NewMain(alarmParams))
				{
					form.Show();
					OnDialog<DialogAlarm>(dialog => Press(dialog, "buttonOK"));
					form.TimerTick(null, null);
					DateTime tomorrow = DateTime.Today.AddDays(1);
					Assert.True(Field<CheckBox>(form, "checkBoxEnableAlarm").Checked);
					// After OK the alarm is still on and its date moves to the next day, shown as
					// day/month, e.g. 5/3 for 5 March.
					Assert.Equal(tomorrow.Day + "/" + tomorrow.Month, Field<Label>(form, "labelAlarmDate").Text);

					// a day later, at the same time, it rings again
					bool rang = false;
					OnDialog<DialogAlarm>(dialog => { rang = true; Press(dialog, "buttonOK"); });
					// With lastAlarmDay set to 0, a tick in the same minute rings the alarm again.
					typeof(FormMain).GetField("lastAlarmDay", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, 0);
					form.TimerTick(null, null);
					Assert.True(rang);
				}
			}
		}

		[Fact]
		public void TheAmPmDialogShowsOnePmAndOkStoresThirteen()
		{
			AlarmParams alarmParams = new AlarmParams();
			alarmParams.hour = 13;
			alarmParams.minute = 5;
			string shown = null;
			using (DialogSetAlarmAMPM dialog = new DialogSetAlarmAMPM(alarmParams))
			{
				// Zeroed after construction, so 13 and 5 afterwards can only come from OK writing
				// the picker's value back.
				alarmParams.hour = 0;
				alarmParams.minute = 0;
				OnDialog<DialogSetAlarmAMPM>(opened =>
				{
					shown = Field<DateTimePicker>(opened, "dateTimePickerAlarmTime").Text;
					Press(opened, "buttonOK");
				});
				Assert.Equal(DialogResult.OK, dialog.ShowDialog());
			}
			// For hour 13, hh shows 01 and tt shows PM.
			Assert.Equal("01:05 PM", shown);
			Assert.Equal(13u, alarmParams.hour);
			Assert.Equal(5u, alarmParams.minute);
		}

		[Fact]
		public void SetAlarmOpensWithAStoredDateOfYesterdayAndShowsToday()
		{
			DateTime yesterday = DateTime.Today.AddDays(-1);
			AlarmParams alarmParams = new AlarmParams();
			alarmParams.alarmYear = (uint)yesterday.Year;
			alarmParams.alarmMonth = (uint)yesterday.Month;
			alarmParams.alarmDay = (uint)yesterday.Day;
			// A stored date that has already passed shows as today in the picker.
			using (DialogSetAlarm dialog = new DialogSetAlarm(alarmParams))
				Assert.Equal(DateTime.Today, Field<DateTimePicker>(dialog, "dateTimePickerAlarmDate").Value.Date);
		}

		// half a second of a 440 Hz tone, 16-bit mono PCM at 8000 Hz
		static string WriteWav(string path)
		{
			// 4000 samples at 8000 per second make half a second.
			const int rate = 8000, samples = 4000;
			using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			{
				writer.Write(0x46464952); writer.Write(36 + samples * 2); writer.Write(0x45564157);
				writer.Write(0x20746d66); writer.Write(16); writer.Write((short)1); writer.Write((short)1);
				// Two bytes per 16-bit mono sample give 8000 × 2 = 16000 bytes per second.
				writer.Write(rate); writer.Write(rate * 2); writer.Write((short)2); writer.Write((short)16);
				// The sample data takes 4000 × 2 = 8000 bytes.
				writer.Write(0x61746164); writer.Write(samples * 2);
				for (int i = 0; i < samples; i++)
					writer.Write((short)(8000 * Math.Sin(2 * Math.PI * 440 * i / rate)));
			}
			return path;
		}
	}
}
