using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace ConvenientClock
{
	// this dialog is shown when the alarm rings; it runs the alarm tasks while it is open
	public class DialogAlarm : System.Windows.Forms.Form
	{
		// plays the sound file while the dialog is open, null without a sound alarm
		private BassPlayer bassPlayer = null;

		private Button buttonOK;
		private Button buttonCancel;
		private Label labelMessage;
		private ToolTip toolTip1;
		private Timer timerAlarmLength;

		// the IContainer for the form
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// The tasks start here, so an error (a sound file that cannot be played, a program that
		/// cannot be started) reaches the caller, FormMain.TimerTick, before the dialog is shown.
		/// Whatever was started by then is stopped again first.
		/// </summary>
		public DialogAlarm( AlarmParams alarmParams )
			:	base()
		{
			InitializeComponent();

			labelMessage.Text = alarmParams.alarmMessage;

			// show/hide tooltips
			toolTip1.Active = alarmParams.showTooltips;

			// unless the alarm rings until the user answers, it ends by itself after alarmMinutes
			timerAlarmLength.Interval = (int)alarmParams.alarmMinutes * 60 * 1000;
			timerAlarmLength.Enabled = !alarmParams.infiniteAlarm;

			try
			{
				if ( alarmParams.useSoundAlarm )
				{
					bassPlayer = new BassPlayer( 44100 );
					bassPlayer.openStream( alarmParams.soundPath );
					bassPlayer.playStream();
				}

				if ( alarmParams.useRunProgram )
					Process.Start( alarmParams.programPath, alarmParams.programArgs );

				if ( alarmParams.useBeep )
					Beeper.startBeeping();
			}
			catch
			{
				stopAlarm();
				throw;
			}
		}

		/// <summary>
		/// This disposes the designer-created components, including the timer.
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
			this.labelMessage = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.timerAlarmLength = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(8, 72);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(128, 32);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "&OK";
			this.toolTip1.SetToolTip(this.buttonOK, "Stop the alarm and keep it enabled");
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(152, 72);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(128, 32);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "&Cancel";
			this.toolTip1.SetToolTip(this.buttonCancel, "Stop the alarm and disable it");
			// 
			// labelMessage
			// 
			this.labelMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMessage.Location = new System.Drawing.Point(8, 8);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(272, 56);
			this.labelMessage.TabIndex = 2;
			this.labelMessage.Text = "Good morning!";
			this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.labelMessage, "The alarm message");
			// 
			// timerAlarmLength
			// 
			this.timerAlarmLength.Tick += new System.EventHandler(this.timerAlarmLength_Tick);
			// 
			// DialogAlarm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(288, 112);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogAlarm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Alarm";
			this.Closed += new System.EventHandler(this.DialogAlarm_Closed);
			this.ResumeLayout(false);

		}
		#endregion


		// the alarm has rung for alarmMinutes: it ends as if OK was pressed
		private void timerAlarmLength_Tick(object sender, System.EventArgs e)
		{
			timerAlarmLength.Stop();
			this.DialogResult = DialogResult.OK;
		}

		// however the dialog closes, beeping and sound stop
		private void DialogAlarm_Closed(object sender, System.EventArgs e)
		{
			stopAlarm();
		}

		/// <summary>
		/// Stops the beeping and frees the sound; a second call does nothing.
		/// </summary>
		private void stopAlarm()
		{
			timerAlarmLength.Stop();
			Beeper.stopBeeping();
			if ( bassPlayer != null )
			{
				bassPlayer.Dispose();
				bassPlayer = null;
			}
		}

	}
}
