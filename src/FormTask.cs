using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using static MapDB.DBF;
using Translate;
using Microsoft.Win32;
using System.Diagnostics;

namespace TranslateDBF
{
	public class FormTask : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textInput;
		private System.Windows.Forms.Button buttonOpen;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonTranslate;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.ComboBox comboEncode_ru;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboEngine;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripProgressBar mProgressBar;
		private System.Windows.Forms.ToolStripStatusLabel Status;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.CheckBox checkЛокальныйСловарь;
		private System.Windows.Forms.Button buttonEditRus;
		private System.Windows.Forms.Button buttonВыбратьКолонки;
		private System.Windows.Forms.ComboBox comboEncode_en;
		private System.Windows.Forms.Button buttonEditEng;
		private System.Windows.Forms.Button buttonРедактСловаря;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboВариантСохраненияСтолбцов;
		private System.Windows.Forms.Button buttonWord;
		private System.Windows.Forms.Button buttonExcel;
		private System.Windows.Forms.Button buttonВосстановить;
		private System.Windows.Forms.CheckBox checkTranslit;
		private System.Windows.Forms.ComboBox comboЛокальныйСловарь;
		private System.Windows.Forms.CheckBox checkWords;
		/// <summary>
		/// Created in FormTask_Load and shared by every handler; a second click on the translate
		/// button sets its Stop flag.
		/// </summary>
		OnlineTranslator tr;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Created on the first click of the open button and kept for later clicks.
		/// </summary>
		System.Windows.Forms.OpenFileDialog dlg;
		/// <summary>
		/// Indices into the input table's Columns collection; null until columns are chosen, and
		/// reset to null whenever a new file is opened.
		/// </summary>
		List<int> selectedcols;

		public FormTask()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTask));
			this.textInput = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonTranslate = new System.Windows.Forms.Button();
			this.comboEncode_ru = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.comboEngine = new System.Windows.Forms.ComboBox();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.Status = new System.Windows.Forms.ToolStripStatusLabel();
			this.mProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.comboEncode_en = new System.Windows.Forms.ComboBox();
			this.buttonExcel = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.buttonWord = new System.Windows.Forms.Button();
			this.buttonРедактСловаря = new System.Windows.Forms.Button();
			this.buttonEditEng = new System.Windows.Forms.Button();
			this.buttonEditRus = new System.Windows.Forms.Button();
			this.buttonВосстановить = new System.Windows.Forms.Button();
			this.checkЛокальныйСловарь = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.comboВариантСохраненияСтолбцов = new System.Windows.Forms.ComboBox();
			this.buttonВыбратьКолонки = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonOpen = new System.Windows.Forms.Button();
			this.checkTranslit = new System.Windows.Forms.CheckBox();
			this.comboЛокальныйСловарь = new System.Windows.Forms.ComboBox();
			this.checkWords = new System.Windows.Forms.CheckBox();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// textInput
			// 
			this.textInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textInput.Location = new System.Drawing.Point(12, 38);
			this.textInput.Multiline = true;
			this.textInput.Name = "textInput";
			this.textInput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textInput.Size = new System.Drawing.Size(560, 38);
			this.textInput.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label2.Location = new System.Drawing.Point(12, 90);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(167, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Настройки процесса перевода:";
			// 
			// buttonTranslate
			// 
			this.buttonTranslate.Location = new System.Drawing.Point(15, 254);
			this.buttonTranslate.Name = "buttonTranslate";
			this.buttonTranslate.Size = new System.Drawing.Size(110, 26);
			this.buttonTranslate.TabIndex = 5;
			this.buttonTranslate.Text = "Перевести!";
			this.buttonTranslate.UseVisualStyleBackColor = true;
			this.buttonTranslate.Click += new System.EventHandler(this.buttonTranslate_Click);
			// 
			// comboEncode_ru
			// 
			this.comboEncode_ru.FormattingEnabled = true;
			this.comboEncode_ru.Location = new System.Drawing.Point(137, 258);
			this.comboEncode_ru.Name = "comboEncode_ru";
			this.comboEncode_ru.Size = new System.Drawing.Size(75, 21);
			this.comboEncode_ru.TabIndex = 8;
			this.toolTip.SetToolTip(this.comboEncode_ru, "Кодировка строк в целевом файле");
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(117, 188);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(95, 13);
			this.label4.TabIndex = 9;
			this.label4.Text = "Web-переводчик:";
			// 
			// comboEngine
			// 
			this.comboEngine.FormattingEnabled = true;
			this.comboEngine.Location = new System.Drawing.Point(269, 185);
			this.comboEngine.Name = "comboEngine";
			this.comboEngine.Size = new System.Drawing.Size(90, 21);
			this.comboEngine.TabIndex = 10;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Status,
            this.mProgressBar});
			this.statusStrip1.Location = new System.Drawing.Point(0, 340);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(584, 22);
			this.statusStrip1.TabIndex = 11;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// Status
			// 
			this.Status.AutoToolTip = true;
			this.Status.Name = "Status";
			this.Status.Size = new System.Drawing.Size(467, 17);
			this.Status.Spring = true;
			this.Status.Text = "Готов";
			this.Status.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mProgressBar
			// 
			this.mProgressBar.Name = "mProgressBar";
			this.mProgressBar.Size = new System.Drawing.Size(100, 16);
			this.mProgressBar.Step = 1;
			// 
			// comboEncode_en
			// 
			this.comboEncode_en.FormattingEnabled = true;
			this.comboEncode_en.Location = new System.Drawing.Point(137, 10);
			this.comboEncode_en.Name = "comboEncode_en";
			this.comboEncode_en.Size = new System.Drawing.Size(75, 21);
			this.comboEncode_en.TabIndex = 16;
			this.toolTip.SetToolTip(this.comboEncode_en, "Кодировка строк в исходном файле");
			// 
			// buttonExcel
			// 
			this.buttonExcel.AutoSize = true;
			this.buttonExcel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonExcel.ImageKey = "ImageE.bmp";
			this.buttonExcel.ImageList = this.imageList1;
			this.buttonExcel.Location = new System.Drawing.Point(536, 145);
			this.buttonExcel.Name = "buttonExcel";
			this.buttonExcel.Padding = new System.Windows.Forms.Padding(2);
			this.buttonExcel.Size = new System.Drawing.Size(26, 26);
			this.buttonExcel.TabIndex = 22;
			this.toolTip.SetToolTip(this.buttonExcel, "Открыть в Excel");
			this.buttonExcel.UseVisualStyleBackColor = true;
			this.buttonExcel.Visible = false;
			this.buttonExcel.Click += new System.EventHandler(this.buttonExcel_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
			this.imageList1.Images.SetKeyName(0, "ArcView_table.bmp");
			this.imageList1.Images.SetKeyName(1, "folder_with_data_closed_1.bmp");
			this.imageList1.Images.SetKeyName(2, "ArcView_select_all.bmp");
			this.imageList1.Images.SetKeyName(3, "ImageE.bmp");
			this.imageList1.Images.SetKeyName(4, "ImageW.bmp");
			// 
			// buttonWord
			// 
			this.buttonWord.AutoSize = true;
			this.buttonWord.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonWord.ImageKey = "ImageW.bmp";
			this.buttonWord.ImageList = this.imageList1;
			this.buttonWord.Location = new System.Drawing.Point(504, 145);
			this.buttonWord.Name = "buttonWord";
			this.buttonWord.Padding = new System.Windows.Forms.Padding(2);
			this.buttonWord.Size = new System.Drawing.Size(26, 26);
			this.buttonWord.TabIndex = 21;
			this.buttonWord.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.buttonWord, "Открыть в Word");
			this.buttonWord.UseVisualStyleBackColor = true;
			this.buttonWord.Click += new System.EventHandler(this.buttonWord_Click);
			// 
			// buttonРедактСловаря
			// 
			this.buttonРедактСловаря.AutoSize = true;
			this.buttonРедактСловаря.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonРедактСловаря.Image = global::TranslateDBF.Properties.Resources.EditTableHS;
			this.buttonРедактСловаря.Location = new System.Drawing.Point(475, 145);
			this.buttonРедактСловаря.Name = "buttonРедактСловаря";
			this.buttonРедактСловаря.Padding = new System.Windows.Forms.Padding(2);
			this.buttonРедактСловаря.Size = new System.Drawing.Size(26, 26);
			this.buttonРедактСловаря.TabIndex = 18;
			this.toolTip.SetToolTip(this.buttonРедактСловаря, "Открыть в редакторе по умолчанию для файлов *.txt");
			this.buttonРедактСловаря.UseVisualStyleBackColor = true;
			this.buttonРедактСловаря.Click += new System.EventHandler(this.buttonРедактСловаря_Click);
			// 
			// buttonEditEng
			// 
			this.buttonEditEng.AutoSize = true;
			this.buttonEditEng.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonEditEng.ImageKey = "ArcView_table.bmp";
			this.buttonEditEng.ImageList = this.imageList1;
			this.buttonEditEng.Location = new System.Drawing.Point(224, 5);
			this.buttonEditEng.Name = "buttonEditEng";
			this.buttonEditEng.Padding = new System.Windows.Forms.Padding(2);
			this.buttonEditEng.Size = new System.Drawing.Size(26, 26);
			this.buttonEditEng.TabIndex = 17;
			this.toolTip.SetToolTip(this.buttonEditEng, "Просмотр таблицы из оригинального файла (*.dbf.оригинал)");
			this.buttonEditEng.UseVisualStyleBackColor = true;
			this.buttonEditEng.Click += new System.EventHandler(this.buttonEditEng_Click);
			// 
			// buttonEditRus
			// 
			this.buttonEditRus.AutoSize = true;
			this.buttonEditRus.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonEditRus.ImageKey = "ArcView_table.bmp";
			this.buttonEditRus.ImageList = this.imageList1;
			this.buttonEditRus.Location = new System.Drawing.Point(224, 254);
			this.buttonEditRus.Name = "buttonEditRus";
			this.buttonEditRus.Padding = new System.Windows.Forms.Padding(2);
			this.buttonEditRus.Size = new System.Drawing.Size(26, 26);
			this.buttonEditRus.TabIndex = 14;
			this.toolTip.SetToolTip(this.buttonEditRus, "Просмотр таблицы из переведенного файла");
			this.buttonEditRus.UseVisualStyleBackColor = true;
			this.buttonEditRus.Click += new System.EventHandler(this.buttonEditRus_Click);
			// 
			// buttonВосстановить
			// 
			this.buttonВосстановить.AutoSize = true;
			this.buttonВосстановить.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonВосстановить.Enabled = false;
			this.buttonВосстановить.Location = new System.Drawing.Point(402, 5);
			this.buttonВосстановить.Name = "buttonВосстановить";
			this.buttonВосстановить.Padding = new System.Windows.Forms.Padding(2);
			this.buttonВосстановить.Size = new System.Drawing.Size(92, 27);
			this.buttonВосстановить.TabIndex = 23;
			this.buttonВосстановить.Text = "Восстановить";
			this.toolTip.SetToolTip(this.buttonВосстановить, "Восстановить исходный файл (из резервной конии *.dbf.оригинал) и удалить резервну" +
        "ю копию");
			this.buttonВосстановить.UseVisualStyleBackColor = true;
			this.buttonВосстановить.Click += new System.EventHandler(this.buttonВосстановить_Click);
			// 
			// checkЛокальныйСловарь
			// 
			this.checkЛокальныйСловарь.AutoSize = true;
			this.checkЛокальныйСловарь.Checked = true;
			this.checkЛокальныйСловарь.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkЛокальныйСловарь.Location = new System.Drawing.Point(12, 151);
			this.checkЛокальныйСловарь.Name = "checkЛокальныйСловарь";
			this.checkЛокальныйСловарь.Size = new System.Drawing.Size(206, 17);
			this.checkЛокальныйСловарь.TabIndex = 12;
			this.checkЛокальныйСловарь.Text = "Использовать локальный словарь:";
			this.checkЛокальныйСловарь.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(48, 217);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(164, 13);
			this.label1.TabIndex = 19;
			this.label1.Text = "вариант сохранения перевода:";
			// 
			// comboВариантСохраненияСтолбцов
			// 
			this.comboВариантСохраненияСтолбцов.FormattingEnabled = true;
			this.comboВариантСохраненияСтолбцов.Location = new System.Drawing.Point(269, 214);
			this.comboВариантСохраненияСтолбцов.Name = "comboВариантСохраненияСтолбцов";
			this.comboВариантСохраненияСтолбцов.Size = new System.Drawing.Size(303, 21);
			this.comboВариантСохраненияСтолбцов.TabIndex = 20;
			// 
			// buttonВыбратьКолонки
			// 
			this.buttonВыбратьКолонки.AutoSize = true;
			this.buttonВыбратьКолонки.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonВыбратьКолонки.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonВыбратьКолонки.ImageKey = "ArcView_select_all.bmp";
			this.buttonВыбратьКолонки.ImageList = this.imageList1;
			this.buttonВыбратьКолонки.Location = new System.Drawing.Point(269, 5);
			this.buttonВыбратьКолонки.Name = "buttonВыбратьКолонки";
			this.buttonВыбратьКолонки.Padding = new System.Windows.Forms.Padding(2);
			this.buttonВыбратьКолонки.Size = new System.Drawing.Size(127, 27);
			this.buttonВыбратьКолонки.TabIndex = 15;
			this.buttonВыбратьКолонки.Text = "Выбрать столбцы";
			this.buttonВыбратьКолонки.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.buttonВыбратьКолонки.UseVisualStyleBackColor = true;
			this.buttonВыбратьКолонки.Click += new System.EventHandler(this.buttonВыбратьКолонки_Click);
			// 
			// buttonHelp
			// 
			this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonHelp.AutoSize = true;
			this.buttonHelp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonHelp.Image = global::TranslateDBF.Properties.Resources.Help;
			this.buttonHelp.Location = new System.Drawing.Point(546, 6);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Padding = new System.Windows.Forms.Padding(2);
			this.buttonHelp.Size = new System.Drawing.Size(26, 26);
			this.buttonHelp.TabIndex = 6;
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonOpen
			// 
			this.buttonOpen.AutoSize = true;
			this.buttonOpen.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonOpen.ImageKey = "folder_with_data_closed_1.bmp";
			this.buttonOpen.ImageList = this.imageList1;
			this.buttonOpen.Location = new System.Drawing.Point(15, 5);
			this.buttonOpen.Name = "buttonOpen";
			this.buttonOpen.Padding = new System.Windows.Forms.Padding(2);
			this.buttonOpen.Size = new System.Drawing.Size(110, 27);
			this.buttonOpen.TabIndex = 2;
			this.buttonOpen.Text = "Выбрать файл";
			this.buttonOpen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonOpen.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.buttonOpen.UseVisualStyleBackColor = true;
			this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
			// 
			// checkTranslit
			// 
			this.checkTranslit.AutoSize = true;
			this.checkTranslit.Checked = true;
			this.checkTranslit.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkTranslit.Location = new System.Drawing.Point(374, 187);
			this.checkTranslit.Name = "checkTranslit";
			this.checkTranslit.Size = new System.Drawing.Size(198, 17);
			this.checkTranslit.TabIndex = 24;
			this.checkTranslit.Text = "Транслитерация непереведенных";
			this.checkTranslit.UseVisualStyleBackColor = true;
			// 
			// comboЛокальныйСловарь
			// 
			this.comboЛокальныйСловарь.FormattingEnabled = true;
			this.comboЛокальныйСловарь.Location = new System.Drawing.Point(269, 149);
			this.comboЛокальныйСловарь.Name = "comboЛокальныйСловарь";
			this.comboЛокальныйСловарь.Size = new System.Drawing.Size(200, 21);
			this.comboЛокальныйСловарь.TabIndex = 25;
			// 
			// checkWords
			// 
			this.checkWords.AutoSize = true;
			this.checkWords.Checked = true;
			this.checkWords.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkWords.Location = new System.Drawing.Point(12, 118);
			this.checkWords.Name = "checkWords";
			this.checkWords.Size = new System.Drawing.Size(406, 17);
			this.checkWords.TabIndex = 26;
			this.checkWords.Text = "Перед переводом заменить отдельные слова (согласно words\\basedict.txt)";
			this.checkWords.UseVisualStyleBackColor = true;
			// 
			// FormTask
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 362);
			this.Controls.Add(this.checkWords);
			this.Controls.Add(this.comboЛокальныйСловарь);
			this.Controls.Add(this.checkTranslit);
			this.Controls.Add(this.buttonВосстановить);
			this.Controls.Add(this.buttonExcel);
			this.Controls.Add(this.buttonWord);
			this.Controls.Add(this.comboВариантСохраненияСтолбцов);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonРедактСловаря);
			this.Controls.Add(this.buttonEditEng);
			this.Controls.Add(this.comboEncode_en);
			this.Controls.Add(this.buttonВыбратьКолонки);
			this.Controls.Add(this.buttonEditRus);
			this.Controls.Add(this.checkЛокальныйСловарь);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.comboEngine);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.comboEncode_ru);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonTranslate);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buttonOpen);
			this.Controls.Add(this.textInput);
			this.MinimumSize = new System.Drawing.Size(600, 400);
			this.Name = "FormTask";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Перевод DBF (en->ru)";
			this.Load += new System.EventHandler(this.FormTask_Load);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		 
		/// <summary>
		/// Hooks up the progress and status callbacks before anything can translate, then fills the
		/// combos. Both encodings start at WIN, and the engine starts at the translator's current
		/// engine. Save-variant index 0 adds columns and index 1 replaces them in place.
		/// </summary>
		private void FormTask_Load(object sender, System.EventArgs e)
		{
			tr=new OnlineTranslator();
			tr.progress=new OnlineTranslator.Progress(this.Progress);
			Translate.BaseTrans.diagMessage=new DiagMessage(DiagMessage);

			comboEncode_ru.DataSource=Enum.GetNames(typeof (eEncod));
			comboEncode_ru.SelectedItem=eEncod.WIN.ToString();
			comboEncode_en.DataSource=Enum.GetNames(typeof (eEncod));
			comboEncode_en.SelectedItem=eEncod.WIN.ToString();

			comboEngine.DataSource=Enum.GetNames(typeof (eEngine));
			comboEngine.SelectedItem=tr.Engine.ToString();

			comboВариантСохраненияСтолбцов.Items.Add("добавить столбцы с рус. переводом '<Name>_rus'");
			comboВариантСохраненияСтолбцов.Items.Add("заменить англ. на рус. (не добавлять столбцы)");
			comboВариантСохраненияСтолбцов.SelectedIndex=0;


			ЗаполнитьСписокСловарей();
		}


		private void buttonOpen_Click(object sender, System.EventArgs e)
		{
			// Create the dialog only when needed
			if (dlg==null) {
				dlg=new System.Windows.Forms.OpenFileDialog();
				dlg.Filter="*.dbf|*.dbf";
			}
		
			// Cancelling the dialog, or picking a name that does not exist, leaves the current
			// file and selection untouched.
			if(dlg.ShowDialog(this)!=DialogResult.OK) return;
			if (!File.Exists(dlg.FileName)) return;
			// Update the text box with the selected file name
			textInput.Text = dlg.FileName;			
			buttonВосстановить.Enabled=File.Exists(textInput.Text+".оригинал");

			// Clearing the selection first keeps column indices from the previous file from being
			// offered as preselected.
			selectedcols=null; ВыбратьСтолбцы();
		}


		/// <summary>
		/// An empty argument falls back to the combo text, so "geo" becomes
		/// StartupPath\dict\geo.txt. Returns "" when no dictionary is named.
		/// </summary>
		private string LocalDictPath(string dict="")
		{
			if (dict=="") dict=comboЛокальныйСловарь.Text.Trim();
			if (dict=="") return "";
			return Application.StartupPath + "\\dict\\"+dict+".txt";
		}
		/// <summary>
		/// Keeps the typed name across Items.Clear, then lists each dict\*.txt by file name without
		/// extension.
		/// </summary>
		private void ЗаполнитьСписокСловарей()
		{
			string словарь=comboЛокальныйСловарь.Text.Trim();
			comboЛокальныйСловарь.Items.Clear();
			foreach(string path in Directory.GetFiles( Application.StartupPath + "\\dict\\","*.txt"))
				comboЛокальныйСловарь.Items.Add( Path.GetFileNameWithoutExtension(path) );
			
			// Keeps the remembered name if the current combo text points to an existing file;
			// otherwise selects the first dictionary when there is one.
			if (File.Exists(LocalDictPath("")))
				comboЛокальныйСловарь.Text=словарь;
			else 
				if (comboЛокальныйСловарь.Items.Count>0)
				comboЛокальныйСловарь.SelectedIndex=0;
		}

		/// <summary>
		/// The button caption doubles as the run state: "Перевести!" means idle and anything else
		/// means running. A second click can arrive mid-run because Progress and DiagMessage call
		/// Application.DoEvents. The column check runs first, even for a stop.
		/// </summary>
		private void buttonTranslate_Click(object sender, System.EventArgs e)
		{
			if (selectedcols==null || selectedcols.Count==0)
			{
				MessageBox.Show("Необходимо выбрать столбцы для перевода");
				return;
			}
		
			bool stop=(buttonTranslate.Text!="Перевести!");
			if (stop)
			{
				buttonTranslate.Text="Перевести!";
				Status.Text="Готов";
				tr.Stop=true;
			}
			else
			{
				buttonTranslate.Text="остановить";
				Status.Text="Выполняется перевод...";Application.DoEvents();

				if (checkЛокальныйСловарь.Checked)
				{
					tr.ЛокальныйСловарь=OnlineTranslator.LoadDict(LocalDictPath(""));
				}
				else tr.ЛокальныйСловарь=null;	

				eEncod encodIn=(eEncod)Enum.Parse(typeof (eEncod),comboEncode_en.SelectedItem.ToString());
				eEncod encodOut=(eEncod)Enum.Parse(typeof (eEncod),comboEncode_ru.SelectedItem.ToString());
				
				tr.Engine=(eEngine)Enum.Parse(typeof (eEngine),comboEngine.SelectedItem.ToString());
				tr.Транслитерация=checkTranslit.Checked;
				tr.ЗаменаСлов=checkWords.Checked;
				bool добавитьСтолбцы=comboВариантСохраненияСтолбцов.SelectedIndex==0;
				

				string fileIn=ОригинальныйФайл();
				string fileOut=textInput.Text;
				// The backup is made only once, so repeated runs always read the untouched
				// original while overwriting the working file.
				if (!File.Exists(fileOut+".оригинал")) File.Copy(fileOut,fileOut+".оригинал");

				tr.Translate(fileIn,encodIn,fileOut,encodOut,добавитьСтолбцы,selectedcols);

				// Offers to save the dictionary only when the translator reports that it changed
				// during this run.
				if (tr.ЛокальныйСловарьИзменен)
				{
                    FormSaveDictOptions dlg=new FormSaveDictOptions();
					if (checkЛокальныйСловарь.Checked)
					dlg.Словарь=comboЛокальныйСловарь.Text.Trim();
                    if (dlg.ShowDialog(this)==DialogResult.OK)
					{
						if (dlg.ТолькоДобавленныеСтроки) 
						{
							// Compares against the on-disk version of the dictionary selected in
							// the combo, not dlg.Словарь. If disk holds {a,b} and memory holds
							// {a,b,c}, only c is written to the target file.
							StringDictionary добавленныеСтроки = new StringDictionary();
							StringDictionary стараяВерсияСловаря = OnlineTranslator.LoadDict(LocalDictPath(""));
							foreach(System.Collections.DictionaryEntry kv in tr.ЛокальныйСловарь)
							{
								if ( !стараяВерсияСловаря.ContainsKey((string)kv.Key) )
                                    добавленныеСтроки.Add((string)kv.Key , (string)kv.Value);
							}
							OnlineTranslator.SaveDict(добавленныеСтроки,LocalDictPath(dlg.Словарь));
						}
						else
						{
							OnlineTranslator.SaveDict(tr.ЛокальныйСловарь,LocalDictPath(dlg.Словарь));
						}
						// Rebuilds the list so a newly created dictionary file shows up.
						ЗаполнитьСписокСловарей();
					}
				}

				buttonВосстановить.Enabled=File.Exists(textInput.Text+".оригинал");
				
				buttonTranslate.Text="Перевести!";
				Status.Text="Готов";
			}
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			string htmpath=Application.StartupPath+"\\Readme.htm";
			if (File.Exists(htmpath))
			{
				Process.Start(htmpath);
			}
			else
			{
				string rtfpath=Application.StartupPath+"\\Readme.rtf";
				if (File.Exists(rtfpath))
				{
					Process.Start(rtfpath);
				}
			}
		}

		/// <summary>
		/// Only values strictly between 0 and 1 move the bar, so 0.37 gives 37. A value of 0, 1 or
		/// beyond resets the bar to 0 and disables it.
		/// </summary>
		private void Progress(double p)
		{
			if (p<1.0 && p>0.0)
			{
				mProgressBar.Enabled=true;
				mProgressBar.Value=Convert.ToInt32(p*100);
			}
			else
			{
				mProgressBar.Enabled=false;
				mProgressBar.Value=0;
			}				
			Application.DoEvents();
		}
		/// <summary>
		/// The delegate sits on a static member and is never removed here, so updates are skipped
		/// once the form is disposed.
		/// </summary>
		private void DiagMessage(string message)
		{
			if (this.IsDisposed) return;
			Status.Text=message;
			Application.DoEvents();		
		}

		private void buttonВыбратьКолонки_Click(object sender, System.EventArgs e)
		{
			ВыбратьСтолбцы();
		}
		/// <summary>
		/// Reads from ОригинальныйФайл, so the indices refer to the untranslated layout even after
		/// columns were added. Only columns whose type name is "String" are offered; for ID(int),
		/// NAME(string), TYPE(string) that gives [1,2]. The selection changes only on OK.
		/// </summary>
		private void ВыбратьСтолбцы()
		{
			eEncod encodIn=(eEncod)Enum.Parse(typeof (eEncod),comboEncode_en.SelectedItem.ToString());
			DataTable table1=OnlineTranslator.OpenDBF(ОригинальныйФайл(),encodIn);
			if (table1==null) return;
			//определим Column для текстовых столбцов
			List<int> allcols = new List<int>();
			int ic=0;
			foreach(DataColumn column in table1.Columns)
			{
				if (column.DataType.Name=="String") allcols.Add(ic);
				ic++;
			}

			FormВыборСтолбцов frm=new FormВыборСтолбцов(table1,allcols,selectedcols);
			if (frm.ShowDialog(this)==DialogResult.OK)
				selectedcols=frm.ВыбранныеСтолбцы();
		}
		private void buttonВосстановить_Click(object sender, System.EventArgs e)
		{
			// Replaces the working file with the backup and then removes the backup. If any step
			// throws, a message is shown and the button stays enabled.
			string filebackup = textInput.Text+".оригинал";
			if (File.Exists(filebackup))
			{
				try
				{
					File.Delete(textInput.Text);
					File.Copy(filebackup,textInput.Text);
					File.Delete(filebackup);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message);
					return;
				}
			}
			// Also reached when no backup exists, which simply disables the button.
			buttonВосстановить.Enabled=false;
		}
		/// <summary>
		/// Prefers the backup so that input is always the untranslated data.
		/// </summary>
		private string ОригинальныйФайл()
		{
			string fileIn=textInput.Text + ".оригинал";
			if (!File.Exists(fileIn)) fileIn=textInput.Text;
			return fileIn;
		}
		private void buttonEditEng_Click(object sender, System.EventArgs e)
		{
			eEncod encodIn=(eEncod)Enum.Parse(typeof (eEncod),comboEncode_en.SelectedItem.ToString());
			ShowDBF(ОригинальныйФайл(), encodIn);
		}

		private void buttonEditRus_Click(object sender, System.EventArgs e)
		{
			eEncod encodOut=(eEncod)Enum.Parse(typeof (eEncod),comboEncode_ru.SelectedItem.ToString());
			ShowDBF(textInput.Text, encodOut);
		}

		/// <summary>
		/// Shows nothing when OpenDBF returns null.
		/// </summary>
		private void ShowDBF(string path, MapDB.DBF.eEncod Encod)
		{
			DataTable table1=OnlineTranslator.OpenDBF(path,Encod);
			if (table1==null) return;
			
			FormTable dlg=new FormTable(table1);
			dlg.ShowDialog(this);
		}

		/// <summary>
		/// Opens the dictionary with the shell's default program for its file type.
		/// </summary>
		private void buttonРедактСловаря_Click(object sender, System.EventArgs e)
		{
			if (File.Exists(LocalDictPath("")))
				Process.Start(LocalDictPath(""));
			else
				MessageBox.Show("Файл не найден.");
		}

        private void buttonWord_Click(object sender, System.EventArgs e)
        {
			if (File.Exists(LocalDictPath("")))
				OpenWith("Winword.exe",LocalDictPath(""));
            else
                MessageBox.Show("Файл не найден.");
        }

		private void buttonExcel_Click(object sender, System.EventArgs e)
		{
			if (File.Exists(LocalDictPath("")))
				OpenWith("Excel.exe",LocalDictPath(""));
            else
                MessageBox.Show("Файл не найден.");
		}
		
		/// <summary>
		/// Reads the default value of the HKLM App Paths key for the given executable name; a
		/// missing or empty value gives a message instead of a launch. The path and the argument
		/// are both quoted so that spaces survive.
		/// </summary>
		private void OpenWith( string app, string file)
		{
			RegistryKey reg = Registry.LocalMachine;
			string val = reg.Name + @"\SOFTWARE\MICROSOFT\WINDOWS\CURRENTVERSION\APP PATHS\"+app;
			string name = "";
			string defaultValue = "";
			string exePath = (string)Registry.GetValue(val, name, defaultValue);
			if (exePath==null || exePath=="")
			{
				MessageBox.Show("Приложение "+app+" не найдено.");
			}
			else
			{
				try
				{
					System.Diagnostics.Process p = new System.Diagnostics.Process();
					p.StartInfo.FileName = '\"' + exePath + '\"';
					p.StartInfo.Arguments = '\"' + file + '\"';
					p.Start();
				}
				catch (Exception e)
				{
					MessageBox.Show("Ошибка: "+e.Message);
				}
			}
		}

	}
}
