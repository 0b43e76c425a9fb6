/*
 * Setting Position, Size or Visibility does not repaint the owner, so a change appears only at the
 * owner's next Paint. DestroyCaret detaches the handler, and after that the caret never draws
 * again.
 */
using System.Drawing;
using System.Windows.Forms;

namespace HiLabel
{
	/// <summary>
	/// テキストのキャレット。
	/// Win32のキャレットAPIを使わず、Visibilityがtrueの間、オーナーの描画の最後に
	/// Positionの位置へSizeの大きさの縦棒を描く。
	/// </summary>
	public class Caret
	{
		Control _owner;

		/// <summary>コンストラクタ</summary>
		/// <param name="owner">キャレットを描画するコントロール</param>
		public Caret(Control owner)
		{
			_owner = owner;
			// オーナーの描画ハンドラより後に登録されるので、行の描画で決まった位置に描く
			_owner.Paint += new PaintEventHandler(Owner_Paint);
		}

		/// <summary>キャレットの大きさ</summary>
		public Size Size { get; set; }

		/// <summary>キャレットの位置（オーナーのクライアント座標）</summary>
		public Point Position { get; set; }

		/// <summary>キャレットを表示するかどうか</summary>
		public bool Visibility { get; set; }

		void Owner_Paint(object sender, PaintEventArgs e)
		{
			// A zero Size makes an empty rectangle, so nothing is drawn even while visible.
			if (Visibility)
				e.Graphics.FillRectangle(Brushes.Black, new Rectangle(Position, Size));
		}

		/// <summary>キャレットを破棄する</summary>
		public void DestroyCaret()
		{
			Visibility = false;
			// A new delegate for the same instance and method compares equal, so this removes the
			// handler added in the constructor.
			_owner.Paint -= new PaintEventHandler(Owner_Paint);
		}

		/// <summary>オブジェクトを破棄する</summary>
		public void Dispose()
		{
			DestroyCaret();
		}
	}
}
