/*
 * Names the three asset-list tabs; the enum order gives them values 0, 1 and 2.
 */
namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// 財産リスト（SZAIRI）の表示の種類
    /// </summary>
    public static class CalculateSZAIRI
    {
        /// <summary>財産リスト画面のタブ：全財産、付表2の1の2 の財産（C201=1）、付表4 の財産（C401=1）</summary>
        public enum FormType
        {
            財産リスト,
            小規模宅地等,
            特定計画山林,
        }
    }
}
