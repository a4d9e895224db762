/*
 * Spaces uploads to the server: Wait blocks until importIntervalMs has passed since the last
 * Reset, and the batch size and interval are taken from systemOption. Both values are copied when
 * the class is first initialized, so later changes to systemOption are not seen. Because
 * lastImportMs starts at 0, the first Wait returns immediately.
 */
using AD_Tool.Common;
using System;
using System.Threading;

namespace AD_Tool.Import
{
    /// <summary>
    /// インポートに対するインターバルを管理する
    /// </summary>
    public class ImportInterval
    {
        public static void Wait()
        {
            if (Global.TEST_MODE)
            {
                return;
            }
            // With a 5-second interval and a Reset at time t, this sleeps in 100 ms steps until
            // the local clock reaches t + 5000 ms.
            while (CurrentMsec() - lastImportMs < importIntervalMs)
            {
                Thread.Sleep(100);
            }
        }

        public static void Reset()
        {
            lastImportMs = CurrentMsec();
        }

        /// <summary>
        /// 1回のインポート最大件数
        /// </summary>
        public static int importMax = Global.systemOption.importMax;

        /// <summary>
        /// インポート間隔
        /// </summary>
        public static int importIntervalMs = Global.systemOption.importIntervalSec * 1000;

        /// <summary>
        /// 前回インポート時刻
        /// </summary>
        static long lastImportMs = 0;

        public static long CurrentMsec()
        {
            return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        }
    }
}
