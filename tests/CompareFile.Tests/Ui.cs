using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using HiLabel;

namespace CompareFile.Tests
{
    /// <summary>Drives the forms as a user does, through their controls.</summary>
    static class Ui
    {
        public static Form1 Open(Action<Form1> beforeShow = null)
        {
            var form = new Form1();
            beforeShow?.Invoke(form);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static CustomLabel[] Views(Form1 form)
        {
            var split = Get<SplitContainer>(form, "splitContainer1");
            return new[] { split.Panel1.Controls.OfType<CustomLabel>().Single(), split.Panel2.Controls.OfType<CustomLabel>().Single() };
        }

        public static string TempFile(byte[] data)
        {
            string path = Path.Combine(Path.GetTempPath(), "cf-" + Guid.NewGuid().ToString("N"));
            File.WriteAllBytes(path, data);
            return path;
        }

        /// <summary>A text file with one line for each comma-separated item, none for "".</summary>
        public static string TextFile(string lines)
        {
            return TempFile(Encoding.ASCII.GetBytes(lines.Length == 0 ? "" : lines.Replace(',', '\n') + "\n"));
        }

        public static void Compare(Form1 form, string original, string modified)
        {
            Get<TextBox>(form, "txtOriginalFile").Text = original;
            Get<TextBox>(form, "txtModifiedFile").Text = modified;
            Get<Button>(form, "btnCompare").PerformClick();
            Application.DoEvents();
        }

        static readonly Dictionary<Color, char> Letters = new Dictionary<Color, char>
        {
            { Color.Black, 'K' }, { Color.SkyBlue, 'S' }, { Color.YellowGreen, 'Y' }, { Color.Red, 'R' }, { Color.Green, 'G' },
        };

        /// <summary>One letter for each unit's colour, rows apart with '|'.</summary>
        public static string Colours(CustomLabel view)
        {
            return string.Join("|", Enumerable.Range(0, view.Count).Select(i =>
                new string(Enumerable.Range(0, view[i].Count).Select(j => Letters[view[i][j].Color]).ToArray())));
        }

        /// <summary>Runs handler on the next modal window, from a timer that ticks inside its modal
        /// loop, then closes that window unless the handler did. Returns the window's captions.</summary>
        public static List<string> WhileModal(Action<Form> handler = null)
        {
            var captions = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (modal == null)
                    return;
                timer.Stop();
                captions.Add(modal.Text);
                handler?.Invoke(modal);
                if (modal.Visible)
                    modal.Close();
            };
            timer.Start();
            return captions;
        }

        /// <summary>Raises a control's event as Windows Forms does, through its protected OnXxx.</summary>
        public static void Raise(Control control, string onEvent, EventArgs e)
        {
            control.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
            Application.DoEvents();
        }
    }
}
