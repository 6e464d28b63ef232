using System.Diagnostics;

namespace App.Diagnostics
{
    partial class ButtonMenu
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.secondaryButton10 = new System.Windows.Forms.Button();
            this.secondaryButton9 = new System.Windows.Forms.Button();
            this.secondaryButton8 = new System.Windows.Forms.Button();
            this.secondaryButton7 = new System.Windows.Forms.Button();
            this.secondaryButton6 = new System.Windows.Forms.Button();
            this.secondaryButton5 = new System.Windows.Forms.Button();
            this.secondaryButton4 = new System.Windows.Forms.Button();
            this.secondaryButton3 = new System.Windows.Forms.Button();
            this.secondaryButton2 = new System.Windows.Forms.Button();
            this.secondaryButton1 = new System.Windows.Forms.Button();
            this.primaryButton5 = new System.Windows.Forms.Button();
            this.primaryButton4 = new System.Windows.Forms.Button();
            this.primaryButton3 = new System.Windows.Forms.Button();
            this.primaryButton2 = new System.Windows.Forms.Button();
            this.primaryButton1 = new System.Windows.Forms.Button();
            this.buttonTable = new System.Windows.Forms.TableLayoutPanel();
            this.buttonTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // secondaryButton10
            // 
            this.secondaryButton10.AutoSize = true;
            this.secondaryButton10.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.secondaryButton10.Dock = System.Windows.Forms.DockStyle.Top;
            this.secondaryButton10.FlatAppearance.BorderSize = 0;
            this.secondaryButton10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondaryButton10.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondaryButton10.Location = new System.Drawing.Point(0, 243);
            this.secondaryButton10.Margin = new System.Windows.Forms.Padding(0);
            this.secondaryButton10.Name = StringTable.ncf();
            this.secondaryButton10.Size = new System.Drawing.Size(200, 27);
            this.secondaryButton10.TabIndex = 10;
            this.secondaryButton10.Text = StringTable.ncg();
            this.secondaryButton10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondaryButton10.UseVisualStyleBackColor = true;
            this.secondaryButton10.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // secondaryButton9
            // 
            this.secondaryButton9.AutoSize = true;
            this.secondaryButton9.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.secondaryButton9.Dock = System.Windows.Forms.DockStyle.Top;
            this.secondaryButton9.FlatAppearance.BorderSize = 0;
            this.secondaryButton9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondaryButton9.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondaryButton9.Location = new System.Drawing.Point(0, 216);
            this.secondaryButton9.Margin = new System.Windows.Forms.Padding(0);
            this.secondaryButton9.Name = StringTable.nch();
            this.secondaryButton9.Size = new System.Drawing.Size(200, 27);
            this.secondaryButton9.TabIndex = 9;
            this.secondaryButton9.Text = StringTable.nci();
            this.secondaryButton9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondaryButton9.UseVisualStyleBackColor = true;
            this.secondaryButton9.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // secondaryButton8
            // 
            this.secondaryButton8.AutoSize = true;
            this.secondaryButton8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.secondaryButton8.Dock = System.Windows.Forms.DockStyle.Top;
            this.secondaryButton8.FlatAppearance.BorderSize = 0;
            this.secondaryButton8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondaryButton8.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondaryButton8.Location = new System.Drawing.Point(0, 189);
            this.secondaryButton8.Margin = new System.Windows.Forms.Padding(0);
            this.secondaryButton8.Name = StringTable.ncj();
            this.secondaryButton8.Size = new System.Drawing.Size(200, 27);
            this.secondaryButton8.TabIndex = 8;
            this.secondaryButton8.Text = StringTable.nck();
            this.secondaryButton8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondaryButton8.UseVisualStyleBackColor = true;
            this.secondaryButton8.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // secondaryButton7
            // 
            this.secondaryButton7.AutoSize = true;
            this.secondaryButton7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.secondaryButton7.Dock = System.Windows.Forms.DockStyle.Top;
            this.secondaryButton7.FlatAppearance.BorderSize = 0;
            this.secondaryButton7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondaryButton7.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondaryButton7.Location = new System.Drawing.Point(0, 162);
            this.secondaryButton7.Margin = new System.Windows.Forms.Padding(0);
            this.secondaryButton7.Name = StringTable.ncl();
            this.secondaryButton7.Size = new System.Drawing.Size(200, 27);
            this.secondaryButton7.TabIndex = 7;
            this.secondaryButton7.Text = StringTable.ncm();
            this.secondaryButton7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondaryButton7.UseVisualStyleBackColor = true;
            this.secondaryButton7.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // secondaryButton6
            // 
            this.secondaryButton6.AutoSize = true;
            this.secondaryButton6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.secondaryButton6.Dock = System.Windows.Forms.DockStyle.Top;
            this.secondaryButton6.FlatAppearance.BorderSize = 0;
            this.secondaryButton6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondaryButton6.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondaryButton6.Location = new System.Drawing.Point(0, 135);
            this.secondaryButton6.Margin = new System.Windows.Forms.Padding(0);
            this.secondaryButton6.Name = StringTable.ncn();
            this.secondaryButton6.Size = new System.Drawing.Size(200, 27);
            this.secondaryButton6.TabIndex = 6;
            this.secondaryButton6.Text = StringTable.nco();
            this.secondaryButton6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondaryButton6.UseVisualStyleBackColor = true;
            this.secondaryButton6.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // secondaryButton5
            // 
            this.secondaryButton5.AutoSize = true;
            this.secondaryButton5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.secondaryButton5.Dock = System.Windows.Forms.DockStyle.Top;
            this.secondaryButton5.FlatAppearance.BorderSize = 0;
            this.secondaryButton5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondaryButton5.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondaryButton5.Location = new System.Drawing.Point(0, 108);
            this.secondaryButton5.Margin = new System.Windows.Forms.Padding(0);
            this.secondaryButton5.Name = StringTable.ncp();
            this.secondaryButton5.Size = new System.Drawing.Size(200, 27);
            this.secondaryButton5.TabIndex = 5;
            this.secondaryButton5.Text = StringTable.ncq();
            this.secondaryButton5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondaryButton5.UseVisualStyleBackColor = true;
            this.secondaryButton5.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // secondaryButton4
            // 
            this.secondaryButton4.AutoSize = true;
            this.secondaryButton4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.secondaryButton4.Dock = System.Windows.Forms.DockStyle.Top;
            this.secondaryButton4.FlatAppearance.BorderSize = 0;
            this.secondaryButton4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondaryButton4.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondaryButton4.Location = new System.Drawing.Point(0, 81);
            this.secondaryButton4.Margin = new System.Windows.Forms.Padding(0);
            this.secondaryButton4.Name = StringTable.ncr();
            this.secondaryButton4.Size = new System.Drawing.Size(200, 27);
            this.secondaryButton4.TabIndex = 4;
            this.secondaryButton4.Text = StringTable.ncs();
            this.secondaryButton4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondaryButton4.UseVisualStyleBackColor = true;
            this.secondaryButton4.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // secondaryButton3
            // 
            this.secondaryButton3.AutoSize = true;
            this.secondaryButton3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.secondaryButton3.Dock = System.Windows.Forms.DockStyle.Top;
            this.secondaryButton3.FlatAppearance.BorderSize = 0;
            this.secondaryButton3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondaryButton3.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondaryButton3.Location = new System.Drawing.Point(0, 54);
            this.secondaryButton3.Margin = new System.Windows.Forms.Padding(0);
            this.secondaryButton3.Name = StringTable.nct();
            this.secondaryButton3.Size = new System.Drawing.Size(200, 27);
            this.secondaryButton3.TabIndex = 3;
            this.secondaryButton3.Text = StringTable.ncu();
            this.secondaryButton3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondaryButton3.UseVisualStyleBackColor = true;
            this.secondaryButton3.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // secondaryButton2
            // 
            this.secondaryButton2.AutoSize = true;
            this.secondaryButton2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.secondaryButton2.Dock = System.Windows.Forms.DockStyle.Top;
            this.secondaryButton2.FlatAppearance.BorderSize = 0;
            this.secondaryButton2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondaryButton2.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondaryButton2.Location = new System.Drawing.Point(0, 27);
            this.secondaryButton2.Margin = new System.Windows.Forms.Padding(0);
            this.secondaryButton2.Name = StringTable.ncv();
            this.secondaryButton2.Size = new System.Drawing.Size(200, 27);
            this.secondaryButton2.TabIndex = 2;
            this.secondaryButton2.Text = StringTable.ncw();
            this.secondaryButton2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondaryButton2.UseVisualStyleBackColor = true;
            this.secondaryButton2.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // secondaryButton1
            // 
            this.secondaryButton1.AutoSize = true;
            this.secondaryButton1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.secondaryButton1.Dock = System.Windows.Forms.DockStyle.Top;
            this.secondaryButton1.FlatAppearance.BorderSize = 0;
            this.secondaryButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondaryButton1.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secondaryButton1.Location = new System.Drawing.Point(0, 0);
            this.secondaryButton1.Margin = new System.Windows.Forms.Padding(0);
            this.secondaryButton1.Name = StringTable.ncx();
            this.secondaryButton1.Size = new System.Drawing.Size(200, 27);
            this.secondaryButton1.TabIndex = 1;
            this.secondaryButton1.Text = StringTable.ncy();
            this.secondaryButton1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.secondaryButton1.UseVisualStyleBackColor = true;
            this.secondaryButton1.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // primaryButton5
            // 
            this.primaryButton5.AutoSize = true;
            this.primaryButton5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.primaryButton5.Dock = System.Windows.Forms.DockStyle.Top;
            this.primaryButton5.FlatAppearance.BorderSize = 0;
            this.primaryButton5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.primaryButton5.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.primaryButton5.Location = new System.Drawing.Point(0, 553);
            this.primaryButton5.Margin = new System.Windows.Forms.Padding(0);
            this.primaryButton5.Name = StringTable.ncz();
            this.primaryButton5.Size = new System.Drawing.Size(200, 27);
            this.primaryButton5.TabIndex = 4;
            this.primaryButton5.Text = StringTable.nda();
            this.primaryButton5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.primaryButton5.UseVisualStyleBackColor = true;
            this.primaryButton5.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // primaryButton4
            // 
            this.primaryButton4.AutoSize = true;
            this.primaryButton4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.primaryButton4.Dock = System.Windows.Forms.DockStyle.Top;
            this.primaryButton4.FlatAppearance.BorderSize = 0;
            this.primaryButton4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.primaryButton4.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.primaryButton4.Location = new System.Drawing.Point(0, 526);
            this.primaryButton4.Margin = new System.Windows.Forms.Padding(0);
            this.primaryButton4.Name = StringTable.ndb();
            this.primaryButton4.Size = new System.Drawing.Size(200, 27);
            this.primaryButton4.TabIndex = 3;
            this.primaryButton4.Text = StringTable.ndc();
            this.primaryButton4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.primaryButton4.UseVisualStyleBackColor = true;
            this.primaryButton4.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // primaryButton3
            // 
            this.primaryButton3.AutoSize = true;
            this.primaryButton3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.primaryButton3.Dock = System.Windows.Forms.DockStyle.Top;
            this.primaryButton3.FlatAppearance.BorderSize = 0;
            this.primaryButton3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.primaryButton3.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.primaryButton3.Location = new System.Drawing.Point(0, 499);
            this.primaryButton3.Margin = new System.Windows.Forms.Padding(0);
            this.primaryButton3.Name = StringTable.ndd();
            this.primaryButton3.Size = new System.Drawing.Size(200, 27);
            this.primaryButton3.TabIndex = 2;
            this.primaryButton3.Text = StringTable.nde();
            this.primaryButton3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.primaryButton3.UseVisualStyleBackColor = true;
            this.primaryButton3.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // primaryButton2
            // 
            this.primaryButton2.AutoSize = true;
            this.primaryButton2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.primaryButton2.Dock = System.Windows.Forms.DockStyle.Top;
            this.primaryButton2.FlatAppearance.BorderSize = 0;
            this.primaryButton2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.primaryButton2.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.primaryButton2.Location = new System.Drawing.Point(0, 472);
            this.primaryButton2.Margin = new System.Windows.Forms.Padding(0);
            this.primaryButton2.Name = StringTable.ndf();
            this.primaryButton2.Size = new System.Drawing.Size(200, 27);
            this.primaryButton2.TabIndex = 1;
            this.primaryButton2.Text = StringTable.ndg();
            this.primaryButton2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.primaryButton2.UseVisualStyleBackColor = true;
            this.primaryButton2.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // primaryButton1
            // 
            this.primaryButton1.AutoSize = true;
            this.primaryButton1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.primaryButton1.Dock = System.Windows.Forms.DockStyle.Top;
            this.primaryButton1.FlatAppearance.BorderSize = 0;
            this.primaryButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.primaryButton1.Font = new System.Drawing.Font(StringTable.CachedText102(), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.primaryButton1.Location = new System.Drawing.Point(0, 445);
            this.primaryButton1.Margin = new System.Windows.Forms.Padding(0);
            this.primaryButton1.Name = StringTable.ndh();
            this.primaryButton1.Size = new System.Drawing.Size(200, 27);
            this.primaryButton1.TabIndex = 0;
            this.primaryButton1.Text = StringTable.ndi();
            this.primaryButton1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.primaryButton1.UseVisualStyleBackColor = true;
            this.primaryButton1.Click += new System.EventHandler(this.MenuButton_Click);
            // 
            // buttonTable
            // 
            this.buttonTable.AutoSize = true;
            this.buttonTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonTable.ColumnCount = 1;
            this.buttonTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.buttonTable.Controls.Add(this.primaryButton5, 0, 15);
            this.buttonTable.Controls.Add(this.secondaryButton10, 0, 9);
            this.buttonTable.Controls.Add(this.primaryButton4, 0, 14);
            this.buttonTable.Controls.Add(this.secondaryButton1, 0, 0);
            this.buttonTable.Controls.Add(this.primaryButton3, 0, 13);
            this.buttonTable.Controls.Add(this.secondaryButton9, 0, 8);
            this.buttonTable.Controls.Add(this.primaryButton2, 0, 12);
            this.buttonTable.Controls.Add(this.secondaryButton2, 0, 1);
            this.buttonTable.Controls.Add(this.primaryButton1, 0, 11);
            this.buttonTable.Controls.Add(this.secondaryButton8, 0, 7);
            this.buttonTable.Controls.Add(this.secondaryButton3, 0, 2);
            this.buttonTable.Controls.Add(this.secondaryButton7, 0, 6);
            this.buttonTable.Controls.Add(this.secondaryButton4, 0, 3);
            this.buttonTable.Controls.Add(this.secondaryButton6, 0, 5);
            this.buttonTable.Controls.Add(this.secondaryButton5, 0, 4);
            this.buttonTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonTable.Location = new System.Drawing.Point(0, 0);
            this.buttonTable.Name = StringTable.ncd();
            this.buttonTable.RowCount = 17;
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.buttonTable.Size = new System.Drawing.Size(200, 590);
            this.buttonTable.TabIndex = 1;
            // 
            // ButtonMenu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.buttonTable);
            this.MinimumSize = new System.Drawing.Size(200, 400);
            this.Name = StringTable.ndj();
            this.Size = new System.Drawing.Size(200, 590);
            this.VisibleChanged += new System.EventHandler(this.ButtonMenu_VisibleChanged);
            this.buttonTable.ResumeLayout(false);
            this.buttonTable.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button primaryButton1;
        private System.Windows.Forms.Button primaryButton5;
        private System.Windows.Forms.Button primaryButton4;
        private System.Windows.Forms.Button primaryButton3;
        private System.Windows.Forms.Button primaryButton2;
        private System.Windows.Forms.Button secondaryButton10;
        private System.Windows.Forms.Button secondaryButton9;
        private System.Windows.Forms.Button secondaryButton8;
        private System.Windows.Forms.Button secondaryButton7;
        private System.Windows.Forms.Button secondaryButton6;
        private System.Windows.Forms.Button secondaryButton5;
        private System.Windows.Forms.Button secondaryButton4;
        private System.Windows.Forms.Button secondaryButton3;
        private System.Windows.Forms.Button secondaryButton2;
        private System.Windows.Forms.Button secondaryButton1;
        private System.Windows.Forms.TableLayoutPanel buttonTable;
    }
}
