/*
 * Implements a desktop clock window that shows the current time, an alarm time or egg-timer
 * countdown, and an optional alarm date, with a tray icon and context menu. A one-second Timer
 * drives TimerTick, which redraws the clock, counts down the egg timer and checks whether the
 * alarm moment has come; when it has and the alarm is enabled, it restores the window and shows
 * DialogAlarm modally. Settings live in one AlarmParams instance that is handed to the options and
 * set-alarm dialogs; the form re-reads its fields after they close and writes them to settings.xml
 * in Dispose. menuItemEnableAlarm_Click is the shared routine that applies the enabled or disabled
 * state to labels, title, tray text and icons, and most handlers end by calling it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Xml.Serialization;

namespace ConvenientClock
{
	public class FormMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared settings object; the dialogs receive this same instance, and Dispose persists it.
		/// </summary>
		private AlarmParams alarmParams;

		// Timer for alarm "Egg timer" mode
		private int eggTimerSecondsTilAlarm;

		/// <summary>
		/// Re-entry guard: a WinForms timer keeps ticking while DialogAlarm runs its modal loop, so
		/// without this flag the countdown would keep falling and a second alarm dialog could open
		/// on a later tick.
		/// </summary>
		private bool isAlarmPlaying = false;

		private System.Windows.Forms.Label labelTime;
		private System.Windows.Forms.Label labelAlarm;
		private System.Windows.Forms.CheckBox checkBoxEnableAlarm;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.Timer timer = null;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menuItemOpenConvenientClock;
		private System.Windows.Forms.MenuItem menuItemEditAlarm;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemEnableAlarm;
		private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemSetOptions;
		private System.Windows.Forms.Label labelAlarmDate;

		/// <summary>
		/// Flipped on every GetTime call, so the separator alternates between ":" and " " once per
		/// tick and blinks.
		/// </summary>
		bool showSecDelimiter = true;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Day of month on which the alarm was last dismissed with a result other than Cancel; in
		/// repeat mode it stops the alarm ringing again that day.
		/// </summary>
		private int lastAlarmDay = 0;
		/// <summary>
		/// Set once an alarm is dismissed with a result other than Cancel; from then on the clock
		/// alarm fires daily at hour:minute and ignores the stored date.
		/// </summary>
		private bool repeatAlarm = false;

		private System.Drawing.Icon iconAlarmOff;
		private System.Drawing.Icon iconAlarmOn;

		public FormMain(AlarmParams alarmParams)
		{
			this.alarmParams = alarmParams;

			// Icons are loaded before the menuItemEnableAlarm_Click call below, which assigns one
			// of them to the form and tray.
			this.iconAlarmOff = new System.Drawing.Icon(this.GetType(), "AlarmOff.ico");
			this.iconAlarmOn = new System.Drawing.Icon(this.GetType(), "AlarmOn.ico");
            this.InitializeComponent();

			// Initialize timer (for "egg timer" mode)
			// Hours and minuts are saved all the time, so when changed
			// save the new time and calculate seconds
			if (alarmParams.useEggTimer)
				this.eggTimerSecondsTilAlarm 
					= ((int) alarmParams.eggHour   * 60 * 60)
					+ ((int) alarmParams.eggMinute * 60);

			// The egg-timer seconds must be computed before GetAlarmTime runs, since in egg mode
			// the label is built from them.
			this.labelTime.Text = GetTime();
			this.labelAlarm.Text = this.GetAlarmTime();
			showAlarmDateIfNeeded();

			// In egg-timer mode the alarm always starts unchecked, so the countdown only begins
			// when the user enables it.
			this.checkBoxEnableAlarm.Checked = alarmParams.enableAlarm && !alarmParams.useEggTimer;
			// A null sender applies the current checkbox state to the title, icons and labels
			// without toggling it.
			this.menuItemEnableAlarm_Click(null, null);
			this.toolTip.Active = alarmParams.showTooltips;

			this.setFonts();

			// Started last so the first tick finds every label and field initialized.
			this.timer = new Timer();
			this.timer.Tick += new EventHandler(TimerTick);
			this.timer.Interval = 1000;
			this.timer.Start();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );

			// Copies the checkbox state into the settings and writes them; a failed write is
			// swallowed so closing the form never throws.
			this.alarmParams.enableAlarm = this.checkBoxEnableAlarm.Checked;
			try
			{
				alarmParams.saveToXML("settings.xml");
			}
			catch
			{
				// Silently ignore errors
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormMain));
			this.labelTime = new System.Windows.Forms.Label();
			this.labelAlarm = new System.Windows.Forms.Label();
			this.checkBoxEnableAlarm = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.labelAlarmDate = new System.Windows.Forms.Label();
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemOpenConvenientClock = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItemEditAlarm = new System.Windows.Forms.MenuItem();
			this.menuItemSetOptions = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemEnableAlarm = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemAbout = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// labelTime
			// 
			this.labelTime.Font = new System.Drawing.Font("Arial Black", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTime.Location = new System.Drawing.Point(8, 8);
			this.labelTime.Name = "labelTime";
			this.labelTime.Size = new System.Drawing.Size(248, 64);
			this.labelTime.TabIndex = 2;
			this.labelTime.Text = "00:00";
			this.labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelTime, "Right-click to edit options (ALT + O)");
			this.labelTime.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
			// 
			// labelAlarm
			// 
			this.labelAlarm.Cursor = System.Windows.Forms.Cursors.Hand;
			this.labelAlarm.Font = new System.Drawing.Font("Arial Black", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelAlarm.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.labelAlarm.Location = new System.Drawing.Point(8, 72);
			this.labelAlarm.Name = "labelAlarm";
			this.labelAlarm.Size = new System.Drawing.Size(248, 48);
			this.labelAlarm.TabIndex = 1;
			this.labelAlarm.Text = "07:00";
			this.labelAlarm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelAlarm, "Click to set alarm (ALT + A)");
			this.labelAlarm.Click += new System.EventHandler(this.labelAlarm_Click);
			// 
			// checkBoxEnableAlarm
			// 
			this.checkBoxEnableAlarm.Location = new System.Drawing.Point(88, 168);
			this.checkBoxEnableAlarm.Name = "checkBoxEnableAlarm";
			this.checkBoxEnableAlarm.Size = new System.Drawing.Size(104, 16);
			this.checkBoxEnableAlarm.TabIndex = 0;
			this.checkBoxEnableAlarm.TabStop = false;
			this.checkBoxEnableAlarm.Text = "&Enable alarm";
			this.toolTip.SetToolTip(this.checkBoxEnableAlarm, "Enables the alarm");
			this.checkBoxEnableAlarm.Click += new System.EventHandler(this.checkBoxEnableAlarm_Click);
			// 
			// labelAlarmDate
			// 
			this.labelAlarmDate.Cursor = System.Windows.Forms.Cursors.Hand;
			this.labelAlarmDate.Font = new System.Drawing.Font("Arial Black", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelAlarmDate.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.labelAlarmDate.Location = new System.Drawing.Point(8, 120);
			this.labelAlarmDate.Name = "labelAlarmDate";
			this.labelAlarmDate.Size = new System.Drawing.Size(248, 40);
			this.labelAlarmDate.TabIndex = 3;
			this.labelAlarmDate.Text = "10/10";
			this.labelAlarmDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelAlarmDate, "Click to set alarm (ALT + A)");
			this.labelAlarmDate.Click += new System.EventHandler(this.labelAlarm_Click);
			// 
			// notifyIcon
			// 
			this.notifyIcon.ContextMenu = this.contextMenu;
			this.notifyIcon.Text = "Convenient Clock";
			this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemOpenConvenientClock,
																						this.menuItem2,
																						this.menuItemEditAlarm,
																						this.menuItemSetOptions,
																						this.menuItem3,
																						this.menuItemEnableAlarm,
																						this.menuItem1,
																						this.menuItemAbout,
																						this.menuItemExit});
			// 
			// menuItemOpenConvenientClock
			// 
			this.menuItemOpenConvenientClock.Index = 0;
			this.menuItemOpenConvenientClock.Text = "Open Convenient Clock...";
			this.menuItemOpenConvenientClock.Click += new System.EventHandler(this.menuItemOpenConvenientClock_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "-";
			// 
			// menuItemEditAlarm
			// 
			this.menuItemEditAlarm.Index = 2;
			this.menuItemEditAlarm.Text = "Set alarm...";
			this.menuItemEditAlarm.Click += new System.EventHandler(this.menuItemEditAlarm_Click);
			// 
			// menuItemSetOptions
			// 
			this.menuItemSetOptions.Index = 3;
			this.menuItemSetOptions.Text = "Edit options...";
			this.menuItemSetOptions.Click += new System.EventHandler(this.menuItemSetOptions_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 4;
			this.menuItem3.Text = "-";
			// 
			// menuItemEnableAlarm
			// 
			this.menuItemEnableAlarm.Index = 5;
			this.menuItemEnableAlarm.Text = "Enable alarm";
			this.menuItemEnableAlarm.Click += new System.EventHandler(this.menuItemEnableAlarm_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 6;
			this.menuItem1.Text = "-";
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.Index = 7;
			this.menuItemAbout.Text = "About...";
			this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 8;
			this.menuItemExit.Text = "Exit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// FormMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(258, 189);
			this.Controls.Add(this.labelAlarmDate);
			this.Controls.Add(this.checkBoxEnableAlarm);
			this.Controls.Add(this.labelAlarm);
			this.Controls.Add(this.labelTime);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "FormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Convenient Clock";
			this.toolTip.SetToolTip(this, "Right-click to edit options (ALT + O)");
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
			this.Resize += new System.EventHandler(this.FormMain_Resize);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Switches between two layouts: with the date label shown (checkbox at y 168, height 216)
		/// or hidden (checkbox at y 128, height 176). The date reads day/month without padding, for
		/// example 5/3.
		/// </summary>
		private void showAlarmDateIfNeeded()
		{
			if (alarmParams.useAlarmDate && !alarmParams.useEggTimer)
			{
				this.labelAlarmDate.Text = "" + alarmParams.alarmDay + '/' + alarmParams.alarmMonth;
				this.labelAlarmDate.Show();
				this.checkBoxEnableAlarm.Location = new System.Drawing.Point(this.checkBoxEnableAlarm.Location.X, 168);
				this.Height = 216;
			}
			else
			{
				this.labelAlarmDate.Hide();
				this.checkBoxEnableAlarm.Location = new System.Drawing.Point(this.checkBoxEnableAlarm.Location.X, 128);
				this.Height = 176;
			}
		}

		/// <summary>
		/// Picks the 24-hour or AM/PM size set from the settings; if the named family cannot be
		/// built, the FontFamily constructor throws and fixed Arial Black sizes are used instead,
		/// smaller for AM/PM to fit the suffix.
		/// </summary>
		private void setFonts()
		{
			if (alarmParams.use24HourFormat)
			{
				try
				{
					FontFamily ff = new FontFamily(alarmParams.font);
					this.labelTime.Font = new Font(ff, alarmParams.fontSize24, FontStyle.Regular, GraphicsUnit.Point, 0);
					this.labelAlarm.Font = new Font(ff, alarmParams.fontSizeAlarm24, FontStyle.Regular, GraphicsUnit.Point, 0);
					this.labelAlarmDate.Font = new Font(ff, alarmParams.fontSizeAlarmDate24, FontStyle.Regular, GraphicsUnit.Point, 0);
				}
				catch(Exception)
				{
					// Some issue with font, use fallback and don't worry about it
					this.labelTime.Font = new Font("Arial Black", 48, FontStyle.Regular, GraphicsUnit.Point, 0);
					this.labelAlarm.Font = new Font("Arial Black", 36, FontStyle.Regular, GraphicsUnit.Point, 0);
					this.labelAlarmDate.Font = new Font("Arial Black", 27, FontStyle.Regular, GraphicsUnit.Point, 0);
				}
			}
			else
			{
				try
				{
					FontFamily ff = new FontFamily(alarmParams.font);
					this.labelTime.Font = new Font(ff, alarmParams.fontSizeAMPM, FontStyle.Regular, GraphicsUnit.Point, 0);
					this.labelAlarm.Font = new Font(ff, alarmParams.fontSizeAlarmAMPM, FontStyle.Regular, GraphicsUnit.Point, 0);
					this.labelAlarmDate.Font = new Font(ff, alarmParams.fontSizeAlarmDateAMPM, FontStyle.Regular, GraphicsUnit.Point, 0);
				}
				catch(Exception)
				{
					// Some issue with font, use fallback and don't worry about it
					this.labelTime.Font = new Font("Arial Black", 31, FontStyle.Regular, GraphicsUnit.Point, 0);
					this.labelAlarm.Font = new Font("Arial Black", 26, FontStyle.Regular, GraphicsUnit.Point, 0);
					this.labelAlarmDate.Font = new Font("Arial Black", 23, FontStyle.Regular, GraphicsUnit.Point, 0);
				}
			}
		}

		private void FormMain_Load(object sender, System.EventArgs e)
		{
			// Minimized once Load has returned: under Mono, minimizing while the window is still
			// being created hangs the start. Mono raises Load again whenever ShowInTaskbar
			// recreates the window, so only the first Load minimizes it.
			this.Load -= new System.EventHandler(this.FormMain_Load);
			if (this.alarmParams.startMinimized)
			{
				this.BeginInvoke(new MethodInvoker(delegate { this.WindowState = FormWindowState.Minimized; }));
			}
		}

		/// <summary>
		/// Right-click on the form or the time label opens the options dialog; labelTime routes its
		/// MouseDown here too.
		/// </summary>
		private void FormMain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button.Equals(MouseButtons.Right))
			{
				this.menuItemSetOptions_Click(null, null);
			}
		}

		/// <summary>
		/// KeyPreview is on, so these shortcuts work whichever control has focus. Escape minimizes,
		/// which makes FormMain_Resize move the window to the tray.
		/// </summary>
		private void FormMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode.Equals(Keys.Escape))
			{
				this.WindowState = FormWindowState.Minimized;
			}
			else if ((e.Modifiers & Keys.Alt) != 0 && e.KeyCode.Equals(Keys.A))
			{
				this.menuItemEditAlarm_Click(null, null);
			}
			else if ((e.Modifiers & Keys.Alt) != 0 && e.KeyCode.Equals(Keys.O))
			{
				this.menuItemSetOptions_Click(null, null);
			}
		}

		/// <summary>
		/// Minimizing hides the taskbar button and shows the tray icon; the reverse is done only by
		/// menuItemOpenConvenientClock_Click.
		/// </summary>
		private void FormMain_Resize(object sender, System.EventArgs e)
		{
			if (this.WindowState == FormWindowState.Minimized)
			{
				this.ShowInTaskbar = false;
				this.notifyIcon.Visible = true;
			}
		}

		private void notifyIcon_DoubleClick(object sender, System.EventArgs e)
		{
			menuItemOpenConvenientClock_Click(null, null);
		}

		private void labelAlarm_Click(object sender, System.EventArgs e)
		{
			menuItemEditAlarm_Click(null, null);
		}

		private void checkBoxEnableAlarm_Click(object sender, System.EventArgs e)
		{
			this.menuItemEnableAlarm_Click(null, null);
		}

		/// <summary>
		/// Undoes FormMain_Resize: tray icon hidden, taskbar button back, window restored.
		/// </summary>
		private void menuItemOpenConvenientClock_Click(object sender, System.EventArgs e)
		{
			this.notifyIcon.Visible = false;
			this.ShowInTaskbar = true;
			this.WindowState = FormWindowState.Normal;
		}

		private void menuItemSetOptions_Click(object sender, System.EventArgs e)
		{
			// Disabled while the dialog is open so the tray menu cannot start a second one.
			this.menuItemSetOptions.Enabled = false;
            // Kept so the format after the dialog can be compared with the one before it.
            bool oldTimeFormat = this.alarmParams.use24HourFormat;

			DialogSetOptions options = new DialogSetOptions(this.alarmParams);

            options.ShowDialog(this);
            this.toolTip.Active = this.alarmParams.showTooltips;

            // Reset fonts if time format changed
            if((this.alarmParams.use24HourFormat && !oldTimeFormat)
                || (!this.alarmParams.use24HourFormat && oldTimeFormat))
            {
                // Format changed in either direction: fonts, both labels and, through
                // menuItemEnableAlarm_Click, the title (which embeds the alarm text) must all be
                // rebuilt.
                this.setFonts();
                this.labelTime.Text = this.GetTime();
                this.labelAlarm.Text = this.GetAlarmTime();
                // Resize
                this.menuItemEnableAlarm_Click(null, null);
            }
            
            this.menuItemSetOptions.Enabled = true;
		}

		private void menuItemEditAlarm_Click(object sender, System.EventArgs e)
		{
			this.menuItemEditAlarm.Enabled = false;

			Form dlg;

			// The alarm dialog matches the current display format.
			if (this.alarmParams.use24HourFormat)
				dlg = new DialogSetAlarm(this.alarmParams);
			else
				dlg = new DialogSetAlarmAMPM(this.alarmParams);

			// Only OK applies changes. In egg mode the duration is recomputed, for example 1 h 30
			// min gives 5400 seconds.
			if (DialogResult.OK == dlg.ShowDialog(this))
			{
				// Save Egg timer time
				if (alarmParams.useEggTimer)
					this.eggTimerSecondsTilAlarm 
						= ((int) alarmParams.eggHour   * 60 * 60)
						+ ((int) alarmParams.eggMinute * 60);
				
				this.labelAlarm.Text = this.GetAlarmTime();

				showAlarmDateIfNeeded();

				// Clearing repeatAlarm drops any pending daily repeat, so the alarm is re-applied
				// with the new date and time and a past date is caught.
				this.repeatAlarm = false;
				// This reaches menuItemEnableAlarm_Click with a null sender, so the checkbox is
				// not toggled; only the display and the past-date check are reapplied.
				checkBoxEnableAlarm_Click(this.checkBoxEnableAlarm, null);
			}

			this.menuItemEditAlarm.Enabled = true;
		}

		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			this.menuItemAbout.Enabled = false;
			DialogAbout dlg = new DialogAbout();
			dlg.ShowDialog(this);
			this.menuItemAbout.Enabled = true;
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			// Under Mono a tray icon still shown when the message loop ends fails in its finalizer.
			this.notifyIcon.Visible = false;
			// Closing the application disposes the form, which saves the settings.
			Application.Exit();
		}

		private void menuItemEnableAlarm_Click(object sender, System.EventArgs e)
		{
			// Only the tray menu item toggles here; a click on the checkbox has already changed
			// Checked itself before its handler calls in.
			if (sender != null && sender.Equals(this.menuItemEnableAlarm))
				this.checkBoxEnableAlarm.Checked = !this.checkBoxEnableAlarm.Checked;

			if (this.checkBoxEnableAlarm.Checked)
			{
				this.labelAlarm.ForeColor = SystemColors.ControlText;
				// The title and tray tooltip carry the alarm text, for example "[07:00] Convenient
				// Clock".
				this.Text = "[" + this.labelAlarm.Text + "] " + "Convenient Clock";
				this.notifyIcon.Text = this.Text;
				this.notifyIcon.Icon = this.iconAlarmOn;
                this.Icon = this.iconAlarmOn;
				this.menuItemEnableAlarm.Text = "v Enable alarm";
                // Check whether alarm date is already in time (skip if egg timer)
                if (!alarmParams.useEggTimer && alarmParams.useAlarmDate && !repeatAlarm)
                {
                    // When the stored moment is at or before now, the alarm is moved to the
                    // current minute and the labels are redrawn.
                    if (AlarmParams.isAtOrBeforeNow(alarmParams.alarmYear, alarmParams.alarmMonth,
                        alarmParams.alarmDay, alarmParams.hour, alarmParams.minute))
                    {
                        // Because the alarm now holds today's date and the current hour and
                        // minute, the next tick matches it and the alarm rings within the same
                        // minute.
                        alarmParams.alarmDay = (uint)DateTime.Now.Day;
                        alarmParams.alarmMonth = (uint)DateTime.Now.Month;
                        alarmParams.alarmYear = (uint)DateTime.Now.Year;
                        alarmParams.minute = (uint)DateTime.Now.Minute;
                        alarmParams.hour = (uint)DateTime.Now.Hour;
                        this.labelAlarm.Text = this.GetAlarmTime();
                        showAlarmDateIfNeeded();
                    }
                }
			}
			else
			{
				this.labelAlarm.ForeColor = SystemColors.InactiveCaptionText;
				this.Text = "Convenient Clock";
				this.notifyIcon.Text = this.Text;
				this.notifyIcon.Icon = this.iconAlarmOff;
				this.Icon = this.iconAlarmOff;
				this.menuItemEnableAlarm.Text = "Enable alarm";

				// Hidden or shown again, in case a repeat had put the next-day date label on
				// screen.
				showAlarmDateIfNeeded();

				// Disabling ends daily repeat mode, so the next enable honours the stored date
				// again.
				repeatAlarm = false;
			}
		}

		/// <summary>
		/// Runs once a second on the UI thread. The egg countdown only falls while enabled and not
		/// ringing. The clock alarm fires when hour and minute match and either no date is used,
		/// repeat mode is on for a new day, or year, month and day all match. The egg alarm fires
		/// at zero or below.
		/// </summary>
		public void TimerTick(object sender, System.EventArgs eArgs)
		{
			try
			{
				// Convenient clock
				this.labelTime.Text = GetTime();

				// Egg timer
				if (alarmParams.useEggTimer && checkBoxEnableAlarm.Checked && !isAlarmPlaying)
				{
					this.eggTimerSecondsTilAlarm--;
					this.labelAlarm.Text = this.GetAlarmTime();
					this.Text = "[" + this.labelAlarm.Text + "] " + "Convenient Clock";
					this.notifyIcon.Text = this.Text;
				}

				// Play alarm
				if (
						(!alarmParams.useEggTimer &&
						(
							(  alarmParams.minute == DateTime.Now.Minute
							&& alarmParams.hour   == DateTime.Now.Hour
							&& (!repeatAlarm || (this.repeatAlarm && DateTime.Now.Day != lastAlarmDay))
							&& (!alarmParams.useAlarmDate || repeatAlarm
								||
								(alarmParams.useAlarmDate
								&& alarmParams.alarmYear  == DateTime.Now.Year
								&& alarmParams.alarmMonth == DateTime.Now.Month
								&& alarmParams.alarmDay   == DateTime.Now.Day
								)
							)
						)))
						||
						(alarmParams.useEggTimer && this.eggTimerSecondsTilAlarm <= 0)
					)	
				{
					// Inside the matching minute this runs on each of its ticks; after an OK,
					// repeatAlarm with today's lastAlarmDay stops a re-ring, and after Cancel the
					// cleared checkbox does.
					if (checkBoxEnableAlarm.Checked && !isAlarmPlaying)
					{
						this.isAlarmPlaying = true;
						this.labelAlarm.ForeColor = Color.Red;

						// Brings the window out of the tray before the modal dialog opens.
						this.menuItemOpenConvenientClock_Click(null, null);

						DialogAlarm dialogAlarm = new DialogAlarm(alarmParams);
						// Cancel switches the alarm off; any other result arms daily repeat for
						// the clock alarm.
						if (DialogResult.Cancel == dialogAlarm.ShowDialog(this))
							checkBoxEnableAlarm.Checked = false;
						else
						{
							if (!alarmParams.useEggTimer)
							{
								lastAlarmDay = DateTime.Now.Day;
								repeatAlarm = true;

								// Only the label shows tomorrow; the stored alarm date is
								// unchanged. Example: dismissed on 31/12 gives day 32, past 31
								// days, so day 1 of month 13, wrapped to 1, showing "1/1".
								int alarmDay   = DateTime.Now.Day + 1;
								int alarmMonth = DateTime.Now.Month;

								if (alarmDay > DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month))
								{
									alarmDay = 1;
									alarmMonth++;

									if (alarmMonth > 12)
										alarmMonth = 1;
								}

								this.labelAlarmDate.Text = "" + alarmDay + '/' + alarmMonth;
								this.labelAlarmDate.Show();
								this.checkBoxEnableAlarm.Location = new System.Drawing.Point(this.checkBoxEnableAlarm.Location.X, 168);
								this.Height = 216;
							}
						}

						// Free resources
						dialogAlarm.Dispose();
						dialogAlarm = null;

						// Save Egg timer time
						if (alarmParams.useEggTimer)
						{
							// Resets the egg timer to its full duration; if the alarm is still
							// checked, the countdown starts over on the next tick.
							this.eggTimerSecondsTilAlarm 
								= ((int) alarmParams.eggHour   * 60 * 60)
								+ ((int) alarmParams.eggMinute * 60);
				
							this.labelAlarm.Text = this.GetAlarmTime();
						}

						// Redraws the enabled or disabled state after the dialog, with the reset
						// countdown or new date.
						menuItemEnableAlarm_Click(null, null);
						
						// Cleared only after all updates, so no tick in between can start another
						// alarm.
						this.isAlarmPlaying = false;
					}
				}
			}
			catch(Exception e)
			{
				// Any error during a tick is shown and ends the application.
				MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				Application.Exit();
			}
		}

		public static bool isAM(uint hour24)
		{
			// Hours 0 to 11 are AM, 12 to 23 PM.
			return hour24 <= 11;
		}

		public static uint toAM_PMFormat(uint hour24)
		{
			uint result = hour24;
			// Hours 13..23 are shifted by 12 and hour 0 is 12 AM. Example: 13 gives 1, 12 stays
			// 12 (PM), and 0 gives |0 - 12| = 12.
			if (hour24 == 0 || hour24 > 12) result = (uint)Math.Abs((int)hour24 - 12);
			return result;
		}

		public static uint to24HourFormat(uint AM_PM_hour, bool isAM)
		{
			// 12 AM is midnight, hour 0.
			if (isAM) return AM_PM_hour % 12;
			else
			{
				// Example: 11 PM gives 23. 12 PM is noon and stays 12.
				uint result = AM_PM_hour + 12;
				// 12 PM gives 24 here, which maps back to noon, hour 12.
				if (result >= 24) return 12;
				return result;
			}
		}

		/// <summary>
		/// Builds the clock text from the current time, for example 21:07 gives "21:07" in 24-hour
		/// mode and "09:07PM" otherwise, with a space instead of the colon on alternate calls. Each
		/// call advances the blink, so calling it outside the timer shifts the phase.
		/// </summary>
		private string GetTime()
		{
			uint time24Hour = (uint)DateTime.Now.Hour;
			uint minute     = (uint)DateTime.Now.Minute;

			string strTime = "";

			if (alarmParams.use24HourFormat)
			{
				strTime = strTime 
							+ (time24Hour < 10 ? "0" + time24Hour : "" + time24Hour)
							+ (showSecDelimiter?":":" ")
							+ (minute     < 10 ? "0" + minute     : "" + minute    )
							;
			}
			else
			{
				uint timeAM_PM = toAM_PMFormat(time24Hour);

				strTime = strTime 
							+ (timeAM_PM < 10 ? "0" + timeAM_PM : "" + timeAM_PM)
							+ (showSecDelimiter?":":" ")
							+ (minute    < 10 ? "0" + minute    : "" + minute   )
							+ (isAM(time24Hour) ? "AM" : "PM")
							;
			}

			showSecDelimiter = !showSecDelimiter;
			return strTime;
		}

		/// <summary>
		/// Clock mode shows hour and minute in the chosen format. Egg mode splits the remaining
		/// seconds, for example 3725 gives 62 minutes, so 1 hour, 2 minutes and 5 seconds, shown as
		/// "01:02:05".
		/// </summary>
		private string GetAlarmTime()
		{
			if (!alarmParams.useEggTimer)
			{
				if (alarmParams.use24HourFormat)
				{
					return (alarmParams.hour   < 10 ? "0" + alarmParams.hour    : "" + alarmParams.hour)
							 + ":" + (alarmParams.minute < 10 ? "0" + alarmParams.minute  : "" + alarmParams.minute);
				}
				else
				{
					uint timeAM_PM = toAM_PMFormat(alarmParams.hour);
					return (  (timeAM_PM < 10 ? "0" + timeAM_PM : "" + timeAM_PM) + ':'
							+ (alarmParams.minute < 10 ? "0" + alarmParams.minute : "" + alarmParams.minute)
							+ (isAM(alarmParams.hour) ? "AM" : "PM"));
				}
			}

			uint minutes  = (uint)this.eggTimerSecondsTilAlarm / 60;
			uint hours    = minutes / 60;
			uint minutes2 = minutes - (hours * 60);
			uint seconds  = (uint) (this.eggTimerSecondsTilAlarm - (hours * 60 * 60) - (minutes2 * 60));
			return 
				((hours   < 10 ? "0" + hours   : "" + hours  )) + ':' +
				((minutes2< 10 ? "0" + minutes2: "" + minutes2  )) + ':' +
				((seconds < 10 ? "0" + seconds : "" + seconds ));
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			try 
			{
				// A version mismatch only warns; start-up continues.
				if (!BassPlayer.isCorrectVersion())
				{
					MessageBox.Show("The Bass.dll version (" + BassPlayer.getVersion() + ") might be unsupported (" + BassPlayer.DESIRED_VERSION + " required)",
									"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				// The settings file is a relative path, so it is resolved against the working
				// directory, the same path Dispose writes to.
				AlarmParams alarmParams = AlarmParams.loadFromXML("settings.xml");
				FormMain mainDlg = new FormMain(alarmParams);

				// Blocks until the message loop ends; Dispose then saves the settings.
				Application.Run(mainDlg);
			}
			catch(Exception e)
			{
				// Any error while loading or running is shown in a message box before exiting.
				MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				Application.Exit();
			}
		}
	}
}
