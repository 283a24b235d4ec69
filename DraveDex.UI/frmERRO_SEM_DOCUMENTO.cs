/*
 * Shows a read-only list of employee names whose document field is blank and so cannot be sent to
 * the equipment. On load, the label's {0} placeholder becomes "CPF" or "Nº PIS/PASEP", depending
 * on GartaRoConfiguracao.EhBlue671. Callers pass the names through InformarNomes, and Fechar
 * closes the window.
 */
using DraveDex.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DraveDex.UI
{
    public class frmERRO_SEM_DOCUMENTO : Form
    {
        private IContainer components;
        internal Label lblINFO;
        internal Secullum.ControlsNet.secTEXT txtNOMES;
        internal Secullum.ControlsNet.secBOTAO btnCONCLUIR;

        public frmERRO_SEM_DOCUMENTO()
        {
            InitializeComponent();
        }

        private void frmERRO_SEM_DOCUMENTO_Load(object sender, EventArgs e)
        {
            string tipoDocumento;
            if (GartaRoConfiguracao.EhBlue671)
                tipoDocumento = "CPF";
            else
                tipoDocumento = "Nº PIS/PASEP";

            // Uses the designer text as the format string, so the placeholder is filled once per
            // Load.
            lblINFO.Text = string.Format(lblINFO.Text, tipoDocumento);
        }

        /// <summary>
        /// Replaces the whole box content, which is shown unwrapped.
        /// </summary>
        public void InformarNomes(string nomes)
        {
            txtNOMES.Text = nomes;
        }

        private void btnCONCLUIR_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmERRO_SEM_DOCUMENTO));
            this.lblINFO = new Label();
            this.txtNOMES = new Secullum.ControlsNet.secTEXT();
            this.btnCONCLUIR = new Secullum.ControlsNet.secBOTAO();
            this.SuspendLayout();
            // 
            // lblINFO
            // 
            this.lblINFO.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblINFO.BackColor = Color.FromArgb(235, 240, 246);
            this.lblINFO.Font = new Font("Verdana", 8.25f);
            this.lblINFO.ForeColor = Color.FromArgb(83, 85, 100);
            this.lblINFO.Location = new Point(12, 20);
            this.lblINFO.Name = "lblINFO";
            this.lblINFO.Size = new Size(441, 39);
            this.lblINFO.TabIndex = 88;
            this.lblINFO.Text = "Alguns funcionários estão com o campo {0} em branco e não poderão ser enviados para o equipamento.";
            // 
            // txtNOMES
            // 
            this.txtNOMES.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtNOMES.BackColor = SystemColors.ButtonFace;
            this.txtNOMES.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtNOMES.ForeColor = Color.FromArgb(83, 85, 100);
            this.txtNOMES.Location = new Point(15, 62);
            this.txtNOMES.MaxLength = 95;
            this.txtNOMES.Multiline = true;
            this.txtNOMES.Name = "txtNOMES";
            this.txtNOMES.ReadOnly = true;
            this.txtNOMES.Size = new Size(438, 238);
            this.txtNOMES.TabIndex = 89;
            this.txtNOMES.TabStop = false;
            this.txtNOMES.WordWrap = false;
            // 
            // btnCONCLUIR
            // 
            this.btnCONCLUIR.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCONCLUIR.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnCONCLUIR.Location = new Point(355, 322);
            this.btnCONCLUIR.Name = "btnCONCLUIR";
            this.btnCONCLUIR.Size = new Size(98, 20);
            this.btnCONCLUIR.TabIndex = 90;
            this.btnCONCLUIR.Text = "Fechar";
            this.btnCONCLUIR.UseVisualStyleBackColor = true;
            this.btnCONCLUIR.Click += new EventHandler(this.btnCONCLUIR_Click);
            // 
            // frmERRO_SEM_DOCUMENTO
            // 
            this.AutoScaleDimensions = new SizeF(7f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(235, 240, 246);
            this.ClientSize = new Size(472, 354);
            this.Controls.Add(this.btnCONCLUIR);
            this.Controls.Add(this.txtNOMES);
            this.Controls.Add(this.lblINFO);
            this.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ForeColor = Color.FromArgb(83, 85, 100);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(4, 3, 4, 3);
            this.Name = "frmERRO_SEM_DOCUMENTO";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "GarbeVo";
            this.Load += new EventHandler(this.frmERRO_SEM_DOCUMENTO_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
