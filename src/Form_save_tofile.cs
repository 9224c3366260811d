/*
 * Dialog that asks whether to save the full dictionary under one name or only the added lines
 * under a separate name. The caller sets Словарь before showing it. Load fills both text boxes
 * from that name, and OK writes the chosen box back through the same cleaning setter and sets
 * ТолькоДобавленныеСтроки.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace TranslateDBF
{
    public class FormSaveDictOptions : System.Windows.Forms.Form
    {

        private Button button_ok;
        private Button button_отмена;
        private RadioButton radioSaveOldDict;
        private RadioButton radioButton2;

        private TextBox textNewDict;
        private TextBox textOldDict;
        private string _Словарь;
        protected override void Dispose( bool disposing )
        {
            if( disposing && components   != null )            
                        
                components.Dispose();
            
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.button_ok = new System.Windows.Forms.Button();
            this.button_отмена = new System.Windows.Forms.Button();
            this.radioSaveOldDict = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.textNewDict = new System.Windows.Forms.TextBox();
            this.textOldDict = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // button_ok
            // 
            this.button_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_ok.Location = new System.Drawing.Point(12, 257);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(75, 23);
            this.button_ok.TabIndex = 0;
            this.button_ok.Text = "ок";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_отмена
            // 
            this.button_отмена.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_отмена.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_отмена.Location = new System.Drawing.Point(349, 257);
            this.button_отмена.Name = "button_отмена";
            this.button_отмена.Size = new System.Drawing.Size(75, 23);
            this.button_отмена.TabIndex = 1;
            this.button_отмена.Text = "отмена";
            this.button_отмена.UseVisualStyleBackColor = true;
            this.button_отмена.Click += new System.EventHandler(this.button_отмена_Click);
            // 
            // radioSaveOldDict
            // 
            this.radioSaveOldDict.AutoSize = true;
            this.radioSaveOldDict.Checked = true;
            this.radioSaveOldDict.Location = new System.Drawing.Point(12, 12);
            this.radioSaveOldDict.Name = "radioSaveOldDict";
            this.radioSaveOldDict.Size = new System.Drawing.Size(159, 17);
            this.radioSaveOldDict.TabIndex = 2;
            this.radioSaveOldDict.TabStop = true;
            this.radioSaveOldDict.Text = "Записать полный словарь";
            this.radioSaveOldDict.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(12, 95);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(332, 17);
            this.radioButton2.TabIndex = 3;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "Записать в отдельный словарь только добавленные строки";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // textNewDict
            // 
            this.textNewDict.Location = new System.Drawing.Point(47, 118);
            this.textNewDict.Name = "textNewDict";
            this.textNewDict.Size = new System.Drawing.Size(351, 20);
            this.textNewDict.TabIndex = 4;
            // 
            // textOldDict
            // 
            this.textOldDict.Location = new System.Drawing.Point(47, 35);
            this.textOldDict.Name = "textOldDict";
            this.textOldDict.Size = new System.Drawing.Size(351, 20);
            this.textOldDict.TabIndex = 4;
            // 
            // FormSaveDictOptions
            // 
            this.AcceptButton = this.button_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_отмена;
            this.ClientSize = new System.Drawing.Size(436, 292);
            this.Controls.Add(this.textOldDict);
            this.Controls.Add(this.textNewDict);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.radioSaveOldDict);
            this.Controls.Add(this.button_отмена);
            this.Controls.Add(this.button_ok);
            this.Name = "FormSaveDictOptions";
            this.Text = "Сохранение (дополнение) словаря ";
            this.Load += new System.EventHandler(this.FormSaveDictOptions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Read by the caller after OK; it stays false unless the second option was chosen.
        /// </summary>
        public bool ТолькоДобавленныеСтроки = false;
        public FormSaveDictOptions()
        {
            InitializeComponent();
        }
        public string Словарь
        {
            get { return _Словарь; }
            // A name not starting with a letter gets a dic_ prefix, so "7a" becomes "dic_7a". Each
            // invalid path character then becomes '_'. An empty string stays empty.
            set
            {
                string t = value;
                if (t.Length > 0 && !Char.IsLetter(t[0])) t = "dic_" + t;
                char[] invalid = Path.GetInvalidPathChars();
                foreach (char c in invalid)
                {
                    t = t.Replace(c, '_');
                }
                _Словарь = t;
                
                
            }
        }

        private void FormSaveDictOptions_Load(object sender, EventArgs e)
        {
            // With no name set, the boxes show Новый and Новый_diff.
            if (Словарь == null ) Словарь = "Новый";
            textOldDict.Text = Словарь;
            textNewDict.Text = Словарь + "_diff";
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            // The checked option picks both the flag and which box supplies the name. The name
            // passes through the setter again, since the user may have edited it.
            if (radioSaveOldDict.Checked)
            {
                ТолькоДобавленныеСтроки = false;
                Словарь = textOldDict.Text;
            }
            else
            {
                ТолькоДобавленныеСтроки = true;
                Словарь = textNewDict.Text;
            }
            DialogResult = DialogResult.OK;
            Close();

        }

        private void button_отмена_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        
    }
}
