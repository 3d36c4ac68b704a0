using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The forms share static state (Beeper, BassPlayer) and one X display: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConvenientClock.Tests
{
	static class Helpers
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		/// <summary>A private field of a form, looked up in its class and the classes above.</summary>
		public static T Field<T>(object owner, string name)
		{
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, Any);
				if (field != null)
					return (T)field.GetValue(owner);
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}

		/// <summary>Calls a private event handler as the form's own callers do.</summary>
		public static void Call(object owner, string name, object sender = null, EventArgs e = null)
		{
			owner.GetType().GetMethod(name, Any).Invoke(owner, new object[] { sender, e });
		}

		/// <summary>
		/// Runs the action on the next shown dialog of type T, from a timer of the modal loop that
		/// the caller is about to enter.
		/// </summary>
		public static void OnDialog<T>(Action<T> action) where T : Form
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is T && form.Visible)
					{
						timer.Stop();
						timer.Dispose();
						action((T)form);
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary>
		/// A main window whose own timer is stopped: the tests tick it themselves, and a disposed
		/// window's timer would tick on into the next test.
		/// </summary>
		public static FormMain NewMain(AlarmParams alarmParams)
		{
			FormMain form = new FormMain(alarmParams);
			Field<Timer>(form, "timer").Stop();
			return form;
		}

		/// <summary>
		/// Runs the message loop until done holds or five seconds have passed: the window manager
		/// minimises and maps windows in its own time.
		/// </summary>
		public static void DoEventsUntil(Func<bool> done)
		{
			for (int i = 0; i < 50 && !done(); i++)
			{
				System.Threading.Thread.Sleep(100);
				Application.DoEvents();
			}
		}

		/// <summary>Presses a dialog's button the way a click does.</summary>
		public static void Press(Form dialog, string button)
		{
			Field<Button>(dialog, button).PerformClick();
		}
	}
}
