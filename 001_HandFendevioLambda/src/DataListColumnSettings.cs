/*
 * Holds the column settings of a data list in a component the designer can edit: each
 * DataListColumnSetting has a header, a display format and a width, and DataListColumnSettings
 * exposes a list of them that the designer serializes by content.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// 一覧（データリスト）の列の設定。Format は項目名を &lt;項目名;書式&gt; で埋め込んだ表示書式。
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DataListColumnSetting
    {
        public string HeaderText { get; set; }
        public string Format { get; set; }
        public int Width { get; set; }

        public DataListColumnSetting(string headerText_, string format_, int width_)
        {
            HeaderText = headerText_;
            Format = format_;
            Width = width_;
        }

        /// <summary>
        /// Returns the header so property grids and collection editors show it as the item's
        /// caption.
        /// </summary>
        public override string ToString()
        {
            return HeaderText;
        }
    }

    /// <summary>
    /// データリストの列設定を持つコンポーネント。デザイナーの動詞で設定ダイアログを開く。
    /// </summary>
    [Designer(typeof(DataListColumnSettingsDesigner))]
    public class DataListColumnSettings : Component
    {
        /// <summary>
        /// The list instance is readonly; with Content serialization the designer fills this same
        /// list rather than assigning a new one.
        /// </summary>
        private readonly List<DataListColumnSetting> columns = new List<DataListColumnSetting>();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<DataListColumnSetting> Columns
        {
            get { return columns; }
        }
    }
}
