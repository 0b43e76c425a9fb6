/*
 * Drives Form1 end to end through the Ui helpers: write temp files, set the two path boxes, click
 * Compare, then read back each view's lines and per-unit colours. The cases cover matched-block
 * colouring, encoding detection, word wrap, binary hex rows and a missing file.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using HiLabel;
using Xunit;

namespace CompareFile.Tests
{
    public class CompareTests
    {
        [Fact]
        public void TextCompareShowsBothFilesNumberedAndColoured()
        {
            // The two files share the runs a1-a4, b1-b3, c1-c2 and d1, with x, y and z only in the
            // original and P and Q only in the modified file.
            string original = Ui.TextFile("a1,a2,a3,a4,x,b1,b2,b3,y,c1,c2,z,d1");
            string modified = Ui.TextFile("a1,a2,a3,a4,b1,b2,b3,P,c1,c2,d1,Q");
            using (Form1 form = Ui.Open())
            {
                Ui.Compare(form, original, modified);

                CustomLabel left = form.CustomLabels[0], right = form.CustomLabels[1];
                // Each letter in the colour strings is one character's colour, so a two-character
                // line gives two letters, and the fourth block, d1, wraps back to Black.
                Assert.Equal("a1 a2 a3 a4 x b1 b2 b3 y c1 c2 z d1", string.Join(" ", Enumerable.Range(0, left.Count).Select(i => left[i].Text)));
                Assert.Equal(Enumerable.Range(1, 12), Enumerable.Range(0, right.Count).Select(i => right[i].LineNumber));
                // The expected format string pads line numbers to five digits.
                Assert.Equal("00000", right[0].LineNumberFormat);
                // Lines only in one file are red or green, matched blocks Black, SkyBlue, YellowGreen in turn.
                Assert.Equal("KK|KK|KK|KK|R|SS|SS|SS|R|YY|YY|R|KK", Ui.Colours(left));
                Assert.Equal("KK|KK|KK|KK|SS|SS|SS|G|YY|YY|KK|G", Ui.Colours(right));
                // After a finished compare, the Compare button is enabled again and Close shows
                // its idle caption.
                Assert.True(Ui.Get<Button>(form, "btnCompare").Enabled);
                Assert.Equal("閉じる", Ui.Get<Button>(form, "btnClose").Text);
            }
        }

        /// <summary>
        /// Every line in these rows is one character, so each row's colour string has one letter
        /// per line. Block colours follow position in the file, not the order in which blocks are
        /// found: in the second row m,n is the longer run, yet it is SkyBlue because q comes before
        /// it and becomes the first block.
        /// </summary>
        [Theory]
        // the longest common run is matched first; a later match must lie in the same gap on both sides
        [InlineData("x,a,b,c,y,d", "d,a,b,c", "R|K|K|K|R|R", "G|K|K|K")]
        // a gap before the first block is searched again for every original line
        [InlineData("p,q,m,n", "q,z,m,n", "R|K|S|S", "K|G|S|S")]
        // repeated lines: the run is tried again from the next equal line on either side
        [InlineData("a,b,a,b,c", "a,b,c", "R|R|K|K|K", "K|K|K")]
        [InlineData("a,b,c", "a,x,a,b,c", "K|K|K", "G|G|K|K|K")]
        // an empty file on either side
        [InlineData("", "a,b", "", "G|G")]
        [InlineData("a", "", "R", "")]
        [InlineData("", "", "", "")]
        public void MatchedBlocks(string original, string modified, string left, string right)
        {
            using (Form1 form = Ui.Open())
            {
                // In the first row, d lies after the a,b,c block on the left but before it on the
                // right, so the two copies fall in different gaps and both stay unmatched.
                Ui.Compare(form, Ui.TextFile(original), Ui.TextFile(modified));

                Assert.Equal(left, Ui.Colours(form.CustomLabels[0]));
                Assert.Equal(right, Ui.Colours(form.CustomLabels[1]));
            }
        }

        /// <summary>
        /// Five copies of a Japanese line are written in the given encoding, with or without a
        /// UTF-8 BOM, and the file is compared with itself.
        /// </summary>
        [Theory]
        [InlineData("shift_jis", false)]
        [InlineData("utf-8", false)]
        [InlineData("utf-8", true)]
        public void FilesAreReadInTheirOwnEncoding(string encoding, bool bom)
        {
            string line = "日本語のテキストを比較します。ファイルの文字コードを判定して読み込みます。";
            // The lines are joined with CRLF and have no final newline, so the view must still
            // count the last line, giving five in all.
            byte[] text = Encoding.GetEncoding(encoding).GetBytes(string.Join("\r\n", Enumerable.Repeat(line, 5)));
            string file = Ui.TempFile(bom ? Encoding.UTF8.GetPreamble().Concat(text).ToArray() : text);
            using (Form1 form = Ui.Open())
            {
                Ui.Compare(form, file, file);

                Assert.Equal(5, form.CustomLabels[0].Count);
                Assert.Equal(line, form.CustomLabels[0][0].Text);
            }
        }

        [Fact]
        public void WordWrapWrapsLongLinesInsideTheViews()
        {
            string file = Ui.TextFile(new string('x', 300) + ",short");
            using (Form1 form = Ui.Open())
            {
                Ui.Compare(form, file, file);
                // With wrapping off, the 300-character line stays one display row.
                Assert.Equal(1, form.CustomLabels[0][0].ContinueLines);

                Ui.Get<CheckBox>(form, "ckbWordWrap").Checked = true;
                Ui.Compare(form, file, file);

                // With wrapping on, the long line spans several rows while "short" keeps one, and
                // the horizontal bar is hidden.
                CustomLabel left = form.CustomLabels[0];
                Assert.True(left.WordWrap);
                Assert.True(left[0].ContinueLines > 1);
                Assert.Equal(1, left[1].ContinueLines);
                Assert.False(left.Controls.OfType<HScrollBar>().Single().Visible);
            }
        }

        [Fact]
        public void BinaryCompareShowsEightHexBytesToARow()
        {
            string original = Ui.TempFile(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });
            // The modified file inserts 0xFF after the third byte, so bytes 1-3 form the first
            // block and bytes 4-10 the second, shifted one place on the right.
            string modified = Ui.TempFile(new byte[] { 1, 2, 3, 0xFF, 4, 5, 6, 7, 8, 9, 10 });
            using (Form1 form = Ui.Open())
            {
                Ui.Get<CheckBox>(form, "ckbBinary").Checked = true;
                Ui.Compare(form, original, modified);

                CustomLabel left = form.CustomLabels[0], right = form.CustomLabels[1];
                // Each byte shows as four hex digits, eight bytes to a row, so ten bytes give one
                // full row and a row of two, and row numbers count rows from 1.
                Assert.Equal(new[] { "00010002000300040005000600070008", "0009000A" }, new[] { left[0].Text, left[1].Text });
                Assert.Equal(new[] { 1, 2 }, new[] { left[0].LineNumber, left[1].LineNumber });
                Assert.Equal("KKKSSSSS|SS", Ui.Colours(left));
                Assert.Equal("00010002000300FF0004000500060007", right[0].Text);
                // Row one on the right holds 1, 2, 3, FF, 4, 5, 6 and 7, so FF is the only green
                // unit, and row two holds 8, 9 and 10.
                Assert.Equal("KKKGSSSS|SSS", Ui.Colours(right));
            }
        }

        [Fact]
        public void AMissingFileShowsAnErrorAndTheControlsComeBack()
        {
            string file = Ui.TextFile("a");
            string missing = Path.Combine(Path.GetTempPath(), "no-such-file.txt");
            using (Form1 form = Ui.Open())
            {
                // The missing path is tried on each side in turn.
                foreach (var pair in new[] { new[] { missing, file }, new[] { file, missing } })
                {
                    // This is armed before Compare so that the modal error box is caught and
                    // closed from inside its own loop.
                    var captions = Ui.WhileModal();
                    Ui.Compare(form, pair[0], pair[1]);

                    Assert.Equal(new[] { "エラー" }, captions);
                    // A failed read leaves both views empty, whichever side is missing.
                    Assert.All(Ui.Views(form), view => Assert.Equal(0, view.Count));
                    Assert.True(Ui.Get<Button>(form, "btnCompare").Enabled && Ui.Get<TextBox>(form, "txtOriginalFile").Enabled);
                    Assert.Equal("閉じる", Ui.Get<Button>(form, "btnClose").Text);
                }
            }
        }
    }
}
