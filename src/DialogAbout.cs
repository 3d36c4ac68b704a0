/*
 * Shows a fixed-size dialog that names the program and its version. Both are read from the
 * assembly that contains DialogAbout, and they replace the designer's default label texts once the
 * controls exist. Its only button ends the dialog with OK, whether it is clicked or Enter or Esc
 * is pressed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;


namespace ConvenientClock
{
	// this dialog names the program and its version
	public class DialogAbout : System.Windows.Forms.Form
	{
		private Button buttonOK;
		private Label labelName;
		private Label labelVersion;

		// the IContainer for the form
		private System.ComponentModel.IContainer components = null;


		/// <summary>
		/// The name and the version are those of the program's assembly.
		/// </summary>
		public DialogAbout()
			:	base()
		{
			// The labels are created here, so their Text can only be set after this call.
			InitializeComponent();

			AssemblyName assemblyName = typeof(DialogAbout).Assembly.GetName();
			labelName.Text = assemblyName.Name;
			labelVersion.Text = "Version " + assemblyName.Version;
		}

		/// <summary>
		/// Clean up any resources being used.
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
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(56, 64);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 32);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "&OK";
			// 
			// labelName
			// 
			this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelName.Location = new System.Drawing.Point(8, 8);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(184, 24);
			this.labelName.TabIndex = 1;
			this.labelName.Text = "ConvenientClock";
			this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(8, 36);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(184, 16);
			this.labelVersion.TabIndex = 2;
			this.labelVersion.Text = "Version";
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DialogAbout
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(200, 104);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About Convenient Clock";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
