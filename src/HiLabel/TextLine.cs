/*
 * Holds one logical line of a custom label as a list of colored text pieces and paints it with
 * GDI+ onto its owner's surface. Each TextClass carries one piece's string and color. TextLine
 * builds pieces either one per character (constructors) or one per call (Add). OnPaint lays the
 * pieces out using the owner's font, client area, wrap setting and text mode, and records Width,
 * ContinueLines and Visible as it goes. CalculateCaret turns a horizontal offset into a piece
 * index in SelectionStart/SelectionLength, which the next OnPaint uses to place the owner's caret;
 * Owner must be assigned before either method runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace HiLabel
{
    /// <summary>
    /// テキストひとまとまり
    /// </summary>
    public class TextClass
    {
        /// <summary>
        /// テキスト
        /// </summary>
        private string _text;
        /// <summary>
        /// テキストの色
        /// </summary>
        private Color _color;
        /// <summary>
        /// テキストの位置
        /// </summary>
        private PointF _pos;
        /// <summary>
        /// 初期化
        /// </summary>
        public TextClass()
        {
            // An empty string and black are the defaults, so Text is never null when this
            // constructor is used.
            Text = "";
            Color = System.Drawing.Color.Black;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="data">表示する文字</param>
        public TextClass(string data)
        {
            // The string is stored as given; TextLine's constructors pass exactly one character
            // here, while TextLine.Add passes a whole string.
            Text = data;
            Color = System.Drawing.Color.Black;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="data">表示するのテキスト</param>
        /// <param name="clr">テキストの色</param>
        public TextClass(string data, Color clr)
        {
            Text = data;
            Color = clr;
        }

        /// <summary>
        /// テキストを設定取得する
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
        /// <summary>
        /// テキストの色を設定取得する
        /// </summary>
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        /// <summary>
        /// テキストの位置を設定取得する
        /// </summary>
        public PointF Position
        {
            get
            {
                return _pos;
            }
            set
            {
                _pos = value;
            }
        }

        /// <summary>
        /// テキストの文字列を取得する
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public virtual string ToString(IFormatProvider format)
        {
            // Formats the stored string with the given provider; a string's ToString returns the
            // same text, so the result equals Text.
            return _text.ToString(format);
        }

    }


    /// <summary>
    /// テキスト一行クラス
    /// </summary>
    public class TextLine
    {
        /// <summary>
        /// 文字を描画する際の間隔の既定値
        /// </summary>
        const float CONST_GAP = -1;

        /// <summary>
        /// GDI+を使用してカスタム・ラベルを描画します。
        /// </summary>
        public PaintEventHandler Paint;

        /// <summary>
        /// 文字列の色がついてる塊（データ単位）
        /// </summary>
        List<TextClass> _line = new List<TextClass>();

        /// <summary>
        /// このテキストが表示されているかのフラグ
        /// </summary>
        bool _bVisible = false;

        /// <summary>
        /// 行数
        /// </summary>
        int _lineNumber = -1;

        /// <summary>
        /// 一つの行が複数行にわたって表示されているか(表示上の行の数)
        /// </summary>
        int _continueLines = 1;

        /// <summary>
        /// テキスト：描画面上の左上X位置
        /// </summary>
        private float _x;

        /// <summary>
        /// テキスト：描画面上の左上Y位置
        /// </summary>
        private float _y;

        /// <summary>
        /// テキスト：幅
        /// </summary>
        private float _width;

        /// <summary>
        /// テキスト：高さ
        /// </summary>
        private float _height;

        /// <summary>
        /// 文字を描画する際の間隔
        /// </summary>
        private float _charGap;

        /// <summary>
        /// TextLineを所有するオブジェクト
        /// </summary>
        CustomLabel _owner;

        /// <summary>
        /// オーナーオブジェクト内の文字一つ一つを描画するかどうか
        /// </summary>
        bool _bDrawChar = true;


        /// <summary>
        /// 定数：透明度
        /// </summary>
        private const int ALPHA_VALUE = 50;


        /// <summary>
        /// テキスト一行　文
        /// </summary>
        /// <param name="data"></param>
        public TextLine(string data)
        {
            // Line-number colors are set first; the text pieces are added afterwards.
            SetDefault();
            // Each character becomes its own TextClass, so "abc" yields Count 3. Per-character
            // drawing, caret placement and CalculateCaret all count in these pieces.
            for (int i = 0; i < data.Length; i++)
            {
                TextClass txt = new TextClass(data[i].ToString());
                _line.Add(txt);
            }
            // Marking the line as changed lets the first OnPaint lay it out and measure Width even
            // when its position fails the visible-range test.
            this.Changed = true;

        }

        /// <summary>
        /// テキスト一行　文＋文字色
        /// </summary>
        /// <param name="data">文</param>
        /// <param name="clr">色</param>
        public TextLine(string data, Color clr)
        {
            SetDefault();
            for (int i = 0; i < data.Length; i++)
            {
                // Every character gets the same color; per-character colors come only through the
                // indexer or through Add.
                TextClass txt = new TextClass(data[i].ToString(), clr);
                _line.Add(txt);
            }
            this.Changed = true;
        }

        /// <summary>
        /// テキスト一行　文
        /// </summary>
        /// <param name="data"></param>
        public TextLine(string data,int line)
        {
            SetDefault();
            for (int i = 0; i < data.Length; i++)
            {
                TextClass txt = new TextClass(data[i].ToString());
                _line.Add(txt);
            }
            this.Changed = true;
            // The line number is stored after the pieces; it is what the gutter shows when
            // ShowLineNumber is true.
            _lineNumber = line;
        }

        /// <summary>
        /// Combines the line-number constructor with a single color for every character, again
        /// creating one piece per character.
        /// </summary>
        public TextLine(string data,int line, Color clr)
        {
            SetDefault();
            for (int i = 0; i < data.Length; i++)
            {
                TextClass txt = new TextClass(data[i].ToString(), clr);
                _line.Add(txt);
            }
            this.Changed = true;
            _lineNumber = line;

        }

        /// <summary>
        /// 既存のデータに追加する
        /// </summary>
        /// <param name="data">追加する文</param>
        /// <param name="clr">色</param>
        public void Add(string data, Color clr)
        {
            // Unlike the constructors, the whole string becomes a single piece, so Add("xyz", c)
            // raises Count by one, not three, and the caret treats that piece as one unit.
            TextClass txt = new TextClass(data, clr);
            _line.Add(txt);
            this.Changed = true;
        }

        /// <summary>
        /// デフォルト色
        /// </summary>
        private void SetDefault()
        {
            // Light gray behind black digits is the gutter's initial look; callers can change both
            // afterwards.
            LineNumberBackColor = Color.LightGray;
            LineNumberForeColor = Color.Black;
        }

        /// <summary>
        /// Index of the piece the caret is at. Together with SelectionLength 0 it marks a caret
        /// before that piece; with length 1 it marks the piece itself as hit. The attribute only
        /// informs designers and does not set the starting value.
        /// </summary>
        [DefaultValue(-1)]
        internal int SelectionStart { get; set; }

        [DefaultValue(0)]
        internal int SelectionLength { get; set; }


        /// <summary>
        /// Number of display rows the line took in its last per-character paint. OnPaint reads it
        /// in its visibility test before resetting and recounting it, so that test uses the
        /// previous paint's count.
        /// </summary>
        internal int ContinueLines
        {
            get
            {
                return _continueLines;
            }
            set
            {
                _continueLines = value;
            }
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="e">Graphics</param>
        public virtual void  OnPaint(PaintEventArgs e)
        {
            // _Left walks rightwards across gutter and pieces; because it never returns to the
            // left edge on wrapping, it ends as the total unwrapped width.
            float _Left = this.X;
            SizeF s = SizeF.Empty;
            PointF pos = PointF.Empty;
            System.Drawing.Graphics g = e.Graphics;
            SizeF draw = SizeF.Empty;
            CustomLabel owner = this.Owner;

            // && binds tighter than ||, so the line is drawn when its rows overlap the client area
            // vertically, or whenever Changed is set. Example: font height 12, LineGap 2,
            // ContinueLines 3 gives a lower bound of -42, so a line whose top is at -40 still has
            // wrapped rows on screen.
            if ((_y > -(owner.Font.Height + LineGap) * ContinueLines) && _y < (owner.ClientAreaWithoutScrollbar.Height) || this.Changed)
            {

                // DrawChar chooses between measuring and drawing each piece separately (wrapping,
                // caret) and drawing the concatenated text in one call.
                if(DrawChar)
                {
                    if (ShowLineNumber)
                    {
                        // The gutter width is the measured width of the formatted number, so it
                        // changes with the number's digit count.
                        draw = g.MeasureString(LineNumber.ToString(LineNumberFormat), Owner.Font);
                        // The gutter is painted only when the first row lies within the client
                        // area plus one line of slack on each side.
                        if (_y > -(Owner.Font.Height + LineGap))
                        {
                            if (_y < owner.ClientAreaWithoutScrollbar.Height + LineGap)
                            {
                                using (SolidBrush back = new SolidBrush(LineNumberBackColor), fore = new SolidBrush(LineNumberForeColor))
                                {
                                    // Math.Abs keeps the band at least one font height tall even
                                    // when LineGap is negative.
                                    g.FillRectangle(back, new System.Drawing.Rectangle((int)_Left,
                                            (int)_y, (int)draw.Width, (int)(Owner.Font.Height + Math.Abs(LineGap))));
                                    g.DrawString(LineNumber.ToString(LineNumberFormat), owner.Font, fore, new PointF(_Left, _y));
                                }

                            }
                        }


                        // The gutter width is added even when the gutter was not painted, so text
                        // positions do not shift as the line scrolls off screen.
                        _Left += draw.Width;
                    }

                    // An empty line has no piece to place the caret against, so in text mode the
                    // caret goes to the start of the text area.
                    if (_line.Count == 0)
                    {
                        if (owner.TextMode == HiLabel.TextMode.TextMode && Selected)
                        {
                            owner.Caret.Position = new Point((int)_Left, (int)_y);
                        }
                    }

                    // The row count is reset here and recounted by the wrap test below.
                    ContinueLines = 1;


                    pos = new PointF(_Left, _y);

                    for (int i = 0; i < _line.Count; i++)
                    {
                        // Each piece is measured on its own with the owner's font; CharGap is then
                        // added between pieces, and a negative gap pulls them closer together.
                        s = g.MeasureString(_line[i].Text, Owner.Font);
                        if (owner.WordWrap)
                        {
                            //単語で折り返す
                            if (pos.X + s.Width + CharGap > owner.ClientAreaWithoutScrollbar.Width)
                            {
                                // Each wrap adds one row; Width and the list-mode highlight height
                                // below depend on this count.
                                ContinueLines++;
                                pos.Y += owner.Font.Height + LineGap;
                                if (ShowLineNumber)
                                {
                                    // Continuation rows get the gutter background but no number,
                                    // and the text restarts just after the gutter.
                                    using (SolidBrush back = new SolidBrush(LineNumberBackColor))
                                        g.FillRectangle(back, new System.Drawing.Rectangle((int)X,
                                                (int)pos.Y, (int)draw.Width, (int)(Owner.Font.Height + Math.Abs(LineGap))));
                                    pos.X = X + draw.Width;
                                }
                                else
                                {
                                    pos.X = X;
                                }
                            }
                        }

                        // Visibility is written for every piece, so after the loop Visible
                        // reflects only the last piece's row.
                        if (pos.Y > -(Owner.Font.Height + LineGap))
                        {
                            if (pos.Y < owner.ClientAreaWithoutScrollbar.Height + LineGap)
                            {
                                using (SolidBrush brush = new SolidBrush(_line[i].Color))
                                    g.DrawString(_line[i].Text, _owner.Font, brush, pos);
                                _bVisible = true;
                            }
                            else
                            {
                                _bVisible = false;
                            }
                        }
                        else
                        {
                            _bVisible = false;
                        }

                        // In text mode with no selection length, the caret is placed before the
                        // piece at SelectionStart or after the piece just before it. Since the
                        // loop goes on, the "before" position of piece k overrides the "after"
                        // position of piece k-1. The "after" case therefore only sticks when
                        // SelectionStart equals Count, such as 3 on a three-piece line.
                        if (owner.TextMode == TextMode.TextMode && Selected)
                        {
                            if (i == SelectionStart)
                            {
                                if (SelectionLength == 0)
                                {
                                    owner.Caret.Position = new Point((int)pos.X, (int)pos.Y);
                                }
                            }
                            else if (i + 1 == SelectionStart)
                            {
                                if (SelectionLength == 0)
                                {
                                    owner.Caret.Position = new Point((int)(pos.X + s.Width + CharGap), (int)pos.Y);
                                }
                            }
                        }
                        // pos follows the current row and resets on wrapping, while _Left keeps
                        // accumulating; both advance by the same step.
                        pos.X += s.Width + CharGap;
                        _Left += s.Width + CharGap;
                    }

                    if (owner.TextMode == TextMode.ListMode)
                    {
                        if (Selected)
                        {
                            // The highlight is drawn after the text with alpha 50, so the text
                            // shows through. It spans the owner's full width and every wrapped
                            // row.
                            using (SolidBrush highlight = new SolidBrush(System.Drawing.Color.FromArgb(ALPHA_VALUE, owner.ActiveLineColor)))
                                g.FillRectangle(highlight, 0, _y, owner.Width, (owner.Font.Height + LineGap) * ContinueLines);
                        }
                    }


                    if (owner.WordWrap)
                    {
                        if (ContinueLines > 1)
                        {
                            // A wrapped line fills the client width; otherwise the width is the
                            // distance walked from X, gutter included.
                            Width = owner.ClientAreaWithoutScrollbar.Width;
                        }
                        else
                        {
                            Width = _Left - X;
                        }
                    }
                    else
                    {
                        Width = _Left - X;
                    }


                }
                else
                {
                    if (ShowLineNumber)
                    {
                        draw = g.MeasureString(LineNumber.ToString(LineNumberFormat), Owner.Font);
                        if (_y > -(Owner.Font.Height + LineGap))
                        {
                            if (_y < owner.ClientAreaWithoutScrollbar.Height + LineGap)
                            {
                                using (SolidBrush back = new SolidBrush(LineNumberBackColor), fore = new SolidBrush(LineNumberForeColor))
                                {
                                    g.FillRectangle(back, new System.Drawing.Rectangle((int)_Left,
                                            (int)_y, (int)draw.Width, (int)(Owner.Font.Height + Math.Abs(LineGap))));
                                    g.DrawString(LineNumber.ToString(LineNumberFormat), owner.Font, fore, new PointF(_Left, _y));
                                }

                            }
                        }


                        _Left += draw.Width;
                    }
                    // Black is used when there are no pieces; otherwise the whole line takes the
                    // first piece's color, and the other pieces' colors are ignored in this mode.
                    System.Drawing.Color _clr = System.Drawing.Color.Black;
                    if (_line.Count > 0)
                    {
                        _clr = _line[0].Color;
                    }

                    // The concatenated text is measured as one string, so no CharGap is applied
                    // and no wrapping happens in this mode.
                    s = g.MeasureString(this.Text, Owner.Font);
                    if (_y > -(Owner.Font.Height + LineGap))
                    {
                        if (_y < owner.ClientAreaWithoutScrollbar.Height + LineGap)
                        {
                            using (SolidBrush brush = new SolidBrush(_clr))
                                g.DrawString(this.Text, Owner.Font, brush, new PointF(_Left, _y));
                            _bVisible = true;
                        }
                        else
                        {
                            _bVisible = false;
                        }
                    }
                    else
                    {
                        _bVisible = false;
                    }

                    if (owner.TextMode == TextMode.ListMode)
                    {
                        if (Selected)
                        {
                            using (SolidBrush highlight = new SolidBrush(System.Drawing.Color.FromArgb(ALPHA_VALUE, owner.ActiveLineColor)))
                                g.FillRectangle(highlight, 0, _y, owner.Width, owner.Font.Height);
                        }
                    }
                    _Left += s.Width;
                    // Width is gutter plus text width, measured from X.
                    Width = _Left - X;

                }
            }

            // Changed is cleared after every call, including calls where nothing was drawn.
            this.Changed = false;

            if (Paint != null)
            {
                // Subscribers run after the line's own drawing, with this TextLine as sender, so
                // anything they draw appears on top.
                this.Paint(this, e);
            }
        }  

        /// <summary>
        /// Maps the horizontal offset x to a piece index and returns true; it returns false only
        /// when per-character drawing is off. x is compared with offsets that start at 0 at the
        /// line's left edge, or at the gutter's width.
        /// </summary>
        public bool CalculateCaret(Graphics g, int x)
        {
            if(!_bDrawChar)
            {
                return false;
            }
            SizeF s = SizeF.Empty;
            SizeF width = SizeF.Empty;
            if(ShowLineNumber)
            {
                s = g.MeasureString(LineNumber.ToString(LineNumberFormat), _owner.Font);
                // A hit inside the gutter puts the caret before the first piece.
                if(s.Width > x)
                {
                    this.SelectionStart = 0;
                    this.SelectionLength = 0;
                    return true;
                }
            }
            // s is still empty when no gutter is shown, so offsets then start at 0.
            width.Width = s.Width;
            bool bFind = false;
            for (int i = 0; i < _line.Count; i++)
            {
                s = g.MeasureString(_line[i].Text, _owner.Font);
                // With a negative gap, neighbouring pieces overlap by |CharGap|. The visible span
                // [left, left+w+gap) selects the piece, and the overlap [left+w+gap, left+w] puts
                // the caret after it. Example: gap -1, pieces 10 wide, x 15: piece 0 covers 0–9,
                // then piece 1 covers 9–18, so SelectionStart is 1 with length 1.
                if (CharGap < 0)
                {
                    //前の半分をクリックしたとき
                    if (width.Width <= x && (width.Width + s.Width + CharGap) > x)
                    {
                        this.SelectionLength = 1;
                        this.SelectionStart = i;
                        bFind = true;
                        break;
                    }
                    else if ((width.Width + s.Width + CharGap) <= x && (width.Width + s.Width) >= x)
                    {
                        this.SelectionLength = 0;
                        this.SelectionStart = i + 1;
                        bFind = true;
                        break;
                    }
                    width.Width += s.Width + CharGap;
                }
                else
                {
                    // With a zero or positive gap, the piece covers [left, left+w) and the gap
                    // after it [left+w, left+w+gap] puts the caret after it.
                    if (width.Width <= x && (width.Width + s.Width) > x)
                    {
                        this.SelectionLength = 1;
                        this.SelectionStart = i;
                        bFind = true;
                        break;
                    }
                    else if ((width.Width + s.Width) <= x && (width.Width + s.Width + CharGap) >= x)
                    {
                        this.SelectionLength = 0;
                        this.SelectionStart = i + 1;
                        bFind = true;
                        break;
                    }
                    width.Width += s.Width + CharGap;
                }
            }
            
            // An offset beyond all pieces, or an empty line, puts the caret at the end, with
            // SelectionStart equal to Count.
            if(!bFind)
            {
                this.SelectionLength = 0;
                this.SelectionStart = this._line.Count;
            }

            return true;
        }


        /// <summary>
        /// 表示データの参照を返す
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>表示データの参照</returns>
        public TextClass this[int index]
        {
            get
            {
                // Out-of-range indexes do not throw: reading returns null and writing is ignored.
                if (index < 0 || index >= _line.Count)
                {
                    return null;
                }
                return _line[index];
            }
            set
            {
                if (index < 0 || index >= _line.Count)
                {
                    return;
                }
                // A replaced piece does not set Changed, so a line off screen is not forced to
                // repaint.
                _line[index] = value;
            }
        }


        /// <summary>
        /// TextLineを所有するオブジェクト
        /// </summary>
        internal CustomLabel Owner
        {
            // Both OnPaint and CalculateCaret read the font through this owner, so it must be set
            // before either is called.
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }


        /// <summary>
        /// コントロールのクライアント領域の幅と高さ
        /// </summary>
        public Rectangle Rect
        {
            get
            {
                // The float bounds are truncated toward zero, so X 3.7 becomes 3.
                return new Rectangle((int)_x,(int)_y,(int)_width,(int)_height);
            }
        }
        /// <summary>
        /// 可視状態を取得または設定するブール値
        /// </summary>
        /// <remarks>
        /// falseで非表示にして
        /// trueで表示する</remarks>
        public bool Visible
        {
            get
            {
                return _bVisible;
            }
            set
            {
                _bVisible = value;
            }
        }

        #region RectangleClassの基底クラスの定義

        /// <summary>
        /// コントロールの左端の座標
        /// </summary>
        internal float X
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
            }
        }
        /// <summary>
        /// コントロールの上端の座標
        /// </summary>
        internal float Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        /// <summary>
        /// コントロールの幅
        /// </summary>
        internal float Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }
        /// <summary>
        /// コントロールの高さ
        /// </summary>
        internal float Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }
        #endregion
        /// <summary>
        /// 行番号
        /// </summary>
        internal int LineNumber
        {
            get
            {
                return _lineNumber;
            }
            set
            {
                _lineNumber = value;
            }
        }

        /// <summary>
        /// 一行分のテキスト
        /// </summary>
        public string Text
        {
            get
            {
                // Rebuilt from the pieces on every read; a line with no pieces gives "".
                return ConcatText();
            }
        }

        /// <summary>
        /// 一行内の文字データ数
        /// </summary>
        public int Count
        {
            get
            {
                return _line.Count;
            }
        }
        /// <summary>
        /// 選択されているかどうか
        /// </summary>
        [DefaultValue(false)]
        internal bool Selected { get; set; }


        /// <summary>
        /// テキスト
        /// </summary>
        /// <returns></returns>
        private string ConcatText()
        {
            // The pieces are joined in list order with no separator.
            string str = "";
            for (int i = 0; i < _line.Count; i++)
            {
                str += _line[i].Text;
            }
            return str;
        }
        /// <summary>
        /// オーナーオブジェクト内の文字一つ一つを描画するかどうか
        /// </summary>
        public bool DrawChar
        {
            get
            {
                return _bDrawChar;
            }
            set
            {
                // Switching the drawing mode marks the line changed, so the next paint lays it out
                // even if its position fails the visible-range test.
                _bDrawChar = value;
                this.Changed = true;
            }
        }

        /// <summary>
        /// 行数を表示するか
        /// </summary>
        [DefaultValue(false)]
        public bool ShowLineNumber { get; set; }

        /// <summary>
        /// 行数の書式
        /// </summary>
        [DefaultValue("0")]
        public string LineNumberFormat { get; set; }

        /// <summary>
        /// 行数を表示する場合の色
        /// </summary>
        public Color LineNumberBackColor { get; set; }

        /// <summary>
        /// 行数を表示する場合の色
        /// </summary>
        public Color LineNumberForeColor { get; set; }

        /// <summary>
        /// 行の間隔
        /// </summary>
        [DefaultValue(0f)]
        internal float LineGap { get; set; }

        /// <summary>
        /// 文字を描画する際の間隔
        /// </summary>
        [DefaultValue(CONST_GAP)]
        internal float CharGap {
            get
            {
                return _charGap;
            }
            set
            {
                // A new gap changes every piece position, so the line is marked for redrawing, the
                // same as for DrawChar.
                _charGap = value;
                this.Changed = true;
            }
        }

        /// <summary>
        /// 変更された後、描画されるまでtrue
        /// </summary>
        [DefaultValue(true)]
        protected bool Changed { get; set; }

        [DefaultValue(false)]
        protected bool Displayed { get; set; }
    }
}
