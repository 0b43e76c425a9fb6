/*
 * Carries one unit of a comparison: its text, its line number, and match flags, block numbering
 * and four links to other units, all of which callers set; the class itself holds no logic.
 */
namespace CompareFile
{
    /// <summary>
    /// 比較する一行（バイナリ比較では1バイト）
    /// </summary>
    class Line
    {
        /// <summary>
        /// Only the data and the number are set here, so every flag starts false, every count zero
        /// and every link null until assigned.
        /// </summary>
        public Line(string data, int lineNumber)
        {
            Data = data;
            LineNumber = lineNumber;
        }

        /// <summary>行の内容</summary>
        public string Data { get; set; }

        /// <summary>行番号（SetPrepの後はリストのインデックス）</summary>
        public int LineNumber { get; set; }

        /// <summary>一致ブロックに含まれるか</summary>
        public bool Match { get; set; }

        /// <summary>最初の比較で調べ済みか</summary>
        public bool Compared { get; set; }

        /// <summary>後ファイルにだけある行か</summary>
        public bool Added { get; set; }

        /// <summary>元ファイルにだけある行か</summary>
        public bool Deleted { get; set; }

        /// <summary>一致ブロックの番号</summary>
        public int MatchNumber { get; set; }

        /// <summary>一致ブロックの長さ（ブロックの先頭行だけが持つ）</summary>
        public int MatchLength { get; set; }

        /// <summary>前の行</summary>
        public Line PrevLine { get; set; }

        /// <summary>次の行</summary>
        public Line NextLine { get; set; }

        /// <summary>同じ内容の前の行</summary>
        public Line PrevData { get; set; }

        /// <summary>同じ内容の次の行</summary>
        public Line NextData { get; set; }
    }
}
