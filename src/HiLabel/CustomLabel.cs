/*
 * Implements a scrollable, line-numbered text view as a UserControl that keeps its content in
 * _page, a list of TextLine objects. Text arrives from a StreamReader or the Items array; each
 * line takes the control's display settings and is appended, and Invalidate then triggers the
 * Paint handler. The handler lays lines out from the scroll offset _pos, lets each line draw
 * itself, and recomputes row counts and content size. The scroll and Resize handlers translate
 * scrollbar values into _pos and show or hide the bars. In TextMode, clicks and arrow keys move
 * the selected line and caret, and a click also selects and scrolls to the matching row in the
 * OwnerForm's other view. The caret exists only after Load has run in TextMode outside the
 * designer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using CompareFile;

namespace HiLabel
{
	/// <summary>
	/// スクロール機能、行番号機能など様々な機能を持ったラベルコントロール。
	/// 各行を描画したキャンバスと、TextBoxのようなキャレットを持つ。
	/// </summary>

	public class CustomLabel : UserControl
	{
		/// <summary>
		/// Added to the content size when AutoSize resizes the control to fit its lines.
		/// </summary>
		const float PADDING = 3;
		/// <summary>
		/// LINE_GAP and CHARACTER_GAP appear only in the DefaultValue attributes of LineGap and
		/// CharGap.
		/// </summary>
		const float LINE_GAP = 2;
		const float CHARACTER_GAP = -1;

		/// <summary>
		/// Rebuilt on every paint as the sum of ContinueLines; ShowScrollBar and Resize use it as
		/// the vertical bar's Maximum.
		/// </summary>
		int _totalLinesCount;  // 今のページ幅における全体の行数
		/// <summary>
		/// Summed during paint only for lines whose Visible flag is true after their own OnPaint.
		/// </summary>
		int _paintLinesNum;    // ページの高さにおける描画可能行数
		/// <summary>
		/// Scroll fraction from the previous vertical scroll, compared on the next call to detect
		/// repeated scrolling at the bottom end.
		/// </summary>
		float _oldPercent = 0;
		/// <summary>
		/// Set in Load when the caret is created; Dispose checks it before calling DestroyCaret.
		/// </summary>
		bool _haveCaret = false;   // キャレットを持っていたらtrue
		Caret _caret;
		float _charGap;
		float _lineGap;
		private System.Windows.Forms.VScrollBar vScrollBar1;
		private HScrollBar hScrollBar1;
		/// <summary>
		/// Last key code seen by PreviewKeyDown.
		/// </summary>
		Keys _keysBuff;
		/// <summary>
		/// When set, Click mirrors the selection into the other entry of the form's CustomLabels;
		/// left null, the view stands alone.
		/// </summary>
		public Form1 OwnerForm { private get; set; }

		/// <summary>コンストラクタ</summary>
		public CustomLabel()
		{
			InitializeComponent();

			this.ActiveLineColor = Color.Cyan;

			// キーボードフォーカスを得られるように
			this.TabStop = true;
			this.TabIndex = 0;
			// -1 means no line is selected; GotFocus and the selection code rely on that value.
			SelectedIndex = -1;

			// ペイントイベントをハンドル
			Paint += new PaintEventHandler(UserControl1_Paint);

			// 起動直後にキーボードフォーカスを得られるように
			hScrollBar1.KeyDown += new KeyEventHandler(this.CustomLabel_KeyDown);
			hScrollBar1.KeyPress += new KeyPressEventHandler(this.CustomLabel_KeyPress);
			hScrollBar1.KeyUp += new KeyEventHandler(this.CustomLabel_KeyUp);

			LostFocus += new EventHandler(CustomLabel_LostFocus);
			GotFocus += new EventHandler(CustomLabel_GotFocus);
			Disposed += new EventHandler(CustomLabel_Disposed);

			// The scroll offset starts at the top-left; paint draws every line relative to it.
			_pos = new PointF(0, 0);
		}

		void CustomLabel_GotFocus(object sender, EventArgs e)
		{
			// The caret is put on the first line on focus in TextMode while no line is selected:
			// at the first focus, or after the page was cleared or reloaded.
			if(SelectedIndex == -1 && TextMode == TextMode.TextMode)
			{
				if(_page.Count > 0)
				{
					Caret.Visibility = true;

					SelectedIndex = 0;

					_page[SelectedIndex].Selected = true;

					_page[SelectedIndex].SelectionStart = 0;

					_page[SelectedIndex].SelectionLength = 0;

					// ページを新たに描画するために
					Invalidate();
				}
				else
				{
					Caret.Visibility = false;
				}
			}
		}

		/// <summary>
		/// Caret is null when Load never created it, i.e. outside TextMode or in the designer.
		/// </summary>
		void CustomLabel_Disposed(object sender, EventArgs e)
		{
			if(Caret != null)
			{
				Caret.Dispose();
			}
		}

		void CustomLabel_LostFocus(object sender, EventArgs e)
		{
		}

		#region OnPaint
		/// <summary>各行の中身を描画</summary>
		void UserControl1_Paint(object sender, PaintEventArgs e)
		{
			// 1.スクロールに必要なパラメータを用意
			PointF pos = ScrolledPosition;
			// y starts at the scroll offset, which is zero or negative, so lines above the view
			// are laid out at negative positions.
			float y = pos.Y;   // WordWrap対応

			float width = 0;  // ページの最大幅を格納しておくための変数
			float height = 0;

			// 行数の初期化
			_totalLinesCount = 0;   // 今のページ幅における全体の行数
			_paintLinesNum = 0;    // ページの高さにおける描画可能行数

			// 2.描画時にページを描画
			if (Dock != System.Windows.Forms.DockStyle.None)
				AutoSize = false;

			// 背景を塗りつぶす
			using (SolidBrush back = new SolidBrush(this.BackColor))
				e.Graphics.FillRectangle(back, new Rectangle(0, 0, Width, Height));

			for (int i = 0; i < _page.Count; i++)
			{
				_page[i].Visible = false;   // 描画されるかどうかはOnPaint()に任す

				_page[i].X = pos.X;
				_page[i].Y = y;
				_page[i].Height = Font.Height;

				_page[i].OnPaint(e);

				// Each line advances by its row height times ContinueLines, so wrapped lines push
				// the following ones down; with Font.Height 12 and LineGap 2, a line of 3 rows
				// advances y by 42.
				y += (Font.Height + LineGap) * _page[i].ContinueLines;
				height += (Font.Height + LineGap) * _page[i].ContinueLines;
				_totalLinesCount += _page[i].ContinueLines;

				// 表示文にわたる行数をカウント
				if(_page[i].Visible)
					_paintLinesNum += _page[i].ContinueLines;

				if (_page[i].Width > width)
					width = _page[i].Width;
			}
			if(_page.Count > 0)
				_contentSize.Width = width;

			// ページの縦の長さを求める
			if (_page.Count > 0)
			{
				// Without wrapping, each line is one row: 10 lines at 12 px with a gap of 2 give
				// 10*12 + 9*2 = 138; with wrapping, the summed height loses its trailing gap.
				if (WordWrap == false)
					_contentSize.Height = _page.Count * Font.Height + (_page.Count - 1) * LineGap;
				else
					_contentSize.Height = height - LineGap;
			}
			else
			{
				_contentSize = SizeF.Empty;
			}


			// 3.スクロールバーの設定
			// AutoSizeかどうか
			if (this.AutoSize)
			{
				// An AutoSize control with no lines hides itself; otherwise it resizes to content
				// plus PADDING and skips all scrollbar logic.
				if (_page.Count == 0)
				{
					Visible = false;
					return;
				}

				Height = (int)(_contentSize.Height + PADDING);
				Width = (int)(_contentSize.Width + PADDING);

				return;
			}


			// 縦のスクロールバーの設定
			if (ScrollBars == ScrollBars.Both || ScrollBars == ScrollBars.Vertical)
			{
				// Paint only ever shows bars when the content outgrows the area; hiding is left to
				// Resize, the scroll handlers and ScrollBarRefresh.
				if (_contentSize.Height > ClientAreaWithoutScrollbar.Height && vScrollBar1.Visible == false)
				{
					ShowScrollBar(vScrollBar1, ScrollOrientation.VerticalScroll);
				}
			}

			// 横のスクロールバーの設定
			if (ScrollBars == ScrollBars.Both || ScrollBars == ScrollBars.Horizontal)
			{
				// The horizontal bar is not shown while WordWrap is on.
				if (_contentSize.Width > ClientAreaWithoutScrollbar.Width && hScrollBar1.Visible == false && WordWrap == false)
				{
					ShowScrollBar(hScrollBar1, ScrollOrientation.HorizontalScroll);
				}
			}

			// 横のスクロールバーを表示すると表示領域が狭くなるため、再度縦の調整を行う
			if (ScrollBars == ScrollBars.Both)
			{
				if (_contentSize.Height > ClientAreaWithoutScrollbar.Height && vScrollBar1.Visible == false)
				{
					ShowScrollBar(vScrollBar1, ScrollOrientation.VerticalScroll);
				}
			}
		}
		#endregion

		#region ローダー
		/// <summary>テキストファイルを読取り、ラベルに打ち込む</summary>
		/// <param name="reader">テキストファイルストリーム</param>
		public void GetTextFile(System.IO.StreamReader reader)
		{
			// A null reader returns without touching the current page.
			if (reader == null)
				return;

			// とりあえずページをバッファに戻す
			Clear();

			// Line numbers start at 1, not 0.
			int i = 1;   // 行番号カウンタ
			while (!reader.EndOfStream)
			{
				// TextLineオブジェクトに新しいラベルを打ち込み、
				var line = new TextLine(reader.ReadLine(), i++);
				line.DrawChar = DrawChar;

				line.CharGap = CharGap;

				line.Owner = this;

				line.ShowLineNumber = ShowLineNumber;

				line.LineGap = LineGap;

				// AddLine later overwrites these colours, ShowLineNumber and DrawChar with the
				// control's own properties.
				line.LineNumberBackColor = Color.LightGray;
				line.LineNumberForeColor = Color.Black;
				AddLine(line);
			}

			Invalidate();
		}

		/// <summary>アイテムを追加する</summary>
		public void GetItems()
		{
			// An empty Items array still clears the page and repaints.
			if (Items.Length == 0)
			{
				Clear();
				Invalidate();
				return;
			}

			// とりあえずページをバッファに戻す
			Clear();

			for (int i = 0; i < Items.Length; i++)
			{
				// TextLineオブジェクトに新しいラベルを打ち込む
				var line = new TextLine(Items[i].ToString(), i + 1);
				line.DrawChar = DrawChar;

				line.CharGap = CharGap;

				line.Owner = this;

				line.ShowLineNumber = ShowLineNumber;

				line.LineGap = LineGap;

				line.LineNumberBackColor = Color.LightGray;
				line.LineNumberForeColor = Color.Black;
				AddLine(line);
			}
			Invalidate();
		}

		/// <summary>指定した行を表示する</summary>
		public void ShowLine(int lineNumber)
		{
			// Out-of-range line numbers are ignored.
			if(lineNumber < 0 || _page.Count <= lineNumber)
				return;

			// その行が表示されていたら中断
			if (_page[lineNumber].Visible)
				return;

			// 目的の行を上の方に持ってくる
			var eventArgs = new ScrollEventArgs(ScrollEventType.ThumbPosition, lineNumber);
			// Without WordWrap, the bar value is the line index itself, one row per line. With
			// WordWrap, rowIndex sums the rows of earlier lines, and the target is five rows
			// above: three earlier lines of 2 rows each give rowIndex 6 and NewValue 1.
			int rowIndex = 0;

			// WordWrapの処理

			if (WordWrap)
			{
				for (int i = 0; i < lineNumber; i++)
				{
					rowIndex += _page[i].ContinueLines;
				}
				eventArgs.NewValue = rowIndex - 5 >= 0 ? rowIndex - 5 : rowIndex;
			}
			// The scroll handler is called directly so that its clamping and offset math apply.
			vScrollBar1_Scroll(vScrollBar1, eventArgs);

			// Update paints at once, so each line's Visible flag is current before it is checked
			// again below.
			Update();   // すぐに更新

			if (WordWrap)
			{
				// Second attempt with WordWrap: place the line half a page down; with LargeChange
				// 20 the target is 10 rows above rowIndex.
				int line = vScrollBar1.LargeChange / 2;

				if (_page[lineNumber].Visible == false)
				{
					eventArgs.NewValue = rowIndex - line >= 0 ? rowIndex - line : rowIndex;
					vScrollBar1_Scroll(vScrollBar1, eventArgs);

					Update();   // すぐに更新
				}
			}
		}

		/// <summary>ページを全廃棄する</summary>
		public void Clear()
		{
			// Resetting SelectedIndex to -1 lets the next GotFocus reselect the first line.
			_page.Clear();
			SelectedIndex = -1;
		}
		#endregion

		#region other
		/// <summary>スクロールバーのリフレッシュを行う</summary>
		public void ScrollBarRefresh()
		{
			// Hiding both bars also resets both offsets to zero through HideScrollBar.
			HideScrollBar(vScrollBar1, ScrollOrientation.VerticalScroll);
			HideScrollBar(hScrollBar1, ScrollOrientation.HorizontalScroll);
		}

		/// <summary><see cref="TextLine"/>をページ末尾に追加する</summary>
		/// <param name="line">末尾に持ってくる文章</param>
		public void AddLine(TextLine line)
		{
			// Every display setting comes from the control, overriding what the caller set on the
			// line.
			line.Owner = this;
			line.ShowLineNumber = ShowLineNumber;
			line.LineNumberFormat = LineNumberFormat;
			line.LineNumberForeColor = LineNumberForeColor;
			line.LineNumberBackColor = LineNumberBackColor;
			line.DrawChar = DrawChar;
			
			_page.Add(line);
		}

		/// <summary>
		/// Keeps the line's own settings and only attaches it to this control.
		/// </summary>
		public void AddCustomizedLine(TextLine line)
		{
			line.Owner = this;
			_page.Add(line);
		}

		///<summary>指定したインデックスの<see cref="TextLine"/>プロパティ</summary>
		public TextLine this[int index]
		{
			get
			{
				// Out-of-range reads return null and writes are ignored instead of throwing.
				if (index < 0 || _page.Count <= index)
					return null;

				return _page[index];
			}

			set
			{
				if (index < 0 || _page.Count <= index)
					return;

				_page[index] = value;
			}
		}

		#endregion

		#region property
		// 全体のTextLineオブジェクトを持つリスト
		List<TextLine> _page = new List<TextLine>();

		// 各行のラベル描画時に文字ごとに描画するかどうか
		bool _drawChar = true;

		/// <summary>各データごとに描画するかどうかを指定するプロパティ</summary>
		[Browsable(true)]
		[Category("表示")]
		[Description("各データごとに描画するか指定する")]
		[DefaultValue(true)]
		public bool DrawChar
		{
			get
			{
				return _drawChar;
			}
			set
			{
				_drawChar = value;
				// The new value is pushed to every existing line so that all lines draw the same
				// way.
				for (int i = 0; i < _page.Count; i++)
					_page[i].DrawChar = _drawChar;

				Invalidate();
			}
		}

		// スクロールの際に移動する量
		PointF _pos = PointF.Empty;

		// 全体の内容のサイズ
		SizeF _contentSize = SizeF.Empty;

		/// <summary>スクロールの際に移動する量のプロパティ</summary>
		protected PointF ScrolledPosition
		{
			get { return _pos; }
			set { _pos = value; }
		}

		// コントロールが最後に持っていたスクロールバーを除いた領域のサイズ
		SizeF _oldSize = SizeF.Empty;

		/// <summary>スクロールバーを含まないクライアント領域</summary>
		public SizeF ClientAreaWithoutScrollbar
		{
			get
			{
				// Subtracts a bar's size only while that bar is visible, so the value changes as
				// bars are shown or hidden.
				return new SizeF(ClientRectangle.Width - (vScrollBar1.Visible ? vScrollBar1.Width : 0),
								   ClientRectangle.Height - (hScrollBar1.Visible ? hScrollBar1.Height : 0));
			}
		}

		/// <summary>スクロールの表示方法を指定するプロパティ
		/// スクロールバーの表示方法をしてする。</summary>
		[Browsable(true)]
		[Category("配置")]
		[Description("スクロールバーの表示方法を指定する")]
		[DefaultValue(ScrollBars.None)]
		public ScrollBars ScrollBars
		{
			get;
			set;
		}

		// スクロールでの許容範囲

		/// <summary>スクロールの時の許容範囲を指定する</summary>
		[Browsable(true)]
		[Category("配置")]
		[Description("スクロールの時の許容範囲を指定する")]
		[DefaultValue(ScrollType.JustFit)]
		public ScrollType ScrollType { get; set; }

		/// <summary>行番号追加プロパティ</summary>
		[Browsable(true)]
		[DefaultValue(false)]
		[Category("行番号")]
		[Description("行番号を表示する。")]
		public bool ShowLineNumber{get; set;}

		[Browsable(true)]
		[DefaultValue("0")]
		[Category("行番号")]
		[Description("行番号のフォーマットを指定する。")]
		public string LineNumberFormat { get; set; }

		[Browsable(true)]
		[Category("行番号")]
		[Description("行番号の文字色")]
		public Color LineNumberForeColor { get; set; }
		
		[Browsable(true)]
		[Category("行番号")]
		[Description("行番号の背景色")]
		public Color LineNumberBackColor { get; set; }

		// 行間

		/// <summary>行間隔を指定する</summary>
		[Browsable(true)]
		[Category("配置")]
		[Description("行間隔を指定する")]
		[DefaultValue(LINE_GAP)]
		public float LineGap
		{
			get
			{
				return _lineGap;
			}
			set
			{
				// Unlike CharGap, existing lines keep their own LineGap; only lines created later
				// by GetTextFile or GetItems copy it, while paint spacing always uses this value.
				_lineGap = value;

				Invalidate();
			}
		}

		// 文字間隔

		/// <summary>文字間隔を指定する</summary>
		[Browsable(true)]
		[Category("配置")]
		[Description("文字間隔を指定する")]
		[DefaultValue(CHARACTER_GAP)]
		public float CharGap
		{
			get
			{
				return _charGap;
			}
			set
			{
				_charGap = value;

				// Propagated to every existing line before repainting.
				for (int i = 0; i < _page.Count; i++)
				{
					_page[i].CharGap = _charGap;
				}

				Invalidate();
			}
		}

		/// <summary>横のスクロールバーのプロパティ</summary>
		internal HScrollBar myHScrollBar
		{
			get
			{
				return this.hScrollBar1;
			}
		}

		/// <summary>現在選択しているTextLineのインデックス</summary>

		[DefaultValue(-1)]
		public int SelectedIndex { get; set; }

		/// <summary>現在選択している文章</summary>
		public string SelectedItem
		{
			get
			{
				// Null when nothing is selected or the index is out of range.
				if (SelectedIndex < 0 || _page.Count <= SelectedIndex)
					return null;

				return _page[SelectedIndex].Text;
			}
		}

		/// <summary>選択している行の色</summary>
		public Color ActiveLineColor { get; set; }

		/// <summary>現在のページが持つ行数</summary>
		public int Count
		{
			get
			{
				return _page.Count;
			}
		}

		// TextModeにするとキー入力を受け入れるようになる

		/// <summary>表示タイプ</summary>
		[Browsable(true)]
		[Category("表示")]
		[Description("コントロールのタイプ")]
		[DefaultValue(TextMode.TextMode)]
		public TextMode TextMode { get; set; }

		/// <summary>キャレット</summary>
		internal Caret Caret
		{
			get
			{
				return _caret;
			}
		}

		/// <summary>文章の折り返し表示</summary>
		public bool WordWrap { get; set; }

		// アイテムのバッファ

		string[] _items = new string[] { };

		/// <summary>アイテム要素への値変更通知プロパティ</summary>
		public string[] Items
		{
			get
			{
				return _items;
			}

			set 
			{
				// Assigning reloads the page at once through GetItems, even when the same array is
				// assigned again.
				_items = value;
				GetItems();
			}
		}

		#endregion

		#region Scrolling

		/// <summary>縦のスクロールバーの配置</summary>
		void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
		{


			// Invoked both by the bar's Scroll event and directly by ShowLine.
			VScrollBar bar = (VScrollBar)sender;
			// スクロールされた位置を格納
			PointF p = ScrolledPosition;

			// 移動座標を計算する
			float maxHeight = ScrollType == ScrollType.JustFit ? _contentSize.Height - ClientAreaWithoutScrollbar.Height : _contentSize.Height;
			float newValue = e.NewValue;
			// The highest value a user can reach is Maximum - LargeChange + 1: with Maximum 100
			// and LargeChange 20 this gives 81, so NewValue 40 gives a percent of about 0.49 of
			// maxHeight.
			float max = vScrollBar1.Maximum - vScrollBar1.LargeChange + 1;
			float percent = newValue / max;

			// スクロールの誤差をNewValueで補正する
			if (percent < 0)
			{
				percent = 0;
				bar.Value = 0;
			}
			else if (percent > 1)
			{
				percent = 1;
				bar.Value = vScrollBar1.Maximum;  // TextBoxを参考にして変更
			}
			else if (percent == _oldPercent && e.NewValue == vScrollBar1.Maximum + 1 - vScrollBar1.LargeChange)
			{
				percent = 1;
				bar.Value = vScrollBar1.Maximum;
			}
			// 通常
			else
			{
				bar.Value = e.NewValue;
			}

			_oldPercent = percent;

			// The offset is negative, moving content up by the scrolled fraction of the scrollable
			// height.
			p.Y = -1 * (percent * maxHeight);
			ScrolledPosition = p;

			// スクロールが画面から消えてたら、隠す
			if (p.Y == 0)
			{
				// Back at the top with content that now fits, the bar is hidden.
				if (ClientAreaWithoutScrollbar.Height >= _contentSize.Height)
					HideScrollBar(bar, ScrollOrientation.VerticalScroll);
			}

			// 画面の色々を強制的に描画させる
			Invalidate();
		}

		/// <summary>コントロールがリサイズされたときの処理</summary>
		void UserControl1_Resize(object sender, EventArgs e)
		{
			// AutoSize controls size themselves in paint, so all bar handling is skipped.
			if (AutoSize == false)
			{
				// 現在のサイズを取得する
				SizeF _clientAreaWithoutScrollbar = new SizeF(ClientAreaWithoutScrollbar.Width, ClientAreaWithoutScrollbar.Height);

				float value = 0;

				// 縦のスクロールバー
				// もしクライアント領域に全てのアイテムが収まっていなかったら
				// VerticalスクロールにしてあるかBothスクロールにしてあったら
				if (ScrollBars == ScrollBars.Both || ScrollBars == ScrollBars.Vertical)
				{
					if (_contentSize.Height > ClientAreaWithoutScrollbar.Height)
					{
						if (vScrollBar1.Enabled == false)
						{
							ShowScrollBar(vScrollBar1, ScrollOrientation.VerticalScroll);
						}
						else
						{
							// 1.Thumbを算出する際に受け取る変数の調整を行う
							if (ScrollType == ScrollType.JustFit)
							{
								// The range tracks the row count from the last paint.
								vScrollBar1.Maximum = _totalLinesCount;

								// スクロールされていたら、スクロールバーの位置を適切な場所に移動しなければならない
								if (_pos.Y < 0)
								{
									// Rescales the current pixel offset onto the bar's range, then
									// clamps it. With Maximum 50, offset -200, content 1000 and
									// area 200, value = 50*200/800 = 12.5, and the bar is set to
									// 12.
									value = (vScrollBar1.Maximum * -_pos.Y) / (_contentSize.Height - _clientAreaWithoutScrollbar.Height);

									if (value >= vScrollBar1.Minimum && value <= vScrollBar1.Maximum)
									{
										vScrollBar1.Value = (int)value;
									}
									else if (value < vScrollBar1.Minimum)
									{
										vScrollBar1.Value = vScrollBar1.Minimum;
									}
									else if (value > vScrollBar1.Maximum)
									{
										vScrollBar1.Value = vScrollBar1.Maximum;
									}
								}
								else
								{
									// A zero or positive offset is normalised to zero.
									_pos.Y = 0;
								}
							}
						}
					}
					else
					{
						// TextModeのスクロールバーはInvisibleにならないとダメだった
						if (ScrollType == ScrollType.ControlSize)
						{
							// ControlSize keeps a scrolled bar visible and hides it only once it
							// is back at 0.
							if (vScrollBar1.Value == 0)
							{
								HideScrollBar(vScrollBar1, ScrollOrientation.VerticalScroll);
							}
						}
						else
						{
							HideScrollBar(vScrollBar1, ScrollOrientation.VerticalScroll);
						}
					}
				}

				// 横にはみ出たアイテムが収まったら不要なスクロールバーを隠す
				if (ScrollBars == ScrollBars.Both || ScrollBars == ScrollBars.Horizontal)
				{
					if (_contentSize.Width > ClientAreaWithoutScrollbar.Width)
					{
						if (hScrollBar1.Enabled == false)
						{
							if (WordWrap == false)
							{
								ShowScrollBar(hScrollBar1, ScrollOrientation.HorizontalScroll);
							}
						}
						else
						{
							// JustFitの場合は左右へのスクロール位置を算出して補正している
							if (ScrollType == ScrollType.JustFit)
							{
								if (_pos.X < 0)
								{
									// The horizontal offset is rescaled on the bar's range, then
									// clamped to the bar's limits.
									value = (hScrollBar1.Maximum * -_pos.X) / (_contentSize.Width - _clientAreaWithoutScrollbar.Width);

									if (value >= hScrollBar1.Minimum && value <= hScrollBar1.Maximum)
									{
										hScrollBar1.Value = (int)value;
									}
									else if (value < hScrollBar1.Minimum)
									{
										hScrollBar1.Value = hScrollBar1.Minimum;
									}
									else if (value > hScrollBar1.Maximum)
									{
										hScrollBar1.Value = hScrollBar1.Maximum;
									}
								}
								else
								{
									_pos.X = 0;
								}
							}
						}
					}
					else
					{
						// TextModeのスクロールバーはInvisibleにならないとダメだった
						if (ScrollType == ScrollType.ControlSize)
						{
							if (hScrollBar1.Value == 0)
							{
								HideScrollBar(hScrollBar1, ScrollOrientation.HorizontalScroll);
							}
						}
						else
						{
							HideScrollBar(hScrollBar1, ScrollOrientation.HorizontalScroll);
						}
					}
				}
				// 新しいサイズを取得
				_oldSize = _clientAreaWithoutScrollbar;

				// 縦にスクロールバーがある場合は、表示できる行数に合わせる
				if(vScrollBar1.Visible)
					vScrollBar1.LargeChange = (int)ClientAreaWithoutScrollbar.Height / Font.Height;

				// 再描画
				Invalidate();
			}
		}

		/// <summary>横のスクロールバーの配置</summary>
		void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
		{
			// The result is clamped to 0..1, but bar.Value takes the raw NewValue before that.
			HScrollBar bar = (HScrollBar)sender;

			// 移動位置
			PointF p = ScrolledPosition;

			float newValue = e.NewValue;

			//　両端補正
			float max = bar.Maximum - 9;     // -width_scroll

			// Chosen the same way as the vertical maxHeight: JustFit scrolls only the overflow
			// width.
			float maxwidth = ScrollType == ScrollType.JustFit ? _contentSize.Width - ClientAreaWithoutScrollbar.Width : _contentSize.Width;

			// NewValueを更新する
			bar.Value = e.NewValue;
			float percent = newValue / max;

			// 端の処理
			if (percent < 0)
			{
				percent = 0;
			}
			else if (percent > 1)
			{
				percent = 1;
			}

			// 計算式
			p.X = -1 * percent * maxwidth;
			ScrolledPosition = p;

			// スクロールが画面から消えてたら、隠す
			if (p.X == 0)
			{
				if (ClientAreaWithoutScrollbar.Width >= _contentSize.Width)
					HideScrollBar(bar, ScrollOrientation.HorizontalScroll);
			}


			// 画面の色々を強制的に描画させる
			Invalidate();
		}

		#endregion

		#region scrollbar
		/// <summary>スクロールバー表示</summary>
		/// <param name="scrollbar">表示するスクロールバー</param>
		/// <param name="direction">縦方向か横方向か</param>
		// 表示されてなかったら位置を0にしてから表示する
		void ShowScrollBar(ScrollBar scrollbar, ScrollOrientation direction)
		{
			// Showing a bar always resets it and its offset, so the content jumps back to the top
			// or left edge.
			scrollbar.Value = scrollbar.Minimum;
			scrollbar.Enabled = true;
			scrollbar.Visible = true;

			if (direction == ScrollOrientation.HorizontalScroll)
			{
				_pos.X = 0;
				// The horizontal range is the content width in font-height units: 600 px at a 12
				// px font gives Maximum 50.
				scrollbar.Maximum = (int)_contentSize.Width / Font.Height;
			}
			else
			{
				_pos.Y = 0;
				// The vertical range is in rows, matching the row-based values that ShowLine and
				// Resize compute.
				scrollbar.Maximum = _totalLinesCount;
				scrollbar.LargeChange = (int)ClientAreaWithoutScrollbar.Height / Font.Height;
			}
		}

		/// <summary>スクロール状態を初期化して、スクロールバーを非表示にする</summary>
		/// <param name="scrollbar">表示をやめるスクロールバー</param>
		/// <param name="direction">横向きか縦向きか</param>
		private void HideScrollBar(ScrollBar scrollbar, ScrollOrientation direction)
		{
			// Hiding resets that axis's offset to zero as well, so content that fits is drawn from
			// the edge.
			scrollbar.Value = scrollbar.Minimum;
			scrollbar.Visible = false;
			scrollbar.Enabled = false;

			if (direction == ScrollOrientation.HorizontalScroll)
				_pos.X = 0;
			else
				_pos.Y = 0;

		}
		#endregion



		/// <summary>コントールがロードされた時に実行される</summary>
		private void UserControl1_Load(object sender, System.EventArgs e)
		{
			// サイズを保存しておく
			if (DesignMode == false)
				_oldSize = new SizeF(ClientAreaWithoutScrollbar.Width, ClientAreaWithoutScrollbar.Height);

			// プロパティGridで設定されたアイテムを反映する
			if (Items.Length != 0)
				GetItems();

			// TextModeに設定してあったらキャレット作成
			if (DesignMode == false && TextMode == TextMode.TextMode)
			{
				// The caret, a 1-pixel-wide bar one font height tall, is made only at runtime in
				// TextMode; the key and focus handlers depend on it.
				_caret = new Caret(this);
				Caret.Size = new Size(1, Font.Height);
				_haveCaret = true;
			}
		}

		/// <summary>デザイナ上で追加したコントロールを管理する変数</summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>クリックイベントハンドラ</summary>
		private void CustomLabel_Click(object sender, EventArgs e)
		{
			if (TextMode == TextMode.TextMode)
			{
				// Every line's selection is recomputed from the click position.
				SelectedIndex = -1;

				Point _point = PointToClient(Cursor.Position);
				for (int i = 0; i < _page.Count; i++)
				{
					// Hit test on a line's full wrapped height: a line at Y 28 with a 12 px font,
					// gap 2 and 2 rows covers 28 up to 56.
					if (_page[i].Y <= _point.Y && _page[i].Y + (Font.Height + LineGap) * _page[i].ContinueLines > _point.Y)
					{
						_page[i].Selected = true;
						SelectedIndex = i;
					}
					else
					{
						_page[i].Selected = false;
					}
				}

				// ラベルの無い場所をクリックしたときは最終行を選択する
				if (SelectedIndex == -1 && _page.Count > 0)
				{
					SelectedIndex = _page.Count - 1;

					_page[SelectedIndex].Selected = true;
				}

				// 左右のTextBoxの同期を取るための処理
				var rowTable = Tag as Dictionary<int, int>;

				Form1 ownerForm = OwnerForm;

				// A view without an OwnerForm stands alone and has no other view to follow.
				// 左側
				if (ownerForm != null && this == ownerForm.CustomLabels[0])
				{
					// 両方選択状態の行も解除
					for (int i = 0; i < ownerForm.CustomLabels[1]._page.Count;++i)
					{
						ownerForm.CustomLabels[1]._page[i].Selected = false;
					}

					// The finally block repaints the other view whether or not a match was found.
					try
					{
						int nextRow;
						if(rowTable.TryGetValue(SelectedIndex, out nextRow) && ownerForm.CustomLabels[1]._page.Count > nextRow)
						{
							ownerForm.CustomLabels[1]._page[rowTable[SelectedIndex]].Selected = true;
							ownerForm.CustomLabels[1].ShowLine(rowTable[SelectedIndex]);
						}
					}
					catch (KeyNotFoundException)
					{
					}
					finally
					{
						ownerForm.CustomLabels[1].Invalidate();
					}
				}
				// 右側
				else if (ownerForm != null)
				{
					// 左右両方を選択状態にする行は全てオフにする
					for (int i = 0; i < ownerForm.CustomLabels[0]._page.Count; ++i)
					{
						ownerForm.CustomLabels[0]._page[i].Selected = false;
					}

					// Mirror of the branch above, with the roles of the two views swapped.
					try
					{
						int nextRow;

						if (rowTable.TryGetValue(SelectedIndex, out nextRow) && ownerForm.CustomLabels[0]._page.Count > nextRow)
						{
							ownerForm.CustomLabels[0]._page[rowTable[SelectedIndex]].Selected = true;
							ownerForm.CustomLabels[0].ShowLine(rowTable[SelectedIndex]);
						}
					}
					catch (KeyNotFoundException)
					{
					}
					finally
					{
						ownerForm.CustomLabels[0].Invalidate();
					}
				}

				// キャレット
				if (TextMode == TextMode.TextMode && SelectedIndex >= 0)
				{
					// A temporary Graphics lets the line place the caret at the clicked X; it is
					// disposed right away.
					Graphics g = CreateGraphics();
					_page[SelectedIndex].CalculateCaret(g, _point.X);
					g.Dispose();
				}

				// ラベルの変更通知
				Invalidate();
			}
		}

		/// <summary>キー押下イベントハンドラ</summary>
		private void CustomLabel_KeyDown(object sender, KeyEventArgs e)
		{
		}

		/// <summary>キー押下イベントハンドラ</summary>
		private void CustomLabel_KeyPress(object sender, KeyPressEventArgs e)
		{
		}

		private void CustomLabel_KeyUp(object sender, KeyEventArgs e)
		{
		}

		/// <summary>プレビューキー押下イベントハンドラ</summary>
		private void CustomLabel_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (TextMode != TextMode.TextMode)
				return;

			// Arrow keys act only with a visible caret and a selected line.
			if (Caret.Visibility && SelectedIndex >= 0)
			{
				_keysBuff = e.KeyCode;

				// LEFT
				if (_keysBuff == Keys.Left)
				{
					// Left moves one step within the line; at position 0 it goes to the end of the
					// previous line.
					if (_page[SelectedIndex].SelectionStart > 0)
					{
						_page[SelectedIndex].SelectionStart--;
					}
					else
					{
						if (SelectedIndex > 0)
						{
							_page[SelectedIndex].Selected = false;
							SelectedIndex--;
							_page[SelectedIndex].Selected = true;
							_page[SelectedIndex].SelectionStart = _page[SelectedIndex].Count;
						}
					}

					// ページを新たに描画するために
					Invalidate();

					return;
				}

				// RIGHT
				if (_keysBuff == Keys.Right)
				{
					// Right moves one step until the line's Count; at the end it goes to the start
					// of the next line.
					if (_page[SelectedIndex].Count > _page[SelectedIndex].SelectionStart)
					{
						_page[SelectedIndex].SelectionStart++;
					}
					else
					{
						if (SelectedIndex < _page.Count - 1)
						{
							_page[SelectedIndex].Selected = false;
							SelectedIndex++;
							_page[SelectedIndex].Selected = true;
							_page[SelectedIndex].SelectionStart = 0;
						}
					}

					//  ページを新たに描画するために
					Invalidate();

					return;
				}

				// UP
				if (_keysBuff == Keys.Up)
				{
					// 一つ上の行が存在したら
					if (SelectedIndex > 0)
					{
						// The column is clamped to the shorter line: column 10 moving onto a line
						// with Count 4 lands at 4.
						if (_page[SelectedIndex].SelectionStart > _page[SelectedIndex - 1].Count)
						{
							_page[SelectedIndex - 1].SelectionStart = _page[SelectedIndex - 1].Count;
							_page[SelectedIndex - 1].SelectionLength = 0;
						}
						else
						{
							_page[SelectedIndex - 1].SelectionStart = _page[SelectedIndex].SelectionStart;
							_page[SelectedIndex - 1].SelectionLength = 0;
						}

						_page[SelectedIndex].Selected = false;
						SelectedIndex--;
						_page[SelectedIndex].Selected = true;
					}
					else
					{
						// 最上位なら移動しない
						SelectedIndex = 0;
						_page[SelectedIndex].SelectionStart = 0;
					}

					// ページを新たに描画するために
					Invalidate();

					return;

				} // up end

				// DOWN
				if (_keysBuff == Keys.Down)
				{
					// 一つ下の行が存在したら
					if (SelectedIndex < _page.Count - 1)
					{
						// Same clamping as Up, applied to the next line.
						if (_page[SelectedIndex].SelectionStart > _page[SelectedIndex + 1].Count)
						{
							_page[SelectedIndex + 1].SelectionStart = _page[SelectedIndex + 1].Count;
							_page[SelectedIndex + 1].SelectionLength = 0;
						}
						else
						{
							_page[SelectedIndex + 1].SelectionStart = _page[SelectedIndex].SelectionStart;
							_page[SelectedIndex + 1].SelectionLength = 0;
						}

						_page[SelectedIndex].Selected = false;
						SelectedIndex++;

						_page[SelectedIndex].Selected = true;

					}
					else
					{
						// On the last line, Down moves the caret to the end of that line.
						_page[SelectedIndex].SelectionStart = _page[SelectedIndex].Count;
					}

					Invalidate();
				} // down end
			}
		}

		/// <summary>方向キー押下を監視する</summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Returning true marks PageUp, PageDown and the arrow keys as handled, so they do not
			// move focus to another control; the arrows themselves are acted on in PreviewKeyDown.
			switch (keyData)
			{
				case Keys.Prior:
				case Keys.Next:

				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					return true;

				default:
					return base.ProcessDialogKey(keyData);
			}

		}



		/// <summary>オートサイズが変更された際の処理</summary>
		private void CustomLabel_AutoSizeChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		/// <summary>オブジェクトを破棄する</summary>
		protected override void Dispose(bool disposing)
		{
			// キャレットを破棄する
			if (_haveCaret)
			{
				// Only a caret created in Load is destroyed.
				Caret.DestroyCaret();
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナによって生成されたコード

		/// <summary>デザイナのサポートに必要なメソッドで、
		/// コード エディタの内容で変更しないでください。</summary>
		private void InitializeComponent()
		{
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.SuspendLayout();
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Dock = System.Windows.Forms.DockStyle.Right;
			this.vScrollBar1.Location = new System.Drawing.Point(208, 0);
			this.vScrollBar1.Name = "vScrollBar1";
			this.vScrollBar1.Size = new System.Drawing.Size(17, 34);
			this.vScrollBar1.TabIndex = 1;
			this.vScrollBar1.Visible = false;
			this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
			// 
			// hScrollBar1
			// 
			this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.hScrollBar1.Location = new System.Drawing.Point(0, 17);
			this.hScrollBar1.Name = "hScrollBar1";
			this.hScrollBar1.Size = new System.Drawing.Size(208, 17);
			this.hScrollBar1.TabIndex = 2;
			this.hScrollBar1.Visible = false;
			this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
			// 
			// CustomLabel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Controls.Add(this.hScrollBar1);
			this.Controls.Add(this.vScrollBar1);
			this.DoubleBuffered = true;
			this.Name = "CustomLabel";
			this.Size = new System.Drawing.Size(225, 34);
			this.AutoSizeChanged += new System.EventHandler(this.CustomLabel_AutoSizeChanged);
			this.Load += new System.EventHandler(this.UserControl1_Load);
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.CustomLabel_PreviewKeyDown);
			this.Click += new System.EventHandler(this.CustomLabel_Click);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CustomLabel_KeyUp);
			this.Resize += new System.EventHandler(this.UserControl1_Resize);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CustomLabel_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CustomLabel_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion

		
	}
}
