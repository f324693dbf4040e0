using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalsaNix
{
    partial class RegistrarHuella05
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.closeButton = new System.Windows.Forms.Button();
            this.resultadoCaptura = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl01 = new System.Windows.Forms.Label();
            this.lbl02 = new System.Windows.Forms.Label();
            this.lbl03 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.res01 = new System.Windows.Forms.Label();
            this.res02 = new System.Windows.Forms.Label();
            this.res03 = new System.Windows.Forms.Label();
            this.res04 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // closeButton
            // 
            this.closeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.closeButton.Location = new System.Drawing.Point(546, 464);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(72, 27);
            this.closeButton.TabIndex = 43;
            this.closeButton.Text = "Cerrar";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // resultadoCaptura
            // 
            this.resultadoCaptura.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.resultadoCaptura.ForeColor = System.Drawing.Color.Green;
            this.resultadoCaptura.Location = new System.Drawing.Point(167, 225);
            this.resultadoCaptura.Name = "resultadoCaptura";
            this.resultadoCaptura.Size = new System.Drawing.Size(468, 16);
            this.resultadoCaptura.TabIndex = 42;
            this.resultadoCaptura.Text = "                                                                                    " +
    "                ";
            this.resultadoCaptura.Click += new System.EventHandler(this.resultadoCaptura_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(496, 22);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(152, 23);
            this.progressBar1.TabIndex = 40;
            this.progressBar1.Value = 100;
            this.progressBar1.Click += new System.EventHandler(this.progressBar1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft YaHei UI", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.Location = new System.Drawing.Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(418, 56);
            this.label1.TabIndex = 39;
            this.label1.Text = "Registro de huella ";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // lbl01
            // 
            this.lbl01.AutoSize = true;
            this.lbl01.Location = new System.Drawing.Point(167, 118);
            this.lbl01.Name = "lbl01";
            this.lbl01.Size = new System.Drawing.Size(268, 25);
            this.lbl01.TabIndex = 46;
            this.lbl01.Text = "Conexión con el servidor...";
            // 
            // lbl02
            // 
            this.lbl02.AutoSize = true;
            this.lbl02.Location = new System.Drawing.Point(167, 140);
            this.lbl02.Name = "lbl02";
            this.lbl02.Size = new System.Drawing.Size(221, 25);
            this.lbl02.TabIndex = 47;
            this.lbl02.Text = "Registrando huellas...";
            // 
            // lbl03
            // 
            this.lbl03.AutoSize = true;
            this.lbl03.Location = new System.Drawing.Point(167, 162);
            this.lbl03.Name = "lbl03";
            this.lbl03.Size = new System.Drawing.Size(268, 25);
            this.lbl03.TabIndex = 48;
            this.lbl03.Text = "Validando primera huella...";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(167, 187);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(279, 25);
            this.label2.TabIndex = 49;
            this.label2.Text = "Validando segunda huella...";
            // 
            // res01
            // 
            this.res01.AutoSize = true;
            this.res01.Location = new System.Drawing.Point(398, 118);
            this.res01.Name = "res01";
            this.res01.Size = new System.Drawing.Size(24, 25);
            this.res01.TabIndex = 50;
            this.res01.Text = "  ";
            // 
            // res02
            // 
            this.res02.AutoSize = true;
            this.res02.Location = new System.Drawing.Point(398, 140);
            this.res02.Name = "res02";
            this.res02.Size = new System.Drawing.Size(24, 25);
            this.res02.TabIndex = 51;
            this.res02.Text = "  ";
            // 
            // res03
            // 
            this.res03.AutoSize = true;
            this.res03.Location = new System.Drawing.Point(398, 162);
            this.res03.Name = "res03";
            this.res03.Size = new System.Drawing.Size(24, 25);
            this.res03.TabIndex = 52;
            this.res03.Text = "  ";
            // 
            // res04
            // 
            this.res04.AutoSize = true;
            this.res04.Location = new System.Drawing.Point(398, 187);
            this.res04.Name = "res04";
            this.res04.Size = new System.Drawing.Size(24, 25);
            this.res04.TabIndex = 53;
            this.res04.Text = "  ";
            // 
            // RegistrarHuella05
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1079, 767);
            this.Controls.Add(this.res04);
            this.Controls.Add(this.res03);
            this.Controls.Add(this.res02);
            this.Controls.Add(this.res01);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lbl03);
            this.Controls.Add(this.lbl02);
            this.Controls.Add(this.lbl01);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.resultadoCaptura);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RegistrarHuella05";
            this.Text = "RegistrarHuella05";
            this.Load += new System.EventHandler(this.RegistrarHuella05_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Button closeButton;
        private Label resultadoCaptura;
        private ProgressBar progressBar1;
        private Label label1;
        private Label lbl01;
        private Label lbl02;
        private Label lbl03;
        private Label label2;
        private Label res01;
        private Label res02;
        private Label res03;
        private Label res04;
    }
}
