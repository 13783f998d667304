/*
 * Orders ListView rows by the text of one column, as text, integer or date, ascending or
 * descending. ListView calls Compare for each pair of items while this comparer is its
 * ListViewItemSorter; FileList sets Column on each header click and then calls Sort. ColumnModes,
 * when it is long enough, picks the mode for the current column and overwrites Mode, which columns
 * beyond the array then reuse.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Excel2FLD
{
	class Funcs
	{
		/// <summary>
		/// List View Control I/F
		/// </summary>
		public class ListViewItemComparer : System.Collections.IComparer
		{
			//比較するコラム番号を得る
			private int _column;
			public int Column
			{
				get
				{
					return _column;
				}
				set
				{
					// Assigning the current column again flips Ascending and Descending; None is
					// left as it is.
					if (_column == value)
					{
						//ソート方法をスワップする
						if (this._order == SortOrder.Ascending)
						{
							this._order = SortOrder.Descending;
						}
						else if (this._order == SortOrder.Descending)
						{
							this._order = SortOrder.Ascending;
						}
					}
					_column = value;
				}
			}

			//比較する方法(昇順/降順)を取得する
			private SortOrder _order;
			public SortOrder Order
			{
				get
				{
					return this._order;
				}
				set
				{
					this._order = value;
				}
			}

			//比較方法(文字列/数値/日付)を取得する
			private ComparerMode _mode;
			public ComparerMode Mode
			{
				get
				{
					return this._mode;
				}
				set
				{
					this._mode = value;
				}
			}

			//比較方法(文字列/数値/日付)のArrayを取得する
			private ComparerMode[] _columnModes;
			public ComparerMode[] ColumnModes
			{
				set
				{
					this._columnModes = value;
				}
			}

			//比較方法 次に挙げる CompareMode 列挙型のいずれかの値
			public enum ComparerMode { String, Integer, DateTime };


			//コンストラクタ
			public ListViewItemComparer(int col, SortOrder ord, ComparerMode cmod)
			{
				_column = col;
				_order = ord;
				_mode = cmod;
			}

			//コンストラクタ
			//デフォルトは文字列/昇順/0ケ目でソート
			public ListViewItemComparer()
			{
				this._column = 0;
				this._order = SortOrder.Ascending;
				this._mode = ComparerMode.String;
			}


			//PUBLIC
			///<summary>２つの要素を比較して並び順を調べます。.NET Frame Workが実行することを想定しています。通常は直接実行することはありません。</summary>
			///<remarks>
			///xがyより小さい場合はMinus値を返します。
			///xとyが等しい場合はZero値を返します。
			///xがyより大きい場合はPlus値を返します。
			///</remarks>
			public int Compare(object x, object y)
			{
				int comparisonResult = 0;

				//並べ替えるコラムのテキストを抽出する
				ListViewItem listViewItemX = (ListViewItem)x;
				ListViewItem listViewItemY = (ListViewItem)y;

				//コラムごとの比較方法の設定があるなら、それを使う
				if ((this._columnModes != null) && (this._columnModes.Length > this._column))
				{
					// The chosen mode is stored into _mode. A column past the end of the array
					// therefore compares with whatever mode was used last: with a one-element
					// array, column 2 sorted after column 0 uses element 0.
					this._mode = this._columnModes[this._column];
				}

				switch (this._mode)
				{
					case ComparerMode.String:
						comparisonResult = String.Compare(
							 listViewItemX.SubItems[this._column].Text,
							 listViewItemY.SubItems[this._column].Text);
						break;
					case ComparerMode.Integer:
						// int.Parse throws FormatException on text that is not a whole number.
						comparisonResult =
							 int.Parse(listViewItemX.SubItems[this._column].Text)
							 - int.Parse(listViewItemY.SubItems[this._column].Text);
						break;
					case ComparerMode.DateTime:
						// DateTime.Parse reads the text using the current culture's formats.
						comparisonResult =
							 DateTime.Compare(DateTime.Parse(listViewItemX.SubItems[this._column].Text),
											  DateTime.Parse(listViewItemY.SubItems[this._column].Text));
						break;
				}

				//並び順が降順なら結果を反転する
				if (this._order == SortOrder.Descending)
				{
					comparisonResult = -comparisonResult;
				}
				else if (this._order == SortOrder.None)
				{
					// None makes every pair compare as equal.
					comparisonResult = 0;
				}

				return comparisonResult;
			}
		}
	}
}
