namespace RalnoNix
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menu_File;
        private System.Windows.Forms.ToolStripMenuItem menu_Open;
        private System.Windows.Forms.ToolStripMenuItem menu_Save;
        private System.Windows.Forms.ToolStripMenuItem menu_Exit;
        private System.Windows.Forms.ToolStripMenuItem menu_Radio;
        private System.Windows.Forms.ToolStripMenuItem menu_Read;
        private System.Windows.Forms.ToolStripMenuItem menu_Write;
        private System.Windows.Forms.ToolStripMenuItem menu_TuneFile;
        private System.Windows.Forms.ToolStripMenuItem menu_Language;
        private System.Windows.Forms.ToolStripMenuItem menu_English;
        private System.Windows.Forms.ToolStripMenuItem menu_Chinese;
        private System.Windows.Forms.ToolStripMenuItem menu_ChineseTW;
        private System.Windows.Forms.Panel panel_Port;
        private System.Windows.Forms.Label lab_Port;
        private System.Windows.Forms.ComboBox cBox_Port;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.DataGridView dgv_Channel;
        private System.Windows.Forms.PropertyGrid pGrid_SysFunc;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openTuneDialog;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menu_File = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Radio = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Read = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Write = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_TuneFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Language = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_English = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_Chinese = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_ChineseTW = new System.Windows.Forms.ToolStripMenuItem();
            this.panel_Port = new System.Windows.Forms.Panel();
            this.lab_Port = new System.Windows.Forms.Label();
            this.cBox_Port = new System.Windows.Forms.ComboBox();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.dgv_Channel = new System.Windows.Forms.DataGridView();
            this.pGrid_SysFunc = new System.Windows.Forms.PropertyGrid();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openTuneDialog = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip.SuspendLayout();
            this.panel_Port.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Channel)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_File,
            this.menu_Radio,
            this.menu_Language});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(984, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // menu_File
            // 
            this.menu_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_Open,
            this.menu_Save,
            this.menu_Exit});
            this.menu_File.Name = "menu_File";
            this.menu_Open.Name = "menu_Open";
            this.menu_Open.Click += new System.EventHandler(this.menu_Open_Click);
            this.menu_Save.Name = "menu_Save";
            this.menu_Save.Click += new System.EventHandler(this.menu_Save_Click);
            this.menu_Exit.Name = "menu_Exit";
            this.menu_Exit.Click += new System.EventHandler(this.menu_Exit_Click);
            // 
            // menu_Radio
            // 
            this.menu_Radio.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_Read,
            this.menu_Write,
            this.menu_TuneFile});
            this.menu_Radio.Name = "menu_Radio";
            this.menu_Read.Name = "menu_Read";
            this.menu_Read.Click += new System.EventHandler(this.menu_Read_Click);
            this.menu_Write.Name = "menu_Write";
            this.menu_Write.Click += new System.EventHandler(this.menu_Write_Click);
            this.menu_TuneFile.Name = "menu_TuneFile";
            this.menu_TuneFile.Click += new System.EventHandler(this.menu_TuneFile_Click);
            // 
            // menu_Language
            // 
            this.menu_Language.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_English,
            this.menu_Chinese,
            this.menu_ChineseTW});
            this.menu_Language.Name = "menu_Language";
            this.menu_English.Name = "menu_English";
            this.menu_English.Text = "English";
            this.menu_English.Click += new System.EventHandler(this.menu_English_Click);
            this.menu_Chinese.Name = "menu_Chinese";
            this.menu_Chinese.Text = "简体中文";
            this.menu_Chinese.Click += new System.EventHandler(this.menu_Chinese_Click);
            this.menu_ChineseTW.Name = "menu_ChineseTW";
            this.menu_ChineseTW.Text = "繁體中文";
            this.menu_ChineseTW.Click += new System.EventHandler(this.menu_ChineseTW_Click);
            // 
            // panel_Port
            // 
            this.panel_Port.Controls.Add(this.cBox_Port);
            this.panel_Port.Controls.Add(this.lab_Port);
            this.panel_Port.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_Port.Location = new System.Drawing.Point(0, 24);
            this.panel_Port.Name = "panel_Port";
            this.panel_Port.Size = new System.Drawing.Size(984, 32);
            this.panel_Port.TabIndex = 1;
            // 
            // lab_Port
            // 
            this.lab_Port.AutoSize = true;
            this.lab_Port.Location = new System.Drawing.Point(12, 9);
            this.lab_Port.Name = "lab_Port";
            this.lab_Port.TabIndex = 0;
            // 
            // cBox_Port
            // 
            this.cBox_Port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cBox_Port.Location = new System.Drawing.Point(80, 5);
            this.cBox_Port.Name = "cBox_Port";
            this.cBox_Port.Size = new System.Drawing.Size(240, 20);
            this.cBox_Port.TabIndex = 1;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 56);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.dgv_Channel);
            this.splitContainer.Panel2.Controls.Add(this.pGrid_SysFunc);
            this.splitContainer.Size = new System.Drawing.Size(984, 585);
            this.splitContainer.SplitterDistance = 700;
            this.splitContainer.TabIndex = 2;
            // 
            // dgv_Channel
            // 
            this.dgv_Channel.AllowUserToAddRows = false;
            this.dgv_Channel.AllowUserToDeleteRows = false;
            this.dgv_Channel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Channel.Name = "dgv_Channel";
            this.dgv_Channel.RowHeadersVisible = false;
            this.dgv_Channel.TabIndex = 0;
            // 
            // pGrid_SysFunc
            // 
            this.pGrid_SysFunc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pGrid_SysFunc.Name = "pGrid_SysFunc";
            this.pGrid_SysFunc.TabIndex = 0;
            // 
            // openFileDialog, saveFileDialog, openTuneDialog
            // 
            this.openFileDialog.Filter = "XML|*.xml|*.*|*.*";
            this.saveFileDialog.Filter = "XML|*.xml|*.*|*.*";
            this.saveFileDialog.DefaultExt = "xml";
            this.openTuneDialog.Filter = "*.*|*.*";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 641);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.panel_Port);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.panel_Port.ResumeLayout(false);
            this.panel_Port.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Channel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
