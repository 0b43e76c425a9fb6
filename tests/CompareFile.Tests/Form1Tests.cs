/*
 * Checks Form1's startup state, file drops on the path boxes, the Close button's double role
 * during and after a compare, and the version dialog, all through Ui helpers that click buttons
 * and raise protected events.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CompareFile.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void StartShowsTheMainWindowWithTwoEmptyViews()
        {
            using (Form1 form = Ui.Open())
            {
                Assert.Equal("CompareFiles", form.Text);
                Assert.NotNull(form.Icon);
                Assert.All(Ui.Views(form), view => Assert.Equal(0, view.Count));
                Assert.Equal(new[] { "ファイル選択", "ファイル選択", "比較実行", "バージョン情報", "閉じる" },
                    new[] { "btnOriginalFile", "btnModifiedFile", "btnCompare", "btnVersion", "btnClose" }.Select(n => Ui.Get<Button>(form, n).Text));
            }
        }

        [Fact]
        public void AFileDroppedOnEachBoxPutsItsPathThere()
        {
            using (Form1 form = Ui.Open())
            {
                foreach (string name in new[] { "txtOriginalFile", "txtModifiedFile" })
                {
                    TextBox box = Ui.Get<TextBox>(form, name);
                    // The drop carries one path under FileDrop; DragEnter must offer Copy, and
                    // DragDrop then writes that path into the box.
                    var data = new DataObject(DataFormats.FileDrop, new[] { "/tmp/" + name + ".txt" });
                    var enter = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
                    Ui.Raise(box, "OnDragEnter", enter);
                    Assert.Equal(DragDropEffects.Copy, enter.Effect);
                    Ui.Raise(box, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    Assert.Equal("/tmp/" + name + ".txt", box.Text);
                }
            }
        }

        [Fact]
        public void CloseButtonCancelsARunningCompareAndOtherwiseClosesTheWindow()
        {
            string file = Ui.TextFile("a,b,c");
            using (Form1 form = Ui.Open())
            {
                Button close = Ui.Get<Button>(form, "btnClose");
                Button compare = Ui.Get<Button>(form, "btnCompare");
                string textWhileRunning = null;
                bool compareEnabledWhileRunning = true;
                // The timer is due before the compare starts, so it ticks in the compare's first DoEvents.
                var timer = new System.Windows.Forms.Timer { Interval = 1 };
                // On its one tick, the timer records Close's caption and Compare's state in the
                // middle of the run, then clicks Close to cancel.
                timer.Tick += delegate
                {
                    timer.Stop();
                    textWhileRunning = close.Text;
                    compareEnabledWhileRunning = compare.Enabled;
                    close.PerformClick();
                };
                timer.Start();
                Thread.Sleep(50);
                Ui.Compare(form, file, file);

                // While a compare runs, Close shows the cancel caption and Compare is disabled.
                Assert.Equal("キャンセル", textWhileRunning);
                Assert.False(compareEnabledWhileRunning);
                // A cancelled compare leaves both views empty and brings back the idle caption and
                // the enabled controls.
                Assert.All(Ui.Views(form), view => Assert.Equal(0, view.Count));
                Assert.Equal("閉じる", close.Text);
                Assert.True(compare.Enabled && Ui.Get<TextBox>(form, "txtOriginalFile").Enabled);

                // With nothing running, the same button closes and disposes the form.
                close.PerformClick();
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void VersionButtonOpensTheVersionDialogAndOkClosesIt()
        {
            using (Form1 form = Ui.Open())
            {
                Form dialog = null;
                string shown = null;
                // The handler is armed before the click because ShowDialog blocks; it reads the
                // label and presses OK from inside the modal loop.
                Ui.WhileModal(d =>
                {
                    dialog = d;
                    shown = Ui.Get<Label>(d, "lblVersion").Text;
                    Ui.Get<Button>(d, "btnOK").PerformClick();
                });
                Ui.Get<Button>(form, "btnVersion").PerformClick();

                Assert.IsType<Form2>(dialog);
                Assert.Equal("バージョン情報", dialog.Text);
                // The label must contain the assembly's informational version string.
                Assert.Contains(typeof(Form1).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion, shown);
                // The OK button's DialogResult ends the dialog, so it is no longer visible after
                // the click.
                Assert.False(dialog.Visible);
            }
        }
    }
}
