/*
 * Times a calculation with one shared stopwatch and a list of labelled elapsed times. Start clears
 * both, each End appends a line, and GetResult hands back a copy of the lines.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Hand.Fendevio.Lambda
{
    // 処理時間の計測。Start で計測を始め、End で経過時間を結果に記録する。
    public class PerformanceMeasurement
    {
        private static PerformanceMeasurement instance;
        private readonly Stopwatch watch = new Stopwatch();
        private readonly List<string> result = new List<string>();

        public static PerformanceMeasurement GetInstance()
        {
            if (instance == null) instance = new PerformanceMeasurement();
            return instance;
        }

        // 結果を消して計測を始める
        public void Start()
        {
            result.Clear();
            watch.Reset();
            watch.Start();
        }

        // 経過時間を記録する。lap_ が true なら計測を続け、false なら止める。
        public void End(string label_, bool lap_)
        {
            // Times are measured from Start, not from the previous End. Laps at 120 ms and 300 ms
            // are recorded as 120 and 300, not as 120 and 180.
            result.Add((string.IsNullOrEmpty(label_) ? "Calculate" : label_) + " : " + watch.ElapsedMilliseconds + " ms");
            if (!lap_) watch.Stop();
        }

        public List<string> GetResult()
        {
            return new List<string>(result);
        }
    }
}
