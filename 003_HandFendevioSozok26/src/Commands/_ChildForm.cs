/*
 * Screen and form IDs are kept as constants whose values equal their names without the leading
 * underscore. Code builds a table name by appending "1" to an ID, so the form S082F1 uses table
 * S082F11, which also has its own constant here. Callers use these constants instead of typing the
 * strings, so a renamed ID changes in one place.
 */
namespace Hand.Fendevio.Sozok26.Commands
{
    /// <summary>
    /// 画面・帳票の ID（表の名前は ID に "1" を付けたもの）
    /// </summary>
    public static class _ChildForm
    {
        public const string _KZDIRS = "KZDIRS";
        public const string _KZTPS1 = "KZTPS1";
        public const string _KZTPS2 = "KZTPS2";
        public const string _KZDIRZ = "KZDIRZ";
        public const string _KZTPZ1 = "KZTPZ1";
        public const string _KZTPZ2 = "KZTPZ2";
        public const string _S08200 = "S08200";
        public const string _S082S0 = "S082S0";
        public const string _S082F1 = "S082F1";
        public const string _S082F2 = "S082F2";
        public const string _S082F3 = "S082F3";
        public const string _S082F11 = "S082F11";
        public const string _S082F21 = "S082F21";
        public const string _S082F31 = "S082F31";
        public const string _S08500 = "S08500";
        public const string _S085S0 = "S085S0";
        public const string _S085F1 = "S085F1";
        public const string _S11F21 = "S11F21";
        public const string _S11F23 = "S11F23";
        public const string _S11F40 = "S11F40";
        public const string _S11F20S = "S11F20S";
        public const string _S11F23S = "S11F23S";
        public const string _S11F23R = "S11F23R";
        public const string _S11F40S = "S11F40S";
        public const string _S11F2X = "S11F2X";
    }
}
