/*
 * Switches the form's toolbar tools and context-menu entries between command sets chosen by a
 * single integer mode. MenuEnableControl first looks up three entries of contextMenuStrip1 by key.
 * A switch on Type_ then writes Enabled, Caption and Text values to tools in Toolbars.Tools and to
 * those menu entries, and several cases consult _dataManager.IsReadOnly before enabling commands.
 * After the switch, CHANGE_ToolTipText runs whichever case matched, so tooltips are refreshed
 * against the state just written. A case writes only the controls it names, so anything it skips
 * keeps the state left by the previous call.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Hand.Fendevio.Lambda;
using System.Management;

namespace Hand.Fendevio.Sozok26
{
    public partial class FormMain : FormMainBase
    {
        /// <summary>
        /// メニューのコントロール
        /// </summary>
        public void MenuEnableControl(int Type_)
        {
            // The ToolStripItemCollection string indexer yields null when no entry has the key,
            // and the as cast yields null when the entry is not a ToolStripMenuItem. In both cases
            // the first member access on the variable below throws NullReferenceException.
            // DropDownItems[0] is written together with the T/Mデータ受入 toolbar pair and
            // DropDownItems[1] together with the T/Mテキスト出力 pair, with matching Enabled values in
            // every case. The drop-down therefore needs at least two entries in that order.
            ToolStripMenuItem ToolStripMenuItem_Data加工 = contextMenuStrip1.Items["Toolデータ処理"] as ToolStripMenuItem;
            // Its child entries are reached through MenuStrip_最初, MenuStrip_前へ, MenuStrip_次へ,
            // MenuStrip_最後 and MenuStrip_一覧. Each case that writes them also writes the toolbar
            // tools with the same suffixes (T/M最初, 前へ, 次へ, 最後 and データ一覧) to the same value.
            ToolStripMenuItem ToolStripMenuItem_検索 = contextMenuStrip1.Items["Toolデータ選択"] as ToolStripMenuItem;
            // An entry with no children handled here. It is the one control written by each case
            // from -2 to 13, and case 11 writes nothing else.
            ToolStripMenuItem ToolStripMenuItem_リスト印刷 = contextMenuStrip1.Items["財産リスト"] as ToolStripMenuItem;

            // Type_ picks a whole mode. A value outside -2 to 13 matches no case, so no control
            // changes and only the tooltip refresh runs. Most toolbar tools come as a T and an M
            // pair with the same suffix, and each case gives both members of a pair the same
            // value. Mデータ処理 and Mデータ選択 have no T partner.
            switch (Type_)
            {
                // Case -2 disables every control this method handles. Unlike -1, it writes no
                // Caption or Text, so a label from an earlier mode stays on the disabled tools and
                // entries. For example, "相続税の総額(&X)" from case 5 stays on the T/Mテキスト出力 pair.
                case -2:
                    /// Toolbar
                    Toolbars.Tools["Mデータ処理"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = false;
                    // The children are disabled along with the parent. A disabled parent already
                    // blocks its drop-down, but the child flags persist, so they stay off until a
                    // later case writes them again.
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = false;
                    /// Toolbar
                    Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = false;
                    // No case in this method sets Mデータ選択 or the T/M最初, 前へ, 次へ and 最後 pairs to
                    // true. Cases 2, 7, 9, 11 and 12 leave them unchanged, so they keep whatever
                    // state they had before the call.
                    Toolbars.Tools["T最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["T前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = false;
                    // These four entries are written only with false. Cases 2, 7, 9 and 12 enable
                    // the 検索 parent and only its 一覧 entry, so when the drop-down opens in those
                    // modes, 最初, 前へ, 次へ and 最後 keep their earlier values.
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最初].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_前へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_次へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最後].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = false;
                    // リスト印刷 is disabled only by cases -2, -1 and 1; each other case from 0 to 13
                    // enables it.
                    ToolStripMenuItem_リスト印刷.Enabled = false;
                    break;

                // Case -1 disables the same controls as -2, but first restores the default toolbar
                // captions for the import and output pairs. It does not write
                // DropDownItems[0].Text or DropDownItems[1].Text, so the two context-menu entries
                // keep the label the last mode gave them while they are disabled. Case 0 behaves
                // the same way.
                case -1:
                    // Mデータ処理 is written only by cases -2, -1, 0 and 2, and only with false. The
                    // other cases leave it as it was before the call.
                    Toolbars.Tools["Mデータ処理"].SharedProps.Enabled = false;
                    // In every caption this method writes, the letter after & is T for the import
                    // pair and X for the output pair. The access key for each slot therefore stays
                    // put while its label changes from mode to mode.
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = false;
                    /// Toolbar
                    Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["T前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最初].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_前へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_次へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最後].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = false;
                    ToolStripMenuItem_リスト印刷.Enabled = false;
                    break;

                // Case 0 is case -1 plus one enabled entry, リスト印刷. It is the only control this
                // case turns on.
                case 0:
                    Toolbars.Tools["Mデータ処理"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = false;
                    // This case writes リスト印刷 before the navigation block, where other cases write
                    // it last. The order has no effect because each statement targets a different
                    // control.
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    /// Toolbar
                    Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["T前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最初].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_前へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_次へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最後].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = false;
                    break;

                // Case 1 enables the Data加工 parent and lets the import pair and DropDownItems[0]
                // follow !_dataManager.IsReadOnly. Output and navigation stay disabled, and unlike
                // cases 0 and 3, リスト印刷 is turned off. Worked example: with IsReadOnly true, both
                // entries become false, so the parent opens onto a drop-down with nothing
                // selectable.
                case 1:
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    // Import is usable only when _dataManager.IsReadOnly is false. Cases 3, 4, 7
                    // and 8 apply the same rule to this pair and to DropDownItems[0].
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    // Output stays disabled in the import-oriented modes 1, 3, 7 and 8 whatever
                    // IsReadOnly holds.
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = true;
                    // Writing Text here replaces any label that case 7 or 8 put on this entry.
                    // Cases -2, -1 and 0 skip this write.
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "データ受入(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = !_dataManager.IsReadOnly;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "テキスト出力(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = false;
                    /// Toolbar
                    Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["T前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最初].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_前へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_次へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最後].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = false;
                    ToolStripMenuItem_リスト印刷.Enabled = false;
                    break;

                // Case 2 turns the data-handling group off and opens only the list command: the
                // T/Mデータ一覧 pair, the 検索 parent, its 一覧 entry and リスト印刷. Mデータ処理 is disabled. The
                // other navigation pairs, Mデータ選択 and the remaining 検索 entries are not written, so
                // they keep their previous state.
                case 2:
                    Toolbars.Tools["Mデータ処理"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = false;
                    // Texts are reset to the defaults here even though both entries are disabled.
                    // A label from a mode such as 5 or 7 therefore does not linger on the greyed
                    // entries, as it does after cases -2, -1 and 0.
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "データ受入(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "テキスト出力(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = false;
                    /// Toolbar
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = true;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = true;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = true;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = true;
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;

                // Case 3 sets the same data-handling and navigation state as case 1, including the
                // read-only rule on import. The only difference is that リスト印刷 is enabled here.
                case 3:
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = true;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "データ受入(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = !_dataManager.IsReadOnly;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "テキスト出力(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = false;
                    /// Toolbar
                    Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["T前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最初].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_前へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_次へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最後].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = false;
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;

                // Case 4 is case 3 with output turned on. Import still needs IsReadOnly false, but
                // the T/Mテキスト出力 pair and DropDownItems[1] are enabled without that check. Example:
                // with IsReadOnly true, import is off and output is on, so the Data加工 drop-down
                // offers exactly one usable entry.
                case 4:
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    // Only cases 4, 5 and 9 enable the output pair without consulting IsReadOnly.
                    // Cases 6 and 13 make it depend on !IsReadOnly, case 11 does not touch it, and
                    // every remaining case disables it.
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = true;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = true;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = true;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "データ受入(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = !_dataManager.IsReadOnly;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "テキスト出力(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = true;
                    /// Toolbar
                    Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["T前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最初].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_前へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_次へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最後].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = false;
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;

                // Case 5 relabels the output slot "相続税の総額(&X)" and enables it unconditionally,
                // with import disabled. The tool keys and the menu index are the same ones case 4
                // uses for plain text output. In this method, only the caption and Text
                // distinguish the two commands.
                case 5:
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = false;
                    // Caption and Text are written separately for the toolbar pair and for
                    // DropDownItems[1]. Changing the label of a mode means updating all four
                    // strings in that case to keep the toolbar and context menu in step.
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "相続税の総額(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "相続税の総額(&X)";
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = true;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = true;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = true;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "データ受入(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "相続税の総額(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = true;
                    /// Toolbar
                    Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["T前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最初].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_前へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_次へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最後].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = false;
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;

                // Case 6 labels the output slot "認定承継会社(&X)" and, unlike case 5, ties it to
                // !_dataManager.IsReadOnly. Case 10 writes the same label and otherwise the same
                // state, but disables output outright. Example: with IsReadOnly false, case 6
                // yields an enabled command and case 10 a disabled one; with IsReadOnly true, both
                // yield a disabled one.
                case 6:
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "認定承継会社(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "認定承継会社(&X)";
                    // The output toolbar pair and DropDownItems[1] each read IsReadOnly
                    // separately, four reads in all. Together they give one shared rule: usable
                    // only while data is writable.
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = true;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "データ受入(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "認定承継会社(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = !_dataManager.IsReadOnly;
                    /// Toolbar
                    Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["T前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最初].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_前へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_次へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最後].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = false;
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;

                // Case 7 relabels the import slot "一の宅地選択(&T)", enables it only while IsReadOnly
                // is false, and keeps output off. For navigation it follows case 2, opening データ一覧
                // and 検索/一覧 while leaving the other navigation tools untouched.
                case 7:
                    // The label is written to both toolbar tools here and to DropDownItems[0].Text
                    // below. Case 8, or any case from 1 to 13 other than 11, puts a different
                    // label back on this slot.
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "一の宅地選択(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "一の宅地選択(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = true;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "一の宅地選択(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = !_dataManager.IsReadOnly;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "テキスト出力(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = false;
                    /// Toolbar
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = true;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = true;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = true;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = true;
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;

                // Case 8 relabels the import slot "特例農地選択(&T)" and applies the same read-only rule
                // as case 7. Unlike case 7, it disables every navigation tool, including データ一覧,
                // instead of opening the list.
                case 8:
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "特例農地選択(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "特例農地選択(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "テキスト出力(&X)";
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = true;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "特例農地選択(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = !_dataManager.IsReadOnly;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "テキスト出力(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = false;
                    /// Toolbar
                    Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["T前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最初].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_前へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_次へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最後].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = false;
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;

                // Case 9 labels the output slot "（C1）判定(&X)", enables it with no read-only check,
                // disables import, and opens the list command as case 2 does. Case 12 uses the
                // same label and list state but disables the output command.
                case 9:
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = false;
                    // The full-width parentheses and "C1" are copied verbatim into the captions
                    // and Text. Matching these labels elsewhere needs the exact same characters.
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "（C1）判定(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "（C1）判定(&X)";
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = true;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = true;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = true;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "データ受入(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "（C1）判定(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = true;
                    /// Toolbar
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = true;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = true;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = true;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = true;
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;

                // Case 10 enables the Data加工 parent even though both of its entries are disabled,
                // so the drop-down opens with nothing selectable. Case 12 produces the same
                // result, and so do cases 1 and 3 when IsReadOnly is true.
                case 10:
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "認定承継会社(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "認定承継会社(&X)";
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = true;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "データ受入(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "認定承継会社(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = false;
                    /// Toolbar
                    Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["T前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最初].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_前へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_次へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最後].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = false;
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;

                // Case 11 writes only リスト印刷. Every other tool, entry, caption and text keeps the
                // state of the previous call, so what the user sees depends on which mode ran
                // before it. For example, after case 5 the "相続税の総額(&X)" command remains enabled
                // and labelled as before.
                case 11:
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;

                case 12:
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = false;
                    // The caption is set even though the command is disabled, so the greyed slot
                    // shows this mode's label rather than the one left by the previous mode.
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "（C1）判定(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "（C1）判定(&X)";
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = true;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "データ受入(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "（C1）判定(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = false;
                    /// Toolbar
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = true;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = true;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = true;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = true;
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;

                // Case 13 labels the output slot "認定医療法人(&X)" and, like case 6, makes it depend on
                // !_dataManager.IsReadOnly. Import is disabled, and all navigation, including
                // データ一覧 and 検索, is turned off while リスト印刷 stays enabled.
                case 13:
                    Toolbars.Tools["Tデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Mデータ受入"].SharedProps.Caption = "データ受入(&T)";
                    Toolbars.Tools["Tデータ受入"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ受入"].SharedProps.Enabled = false;
                    // This is the last label this method writes to the output slot. The next call
                    // with a case from 1 to 13 other than 11 overwrites it, whereas cases -2, -1,
                    // 0 and 11 do not touch DropDownItems[1].Text.
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Caption = "認定医療法人(&X)";
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Caption = "認定医療法人(&X)";
                    Toolbars.Tools["Tテキスト出力"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    Toolbars.Tools["Mテキスト出力"].SharedProps.Enabled = !_dataManager.IsReadOnly;
                    /// Menu
                    ToolStripMenuItem_Data加工.Enabled = true;
                    ToolStripMenuItem_Data加工.DropDownItems[0].Text = "データ受入(&T)";
                    ToolStripMenuItem_Data加工.DropDownItems[0].Enabled = false;
                    ToolStripMenuItem_Data加工.DropDownItems[1].Text = "認定医療法人(&X)";
                    ToolStripMenuItem_Data加工.DropDownItems[1].Enabled = !_dataManager.IsReadOnly;
                    /// Toolbar
                    Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最初"].SharedProps.Enabled = false;
                    Toolbars.Tools["T前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M前へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["M次へ"].SharedProps.Enabled = false;
                    Toolbars.Tools["T最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["M最後"].SharedProps.Enabled = false;
                    Toolbars.Tools["Tデータ一覧"].SharedProps.Enabled = false;
                    Toolbars.Tools["Mデータ一覧"].SharedProps.Enabled = false;
                    /// Menu
                    ToolStripMenuItem_検索.Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最初].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_前へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_次へ].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_最後].Enabled = false;
                    ToolStripMenuItem_検索.DropDownItems[MenuStrip_一覧].Enabled = false;
                    ToolStripMenuItem_リスト印刷.Enabled = true;
                    break;
            }

            ///ツールチップ変更
            CHANGE_ToolTipText();
        }
    }

}
