/*
 * Enum of target choices: none, national tax, local tax, or both.
 */
namespace Hand.Fendevio.SchemaCheck {
    //対象
    public enum STargets {
        なし,
        国税,
        地方税,
        両方
    }
}
