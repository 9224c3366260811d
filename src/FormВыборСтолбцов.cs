/*
 * A dialog for ticking which of the given column indexes to translate. The constructor adds one
 * list item per entry of allcols, in the same order, so item k always stands for _Столбцы[k].
 * After the dialog closes with OK, ВыбранныеСтолбцы reads the ticks back through that mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace TranslateDBF
{
    /// <summary>Выбор текстовых столбцов для перевода</summary>
    public class FormВыборСтолбцов : System.Windows.Forms.Form
    {
        private Button button_ok;
        private Button button_отмена;
        private CheckedListBox listСтолбцы;

        private List<int> _Столбцы;
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
                components.Dispose();

            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.button_ok = new System.Windows.Forms.Button();
            this.button_отмена = new System.Windows.Forms.Button();
            this.listСтолбцы = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // button_ok
            // 
            this.button_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_ok.Location = new System.Drawing.Point(12, 257);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(75, 23);
            this.button_ok.TabIndex = 1;
            this.button_ok.Text = "ок";
            this.button_ok.UseVisualStyleBackColor = true;
            // 
            // button_отмена
            // 
            this.button_отмена.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_отмена.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_отмена.Location = new System.Drawing.Point(197, 257);
            this.button_отмена.Name = "button_отмена";
            this.button_отмена.Size = new System.Drawing.Size(75, 23);
            this.button_отмена.TabIndex = 2;
            this.button_отмена.Text = "отмена";
            this.button_отмена.UseVisualStyleBackColor = true;
            // 
            // listСтолбцы
            // 
            this.listСтолбцы.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listСтолбцы.CheckOnClick = true;
            this.listСтолбцы.Location = new System.Drawing.Point(12, 12);
            this.listСтолбцы.Name = "listСтолбцы";
            this.listСтолбцы.Size = new System.Drawing.Size(260, 229);
            this.listСтолбцы.TabIndex = 0;
            // 
            // FormВыборСтолбцов
            // 
            this.AcceptButton = this.button_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_отмена;
            this.ClientSize = new System.Drawing.Size(284, 292);
            this.Controls.Add(this.listСтолбцы);
            this.Controls.Add(this.button_отмена);
            this.Controls.Add(this.button_ok);
            this.Name = "FormВыборСтолбцов";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Столбцы для перевода";
            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components = null;
        /// <param name="table">таблица</param>
        /// <param name="allcols">номера текстовых столбцов, из которых выбирать</param>
        /// <param name="selectedcols">ранее выбранные столбцы (null - выбрать все)</param>
        public FormВыборСтолбцов(DataTable table, List<int> allcols, List<int> selectedcols)
        {
            InitializeComponent();
            _Столбцы = allcols;
            // With selectedcols null every item starts ticked; otherwise only the indexes it
            // contains are ticked, e.g. allcols [1,3,4] with selectedcols [3] ticks just the
            // second item.
            foreach (int i in allcols)
                listСтолбцы.Items.Add(table.Columns[i].ColumnName, selectedcols == null || selectedcols.Contains(i));
        }

        /// <summary>Номера отмеченных столбцов таблицы в порядке столбцов</summary>
        public List<int> ВыбранныеСтолбцы()
        {
            List<int> cols = new List<int>();
            // The result keeps allcols order, not the order of clicking, and is empty when nothing
            // is ticked.
            for (int k = 0; k < _Столбцы.Count; k++)
                if (listСтолбцы.GetItemChecked(k)) cols.Add(_Столбцы[k]);
            return cols;
        }
    }
}
