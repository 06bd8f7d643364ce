/*
 * Shows a fixed-size Windows Forms dialog with one label for each SIMD instruction set, and each
 * label carries a check or cross icon. The constructor first runs the designer layout, then loads
 * two images into the shared image list. It then queries a single Simd object and picks an image
 * index for each label. The OK button returns DialogResult.OK, and Dispose releases the designer
 * container.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DVDSwarm
{
	/// <summary>
	/// Dialog to display processor-supported SIMD capabilities.
	/// </summary>
	public class SimdDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label3DNow;
		private System.Windows.Forms.Label label3DNowPlus;
		private System.Windows.Forms.Label labelMmx;
		private System.Windows.Forms.Label labelMmxPlus;
		private System.Windows.Forms.Label labelSse;
		private System.Windows.Forms.Label labelSse2;
		private System.Windows.Forms.Label labelSse3;
		private System.Windows.Forms.Label labelSsse3;
		private System.Windows.Forms.Label labelSse41;
		private System.Windows.Forms.Label labelSse42;
		private System.Windows.Forms.Label labelSse4a;
		private System.Windows.Forms.Label labelSse5;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimdDialog"/> class.
        /// </summary>
        public SimdDialog()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();

            // Use the DVD Swarm icon.
            this.Icon = Properties.Resources.App;

			// Display a "Checked" image for supported SIMD instructions, or
			// a "Delete" image for unsupported SIMD instructions.
            imageList1.Images.Add(Properties.Resources.Checked);
            // The order matters: Checked becomes index 0 and Delete becomes index 1, and the
            // ImageIndex values below depend on that.
            imageList1.Images.Add(Properties.Resources.Delete);

			// Set the icons appropriately.
			Simd simd = new Simd();

			// Each label starts at index 1 (unsupported) and switches to 0 only when the matching
			// Simd property is true.
			label3DNow.ImageIndex = 1;
			if(simd.Has3DNow)
				label3DNow.ImageIndex = 0;
			
			label3DNowPlus.ImageIndex = 1;
			if(simd.Has3DNowPlus)
				label3DNowPlus.ImageIndex = 0;
			
			labelMmx.ImageIndex = 1;
			if(simd.HasMmx)
				labelMmx.ImageIndex = 0;
			
			labelMmxPlus.ImageIndex = 1;
			if(simd.HasMmxPlus)
				labelMmxPlus.ImageIndex = 0;
			
			labelSse.ImageIndex = 1;
			if(simd.HasSse)
				labelSse.ImageIndex = 0;
			
			labelSse2.ImageIndex = 1;
			if(simd.HasSse2)
				labelSse2.ImageIndex = 0;
			
			labelSse3.ImageIndex = 1;
			if(simd.HasSse3)
				labelSse3.ImageIndex = 0;
			
			labelSsse3.ImageIndex = 1;
			if(simd.HasSsse3)
				labelSsse3.ImageIndex = 0;
			
			labelSse41.ImageIndex = 1;
			if(simd.HasSse41)
				labelSse41.ImageIndex = 0;
			
			labelSse42.ImageIndex = 1;
			if(simd.HasSse42)
				labelSse42.ImageIndex = 0;
			
			labelSse4a.ImageIndex = 1;
			if(simd.HasSse4a)
				labelSse4a.ImageIndex = 0;
			
			labelSse5.ImageIndex = 1;
			if(simd.HasSse5)
				labelSse5.ImageIndex = 0;

            simd = null;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The container is created in InitializeComponent and owns imageList1 through the
				// ImageList(IContainer) constructor, so disposing it also releases the image list.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Each label's text starts with spaces to leave room for the 16x16 image drawn MiddleLeft
		/// inside the auto-sized label.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label3DNow = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label3DNowPlus = new System.Windows.Forms.Label();
			this.labelMmx = new System.Windows.Forms.Label();
			this.labelMmxPlus = new System.Windows.Forms.Label();
			this.labelSse = new System.Windows.Forms.Label();
			this.labelSse2 = new System.Windows.Forms.Label();
			this.labelSse3 = new System.Windows.Forms.Label();
			this.labelSsse3 = new System.Windows.Forms.Label();
			this.labelSse41 = new System.Windows.Forms.Label();
			this.labelSse42 = new System.Windows.Forms.Label();
			this.labelSse4a = new System.Windows.Forms.Label();
			this.labelSse5 = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label3DNow
			// 
			this.label3DNow.AutoSize = true;
			this.label3DNow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label3DNow.ImageList = this.imageList1;
			this.label3DNow.Location = new System.Drawing.Point(27, 9);
			this.label3DNow.Name = "label3DNow";
			this.label3DNow.Size = new System.Drawing.Size(70, 13);
			this.label3DNow.TabIndex = 0;
			this.label3DNow.Text = "        3DNow!";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
			// 
			// label3DNowPlus
			// 
			this.label3DNowPlus.AutoSize = true;
			this.label3DNowPlus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label3DNowPlus.ImageList = this.imageList1;
			this.label3DNowPlus.Location = new System.Drawing.Point(27, 24);
			this.label3DNowPlus.Name = "label3DNowPlus";
			this.label3DNowPlus.Size = new System.Drawing.Size(76, 13);
			this.label3DNowPlus.TabIndex = 1;
			this.label3DNowPlus.Text = "        3DNow!+";
			// 
			// labelMmx
			// 
			this.labelMmx.AutoSize = true;
			this.labelMmx.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelMmx.ImageList = this.imageList1;
			this.labelMmx.Location = new System.Drawing.Point(27, 39);
			this.labelMmx.Name = "labelMmx";
			this.labelMmx.Size = new System.Drawing.Size(56, 13);
			this.labelMmx.TabIndex = 2;
			this.labelMmx.Text = "        MMX";
			// 
			// labelMmxPlus
			// 
			this.labelMmxPlus.AutoSize = true;
			this.labelMmxPlus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelMmxPlus.ImageList = this.imageList1;
			this.labelMmxPlus.Location = new System.Drawing.Point(27, 54);
			this.labelMmxPlus.Name = "labelMmxPlus";
			this.labelMmxPlus.Size = new System.Drawing.Size(62, 13);
			this.labelMmxPlus.TabIndex = 3;
			this.labelMmxPlus.Text = "        MMX+";
			// 
			// labelSse
			// 
			this.labelSse.AutoSize = true;
			this.labelSse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelSse.ImageList = this.imageList1;
			this.labelSse.Location = new System.Drawing.Point(27, 69);
			this.labelSse.Name = "labelSse";
			this.labelSse.Size = new System.Drawing.Size(52, 13);
			this.labelSse.TabIndex = 4;
			this.labelSse.Text = "        SSE";
			// 
			// labelSse2
			// 
			this.labelSse2.AutoSize = true;
			this.labelSse2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelSse2.ImageList = this.imageList1;
			this.labelSse2.Location = new System.Drawing.Point(27, 84);
			this.labelSse2.Name = "labelSse2";
			this.labelSse2.Size = new System.Drawing.Size(58, 13);
			this.labelSse2.TabIndex = 5;
			this.labelSse2.Text = "        SSE2";
			// 
			// labelSse3
			// 
			this.labelSse3.AutoSize = true;
			this.labelSse3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelSse3.ImageList = this.imageList1;
			this.labelSse3.Location = new System.Drawing.Point(136, 9);
			this.labelSse3.Name = "labelSse3";
			this.labelSse3.Size = new System.Drawing.Size(58, 13);
			this.labelSse3.TabIndex = 6;
			this.labelSse3.Text = "        SSE3";
			// 
			// labelSsse3
			// 
			this.labelSsse3.AutoSize = true;
			this.labelSsse3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelSsse3.ImageList = this.imageList1;
			this.labelSsse3.Location = new System.Drawing.Point(136, 24);
			this.labelSsse3.Name = "labelSsse3";
			this.labelSsse3.Size = new System.Drawing.Size(65, 13);
			this.labelSsse3.TabIndex = 7;
			this.labelSsse3.Text = "        SSSE3";
			// 
			// labelSse41
			// 
			this.labelSse41.AutoSize = true;
			this.labelSse41.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelSse41.ImageList = this.imageList1;
			this.labelSse41.Location = new System.Drawing.Point(136, 39);
			this.labelSse41.Name = "labelSse41";
			this.labelSse41.Size = new System.Drawing.Size(67, 13);
			this.labelSse41.TabIndex = 8;
			this.labelSse41.Text = "        SSE4.1";
			// 
			// labelSse42
			// 
			this.labelSse42.AutoSize = true;
			this.labelSse42.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelSse42.ImageList = this.imageList1;
			this.labelSse42.Location = new System.Drawing.Point(136, 54);
			this.labelSse42.Name = "labelSse42";
			this.labelSse42.Size = new System.Drawing.Size(67, 13);
			this.labelSse42.TabIndex = 9;
			this.labelSse42.Text = "        SSE4.2";
			// 
			// labelSse4a
			// 
			this.labelSse4a.AutoSize = true;
			this.labelSse4a.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelSse4a.ImageList = this.imageList1;
			this.labelSse4a.Location = new System.Drawing.Point(136, 69);
			this.labelSse4a.Name = "labelSse4a";
			this.labelSse4a.Size = new System.Drawing.Size(64, 13);
			this.labelSse4a.TabIndex = 10;
			this.labelSse4a.Text = "        SSE4a";
			// 
			// labelSse5
			// 
			this.labelSse5.AutoSize = true;
			this.labelSse5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelSse5.ImageList = this.imageList1;
			this.labelSse5.Location = new System.Drawing.Point(136, 84);
			this.labelSse5.Name = "labelSse5";
			this.labelSse5.Size = new System.Drawing.Size(58, 13);
			this.labelSse5.TabIndex = 11;
			this.labelSse5.Text = "        SSE5";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(77, 121);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 12;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// SimdDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(229, 149);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelSse5);
			this.Controls.Add(this.labelSse4a);
			this.Controls.Add(this.labelSse42);
			this.Controls.Add(this.labelSse41);
			this.Controls.Add(this.labelSsse3);
			this.Controls.Add(this.labelSse3);
			this.Controls.Add(this.labelSse2);
			this.Controls.Add(this.labelSse);
			this.Controls.Add(this.labelMmxPlus);
			this.Controls.Add(this.labelMmx);
			this.Controls.Add(this.label3DNowPlus);
			this.Controls.Add(this.label3DNow);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SimdDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SIMD";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
