/*
 * Windows Forms entry point and main window. The File menu lets the user pick a dictionary file,
 * which a new Dictionary parses. Its statistics are appended to a multiline text box, and the
 * box's whole text is then saved as report.txt next to the input.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace DictionaryParser
{
	public class MainForm : Form
	{
		private MainMenu mainMenu;
		private MenuItem fileMenuItem;
		private MenuItem parseDictionaryMenuItem;
		private MenuItem exitMenuItem;
		private OpenFileDialog openFileDialog;
		private TextBox dictionaryTextBox;
		
		private System.ComponentModel.Container components = null;

		public MainForm()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Disposes the designer component container, which stays null here because nothing assigns
		/// it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.mainMenu = new MainMenu();
			this.fileMenuItem = new MenuItem();
			this.parseDictionaryMenuItem = new MenuItem();
			this.exitMenuItem = new MenuItem();
			this.dictionaryTextBox = new TextBox();
			this.openFileDialog = new OpenFileDialog();
			
			this.SuspendLayout();
			
			this.mainMenu.MenuItems.AddRange(new MenuItem[] { this.fileMenuItem });
			
			this.fileMenuItem.Index = 0;
			this.fileMenuItem.MenuItems.AddRange(new MenuItem[] { this.parseDictionaryMenuItem, this.exitMenuItem });
			this.fileMenuItem.Text = "File";
			
			this.parseDictionaryMenuItem.Index = 0;
			this.parseDictionaryMenuItem.Text = "Parse dictionary...";
			this.parseDictionaryMenuItem.Click += new EventHandler(parseDictionaryMenuItem_Click);
               
			this.exitMenuItem.Index = 1;
			this.exitMenuItem.Text = "Exit";
			this.exitMenuItem.Click += new EventHandler(exitMenuItem_Click);
			
			this.dictionaryTextBox.BackColor = SystemColors.Control;
			this.dictionaryTextBox.Dock = DockStyle.Fill;
			this.dictionaryTextBox.Location = new Point(0, 0);
			this.dictionaryTextBox.Multiline = true;
			this.dictionaryTextBox.Name = "dictionaryTextBox";
			this.dictionaryTextBox.ScrollBars = ScrollBars.Vertical;
			this.dictionaryTextBox.Size = new Size(492, 203);
			this.dictionaryTextBox.TabIndex = 0;
			this.dictionaryTextBox.Text = "";
			
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(492, 203);
			this.Controls.Add(this.dictionaryTextBox);
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.Text = "Dictionary parser";
			
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Windows Forms and its common file dialogs need a single-threaded apartment on the UI
		/// thread.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}
		
		/// <summary>
		/// Acts only when the dialog returns OK. Parsing runs synchronously on the UI thread, so
		/// the window stops responding until it finishes, and any exception from parse propagates
		/// out of this handler.
		/// </summary>
		private void parseDictionaryMenuItem_Click(Object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				Dictionary dictionary = new Dictionary();
				dictionary.parse(openFileDialog.FileName);
				
				dictionaryTextBox.AppendText("Всего слов: " + Convert.ToString(dictionary.getCount()) + "\r\n");
				dictionaryTextBox.AppendText("Размер " + dictionary.getWordsFileName() + ": " + Convert.ToString(dictionary.getWordsFileSize()) + "\r\n");
				dictionaryTextBox.AppendText("Размер " + dictionary.getDescriptionsFileName() + ": " + Convert.ToString(dictionary.getDescriptionsFileSize()) + "\r\n");
				dictionaryTextBox.AppendText("Размер " + dictionary.getWordsOffsetsFileName() + ": " + Convert.ToString(dictionary.getWordsOffsetsFileSize()) + "\r\n");
				dictionaryTextBox.AppendText("Размер " + dictionary.getDescriptionsOffsetsFileName() + ": " + Convert.ToString(dictionary.getDescriptionsOffsetsFileSize()) + "\r\n");
				// The number after № is the zero-based entry index among non-empty lines.
				dictionaryTextBox.AppendText("Мин. размер слова: " + Convert.ToString(dictionary.getMinWordSize()) + " (слово: " + dictionary.getMinWordSizeWord() + ", №" + Convert.ToString(dictionary.getMinWordSizeIndex()) + ")\r\n");
				dictionaryTextBox.AppendText("Макс. размер слова: " + Convert.ToString(dictionary.getMaxWordSize()) + " (слово: " + dictionary.getMaxWordSizeWord() + ", №" + Convert.ToString(dictionary.getMaxWordSizeIndex()) + ")\r\n");
				dictionaryTextBox.AppendText("Мин. размер описания: " + Convert.ToString(dictionary.getMinDescriptionSize()) + " (слово: " + dictionary.getMinDescriptionSizeWord() + ", №" + Convert.ToString(dictionary.getMinDescriptionSizeIndex()) + ")\r\n");
				dictionaryTextBox.AppendText("Макс. размер описания: " + Convert.ToString(dictionary.getMaxDescriptionSize()) + " (слово: " + dictionary.getMaxDescriptionSizeWord() + ", №" + Convert.ToString(dictionary.getMaxDescriptionSizeIndex()) + ")\r\n");
				
				// Overwrites report.txt with the whole text box; because AppendText never clears
				// the box, the report also holds output from earlier parses in the same session.
				StreamWriter reportStreamWriter = new StreamWriter(Path.GetDirectoryName(openFileDialog.FileName) + '\\' + "report.txt", false, System.Text.Encoding.Default);
				reportStreamWriter.Write(dictionaryTextBox.Text);
				reportStreamWriter.Close();
			}
		}
		
		private void exitMenuItem_Click(Object sender, EventArgs e)
		{
			Close();
		}
	}
}
