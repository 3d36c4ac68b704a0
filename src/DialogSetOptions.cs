/*
 * Edits the clock's display, alarm-length and window settings on an AlarmParams that the caller
 * passes in and keeps. The constructor copies its values into the controls, and only the OK
 * button's Click handler writes them back, so Cancel or Esc leaves the object untouched. A
 * CheckedChanged handler disables the minutes box while ring-until-answered is checked. Tooltips
 * follow the stored setting, not the box being edited.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace ConvenientClock
{
	// this dialog is the settings of the program that the alarm dialog doesn't edit
	public class DialogSetOptions : System.Windows.Forms.Form
	{
		// the alarmParams passed in; changed only when OK is pressed
		private AlarmParams alarmParams;

		private Button buttonOK;
		private Button buttonCancel;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private GroupBox groupBox3;
		private RadioButton radioButton24Hour;
		private RadioButton radioButtonAMPM;
		private CheckBox checkBoxInfiniteAlarm;
		private Label label1;
		private NumericUpDown numericUpDownAlarmMinutes;
		private CheckBox checkBoxShowTooltips;
		private CheckBox checkBoxStartMinimized;
		private ToolTip toolTip1;

		// the IContainer for the form
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// The controls show the given alarmParams; OK writes them back, Cancel leaves it as it
		/// was.
		/// </summary>
		public DialogSetOptions( AlarmParams alarmParams )
			:	base()
		{
			InitializeComponent();

			// The caller's object is kept so that buttonOK_Click can write into it; the tests read
			// the new values from their own reference after OK.
			this.alarmParams = alarmParams;

			// Both radio buttons are set explicitly so that exactly one is checked whichever way
			// the flag stands.
			radioButton24Hour.Checked = alarmParams.use24HourFormat;
			radioButtonAMPM.Checked = !alarmParams.use24HourFormat;
			// Changing Checked to true raises CheckedChanged, which disables the minutes box from
			// the start; false is the default, so then nothing fires and the box stays enabled.
			checkBoxInfiniteAlarm.Checked = alarmParams.infiniteAlarm;
			// AlarmParams keeps the minutes within the picker's range of 1 to 120
			numericUpDownAlarmMinutes.Value = alarmParams.alarmMinutes;
			checkBoxShowTooltips.Checked = alarmParams.showTooltips;
			checkBoxStartMinimized.Checked = alarmParams.startMinimized;

			// show/hide tooltips
			toolTip1.Active = alarmParams.showTooltips;
		}

		/// <summary>
		/// Only a call through Dispose(), where disposing is true, releases the designer
		/// components, the tooltip among them.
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
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButton24Hour = new System.Windows.Forms.RadioButton();
			this.radioButtonAMPM = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkBoxInfiniteAlarm = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDownAlarmMinutes = new System.Windows.Forms.NumericUpDown();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.checkBoxShowTooltips = new System.Windows.Forms.CheckBox();
			this.checkBoxStartMinimized = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownAlarmMinutes)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(8, 232);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 32);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(112, 232);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(88, 32);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "&Cancel";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioButton24Hour);
			this.groupBox1.Controls.Add(this.radioButtonAMPM);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(192, 64);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Time format";
			// 
			// radioButton24Hour
			// 
			this.radioButton24Hour.Location = new System.Drawing.Point(8, 16);
			this.radioButton24Hour.Name = "radioButton24Hour";
			this.radioButton24Hour.Size = new System.Drawing.Size(176, 20);
			this.radioButton24Hour.TabIndex = 0;
			this.radioButton24Hour.Text = "&24-hour clock";
			this.toolTip1.SetToolTip(this.radioButton24Hour, "Show the time with hours 00 to 23");
			// 
			// radioButtonAMPM
			// 
			this.radioButtonAMPM.Location = new System.Drawing.Point(8, 38);
			this.radioButtonAMPM.Name = "radioButtonAMPM";
			this.radioButtonAMPM.Size = new System.Drawing.Size(176, 20);
			this.radioButtonAMPM.TabIndex = 1;
			this.radioButtonAMPM.Text = "&AM/PM clock";
			this.toolTip1.SetToolTip(this.radioButtonAMPM, "Show the time with hours 1 to 12 and AM or PM");
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkBoxInfiniteAlarm);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.numericUpDownAlarmMinutes);
			this.groupBox2.Location = new System.Drawing.Point(8, 80);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(192, 72);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Alarm length";
			// 
			// checkBoxInfiniteAlarm
			// 
			this.checkBoxInfiniteAlarm.Location = new System.Drawing.Point(8, 16);
			this.checkBoxInfiniteAlarm.Name = "checkBoxInfiniteAlarm";
			this.checkBoxInfiniteAlarm.Size = new System.Drawing.Size(176, 20);
			this.checkBoxInfiniteAlarm.TabIndex = 0;
			this.checkBoxInfiniteAlarm.Text = "&Ring until answered";
			this.toolTip1.SetToolTip(this.checkBoxInfiniteAlarm, "The alarm rings until OK or Cancel is pressed");
			this.checkBoxInfiniteAlarm.CheckedChanged += new System.EventHandler(this.checkBoxInfiniteAlarm_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 44);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Minutes to ring";
			// 
			// numericUpDownAlarmMinutes
			// 
			this.numericUpDownAlarmMinutes.Location = new System.Drawing.Point(120, 40);
			this.numericUpDownAlarmMinutes.Maximum = new decimal(new int[] {120, 0, 0, 0});
			this.numericUpDownAlarmMinutes.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.numericUpDownAlarmMinutes.Name = "numericUpDownAlarmMinutes";
			this.numericUpDownAlarmMinutes.Size = new System.Drawing.Size(64, 20);
			this.numericUpDownAlarmMinutes.TabIndex = 2;
			this.numericUpDownAlarmMinutes.Value = new decimal(new int[] {15, 0, 0, 0});
			this.toolTip1.SetToolTip(this.numericUpDownAlarmMinutes, "How many minutes the alarm rings (1 to 120)");
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.checkBoxShowTooltips);
			this.groupBox3.Controls.Add(this.checkBoxStartMinimized);
			this.groupBox3.Location = new System.Drawing.Point(8, 160);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(192, 64);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Window";
			// 
			// checkBoxShowTooltips
			// 
			this.checkBoxShowTooltips.Location = new System.Drawing.Point(8, 16);
			this.checkBoxShowTooltips.Name = "checkBoxShowTooltips";
			this.checkBoxShowTooltips.Size = new System.Drawing.Size(176, 20);
			this.checkBoxShowTooltips.TabIndex = 0;
			this.checkBoxShowTooltips.Text = "Show &tooltips";
			this.toolTip1.SetToolTip(this.checkBoxShowTooltips, "Show popup tooltips like this one");
			// 
			// checkBoxStartMinimized
			// 
			this.checkBoxStartMinimized.Location = new System.Drawing.Point(8, 38);
			this.checkBoxStartMinimized.Name = "checkBoxStartMinimized";
			this.checkBoxStartMinimized.Size = new System.Drawing.Size(176, 20);
			this.checkBoxStartMinimized.TabIndex = 1;
			this.checkBoxStartMinimized.Text = "Start &minimized";
			this.toolTip1.SetToolTip(this.checkBoxStartMinimized, "Start with only the tray icon showing");
			// 
			// DialogSetOptions
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(208, 272);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogSetOptions";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownAlarmMinutes)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		// the minutes only count when the alarm doesn't ring until answered
		private void checkBoxInfiniteAlarm_CheckedChanged(object sender, System.EventArgs e)
		{
			// This runs on user clicks and also when the constructor checks the box.
			numericUpDownAlarmMinutes.Enabled = !checkBoxInfiniteAlarm.Checked;
		}

		// when the OK button is pressed, we set alarmParams to all values in this dlg
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// This runs while the dialog is still open, before ShowDialog returns OK.
			alarmParams.use24HourFormat = radioButton24Hour.Checked;
			alarmParams.showTooltips = checkBoxShowTooltips.Checked;
			alarmParams.startMinimized = checkBoxStartMinimized.Checked;
			// The minutes are stored even while their box is disabled, so they come back when
			// ring-until-answered is turned off again.
			alarmParams.infiniteAlarm = checkBoxInfiniteAlarm.Checked;
			// The picker keeps whole values from 1 to 120, so the cast keeps them as they are; 15
			// stays 15.
			alarmParams.alarmMinutes = (uint)numericUpDownAlarmMinutes.Value;
		}

	}
}
