namespace DraveDex.UI
{
    partial class frmMANUTENCAO_BIOMETRIA
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMANUTENCAO_BIOMETRIA));
            this.Label1 = new System.Windows.Forms.Label();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnMARCAR = new Secullum.ControlsNet.secFLATBOTAO();
            this.btnMARCAR_TODOS_EQUIP = new Secullum.ControlsNet.secFLATBOTAO();
            this.btnDESMARCAR_EQUIP = new Secullum.ControlsNet.secFLATBOTAO();
            this.btnMARCAR_EQUIP = new Secullum.ControlsNet.secFLATBOTAO();
            this.btnDESMARCAR_LOCAL = new Secullum.ControlsNet.secFLATBOTAO();
            this.btnMARCAR_LOCAL = new Secullum.ControlsNet.secFLATBOTAO();
            this.Label2 = new System.Windows.Forms.Label();
            this.pnlCOMUNICACAO = new Secullum.ControlsNet.secPANEL();
            this.lblSTATUS_COMUNICACAO = new System.Windows.Forms.Label();
            this.btnCANCELAR_COMUNICACAO = new Secullum.ControlsNet.secBOTAO();
            this.prbPROC = new System.Windows.Forms.ProgressBar();
            this.lblTOTAL_BIO_LOCAL = new System.Windows.Forms.Label();
            this.lblTOTAL_BIO_EQUIP = new System.Windows.Forms.Label();
            this.dgvEQUIP = new System.Windows.Forms.DataGridView();
            this.dgvLOCAIS = new System.Windows.Forms.DataGridView();
            this.btnRECEBER = new Secullum.ControlsNet.secBOTAO();
            this.btnLISTAR = new Secullum.ControlsNet.secBOTAO();
            this.btnAPAGAR_EQUIP = new Secullum.ControlsNet.secBOTAO();
            this.btnENVIAR = new Secullum.ControlsNet.secBOTAO();
            this.PictureBox2 = new System.Windows.Forms.PictureBox();
            this.btnAPAGAR_LOCAL = new Secullum.ControlsNet.secBOTAO();
            this.Label11 = new System.Windows.Forms.Label();
            this.pnlCOMUNICACAO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEQUIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLOCAIS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.FromArgb(235, 240, 246);
            this.Label1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            this.Label1.Location = new System.Drawing.Point(9, 50);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(134, 13);
            this.Label1.TabIndex = 87;
            this.Label1.Text = "Biometrias do sistema";
            // 
            // btnMARCAR
            // 
            this.btnMARCAR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMARCAR.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnMARCAR.FlatAppearance.BorderSize = 0;
            this.btnMARCAR.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(144, 200, 232);
            this.btnMARCAR.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(216, 232, 240);
            this.btnMARCAR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMARCAR.Image = global::DraveDex.UI.Properties.Resources.marcar;
            this.btnMARCAR.Location = new System.Drawing.Point(498, 66);
            this.btnMARCAR.Name = "btnMARCAR";
            this.btnMARCAR.Size = new System.Drawing.Size(18, 18);
            this.btnMARCAR.TabIndex = 108;
            this.btnMARCAR.TabStop = false;
            this.ToolTip1.SetToolTip(this.btnMARCAR, "Marcar todos");
            this.btnMARCAR.UseVisualStyleBackColor = true;
            this.btnMARCAR.Click += new System.EventHandler(this.btnMARCAR_Click);
            // 
            // btnMARCAR_TODOS_EQUIP
            // 
            this.btnMARCAR_TODOS_EQUIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMARCAR_TODOS_EQUIP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnMARCAR_TODOS_EQUIP.FlatAppearance.BorderSize = 0;
            this.btnMARCAR_TODOS_EQUIP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(144, 200, 232);
            this.btnMARCAR_TODOS_EQUIP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(216, 232, 240);
            this.btnMARCAR_TODOS_EQUIP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMARCAR_TODOS_EQUIP.Image = global::DraveDex.UI.Properties.Resources.marcar;
            this.btnMARCAR_TODOS_EQUIP.Location = new System.Drawing.Point(1025, 66);
            this.btnMARCAR_TODOS_EQUIP.Name = "btnMARCAR_TODOS_EQUIP";
            this.btnMARCAR_TODOS_EQUIP.Size = new System.Drawing.Size(18, 18);
            this.btnMARCAR_TODOS_EQUIP.TabIndex = 109;
            this.btnMARCAR_TODOS_EQUIP.TabStop = false;
            this.ToolTip1.SetToolTip(this.btnMARCAR_TODOS_EQUIP, "Marcar todos");
            this.btnMARCAR_TODOS_EQUIP.UseVisualStyleBackColor = true;
            this.btnMARCAR_TODOS_EQUIP.Click += new System.EventHandler(this.btnMARCAR_TODOS_EQUIP_Click);
            // 
            // btnDESMARCAR_EQUIP
            // 
            this.btnDESMARCAR_EQUIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDESMARCAR_EQUIP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDESMARCAR_EQUIP.FlatAppearance.BorderSize = 0;
            this.btnDESMARCAR_EQUIP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(144, 200, 232);
            this.btnDESMARCAR_EQUIP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(216, 232, 240);
            this.btnDESMARCAR_EQUIP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDESMARCAR_EQUIP.Image = global::DraveDex.UI.Properties.Resources.desmarcar;
            this.btnDESMARCAR_EQUIP.Location = new System.Drawing.Point(1025, 90);
            this.btnDESMARCAR_EQUIP.Name = "btnDESMARCAR_EQUIP";
            this.btnDESMARCAR_EQUIP.Size = new System.Drawing.Size(18, 18);
            this.btnDESMARCAR_EQUIP.TabIndex = 98;
            this.btnDESMARCAR_EQUIP.TabStop = false;
            this.ToolTip1.SetToolTip(this.btnDESMARCAR_EQUIP, "Desmarcar todos");
            this.btnDESMARCAR_EQUIP.UseVisualStyleBackColor = true;
            this.btnDESMARCAR_EQUIP.Click += new System.EventHandler(this.btnDESMARCAR_EQUIP_Click);
            // 
            // btnMARCAR_EQUIP
            // 
            this.btnMARCAR_EQUIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMARCAR_EQUIP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnMARCAR_EQUIP.FlatAppearance.BorderSize = 0;
            this.btnMARCAR_EQUIP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(144, 200, 232);
            this.btnMARCAR_EQUIP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(216, 232, 240);
            this.btnMARCAR_EQUIP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMARCAR_EQUIP.Location = new System.Drawing.Point(1025, 66);
            this.btnMARCAR_EQUIP.Name = "btnMARCAR_EQUIP";
            this.btnMARCAR_EQUIP.Size = new System.Drawing.Size(18, 18);
            this.btnMARCAR_EQUIP.TabIndex = 97;
            this.btnMARCAR_EQUIP.TabStop = false;
            this.ToolTip1.SetToolTip(this.btnMARCAR_EQUIP, "Marcar todos");
            this.btnMARCAR_EQUIP.UseVisualStyleBackColor = true;
            // 
            // btnDESMARCAR_LOCAL
            // 
            this.btnDESMARCAR_LOCAL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDESMARCAR_LOCAL.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDESMARCAR_LOCAL.FlatAppearance.BorderSize = 0;
            this.btnDESMARCAR_LOCAL.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(144, 200, 232);
            this.btnDESMARCAR_LOCAL.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(216, 232, 240);
            this.btnDESMARCAR_LOCAL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDESMARCAR_LOCAL.Image = global::DraveDex.UI.Properties.Resources.desmarcar;
            this.btnDESMARCAR_LOCAL.Location = new System.Drawing.Point(498, 90);
            this.btnDESMARCAR_LOCAL.Name = "btnDESMARCAR_LOCAL";
            this.btnDESMARCAR_LOCAL.Size = new System.Drawing.Size(18, 18);
            this.btnDESMARCAR_LOCAL.TabIndex = 91;
            this.btnDESMARCAR_LOCAL.TabStop = false;
            this.ToolTip1.SetToolTip(this.btnDESMARCAR_LOCAL, "Desmarcar todos");
            this.btnDESMARCAR_LOCAL.UseVisualStyleBackColor = true;
            this.btnDESMARCAR_LOCAL.Click += new System.EventHandler(this.btnDESMARCAR_LOCAL_Click);
            // 
            // btnMARCAR_LOCAL
            // 
            this.btnMARCAR_LOCAL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMARCAR_LOCAL.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnMARCAR_LOCAL.FlatAppearance.BorderSize = 0;
            this.btnMARCAR_LOCAL.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(144, 200, 232);
            this.btnMARCAR_LOCAL.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(216, 232, 240);
            this.btnMARCAR_LOCAL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMARCAR_LOCAL.Location = new System.Drawing.Point(498, 66);
            this.btnMARCAR_LOCAL.Name = "btnMARCAR_LOCAL";
            this.btnMARCAR_LOCAL.Size = new System.Drawing.Size(18, 18);
            this.btnMARCAR_LOCAL.TabIndex = 89;
            this.btnMARCAR_LOCAL.TabStop = false;
            this.ToolTip1.SetToolTip(this.btnMARCAR_LOCAL, "Marcar todos");
            this.btnMARCAR_LOCAL.UseVisualStyleBackColor = true;
            // 
            // Label2
            // 
            this.Label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label2.AutoSize = true;
            this.Label2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Label2.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            this.Label2.Location = new System.Drawing.Point(536, 50);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(164, 13);
            this.Label2.TabIndex = 95;
            this.Label2.Text = "Biometrias do equipamento";
            // 
            // pnlCOMUNICACAO
            // 
            this.pnlCOMUNICACAO.BackColor = System.Drawing.Color.FromArgb(235, 240, 246);
            this.pnlCOMUNICACAO.Controls.Add(this.lblSTATUS_COMUNICACAO);
            this.pnlCOMUNICACAO.Controls.Add(this.btnCANCELAR_COMUNICACAO);
            this.pnlCOMUNICACAO.Controls.Add(this.prbPROC);
            this.pnlCOMUNICACAO.Location = new System.Drawing.Point(714, 12);
            this.pnlCOMUNICACAO.Name = "pnlCOMUNICACAO";
            this.pnlCOMUNICACAO.Size = new System.Drawing.Size(305, 107);
            this.pnlCOMUNICACAO.TabIndex = 104;
            this.pnlCOMUNICACAO.Visible = false;
            // 
            // lblSTATUS_COMUNICACAO
            // 
            this.lblSTATUS_COMUNICACAO.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSTATUS_COMUNICACAO.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.lblSTATUS_COMUNICACAO.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            this.lblSTATUS_COMUNICACAO.Location = new System.Drawing.Point(3, 18);
            this.lblSTATUS_COMUNICACAO.Name = "lblSTATUS_COMUNICACAO";
            this.lblSTATUS_COMUNICACAO.Size = new System.Drawing.Size(299, 22);
            this.lblSTATUS_COMUNICACAO.TabIndex = 0;
            this.lblSTATUS_COMUNICACAO.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnCANCELAR_COMUNICACAO
            // 
            this.btnCANCELAR_COMUNICACAO.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCANCELAR_COMUNICACAO.Location = new System.Drawing.Point(109, 76);
            this.btnCANCELAR_COMUNICACAO.Name = "btnCANCELAR_COMUNICACAO";
            this.btnCANCELAR_COMUNICACAO.Size = new System.Drawing.Size(84, 20);
            this.btnCANCELAR_COMUNICACAO.TabIndex = 2;
            this.btnCANCELAR_COMUNICACAO.Text = "Cancelar";
            this.btnCANCELAR_COMUNICACAO.UseVisualStyleBackColor = true;
            this.btnCANCELAR_COMUNICACAO.Click += new System.EventHandler(this.btnCANCELAR_COMUNICACAO_Click);
            // 
            // prbPROC
            // 
            this.prbPROC.Location = new System.Drawing.Point(31, 54);
            this.prbPROC.MarqueeAnimationSpeed = 50;
            this.prbPROC.Name = "prbPROC";
            this.prbPROC.Size = new System.Drawing.Size(245, 16);
            this.prbPROC.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.prbPROC.TabIndex = 1;
            // 
            // lblTOTAL_BIO_LOCAL
            // 
            this.lblTOTAL_BIO_LOCAL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTOTAL_BIO_LOCAL.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTOTAL_BIO_LOCAL.Location = new System.Drawing.Point(419, 493);
            this.lblTOTAL_BIO_LOCAL.Name = "lblTOTAL_BIO_LOCAL";
            this.lblTOTAL_BIO_LOCAL.Size = new System.Drawing.Size(73, 22);
            this.lblTOTAL_BIO_LOCAL.TabIndex = 94;
            this.lblTOTAL_BIO_LOCAL.Text = "0";
            this.lblTOTAL_BIO_LOCAL.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTOTAL_BIO_EQUIP
            // 
            this.lblTOTAL_BIO_EQUIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTOTAL_BIO_EQUIP.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTOTAL_BIO_EQUIP.Location = new System.Drawing.Point(946, 493);
            this.lblTOTAL_BIO_EQUIP.Name = "lblTOTAL_BIO_EQUIP";
            this.lblTOTAL_BIO_EQUIP.Size = new System.Drawing.Size(73, 22);
            this.lblTOTAL_BIO_EQUIP.TabIndex = 103;
            this.lblTOTAL_BIO_EQUIP.Text = "0";
            this.lblTOTAL_BIO_EQUIP.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // dgvEQUIP
            // 
            this.dgvEQUIP.AllowUserToAddRows = false;
            this.dgvEQUIP.AllowUserToDeleteRows = false;
            this.dgvEQUIP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvEQUIP.BackgroundColor = System.Drawing.Color.White;
            this.dgvEQUIP.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvEQUIP.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Navy;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvEQUIP.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvEQUIP.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEQUIP.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(201, 214, 231);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvEQUIP.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvEQUIP.GridColor = System.Drawing.Color.FromArgb(201, 214, 231);
            this.dgvEQUIP.Location = new System.Drawing.Point(539, 66);
            this.dgvEQUIP.Name = "dgvEQUIP";
            this.dgvEQUIP.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvEQUIP.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvEQUIP.RowHeadersVisible = false;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            this.dgvEQUIP.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvEQUIP.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgvEQUIP.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            this.dgvEQUIP.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvEQUIP.Size = new System.Drawing.Size(480, 424);
            this.dgvEQUIP.TabIndex = 96;
            this.dgvEQUIP.TabStop = false;
            this.dgvEQUIP.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvEQUIP_CellClick);
            this.dgvEQUIP.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvEQUIP_RowsAdded);
            this.dgvEQUIP.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvEQUIP_RowsRemoved);
            // 
            // dgvLOCAIS
            // 
            this.dgvLOCAIS.AllowUserToAddRows = false;
            this.dgvLOCAIS.AllowUserToDeleteRows = false;
            this.dgvLOCAIS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvLOCAIS.BackgroundColor = System.Drawing.Color.White;
            this.dgvLOCAIS.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvLOCAIS.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.Navy;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLOCAIS.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvLOCAIS.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLOCAIS.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.FromArgb(201, 214, 231);
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLOCAIS.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgvLOCAIS.GridColor = System.Drawing.Color.FromArgb(201, 214, 231);
            this.dgvLOCAIS.Location = new System.Drawing.Point(12, 66);
            this.dgvLOCAIS.Name = "dgvLOCAIS";
            this.dgvLOCAIS.ReadOnly = true;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLOCAIS.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dgvLOCAIS.RowHeadersVisible = false;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            this.dgvLOCAIS.RowsDefaultCellStyle = dataGridViewCellStyle8;
            this.dgvLOCAIS.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgvLOCAIS.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            this.dgvLOCAIS.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLOCAIS.Size = new System.Drawing.Size(480, 424);
            this.dgvLOCAIS.TabIndex = 88;
            this.dgvLOCAIS.TabStop = false;
            this.dgvLOCAIS.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLOCAIS_CellClick);
            this.dgvLOCAIS.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvLOCAIS_RowsAdded);
            this.dgvLOCAIS.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvLOCAIS_RowsRemoved);
            this.dgvLOCAIS.SelectionChanged += new System.EventHandler(this.dgvLOCAIS_SelectionChanged);
            // 
            // btnRECEBER
            // 
            this.btnRECEBER.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRECEBER.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRECEBER.Location = new System.Drawing.Point(539, 496);
            this.btnRECEBER.Name = "btnRECEBER";
            this.btnRECEBER.Size = new System.Drawing.Size(81, 20);
            this.btnRECEBER.TabIndex = 99;
            this.btnRECEBER.Text = "Receber";
            this.btnRECEBER.UseVisualStyleBackColor = true;
            this.btnRECEBER.Click += new System.EventHandler(this.btnRECEBER_Click);
            // 
            // btnLISTAR
            // 
            this.btnLISTAR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLISTAR.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLISTAR.Location = new System.Drawing.Point(626, 496);
            this.btnLISTAR.Name = "btnLISTAR";
            this.btnLISTAR.Size = new System.Drawing.Size(81, 20);
            this.btnLISTAR.TabIndex = 100;
            this.btnLISTAR.Text = "Listar";
            this.btnLISTAR.UseVisualStyleBackColor = true;
            this.btnLISTAR.Click += new System.EventHandler(this.btnLISTAR_Click);
            // 
            // btnAPAGAR_EQUIP
            // 
            this.btnAPAGAR_EQUIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAPAGAR_EQUIP.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAPAGAR_EQUIP.Location = new System.Drawing.Point(713, 496);
            this.btnAPAGAR_EQUIP.Name = "btnAPAGAR_EQUIP";
            this.btnAPAGAR_EQUIP.Size = new System.Drawing.Size(81, 20);
            this.btnAPAGAR_EQUIP.TabIndex = 101;
            this.btnAPAGAR_EQUIP.Text = "Apagar";
            this.btnAPAGAR_EQUIP.UseVisualStyleBackColor = true;
            this.btnAPAGAR_EQUIP.Click += new System.EventHandler(this.btnAPAGAR_EQUIP_Click);
            // 
            // btnENVIAR
            // 
            this.btnENVIAR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnENVIAR.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnENVIAR.Location = new System.Drawing.Point(12, 496);
            this.btnENVIAR.Name = "btnENVIAR";
            this.btnENVIAR.Size = new System.Drawing.Size(84, 20);
            this.btnENVIAR.TabIndex = 92;
            this.btnENVIAR.Text = "Enviar";
            this.btnENVIAR.UseVisualStyleBackColor = true;
            this.btnENVIAR.Click += new System.EventHandler(this.btnENVIAR_Click);
            // 
            // PictureBox2
            // 
            this.PictureBox2.Image = global::DraveDex.UI.Properties.Resources.iDIGITAL;
            this.PictureBox2.Location = new System.Drawing.Point(12, 12);
            this.PictureBox2.Name = "PictureBox2";
            this.PictureBox2.Size = new System.Drawing.Size(32, 32);
            this.PictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.PictureBox2.TabIndex = 90;
            this.PictureBox2.TabStop = false;
            // 
            // btnAPAGAR_LOCAL
            // 
            this.btnAPAGAR_LOCAL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAPAGAR_LOCAL.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAPAGAR_LOCAL.Location = new System.Drawing.Point(102, 496);
            this.btnAPAGAR_LOCAL.Name = "btnAPAGAR_LOCAL";
            this.btnAPAGAR_LOCAL.Size = new System.Drawing.Size(84, 20);
            this.btnAPAGAR_LOCAL.TabIndex = 93;
            this.btnAPAGAR_LOCAL.Text = "Apagar";
            this.btnAPAGAR_LOCAL.UseVisualStyleBackColor = true;
            this.btnAPAGAR_LOCAL.Click += new System.EventHandler(this.btnAPAGAR_LOCAL_Click);
            // 
            // Label11
            // 
            this.Label11.AutoSize = true;
            this.Label11.BackColor = System.Drawing.Color.FromArgb(235, 240, 246);
            this.Label11.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label11.ForeColor = System.Drawing.Color.FromArgb(83, 85, 100);
            this.Label11.Location = new System.Drawing.Point(50, 26);
            this.Label11.Name = "Label11";
            this.Label11.Size = new System.Drawing.Size(225, 18);
            this.Label11.TabIndex = 86;
            this.Label11.Text = "Manutenção de Biometrias";
            // 
            // frmMANUTENCAO_BIOMETRIA
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(235, 240, 246);
            this.ClientSize = new System.Drawing.Size(1052, 527);
            this.Controls.Add(this.pnlCOMUNICACAO);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.btnMARCAR);
            this.Controls.Add(this.btnMARCAR_TODOS_EQUIP);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.lblTOTAL_BIO_LOCAL);
            this.Controls.Add(this.lblTOTAL_BIO_EQUIP);
            this.Controls.Add(this.btnDESMARCAR_EQUIP);
            this.Controls.Add(this.btnMARCAR_EQUIP);
            this.Controls.Add(this.dgvEQUIP);
            this.Controls.Add(this.btnDESMARCAR_LOCAL);
            this.Controls.Add(this.btnMARCAR_LOCAL);
            this.Controls.Add(this.dgvLOCAIS);
            this.Controls.Add(this.btnRECEBER);
            this.Controls.Add(this.btnLISTAR);
            this.Controls.Add(this.btnAPAGAR_EQUIP);
            this.Controls.Add(this.btnENVIAR);
            this.Controls.Add(this.PictureBox2);
            this.Controls.Add(this.btnAPAGAR_LOCAL);
            this.Controls.Add(this.Label11);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMANUTENCAO_BIOMETRIA";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Manutenção de Biometrias";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMANUTENCAO_BIOMETRIA_FormClosing);
            this.Load += new System.EventHandler(this.frmMANUTENCAO_BIOMETRIA_Load);
            this.Resize += new System.EventHandler(this.frmMANUTENCAO_BIOMETRIA_Resize);
            this.pnlCOMUNICACAO.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvEQUIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLOCAIS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.ToolTip ToolTip1;
        internal Secullum.ControlsNet.secFLATBOTAO btnMARCAR;
        internal Secullum.ControlsNet.secFLATBOTAO btnMARCAR_TODOS_EQUIP;
        internal Secullum.ControlsNet.secFLATBOTAO btnDESMARCAR_EQUIP;
        internal Secullum.ControlsNet.secFLATBOTAO btnMARCAR_EQUIP;
        internal Secullum.ControlsNet.secFLATBOTAO btnDESMARCAR_LOCAL;
        internal Secullum.ControlsNet.secFLATBOTAO btnMARCAR_LOCAL;
        internal System.Windows.Forms.Label Label2;
        internal Secullum.ControlsNet.secPANEL pnlCOMUNICACAO;
        internal Secullum.ControlsNet.secBOTAO btnCANCELAR_COMUNICACAO;
        internal System.Windows.Forms.ProgressBar prbPROC;
        internal System.Windows.Forms.Label lblTOTAL_BIO_LOCAL;
        internal System.Windows.Forms.Label lblTOTAL_BIO_EQUIP;
        internal System.Windows.Forms.DataGridView dgvEQUIP;
        internal System.Windows.Forms.DataGridView dgvLOCAIS;
        internal Secullum.ControlsNet.secBOTAO btnRECEBER;
        internal Secullum.ControlsNet.secBOTAO btnLISTAR;
        internal Secullum.ControlsNet.secBOTAO btnAPAGAR_EQUIP;
        internal Secullum.ControlsNet.secBOTAO btnENVIAR;
        internal System.Windows.Forms.PictureBox PictureBox2;
        internal Secullum.ControlsNet.secBOTAO btnAPAGAR_LOCAL;
        internal System.Windows.Forms.Label Label11;
        internal System.Windows.Forms.Label lblSTATUS_COMUNICACAO;
    }
}
