using System;

namespace Excel2FLD
{
	static class Extension
	{
		#region Int型拡張メソッド

		// -----------------------------------------
		// ☆Int型拡張メソッド
		//  引数のアルファベットを元に
		//  Excelの列番号⇔アルファベットを作ります。
		//  A～Zまで26文字で1は"A"、26は"Z"、
		//  27以上は連続して"AA"、"AB"となります	
		// -----------------------------------------

		/// <summary>
		/// 渡された数値をアルファベットに変換して返す
		/// </summary>
		/// <param name="self">Int値渡し</param>
		/// <returns>返されたアルファベットのString</returns>
		public static String ToAlphabet(this int self)
		{
			// Zero or a negative number returns an empty string.
			if (self <= 0)
				return "";

			int rem = self % 26;
			// This is base 26 with no zero digit, so a remainder of 0 becomes 26, "Z". For
			// example, 52 gives "Z", then (52-26)/26 = 1 gives "A", so the result is "AZ".
			rem = (rem == 0 ? 26 : rem);

			// 文字を取得
			String retVal = ((Char)(rem + 64)).ToString(); // A～Zに変換

			if (self == rem)
				return retVal;

			// 再起処理
			return ((self - rem) / 26) // 除算
				.ToAlphabet() + retVal; // 剰余
		}
		#endregion
	}
}
