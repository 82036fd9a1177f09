namespace EvlaVioEasyConfig
{
    partial class Form1
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.txtFimwVersion = new System.Windows.Forms.Label();
            this.txtSn = new System.Windows.Forms.Label();
            this.txtPn = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.Label();
            this.labInfoFirm = new System.Windows.Forms.Label();
            this.labInfoSN = new System.Windows.Forms.Label();
            this.labInfoPN = new System.Windows.Forms.Label();
            this.labInfoName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labInfoProperty = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtLang = new System.Windows.Forms.Label();
            this.imgLang = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.Title = new System.Windows.Forms.Label();
            this.labSubTitle = new System.Windows.Forms.Label();
            this.labRfidMode = new System.Windows.Forms.Label();
            this.selModeRFID = new System.Windows.Forms.ComboBox();
            this.labPower = new System.Windows.Forms.Label();
            this.labPreRFID = new System.Windows.Forms.Label();
            this.labSufRFID = new System.Windows.Forms.Label();
            this.labPre2D = new System.Windows.Forms.Label();
            this.labSuf2D = new System.Windows.Forms.Label();
            this.labEndLine = new System.Windows.Forms.Label();
            this.lab2DMode = new System.Windows.Forms.Label();
            this.labTimeout = new System.Windows.Forms.Label();
            this.labKeyboardType = new System.Windows.Forms.Label();
            this.labReadMode = new System.Windows.Forms.Label();
            this.labStartEPC = new System.Windows.Forms.Label();
            this.labLongEPC = new System.Windows.Forms.Label();
            this.labSysNum = new System.Windows.Forms.Label();
            this.subTitleKeyboard = new System.Windows.Forms.Label();
            this.setPower = new System.Windows.Forms.NumericUpDown();
            this.txtPreRFID = new System.Windows.Forms.TextBox();
            this.txtSufRFID = new System.Windows.Forms.TextBox();
            this.txtPre2D = new System.Windows.Forms.TextBox();
            this.txtSuf2D = new System.Windows.Forms.TextBox();
            this.txtEndLine = new System.Windows.Forms.ComboBox();
            this.setTimeout2D = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.selMode2D = new System.Windows.Forms.ComboBox();
            this.selTypeKeyboard = new System.Windows.Forms.ComboBox();
            this.selReadMode = new System.Windows.Forms.ComboBox();
            this.txtBegEPC = new System.Windows.Forms.TextBox();
            this.txtSizeEPC = new System.Windows.Forms.TextBox();
            this.selSysNum = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnRestore = new System.Windows.Forms.Button();
            this.labReverse = new System.Windows.Forms.Label();
            this.infoRf = new System.Windows.Forms.PictureBox();
            this.checkReverseCaps = new System.Windows.Forms.CheckBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.infoStartEPC = new System.Windows.Forms.PictureBox();
            this.infoEpcSize = new System.Windows.Forms.PictureBox();
            this.infoTimeout = new System.Windows.Forms.PictureBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.panel15 = new System.Windows.Forms.Panel();
            this.panel16 = new System.Windows.Forms.Panel();
            this.infoReadMode = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.panelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgLang)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.setPower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.setTimeout2D)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoRf)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoStartEPC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoEpcSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoTimeout)).BeginInit();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel15.SuspendLayout();
            this.panel16.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoReadMode)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.panelInfo);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.labInfoProperty);
            this.panel1.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.txtFimwVersion);
            this.panelInfo.Controls.Add(this.txtSn);
            this.panelInfo.Controls.Add(this.txtPn);
            this.panelInfo.Controls.Add(this.txtName);
            this.panelInfo.Controls.Add(this.labInfoFirm);
            this.panelInfo.Controls.Add(this.labInfoSN);
            this.panelInfo.Controls.Add(this.labInfoPN);
            this.panelInfo.Controls.Add(this.labInfoName);
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.Name = "panelInfo";
            // 
            // txtFimwVersion
            // 
            resources.ApplyResources(this.txtFimwVersion, "txtFimwVersion");
            this.txtFimwVersion.Name = "txtFimwVersion";
            // 
            // txtSn
            // 
            resources.ApplyResources(this.txtSn, "txtSn");
            this.txtSn.Name = "txtSn";
            // 
            // txtPn
            // 
            resources.ApplyResources(this.txtPn, "txtPn");
            this.txtPn.Name = "txtPn";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // labInfoFirm
            // 
            resources.ApplyResources(this.labInfoFirm, "labInfoFirm");
            this.labInfoFirm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.labInfoFirm.Name = "labInfoFirm";
            // 
            // labInfoSN
            // 
            resources.ApplyResources(this.labInfoSN, "labInfoSN");
            this.labInfoSN.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.labInfoSN.Name = "labInfoSN";
            // 
            // labInfoPN
            // 
            resources.ApplyResources(this.labInfoPN, "labInfoPN");
            this.labInfoPN.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.labInfoPN.Name = "labInfoPN";
            // 
            // labInfoName
            // 
            resources.ApplyResources(this.labInfoName, "labInfoName");
            this.labInfoName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.labInfoName.Name = "labInfoName";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labInfoProperty
            // 
            resources.ApplyResources(this.labInfoProperty, "labInfoProperty");
            this.labInfoProperty.Name = "labInfoProperty";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::EvlaVioEasyConfig.Properties.Resources.Visuel_AX_Up_def_8876_;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.panel2.Controls.Add(this.txtLang);
            this.panel2.Controls.Add(this.imgLang);
            this.panel2.Controls.Add(this.pictureBox2);
            this.panel2.Controls.Add(this.Title);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // txtLang
            // 
            resources.ApplyResources(this.txtLang, "txtLang");
            this.txtLang.Cursor = System.Windows.Forms.Cursors.Hand;
            this.txtLang.ForeColor = System.Drawing.Color.White;
            this.txtLang.Name = "txtLang";
            this.txtLang.Click += new System.EventHandler(this.txtLang_Click);
            // 
            // imgLang
            // 
            this.imgLang.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgLang.Image = global::EvlaVioEasyConfig.Properties.Resources.imgFr;
            resources.ApplyResources(this.imgLang, "imgLang");
            this.imgLang.Name = "imgLang";
            this.imgLang.TabStop = false;
            this.imgLang.Click += new System.EventHandler(this.imgLang_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::EvlaVioEasyConfig.Properties.Resources.logo_axem_achieve_rfid_blanc_cut;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // Title
            // 
            resources.ApplyResources(this.Title, "Title");
            this.Title.BackColor = System.Drawing.Color.Transparent;
            this.Title.ForeColor = System.Drawing.Color.White;
            this.Title.Name = "Title";
            // 
            // labSubTitle
            // 
            resources.ApplyResources(this.labSubTitle, "labSubTitle");
            this.labSubTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.labSubTitle.Name = "labSubTitle";
            // 
            // labRfidMode
            // 
            resources.ApplyResources(this.labRfidMode, "labRfidMode");
            this.labRfidMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labRfidMode.Name = "labRfidMode";
            // 
            // selModeRFID
            // 
            this.selModeRFID.FormattingEnabled = true;
            this.selModeRFID.Items.AddRange(new object[] {
            resources.GetString("selModeRFID.Items"),
            resources.GetString("selModeRFID.Items1"),
            resources.GetString("selModeRFID.Items2")});
            resources.ApplyResources(this.selModeRFID, "selModeRFID");
            this.selModeRFID.Name = "selModeRFID";
            this.selModeRFID.SelectionChangeCommitted += new System.EventHandler(this.selModeRFID_SelectionChangeCommited);
            // 
            // labPower
            // 
            resources.ApplyResources(this.labPower, "labPower");
            this.labPower.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labPower.Name = "labPower";
            // 
            // labPreRFID
            // 
            resources.ApplyResources(this.labPreRFID, "labPreRFID");
            this.labPreRFID.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labPreRFID.Name = "labPreRFID";
            // 
            // labSufRFID
            // 
            resources.ApplyResources(this.labSufRFID, "labSufRFID");
            this.labSufRFID.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labSufRFID.Name = "labSufRFID";
            // 
            // labPre2D
            // 
            resources.ApplyResources(this.labPre2D, "labPre2D");
            this.labPre2D.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labPre2D.Name = "labPre2D";
            // 
            // labSuf2D
            // 
            resources.ApplyResources(this.labSuf2D, "labSuf2D");
            this.labSuf2D.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labSuf2D.Name = "labSuf2D";
            // 
            // labEndLine
            // 
            resources.ApplyResources(this.labEndLine, "labEndLine");
            this.labEndLine.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labEndLine.Name = "labEndLine";
            // 
            // lab2DMode
            // 
            resources.ApplyResources(this.lab2DMode, "lab2DMode");
            this.lab2DMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.lab2DMode.Name = "lab2DMode";
            // 
            // labTimeout
            // 
            resources.ApplyResources(this.labTimeout, "labTimeout");
            this.labTimeout.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labTimeout.Name = "labTimeout";
            // 
            // labKeyboardType
            // 
            resources.ApplyResources(this.labKeyboardType, "labKeyboardType");
            this.labKeyboardType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labKeyboardType.Name = "labKeyboardType";
            // 
            // labReadMode
            // 
            resources.ApplyResources(this.labReadMode, "labReadMode");
            this.labReadMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labReadMode.Name = "labReadMode";
            // 
            // labStartEPC
            // 
            resources.ApplyResources(this.labStartEPC, "labStartEPC");
            this.labStartEPC.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labStartEPC.Name = "labStartEPC";
            // 
            // labLongEPC
            // 
            resources.ApplyResources(this.labLongEPC, "labLongEPC");
            this.labLongEPC.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labLongEPC.Name = "labLongEPC";
            // 
            // labSysNum
            // 
            resources.ApplyResources(this.labSysNum, "labSysNum");
            this.labSysNum.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labSysNum.Name = "labSysNum";
            // 
            // subTitleKeyboard
            // 
            resources.ApplyResources(this.subTitleKeyboard, "subTitleKeyboard");
            this.subTitleKeyboard.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.subTitleKeyboard.Name = "subTitleKeyboard";
            // 
            // setPower
            // 
            resources.ApplyResources(this.setPower, "setPower");
            this.setPower.Name = "setPower";
            this.setPower.ValueChanged += new System.EventHandler(this.setPower_ValueChanged);
            // 
            // txtPreRFID
            // 
            this.txtPreRFID.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.txtPreRFID, "txtPreRFID");
            this.txtPreRFID.Name = "txtPreRFID";
            this.txtPreRFID.TextChanged += new System.EventHandler(this.txtPreRFID_TextChanged);
            // 
            // txtSufRFID
            // 
            resources.ApplyResources(this.txtSufRFID, "txtSufRFID");
            this.txtSufRFID.Name = "txtSufRFID";
            this.txtSufRFID.TextChanged += new System.EventHandler(this.txtSufRFID_TextChanged);
            // 
            // txtPre2D
            // 
            resources.ApplyResources(this.txtPre2D, "txtPre2D");
            this.txtPre2D.Name = "txtPre2D";
            this.txtPre2D.TextChanged += new System.EventHandler(this.txtPre2D_TextChanged);
            // 
            // txtSuf2D
            // 
            resources.ApplyResources(this.txtSuf2D, "txtSuf2D");
            this.txtSuf2D.Name = "txtSuf2D";
            this.txtSuf2D.TextChanged += new System.EventHandler(this.txtSuf2D_TextChanged);
            // 
            // txtEndLine
            // 
            this.txtEndLine.FormattingEnabled = true;
            this.txtEndLine.Items.AddRange(new object[] {
            resources.GetString("txtEndLine.Items"),
            resources.GetString("txtEndLine.Items1"),
            resources.GetString("txtEndLine.Items2"),
            resources.GetString("txtEndLine.Items3")});
            resources.ApplyResources(this.txtEndLine, "txtEndLine");
            this.txtEndLine.Name = "txtEndLine";
            this.txtEndLine.SelectionChangeCommitted += new System.EventHandler(this.txtEndLine_SelectionChangeCommitted);
            // 
            // setTimeout2D
            // 
            resources.ApplyResources(this.setTimeout2D, "setTimeout2D");
            this.setTimeout2D.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.setTimeout2D.Name = "setTimeout2D";
            this.setTimeout2D.ValueChanged += new System.EventHandler(this.setTimeout2D_ValueChanged);
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // selMode2D
            // 
            this.selMode2D.FormattingEnabled = true;
            this.selMode2D.Items.AddRange(new object[] {
            resources.GetString("selMode2D.Items"),
            resources.GetString("selMode2D.Items1"),
            resources.GetString("selMode2D.Items2"),
            resources.GetString("selMode2D.Items3"),
            resources.GetString("selMode2D.Items4")});
            resources.ApplyResources(this.selMode2D, "selMode2D");
            this.selMode2D.Name = "selMode2D";
            this.selMode2D.SelectionChangeCommitted += new System.EventHandler(this.selMode2D_SelectionChangeCommited);
            // 
            // selTypeKeyboard
            // 
            this.selTypeKeyboard.FormattingEnabled = true;
            this.selTypeKeyboard.Items.AddRange(new object[] {
            resources.GetString("selTypeKeyboard.Items"),
            resources.GetString("selTypeKeyboard.Items1")});
            resources.ApplyResources(this.selTypeKeyboard, "selTypeKeyboard");
            this.selTypeKeyboard.Name = "selTypeKeyboard";
            this.selTypeKeyboard.SelectionChangeCommitted += new System.EventHandler(this.selTypeKeyboard_SelectionChangeCommitted);
            // 
            // selReadMode
            // 
            this.selReadMode.FormattingEnabled = true;
            this.selReadMode.Items.AddRange(new object[] {
            resources.GetString("selReadMode.Items"),
            resources.GetString("selReadMode.Items1"),
            resources.GetString("selReadMode.Items2")});
            resources.ApplyResources(this.selReadMode, "selReadMode");
            this.selReadMode.Name = "selReadMode";
            this.selReadMode.SelectionChangeCommitted += new System.EventHandler(this.selReadMode_SelectionChangeCommitted);
            // 
            // txtBegEPC
            // 
            resources.ApplyResources(this.txtBegEPC, "txtBegEPC");
            this.txtBegEPC.Name = "txtBegEPC";
            this.txtBegEPC.TextChanged += new System.EventHandler(this.txtBegEPC_TextChanged);
            // 
            // txtSizeEPC
            // 
            resources.ApplyResources(this.txtSizeEPC, "txtSizeEPC");
            this.txtSizeEPC.Name = "txtSizeEPC";
            this.txtSizeEPC.TextChanged += new System.EventHandler(this.txtSizeEPC_TextChanged);
            // 
            // selSysNum
            // 
            this.selSysNum.FormattingEnabled = true;
            this.selSysNum.Items.AddRange(new object[] {
            resources.GetString("selSysNum.Items"),
            resources.GetString("selSysNum.Items1")});
            resources.ApplyResources(this.selSysNum, "selSysNum");
            this.selSysNum.Name = "selSysNum";
            this.selSysNum.SelectionChangeCommitted += new System.EventHandler(this.selSysNum_SelectionChangeCommitted);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnRestore
            // 
            resources.ApplyResources(this.btnRestore, "btnRestore");
            this.btnRestore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.btnRestore.FlatAppearance.BorderSize = 0;
            this.btnRestore.ForeColor = System.Drawing.Color.White;
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.UseVisualStyleBackColor = false;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // labReverse
            // 
            resources.ApplyResources(this.labReverse, "labReverse");
            this.labReverse.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.labReverse.Name = "labReverse";
            // 
            // infoRf
            // 
            this.infoRf.Image = global::EvlaVioEasyConfig.Properties.Resources.imgTips;
            resources.ApplyResources(this.infoRf, "infoRf");
            this.infoRf.Name = "infoRf";
            this.infoRf.TabStop = false;
            // 
            // checkReverseCaps
            // 
            resources.ApplyResources(this.checkReverseCaps, "checkReverseCaps");
            this.checkReverseCaps.BackColor = System.Drawing.Color.Transparent;
            this.checkReverseCaps.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.checkReverseCaps.FlatAppearance.BorderSize = 0;
            this.checkReverseCaps.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.checkReverseCaps.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.checkReverseCaps.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.checkReverseCaps.ForeColor = System.Drawing.Color.Transparent;
            this.checkReverseCaps.Image = global::EvlaVioEasyConfig.Properties.Resources.SwitchOffV4;
            this.checkReverseCaps.Name = "checkReverseCaps";
            this.checkReverseCaps.UseVisualStyleBackColor = false;
            this.checkReverseCaps.CheckedChanged += new System.EventHandler(this.checkReverseCaps_CheckedChanged);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::EvlaVioEasyConfig.Properties.Resources.imgTips;
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = global::EvlaVioEasyConfig.Properties.Resources.imgTips;
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = global::EvlaVioEasyConfig.Properties.Resources.imgTips;
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = global::EvlaVioEasyConfig.Properties.Resources.imgTips;
            resources.ApplyResources(this.pictureBox7, "pictureBox7");
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.TabStop = false;
            // 
            // infoStartEPC
            // 
            this.infoStartEPC.Image = global::EvlaVioEasyConfig.Properties.Resources.imgTips;
            resources.ApplyResources(this.infoStartEPC, "infoStartEPC");
            this.infoStartEPC.Name = "infoStartEPC";
            this.infoStartEPC.TabStop = false;
            // 
            // infoEpcSize
            // 
            this.infoEpcSize.Image = global::EvlaVioEasyConfig.Properties.Resources.imgTips;
            resources.ApplyResources(this.infoEpcSize, "infoEpcSize");
            this.infoEpcSize.Name = "infoEpcSize";
            this.infoEpcSize.TabStop = false;
            // 
            // infoTimeout
            // 
            this.infoTimeout.Image = global::EvlaVioEasyConfig.Properties.Resources.imgTips;
            resources.ApplyResources(this.infoTimeout, "infoTimeout");
            this.infoTimeout.Name = "infoTimeout";
            this.infoTimeout.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.txtPreRFID);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Transparent;
            this.panel4.Controls.Add(this.txtSufRFID);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Transparent;
            this.panel5.Controls.Add(this.txtPre2D);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.Transparent;
            this.panel6.Controls.Add(this.txtSuf2D);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.Transparent;
            this.panel7.Controls.Add(this.txtEndLine);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.Transparent;
            this.panel8.Controls.Add(this.txtBegEPC);
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.Transparent;
            this.panel9.Controls.Add(this.txtSizeEPC);
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.Transparent;
            this.panel10.Controls.Add(this.selMode2D);
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Name = "panel10";
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.Color.Transparent;
            this.panel11.Controls.Add(this.selTypeKeyboard);
            resources.ApplyResources(this.panel11, "panel11");
            this.panel11.Name = "panel11";
            // 
            // panel12
            // 
            this.panel12.BackColor = System.Drawing.Color.Transparent;
            this.panel12.Controls.Add(this.selReadMode);
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.Name = "panel12";
            // 
            // panel13
            // 
            this.panel13.BackColor = System.Drawing.Color.Transparent;
            this.panel13.Controls.Add(this.selSysNum);
            resources.ApplyResources(this.panel13, "panel13");
            this.panel13.Name = "panel13";
            // 
            // panel14
            // 
            this.panel14.BackColor = System.Drawing.Color.Transparent;
            this.panel14.Controls.Add(this.selModeRFID);
            resources.ApplyResources(this.panel14, "panel14");
            this.panel14.Name = "panel14";
            // 
            // panel15
            // 
            this.panel15.BackColor = System.Drawing.Color.Transparent;
            this.panel15.Controls.Add(this.setPower);
            resources.ApplyResources(this.panel15, "panel15");
            this.panel15.Name = "panel15";
            // 
            // panel16
            // 
            this.panel16.BackColor = System.Drawing.Color.Transparent;
            this.panel16.Controls.Add(this.setTimeout2D);
            resources.ApplyResources(this.panel16, "panel16");
            this.panel16.Name = "panel16";
            // 
            // infoReadMode
            // 
            this.infoReadMode.Image = global::EvlaVioEasyConfig.Properties.Resources.imgTips;
            resources.ApplyResources(this.infoReadMode, "infoReadMode");
            this.infoReadMode.Name = "infoReadMode";
            this.infoReadMode.TabStop = false;
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(248)))), ((int)(((byte)(252)))));
            this.Controls.Add(this.infoReadMode);
            this.Controls.Add(this.panel16);
            this.Controls.Add(this.panel15);
            this.Controls.Add(this.panel14);
            this.Controls.Add(this.panel13);
            this.Controls.Add(this.panel12);
            this.Controls.Add(this.panel11);
            this.Controls.Add(this.panel10);
            this.Controls.Add(this.panel9);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.infoTimeout);
            this.Controls.Add(this.infoEpcSize);
            this.Controls.Add(this.infoStartEPC);
            this.Controls.Add(this.pictureBox7);
            this.Controls.Add(this.pictureBox6);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.infoRf);
            this.Controls.Add(this.checkReverseCaps);
            this.Controls.Add(this.labReverse);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.subTitleKeyboard);
            this.Controls.Add(this.labSysNum);
            this.Controls.Add(this.labLongEPC);
            this.Controls.Add(this.labStartEPC);
            this.Controls.Add(this.labReadMode);
            this.Controls.Add(this.labKeyboardType);
            this.Controls.Add(this.labTimeout);
            this.Controls.Add(this.lab2DMode);
            this.Controls.Add(this.labEndLine);
            this.Controls.Add(this.labSuf2D);
            this.Controls.Add(this.labPre2D);
            this.Controls.Add(this.labSufRFID);
            this.Controls.Add(this.labPreRFID);
            this.Controls.Add(this.labPower);
            this.Controls.Add(this.labRfidMode);
            this.Controls.Add(this.labSubTitle);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Form1";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelInfo.ResumeLayout(false);
            this.panelInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgLang)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.setPower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.setTimeout2D)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoRf)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoStartEPC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoEpcSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoTimeout)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.panel14.ResumeLayout(false);
            this.panel15.ResumeLayout(false);
            this.panel16.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.infoReadMode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labInfoProperty;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label Title;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Label labInfoName;
        private System.Windows.Forms.Label labInfoFirm;
        private System.Windows.Forms.Label labInfoSN;
        private System.Windows.Forms.Label labInfoPN;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label labSubTitle;
        private System.Windows.Forms.Label labRfidMode;
        private System.Windows.Forms.ComboBox selModeRFID;
        private System.Windows.Forms.Label labPower;
        private System.Windows.Forms.Label labPreRFID;
        private System.Windows.Forms.Label labSufRFID;
        private System.Windows.Forms.Label labPre2D;
        private System.Windows.Forms.Label labSuf2D;
        private System.Windows.Forms.Label labEndLine;
        private System.Windows.Forms.Label lab2DMode;
        private System.Windows.Forms.Label labTimeout;
        private System.Windows.Forms.Label labKeyboardType;
        private System.Windows.Forms.Label labReadMode;
        private System.Windows.Forms.Label labStartEPC;
        private System.Windows.Forms.Label labLongEPC;
        private System.Windows.Forms.Label labSysNum;
        private System.Windows.Forms.Label subTitleKeyboard;
        private System.Windows.Forms.NumericUpDown setPower;
        private System.Windows.Forms.TextBox txtPreRFID;
        private System.Windows.Forms.TextBox txtSufRFID;
        private System.Windows.Forms.TextBox txtPre2D;
        private System.Windows.Forms.TextBox txtSuf2D;
        private System.Windows.Forms.ComboBox txtEndLine;
        private System.Windows.Forms.NumericUpDown setTimeout2D;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.ComboBox selMode2D;
        private System.Windows.Forms.ComboBox selTypeKeyboard;
        private System.Windows.Forms.ComboBox selReadMode;
        private System.Windows.Forms.TextBox txtBegEPC;
        private System.Windows.Forms.TextBox txtSizeEPC;
        private System.Windows.Forms.ComboBox selSysNum;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnRestore;
        private System.Windows.Forms.Label labReverse;
        private System.Windows.Forms.CheckBox checkReverseCaps;
        private System.Windows.Forms.Label txtFimwVersion;
        private System.Windows.Forms.Label txtSn;
        private System.Windows.Forms.Label txtPn;
        private System.Windows.Forms.Label txtName;
        private System.Windows.Forms.Label txtLang;
        private System.Windows.Forms.PictureBox imgLang;
        private System.Windows.Forms.PictureBox infoRf;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox infoStartEPC;
        private System.Windows.Forms.PictureBox infoEpcSize;
        private System.Windows.Forms.PictureBox infoTimeout;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.PictureBox infoReadMode;
    }
}
