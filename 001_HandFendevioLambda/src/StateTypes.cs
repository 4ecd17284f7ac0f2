/*
 * Defines the flag set of row and column edit operations, the new or saved status of a data file,
 * and the argument objects passed with cell-move and calculation events.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    // 行・列の編集操作の可否。各値の名前はメニューのツールキーと同じ（ToString() がそのままキーになる）。
    [Flags]
    public enum RowEditState
    {
        None = 0,
        /// <summary>
        /// Each value is its own bit, so permissions combine with |. A single flag's ToString gives
        /// its name as the tool key, while a combination gives the names joined by commas.
        /// </summary>
        行の編集 = 1,
        行の挿入 = 2,
        行の削除 = 4,
        行のコピー = 8,
        行の貼付け = 16,
        上へ移動 = 32,
        下へ移動 = 64,
        列の編集 = 128,
        列の挿入 = 256,
        列の削除 = 512,
        列のコピー = 1024,
        列の貼付け = 2048,
        左へ移動 = 4096,
        右へ移動 = 8192,
    }

    // データファイルの状態（項目 X_STATUS に文字列で入る）。New: 新規作成後未保存、Saved: 一度でも保存した。
    public enum DataStatusType
    {
        New,
        Saved,
    }

    // セル移動（Tab / Enter / 矢印）のイベントパラメータ。Handled を立てると既定の移動をしない。
    public class MoveEventArgs : EventArgs
    {
        public string FNo { get; private set; }
        public KeyEventArgs KeyEventArgs { get; private set; }
        public int RowNum { get; private set; }
        /// <summary>
        /// This is the only member a handler can change; the others are fixed when the event is
        /// raised.
        /// </summary>
        public bool Handled { get; set; }

        public MoveEventArgs(string fno_, KeyEventArgs keyEventArgs_, int rowNum_)
        {
            FNo = fno_;
            KeyEventArgs = keyEventArgs_;
            RowNum = rowNum_;
        }
    }

    // 計算イベントのパラメータ。FNo: 変更された項目名（全体計算では空）、Row: 明細行の変更ならその行、
    // IsAll: 全計算（DataManager.AllCalculate）。
    public class CalcEventArgs : EventArgs
    {
        public string FNo { get; private set; }
        public DataRow Row { get; private set; }
        public int RowNum { get; private set; }
        public bool IsAll { get; private set; }

        public CalcEventArgs(string fno_, DataRow row_, int rowNum_, bool isAll_)
        {
            FNo = fno_;
            Row = row_;
            RowNum = rowNum_;
            IsAll = isAll_;
        }

        /// <summary>
        /// Shorthand for a change to a single item: no row, RowNum -1, and not a full calculation.
        /// </summary>
        public CalcEventArgs(string fno_) : this(fno_, null, -1, false)
        {
        }
    }
}
