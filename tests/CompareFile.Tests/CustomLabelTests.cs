/*
 * Exercises CustomLabel directly in a bare Form and once inside Form1: scroll bars and ShowLine,
 * caret and selection movement by arrow keys and clicks, and filling lines from a reader or an
 * array. Keys go in through OnPreviewKeyDown and clicks through OnClick, both raised by
 * reflection, with Cursor.Position set over the target line before each click.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using HiLabel;
using Xunit;

namespace CompareFile.Tests
{
    public class CustomLabelTests
    {
        /// <summary>
        /// Adds a docked view that allows both scroll bars, sets its lines, shows the host and
        /// pumps messages so layout and painting finish before any assert.
        /// </summary>
        static CustomLabel Show(Form host, params string[] items)
        {
            var view = new CustomLabel { Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both };
            host.Controls.Add(view);
            view.Items = items;
            host.Show();
            Application.DoEvents();
            return view;
        }

        /// <summary>
        /// Sends the key as a preview key event, then pumps messages so the view's response is
        /// visible to the next assert.
        /// </summary>
        static void Press(CustomLabel view, Keys key)
        {
            Ui.Raise(view, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(key));
        }

        [Fact]
        public void AViewLargerThanItselfShowsScrollBarsAndShowLineBringsALineIntoView()
        {
            using (var host = new Form { ClientSize = new Size(200, 120) })
            {
                // Twenty lines, with every odd-numbered one padded by 60 x's, so the content is
                // both taller and wider than the 200x120 client area.
                CustomLabel view = Show(host, Enumerable.Range(1, 20).Select(i => "line " + i + new string('x', i % 2 * 60)).ToArray());
                VScrollBar vertical = view.Controls.OfType<VScrollBar>().Single();
                HScrollBar horizontal = view.Controls.OfType<HScrollBar>().Single();
                Assert.True(vertical.Visible && horizontal.Visible);
                // Index 18 is the nineteenth line, below the rows visible at first.
                Assert.False(view[18].Visible);

                view.ShowLine(18);
                Application.DoEvents();
                Assert.True(view[18].Visible);
                Assert.False(view[0].Visible);
                Assert.True(vertical.Value > 0);

                // Scrolled a quarter of the way right, then widened a little: the thumb keeps its place.
                Ui.Raise(horizontal, "OnScroll", new ScrollEventArgs(ScrollEventType.ThumbPosition, (horizontal.Maximum - 9) / 4));
                // The test treats Maximum - 9 as the highest thumb value, so a quarter of it must
                // move the content to the left of the view.
                Assert.True(view[0].X < 0);
                host.ClientSize = new Size(240, 120);
                Application.DoEvents();
                // The content fraction is the first line's leftward offset divided by how far the
                // widest line overflows the client area without scroll bars; for example, an
                // offset of 50 over an overflow of 200 gives 0.25.
                float content = -view[0].X / (Enumerable.Range(0, view.Count).Max(i => view[i].Width) - view.ClientAreaWithoutScrollbar.Width);
                // After the resize, the thumb's share of its range must stay within 0.2 of that
                // content fraction.
                Assert.InRange((float)horizontal.Value / (horizontal.Maximum - 9), content - 0.2f, content + 0.2f);

                // Grown past its content, the view drops both bars.
                host.ClientSize = new Size(900, 400);
                Application.DoEvents();
                Assert.False(vertical.Visible || horizontal.Visible);
                Assert.True(view[0].Visible);
            }
        }

        [Fact]
        public void FocusSelectsTheFirstLineAndTheArrowKeysMoveTheCaret()
        {
            using (var host = new Form())
            {
                CustomLabel view = Show(host, "abc", "de");
                view.Focus();
                Application.DoEvents();
                Assert.Equal(0, view.SelectedIndex);
                Assert.True(view.Caret.Visibility);
                Point start = view.Caret.Position;

                Press(view, Keys.Right);
                Assert.Equal(1, view[0].SelectionStart);
                Assert.True(view.Caret.Position.X > start.X);

                // Down keeps column 1 on "de" because that column lies within its two characters.
                Press(view, Keys.Down);
                Assert.Equal(1, view.SelectedIndex);
                Assert.Equal(1, view[1].SelectionStart);
                Assert.True(view.Caret.Position.Y > start.Y);

                // Two presses of Right from column 1 of the last line "de" end at column 2, its
                // length, and go no further.
                Press(view, Keys.Right);
                Press(view, Keys.Right);
                Assert.Equal(2, view[1].SelectionStart);

                // A shorter page drops the old selection; outside Form1 a click selects a line again.
                view.Items = new[] { "xyz" };
                // With no line selected, Left moves nothing and SelectedIndex stays -1.
                Press(view, Keys.Left);
                Assert.Equal(-1, view.SelectedIndex);
                // The cursor goes 20 pixels left of the right edge on the only line, so the click
                // puts the caret at column 3, the end of "xyz".
                Cursor.Position = view.PointToScreen(new Point(view.ClientSize.Width - 20, (int)view[0].Y + 3));
                Ui.Raise(view, "OnClick", EventArgs.Empty);
                Assert.Equal(0, view.SelectedIndex);
                Assert.Equal(3, view[0].SelectionStart);
                Press(view, Keys.Left);
                Assert.Equal(2, view[0].SelectionStart);
            }
        }

        [Fact]
        public void UpAndDownClampTheColumnAndLeftAtColumnZeroGoesToTheEndOfTheLineAbove()
        {
            using (var host = new Form())
            {
                // Lines of six, two and six characters, to check how the column is clamped.
                CustomLabel view = Show(host, "abcdef", "ab", "abcdef");
                view.Focus();
                Application.DoEvents();

                // From column 5, Down onto "ab" clamps to its length 2, and the next Down keeps 2
                // instead of returning to 5.
                view[0].SelectionStart = 5;
                Press(view, Keys.Down);
                Assert.Equal(2, view[1].SelectionStart);

                Press(view, Keys.Down);
                Assert.Equal(2, view[2].SelectionStart);

                // Up from column 5 on the last line likewise lands at column 2 on "ab".
                view[2].SelectionStart = 5;
                Press(view, Keys.Up);
                Assert.Equal(1, view.SelectedIndex);
                Assert.Equal(2, view[1].SelectionStart);

                // Left at column 0 moves to the line above and puts the caret after its last
                // character, column 6 of "abcdef".
                view[1].SelectionStart = 0;
                Press(view, Keys.Left);
                Assert.Equal(0, view.SelectedIndex);
                Assert.Equal(6, view[0].SelectionStart);
            }
        }

        [Fact]
        public void InForm1AClickSelectsTheLineAndTheMatchingLineInTheOtherView()
        {
            string original = Ui.TextFile("x,abc,y"), modified = Ui.TextFile("abc");
            // The views are switched to TextMode before the form shows, so a click places a caret;
            // word wrap is turned on before comparing.
            using (Form1 form = Ui.Open(f => Array.ForEach(Ui.Views(f), v => v.TextMode = TextMode.TextMode)))
            {
                Ui.Get<CheckBox>(form, "ckbWordWrap").Checked = true;
                Ui.Compare(form, original, modified);
                CustomLabel left = form.CustomLabels[0], right = form.CustomLabels[1];

                // The click lands near the right end of the original's "abc", which is index 1
                // after "x", so the caret goes to column 3, the line's end.
                Cursor.Position = left.PointToScreen(new Point(left.ClientSize.Width - 40, (int)left[1].Y + 3));
                Ui.Raise(left, "OnClick", EventArgs.Empty);

                Assert.Equal(1, left.SelectedIndex);
                Assert.True(left[1].Selected && !left[2].Selected);
                Assert.Equal(3, left[1].SelectionStart);
                // The modified file's only line, "abc", matches it, so the right view selects that
                // line too.
                Assert.True(right[0].Selected);
            }
        }

        [Fact]
        public void GetTextFileAndItemsFillTheViewWithLinesNumberedFromOne()
        {
            var view = new CustomLabel();
            // Three newline-ended lines from a reader give three lines numbered from 1, with no
            // empty line after the last newline.
            view.GetTextFile(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes("one\ntwo\nthree\n"))));
            Assert.Equal(new[] { "one", "two", "three" }, Enumerable.Range(0, view.Count).Select(i => view[i].Text));
            Assert.Equal(new[] { 1, 2, 3 }, Enumerable.Range(0, view.Count).Select(i => view[i].LineNumber));

            // Assigning Items replaces the lines and numbers them from 1 again.
            view.Items = new[] { "x", "y" };
            Assert.Equal(new[] { "x", "y" }, Enumerable.Range(0, view.Count).Select(i => view[i].Text));
            Assert.Equal(new[] { 1, 2 }, Enumerable.Range(0, view.Count).Select(i => view[i].LineNumber));

            // A line made with its own text colour keeps the default number colours.
            view.AddCustomizedLine(new TextLine("z", 3, Color.Red));
            Assert.Equal(new[] { Color.LightGray, Color.Black }, new[] { view[2].LineNumberBackColor, view[2].LineNumberForeColor });
        }
    }
}
