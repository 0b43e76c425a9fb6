namespace HiLabel
{
	/// <summary>スクロールの許容範囲</summary>
	public enum ScrollType
	{
		/// <summary>最後の行が下端に来るところまでスクロールする</summary>
		JustFit,
		/// <summary>内容の大きさ全体をスクロールする</summary>
		ControlSize
	}
}
