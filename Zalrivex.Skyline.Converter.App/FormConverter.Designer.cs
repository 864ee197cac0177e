using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace Zalrivex.Skyline.Converter.App {
  public partial class FormConverter : Form {
    /// <summary>
    /// Website, service and converter groups start disabled; the one-second refresh timer starts
    /// stopped.
    /// </summary>
    private void InitializeComponent() {
      this.components = new Container();
      TableViewDefinition converterViewDefinition = new TableViewDefinition();
      TableViewDefinition jobsViewDefinition = new TableViewDefinition();
      TableViewDefinition errorsViewDefinition = new TableViewDefinition();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(FormConverter));
      this.tabControl1 = new TabControl();
      this.tabPage1 = new TabPage();
      this.groupBoxWebsites = new GroupBox();
      this.UxButtonDeleteWebsite = new RadButton();
      this.UxLabelOnline = new RadLabel();
      this.UxCheckBoxWebsiteOnline = new RadCheckBox();
      this.radButton7 = new RadButton();
      this.radButton6 = new RadButton();
      this.radButton5 = new RadButton();
      this.radButton4 = new RadButton();
      this.UxButtonTestURL = new RadButton();
      this.UxListInstances = new RadListControl();
      this.UxButtonAddWebsite = new RadButton();
      this.UxButtonUpdateWebsite = new RadButton();
      this.UxTextBoxInstanceErrors = new RadTextBox();
      this.UxTextBoxInstanceDriver = new RadTextBox();
      this.radLabel30 = new RadLabel();
      this.radLabel29 = new RadLabel();
      this.UxTextBoxInstanceDocuments = new RadTextBox();
      this.radLabel28 = new RadLabel();
      this.UxTextBoxInstanceUpload = new RadTextBox();
      this.UxTextBoxInstanceUrl = new RadTextBox();
      this.radLabel27 = new RadLabel();
      this.radLabel26 = new RadLabel();
      this.UxTextBoxInstanceName = new RadTextBox();
      this.radLabel25 = new RadLabel();
      this.groupBoxServices = new GroupBox();
      this.UxButtonStop = new RadButton();
      this.UxTextBoxPdfConverterStatus = new RadTextBox();
      this.radLabel32 = new RadLabel();
      this.UxTextBoxOfficeTimeout = new RadTextBox();
      this.radLabel31 = new RadLabel();
      this.UxTextBoxDCStartStatus = new RadTextBox();
      this.radLabel23 = new RadLabel();
      this.UxButtonRestart = new RadButton();
      this.UxButtonSaveTimeout = new RadButton();
      this.UxTextBoxNeeviaTimeout = new RadTextBox();
      this.radLabel9 = new RadLabel();
      this.groupBoxConverters = new GroupBox();
      this.UxCheckBoxBusy = new RadCheckBox();
      this.radLabel14 = new RadLabel();
      this.UxLabelAreadyAdded = new RadLabel();
      this.radButtonRefresh = new RadButton();
      this.UxButtonDeleteConverter = new RadButton();
      this.UxCheckBoxOnline = new RadCheckBox();
      this.UxSpinConverterPriority = new RadSpinEditor();
      this.UxButtonUpdate = new RadButton();
      this.UxTextBoxPdfConverter = new RadTextBox();
      this.radLabel24 = new RadLabel();
      this.radLabel22 = new RadLabel();
      this.radLabel21 = new RadLabel();
      this.radGridPdfConverter = new RadGridView();
      this.UxButtonAddConverter = new RadButton();
      this.UxLabelPriority = new RadLabel();
      this.UxTextBoxPcName = new RadTextBox();
      this.UxLabelPcName = new RadLabel();
      this.UxSpinPriority = new RadSpinEditor();
      this.groupBox2 = new GroupBox();
      this.UxLabelConnected = new RadLabel();
      this.UxButtonSQLtest = new RadButton();
      this.radLabel16 = new RadLabel();
      this.radLabel15 = new RadLabel();
      this.UxPassword = new RadTextBox();
      this.UxUsername = new RadTextBox();
      this.radLabel11 = new RadLabel();
      this.UxDatabase = new RadTextBoxControl();
      this.tabPage2 = new TabPage();
      this.UxCheckBoxDebug = new RadCheckBox();
      this.UxButtonResetErrors = new RadButton();
      this.UxTextBoxConversions = new RadTextBox();
      this.UxTextBoxErrorCount = new RadTextBox();
      this.radLabel34 = new RadLabel();
      this.radLabel33 = new RadLabel();
      this.radLabel18 = new RadLabel();
      this.radGridViewJobs = new RadGridView();
      this.radLabel20 = new RadLabel();
      this.groupBox1 = new GroupBox();
      this.UxCheckBoxEmailErrors = new RadCheckBox();
      this.UxButtonSave = new RadButton();
      this.radLabel12 = new RadLabel();
      this.UxCompanyName = new RadTextBox();
      this.radLabel13 = new RadLabel();
      this.radTextBox2 = new RadTextBox();
      this.UxButtonTest = new RadButton();
      this.UxSMTPto = new RadTextBox();
      this.radLabel7 = new RadLabel();
      this.radTextBox8 = new RadTextBox();
      this.radLabel4 = new RadLabel();
      this.UxButtonNeeviaIn = new RadButton();
      this.UxButtonConverterIn = new RadButton();
      this.UxButtonDebugDir = new RadButton();
      this.UxButtonNeeviaErr = new RadButton();
      this.radLabel10 = new RadLabel();
      this.UxTextBoxNeeviaErrorDir = new RadTextBox();
      this.UxLabelNeeviaIn = new RadLabel();
      this.UxTextBoxNeeviaInDir = new RadTextBox();
      this.UxLabelConverterIn = new RadLabel();
      this.UxTextBoxConverterInDir = new RadTextBox();
      this.radLabel8 = new RadLabel();
      this.UxTextBoxDebugDir = new RadTextBox();
      this.listBox0 = new ListBox();
      this.tabPage3 = new TabPage();
      this.UxTextBoxErrorDetails = new RadTextBoxControl();
      this.UxButtonExport = new RadButton();
      this.UxDropDownListConverters = new RadDropDownList();
      this.UxLabelConverters = new Label();
      this.UxLabelFromDate = new Label();
      this.UxButtonClearErrors = new RadButton();
      this.UxDateTimePicker = new RadDateTimePicker();
      this.UxButtonLoadErrors = new RadButton();
      this.radGridErrors = new RadGridView();
      this.UxButtonClose = new RadButton();
      this._timerRefresh = new Timer(this.components);
      this.UxLabelVersion = new Label();
      this.UxCheckBoxWait = new RadCheckBox();
      this.tabControl1.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.groupBoxWebsites.SuspendLayout();
      ((ISupportInitialize)(this.UxButtonDeleteWebsite)).BeginInit();
      ((ISupportInitialize)(this.UxLabelOnline)).BeginInit();
      ((ISupportInitialize)(this.UxCheckBoxWebsiteOnline)).BeginInit();
      ((ISupportInitialize)(this.radButton7)).BeginInit();
      ((ISupportInitialize)(this.radButton6)).BeginInit();
      ((ISupportInitialize)(this.radButton5)).BeginInit();
      ((ISupportInitialize)(this.radButton4)).BeginInit();
      ((ISupportInitialize)(this.UxButtonTestURL)).BeginInit();
      ((ISupportInitialize)(this.UxListInstances)).BeginInit();
      ((ISupportInitialize)(this.UxButtonAddWebsite)).BeginInit();
      ((ISupportInitialize)(this.UxButtonUpdateWebsite)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceErrors)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceDriver)).BeginInit();
      ((ISupportInitialize)(this.radLabel30)).BeginInit();
      ((ISupportInitialize)(this.radLabel29)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceDocuments)).BeginInit();
      ((ISupportInitialize)(this.radLabel28)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceUpload)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceUrl)).BeginInit();
      ((ISupportInitialize)(this.radLabel27)).BeginInit();
      ((ISupportInitialize)(this.radLabel26)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceName)).BeginInit();
      ((ISupportInitialize)(this.radLabel25)).BeginInit();
      this.groupBoxServices.SuspendLayout();
      ((ISupportInitialize)(this.UxButtonStop)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxPdfConverterStatus)).BeginInit();
      ((ISupportInitialize)(this.radLabel32)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxOfficeTimeout)).BeginInit();
      ((ISupportInitialize)(this.radLabel31)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxDCStartStatus)).BeginInit();
      ((ISupportInitialize)(this.radLabel23)).BeginInit();
      ((ISupportInitialize)(this.UxButtonRestart)).BeginInit();
      ((ISupportInitialize)(this.UxButtonSaveTimeout)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxNeeviaTimeout)).BeginInit();
      ((ISupportInitialize)(this.radLabel9)).BeginInit();
      this.groupBoxConverters.SuspendLayout();
      ((ISupportInitialize)(this.UxCheckBoxBusy)).BeginInit();
      ((ISupportInitialize)(this.radLabel14)).BeginInit();
      ((ISupportInitialize)(this.UxLabelAreadyAdded)).BeginInit();
      ((ISupportInitialize)(this.radButtonRefresh)).BeginInit();
      ((ISupportInitialize)(this.UxButtonDeleteConverter)).BeginInit();
      ((ISupportInitialize)(this.UxCheckBoxOnline)).BeginInit();
      ((ISupportInitialize)(this.UxSpinConverterPriority)).BeginInit();
      ((ISupportInitialize)(this.UxButtonUpdate)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxPdfConverter)).BeginInit();
      ((ISupportInitialize)(this.radLabel24)).BeginInit();
      ((ISupportInitialize)(this.radLabel22)).BeginInit();
      ((ISupportInitialize)(this.radLabel21)).BeginInit();
      ((ISupportInitialize)(this.radGridPdfConverter)).BeginInit();
      ((ISupportInitialize)(this.radGridPdfConverter.MasterTemplate)).BeginInit();
      ((ISupportInitialize)(this.UxButtonAddConverter)).BeginInit();
      ((ISupportInitialize)(this.UxLabelPriority)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxPcName)).BeginInit();
      ((ISupportInitialize)(this.UxLabelPcName)).BeginInit();
      ((ISupportInitialize)(this.UxSpinPriority)).BeginInit();
      this.groupBox2.SuspendLayout();
      ((ISupportInitialize)(this.UxLabelConnected)).BeginInit();
      ((ISupportInitialize)(this.UxButtonSQLtest)).BeginInit();
      ((ISupportInitialize)(this.radLabel16)).BeginInit();
      ((ISupportInitialize)(this.radLabel15)).BeginInit();
      ((ISupportInitialize)(this.UxPassword)).BeginInit();
      ((ISupportInitialize)(this.UxUsername)).BeginInit();
      ((ISupportInitialize)(this.radLabel11)).BeginInit();
      ((ISupportInitialize)(this.UxDatabase)).BeginInit();
      this.tabPage2.SuspendLayout();
      ((ISupportInitialize)(this.UxCheckBoxDebug)).BeginInit();
      ((ISupportInitialize)(this.UxButtonResetErrors)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxConversions)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxErrorCount)).BeginInit();
      ((ISupportInitialize)(this.radLabel34)).BeginInit();
      ((ISupportInitialize)(this.radLabel33)).BeginInit();
      ((ISupportInitialize)(this.radLabel18)).BeginInit();
      ((ISupportInitialize)(this.radGridViewJobs)).BeginInit();
      ((ISupportInitialize)(this.radGridViewJobs.MasterTemplate)).BeginInit();
      ((ISupportInitialize)(this.radLabel20)).BeginInit();
      this.groupBox1.SuspendLayout();
      ((ISupportInitialize)(this.UxCheckBoxEmailErrors)).BeginInit();
      ((ISupportInitialize)(this.UxButtonSave)).BeginInit();
      ((ISupportInitialize)(this.radLabel12)).BeginInit();
      ((ISupportInitialize)(this.UxCompanyName)).BeginInit();
      this.UxCompanyName.SuspendLayout();
      ((ISupportInitialize)(this.radLabel13)).BeginInit();
      ((ISupportInitialize)(this.radTextBox2)).BeginInit();
      ((ISupportInitialize)(this.UxButtonTest)).BeginInit();
      ((ISupportInitialize)(this.UxSMTPto)).BeginInit();
      this.UxSMTPto.SuspendLayout();
      ((ISupportInitialize)(this.radLabel7)).BeginInit();
      ((ISupportInitialize)(this.radTextBox8)).BeginInit();
      ((ISupportInitialize)(this.radLabel4)).BeginInit();
      ((ISupportInitialize)(this.UxButtonNeeviaIn)).BeginInit();
      ((ISupportInitialize)(this.UxButtonConverterIn)).BeginInit();
      ((ISupportInitialize)(this.UxButtonDebugDir)).BeginInit();
      ((ISupportInitialize)(this.UxButtonNeeviaErr)).BeginInit();
      ((ISupportInitialize)(this.radLabel10)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxNeeviaErrorDir)).BeginInit();
      ((ISupportInitialize)(this.UxLabelNeeviaIn)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxNeeviaInDir)).BeginInit();
      ((ISupportInitialize)(this.UxLabelConverterIn)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxConverterInDir)).BeginInit();
      ((ISupportInitialize)(this.radLabel8)).BeginInit();
      ((ISupportInitialize)(this.UxTextBoxDebugDir)).BeginInit();
      this.tabPage3.SuspendLayout();
      ((ISupportInitialize)(this.UxTextBoxErrorDetails)).BeginInit();
      ((ISupportInitialize)(this.UxButtonExport)).BeginInit();
      ((ISupportInitialize)(this.UxDropDownListConverters)).BeginInit();
      ((ISupportInitialize)(this.UxButtonClearErrors)).BeginInit();
      ((ISupportInitialize)(this.UxDateTimePicker)).BeginInit();
      ((ISupportInitialize)(this.UxButtonLoadErrors)).BeginInit();
      ((ISupportInitialize)(this.radGridErrors)).BeginInit();
      ((ISupportInitialize)(this.radGridErrors.MasterTemplate)).BeginInit();
      ((ISupportInitialize)(this.UxButtonClose)).BeginInit();
      ((ISupportInitialize)(this.UxCheckBoxWait)).BeginInit();
      this.SuspendLayout();
      // 
      // tabControl1
      // 
      this.tabControl1.Controls.Add(this.tabPage1);
      this.tabControl1.Controls.Add(this.tabPage2);
      this.tabControl1.Controls.Add(this.tabPage3);
      this.tabControl1.Location = new Point(12, 12);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new Size(749, 573);
      this.tabControl1.TabIndex = 34;
      // 
      // tabPage1
      // 
      this.tabPage1.Controls.Add(this.groupBoxWebsites);
      this.tabPage1.Controls.Add(this.groupBoxServices);
      this.tabPage1.Controls.Add(this.groupBoxConverters);
      this.tabPage1.Controls.Add(this.groupBox2);
      this.tabPage1.Location = new Point(4, 22);
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.Padding = new Padding(3);
      this.tabPage1.Size = new Size(741, 547);
      this.tabPage1.TabIndex = 0;
      this.tabPage1.Text = "Setup";
      this.tabPage1.UseVisualStyleBackColor = true;
      // 
      // groupBoxWebsites
      // 
      this.groupBoxWebsites.Controls.Add(this.UxButtonDeleteWebsite);
      this.groupBoxWebsites.Controls.Add(this.UxLabelOnline);
      this.groupBoxWebsites.Controls.Add(this.UxCheckBoxWebsiteOnline);
      this.groupBoxWebsites.Controls.Add(this.radButton7);
      this.groupBoxWebsites.Controls.Add(this.radButton6);
      this.groupBoxWebsites.Controls.Add(this.radButton5);
      this.groupBoxWebsites.Controls.Add(this.radButton4);
      this.groupBoxWebsites.Controls.Add(this.UxButtonTestURL);
      this.groupBoxWebsites.Controls.Add(this.UxListInstances);
      this.groupBoxWebsites.Controls.Add(this.UxButtonAddWebsite);
      this.groupBoxWebsites.Controls.Add(this.UxButtonUpdateWebsite);
      this.groupBoxWebsites.Controls.Add(this.UxTextBoxInstanceErrors);
      this.groupBoxWebsites.Controls.Add(this.UxTextBoxInstanceDriver);
      this.groupBoxWebsites.Controls.Add(this.radLabel30);
      this.groupBoxWebsites.Controls.Add(this.radLabel29);
      this.groupBoxWebsites.Controls.Add(this.UxTextBoxInstanceDocuments);
      this.groupBoxWebsites.Controls.Add(this.radLabel28);
      this.groupBoxWebsites.Controls.Add(this.UxTextBoxInstanceUpload);
      this.groupBoxWebsites.Controls.Add(this.UxTextBoxInstanceUrl);
      this.groupBoxWebsites.Controls.Add(this.radLabel27);
      this.groupBoxWebsites.Controls.Add(this.radLabel26);
      this.groupBoxWebsites.Controls.Add(this.UxTextBoxInstanceName);
      this.groupBoxWebsites.Controls.Add(this.radLabel25);
      this.groupBoxWebsites.Enabled = false;
      this.groupBoxWebsites.Location = new Point(6, 331);
      this.groupBoxWebsites.Name = "groupBoxWebsites";
      this.groupBoxWebsites.Size = new Size(729, 210);
      this.groupBoxWebsites.TabIndex = 66;
      this.groupBoxWebsites.TabStop = false;
      this.groupBoxWebsites.Text = "Skyline Websites";
      // 
      // UxButtonDeleteWebsite
      // 
      this.UxButtonDeleteWebsite.BackColor = SystemColors.ControlLightLight;
      this.UxButtonDeleteWebsite.Enabled = false;
      this.UxButtonDeleteWebsite.Location = new Point(659, 16);
      this.UxButtonDeleteWebsite.Name = "UxButtonDeleteWebsite";
      this.UxButtonDeleteWebsite.RootElement.ControlBounds = new Rectangle(659, 16, 110, 24);
      this.UxButtonDeleteWebsite.RootElement.Enabled = false;
      this.UxButtonDeleteWebsite.Size = new Size(64, 24);
      this.UxButtonDeleteWebsite.TabIndex = 69;
      this.UxButtonDeleteWebsite.Text = "Delete";
      this.UxButtonDeleteWebsite.Click += new EventHandler(this.UxButtonDeleteWebsite_Click);
      // 
      // UxLabelOnline
      // 
      this.UxLabelOnline.BackColor = SystemColors.ControlLightLight;
      this.UxLabelOnline.Location = new Point(532, 19);
      this.UxLabelOnline.Name = "UxLabelOnline";
      this.UxLabelOnline.RootElement.ControlBounds = new Rectangle(532, 19, 100, 18);
      this.UxLabelOnline.Size = new Size(39, 18);
      this.UxLabelOnline.TabIndex = 54;
      this.UxLabelOnline.Text = "Online";
      // 
      // UxCheckBoxWebsiteOnline
      // 
      this.UxCheckBoxWebsiteOnline.BackColor = SystemColors.ControlLightLight;
      this.UxCheckBoxWebsiteOnline.Location = new Point(577, 19);
      this.UxCheckBoxWebsiteOnline.Name = "UxCheckBoxWebsiteOnline";
      this.UxCheckBoxWebsiteOnline.RootElement.ControlBounds = new Rectangle(577, 19, 100, 18);
      this.UxCheckBoxWebsiteOnline.RootElement.StretchHorizontally = true;
      this.UxCheckBoxWebsiteOnline.RootElement.StretchVertically = true;
      this.UxCheckBoxWebsiteOnline.Size = new Size(15, 15);
      this.UxCheckBoxWebsiteOnline.TabIndex = 59;
      this.UxCheckBoxWebsiteOnline.MouseUp += new MouseEventHandler(this.UxCheckBoxWebsiteOnline_MouseUp);
      // 
      // radButton7
      // 
      this.radButton7.BackColor = SystemColors.ControlLightLight;
      this.radButton7.Location = new Point(602, 135);
      this.radButton7.Name = "radButton7";
      this.radButton7.RootElement.ControlBounds = new Rectangle(602, 135, 110, 24);
      this.radButton7.Size = new Size(46, 24);
      this.radButton7.TabIndex = 68;
      this.radButton7.Text = "Test";
      this.radButton7.Click += new EventHandler(this.radButton7_Click);
      // 
      // radButton6
      // 
      this.radButton6.BackColor = SystemColors.ControlLightLight;
      this.radButton6.Location = new Point(602, 105);
      this.radButton6.Name = "radButton6";
      this.radButton6.RootElement.ControlBounds = new Rectangle(602, 105, 110, 24);
      this.radButton6.Size = new Size(46, 24);
      this.radButton6.TabIndex = 67;
      this.radButton6.Text = "Test";
      this.radButton6.Click += new EventHandler(this.radButton6_Click);
      // 
      // radButton5
      // 
      this.radButton5.BackColor = SystemColors.ControlLightLight;
      this.radButton5.Location = new Point(602, 75);
      this.radButton5.Name = "radButton5";
      this.radButton5.RootElement.ControlBounds = new Rectangle(602, 75, 110, 24);
      this.radButton5.Size = new Size(46, 24);
      this.radButton5.TabIndex = 66;
      this.radButton5.Text = "Test";
      this.radButton5.Click += new EventHandler(this.radButton5_Click);
      // 
      // radButton4
      // 
      this.radButton4.BackColor = SystemColors.ControlLightLight;
      this.radButton4.Location = new Point(602, 165);
      this.radButton4.Name = "radButton4";
      this.radButton4.RootElement.ControlBounds = new Rectangle(602, 165, 110, 24);
      this.radButton4.Size = new Size(46, 24);
      this.radButton4.TabIndex = 65;
      this.radButton4.Text = "Test";
      this.radButton4.Click += new EventHandler(this.radButton4_Click);
      // 
      // UxButtonTestURL
      // 
      this.UxButtonTestURL.BackColor = SystemColors.ControlLightLight;
      this.UxButtonTestURL.Location = new Point(602, 45);
      this.UxButtonTestURL.Name = "UxButtonTestURL";
      this.UxButtonTestURL.RootElement.ControlBounds = new Rectangle(602, 45, 110, 24);
      this.UxButtonTestURL.Size = new Size(46, 24);
      this.UxButtonTestURL.TabIndex = 64;
      this.UxButtonTestURL.Text = "Test";
      this.UxButtonTestURL.Click += new EventHandler(this.UxButtonTestURL_Click);
      // 
      // UxListInstances
      // 
      this.UxListInstances.BackColor = SystemColors.ControlLightLight;
      this.UxListInstances.ItemHeight = 14;
      this.UxListInstances.Location = new Point(11, 19);
      this.UxListInstances.Name = "UxListInstances";
      this.UxListInstances.RootElement.ControlBounds = new Rectangle(11, 19, 120, 95);
      this.UxListInstances.Size = new Size(156, 184);
      this.UxListInstances.TabIndex = 63;
      this.UxListInstances.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.UxListInstances_SelectedIndexChanged);
      // 
      // UxButtonAddWebsite
      // 
      this.UxButtonAddWebsite.BackColor = SystemColors.ControlLightLight;
      this.UxButtonAddWebsite.Enabled = false;
      this.UxButtonAddWebsite.Location = new Point(602, 16);
      this.UxButtonAddWebsite.Name = "UxButtonAddWebsite";
      this.UxButtonAddWebsite.RootElement.ControlBounds = new Rectangle(602, 16, 110, 24);
      this.UxButtonAddWebsite.RootElement.Enabled = false;
      this.UxButtonAddWebsite.Size = new Size(46, 24);
      this.UxButtonAddWebsite.TabIndex = 62;
      this.UxButtonAddWebsite.Text = "Add";
      this.UxButtonAddWebsite.Click += new EventHandler(this.UxButtonAddWebsite_Click);
      // 
      // UxButtonUpdateWebsite
      // 
      this.UxButtonUpdateWebsite.BackColor = SystemColors.ControlLightLight;
      this.UxButtonUpdateWebsite.Enabled = false;
      this.UxButtonUpdateWebsite.Location = new Point(659, 164);
      this.UxButtonUpdateWebsite.Name = "UxButtonUpdateWebsite";
      this.UxButtonUpdateWebsite.RootElement.ControlBounds = new Rectangle(659, 164, 110, 24);
      this.UxButtonUpdateWebsite.RootElement.Enabled = false;
      this.UxButtonUpdateWebsite.Size = new Size(64, 24);
      this.UxButtonUpdateWebsite.TabIndex = 61;
      this.UxButtonUpdateWebsite.Text = "Update";
      this.UxButtonUpdateWebsite.Click += new EventHandler(this.UxButtonUpdateWebsite_Click);
      // 
      // UxTextBoxInstanceErrors
      // 
      this.UxTextBoxInstanceErrors.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxInstanceErrors.Location = new Point(330, 107);
      this.UxTextBoxInstanceErrors.Name = "UxTextBoxInstanceErrors";
      this.UxTextBoxInstanceErrors.RootElement.ControlBounds = new Rectangle(330, 107, 100, 20);
      this.UxTextBoxInstanceErrors.RootElement.StretchVertically = true;
      this.UxTextBoxInstanceErrors.Size = new Size(266, 20);
      this.UxTextBoxInstanceErrors.TabIndex = 59;
      this.UxTextBoxInstanceErrors.KeyUp += new KeyEventHandler(this.UxTextBoxInstanceErrors_KeyUp);
      this.UxTextBoxInstanceErrors.Leave += new EventHandler(this.UxTextBoxInstanceErrors_Leave);
      // 
      // UxTextBoxInstanceDriver
      // 
      this.UxTextBoxInstanceDriver.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxInstanceDriver.Location = new Point(330, 137);
      this.UxTextBoxInstanceDriver.Name = "UxTextBoxInstanceDriver";
      this.UxTextBoxInstanceDriver.RootElement.ControlBounds = new Rectangle(330, 137, 100, 20);
      this.UxTextBoxInstanceDriver.RootElement.StretchVertically = true;
      this.UxTextBoxInstanceDriver.Size = new Size(266, 20);
      this.UxTextBoxInstanceDriver.TabIndex = 58;
      this.UxTextBoxInstanceDriver.KeyUp += new KeyEventHandler(this.UxTextBoxInstanceDriver_KeyUp);
      this.UxTextBoxInstanceDriver.Leave += new EventHandler(this.UxTextBoxInstanceDriver_Leave);
      // 
      // radLabel30
      // 
      this.radLabel30.BackColor = SystemColors.ControlLightLight;
      this.radLabel30.Location = new Point(207, 138);
      this.radLabel30.Name = "radLabel30";
      this.radLabel30.RootElement.ControlBounds = new Rectangle(207, 138, 100, 18);
      this.radLabel30.Size = new Size(113, 18);
      this.radLabel30.TabIndex = 60;
      this.radLabel30.Text = "Driver Upload  Folder";
      // 
      // radLabel29
      // 
      this.radLabel29.BackColor = SystemColors.ControlLightLight;
      this.radLabel29.Location = new Point(207, 108);
      this.radLabel29.Name = "radLabel29";
      this.radLabel29.RootElement.ControlBounds = new Rectangle(207, 108, 100, 18);
      this.radLabel29.Size = new Size(70, 18);
      this.radLabel29.TabIndex = 59;
      this.radLabel29.Text = "Errors Folder";
      // 
      // UxTextBoxInstanceDocuments
      // 
      this.UxTextBoxInstanceDocuments.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxInstanceDocuments.Location = new Point(330, 77);
      this.UxTextBoxInstanceDocuments.Name = "UxTextBoxInstanceDocuments";
      this.UxTextBoxInstanceDocuments.RootElement.ControlBounds = new Rectangle(330, 77, 100, 20);
      this.UxTextBoxInstanceDocuments.RootElement.StretchVertically = true;
      this.UxTextBoxInstanceDocuments.Size = new Size(266, 20);
      this.UxTextBoxInstanceDocuments.TabIndex = 57;
      this.UxTextBoxInstanceDocuments.KeyUp += new KeyEventHandler(this.UxTextBoxInstanceDocuments_KeyUp);
      this.UxTextBoxInstanceDocuments.Leave += new EventHandler(this.UxTextBoxInstanceDocuments_Leave);
      // 
      // radLabel28
      // 
      this.radLabel28.BackColor = SystemColors.ControlLightLight;
      this.radLabel28.Location = new Point(207, 78);
      this.radLabel28.Name = "radLabel28";
      this.radLabel28.RootElement.ControlBounds = new Rectangle(207, 78, 100, 18);
      this.radLabel28.Size = new Size(107, 18);
      this.radLabel28.TabIndex = 58;
      this.radLabel28.Text = "Documemnts Folder";
      // 
      // UxTextBoxInstanceUpload
      // 
      this.UxTextBoxInstanceUpload.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxInstanceUpload.Location = new Point(330, 167);
      this.UxTextBoxInstanceUpload.Name = "UxTextBoxInstanceUpload";
      this.UxTextBoxInstanceUpload.RootElement.ControlBounds = new Rectangle(330, 167, 100, 20);
      this.UxTextBoxInstanceUpload.RootElement.StretchVertically = true;
      this.UxTextBoxInstanceUpload.Size = new Size(266, 20);
      this.UxTextBoxInstanceUpload.TabIndex = 56;
      this.UxTextBoxInstanceUpload.KeyUp += new KeyEventHandler(this.UxTextBoxInstanceUpload_KeyUp);
      this.UxTextBoxInstanceUpload.Leave += new EventHandler(this.UxTextBoxInstanceUpload_Leave);
      // 
      // UxTextBoxInstanceUrl
      // 
      this.UxTextBoxInstanceUrl.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxInstanceUrl.Location = new Point(330, 47);
      this.UxTextBoxInstanceUrl.Name = "UxTextBoxInstanceUrl";
      this.UxTextBoxInstanceUrl.RootElement.ControlBounds = new Rectangle(330, 47, 100, 20);
      this.UxTextBoxInstanceUrl.RootElement.StretchVertically = true;
      this.UxTextBoxInstanceUrl.Size = new Size(266, 20);
      this.UxTextBoxInstanceUrl.TabIndex = 54;
      this.UxTextBoxInstanceUrl.KeyUp += new KeyEventHandler(this.UxTextBoxInstanceUrl_KeyUp);
      this.UxTextBoxInstanceUrl.Leave += new EventHandler(this.UxTextBoxInstanceUrl_Leave);
      this.UxTextBoxInstanceUrl.MouseUp += new MouseEventHandler(this.UxTextBoxInstanceUrl_MouseUp);
      // 
      // radLabel27
      // 
      this.radLabel27.BackColor = SystemColors.ControlLightLight;
      this.radLabel27.Location = new Point(207, 167);
      this.radLabel27.Name = "radLabel27";
      this.radLabel27.RootElement.ControlBounds = new Rectangle(207, 167, 100, 18);
      this.radLabel27.Size = new Size(77, 18);
      this.radLabel27.TabIndex = 57;
      this.radLabel27.Text = "Upload Folder";
      // 
      // radLabel26
      // 
      this.radLabel26.BackColor = SystemColors.ControlLightLight;
      this.radLabel26.Location = new Point(207, 48);
      this.radLabel26.Name = "radLabel26";
      this.radLabel26.RootElement.ControlBounds = new Rectangle(207, 48, 100, 18);
      this.radLabel26.Size = new Size(85, 18);
      this.radLabel26.TabIndex = 55;
      this.radLabel26.Text = "Full Skyline URL";
      // 
      // UxTextBoxInstanceName
      // 
      this.UxTextBoxInstanceName.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxInstanceName.Location = new Point(330, 18);
      this.UxTextBoxInstanceName.Name = "UxTextBoxInstanceName";
      this.UxTextBoxInstanceName.RootElement.ControlBounds = new Rectangle(330, 18, 100, 20);
      this.UxTextBoxInstanceName.RootElement.StretchVertically = true;
      this.UxTextBoxInstanceName.Size = new Size(129, 20);
      this.UxTextBoxInstanceName.TabIndex = 52;
      this.UxTextBoxInstanceName.KeyUp += new KeyEventHandler(this.UxTextBoxInstanceName_KeyUp);
      // 
      // radLabel25
      // 
      this.radLabel25.BackColor = SystemColors.ControlLightLight;
      this.radLabel25.Location = new Point(207, 19);
      this.radLabel25.Name = "radLabel25";
      this.radLabel25.RootElement.ControlBounds = new Rectangle(207, 19, 100, 18);
      this.radLabel25.Size = new Size(80, 18);
      this.radLabel25.TabIndex = 53;
      this.radLabel25.Text = "Website Name";
      // 
      // groupBoxServices
      // 
      this.groupBoxServices.Controls.Add(this.UxButtonStop);
      this.groupBoxServices.Controls.Add(this.UxTextBoxPdfConverterStatus);
      this.groupBoxServices.Controls.Add(this.radLabel32);
      this.groupBoxServices.Controls.Add(this.UxTextBoxOfficeTimeout);
      this.groupBoxServices.Controls.Add(this.radLabel31);
      this.groupBoxServices.Controls.Add(this.UxTextBoxDCStartStatus);
      this.groupBoxServices.Controls.Add(this.radLabel23);
      this.groupBoxServices.Controls.Add(this.UxButtonRestart);
      this.groupBoxServices.Controls.Add(this.UxButtonSaveTimeout);
      this.groupBoxServices.Controls.Add(this.UxTextBoxNeeviaTimeout);
      this.groupBoxServices.Controls.Add(this.radLabel9);
      this.groupBoxServices.Enabled = false;
      this.groupBoxServices.Location = new Point(316, 6);
      this.groupBoxServices.Name = "groupBoxServices";
      this.groupBoxServices.Size = new Size(419, 136);
      this.groupBoxServices.TabIndex = 65;
      this.groupBoxServices.TabStop = false;
      this.groupBoxServices.Text = "Services and Timeouts";
      // 
      // UxButtonStop
      // 
      this.UxButtonStop.BackColor = SystemColors.ControlLightLight;
      this.UxButtonStop.Location = new Point(367, 47);
      this.UxButtonStop.Name = "UxButtonStop";
      this.UxButtonStop.RootElement.ControlBounds = new Rectangle(367, 47, 110, 24);
      this.UxButtonStop.Size = new Size(46, 20);
      this.UxButtonStop.TabIndex = 69;
      this.UxButtonStop.Text = "Stop";
      this.UxButtonStop.Click += new EventHandler(this.UxButtonStop_Click);
      // 
      // UxTextBoxPdfConverterStatus
      // 
      this.UxTextBoxPdfConverterStatus.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxPdfConverterStatus.Location = new Point(185, 47);
      this.UxTextBoxPdfConverterStatus.Name = "UxTextBoxPdfConverterStatus";
      this.UxTextBoxPdfConverterStatus.ReadOnly = true;
      this.UxTextBoxPdfConverterStatus.RootElement.ControlBounds = new Rectangle(185, 47, 100, 20);
      this.UxTextBoxPdfConverterStatus.RootElement.StretchVertically = true;
      this.UxTextBoxPdfConverterStatus.Size = new Size(176, 20);
      this.UxTextBoxPdfConverterStatus.TabIndex = 71;
      // 
      // radLabel32
      // 
      this.radLabel32.BackColor = SystemColors.ControlLightLight;
      this.radLabel32.Location = new Point(6, 48);
      this.radLabel32.Name = "radLabel32";
      this.radLabel32.RootElement.ControlBounds = new Rectangle(6, 48, 100, 18);
      this.radLabel32.Size = new Size(155, 18);
      this.radLabel32.TabIndex = 70;
      this.radLabel32.Text = "Skyline PDF Converter Service";
      // 
      // UxTextBoxOfficeTimeout
      // 
      this.UxTextBoxOfficeTimeout.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxOfficeTimeout.Location = new Point(267, 81);
      this.UxTextBoxOfficeTimeout.Name = "UxTextBoxOfficeTimeout";
      this.UxTextBoxOfficeTimeout.RootElement.ControlBounds = new Rectangle(267, 81, 100, 20);
      this.UxTextBoxOfficeTimeout.RootElement.StretchVertically = true;
      this.UxTextBoxOfficeTimeout.Size = new Size(39, 20);
      this.UxTextBoxOfficeTimeout.TabIndex = 72;
      this.UxTextBoxOfficeTimeout.TextAlign = HorizontalAlignment.Right;
      // 
      // radLabel31
      // 
      this.radLabel31.BackColor = SystemColors.ControlLightLight;
      this.radLabel31.Location = new Point(6, 81);
      this.radLabel31.Name = "radLabel31";
      this.radLabel31.RootElement.ControlBounds = new Rectangle(6, 81, 100, 18);
      this.radLabel31.Size = new Size(248, 18);
      this.radLabel31.TabIndex = 71;
      this.radLabel31.Text = "Office Applications Timeout (default 15 minutes)";
      // 
      // UxTextBoxDCStartStatus
      // 
      this.UxTextBoxDCStartStatus.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxDCStartStatus.Location = new Point(185, 21);
      this.UxTextBoxDCStartStatus.Name = "UxTextBoxDCStartStatus";
      this.UxTextBoxDCStartStatus.ReadOnly = true;
      this.UxTextBoxDCStartStatus.RootElement.ControlBounds = new Rectangle(185, 21, 100, 20);
      this.UxTextBoxDCStartStatus.RootElement.StretchVertically = true;
      this.UxTextBoxDCStartStatus.Size = new Size(176, 20);
      this.UxTextBoxDCStartStatus.TabIndex = 70;
      // 
      // radLabel23
      // 
      this.radLabel23.BackColor = SystemColors.ControlLightLight;
      this.radLabel23.Location = new Point(6, 22);
      this.radLabel23.Name = "radLabel23";
      this.radLabel23.RootElement.ControlBounds = new Rectangle(6, 22, 100, 18);
      this.radLabel23.Size = new Size(159, 18);
      this.radLabel23.TabIndex = 69;
      this.radLabel23.Text = "Document Converter (DCStart)";
      // 
      // UxButtonRestart
      // 
      this.UxButtonRestart.BackColor = SystemColors.ControlLightLight;
      this.UxButtonRestart.Enabled = false;
      this.UxButtonRestart.Location = new Point(367, 21);
      this.UxButtonRestart.Name = "UxButtonRestart";
      this.UxButtonRestart.RootElement.ControlBounds = new Rectangle(367, 21, 110, 24);
      this.UxButtonRestart.Size = new Size(46, 20);
      this.UxButtonRestart.TabIndex = 68;
      this.UxButtonRestart.Text = "Restart";
      this.UxButtonRestart.Click += new EventHandler(this.UxButtonRestart_Click);
      // 
      // UxButtonSaveTimeout
      // 
      this.UxButtonSaveTimeout.BackColor = SystemColors.ControlLightLight;
      this.UxButtonSaveTimeout.Location = new Point(367, 104);
      this.UxButtonSaveTimeout.Name = "UxButtonSaveTimeout";
      this.UxButtonSaveTimeout.RootElement.ControlBounds = new Rectangle(367, 104, 110, 24);
      this.UxButtonSaveTimeout.Size = new Size(46, 24);
      this.UxButtonSaveTimeout.TabIndex = 67;
      this.UxButtonSaveTimeout.Text = "Save";
      this.UxButtonSaveTimeout.Click += new EventHandler(this.UxButtonSaveTimeout_Click);
      // 
      // UxTextBoxNeeviaTimeout
      // 
      this.UxTextBoxNeeviaTimeout.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxNeeviaTimeout.Location = new Point(267, 106);
      this.UxTextBoxNeeviaTimeout.Name = "UxTextBoxNeeviaTimeout";
      this.UxTextBoxNeeviaTimeout.RootElement.ControlBounds = new Rectangle(267, 106, 100, 20);
      this.UxTextBoxNeeviaTimeout.RootElement.StretchVertically = true;
      this.UxTextBoxNeeviaTimeout.Size = new Size(39, 20);
      this.UxTextBoxNeeviaTimeout.TabIndex = 65;
      this.UxTextBoxNeeviaTimeout.TextAlign = HorizontalAlignment.Right;
      // 
      // radLabel9
      // 
      this.radLabel9.BackColor = SystemColors.ControlLightLight;
      this.radLabel9.Location = new Point(6, 107);
      this.radLabel9.Name = "radLabel9";
      this.radLabel9.RootElement.ControlBounds = new Rectangle(6, 107, 100, 18);
      this.radLabel9.Size = new Size(252, 18);
      this.radLabel9.TabIndex = 66;
      this.radLabel9.Text = "Document Converter Timeout (default 7 minutes)";
      // 
      // groupBoxConverters
      // 
      this.groupBoxConverters.Controls.Add(this.UxCheckBoxBusy);
      this.groupBoxConverters.Controls.Add(this.radLabel14);
      this.groupBoxConverters.Controls.Add(this.UxLabelAreadyAdded);
      this.groupBoxConverters.Controls.Add(this.radButtonRefresh);
      this.groupBoxConverters.Controls.Add(this.UxButtonDeleteConverter);
      this.groupBoxConverters.Controls.Add(this.UxCheckBoxOnline);
      this.groupBoxConverters.Controls.Add(this.UxSpinConverterPriority);
      this.groupBoxConverters.Controls.Add(this.UxButtonUpdate);
      this.groupBoxConverters.Controls.Add(this.UxTextBoxPdfConverter);
      this.groupBoxConverters.Controls.Add(this.radLabel24);
      this.groupBoxConverters.Controls.Add(this.radLabel22);
      this.groupBoxConverters.Controls.Add(this.radLabel21);
      this.groupBoxConverters.Controls.Add(this.radGridPdfConverter);
      this.groupBoxConverters.Controls.Add(this.UxButtonAddConverter);
      this.groupBoxConverters.Controls.Add(this.UxLabelPriority);
      this.groupBoxConverters.Controls.Add(this.UxTextBoxPcName);
      this.groupBoxConverters.Controls.Add(this.UxLabelPcName);
      this.groupBoxConverters.Controls.Add(this.UxSpinPriority);
      this.groupBoxConverters.Enabled = false;
      this.groupBoxConverters.Location = new Point(6, 148);
      this.groupBoxConverters.Name = "groupBoxConverters";
      this.groupBoxConverters.Size = new Size(729, 176);
      this.groupBoxConverters.TabIndex = 46;
      this.groupBoxConverters.TabStop = false;
      this.groupBoxConverters.Text = "PDF Converters";
      // 
      // UxCheckBoxBusy
      // 
      this.UxCheckBoxBusy.BackColor = SystemColors.ControlLightLight;
      this.UxCheckBoxBusy.Enabled = false;
      this.UxCheckBoxBusy.Location = new Point(504, 109);
      this.UxCheckBoxBusy.Name = "UxCheckBoxBusy";
      this.UxCheckBoxBusy.RootElement.ControlBounds = new Rectangle(504, 109, 100, 18);
      this.UxCheckBoxBusy.RootElement.Enabled = false;
      this.UxCheckBoxBusy.RootElement.StretchHorizontally = true;
      this.UxCheckBoxBusy.RootElement.StretchVertically = true;
      this.UxCheckBoxBusy.Size = new Size(15, 15);
      this.UxCheckBoxBusy.TabIndex = 59;
      // 
      // radLabel14
      // 
      this.radLabel14.BackColor = SystemColors.ControlLightLight;
      this.radLabel14.Location = new Point(420, 106);
      this.radLabel14.Name = "radLabel14";
      this.radLabel14.RootElement.ControlBounds = new Rectangle(420, 106, 100, 18);
      this.radLabel14.Size = new Size(29, 18);
      this.radLabel14.TabIndex = 55;
      this.radLabel14.Text = "Busy";
      // 
      // UxLabelAreadyAdded
      // 
      this.UxLabelAreadyAdded.BackColor = SystemColors.ControlLightLight;
      this.UxLabelAreadyAdded.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
      this.UxLabelAreadyAdded.Location = new Point(220, 146);
      this.UxLabelAreadyAdded.Name = "UxLabelAreadyAdded";
      this.UxLabelAreadyAdded.RootElement.ControlBounds = new Rectangle(220, 146, 100, 18);
      this.UxLabelAreadyAdded.Size = new Size(170, 18);
      this.UxLabelAreadyAdded.TabIndex = 47;
      this.UxLabelAreadyAdded.Text = "Configured as a PDF Converter";
      this.UxLabelAreadyAdded.Visible = false;
      // 
      // radButtonRefresh
      // 
      this.radButtonRefresh.BackColor = SystemColors.ControlLightLight;
      this.radButtonRefresh.Location = new Point(659, 143);
      this.radButtonRefresh.Name = "radButtonRefresh";
      this.radButtonRefresh.RootElement.ControlBounds = new Rectangle(659, 143, 110, 24);
      this.radButtonRefresh.Size = new Size(64, 24);
      this.radButtonRefresh.TabIndex = 60;
      this.radButtonRefresh.Text = "Refresh";
      this.radButtonRefresh.Click += new EventHandler(this.radButtonRefresh_Click);
      // 
      // UxButtonDeleteConverter
      // 
      this.UxButtonDeleteConverter.BackColor = SystemColors.ControlLightLight;
      this.UxButtonDeleteConverter.Enabled = false;
      this.UxButtonDeleteConverter.Location = new Point(659, 59);
      this.UxButtonDeleteConverter.Name = "UxButtonDeleteConverter";
      this.UxButtonDeleteConverter.RootElement.ControlBounds = new Rectangle(659, 59, 110, 24);
      this.UxButtonDeleteConverter.RootElement.Enabled = false;
      this.UxButtonDeleteConverter.Size = new Size(64, 24);
      this.UxButtonDeleteConverter.TabIndex = 59;
      this.UxButtonDeleteConverter.Text = "Delete";
      this.UxButtonDeleteConverter.Click += new EventHandler(this.UxButtonDeleteConverter_Click);
      // 
      // UxCheckBoxOnline
      // 
      this.UxCheckBoxOnline.BackColor = SystemColors.ControlLightLight;
      this.UxCheckBoxOnline.Enabled = false;
      this.UxCheckBoxOnline.Location = new Point(504, 85);
      this.UxCheckBoxOnline.Name = "UxCheckBoxOnline";
      this.UxCheckBoxOnline.RootElement.ControlBounds = new Rectangle(504, 85, 100, 18);
      this.UxCheckBoxOnline.RootElement.Enabled = false;
      this.UxCheckBoxOnline.RootElement.StretchHorizontally = true;
      this.UxCheckBoxOnline.RootElement.StretchVertically = true;
      this.UxCheckBoxOnline.Size = new Size(15, 15);
      this.UxCheckBoxOnline.TabIndex = 58;
      // 
      // UxSpinConverterPriority
      // 
      this.UxSpinConverterPriority.BackColor = SystemColors.ControlLightLight;
      this.UxSpinConverterPriority.Enabled = false;
      this.UxSpinConverterPriority.Increment = new decimal(new int[] { 5, 0, 0, 0 });
      this.UxSpinConverterPriority.Location = new Point(504, 57);
      this.UxSpinConverterPriority.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
      this.UxSpinConverterPriority.Name = "UxSpinConverterPriority";
      this.UxSpinConverterPriority.NullableValue = new decimal(new int[] { 50, 0, 0, 0 });
      this.UxSpinConverterPriority.RootElement.ControlBounds = new Rectangle(504, 57, 100, 20);
      this.UxSpinConverterPriority.RootElement.Enabled = false;
      this.UxSpinConverterPriority.RootElement.StretchVertically = true;
      this.UxSpinConverterPriority.Size = new Size(52, 20);
      this.UxSpinConverterPriority.TabIndex = 56;
      this.UxSpinConverterPriority.TabStop = false;
      this.UxSpinConverterPriority.Value = new decimal(new int[] { 50, 0, 0, 0 });
      // 
      // UxButtonUpdate
      // 
      this.UxButtonUpdate.BackColor = SystemColors.ControlLightLight;
      this.UxButtonUpdate.Enabled = false;
      this.UxButtonUpdate.Location = new Point(659, 29);
      this.UxButtonUpdate.Name = "UxButtonUpdate";
      this.UxButtonUpdate.RootElement.ControlBounds = new Rectangle(659, 29, 110, 24);
      this.UxButtonUpdate.RootElement.Enabled = false;
      this.UxButtonUpdate.Size = new Size(64, 24);
      this.UxButtonUpdate.TabIndex = 50;
      this.UxButtonUpdate.Text = "Update";
      this.UxButtonUpdate.Click += new EventHandler(this.UxButtonUpdate_Click);
      // 
      // UxTextBoxPdfConverter
      // 
      this.UxTextBoxPdfConverter.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxPdfConverter.Enabled = false;
      this.UxTextBoxPdfConverter.Location = new Point(504, 31);
      this.UxTextBoxPdfConverter.Name = "UxTextBoxPdfConverter";
      this.UxTextBoxPdfConverter.ReadOnly = true;
      this.UxTextBoxPdfConverter.RootElement.ControlBounds = new Rectangle(504, 31, 100, 20);
      this.UxTextBoxPdfConverter.RootElement.Enabled = false;
      this.UxTextBoxPdfConverter.RootElement.StretchVertically = true;
      this.UxTextBoxPdfConverter.Size = new Size(121, 20);
      this.UxTextBoxPdfConverter.TabIndex = 48;
      // 
      // radLabel24
      // 
      this.radLabel24.BackColor = SystemColors.ControlLightLight;
      this.radLabel24.Location = new Point(420, 82);
      this.radLabel24.Name = "radLabel24";
      this.radLabel24.RootElement.ControlBounds = new Rectangle(420, 82, 100, 18);
      this.radLabel24.Size = new Size(39, 18);
      this.radLabel24.TabIndex = 54;
      this.radLabel24.Text = "Online";
      // 
      // radLabel22
      // 
      this.radLabel22.BackColor = SystemColors.ControlLightLight;
      this.radLabel22.Location = new Point(420, 58);
      this.radLabel22.Name = "radLabel22";
      this.radLabel22.RootElement.ControlBounds = new Rectangle(420, 58, 100, 18);
      this.radLabel22.Size = new Size(42, 18);
      this.radLabel22.TabIndex = 52;
      this.radLabel22.Text = "Priority";
      // 
      // radLabel21
      // 
      this.radLabel21.BackColor = SystemColors.ControlLightLight;
      this.radLabel21.Location = new Point(420, 33);
      this.radLabel21.Name = "radLabel21";
      this.radLabel21.RootElement.ControlBounds = new Rectangle(420, 33, 100, 18);
      this.radLabel21.Size = new Size(78, 18);
      this.radLabel21.TabIndex = 51;
      this.radLabel21.Text = "PDF Converter";
      // 
      // radGridPdfConverter
      // 
      this.radGridPdfConverter.BackColor = SystemColors.ControlLightLight;
      this.radGridPdfConverter.Location = new Point(11, 19);
      this.radGridPdfConverter.MasterTemplate.AllowAddNewRow = false;
      this.radGridPdfConverter.MasterTemplate.AllowDragToGroup = false;
      this.radGridPdfConverter.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
      this.radGridPdfConverter.MasterTemplate.EnableAlternatingRowColor = true;
      this.radGridPdfConverter.MasterTemplate.ShowFilteringRow = false;
      this.radGridPdfConverter.MasterTemplate.ViewDefinition = converterViewDefinition;
      this.radGridPdfConverter.Name = "radGridPdfConverter";
      this.radGridPdfConverter.RootElement.ControlBounds = new Rectangle(11, 19, 240, 150);
      this.radGridPdfConverter.ShowGroupPanel = false;
      this.radGridPdfConverter.Size = new Size(399, 118);
      this.radGridPdfConverter.TabIndex = 50;
      this.radGridPdfConverter.CellClick += new GridViewCellEventHandler(this.radGridPdfConverter_CellClick);
      // 
      // UxButtonAddConverter
      // 
      this.UxButtonAddConverter.BackColor = SystemColors.ControlLightLight;
      this.UxButtonAddConverter.Location = new Point(350, 143);
      this.UxButtonAddConverter.Name = "UxButtonAddConverter";
      this.UxButtonAddConverter.RootElement.ControlBounds = new Rectangle(350, 143, 110, 24);
      this.UxButtonAddConverter.Size = new Size(60, 24);
      this.UxButtonAddConverter.TabIndex = 49;
      this.UxButtonAddConverter.Text = "Add";
      this.UxButtonAddConverter.Click += new EventHandler(this.UxButtonAddConverter_Click);
      // 
      // UxLabelPriority
      // 
      this.UxLabelPriority.BackColor = SystemColors.ControlLightLight;
      this.UxLabelPriority.Location = new Point(238, 146);
      this.UxLabelPriority.Name = "UxLabelPriority";
      this.UxLabelPriority.RootElement.ControlBounds = new Rectangle(238, 146, 100, 18);
      this.UxLabelPriority.Size = new Size(42, 18);
      this.UxLabelPriority.TabIndex = 48;
      this.UxLabelPriority.Text = "Priority";
      // 
      // UxTextBoxPcName
      // 
      this.UxTextBoxPcName.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxPcName.Location = new Point(93, 145);
      this.UxTextBoxPcName.Name = "UxTextBoxPcName";
      this.UxTextBoxPcName.ReadOnly = true;
      this.UxTextBoxPcName.RootElement.ControlBounds = new Rectangle(93, 145, 100, 20);
      this.UxTextBoxPcName.RootElement.StretchVertically = true;
      this.UxTextBoxPcName.Size = new Size(121, 20);
      this.UxTextBoxPcName.TabIndex = 47;
      // 
      // UxLabelPcName
      // 
      this.UxLabelPcName.BackColor = SystemColors.ControlLightLight;
      this.UxLabelPcName.Location = new Point(11, 146);
      this.UxLabelPcName.Name = "UxLabelPcName";
      this.UxLabelPcName.RootElement.ControlBounds = new Rectangle(11, 146, 100, 18);
      this.UxLabelPcName.Size = new Size(76, 18);
      this.UxLabelPcName.TabIndex = 46;
      this.UxLabelPcName.Text = "This PC Name";
      // 
      // UxSpinPriority
      // 
      this.UxSpinPriority.BackColor = SystemColors.ControlLightLight;
      this.UxSpinPriority.Increment = new decimal(new int[] { 5, 0, 0, 0 });
      this.UxSpinPriority.Location = new Point(286, 145);
      this.UxSpinPriority.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
      this.UxSpinPriority.Name = "UxSpinPriority";
      this.UxSpinPriority.NullableValue = new decimal(new int[] { 50, 0, 0, 0 });
      this.UxSpinPriority.RootElement.ControlBounds = new Rectangle(286, 145, 100, 20);
      this.UxSpinPriority.RootElement.StretchVertically = true;
      this.UxSpinPriority.Size = new Size(52, 20);
      this.UxSpinPriority.TabIndex = 45;
      this.UxSpinPriority.TabStop = false;
      this.UxSpinPriority.Value = new decimal(new int[] { 50, 0, 0, 0 });
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.UxLabelConnected);
      this.groupBox2.Controls.Add(this.UxButtonSQLtest);
      this.groupBox2.Controls.Add(this.radLabel16);
      this.groupBox2.Controls.Add(this.radLabel15);
      this.groupBox2.Controls.Add(this.UxPassword);
      this.groupBox2.Controls.Add(this.UxUsername);
      this.groupBox2.Controls.Add(this.radLabel11);
      this.groupBox2.Controls.Add(this.UxDatabase);
      this.groupBox2.Location = new Point(6, 6);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new Size(304, 136);
      this.groupBox2.TabIndex = 0;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "SkylineConverter Database Location";
      this.groupBox2.Enter += new EventHandler(this.groupBox2_Enter);
      // 
      // UxLabelConnected
      // 
      this.UxLabelConnected.BackColor = SystemColors.ControlLightLight;
      this.UxLabelConnected.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
      this.UxLabelConnected.Location = new Point(6, 107);
      this.UxLabelConnected.Name = "UxLabelConnected";
      this.UxLabelConnected.RootElement.ControlBounds = new Rectangle(6, 107, 100, 18);
      this.UxLabelConnected.Size = new Size(86, 18);
      this.UxLabelConnected.TabIndex = 0;
      this.UxLabelConnected.Text = "Not Connected";
      // 
      // UxButtonSQLtest
      // 
      this.UxButtonSQLtest.BackColor = SystemColors.ControlLightLight;
      this.UxButtonSQLtest.Location = new Point(207, 105);
      this.UxButtonSQLtest.Name = "UxButtonSQLtest";
      this.UxButtonSQLtest.RootElement.ControlBounds = new Rectangle(207, 105, 110, 24);
      this.UxButtonSQLtest.Size = new Size(86, 24);
      this.UxButtonSQLtest.TabIndex = 4;
      this.UxButtonSQLtest.Text = "Connect";
      this.UxButtonSQLtest.Click += new EventHandler(this.UxButtonSQLtest_Click);
      // 
      // radLabel16
      // 
      this.radLabel16.BackColor = SystemColors.ControlLightLight;
      this.radLabel16.Location = new Point(6, 77);
      this.radLabel16.Name = "radLabel16";
      this.radLabel16.RootElement.ControlBounds = new Rectangle(6, 77, 100, 18);
      this.radLabel16.Size = new Size(53, 18);
      this.radLabel16.TabIndex = 7;
      this.radLabel16.Text = "Password";
      // 
      // radLabel15
      // 
      this.radLabel15.BackColor = SystemColors.ControlLightLight;
      this.radLabel15.Location = new Point(6, 48);
      this.radLabel15.Name = "radLabel15";
      this.radLabel15.RootElement.ControlBounds = new Rectangle(6, 48, 100, 18);
      this.radLabel15.Size = new Size(56, 18);
      this.radLabel15.TabIndex = 6;
      this.radLabel15.Text = "Username";
      // 
      // UxPassword
      // 
      this.UxPassword.BackColor = SystemColors.ControlLightLight;
      this.UxPassword.Location = new Point(113, 76);
      this.UxPassword.Name = "UxPassword";
      this.UxPassword.PasswordChar = '*';
      this.UxPassword.RootElement.ControlBounds = new Rectangle(113, 76, 100, 20);
      this.UxPassword.RootElement.StretchVertically = true;
      this.UxPassword.Size = new Size(180, 20);
      this.UxPassword.TabIndex = 3;
      // 
      // UxUsername
      // 
      this.UxUsername.BackColor = SystemColors.ControlLightLight;
      this.UxUsername.Location = new Point(113, 47);
      this.UxUsername.Name = "UxUsername";
      this.UxUsername.RootElement.ControlBounds = new Rectangle(113, 47, 100, 20);
      this.UxUsername.RootElement.StretchVertically = true;
      this.UxUsername.Size = new Size(180, 20);
      this.UxUsername.TabIndex = 2;
      // 
      // radLabel11
      // 
      this.radLabel11.BackColor = SystemColors.ControlLightLight;
      this.radLabel11.Location = new Point(6, 22);
      this.radLabel11.Name = "radLabel11";
      this.radLabel11.RootElement.ControlBounds = new Rectangle(6, 22, 100, 18);
      this.radLabel11.Size = new Size(71, 18);
      this.radLabel11.TabIndex = 5;
      this.radLabel11.Text = "SQL Instance";
      // 
      // UxDatabase
      // 
      this.UxDatabase.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.UxDatabase.BackColor = SystemColors.ControlLightLight;
      this.UxDatabase.Location = new Point(113, 21);
      this.UxDatabase.Name = "UxDatabase";
      this.UxDatabase.RootElement.ControlBounds = new Rectangle(113, 21, 125, 22);
      this.UxDatabase.Size = new Size(180, 20);
      this.UxDatabase.TabIndex = 1;
      // 
      // tabPage2
      // 
      this.tabPage2.Controls.Add(this.UxCheckBoxDebug);
      this.tabPage2.Controls.Add(this.UxButtonResetErrors);
      this.tabPage2.Controls.Add(this.UxTextBoxConversions);
      this.tabPage2.Controls.Add(this.UxTextBoxErrorCount);
      this.tabPage2.Controls.Add(this.radLabel34);
      this.tabPage2.Controls.Add(this.radLabel33);
      this.tabPage2.Controls.Add(this.radLabel18);
      this.tabPage2.Controls.Add(this.radGridViewJobs);
      this.tabPage2.Controls.Add(this.radLabel20);
      this.tabPage2.Controls.Add(this.groupBox1);
      this.tabPage2.Controls.Add(this.UxButtonNeeviaIn);
      this.tabPage2.Controls.Add(this.UxButtonConverterIn);
      this.tabPage2.Controls.Add(this.UxButtonDebugDir);
      this.tabPage2.Controls.Add(this.UxButtonNeeviaErr);
      this.tabPage2.Controls.Add(this.radLabel10);
      this.tabPage2.Controls.Add(this.UxTextBoxNeeviaErrorDir);
      this.tabPage2.Controls.Add(this.UxLabelNeeviaIn);
      this.tabPage2.Controls.Add(this.UxTextBoxNeeviaInDir);
      this.tabPage2.Controls.Add(this.UxLabelConverterIn);
      this.tabPage2.Controls.Add(this.UxTextBoxConverterInDir);
      this.tabPage2.Controls.Add(this.radLabel8);
      this.tabPage2.Controls.Add(this.UxTextBoxDebugDir);
      this.tabPage2.Controls.Add(this.listBox0);
      this.tabPage2.Location = new Point(4, 22);
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.Padding = new Padding(3);
      this.tabPage2.Size = new Size(741, 547);
      this.tabPage2.TabIndex = 1;
      this.tabPage2.Text = "Activity";
      this.tabPage2.UseVisualStyleBackColor = true;
      // 
      // UxCheckBoxDebug
      // 
      this.UxCheckBoxDebug.Location = new Point(305, 180);
      this.UxCheckBoxDebug.Margin = new Padding(2);
      this.UxCheckBoxDebug.Name = "UxCheckBoxDebug";
      this.UxCheckBoxDebug.Size = new Size(122, 18);
      this.UxCheckBoxDebug.TabIndex = 57;
      this.UxCheckBoxDebug.Text = "Enable Debug mode";
      this.UxCheckBoxDebug.ToggleStateChanged += new StateChangedEventHandler(this.UxCheckBoxDebug_ToggleStateChanged);
      // 
      // UxButtonResetErrors
      // 
      this.UxButtonResetErrors.Location = new Point(199, 178);
      this.UxButtonResetErrors.Margin = new Padding(2);
      this.UxButtonResetErrors.Name = "UxButtonResetErrors";
      this.UxButtonResetErrors.Size = new Size(46, 18);
      this.UxButtonResetErrors.TabIndex = 56;
      this.UxButtonResetErrors.Text = "Reset";
      this.UxButtonResetErrors.Click += new EventHandler(this.UxButtonResetErrors_Click);
      // 
      // UxTextBoxConversions
      // 
      this.UxTextBoxConversions.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxConversions.Location = new Point(143, 152);
      this.UxTextBoxConversions.Name = "UxTextBoxConversions";
      this.UxTextBoxConversions.ReadOnly = true;
      this.UxTextBoxConversions.RootElement.ControlBounds = new Rectangle(143, 152, 100, 20);
      this.UxTextBoxConversions.RootElement.StretchVertically = true;
      this.UxTextBoxConversions.Size = new Size(36, 20);
      this.UxTextBoxConversions.TabIndex = 41;
      this.UxTextBoxConversions.Text = "0";
      this.UxTextBoxConversions.TextAlign = HorizontalAlignment.Right;
      // 
      // UxTextBoxErrorCount
      // 
      this.UxTextBoxErrorCount.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxErrorCount.Location = new Point(143, 177);
      this.UxTextBoxErrorCount.Name = "UxTextBoxErrorCount";
      this.UxTextBoxErrorCount.ReadOnly = true;
      this.UxTextBoxErrorCount.RootElement.ControlBounds = new Rectangle(143, 177, 100, 20);
      this.UxTextBoxErrorCount.RootElement.StretchVertically = true;
      this.UxTextBoxErrorCount.Size = new Size(36, 20);
      this.UxTextBoxErrorCount.TabIndex = 32;
      this.UxTextBoxErrorCount.Text = "0";
      this.UxTextBoxErrorCount.TextAlign = HorizontalAlignment.Right;
      // 
      // radLabel34
      // 
      this.radLabel34.BackColor = SystemColors.ControlLightLight;
      this.radLabel34.Location = new Point(6, 153);
      this.radLabel34.Name = "radLabel34";
      this.radLabel34.RootElement.ControlBounds = new Rectangle(6, 153, 100, 18);
      this.radLabel34.Size = new Size(90, 18);
      this.radLabel34.TabIndex = 42;
      this.radLabel34.Text = "PDF Conversions";
      // 
      // radLabel33
      // 
      this.radLabel33.BackColor = SystemColors.ControlLightLight;
      this.radLabel33.Location = new Point(6, 178);
      this.radLabel33.Name = "radLabel33";
      this.radLabel33.RootElement.ControlBounds = new Rectangle(6, 178, 100, 18);
      this.radLabel33.Size = new Size(35, 18);
      this.radLabel33.TabIndex = 40;
      this.radLabel33.Text = "Errors";
      // 
      // radLabel18
      // 
      this.radLabel18.BackColor = SystemColors.ControlLightLight;
      this.radLabel18.Location = new Point(6, 390);
      this.radLabel18.Name = "radLabel18";
      this.radLabel18.RootElement.ControlBounds = new Rectangle(6, 390, 100, 18);
      this.radLabel18.Size = new Size(123, 18);
      this.radLabel18.TabIndex = 55;
      this.radLabel18.Text = "Active PDF Conversions";
      // 
      // radGridViewJobs
      // 
      this.radGridViewJobs.AllowDrop = true;
      this.radGridViewJobs.AutoScroll = true;
      this.radGridViewJobs.BackColor = SystemColors.ControlLightLight;
      this.radGridViewJobs.Location = new Point(6, 414);
      this.radGridViewJobs.MasterTemplate.AllowAddNewRow = false;
      this.radGridViewJobs.MasterTemplate.AllowCellContextMenu = false;
      this.radGridViewJobs.MasterTemplate.AllowColumnChooser = false;
      this.radGridViewJobs.MasterTemplate.AllowColumnHeaderContextMenu = false;
      this.radGridViewJobs.MasterTemplate.AllowDeleteRow = false;
      this.radGridViewJobs.MasterTemplate.AllowDragToGroup = false;
      this.radGridViewJobs.MasterTemplate.AllowEditRow = false;
      this.radGridViewJobs.MasterTemplate.AllowRowReorder = true;
      this.radGridViewJobs.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
      this.radGridViewJobs.MasterTemplate.ShowFilteringRow = false;
      this.radGridViewJobs.MasterTemplate.ViewDefinition = jobsViewDefinition;
      this.radGridViewJobs.Name = "radGridViewJobs";
      this.radGridViewJobs.RootElement.ControlBounds = new Rectangle(6, 414, 240, 150);
      this.radGridViewJobs.ShowGroupPanel = false;
      this.radGridViewJobs.Size = new Size(732, 126);
      this.radGridViewJobs.TabIndex = 54;
      // 
      // radLabel20
      // 
      this.radLabel20.BackColor = SystemColors.ControlLightLight;
      this.radLabel20.Location = new Point(3, 207);
      this.radLabel20.Name = "radLabel20";
      this.radLabel20.RootElement.ControlBounds = new Rectangle(3, 207, 100, 18);
      this.radLabel20.Size = new Size(62, 18);
      this.radLabel20.TabIndex = 47;
      this.radLabel20.Text = "Debug Log";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.UxCheckBoxEmailErrors);
      this.groupBox1.Controls.Add(this.UxButtonSave);
      this.groupBox1.Controls.Add(this.radLabel12);
      this.groupBox1.Controls.Add(this.UxCompanyName);
      this.groupBox1.Controls.Add(this.UxButtonTest);
      this.groupBox1.Controls.Add(this.UxSMTPto);
      this.groupBox1.Controls.Add(this.radLabel4);
      this.groupBox1.Location = new Point(431, 25);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new Size(304, 114);
      this.groupBox1.TabIndex = 46;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Email settings (optional)";
      // 
      // UxCheckBoxEmailErrors
      // 
      this.UxCheckBoxEmailErrors.BackColor = SystemColors.ControlLightLight;
      this.UxCheckBoxEmailErrors.Location = new Point(6, 85);
      this.UxCheckBoxEmailErrors.Name = "UxCheckBoxEmailErrors";
      this.UxCheckBoxEmailErrors.RootElement.ControlBounds = new Rectangle(6, 85, 100, 18);
      this.UxCheckBoxEmailErrors.RootElement.StretchHorizontally = true;
      this.UxCheckBoxEmailErrors.RootElement.StretchVertically = true;
      this.UxCheckBoxEmailErrors.Size = new Size(79, 18);
      this.UxCheckBoxEmailErrors.TabIndex = 11;
      this.UxCheckBoxEmailErrors.Text = "Email Errors";
      // 
      // UxButtonSave
      // 
      this.UxButtonSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.UxButtonSave.BackColor = SystemColors.ControlLightLight;
      this.UxButtonSave.Location = new Point(195, 82);
      this.UxButtonSave.Name = "UxButtonSave";
      this.UxButtonSave.RootElement.ControlBounds = new Rectangle(195, 82, 110, 24);
      this.UxButtonSave.Size = new Size(46, 24);
      this.UxButtonSave.TabIndex = 27;
      this.UxButtonSave.Text = "Save";
      this.UxButtonSave.Click += new EventHandler(this.UxButtonSave_Click);
      // 
      // radLabel12
      // 
      this.radLabel12.BackColor = SystemColors.ControlLightLight;
      this.radLabel12.Location = new Point(6, 50);
      this.radLabel12.Name = "radLabel12";
      this.radLabel12.RootElement.ControlBounds = new Rectangle(6, 50, 100, 18);
      this.radLabel12.Size = new Size(85, 18);
      this.radLabel12.TabIndex = 19;
      this.radLabel12.Text = "Company name";
      // 
      // UxCompanyName
      // 
      this.UxCompanyName.BackColor = SystemColors.ControlLightLight;
      this.UxCompanyName.Controls.Add(this.radLabel13);
      this.UxCompanyName.Controls.Add(this.radTextBox2);
      this.UxCompanyName.Location = new Point(113, 49);
      this.UxCompanyName.Name = "UxCompanyName";
      this.UxCompanyName.RootElement.ControlBounds = new Rectangle(113, 49, 100, 20);
      this.UxCompanyName.RootElement.StretchVertically = true;
      this.UxCompanyName.Size = new Size(180, 20);
      this.UxCompanyName.TabIndex = 10;
      // 
      // radLabel13
      // 
      this.radLabel13.BackColor = SystemColors.ControlLightLight;
      this.radLabel13.Location = new Point(0, 26);
      this.radLabel13.Name = "radLabel13";
      this.radLabel13.RootElement.ControlBounds = new Rectangle(0, 26, 100, 18);
      this.radLabel13.Size = new Size(88, 18);
      this.radLabel13.TabIndex = 12;
      this.radLabel13.Text = "SMTP Username";
      // 
      // radTextBox2
      // 
      this.radTextBox2.BackColor = SystemColors.ControlLightLight;
      this.radTextBox2.Location = new Point(0, 50);
      this.radTextBox2.Name = "radTextBox2";
      this.radTextBox2.RootElement.ControlBounds = new Rectangle(0, 50, 100, 20);
      this.radTextBox2.RootElement.StretchVertically = true;
      this.radTextBox2.Size = new Size(117, 20);
      this.radTextBox2.TabIndex = 11;
      // 
      // UxButtonTest
      // 
      this.UxButtonTest.BackColor = SystemColors.ControlLightLight;
      this.UxButtonTest.Location = new Point(247, 82);
      this.UxButtonTest.Name = "UxButtonTest";
      this.UxButtonTest.RootElement.ControlBounds = new Rectangle(247, 82, 110, 24);
      this.UxButtonTest.Size = new Size(46, 24);
      this.UxButtonTest.TabIndex = 11;
      this.UxButtonTest.Text = "Test";
      this.UxButtonTest.Click += new EventHandler(this.UxButtonTest_Click_1);
      // 
      // UxSMTPto
      // 
      this.UxSMTPto.BackColor = SystemColors.ControlLightLight;
      this.UxSMTPto.Controls.Add(this.radLabel7);
      this.UxSMTPto.Controls.Add(this.radTextBox8);
      this.UxSMTPto.Location = new Point(113, 23);
      this.UxSMTPto.Name = "UxSMTPto";
      this.UxSMTPto.RootElement.ControlBounds = new Rectangle(113, 23, 100, 20);
      this.UxSMTPto.RootElement.StretchVertically = true;
      this.UxSMTPto.Size = new Size(180, 20);
      this.UxSMTPto.TabIndex = 8;
      // 
      // radLabel7
      // 
      this.radLabel7.BackColor = SystemColors.ControlLightLight;
      this.radLabel7.Location = new Point(0, 26);
      this.radLabel7.Name = "radLabel7";
      this.radLabel7.RootElement.ControlBounds = new Rectangle(0, 26, 100, 18);
      this.radLabel7.Size = new Size(88, 18);
      this.radLabel7.TabIndex = 12;
      this.radLabel7.Text = "SMTP Username";
      // 
      // radTextBox8
      // 
      this.radTextBox8.BackColor = SystemColors.ControlLightLight;
      this.radTextBox8.Location = new Point(0, 50);
      this.radTextBox8.Name = "radTextBox8";
      this.radTextBox8.RootElement.ControlBounds = new Rectangle(0, 50, 100, 20);
      this.radTextBox8.RootElement.StretchVertically = true;
      this.radTextBox8.Size = new Size(117, 20);
      this.radTextBox8.TabIndex = 11;
      // 
      // radLabel4
      // 
      this.radLabel4.BackColor = SystemColors.ControlLightLight;
      this.radLabel4.Location = new Point(6, 24);
      this.radLabel4.Name = "radLabel4";
      this.radLabel4.RootElement.ControlBounds = new Rectangle(6, 24, 100, 18);
      this.radLabel4.Size = new Size(101, 18);
      this.radLabel4.TabIndex = 14;
      this.radLabel4.Text = "Email To addresses";
      // 
      // UxButtonNeeviaIn
      // 
      this.UxButtonNeeviaIn.BackColor = SystemColors.ControlLightLight;
      this.UxButtonNeeviaIn.Location = new Point(358, 86);
      this.UxButtonNeeviaIn.Name = "UxButtonNeeviaIn";
      this.UxButtonNeeviaIn.RootElement.ControlBounds = new Rectangle(358, 86, 110, 24);
      this.UxButtonNeeviaIn.Size = new Size(46, 24);
      this.UxButtonNeeviaIn.TabIndex = 44;
      this.UxButtonNeeviaIn.Text = "Open";
      this.UxButtonNeeviaIn.Click += new EventHandler(this.UxButtonNeeviaIn_Click_1);
      // 
      // UxButtonConverterIn
      // 
      this.UxButtonConverterIn.BackColor = SystemColors.ControlLightLight;
      this.UxButtonConverterIn.Location = new Point(358, 56);
      this.UxButtonConverterIn.Name = "UxButtonConverterIn";
      this.UxButtonConverterIn.RootElement.ControlBounds = new Rectangle(358, 56, 110, 24);
      this.UxButtonConverterIn.Size = new Size(46, 24);
      this.UxButtonConverterIn.TabIndex = 43;
      this.UxButtonConverterIn.Text = "Open";
      this.UxButtonConverterIn.Click += new EventHandler(this.UxButtonConverterIn_Click_1);
      // 
      // UxButtonDebugDir
      // 
      this.UxButtonDebugDir.BackColor = SystemColors.ControlLightLight;
      this.UxButtonDebugDir.Location = new Point(358, 26);
      this.UxButtonDebugDir.Name = "UxButtonDebugDir";
      this.UxButtonDebugDir.RootElement.ControlBounds = new Rectangle(358, 26, 110, 24);
      this.UxButtonDebugDir.Size = new Size(46, 24);
      this.UxButtonDebugDir.TabIndex = 41;
      this.UxButtonDebugDir.Text = "Open";
      this.UxButtonDebugDir.Click += new EventHandler(this.UxButtonDebugDir_Click_1);
      // 
      // UxButtonNeeviaErr
      // 
      this.UxButtonNeeviaErr.BackColor = SystemColors.ControlLightLight;
      this.UxButtonNeeviaErr.Location = new Point(358, 116);
      this.UxButtonNeeviaErr.Name = "UxButtonNeeviaErr";
      this.UxButtonNeeviaErr.RootElement.ControlBounds = new Rectangle(358, 116, 110, 24);
      this.UxButtonNeeviaErr.Size = new Size(46, 24);
      this.UxButtonNeeviaErr.TabIndex = 40;
      this.UxButtonNeeviaErr.Text = "Open";
      this.UxButtonNeeviaErr.Click += new EventHandler(this.UxButtonNeeviaErr_Click_1);
      // 
      // radLabel10
      // 
      this.radLabel10.BackColor = SystemColors.ControlLightLight;
      this.radLabel10.Location = new Point(6, 119);
      this.radLabel10.Name = "radLabel10";
      this.radLabel10.RootElement.ControlBounds = new Rectangle(6, 119, 100, 18);
      this.radLabel10.Size = new Size(116, 18);
      this.radLabel10.TabIndex = 39;
      this.radLabel10.Text = "Neevia Error Directory";
      // 
      // UxTextBoxNeeviaErrorDir
      // 
      this.UxTextBoxNeeviaErrorDir.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxNeeviaErrorDir.Location = new Point(143, 120);
      this.UxTextBoxNeeviaErrorDir.Name = "UxTextBoxNeeviaErrorDir";
      this.UxTextBoxNeeviaErrorDir.ReadOnly = true;
      this.UxTextBoxNeeviaErrorDir.RootElement.ControlBounds = new Rectangle(143, 120, 100, 20);
      this.UxTextBoxNeeviaErrorDir.RootElement.StretchVertically = true;
      this.UxTextBoxNeeviaErrorDir.Size = new Size(209, 20);
      this.UxTextBoxNeeviaErrorDir.TabIndex = 31;
      // 
      // UxLabelNeeviaIn
      // 
      this.UxLabelNeeviaIn.BackColor = SystemColors.ControlLightLight;
      this.UxLabelNeeviaIn.Location = new Point(6, 89);
      this.UxLabelNeeviaIn.Name = "UxLabelNeeviaIn";
      this.UxLabelNeeviaIn.RootElement.ControlBounds = new Rectangle(6, 89, 100, 18);
      this.UxLabelNeeviaIn.Size = new Size(104, 18);
      this.UxLabelNeeviaIn.TabIndex = 37;
      this.UxLabelNeeviaIn.Text = "Neevia IN Directory";
      // 
      // UxTextBoxNeeviaInDir
      // 
      this.UxTextBoxNeeviaInDir.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxNeeviaInDir.Location = new Point(143, 88);
      this.UxTextBoxNeeviaInDir.Name = "UxTextBoxNeeviaInDir";
      this.UxTextBoxNeeviaInDir.ReadOnly = true;
      this.UxTextBoxNeeviaInDir.RootElement.ControlBounds = new Rectangle(143, 88, 100, 20);
      this.UxTextBoxNeeviaInDir.RootElement.StretchVertically = true;
      this.UxTextBoxNeeviaInDir.Size = new Size(209, 20);
      this.UxTextBoxNeeviaInDir.TabIndex = 30;
      // 
      // UxLabelConverterIn
      // 
      this.UxLabelConverterIn.BackColor = SystemColors.ControlLightLight;
      this.UxLabelConverterIn.Location = new Point(6, 59);
      this.UxLabelConverterIn.Name = "UxLabelConverterIn";
      this.UxLabelConverterIn.RootElement.ControlBounds = new Rectangle(6, 59, 100, 18);
      this.UxLabelConverterIn.Size = new Size(119, 18);
      this.UxLabelConverterIn.TabIndex = 35;
      this.UxLabelConverterIn.Text = "Converter IN Directory";
      // 
      // UxTextBoxConverterInDir
      // 
      this.UxTextBoxConverterInDir.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxConverterInDir.Location = new Point(143, 58);
      this.UxTextBoxConverterInDir.Name = "UxTextBoxConverterInDir";
      this.UxTextBoxConverterInDir.ReadOnly = true;
      this.UxTextBoxConverterInDir.RootElement.ControlBounds = new Rectangle(143, 58, 100, 20);
      this.UxTextBoxConverterInDir.RootElement.StretchVertically = true;
      this.UxTextBoxConverterInDir.Size = new Size(209, 20);
      this.UxTextBoxConverterInDir.TabIndex = 29;
      this.UxTextBoxConverterInDir.Text = "Not Configured";
      // 
      // radLabel8
      // 
      this.radLabel8.BackColor = SystemColors.ControlLightLight;
      this.radLabel8.Location = new Point(6, 26);
      this.radLabel8.Name = "radLabel8";
      this.radLabel8.RootElement.ControlBounds = new Rectangle(6, 26, 100, 18);
      this.radLabel8.Size = new Size(89, 18);
      this.radLabel8.TabIndex = 29;
      this.radLabel8.Text = "Debug Directory";
      // 
      // UxTextBoxDebugDir
      // 
      this.UxTextBoxDebugDir.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxDebugDir.Location = new Point(143, 25);
      this.UxTextBoxDebugDir.Name = "UxTextBoxDebugDir";
      this.UxTextBoxDebugDir.ReadOnly = true;
      this.UxTextBoxDebugDir.RootElement.ControlBounds = new Rectangle(143, 25, 100, 20);
      this.UxTextBoxDebugDir.RootElement.StretchVertically = true;
      this.UxTextBoxDebugDir.Size = new Size(209, 20);
      this.UxTextBoxDebugDir.TabIndex = 28;
      // 
      // listBox0
      // 
      this.listBox0.FormattingEnabled = true;
      this.listBox0.Location = new Point(3, 231);
      this.listBox0.Name = "listBox0";
      this.listBox0.Size = new Size(733, 147);
      this.listBox0.TabIndex = 26;
      // 
      // tabPage3
      // 
      this.tabPage3.Controls.Add(this.UxTextBoxErrorDetails);
      this.tabPage3.Controls.Add(this.UxButtonExport);
      this.tabPage3.Controls.Add(this.UxDropDownListConverters);
      this.tabPage3.Controls.Add(this.UxLabelConverters);
      this.tabPage3.Controls.Add(this.UxLabelFromDate);
      this.tabPage3.Controls.Add(this.UxButtonClearErrors);
      this.tabPage3.Controls.Add(this.UxDateTimePicker);
      this.tabPage3.Controls.Add(this.UxButtonLoadErrors);
      this.tabPage3.Controls.Add(this.radGridErrors);
      this.tabPage3.Location = new Point(4, 22);
      this.tabPage3.Name = "tabPage3";
      this.tabPage3.Padding = new Padding(3);
      this.tabPage3.Size = new Size(741, 547);
      this.tabPage3.TabIndex = 2;
      this.tabPage3.Text = "Errors";
      this.tabPage3.UseVisualStyleBackColor = true;
      // 
      // UxTextBoxErrorDetails
      // 
      this.UxTextBoxErrorDetails.BackColor = SystemColors.ControlLightLight;
      this.UxTextBoxErrorDetails.Location = new Point(7, 370);
      this.UxTextBoxErrorDetails.Multiline = true;
      this.UxTextBoxErrorDetails.Name = "UxTextBoxErrorDetails";
      this.UxTextBoxErrorDetails.RootElement.ControlBounds = new Rectangle(7, 370, 125, 22);
      this.UxTextBoxErrorDetails.Size = new Size(728, 131);
      this.UxTextBoxErrorDetails.TabIndex = 7;
      // 
      // UxButtonExport
      // 
      this.UxButtonExport.BackColor = SystemColors.ControlLightLight;
      this.UxButtonExport.Location = new Point(489, 517);
      this.UxButtonExport.Name = "UxButtonExport";
      this.UxButtonExport.RootElement.ControlBounds = new Rectangle(489, 517, 110, 24);
      this.UxButtonExport.Size = new Size(90, 24);
      this.UxButtonExport.TabIndex = 2;
      this.UxButtonExport.Text = "Export to CSV";
      this.UxButtonExport.Click += new EventHandler(this.UxButtonExport_Click);
      // 
      // UxDropDownListConverters
      // 
      this.UxDropDownListConverters.BackColor = SystemColors.ControlLightLight;
      this.UxDropDownListConverters.DropDownAnimationEnabled = true;
      this.UxDropDownListConverters.DropDownHeight = 80;
      this.UxDropDownListConverters.ItemHeight = 14;
      this.UxDropDownListConverters.Location = new Point(366, 520);
      this.UxDropDownListConverters.Name = "UxDropDownListConverters";
      this.UxDropDownListConverters.RootElement.ControlBounds = new Rectangle(366, 520, 125, 20);
      this.UxDropDownListConverters.RootElement.StretchVertically = true;
      this.UxDropDownListConverters.Size = new Size(107, 20);
      this.UxDropDownListConverters.TabIndex = 6;
      this.UxDropDownListConverters.Text = "radDropDownList1";
      // 
      // UxLabelConverters
      // 
      this.UxLabelConverters.AutoSize = true;
      this.UxLabelConverters.Location = new Point(265, 524);
      this.UxLabelConverters.Name = "UxLabelConverters";
      this.UxLabelConverters.Size = new Size(98, 13);
      this.UxLabelConverters.TabIndex = 5;
      this.UxLabelConverters.Text = "for PDF Converter: ";
      // 
      // UxLabelFromDate
      // 
      this.UxLabelFromDate.AutoSize = true;
      this.UxLabelFromDate.Location = new Point(63, 524);
      this.UxLabelFromDate.Name = "UxLabelFromDate";
      this.UxLabelFromDate.Size = new Size(95, 13);
      this.UxLabelFromDate.TabIndex = 4;
      this.UxLabelFromDate.Text = "After and including";
      // 
      // UxButtonClearErrors
      // 
      this.UxButtonClearErrors.BackColor = SystemColors.ControlLightLight;
      this.UxButtonClearErrors.Location = new Point(625, 517);
      this.UxButtonClearErrors.Name = "UxButtonClearErrors";
      this.UxButtonClearErrors.RootElement.ControlBounds = new Rectangle(625, 517, 110, 24);
      this.UxButtonClearErrors.Size = new Size(110, 24);
      this.UxButtonClearErrors.TabIndex = 3;
      this.UxButtonClearErrors.Text = "Delete old Errors";
      this.UxButtonClearErrors.Click += new EventHandler(this.UxButtonClearErrors_Click);
      // 
      // UxDateTimePicker
      // 
      this.UxDateTimePicker.BackColor = SystemColors.ControlLightLight;
      this.UxDateTimePicker.Location = new Point(164, 521);
      this.UxDateTimePicker.Name = "UxDateTimePicker";
      this.UxDateTimePicker.RootElement.ControlBounds = new Rectangle(164, 521, 164, 20);
      this.UxDateTimePicker.RootElement.StretchVertically = true;
      this.UxDateTimePicker.Size = new Size(95, 20);
      this.UxDateTimePicker.TabIndex = 2;
      this.UxDateTimePicker.TabStop = false;
      this.UxDateTimePicker.Text = "17 June 2015";
      this.UxDateTimePicker.Value = new DateTime(2015, 6, 17, 0, 0, 0, 0);
      // 
      // UxButtonLoadErrors
      // 
      this.UxButtonLoadErrors.BackColor = SystemColors.ControlLightLight;
      this.UxButtonLoadErrors.Location = new Point(7, 517);
      this.UxButtonLoadErrors.Name = "UxButtonLoadErrors";
      this.UxButtonLoadErrors.RootElement.ControlBounds = new Rectangle(7, 517, 110, 24);
      this.UxButtonLoadErrors.Size = new Size(50, 24);
      this.UxButtonLoadErrors.TabIndex = 1;
      this.UxButtonLoadErrors.Text = "Load";
      this.UxButtonLoadErrors.Click += new EventHandler(this.UxButtonLoadErrors_Click);
      // 
      // radGridErrors
      // 
      this.radGridErrors.AutoSizeRows = true;
      this.radGridErrors.BackColor = SystemColors.ControlLightLight;
      this.radGridErrors.Location = new Point(7, 6);
      this.radGridErrors.MasterTemplate.AllowAddNewRow = false;
      this.radGridErrors.MasterTemplate.AllowCellContextMenu = false;
      this.radGridErrors.MasterTemplate.AllowColumnChooser = false;
      this.radGridErrors.MasterTemplate.AllowDeleteRow = false;
      this.radGridErrors.MasterTemplate.AllowDragToGroup = false;
      this.radGridErrors.MasterTemplate.AllowEditRow = false;
      this.radGridErrors.MasterTemplate.EnableFiltering = true;
      this.radGridErrors.MasterTemplate.ShowFilteringRow = false;
      this.radGridErrors.MasterTemplate.ViewDefinition = errorsViewDefinition;
      this.radGridErrors.Name = "radGridErrors";
      this.radGridErrors.RootElement.ControlBounds = new Rectangle(7, 6, 240, 150);
      this.radGridErrors.ShowGroupPanel = false;
      this.radGridErrors.Size = new Size(728, 358);
      this.radGridErrors.TabIndex = 0;
      this.radGridErrors.CellClick += new GridViewCellEventHandler(this.radGridErrors_CellClick);
      this.radGridErrors.Click += new EventHandler(this.radGridErrors_Click);
      // 
      // UxButtonClose
      // 
      this.UxButtonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.UxButtonClose.BackColor = SystemColors.ControlLightLight;
      this.UxButtonClose.Location = new Point(12, 591);
      this.UxButtonClose.Name = "UxButtonClose";
      this.UxButtonClose.RootElement.ControlBounds = new Rectangle(12, 591, 110, 24);
      this.UxButtonClose.Size = new Size(70, 24);
      this.UxButtonClose.TabIndex = 53;
      this.UxButtonClose.Text = "Close";
      this.UxButtonClose.Click += new EventHandler(this.UxButtonClose_Click);
      // 
      // _timerRefresh
      // 
      this._timerRefresh.Interval = 1000;
      this._timerRefresh.Tick += new EventHandler(this._timerRefresh_Tick_1);
      // 
      // UxLabelVersion
      // 
      this.UxLabelVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.UxLabelVersion.AutoSize = true;
      this.UxLabelVersion.Location = new Point(664, 599);
      this.UxLabelVersion.Name = "UxLabelVersion";
      this.UxLabelVersion.Size = new Size(41, 13);
      this.UxLabelVersion.TabIndex = 54;
      this.UxLabelVersion.Text = "version";
      // 
      // UxCheckBoxWait
      // 
      this.UxCheckBoxWait.BackColor = SystemColors.ControlLightLight;
      this.UxCheckBoxWait.Location = new Point(88, 594);
      this.UxCheckBoxWait.Name = "UxCheckBoxWait";
      this.UxCheckBoxWait.RootElement.ControlBounds = new Rectangle(88, 594, 100, 18);
      this.UxCheckBoxWait.RootElement.StretchHorizontally = true;
      this.UxCheckBoxWait.RootElement.StretchVertically = true;
      this.UxCheckBoxWait.Size = new Size(272, 18);
      this.UxCheckBoxWait.TabIndex = 55;
      this.UxCheckBoxWait.Text = "Close after the current PDF conversion is complete";
      this.UxCheckBoxWait.ToggleStateChanged += new StateChangedEventHandler(this.UxCheckBoxWait_ToggleStateChanged);
      // 
      // FormConverter
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(768, 624);
      this.Controls.Add(this.UxCheckBoxWait);
      this.Controls.Add(this.UxLabelVersion);
      this.Controls.Add(this.UxButtonClose);
      this.Controls.Add(this.tabControl1);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.Name = "FormConverter";
      this.SizeGripStyle = SizeGripStyle.Show;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "Skyline PDF Converter Setup";
      this.Load += new EventHandler(this.Form1_Load);
      this.tabControl1.ResumeLayout(false);
      this.tabPage1.ResumeLayout(false);
      this.groupBoxWebsites.ResumeLayout(false);
      this.groupBoxWebsites.PerformLayout();
      ((ISupportInitialize)(this.UxButtonDeleteWebsite)).EndInit();
      ((ISupportInitialize)(this.UxLabelOnline)).EndInit();
      ((ISupportInitialize)(this.UxCheckBoxWebsiteOnline)).EndInit();
      ((ISupportInitialize)(this.radButton7)).EndInit();
      ((ISupportInitialize)(this.radButton6)).EndInit();
      ((ISupportInitialize)(this.radButton5)).EndInit();
      ((ISupportInitialize)(this.radButton4)).EndInit();
      ((ISupportInitialize)(this.UxButtonTestURL)).EndInit();
      ((ISupportInitialize)(this.UxListInstances)).EndInit();
      ((ISupportInitialize)(this.UxButtonAddWebsite)).EndInit();
      ((ISupportInitialize)(this.UxButtonUpdateWebsite)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceErrors)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceDriver)).EndInit();
      ((ISupportInitialize)(this.radLabel30)).EndInit();
      ((ISupportInitialize)(this.radLabel29)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceDocuments)).EndInit();
      ((ISupportInitialize)(this.radLabel28)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceUpload)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceUrl)).EndInit();
      ((ISupportInitialize)(this.radLabel27)).EndInit();
      ((ISupportInitialize)(this.radLabel26)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxInstanceName)).EndInit();
      ((ISupportInitialize)(this.radLabel25)).EndInit();
      this.groupBoxServices.ResumeLayout(false);
      this.groupBoxServices.PerformLayout();
      ((ISupportInitialize)(this.UxButtonStop)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxPdfConverterStatus)).EndInit();
      ((ISupportInitialize)(this.radLabel32)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxOfficeTimeout)).EndInit();
      ((ISupportInitialize)(this.radLabel31)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxDCStartStatus)).EndInit();
      ((ISupportInitialize)(this.radLabel23)).EndInit();
      ((ISupportInitialize)(this.UxButtonRestart)).EndInit();
      ((ISupportInitialize)(this.UxButtonSaveTimeout)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxNeeviaTimeout)).EndInit();
      ((ISupportInitialize)(this.radLabel9)).EndInit();
      this.groupBoxConverters.ResumeLayout(false);
      this.groupBoxConverters.PerformLayout();
      ((ISupportInitialize)(this.UxCheckBoxBusy)).EndInit();
      ((ISupportInitialize)(this.radLabel14)).EndInit();
      ((ISupportInitialize)(this.UxLabelAreadyAdded)).EndInit();
      ((ISupportInitialize)(this.radButtonRefresh)).EndInit();
      ((ISupportInitialize)(this.UxButtonDeleteConverter)).EndInit();
      ((ISupportInitialize)(this.UxCheckBoxOnline)).EndInit();
      ((ISupportInitialize)(this.UxSpinConverterPriority)).EndInit();
      ((ISupportInitialize)(this.UxButtonUpdate)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxPdfConverter)).EndInit();
      ((ISupportInitialize)(this.radLabel24)).EndInit();
      ((ISupportInitialize)(this.radLabel22)).EndInit();
      ((ISupportInitialize)(this.radLabel21)).EndInit();
      ((ISupportInitialize)(this.radGridPdfConverter.MasterTemplate)).EndInit();
      ((ISupportInitialize)(this.radGridPdfConverter)).EndInit();
      ((ISupportInitialize)(this.UxButtonAddConverter)).EndInit();
      ((ISupportInitialize)(this.UxLabelPriority)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxPcName)).EndInit();
      ((ISupportInitialize)(this.UxLabelPcName)).EndInit();
      ((ISupportInitialize)(this.UxSpinPriority)).EndInit();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      ((ISupportInitialize)(this.UxLabelConnected)).EndInit();
      ((ISupportInitialize)(this.UxButtonSQLtest)).EndInit();
      ((ISupportInitialize)(this.radLabel16)).EndInit();
      ((ISupportInitialize)(this.radLabel15)).EndInit();
      ((ISupportInitialize)(this.UxPassword)).EndInit();
      ((ISupportInitialize)(this.UxUsername)).EndInit();
      ((ISupportInitialize)(this.radLabel11)).EndInit();
      ((ISupportInitialize)(this.UxDatabase)).EndInit();
      this.tabPage2.ResumeLayout(false);
      this.tabPage2.PerformLayout();
      ((ISupportInitialize)(this.UxCheckBoxDebug)).EndInit();
      ((ISupportInitialize)(this.UxButtonResetErrors)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxConversions)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxErrorCount)).EndInit();
      ((ISupportInitialize)(this.radLabel34)).EndInit();
      ((ISupportInitialize)(this.radLabel33)).EndInit();
      ((ISupportInitialize)(this.radLabel18)).EndInit();
      ((ISupportInitialize)(this.radGridViewJobs.MasterTemplate)).EndInit();
      ((ISupportInitialize)(this.radGridViewJobs)).EndInit();
      ((ISupportInitialize)(this.radLabel20)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((ISupportInitialize)(this.UxCheckBoxEmailErrors)).EndInit();
      ((ISupportInitialize)(this.UxButtonSave)).EndInit();
      ((ISupportInitialize)(this.radLabel12)).EndInit();
      ((ISupportInitialize)(this.UxCompanyName)).EndInit();
      this.UxCompanyName.ResumeLayout(false);
      this.UxCompanyName.PerformLayout();
      ((ISupportInitialize)(this.radLabel13)).EndInit();
      ((ISupportInitialize)(this.radTextBox2)).EndInit();
      ((ISupportInitialize)(this.UxButtonTest)).EndInit();
      ((ISupportInitialize)(this.UxSMTPto)).EndInit();
      this.UxSMTPto.ResumeLayout(false);
      this.UxSMTPto.PerformLayout();
      ((ISupportInitialize)(this.radLabel7)).EndInit();
      ((ISupportInitialize)(this.radTextBox8)).EndInit();
      ((ISupportInitialize)(this.radLabel4)).EndInit();
      ((ISupportInitialize)(this.UxButtonNeeviaIn)).EndInit();
      ((ISupportInitialize)(this.UxButtonConverterIn)).EndInit();
      ((ISupportInitialize)(this.UxButtonDebugDir)).EndInit();
      ((ISupportInitialize)(this.UxButtonNeeviaErr)).EndInit();
      ((ISupportInitialize)(this.radLabel10)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxNeeviaErrorDir)).EndInit();
      ((ISupportInitialize)(this.UxLabelNeeviaIn)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxNeeviaInDir)).EndInit();
      ((ISupportInitialize)(this.UxLabelConverterIn)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxConverterInDir)).EndInit();
      ((ISupportInitialize)(this.radLabel8)).EndInit();
      ((ISupportInitialize)(this.UxTextBoxDebugDir)).EndInit();
      this.tabPage3.ResumeLayout(false);
      this.tabPage3.PerformLayout();
      ((ISupportInitialize)(this.UxTextBoxErrorDetails)).EndInit();
      ((ISupportInitialize)(this.UxButtonExport)).EndInit();
      ((ISupportInitialize)(this.UxDropDownListConverters)).EndInit();
      ((ISupportInitialize)(this.UxButtonClearErrors)).EndInit();
      ((ISupportInitialize)(this.UxDateTimePicker)).EndInit();
      ((ISupportInitialize)(this.UxButtonLoadErrors)).EndInit();
      ((ISupportInitialize)(this.radGridErrors.MasterTemplate)).EndInit();
      ((ISupportInitialize)(this.radGridErrors)).EndInit();
      ((ISupportInitialize)(this.UxButtonClose)).EndInit();
      ((ISupportInitialize)(this.UxCheckBoxWait)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
