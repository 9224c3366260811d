/*
 * Shows a DataTable read-only in a grid that fills the form, with no row adding or deleting; the
 * constructor builds the controls, then binds the table and uses its name as the title.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace TranslateDBF
{
    /// <summary>Просмотр таблицы DBF</summary>
    public class FormTable : System.Windows.Forms.Form
    {
        private DataGridView grid;

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
                components.Dispose();

            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.grid = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.TabIndex = 0;
            // 
            // FormTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.grid);
            this.Name = "FormTable";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Таблица";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components = null;
        public FormTable(DataTable table)
        {
            InitializeComponent();
            // Binding must come after InitializeComponent, since grid is null until then.
            grid.DataSource = table;
            Text = table.TableName;
        }
    }
}
