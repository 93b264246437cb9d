namespace VMRClient_V2
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ribbonButton9 = new mRibbon.RibbonButton();
            this.ribbonButton7 = new mRibbon.RibbonButton();
            this.ribbonButton6 = new mRibbon.RibbonButton();
            this.ribbonButton5 = new mRibbon.RibbonButton();
            this.ribbonButton3 = new mRibbon.RibbonButton();
            this.ribbonButton2 = new mRibbon.RibbonButton();
            this.label1 = new System.Windows.Forms.Label();
            this.panelAddData = new mRibbon.RibbonButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.c1Ribbon1 = new C1.Win.C1Ribbon.C1Ribbon();
            this.ribbonApplicationMenu1 = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.ribbonButton13 = new C1.Win.C1Ribbon.RibbonButton();
            this.AddData = new C1.Win.C1Ribbon.RibbonButton();
            this.ManageData = new C1.Win.C1Ribbon.RibbonButton();
            this.ReviewCat = new C1.Win.C1Ribbon.RibbonButton();
            this.ExportData1 = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.ExcelFormat2 = new C1.Win.C1Ribbon.RibbonButton();
            this.XMLFormat2 = new C1.Win.C1Ribbon.RibbonButton();
            this.SendData1 = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.SendExcel = new C1.Win.C1Ribbon.RibbonButton();
            this.XMLFormat = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton12 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton15 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
            this.ribbonTab1 = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup1 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButton1 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton4 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup3 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButton8 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton10 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton11 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonTab2 = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup2 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButton14 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup4 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButton16 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton19 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton17 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButton18 = new C1.Win.C1Ribbon.RibbonButton();
            this.c1StatusBar1 = new C1.Win.C1Ribbon.C1StatusBar();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.ribbonButton9);
            this.panel2.Controls.Add(this.ribbonButton7);
            this.panel2.Controls.Add(this.ribbonButton6);
            this.panel2.Controls.Add(this.ribbonButton5);
            this.panel2.Controls.Add(this.ribbonButton3);
            this.panel2.Controls.Add(this.ribbonButton2);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.panelAddData);
            this.panel2.Location = new System.Drawing.Point(4, 146);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(169, 424);
            this.panel2.TabIndex = 4;
            // 
            // ribbonButton9
            // 
            this.ribbonButton9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ribbonButton9.IsFlat = true;
            this.ribbonButton9.IsPressed = true;
            this.ribbonButton9.Location = new System.Drawing.Point(3, 24);
            this.ribbonButton9.Margin = new System.Windows.Forms.Padding(1);
            this.ribbonButton9.Name = "ribbonButton9";
            this.ribbonButton9.Padding = new System.Windows.Forms.Padding(2);
            this.ribbonButton9.Size = new System.Drawing.Size(163, 23);
            this.ribbonButton9.TabIndex = 7;
            this.ribbonButton9.Text = "Main Menu";
            this.ribbonButton9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ribbonButton9.Click += new System.EventHandler(this.ribbonButton9_Click);
            // 
            // ribbonButton7
            // 
            this.ribbonButton7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ribbonButton7.IsFlat = true;
            this.ribbonButton7.IsPressed = false;
            this.ribbonButton7.Location = new System.Drawing.Point(3, 124);
            this.ribbonButton7.Margin = new System.Windows.Forms.Padding(1);
            this.ribbonButton7.Name = "ribbonButton7";
            this.ribbonButton7.Padding = new System.Windows.Forms.Padding(2);
            this.ribbonButton7.Size = new System.Drawing.Size(163, 23);
            this.ribbonButton7.TabIndex = 6;
            this.ribbonButton7.Text = "Export Catalogued";
            this.ribbonButton7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ribbonButton7.Click += new System.EventHandler(this.ribbonButton7_Click);
            // 
            // ribbonButton6
            // 
            this.ribbonButton6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ribbonButton6.IsFlat = true;
            this.ribbonButton6.IsPressed = false;
            this.ribbonButton6.Location = new System.Drawing.Point(3, 149);
            this.ribbonButton6.Margin = new System.Windows.Forms.Padding(1);
            this.ribbonButton6.Name = "ribbonButton6";
            this.ribbonButton6.Padding = new System.Windows.Forms.Padding(2);
            this.ribbonButton6.Size = new System.Drawing.Size(163, 23);
            this.ribbonButton6.TabIndex = 5;
            this.ribbonButton6.Text = "Send Catalogued";
            this.ribbonButton6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ribbonButton6.Click += new System.EventHandler(this.ribbonButton6_Click_1);
            // 
            // ribbonButton5
            // 
            this.ribbonButton5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ribbonButton5.IsFlat = true;
            this.ribbonButton5.IsPressed = false;
            this.ribbonButton5.Location = new System.Drawing.Point(3, 174);
            this.ribbonButton5.Margin = new System.Windows.Forms.Padding(1);
            this.ribbonButton5.Name = "ribbonButton5";
            this.ribbonButton5.Padding = new System.Windows.Forms.Padding(2);
            this.ribbonButton5.Size = new System.Drawing.Size(163, 23);
            this.ribbonButton5.TabIndex = 4;
            this.ribbonButton5.Text = "Search";
            this.ribbonButton5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ribbonButton5.Click += new System.EventHandler(this.ribbonButton5_Click);
            // 
            // ribbonButton3
            // 
            this.ribbonButton3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ribbonButton3.IsFlat = true;
            this.ribbonButton3.IsPressed = false;
            this.ribbonButton3.Location = new System.Drawing.Point(3, 99);
            this.ribbonButton3.Margin = new System.Windows.Forms.Padding(1);
            this.ribbonButton3.Name = "ribbonButton3";
            this.ribbonButton3.Padding = new System.Windows.Forms.Padding(2);
            this.ribbonButton3.Size = new System.Drawing.Size(163, 23);
            this.ribbonButton3.TabIndex = 2;
            this.ribbonButton3.Text = "Review Catalogued";
            this.ribbonButton3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ribbonButton3.Click += new System.EventHandler(this.ribbonButton3_Click);
            // 
            // ribbonButton2
            // 
            this.ribbonButton2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ribbonButton2.IsFlat = true;
            this.ribbonButton2.IsPressed = false;
            this.ribbonButton2.Location = new System.Drawing.Point(3, 74);
            this.ribbonButton2.Margin = new System.Windows.Forms.Padding(1);
            this.ribbonButton2.Name = "ribbonButton2";
            this.ribbonButton2.Padding = new System.Windows.Forms.Padding(2);
            this.ribbonButton2.Size = new System.Drawing.Size(163, 23);
            this.ribbonButton2.TabIndex = 1;
            this.ribbonButton2.Text = "Manage Batch";
            this.ribbonButton2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ribbonButton2.Click += new System.EventHandler(this.ribbonButton2_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Gainsboro;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(169, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Navigation Menu";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelAddData
            // 
            this.panelAddData.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panelAddData.IsFlat = true;
            this.panelAddData.IsPressed = false;
            this.panelAddData.Location = new System.Drawing.Point(3, 49);
            this.panelAddData.Margin = new System.Windows.Forms.Padding(1);
            this.panelAddData.Name = "panelAddData";
            this.panelAddData.Padding = new System.Windows.Forms.Padding(2);
            this.panelAddData.Size = new System.Drawing.Size(163, 23);
            this.panelAddData.TabIndex = 0;
            this.panelAddData.Text = "Create Batch";
            this.panelAddData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.panelAddData.Click += new System.EventHandler(this.panelAddData_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel1.Location = new System.Drawing.Point(179, 146);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(621, 424);
            this.panel1.TabIndex = 3;
            // 
            // c1Ribbon1
            // 
            this.c1Ribbon1.ApplicationMenuHolder = this.ribbonApplicationMenu1;
            this.c1Ribbon1.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.c1Ribbon1.Location = new System.Drawing.Point(0, 0);
            this.c1Ribbon1.Name = "c1Ribbon1";
            this.c1Ribbon1.QatHolder = this.ribbonQat1;
            this.c1Ribbon1.Size = new System.Drawing.Size(804, 141);
            this.c1Ribbon1.TabIndex = 5;
            this.c1Ribbon1.Tabs.Add(this.ribbonTab1);
            this.c1Ribbon1.Tabs.Add(this.ribbonTab2);
            // 
            // ribbonApplicationMenu1
            // 
            this.ribbonApplicationMenu1.BottomPaneItems.Add(this.ribbonButton13);
            this.ribbonApplicationMenu1.DropDownWidth = 450;
            this.ribbonApplicationMenu1.ID = "ribbonApplicationMenu1";
            this.ribbonApplicationMenu1.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonApplicationMenu1.LargeImage")));
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.AddData);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ManageData);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ReviewCat);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ExportData1);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.SendData1);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ribbonButton12);
            this.ribbonApplicationMenu1.LeftPaneItems.Add(this.ribbonButton15);
            this.ribbonApplicationMenu1.DoubleClick += new System.EventHandler(this.ribbonApplicationMenu1_DoubleClick);
            // 
            // ribbonButton13
            // 
            this.ribbonButton13.ID = "ribbonButton13";
            this.ribbonButton13.Text = "Exit VMR Client";
            this.ribbonButton13.Click += new System.EventHandler(this.ribbonButton13_Click_1);
            // 
            // AddData
            // 
            this.AddData.ID = "AddData";
            this.AddData.LargeImage = ((System.Drawing.Image)(resources.GetObject("AddData.LargeImage")));
            this.AddData.Text = "Add Batch";
            this.AddData.Click += new System.EventHandler(this.ribbonButton1_Click);
            // 
            // ManageData
            // 
            this.ManageData.ID = "ManageData";
            this.ManageData.LargeImage = ((System.Drawing.Image)(resources.GetObject("ManageData.LargeImage")));
            this.ManageData.Text = "Manage Batch";
            this.ManageData.Click += new System.EventHandler(this.ribbonButton2_Click);
            // 
            // ReviewCat
            // 
            this.ReviewCat.ID = "ReviewCat";
            this.ReviewCat.LargeImage = ((System.Drawing.Image)(resources.GetObject("ReviewCat.LargeImage")));
            this.ReviewCat.Text = "Review Catalogued";
            this.ReviewCat.Click += new System.EventHandler(this.ribbonButton3_Click);
            // 
            // ExportData1
            // 
            this.ExportData1.ID = "ExportData1";
            this.ExportData1.Items.Add(this.ExcelFormat2);
            this.ExportData1.Items.Add(this.XMLFormat2);
            this.ExportData1.LargeImage = ((System.Drawing.Image)(resources.GetObject("ExportData1.LargeImage")));
            this.ExportData1.Text = "Export Catalogued";
            // 
            // ExcelFormat2
            // 
            this.ExcelFormat2.Description = "Excel worksheet format.";
            this.ExcelFormat2.ID = "ExcelFormat2";
            this.ExcelFormat2.LargeImage = ((System.Drawing.Image)(resources.GetObject("ExcelFormat2.LargeImage")));
            this.ExcelFormat2.Text = "Excel Format";
            this.ExcelFormat2.Click += new System.EventHandler(this.ExcelFormat2_Click);
            // 
            // XMLFormat2
            // 
            this.XMLFormat2.Description = "XML data format.";
            this.XMLFormat2.ID = "XMLFormat2";
            this.XMLFormat2.LargeImage = ((System.Drawing.Image)(resources.GetObject("XMLFormat2.LargeImage")));
            this.XMLFormat2.Text = "XML Format";
            this.XMLFormat2.Click += new System.EventHandler(this.XMLFormat2_Click);
            // 
            // SendData1
            // 
            this.SendData1.ID = "SendData1";
            this.SendData1.Items.Add(this.SendExcel);
            this.SendData1.Items.Add(this.XMLFormat);
            this.SendData1.LargeImage = ((System.Drawing.Image)(resources.GetObject("SendData1.LargeImage")));
            this.SendData1.Text = "Send Catalogued";
            // 
            // SendExcel
            // 
            this.SendExcel.Description = "Excel worksheet format.";
            this.SendExcel.ID = "SendExcel";
            this.SendExcel.LargeImage = ((System.Drawing.Image)(resources.GetObject("SendExcel.LargeImage")));
            this.SendExcel.Text = "Excel Format";
            this.SendExcel.Click += new System.EventHandler(this.SendExcel_Click);
            // 
            // XMLFormat
            // 
            this.XMLFormat.Description = "XML data format.";
            this.XMLFormat.ID = "XMLFormat";
            this.XMLFormat.LargeImage = ((System.Drawing.Image)(resources.GetObject("XMLFormat.LargeImage")));
            this.XMLFormat.Text = "XML Format";
            this.XMLFormat.Click += new System.EventHandler(this.XMLFormat_Click);
            // 
            // ribbonButton12
            // 
            this.ribbonButton12.ID = "ribbonButton12";
            this.ribbonButton12.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton12.LargeImage")));
            this.ribbonButton12.Text = "Client Settings";
            this.ribbonButton12.Click += new System.EventHandler(this.ribbonButton14_Click_1);
            // 
            // ribbonButton15
            // 
            this.ribbonButton15.ID = "ribbonButton15";
            this.ribbonButton15.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton15.LargeImage")));
            this.ribbonButton15.Text = "About VMR Client";
            this.ribbonButton15.Click += new System.EventHandler(this.ribbonButton15_Click_1);
            // 
            // ribbonConfigToolBar1
            // 
            this.ribbonConfigToolBar1.ID = "ribbonConfigToolBar1";
            // 
            // ribbonQat1
            // 
            this.ribbonQat1.Enabled = false;
            this.ribbonQat1.ID = "ribbonQat1";
            this.ribbonQat1.Visible = false;
            // 
            // ribbonTab1
            // 
            this.ribbonTab1.Groups.Add(this.ribbonGroup1);
            this.ribbonTab1.Groups.Add(this.ribbonGroup3);
            this.ribbonTab1.ID = "ribbonTab1";
            this.ribbonTab1.Text = "Create";
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.ID = "ribbonGroup1";
            this.ribbonGroup1.Items.Add(this.ribbonButton1);
            this.ribbonGroup1.Items.Add(this.ribbonButton4);
            this.ribbonGroup1.Text = global::VMRClient_V2.Properties.Settings.Default.BatchDesc;
            // 
            // ribbonButton1
            // 
            this.ribbonButton1.ID = "ribbonButton1";
            this.ribbonButton1.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton1.LargeImage")));
            this.ribbonButton1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton1.SmallImage")));
            this.ribbonButton1.ToolTip = "Create New Batch";
            this.ribbonButton1.Click += new System.EventHandler(this.ribbonButton1_Click);
            // 
            // ribbonButton4
            // 
            this.ribbonButton4.ID = "ribbonButton4";
            this.ribbonButton4.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton4.LargeImage")));
            this.ribbonButton4.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton4.SmallImage")));
            this.ribbonButton4.ToolTip = "Manage";
            this.ribbonButton4.Click += new System.EventHandler(this.ribbonButton2_Click);
            // 
            // ribbonGroup3
            // 
            this.ribbonGroup3.ID = "ribbonGroup3";
            this.ribbonGroup3.Items.Add(this.ribbonButton8);
            this.ribbonGroup3.Items.Add(this.ribbonButton10);
            this.ribbonGroup3.Items.Add(this.ribbonButton11);
            this.ribbonGroup3.Text = "Catalogue";
            // 
            // ribbonButton8
            // 
            this.ribbonButton8.ID = "ribbonButton8";
            this.ribbonButton8.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton8.LargeImage")));
            this.ribbonButton8.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton8.SmallImage")));
            this.ribbonButton8.ToolTip = "Review";
            this.ribbonButton8.Click += new System.EventHandler(this.ribbonButton3_Click);
            // 
            // ribbonButton10
            // 
            this.ribbonButton10.ID = "ribbonButton10";
            this.ribbonButton10.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton10.LargeImage")));
            this.ribbonButton10.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton10.SmallImage")));
            this.ribbonButton10.ToolTip = "Export";
            this.ribbonButton10.Click += new System.EventHandler(this.ribbonButton7_Click);
            // 
            // ribbonButton11
            // 
            this.ribbonButton11.ID = "ribbonButton11";
            this.ribbonButton11.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton11.LargeImage")));
            this.ribbonButton11.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton11.SmallImage")));
            this.ribbonButton11.ToolTip = "Send complete catalogue to bureau";
            this.ribbonButton11.Click += new System.EventHandler(this.ribbonButton6_Click_1);
            // 
            // ribbonTab2
            // 
            this.ribbonTab2.Groups.Add(this.ribbonGroup2);
            this.ribbonTab2.Groups.Add(this.ribbonGroup4);
            this.ribbonTab2.ID = "ribbonTab2";
            this.ribbonTab2.Text = "Configuration";
            // 
            // ribbonGroup2
            // 
            this.ribbonGroup2.ID = "ribbonGroup2";
            this.ribbonGroup2.Items.Add(this.ribbonButton14);
            this.ribbonGroup2.Text = "Client Settings";
            // 
            // ribbonButton14
            // 
            this.ribbonButton14.ID = "ribbonButton14";
            this.ribbonButton14.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton14.LargeImage")));
            this.ribbonButton14.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton14.SmallImage")));
            this.ribbonButton14.ToolTip = "Client Settings";
            this.ribbonButton14.Click += new System.EventHandler(this.ribbonButton14_Click_1);
            // 
            // ribbonGroup4
            // 
            this.ribbonGroup4.ID = "ribbonGroup4";
            this.ribbonGroup4.Items.Add(this.ribbonButton16);
            this.ribbonGroup4.Items.Add(this.ribbonButton19);
            this.ribbonGroup4.Items.Add(this.ribbonButton17);
            this.ribbonGroup4.Items.Add(this.ribbonButton18);
            this.ribbonGroup4.Text = "VMR Settings";
            this.ribbonGroup4.Visible = false;
            // 
            // ribbonButton16
            // 
            this.ribbonButton16.ID = "ribbonButton16";
            this.ribbonButton16.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton16.LargeImage")));
            this.ribbonButton16.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton16.SmallImage")));
            this.ribbonButton16.ToolTip = "VMR Settings";
            this.ribbonButton16.Click += new System.EventHandler(this.ribbonButton16_Click);
            // 
            // ribbonButton19
            // 
            this.ribbonButton19.ID = "ribbonButton19";
            this.ribbonButton19.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton19.LargeImage")));
            this.ribbonButton19.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton19.SmallImage")));
            this.ribbonButton19.ToolTip = "Configure Back Office Database";
            this.ribbonButton19.Click += new System.EventHandler(this.ribbonButton19_Click);
            // 
            // ribbonButton17
            // 
            this.ribbonButton17.ID = "ribbonButton17";
            this.ribbonButton17.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton17.LargeImage")));
            this.ribbonButton17.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton17.SmallImage")));
            this.ribbonButton17.ToolTip = "Capture Settings";
            this.ribbonButton17.Click += new System.EventHandler(this.ribbonButton17_Click);
            // 
            // ribbonButton18
            // 
            this.ribbonButton18.ID = "ribbonButton18";
            this.ribbonButton18.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton18.LargeImage")));
            this.ribbonButton18.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton18.SmallImage")));
            this.ribbonButton18.ToolTip = "View Error Logs";
            this.ribbonButton18.Click += new System.EventHandler(this.ribbonButton15_Click);
            // 
            // c1StatusBar1
            // 
            this.c1StatusBar1.Location = new System.Drawing.Point(0, 573);
            this.c1StatusBar1.Name = "c1StatusBar1";
            this.c1StatusBar1.Size = new System.Drawing.Size(804, 22);
            this.c1StatusBar1.TabIndex = 6;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(70, 70, 70);
            this.ClientSize = new System.Drawing.Size(804, 595);
            this.Controls.Add(this.c1StatusBar1);
            this.Controls.Add(this.c1Ribbon1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "VMR Client - ";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1StatusBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Panel panel2;
        private mRibbon.RibbonButton panelAddData;
        private System.Windows.Forms.Label label1;
        private mRibbon.RibbonButton ribbonButton2;
        private mRibbon.RibbonButton ribbonButton3;
        private mRibbon.RibbonButton ribbonButton7;
        private mRibbon.RibbonButton ribbonButton6;
        private mRibbon.RibbonButton ribbonButton5;
        private System.Windows.Forms.Panel panel1;
        private mRibbon.RibbonButton ribbonButton9;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private C1.Win.C1Ribbon.C1Ribbon c1Ribbon1;
        private C1.Win.C1Ribbon.RibbonApplicationMenu ribbonApplicationMenu1;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonTab ribbonTab1;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup1;
        private C1.Win.C1Ribbon.RibbonTab ribbonTab2;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup2;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton1;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton4;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup3;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton8;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton10;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton11;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton12;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton13;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton14;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton15;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup4;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton16;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton17;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton18;
        private C1.Win.C1Ribbon.RibbonButton AddData;
        private C1.Win.C1Ribbon.RibbonButton ManageData;
        private C1.Win.C1Ribbon.RibbonButton ReviewCat;
        private C1.Win.C1Ribbon.RibbonSplitButton SendData1;
        private C1.Win.C1Ribbon.RibbonButton SendExcel;
        private C1.Win.C1Ribbon.RibbonButton XMLFormat;
        private C1.Win.C1Ribbon.RibbonSplitButton ExportData1;
        private C1.Win.C1Ribbon.RibbonButton ExcelFormat2;
        private C1.Win.C1Ribbon.RibbonButton XMLFormat2;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton19;
        private C1.Win.C1Ribbon.C1StatusBar c1StatusBar1;
    }
}
