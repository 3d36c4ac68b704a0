using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;


namespace ConvenientClock
{
	// this dialog is the settings for the alarm
	public class DialogSetAlarm : System.Windows.Forms.Form
	{
		// the alarmParams passed in
		// if the parameter isn't null then we'll also change the current alarm settings
		private AlarmParams alarmParams; 
		// the new alarm params, used to set alarmParams when dialog is close
		private AlarmParams newAlarmParams;

		private Button buttonOK;
		private Button buttonCancel;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private TabControl tabControl1;
		private TabPage tabPageTimedAlarm;

		private DateTimePicker dateTimePickerAlarmDate;
		private Label label2;
		private Label label1;
		protected DateTimePicker dateTimePickerAlarmTime;
		private TabPage tabPageEggTimer;

		private GroupBox groupBox3;
		private Label label3;
		private DateTimePicker dateTimePickerEggTimerTime;
		private CheckBox checkBoxRunProgram;
		private CheckBox checkBoxBeep;
		private CheckBox checkBoxPlaySoundFile;
		private ToolTip toolTip1;
		private Button buttonShowOptions;
		private Panel panelOptions;
		private GroupBox groupBox4;
		private GroupBox groupBox5;
		private Label labelSoundFile;
		private Label labelProgramPath;
		private Button buttonSelectSoundFile;
		private Button buttonSelectProgramFile;
		private TextBox textBoxAlarmMessage;
		private TextBox textBoxProgramArgs;

		// the IContainer for the form
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Edits write straight into the caller's alarmParams object, but only once OK is clicked.
		/// Paths the user picks are staged in newAlarmParams, a clone, so Cancel leaves the
		/// caller's object as it was. The date clamping below is the exception: it writes to
		/// alarmParams before the dialog is even shown.
		/// </summary>
		public DialogSetAlarm( AlarmParams alarmParams ) 
			:	base()
		{
			InitializeComponent();

			this.alarmParams = alarmParams;
			newAlarmParams = alarmParams.clone();

			// alarm date can't be in the past, so set its min date to today
			dateTimePickerAlarmDate.MinDate = DateTime.Today;

			// bit of validation of the dates: the date is compared with MinDate as a whole
			if ( alarmParams.alarmYear * 10000 + alarmParams.alarmMonth * 100 + alarmParams.alarmDay
				< dateTimePickerAlarmDate.MinDate.Year * 10000 + dateTimePickerAlarmDate.MinDate.Month * 100 + dateTimePickerAlarmDate.MinDate.Day )
			{
				// reset to defaults if needed: a date before today becomes today
				alarmParams.alarmYear = (uint)dateTimePickerAlarmDate.MinDate.Year;
				alarmParams.alarmMonth = (uint)dateTimePickerAlarmDate.MinDate.Month;
				alarmParams.alarmDay = (uint)dateTimePickerAlarmDate.MinDate.Day;
			}
			// Year and month are clamped before the day so that DaysInMonth gets a valid year and
			// month. For example, a stored 2/31 becomes 2/28, or 2/29 in a leap year.
			if ( alarmParams.alarmYear > dateTimePickerAlarmDate.MaxDate.Year )
			{
				// not possible; set to max date
				alarmParams.alarmYear = (uint)dateTimePickerAlarmDate.MaxDate.Year;
			}
			// and for month
			if ( alarmParams.alarmMonth > dateTimePickerAlarmDate.MaxDate.Month )
			{
				// not possible; set to max date
				alarmParams.alarmMonth = (uint)dateTimePickerAlarmDate.MaxDate.Month;
			}
			// now let's do the day
			if ( alarmParams.alarmDay > DateTime.DaysInMonth( (int)alarmParams.alarmYear, (int)alarmParams.alarmMonth ) )
			{
				// not possible; set to last day in month
				alarmParams.alarmDay = (uint)DateTime.DaysInMonth( (int)alarmParams.alarmYear, (int)alarmParams.alarmMonth );
			}
			// set up datetimepickers
			dateTimePickerAlarmTime.CustomFormat = "HH':'mm";
			dateTimePickerEggTimerTime.CustomFormat = "HH':'mm";

			// current alarm params
			dateTimePickerAlarmDate.Value = new DateTime( (int)alarmParams.alarmYear, (int)alarmParams.alarmMonth, (int)alarmParams.alarmDay );
			// we gotta reset this as it gets put into default state when we change the alarm date
			dateTimePickerAlarmDate.ShowCheckBox = false;
			// Turning ShowCheckBox off and back on resets the checkbox state after the Value
			// change. Checked is then set from the stored useAlarmDate.
			dateTimePickerAlarmDate.ShowCheckBox = true;
			dateTimePickerAlarmDate.Checked = alarmParams.useAlarmDate;

			textBoxAlarmMessage.Text = alarmParams.alarmMessage;

			// for the time, we just use today 
			DateTime today = DateTime.Today;
			// Only the hour and minute are used. Today's date is a placeholder so the value falls
			// inside the picker's range.
			dateTimePickerAlarmTime.Value = new DateTime( today.Year, today.Month, today.Day, (int)alarmParams.hour, (int)alarmParams.minute, 0 );

			// An eggHour and eggMinute of 0/0 is corrected to 0:01 by the egg timer ValueChanged
			// handler, which runs on this assignment.
			dateTimePickerEggTimerTime.Value = new DateTime( today.Year, today.Month, today.Day, (int)alarmParams.eggHour, (int)alarmParams.eggMinute, 0 );

			checkBoxBeep.Checked = alarmParams.useBeep;

			// can only play sound alarm if the sound file exists
			checkBoxPlaySoundFile.Enabled = File.Exists( alarmParams.soundPath );
			// A stored sound flag survives only if the file still exists on disk. Otherwise the
			// checkbox is left off and greyed out.
			checkBoxPlaySoundFile.Checked = alarmParams.useSoundAlarm && checkBoxPlaySoundFile.Enabled;

			// can only run program if the program exists
			checkBoxRunProgram.Enabled = File.Exists( alarmParams.programPath );
			checkBoxRunProgram.Checked = alarmParams.useRunProgram && checkBoxRunProgram.Enabled;

			// The label has three outcomes: "None specified" for an empty path, the bare file name
			// when the file exists, and "File not found" otherwise.
			labelSoundFile.Text = ( alarmParams.soundPath == String.Empty ) ? "Sound file: [None specified]" : ( checkBoxPlaySoundFile.Enabled ) ? Path.GetFileName( alarmParams.soundPath ) : "Sound file: [File not found]";
			labelProgramPath.Text = ( alarmParams.programPath == String.Empty ) ? "Program: [None specified]" : ( checkBoxRunProgram.Enabled ) ? Path.GetFileName( alarmParams.programPath ) : "Program: [File not found]";

			// if we've be alloed to run the program the set up the program arguments field
			if ( checkBoxRunProgram.Enabled )
			{
				// The arguments are loaded only when the program exists. Otherwise the box stays
				// disabled with its designer text, and OK then leaves programArgs unchanged.
				textBoxProgramArgs.Text = alarmParams.programArgs;
				textBoxProgramArgs.Enabled = true;
			}

			// if we cannot run the program with the existing alarmParams then clear them
			if ( !checkBoxRunProgram.Enabled )
				newAlarmParams.programPath = String.Empty;
			// same thing for the sound file path
			if ( !checkBoxPlaySoundFile.Enabled )
				newAlarmParams.soundPath = String.Empty;
			
			// reset this since we changed the value in the datetimepicker earlier
			dateTimePickerAlarmTime_ValueChanged( null, null );

			// set the correct tab
			if ( alarmParams.useEggTimer )
				tabControl1.SelectedTab = tabPageEggTimer;
			else
				tabControl1.SelectedTab = tabPageTimedAlarm;

			// show/hide tooltips
			toolTip1.Active = alarmParams.showTooltips;

			// make sure the alarm options are hidden....
			panelOptions.Hide();
			// we use the panel's enabled state to see if the panel is visible or not
			panelOptions.Enabled = false;
			// move OK and Cancel buttons to the original place
			buttonOK.Location = new System.Drawing.Point( buttonOK.Location.X, 200 );
			// The Y value of 200 and the height of 264 must match the collapsed branch of
			// buttonShowOptions_Click.
			buttonCancel.Location = new System.Drawing.Point( buttonCancel.Location.X, 200 );

			// change the height of the dialog
			this.Height = 264;
		}

		/// <summary>
		/// This disposes the designer-created components, including toolTip1.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DialogSetAlarm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.dateTimePickerAlarmTime = new System.Windows.Forms.DateTimePicker();
			this.dateTimePickerAlarmDate = new System.Windows.Forms.DateTimePicker();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkBoxRunProgram = new System.Windows.Forms.CheckBox();
			this.checkBoxBeep = new System.Windows.Forms.CheckBox();
			this.checkBoxPlaySoundFile = new System.Windows.Forms.CheckBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageTimedAlarm = new System.Windows.Forms.TabPage();
			this.tabPageEggTimer = new System.Windows.Forms.TabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.dateTimePickerEggTimerTime = new System.Windows.Forms.DateTimePicker();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.buttonShowOptions = new System.Windows.Forms.Button();
			this.panelOptions = new System.Windows.Forms.Panel();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.textBoxAlarmMessage = new System.Windows.Forms.TextBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.buttonSelectProgramFile = new System.Windows.Forms.Button();
			this.labelProgramPath = new System.Windows.Forms.Label();
			this.buttonSelectSoundFile = new System.Windows.Forms.Button();
			this.labelSoundFile = new System.Windows.Forms.Label();
			this.textBoxProgramArgs = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPageTimedAlarm.SuspendLayout();
			this.tabPageEggTimer.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.panelOptions.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(8, 392);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 32);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(112, 392);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(88, 32);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.dateTimePickerAlarmTime);
			this.groupBox1.Controls.Add(this.dateTimePickerAlarmDate);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(200, 60);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Alarm time";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(88, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 16);
			this.label2.TabIndex = 9;
			this.label2.Text = "Date (optional)";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 8;
			this.label1.Text = "Time";
			// 
			// dateTimePickerAlarmTime
			// 
			this.dateTimePickerAlarmTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateTimePickerAlarmTime.Location = new System.Drawing.Point(8, 32);
			this.dateTimePickerAlarmTime.Name = "dateTimePickerAlarmTime";
			this.dateTimePickerAlarmTime.ShowUpDown = true;
			this.dateTimePickerAlarmTime.Size = new System.Drawing.Size(72, 20);
			this.dateTimePickerAlarmTime.TabIndex = 0;
			this.toolTip1.SetToolTip(this.dateTimePickerAlarmTime, "Alarm time");
			this.dateTimePickerAlarmTime.ValueChanged += new System.EventHandler(this.dateTimePickerAlarmTime_ValueChanged);
			// 
			// dateTimePickerAlarmDate
			// 
			this.dateTimePickerAlarmDate.Checked = false;
			this.dateTimePickerAlarmDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerAlarmDate.Location = new System.Drawing.Point(88, 32);
			this.dateTimePickerAlarmDate.Name = "dateTimePickerAlarmDate";
			this.dateTimePickerAlarmDate.ShowCheckBox = true;
			this.dateTimePickerAlarmDate.Size = new System.Drawing.Size(104, 20);
			this.dateTimePickerAlarmDate.TabIndex = 1;
			this.toolTip1.SetToolTip(this.dateTimePickerAlarmDate, "Alarm date");
			this.dateTimePickerAlarmDate.ValueChanged += new System.EventHandler(this.dateTimePickerAlarmDate_ValueChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkBoxRunProgram);
			this.groupBox2.Controls.Add(this.checkBoxBeep);
			this.groupBox2.Controls.Add(this.checkBoxPlaySoundFile);
			this.groupBox2.Location = new System.Drawing.Point(8, 96);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(192, 72);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Alarm tasks";
			// 
			// checkBoxRunProgram
			// 
			this.checkBoxRunProgram.Location = new System.Drawing.Point(8, 48);
			this.checkBoxRunProgram.Name = "checkBoxRunProgram";
			this.checkBoxRunProgram.Size = new System.Drawing.Size(176, 16);
			this.checkBoxRunProgram.TabIndex = 2;
			this.checkBoxRunProgram.Text = "&Run program";
			this.toolTip1.SetToolTip(this.checkBoxRunProgram, "Run a program at alarm");
			// 
			// checkBoxBeep
			// 
			this.checkBoxBeep.Location = new System.Drawing.Point(8, 32);
			this.checkBoxBeep.Name = "checkBoxBeep";
			this.checkBoxBeep.Size = new System.Drawing.Size(176, 16);
			this.checkBoxBeep.TabIndex = 1;
			this.checkBoxBeep.Text = "&Beep";
			this.toolTip1.SetToolTip(this.checkBoxBeep, "Beep the PC speaker at alarm");
			// 
			// checkBoxPlaySoundFile
			// 
			this.checkBoxPlaySoundFile.Location = new System.Drawing.Point(8, 16);
			this.checkBoxPlaySoundFile.Name = "checkBoxPlaySoundFile";
			this.checkBoxPlaySoundFile.Size = new System.Drawing.Size(176, 16);
			this.checkBoxPlaySoundFile.TabIndex = 0;
			this.checkBoxPlaySoundFile.Text = "&Play sound File";
			this.toolTip1.SetToolTip(this.checkBoxPlaySoundFile, "Play a sound file at alarm");
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPageTimedAlarm);
			this.tabControl1.Controls.Add(this.tabPageEggTimer);
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(212, 88);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPageTimedAlarm
			// 
			this.tabPageTimedAlarm.Controls.Add(this.groupBox1);
			this.tabPageTimedAlarm.Location = new System.Drawing.Point(4, 22);
			this.tabPageTimedAlarm.Name = "tabPageTimedAlarm";
			this.tabPageTimedAlarm.Size = new System.Drawing.Size(204, 62);
			this.tabPageTimedAlarm.TabIndex = 0;
			this.tabPageTimedAlarm.Text = "Timed alarm";
			// 
			// tabPageEggTimer
			// 
			this.tabPageEggTimer.Controls.Add(this.groupBox3);
			this.tabPageEggTimer.Location = new System.Drawing.Point(4, 22);
			this.tabPageEggTimer.Name = "tabPageEggTimer";
			this.tabPageEggTimer.Size = new System.Drawing.Size(204, 62);
			this.tabPageEggTimer.TabIndex = 1;
			this.tabPageEggTimer.Text = "Egg timer";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.dateTimePickerEggTimerTime);
			this.groupBox3.Location = new System.Drawing.Point(0, 0);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(200, 60);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Egg timer alarm";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(184, 16);
			this.label3.TabIndex = 1;
			this.label3.Text = "Time \'til egg timer alarm";
			// 
			// dateTimePickerEggTimerTime
			// 
			this.dateTimePickerEggTimerTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dateTimePickerEggTimerTime.Location = new System.Drawing.Point(8, 32);
			this.dateTimePickerEggTimerTime.Name = "dateTimePickerEggTimerTime";
			this.dateTimePickerEggTimerTime.ShowUpDown = true;
			this.dateTimePickerEggTimerTime.Size = new System.Drawing.Size(184, 20);
			this.dateTimePickerEggTimerTime.TabIndex = 0;
			this.toolTip1.SetToolTip(this.dateTimePickerEggTimerTime, "Amount of time in the egg timer");
			this.dateTimePickerEggTimerTime.ValueChanged += new System.EventHandler(this.dateTimePickerEggTimerTime_ValueChanged);
			// 
			// buttonShowOptions
			// 
			this.buttonShowOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonShowOptions.Location = new System.Drawing.Point(8, 176);
			this.buttonShowOptions.Name = "buttonShowOptions";
			this.buttonShowOptions.Size = new System.Drawing.Size(192, 16);
			this.buttonShowOptions.TabIndex = 4;
			this.buttonShowOptions.Text = "Show alarm options";
			this.toolTip1.SetToolTip(this.buttonShowOptions, "Show/hide alarm options");
			this.buttonShowOptions.Click += new System.EventHandler(this.buttonShowOptions_Click);
			// 
			// panelOptions
			// 
			this.panelOptions.Controls.Add(this.groupBox5);
			this.panelOptions.Controls.Add(this.groupBox4);
			this.panelOptions.Location = new System.Drawing.Point(8, 200);
			this.panelOptions.Name = "panelOptions";
			this.panelOptions.Size = new System.Drawing.Size(192, 184);
			this.panelOptions.TabIndex = 8;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.textBoxAlarmMessage);
			this.groupBox5.Location = new System.Drawing.Point(0, 136);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(192, 48);
			this.groupBox5.TabIndex = 1;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Alarm message";
			// 
			// textBoxAlarmMessage
			// 
			this.textBoxAlarmMessage.Location = new System.Drawing.Point(8, 16);
			this.textBoxAlarmMessage.Name = "textBoxAlarmMessage";
			this.textBoxAlarmMessage.Size = new System.Drawing.Size(176, 20);
			this.textBoxAlarmMessage.TabIndex = 0;
			this.textBoxAlarmMessage.Text = "Good morning!";
			this.toolTip1.SetToolTip(this.textBoxAlarmMessage, "A custom alarm message/reminder");
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.buttonSelectProgramFile);
			this.groupBox4.Controls.Add(this.labelProgramPath);
			this.groupBox4.Controls.Add(this.buttonSelectSoundFile);
			this.groupBox4.Controls.Add(this.labelSoundFile);
			this.groupBox4.Controls.Add(this.textBoxProgramArgs);
			this.groupBox4.Location = new System.Drawing.Point(0, 0);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(192, 136);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Alarm options";
			// 
			// buttonSelectProgramFile
			// 
			this.buttonSelectProgramFile.Location = new System.Drawing.Point(8, 104);
			this.buttonSelectProgramFile.Name = "buttonSelectProgramFile";
			this.buttonSelectProgramFile.Size = new System.Drawing.Size(176, 24);
			this.buttonSelectProgramFile.TabIndex = 1;
			this.buttonSelectProgramFile.Text = "Select &program file";
			this.toolTip1.SetToolTip(this.buttonSelectProgramFile, "Select program that will get executed at alarm");
			this.buttonSelectProgramFile.Click += new System.EventHandler(this.buttonSelectProgram_Click);
			// 
			// labelProgramPath
			// 
			this.labelProgramPath.Location = new System.Drawing.Point(8, 64);
			this.labelProgramPath.Name = "labelProgramPath";
			this.labelProgramPath.Size = new System.Drawing.Size(176, 16);
			this.labelProgramPath.TabIndex = 2;
			this.labelProgramPath.Text = "Program: [None specified]";
			this.toolTip1.SetToolTip(this.labelProgramPath, "The currently selected program executablle");
			// 
			// buttonSelectSoundFile
			// 
			this.buttonSelectSoundFile.Location = new System.Drawing.Point(8, 32);
			this.buttonSelectSoundFile.Name = "buttonSelectSoundFile";
			this.buttonSelectSoundFile.Size = new System.Drawing.Size(176, 24);
			this.buttonSelectSoundFile.TabIndex = 0;
			this.buttonSelectSoundFile.Text = "Select &sound file";
			this.toolTip1.SetToolTip(this.buttonSelectSoundFile, "Select sound file for alarm");
			this.buttonSelectSoundFile.Click += new System.EventHandler(this.buttonSelectSoundFile_Click);
			// 
			// labelSoundFile
			// 
			this.labelSoundFile.Location = new System.Drawing.Point(8, 16);
			this.labelSoundFile.Name = "labelSoundFile";
			this.labelSoundFile.Size = new System.Drawing.Size(176, 16);
			this.labelSoundFile.TabIndex = 0;
			this.labelSoundFile.Text = "Sound file: [None specified]";
			this.toolTip1.SetToolTip(this.labelSoundFile, "The currently selected alarm sound");
			// 
			// textBoxProgramArgs
			// 
			this.textBoxProgramArgs.Enabled = false;
			this.textBoxProgramArgs.Location = new System.Drawing.Point(8, 80);
			this.textBoxProgramArgs.Name = "textBoxProgramArgs";
			this.textBoxProgramArgs.Size = new System.Drawing.Size(176, 20);
			this.textBoxProgramArgs.TabIndex = 2;
			this.textBoxProgramArgs.Text = "Program arguments";
			this.toolTip1.SetToolTip(this.textBoxProgramArgs, "Arguments for the program");
			// 
			// DialogSetAlarm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(210, 429);
			this.ControlBox = false;
			this.Controls.Add(this.panelOptions);
			this.Controls.Add(this.buttonShowOptions);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogSetAlarm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set Alarm";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPageTimedAlarm.ResumeLayout(false);
			this.tabPageEggTimer.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.panelOptions.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// This is called directly with null arguments from several places, so it must not use
		/// sender or e. When a dated alarm falls on today, a time earlier than the current minute
		/// is raised to the current time.
		/// </summary>
		private void dateTimePickerAlarmTime_ValueChanged(object sender, System.EventArgs e)
		{
			// if using alarm date then check if date/times are valid
			if ( dateTimePickerAlarmDate.Checked )
			{
				// if date is today
				if ( dateTimePickerAlarmDate.Value.Date == DateTime.Today )
				{
					// and the time is in the passed, then reset them to now
					if ( dateTimePickerAlarmTime.Value.Hour < DateTime.Now.Hour || ( dateTimePickerAlarmTime.Value.Hour == DateTime.Now.Hour && dateTimePickerAlarmTime.Value.Minute < DateTime.Now.Minute ) )
					{
						// set the dateTimePickerAlarmTime to now
						dateTimePickerAlarmTime.Value = DateTime.Now;
					}
				}
			}
		}

		/// <summary>
		/// Changing the date can turn an existing time into a past one, so the time is checked
		/// again.
		/// </summary>
		private void dateTimePickerAlarmDate_ValueChanged(object sender, System.EventArgs e)
		{
			dateTimePickerAlarmTime_ValueChanged( null, null );
		}

		/// <summary>
		/// A zero-length countdown is bumped to 1 minute, for example 00:00 becomes 00:01.
		/// Assigning Value raises this event again, but the new value passes the check, so it
		/// doesn't loop.
		/// </summary>
		private void dateTimePickerEggTimerTime_ValueChanged(object sender, System.EventArgs e)
		{
			// an egg timer can't be 0 hours and 0 minutes long
			if ( dateTimePickerEggTimerTime.Value.Hour == 0 )
				if ( dateTimePickerEggTimerTime.Value.Minute == 0 )
					dateTimePickerEggTimerTime.Value = new DateTime( DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 1, 0 );
		}


		// when the OK button is pressed, we simply set alarmParams to all values in this dlg
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// set all is just simple here
			alarmParams.alarmMessage = textBoxAlarmMessage.Text;
			// Paths come from the staged copy, which is empty if the file was missing and holds
			// the new path if the user picked one.
			alarmParams.soundPath = newAlarmParams.soundPath;
			alarmParams.programPath = newAlarmParams.programPath;
			// to go through the reference
			if ( textBoxProgramArgs.Enabled )
				this.alarmParams.programArgs = textBoxProgramArgs.Text;

			// The date fields are written even when useAlarmDate is false, so the picker's date is
			// always stored.
			alarmParams.useAlarmDate = dateTimePickerAlarmDate.Checked;
			alarmParams.alarmYear = (uint)dateTimePickerAlarmDate.Value.Year;
			alarmParams.alarmMonth = (uint)dateTimePickerAlarmDate.Value.Month;
			alarmParams.alarmDay = (uint)dateTimePickerAlarmDate.Value.Day;

			alarmParams.useBeep = checkBoxBeep.Checked;
			alarmParams.useSoundAlarm = checkBoxPlaySoundFile.Checked;
			alarmParams.useRunProgram = checkBoxRunProgram.Checked;

			// reset this since the value in the datetimepicker may be in an invalid format
			dateTimePickerAlarmTime_ValueChanged( null, null );

			// The time is re-checked just before it is read, so a time that has since passed today
			// is stored as the current time.
			alarmParams.hour = (uint)dateTimePickerAlarmTime.Value.Hour;
			alarmParams.minute = (uint)dateTimePickerAlarmTime.Value.Minute;
			alarmParams.eggHour = (uint)dateTimePickerEggTimerTime.Value.Hour;
			alarmParams.eggMinute = (uint)dateTimePickerEggTimerTime.Value.Minute;
			// Which tab is open when OK is pressed decides the alarm mode.
			alarmParams.useEggTimer = tabControl1.SelectedTab.Equals( tabPageEggTimer );
		}

		// show a dialog box to select the alarm sound to play
		private void buttonSelectSoundFile_Click(object sender, System.EventArgs e)
		{
			// A file picked here is assumed to exist, so the checkbox is enabled and checked
			// without a File.Exists test.
			OpenFileDialog openFileDialog = new OpenFileDialog();

			openFileDialog.Filter = "Sound Files (*.mp3, *.mp2, *.mp1, *.ogg, *.wav)|*.mp3;*.mp2;*.mp1;*.ogg;*.wav";
			openFileDialog.FilterIndex = 0;
			openFileDialog.RestoreDirectory = true;

			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// This is staged only. The caller's alarmParams changes only when OK is clicked.
				newAlarmParams.soundPath = openFileDialog.FileName;
				labelSoundFile.Text = System.IO.Path.GetFileName( newAlarmParams.soundPath );
				checkBoxPlaySoundFile.Enabled = true;
				checkBoxPlaySoundFile.Checked = true;
			}
			openFileDialog.Dispose();
		}

		// show a dialog box to select a program to execute at alarm
		private void buttonSelectProgram_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();

			openFileDialog.Filter = "Executable files (*.exe)|*.exe";
			openFileDialog.FilterIndex = 0;
			openFileDialog.RestoreDirectory = true;

			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Picking a program enables the arguments box and fills it with the arguments
				// already stored in alarmParams, not with anything typed earlier in this dialog.
				newAlarmParams.programPath = openFileDialog.FileName;
				labelProgramPath.Text = System.IO.Path.GetFileName( newAlarmParams.programPath );
				checkBoxRunProgram.Enabled = true;
				checkBoxRunProgram.Checked = true;

				textBoxProgramArgs.Enabled = true;
				textBoxProgramArgs.Text = this.alarmParams.programArgs;
			}
			openFileDialog.Dispose();
		}

		/// <summary>
		/// This toggles the options panel based on its Visible state. The heights of 264 and 456
		/// and the button Y values of 200 and 392 are tied to the designer layout: the panel sits
		/// at Y 200 and is 184 tall, and 200 + 184 + 8 = 392.
		/// </summary>
		private void buttonShowOptions_Click(object sender, System.EventArgs e)
		{
			if ( panelOptions.Visible )
			{
				// hide the options panel.... move the OK and Cancel buttons to the normal positions and also hide the panel
				panelOptions.Hide();
				// we use the panel's enabled state to see if the panel is visible or not
				panelOptions.Enabled = false;
				// move OK and Cancel buttons to the original places
				buttonOK.Location = new System.Drawing.Point( buttonOK.Location.X, 200 );
				buttonCancel.Location = new System.Drawing.Point( buttonCancel.Location.X, 200 );			

				// change the height of the dialog
				this.Height = 264;

				buttonShowOptions.Text = "Show alarm options";
			}
			else
			{
				// show the options panel.... move the OK and Cancel buttons to their new locations
				panelOptions.Show();
				// we use the panel's enabled state to see if the panel is visible or not
				panelOptions.Enabled = true;
				// move OK and Cancel buttons to the new place
				buttonOK.Location = new System.Drawing.Point( buttonOK.Location.X, 392 );
				buttonCancel.Location = new System.Drawing.Point( buttonCancel.Location.X, 392 );			

				// change the height of the dialog
				this.Height = 456;

				buttonShowOptions.Text = "Hide alarm options";
			}
		}

	}
}
