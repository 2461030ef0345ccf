using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Velneto.LorsaTix.SetupWizard;
using Velneto.LorsaTix.UI;
using Velneto.LorsaTix.Wizard;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velneto.LorsaTix.SetupWizard.Tests
{
	/// <summary>
	/// Drives the wizard as one run of the program: the setup file beside the exe, the static state
	/// of a fresh process, the form, its buttons and its message boxes.
	/// </summary>
	static class Wizard
	{
		public static readonly string AppFolder = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
		public static readonly string SetupXml = Path.Combine(AppFolder, WizardData.XmlFile);

		/// <summary>
		/// Puts the shipped sample setup file (or the given text) beside the exe and clears what a
		/// previous run left in the static classes.
		/// </summary>
		public static void NewRun(string setupXml = null)
		{
			if (setupXml == null)
			{
				using (StreamReader reader = new StreamReader(typeof(Wizard).Assembly.GetManifestResourceStream("setupwizard.xml")))
				{
					setupXml = reader.ReadToEnd();
				}
			}
			File.WriteAllText(SetupXml, setupXml);
			foreach (string name in new[] { "_initializedXml", "_initializedModels", "_initializedInstall" })
			{
				typeof(WizardData).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			}
			foreach (string name in new[] { "_modelNumbers", "_modelNames", "_modelLinks", "_modelSwKeys", "_modelMapNumbers", "_modelMapNumbersReal" })
			{
				((List<string>)typeof(WizardData).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			}
			((List<string>)typeof(WizardXml).GetField("_errorForFile", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			typeof(WizardXml).GetField("_errorMessage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "");
			WizardData.RemovedSections.Clear();
			WizardData.ErrorCode = WizardData.WizardError.Codes.NoError;
			WizardData.IsCd = true;
			WizardData.SettingModelNumber = "";
			WizardData.SettingSerialNumber = "";
			Program._forceServerInstall = false;
			Program._forceNoServerInstall = false;
			Environment.SetEnvironmentVariable("SETUPWIZARD_SCANNER", null);
			Environment.SetEnvironmentVariable("SETUPWIZARD_INSTALLER_EXIT", null);
		}

		/// <summary>
		/// Shows a new main form and waits until it has read the setup file.
		/// </summary>
		public static MainForm Start()
		{
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			MainForm form = new MainForm();
			Program._mainForm = form;
			form.Show();
			WaitWork();
			return form;
		}

		/// <summary>
		/// Pumps messages until the section's background work has ended.
		/// </summary>
		public static void WaitWork()
		{
			DateTime until = DateTime.Now.AddSeconds(60);
			do
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			while (Helper.WaitCursor && DateTime.Now < until);
			Application.DoEvents();
		}

		public static T Find<T>(Control form, string name) where T : Control
		{
			return form.Controls.Find(name, true).OfType<T>().First();
		}

		public static string Heading(Form form)
		{
			return Find<Label>(form, "_labelHeading").Text;
		}

		public static string Instructions(Form form)
		{
			return Find<Label>(form, "_labelInstructions").Text;
		}

		/// <summary>
		/// The names of the rows a list panel shows.
		/// </summary>
		public static string[] Rows(Form form, string listPanel)
		{
			return Find<WizardListPanel>(form, listPanel).Controls.Cast<Control>().Select(c => c.Name).ToArray();
		}

		/// <summary>
		/// Clicks one of the form's buttons and waits for any work it starts.
		/// </summary>
		public static void Click(Form form, string button)
		{
			Find<Button>(form, button).PerformClick();
			WaitWork();
		}

		/// <summary>
		/// Clicks a row of the choices, as the mouse does on its text.
		/// </summary>
		public static void Choose(Control form, string row)
		{
			WizardListPanelBaseControl control = Find<WizardListPanelBaseControl>(form, row);
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
			WaitWork();
		}

		/// <summary>
		/// Goes from the start to the Software section, the licence accepted.
		/// </summary>
		public static MainForm StartToSoftware()
		{
			MainForm form = Start();
			Click(form, "_buttonNext");
			Click(form, "_buttonNext");
			Choose(form, "EulaAccept");
			Click(form, "_buttonNext");
			return form;
		}

		/// <summary>
		/// Goes on from the start to the Hardware section, the software installed.
		/// </summary>
		public static MainForm StartToHardware()
		{
			MainForm form = StartToSoftware();
			Click(form, "_buttonNext");
			WizardData.HardwareTimeout = 0;
			return form;
		}

		/// <summary>
		/// A new folder for the scanner stand-in, with the given number of page images, 200 by 300
		/// pixels at 100 dpi.
		/// </summary>
		public static string ScannerFolder(string name, int pages)
		{
			string folder = Path.Combine(Path.GetTempPath(), "setupwizard-tests", name);
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
			Directory.CreateDirectory(folder);
			AddPages(folder, pages);
			Environment.SetEnvironmentVariable("SETUPWIZARD_SCANNER", folder);
			return folder;
		}

		public static void AddPages(string folder, int pages)
		{
			for (int page = 1; page <= pages; page++)
			{
				using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(200, 300))
				{
					bitmap.SetResolution(100, 100);
					bitmap.Save(Path.Combine(folder, "page" + page + ".png"), System.Drawing.Imaging.ImageFormat.Png);
				}
			}
		}
	}

	/// <summary>
	/// Answers each message box that opens with the next of the given buttons, and keeps its text.
	/// </summary>
	sealed class Dialogs : IDisposable
	{
		public readonly List<string> Texts = new List<string>();
		/// <summary>
		/// Called with each box before it is answered.
		/// </summary>
		public Action<MessageBoxForm> Showing = box => { };
		readonly Queue<DialogResult> _answers;
		readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();

		public Dialogs(params DialogResult[] answers)
		{
			_answers = new Queue<DialogResult>(answers);
			_timer.Interval = 50;
			_timer.Tick += delegate
			{
				foreach (MessageBoxForm box in Application.OpenForms.OfType<MessageBoxForm>().Where(f => f.Visible).ToArray())
				{
					Texts.Add(box.Controls["_labelText"].Text);
					Showing(box);
					DialogResult answer = _answers.Count > 0 ? _answers.Dequeue() : DialogResult.OK;
					((Button)box.Controls["_button" + answer.ToString()]).PerformClick();
				}
			};
			_timer.Start();
		}

		public void Dispose()
		{
			_timer.Dispose();
		}
	}
}
