/*
 * Tests for how AlarmParams is saved, loaded and corrected. One test fills every field, disposes
 * the window built by NewMain and reads settings.xml back. One loads hand-written XML to check
 * clamping. One checks that a dated alarm whose moment has passed moves to today, both through
 * clone and through the window, while a future one keeps its date.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;
using static ConvenientClock.Tests.Helpers;

namespace ConvenientClock.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void DisposingTheWindowSavesEveryFieldForTheNextStart()
		{
			DateTime tomorrow = DateTime.Today.AddDays(1);
			// Tomorrow's date keeps the dated alarm in the future, so the date fields are not
			// moved to today and the saved and loaded values can match.
			AlarmParams saved = new AlarmParams("Tea", 21, 45, true, (uint)tomorrow.Year, (uint)tomorrow.Month,
				(uint)tomorrow.Day, false, 2, 30, true, true, "/tmp/ring.wav", true, "/bin/true", "-x", true, true, 90,
				false, false, true, "DSEG7 Classic", 40, 30, 20, 35, 25, 15);
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			string oldFolder = Environment.CurrentDirectory;
			// settings.xml is written and read relative to the current directory, so an empty
			// temporary folder isolates the run; the finally block restores the old directory.
			Environment.CurrentDirectory = folder;
			try
			{
				NewMain(saved).Dispose();
				AlarmParams loaded = AlarmParams.loadFromXML("settings.xml");
				// GetFields returns only public fields; the field name is the failure message, so
				// a mismatch names the field that was not written or read back.
				foreach (FieldInfo field in typeof(AlarmParams).GetFields())
					Assert.True(Equals(field.GetValue(saved), field.GetValue(loaded)), field.Name);
			}
			finally
			{
				Environment.CurrentDirectory = oldFolder;
			}
		}

		[Fact]
		public void OutOfRangeValuesFromAFileAreClamped()
		{
			// Lower bounds: hour 30 and minute 75 clamp to 23 and 59, an egg timer of 0:00 becomes
			// 0:01, and alarmMinutes 0 becomes 1; the file has no sound path or program, and both
			// flags load as false.
			string low = Load("<hour>30</hour><minute>75</minute><eggHour>0</eggHour><eggMinute>0</eggMinute>"
				+ "<alarmMinutes>0</alarmMinutes><useSoundAlarm>True</useSoundAlarm><useRunProgram>True</useRunProgram>");
			AlarmParams clampedLow = AlarmParams.loadFromXML(low);
			Assert.Equal(23u, clampedLow.hour);
			Assert.Equal(59u, clampedLow.minute);
			Assert.Equal(0u, clampedLow.eggHour);
			Assert.Equal(1u, clampedLow.eggMinute);
			Assert.Equal(1u, clampedLow.alarmMinutes);
			Assert.False(clampedLow.useSoundAlarm);
			Assert.False(clampedLow.useRunProgram);

			// Upper bounds: eggHour 40 gives 23, eggMinute 80 gives 59 and alarmMinutes 500 gives
			// 120.
			AlarmParams clampedHigh = AlarmParams.loadFromXML(Load("<eggHour>40</eggHour><eggMinute>80</eggMinute><alarmMinutes>500</alarmMinutes>"));
			Assert.Equal(23u, clampedHigh.eggHour);
			Assert.Equal(59u, clampedHigh.eggMinute);
			Assert.Equal(120u, clampedHigh.alarmMinutes);
		}

		[Fact]
		public void APassedDatedAlarmMovesToNowAndAFutureOneStays()
		{
			DateTime yesterday = DateTime.Today.AddDays(-1);
			DateTime tomorrow = DateTime.Today.AddDays(1);

			// yesterday at a later hour than now, and a date that does not exist, both at or before now
			foreach (uint[] moment in new[] { new uint[] { (uint)yesterday.Year, (uint)yesterday.Month, (uint)yesterday.Day, 23, 59 },
				new uint[] { 2000, 13, 40, 7, 0 } })
			{
				// Month 13, day 40 is not a valid date, yet it is still treated as passed and
				// moved to today.
				AlarmParams passed = Dated(moment).clone();
				Assert.Equal((uint)DateTime.Today.Day, passed.alarmDay);
				Assert.Equal((uint)DateTime.Today.Month, passed.alarmMonth);
				Assert.Equal((uint)DateTime.Today.Year, passed.alarmYear);
			}

			// tomorrow at an earlier hour than now stays as it is, in AlarmParams and when FormMain enables it
			AlarmParams future = Dated(new uint[] { (uint)tomorrow.Year, (uint)tomorrow.Month, (uint)tomorrow.Day, 0, 0 });
			Assert.Equal((uint)tomorrow.Day, future.clone().alarmDay);
			// The window is still open when the hour is checked, and the date is checked after
			// disposal to confirm enabling kept it.
			using (NewMain(future))
				Assert.Equal(0u, future.hour);
			Assert.Equal((uint)tomorrow.Day, future.alarmDay);

			// the window moves a passed one when it enables it
			AlarmParams passedInWindow = Dated(new uint[] { (uint)yesterday.Year, (uint)yesterday.Month, (uint)yesterday.Day, 23, 59 });
			using (NewMain(passedInWindow))
				Assert.Equal((uint)DateTime.Today.Day, passedInWindow.alarmDay);
		}

		/// <summary>
		/// The array holds year, month, day, hour and minute in that order, and the result is an
		/// enabled alarm that uses its date.
		/// </summary>
		static AlarmParams Dated(uint[] moment)
		{
			AlarmParams alarmParams = new AlarmParams();
			alarmParams.useAlarmDate = true;
			alarmParams.enableAlarm = true;
			alarmParams.alarmYear = moment[0];
			alarmParams.alarmMonth = moment[1];
			alarmParams.alarmDay = moment[2];
			alarmParams.hour = moment[3];
			alarmParams.minute = moment[4];
			return alarmParams;
		}

		static string Load(string settings)
		{
			string path = Path.GetTempFileName();
			// The children are wrapped in a ConvenientClock root element, and the file is returned
			// for loadFromXML to read.
			File.WriteAllText(path, "<ConvenientClock>" + settings + "</ConvenientClock>");
			return path;
		}
	}
}
