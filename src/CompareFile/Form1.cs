/*
 * Compares two files chosen by path, either line by line as text or byte by byte, and shows them
 * side by side in two CustomLabel views: matching blocks are colored alike, unmatched original
 * entries are red and unmatched modified entries are green. The compare handler reads both files
 * into Line lists and links equal lines with SetPrep. It then keeps taking the longest common run,
 * first with FirstCompareData over everything and then with CompareData inside aligned gaps
 * between earlier blocks, until none is left. Match results are stored on the Line objects and in
 * two index maps, which reach the views through Tag. Progress and cancellation run through
 * Application.DoEvents checkpoints on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.IO;
using System.Windows.Forms;
using HiLabel;

namespace CompareFile
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Progress budget out of the bar's range: 10 after the first binary file, 20 after both
        /// files are read, plus 10 for preparation, plus up to 50 spread over matching. The bar
        /// reaches 80 before rendering starts.
        /// </summary>
        private const int READ_ONE_FILE_PERCENT = 10;
        private const int READFILE_PERCENT = 20;
        private const int SET_PREPARE_PERCENT = 10;
        private const int COMPARE_PERCENT = 50;

        /// <summary>
        /// Assigned to CharGap on every text-mode TextLine; binary rows do not get it.
        /// </summary>
        private const float DRAW_CHAR_GAP = -3f;
        /// <summary>
        /// Zero-padded line number format shared by both views and list_DrawItem, so 42 is shown as
        /// "00042".
        /// </summary>
        private const string INDEX_FORMAT = "00000";

        /// <summary>
        /// The Close button shows this caption while a compare runs, and btnClose_Click tests the
        /// caption to decide between cancelling and closing. The two must stay identical or cancel
        /// turns into close.
        /// </summary>
        private const string STRING_CANCEL = "キャンセル";

        #region member
        /// <summary>
        /// One Line per text line, or per byte in binary mode. Both lists are filled by the readers
        /// and emptied again after rendering or on any early exit.
        /// </summary>
        List<Line> _original = new List<Line>();
        List<Line> _modified = new List<Line>();

        /// <summary>
        /// Maps of matched positions, keyed by 0-based list index: original index to modified
        /// index, and the reverse. They survive the run by being stored in the views' Tag.
        /// </summary>
        Dictionary<int, int> _dicOriginal = new Dictionary<int, int>();
        Dictionary<int, int> _dicModified = new Dictionary<int, int>();

        List<CustomLabel> _customLabels = new List<CustomLabel>();
        public List<CustomLabel> CustomLabels { get { return _customLabels; } }

        private Encoding _enc;

        /// <summary>
        /// Colors cycled per matched block, in order of position. Adjacent blocks therefore differ,
        /// and counterpart blocks get the same color when both sides list their blocks in the same
        /// order.
        /// </summary>
        List<Color> _matchColor = new List<Color>();
        Color addedColor = Color.Green;
        Color deletedColor = Color.Red;

        private CustomLabel ucOriginal = new CustomLabel();
        private CustomLabel ucModified = new CustomLabel();

        /// <summary>
        /// Set by btnClose_Click during a run. btnCompare_Click polls it only after a DoEvents, so
        /// a cancel takes effect at the next checkpoint: after reading, after preparation, or after
        /// a matched block.
        /// </summary>
        bool blnCancel = false;
        #endregion member

        #region event

        public Form1()
        {
            InitializeComponent();

            _matchColor.Add(Color.YellowGreen);
            _matchColor.Add(Color.Black);
            _matchColor.Add(Color.SkyBlue);

             // The two views are created in code rather than by the designer, so they are docked
             // into the split panels here.
             splitContainer1.Panel1.Controls.Add(ucOriginal);
            splitContainer1.Panel2.Controls.Add(ucModified);

            ucOriginal.Dock = System.Windows.Forms.DockStyle.Fill;
            ucModified.Dock = System.Windows.Forms.DockStyle.Fill;

            ucModified.DrawChar = false;
            ucOriginal.DrawChar = false;

            ucModified.ShowLineNumber = true;
            ucOriginal.ShowLineNumber = true;

            ucOriginal.LineNumberBackColor = Color.LightGray;
            ucModified.LineNumberBackColor = Color.LightGray;

            ucOriginal.LineNumberForeColor = Color.Black;
            ucModified.LineNumberForeColor = Color.Black;

            ucOriginal.TextMode = TextMode.ListMode;
            ucModified.TextMode = TextMode.ListMode;

            ucOriginal.LineNumberFormat = INDEX_FORMAT;
            ucModified.LineNumberFormat = INDEX_FORMAT;

            ucOriginal.ScrollBars = System.Windows.Forms.ScrollBars.Both;

            ucModified.ScrollBars = System.Windows.Forms.ScrollBars.Both;

            ucOriginal.Visible = true;
            ucModified.Visible = true;

            ucOriginal.OwnerForm = this;
            ucModified.OwnerForm = this;
        }

        /// <summary>
        /// While a compare is running, this only raises the cancel flag and leaves btnCompare_Click
        /// to stop at its next checkpoint.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (btnClose.Text == STRING_CANCEL)
            {
                blnCancel = true;
                return;
            }
            this.Close();
        }

        private void btnOriginalFile_Click(object sender, EventArgs e)
        {
            // CheckFileExists makes the dialog refuse paths that do not exist. A path typed or
            // dropped into the text box is still checked again by the readers.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                txtOriginalFile.Text = ofd.FileName;
            }
        }

        private void btnModifiedFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                txtModifiedFile.Text = ofd.FileName;
            }
        }

        private void btnCompare_Click(object sender, EventArgs e)
        {
            // This has to come first: it switches the Close caption to cancel and disables the
            // compare button, so the DoEvents calls below cannot start a second run.
            SetEnableChildControls(false);
            progressBar1.Value = 0;
            blnCancel = false;
            Application.DoEvents();

            _original.Clear();
            _modified.Clear();

            ucModified.Clear();
            ucOriginal.Clear();

            _dicModified.Clear();
            _dicOriginal.Clear();
            // The public CustomLabels list is rebuilt on every run so that it holds exactly the
            // two views.
            CustomLabels.Clear();

            CustomLabels.Add(ucOriginal);
            CustomLabels.Add(ucModified);

            ucModified.ScrollBarRefresh();
            ucOriginal.ScrollBarRefresh();

            txtOriginalFile.Enabled = false;
            txtModifiedFile.Enabled = false;

            // Word wrap turns on character drawing for both views. Binary mode below forces
            // character drawing on whichever way the box is set.
            if (ckbWordWrap.Checked)
            {
                ucModified.WordWrap = true;
                ucOriginal.WordWrap = true;
                ucOriginal.DrawChar = true;
                ucModified.DrawChar = true;
            }
            else
            {
                ucOriginal.WordWrap = false;
                ucModified.WordWrap = false;
                ucOriginal.DrawChar = false;
                ucModified.DrawChar = false;
            }

            if (ckbBinary.Checked)
            {
                ucOriginal.DrawChar = true;
                ucModified.DrawChar = true;

                // On a read failure the reader has already shown the error. Re-enabling the
                // controls also clears any half-filled Line list.
                if (!ReadBinaryFile())
                {
                    txtModifiedFile.Enabled = true;
                    txtOriginalFile.Enabled = true;
                    SetEnableChildControls(true);

                    return;
                }
            }
            else
            {
                if (!ReadTextFile())
                {
                    txtOriginalFile.Enabled = true;
                    txtModifiedFile.Enabled = true;

                    SetEnableChildControls(true);

                    return;
                }
            }

            progressBar1.Value = READFILE_PERCENT;

            Application.DoEvents();
            if (blnCancel)
            {
                SetEnableChildControls(true);

                return;
            }

            int startOriginal = -1;
            int startModified = -1;
            int Length = 0;
            int matchNumber = -1;

            int CompareLength = 0;

            // Denominator for matching progress. With 100 original and 80 modified lines, after 40
            // matched lines the bar reads 30 + 50*40/100 = 50. Multiplying before dividing keeps
            // the integer result from dropping to zero.
            int Maxline = _original.Count > _modified.Count ? _original.Count : _modified.Count;
            bool firstCompare = true;

            // Must run before any comparison: it sets 0-based LineNumber and the NextData chains,
            // and leaves every Match false, which both comparers rely on.
            SetPrep(_original);
            SetPrep(_modified);

            progressBar1.Value = SET_PREPARE_PERCENT + READFILE_PERCENT;
            Application.DoEvents();
            if (blnCancel)
            {
                SetEnableChildControls(true);

                return;
            }

            while (true)
            {
                // The first pass has no blocks to respect, so it searches all line pairs. Later
                // passes only search gaps that sit between the same earlier blocks on both sides.
                if (firstCompare)
                {
                    FirstCompareData(ref startOriginal, ref startModified, ref Length);

                    firstCompare = false;
                }
                else
                {
                    CompareData(ref startOriginal, ref startModified, ref Length);
                }

                // A zero length means no common run was found in any remaining gap, so matching is
                // finished. Both comparers only replace the result when a run is strictly longer.
                if (Length == 0)
                {
                    break;
                }
                // Block numbers follow the order in which blocks are found, not their position,
                // starting at 0.
                matchNumber++;
                for (int i = 0; i < Length; i++)
                {
                    _original[startOriginal + i].Match = true;
                    _original[startOriginal + i].MatchNumber = matchNumber;

                    _modified[startModified + i].Match = true;
                    _modified[startModified + i].MatchNumber = matchNumber;

                    _dicOriginal[startOriginal + i] = startModified + i;
                    _dicModified[startModified + i] = startOriginal + i;
                }
                // MatchLength is stored only on a block's first line. CompareData enters each
                // block at that line and uses it to jump to the block's end.
                _original[startOriginal].MatchLength = Length;
                _modified[startModified].MatchLength = Length;

                CompareLength += Length;

                progressBar1.Value = SET_PREPARE_PERCENT + READFILE_PERCENT + COMPARE_PERCENT * CompareLength / Maxline;
                Application.DoEvents();

                if (blnCancel)
                {
                    SetEnableChildControls(true);

                    return;
                }
                // Length doubles as the threshold a candidate must beat, so it has to return to 0
                // before the next pass; otherwise shorter blocks could never be reported.
                Length = 0;
            }

            progressBar1.Value = SET_PREPARE_PERCENT + READFILE_PERCENT + COMPARE_PERCENT;
            Application.DoEvents();
            // mod counts block changes in position order for color cycling. The first block gives
            // mod 1, which picks the second palette color.
            int mod = 0, lastMatchNo = -1;

            if (ckbBinary.Checked)
            {
                int line = 1;
                int No = 0;
                // Binary view packs 8 bytes per row. 20 bytes become rows 1 to 3 holding 8, 8 and
                // 4 entries. The do-while yields one empty row for an empty file.
                do
                {
                    TextLine tl = new TextLine("", line);
                    tl.ShowLineNumber = ucOriginal.ShowLineNumber;
                    tl.LineNumberBackColor = Color.LightGray;
                    tl.LineNumberForeColor = Color.Black;

                    for (int i = 0; i < 8 && No < _original.Count; i++, No++)
                    {
                        tl.Add(_original[No].Data, Color.Black);
                        if (_original[No].Match)
                        {
                            if (lastMatchNo != _original[No].MatchNumber)
                            {
                                mod++;
                                lastMatchNo = _original[No].MatchNumber;
                            }
                            // tl[i] is the entry just added. Blocks numbered 0, 1, 2, 3 in
                            // position order get mod 1 to 4, so the colors run Black, SkyBlue,
                            // YellowGreen, Black.
                            tl[i].Color = _matchColor[mod % _matchColor.Count];
                        }
                        else
                        {
                            tl[i].Color = deletedColor;
                        }
                    }
                    ucOriginal.AddLine(tl);
                    line++;
                }
                while (No < _original.Count);

                // Color counting restarts for the modified side so its blocks get the same colors
                // in the same order as the original side.
                mod = 0;
                lastMatchNo = -1;

                line = 1;
                No = 0;
                do
                {
                    TextLine tl = new TextLine("", line);
                    tl.ShowLineNumber = ucModified.ShowLineNumber;
                    tl.LineNumberBackColor = Color.LightGray;
                    tl.LineNumberForeColor = Color.Black;

                    for (int i = 0; i < 8 && No < _modified.Count; i++, No++)
                    {
                        tl.Add(_modified[No].Data, Color.Black);
                        if (_modified[No].Match)
                        {
                            if (lastMatchNo != _modified[No].MatchNumber)
                            {
                                mod++;
                                lastMatchNo = _modified[No].MatchNumber;
                            }
                            tl[i].Color = _matchColor[mod % _matchColor.Count];
                        }
                        else
                        {
                            tl[i].Color = addedColor;
                        }
                    }
                    ucModified.AddLine(tl);
                    line++;
                }
                while (No < _modified.Count);
            }
            else
            {
                for (int i = 0; i < _original.Count; i++)
                {
                    TextLine tl;
                    if (!_original[i].Match)
                    {
                        // Unmatched original lines are flagged Deleted and drawn, number included,
                        // in the deleted color. The line number is 1-based.
                        tl = new TextLine(_original[i].Data, i + 1, deletedColor);
                        tl.LineNumberBackColor = Color.LightGray;
                        tl.LineNumberForeColor = deletedColor;
                        _original[i].Deleted = true;
                    }
                    else
                    {
                        tl = new TextLine(_original[i].Data, i + 1);
                        tl.LineNumberBackColor = Color.LightGray;
                        tl.LineNumberForeColor = Color.Black;
                        if (lastMatchNo != _original[i].MatchNumber)
                        {
                            mod++;
                            lastMatchNo = _original[i].MatchNumber;
                        }
                        // Every part of a matched line takes its block's color.
                        if (tl.Count > 0)
                        {
                            for (int j = 0; j < tl.Count; j++)
                            {
                                tl[j].Color = _matchColor[mod % _matchColor.Count];
                            }
                        }
                    }

                    tl.CharGap = DRAW_CHAR_GAP;
                    ucOriginal.AddLine(tl);
                }

                mod = 0;
                lastMatchNo = -1;
                for (int i = 0; i < _modified.Count; i++)
                {
                    TextLine tl;
                    if (!_modified[i].Match)
                    {
                        // Unmatched modified lines are flagged Added and drawn in the added color.
                        tl = new TextLine(_modified[i].Data, i + 1, addedColor);
                        tl.LineNumberBackColor = Color.LightGray;
                        tl.LineNumberForeColor = addedColor;
                        _modified[i].Added = true;
                    }
                    else
                    {
                        tl = new TextLine(_modified[i].Data, i + 1);
                        tl.LineNumberBackColor = Color.LightGray;
                        tl.LineNumberForeColor = Color.Black;
                        if (lastMatchNo != _modified[i].MatchNumber)
                        {
                            mod++;
                            lastMatchNo = _modified[i].MatchNumber;
                        }
                        if (tl.Count > 0)
                        {
                            for (int j = 0; j < tl.Count; j++)
                            {
                                tl[j].Color = _matchColor[mod % _matchColor.Count];
                            }
                        }
                    }

                    tl.CharGap = DRAW_CHAR_GAP;
                    ucModified.AddLine(tl);
                }
            }

            // The Line lists are dropped once drawn. Only the index maps are kept, attached to the
            // views.
            _modified.Clear();
            _original.Clear();

            ucOriginal.Invalidate();
            ucModified.Invalidate();

            // Each view carries its own map from its 0-based line index to the matching index on
            // the other side.
            ucOriginal.Tag = _dicOriginal;
            ucModified.Tag = _dicModified;
            // SetEnableChildControls below sets the bar back to 0, so the full bar is only shown
            // until that call.
            progressBar1.Value = progressBar1.Maximum;

            SetEnableChildControls(true);
        }

        #endregion event

        #region private
        /// <summary>
        /// 子コントロールの活性非活性制御
        /// </summary>
        /// <param name="blnEnable"></param>
        private void SetEnableChildControls(bool blnEnable)
        {
            // Every input and trigger is toggled together. The Close button stays enabled so it
            // can serve as cancel.
            ckbBinary.Enabled = blnEnable;
            ckbWordWrap.Enabled = blnEnable;
            txtModifiedFile.Enabled = blnEnable;
            txtOriginalFile.Enabled = blnEnable;
            btnCompare.Enabled = blnEnable;
            btnModifiedFile.Enabled = blnEnable;
            btnOriginalFile.Enabled = blnEnable;
            btnVersion.Enabled = blnEnable;
            // Re-enabling is the common exit for success, failure and cancel, so the Line lists
            // are cleared here to drop partial data.
            if (blnEnable)
            {
                _original.Clear();
                _modified.Clear();

                btnClose.Text = "閉じる";
            }
            else
            {
                btnClose.Text = STRING_CANCEL;
            }
            progressBar1.Value = 0;
        }

        private void SetPrep(List<Line> _list)
        {
            for (int No = 0; No < _list.Count; No++)
            {
                _list[No].LineNumber = No;
                if (No != 0)
                {
                    _list[No].PrevLine = _list[No - 1];
                }
                if (No != _list.Count - 1)
                {
                    _list[No].NextLine = _list[No + 1];
                }
            }
            for (int No = 0; No < _list.Count - 1; No++)
            {
                string data = _list[No].Data;
                for (int i = No + 1; i < _list.Count; i++)
                {
                    // A line already claimed by an earlier equal line is skipped, which keeps each
                    // chain a single sequence instead of a tree.
                    if (_list[i].Match)
                    {
                        continue;
                    }
                    if (data == _list[i].Data)
                    {
                        _list[No].NextData = _list[i];
                        _list[i].PrevData = _list[No];

                        _list[No].Match = true;
                        _list[i].Match = true;

                        break;
                    }
                }
            }
            // The comparers use Match for real results, so the temporary marks must be cleared.
            for (int No = 0; No < _list.Count; No++)
            {
                _list[No].Match = false;
            }
        }

        /// <summary>
        /// Finds the single longest run of consecutive equal lines between the two lists. For each
        /// original line that has not been tried, it walks that line's chain of equal lines. For
        /// every member it finds the first equal modified line, counts the run, then jumps along
        /// the modified chain to retry. Ties keep the run found first. For original a, b, c and
        /// modified x, a, b it reports start 0, start 1, length 2. Length stays 0 only when the
        /// lists share no line.
        /// </summary>
        private void FirstCompareData(ref int startOriginal, ref int startModified, ref int Length)
        {
            int startNo;
            int targetNo;
            for (int No = 0; No < _original.Count; No++)
            {
                // Compared is set on every member of a chain walked from its first line, so each
                // group of equal original lines is searched only once.
                if (_original[No].Compared)
                {
                    continue;
                }

                startNo = No;
                while (true)
                {
                    for (int i = 0; i < _modified.Count; i++)
                    {
                        bool blnSkip = false;
                        if (_original[startNo].Data == _modified[i].Data)
                        {
                            targetNo = 1;
                            blnSkip = true;
                            while (true)
                            {
                                // The run has reached the end of one list, so it cannot grow. It
                                // is kept only if it is longer, and the remaining modified
                                // occurrences are not tried.
                                if (startNo + targetNo >= _original.Count || i + targetNo >= _modified.Count)
                                {
                                    if (Length >= targetNo)
                                    {
                                        break;
                                    }
                                    Length = targetNo;
                                    startOriginal = startNo;
                                    startModified = i;
                                    break;
                                }
                                if (_original[startNo + targetNo].Data == _modified[i + targetNo].Data)
                                {
                                    targetNo++;
                                    continue;
                                }
                                else
                                {
                                    if (Length < targetNo)
                                    {
                                        Length = targetNo;
                                        startOriginal = startNo;
                                        startModified = i;
                                    }
                                    if (_modified[i].NextData == null)
                                    {
                                        break;
                                    }
                                    // The modified chain leads straight to the next line whose
                                    // Data equals the run's first line, so the scan can skip
                                    // ahead. targetNo restarts at 1 because that first pair is
                                    // known to be equal.
                                    i = _modified[i].NextData.LineNumber;
                                    targetNo = 1;
                                }
                            }
                        }
                        if (blnSkip)
                        {
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    _original[startNo].Compared = true;
                    if (_original[startNo].NextData == null)
                    {
                        break;
                    }
                    startNo = _original[startNo].NextData.LineNumber;
                }
            }
        }

        /// <summary>
        /// Finds the longest run of unmatched lines that are equal on both sides and sit in the
        /// same gap, meaning the last block before them has the same number on both sides. Keeping
        /// to the same gap preserves block order. For original p, q, r, s and modified p, r, q, s,
        /// after p and then q are matched, the original r (after q) cannot pair with the modified r
        /// (before q). The runs stop at matched lines so they never overlap an existing block.
        /// </summary>
        private void CompareData(ref int startOriginal, ref int startModified, ref int Length)
        {
            int prevMatchNumberOriginal = -1;
            for (int nOriginal = 0; nOriginal < _original.Count; nOriginal++)
            {
                int prevMatchNumberModified = -1;
                // Jumping by MatchLength works because the scan always meets a block at its first
                // line, the only line that holds MatchLength. A value of -1 means no block has
                // been passed yet.
                if (_original[nOriginal].Match)
                {
                    prevMatchNumberOriginal = _original[nOriginal].MatchNumber;
                    nOriginal = nOriginal + _original[nOriginal].MatchLength - 1;
                    continue;
                }
                bool blnSkip = false;
                for (int nModified = 0; nModified < _modified.Count; nModified++)
                {
                    if (_modified[nModified].Match)
                    {
                        prevMatchNumberModified = _modified[nModified].MatchNumber;
                        nModified = nModified + _modified[nModified].MatchLength - 1;
                        continue;
                    }
                    else if (prevMatchNumberOriginal == prevMatchNumberModified)
                    {
                        blnSkip = true;
                        if (_original[nOriginal].Data == _modified[nModified].Data)
                        {
                            int nData = 1;
                            for (nData = 1; nData + nOriginal < _original.Count && nData + nModified < _modified.Count; nData++)
                            {
                                if (_original[nOriginal + nData].Match || _modified[nModified + nData].Match ||
                                    _original[nOriginal + nData].Data != _modified[nModified + nData].Data)
                                {
                                    break;
                                }
                            }
                            if (Length < nData)
                            {
                                Length = nData;
                                startOriginal = nOriginal;
                                startModified = nModified;
                            }
                        }
                    }
                    else if (blnSkip)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Owner-draw handler for a ListBox of Line items. Added lines are blue, deleted lines red,
        /// others black. A gray strip as wide as the formatted number is painted behind it, and
        /// then the number, a space and the line's Data are drawn. A negative index means no item,
        /// so nothing is drawn.
        /// </summary>
        private void list_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }

            Line x = ((ListBox)sender).Items[e.Index] as Line;

            Color c;
            if (x.Added)
            {
                c = Color.Blue;
            }
            else if (x.Deleted)
            {
                c = Color.Red;
            }
            else
            {
                c = Color.Black;
            }

            string no = x.LineNumber.ToString(INDEX_FORMAT);
            SizeF size = e.Graphics.MeasureString(no, e.Font);

            SolidBrush backFill = new SolidBrush(Color.LightGray);
            e.Graphics.FillRectangle(backFill, new Rectangle(e.Bounds.X, e.Bounds.Y, (int)(size.Width), e.Bounds.Height));
            backFill.Dispose();

            SolidBrush fill = new SolidBrush(c);
            e.Graphics.DrawString(no + " " + x.Data, e.Font, fill, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
            fill.Dispose();

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Checks both paths, then reads each file line by line into Line objects numbered from 1.
        /// Both files are decoded with the encoding detected from the original file. Any read error
        /// is shown and returns false; if the modified file fails, the original lines read so far
        /// stay in the list until the caller's cleanup.
        /// </summary>
        private bool ReadTextFile()
        {
            if (!File.Exists(txtOriginalFile.Text))
            {
                MessageBox.Show("元ファイルが存在していません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!File.Exists(txtModifiedFile.Text))
            {
                MessageBox.Show("後ファイルが存在していません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            _enc = DetectEncoding.DetectFileEncoding(txtOriginalFile.Text);

            try
            {
                using (StreamReader sr = new StreamReader(txtOriginalFile.Text, _enc))
                {
                    int count = 1;
                    while (!sr.EndOfStream)
                    {
                        Line l = new Line(sr.ReadLine(), count++);
                        _original.Add(l);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            try
            {
                using (StreamReader sr = new StreamReader(txtModifiedFile.Text, _enc))
                {
                    int count = 1;
                    while (!sr.EndOfStream)
                    {
                        Line l = new Line(sr.ReadLine(), count++);
                        _modified.Add(l);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads each file in 1024-byte blocks and turns every byte into its own Line whose Data is
        /// four uppercase hex digits, so 0x1F becomes "001F". Line numbers run from 1 across
        /// blocks. The bar is set to 10 after the first file and 20 after the second; these
        /// DoEvents calls do not check the cancel flag.
        /// </summary>
        private bool ReadBinaryFile()
        {
            if (!File.Exists(txtOriginalFile.Text))
            {
                MessageBox.Show("元ファイルが存在していません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!File.Exists(txtModifiedFile.Text))
            {
                MessageBox.Show("後ファイルが存在していません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            try
            {
                using (BinaryReader fb = new BinaryReader(File.Open(txtOriginalFile.Text, FileMode.Open, FileAccess.Read)))
                {
                    int blockSize = 1024;
                    byte[] buffer = new byte[blockSize];

                    fb.BaseStream.Position = 0;
                    int readSize = fb.Read(buffer, 0, blockSize);
                    int line = 1;
                    while (readSize > 0)
                    {
                        for (int i = 0; i < readSize; i++)
                        {
                            Line l = new Line(buffer[i].ToString("X4"), line++);
                            _original.Add(l);
                        }
                        readSize = fb.Read(buffer, 0, blockSize);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            progressBar1.Value = READ_ONE_FILE_PERCENT;
            Application.DoEvents();
            try
            {
                using (BinaryReader fb = new BinaryReader(File.Open(txtModifiedFile.Text, FileMode.Open, FileAccess.Read)))
                {
                    int blockSize = 1024;
                    byte[] buffer = new byte[blockSize];

                    fb.BaseStream.Position = 0;
                    int readSize = fb.Read(buffer, 0, blockSize);
                    int line = 1;
                    while (readSize > 0)
                    {
                        for (int i = 0; i < readSize; i++)
                        {
                            Line l = new Line(buffer[i].ToString("X4"), line++);
                            _modified.Add(l);
                        }
                        readSize = fb.Read(buffer, 0, blockSize);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
            progressBar1.Value = READFILE_PERCENT;
            Application.DoEvents();
            return true;
        }

        #endregion private

        private void btnVersion_Click(object sender, EventArgs e)
        {
            // Shown modally, so the main form waits until it is closed.
            Form2 frm = new Form2();
            frm.ShowDialog();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Selects the first entry of the encoding list so the box never shows a blank
            // selection.
            cmbEncoding.SelectedIndex = 0;
        }
        private void txtOriginalFile_DragEnter(object sender, DragEventArgs e)
        {
            myDragEnter(sender, e);
        }
        private void txtModifiedFile_DragEnter(object sender, DragEventArgs e)
        {
            myDragEnter(sender, e);
        }

        private void txtOriginalFile_DragDrop(object sender, DragEventArgs e)
        {
            myDragDrop(sender, e);
        }
        private void txtModifiedFile_DragDrop(object sender, DragEventArgs e)
        {
            myDragDrop(sender, e);
        }
        /// <summary>
        /// Allows a copy only when files are being dragged; otherwise the effect stays at its
        /// default and the drop is refused.
        /// </summary>
        private void myDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Writes each dropped path into the sending text box in turn, so when several files are
        /// dropped the last one remains.
        /// </summary>
        private void myDragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                foreach (var f in (string[])e.Data.GetData(DataFormats.FileDrop))
                {
                    if (sender.GetType() == typeof(TextBox))
                    {
                        (sender as TextBox).Text = f;
                    }
                }
                e.Effect = DragDropEffects.None;
            }
        }
    }
}
