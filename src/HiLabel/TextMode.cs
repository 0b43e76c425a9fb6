namespace HiLabel
{
	/// <summary>表示タイプ</summary>
	public enum TextMode
	{
		/// <summary>キー入力とキャレットを持つテキスト表示</summary>
		TextMode,
		/// <summary>行単位で選択するリスト表示</summary>
		ListMode
	}
}
