using AD_Tool.API;
using AD_Tool.Config;
using AD_Tool.Import;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace AD_Tool.Common
{
    public static class ErrorInfo
    {
        static NLog.Logger Log = NLog.LogManager.GetCurrentClassLogger();

        // エラー情報
        private static List<Exception> errs = new List<Exception>();
        // 警告
        private static List<Exception> warns = new List<Exception>();

        static private int ErrCount { get { return errs.Count; } }

        /// <summary>
        /// Logs only the message, not the stack trace, then keeps the exception for the category
        /// counts.
        /// </summary>
        static public void E(Exception e)
        {
            Log.Error(e.Message);
            errs.Add(e);
        }

        static public void E(string msg)
        {
            E(new Exception(msg));
        }

        static public void W(Exception e)
        {
            Log.Warn(e.Message);
            warns.Add(e);
        }

        static public void W(string msg)
        {
            W(new Exception(msg));
        }

        static public void I(string msg)
        {
            Log.Info(msg);
        }

        static public void D(string msg)
        {
            Log.Debug(msg);
        }

        /// <summary>
        /// エラー発生状況
        /// </summary>
        public static bool Success  { get { return ErrCount == 0; } }
        public static bool Failed   { get { return !Success; } }

        /// <summary>
        /// サーバエラー情報
        /// </summary>
        public static IEnumerable<Exception>    ServerExceptions    { get { return errs.Where(e => e is ServerException); } }

        /// <summary>
        /// 通信エラー情報
        /// </summary>
        public static IEnumerable<Exception>    WebExceptions       { get { return errs.Where(e => e is System.Net.WebException); } }

        /// <summary>
        /// サーバエラーでも通信エラーでもないその他エラー情報
        /// </summary>
        public static IEnumerable<Exception>    OtherExceptions     { get { return errs.Where(e => !ServerExceptions.Contains(e) && !WebExceptions.Contains(e)); } }

        public static IEnumerable<Exception>    AllExceptions       { get { return errs; } }

        /// <summary>
        /// インポートエラー
        /// </summary>
        public static IEnumerable<Exception>    ImportExceptions          { get { return warns.Where(e => e is ImportException); } }

        /// <summary>
        /// ユーザ重複
        /// </summary>
        public static IEnumerable<Exception> UserDuplicatedExceptions    { get { return warns.Where(e => e is UserDuplicatedException); } }

        /// <summary>
        /// グループ重複
        /// </summary>
        public static IEnumerable<Exception> GroupDuplicatedExceptions { get { return warns.Where(e => e is GroupDuplicatedException); } }
        /// <summary>
        /// その他警告
        /// </summary>
        public static IEnumerable<Exception>    OtherWarns          { get { return warns.Where(e => !ImportExceptions.Contains(e) && !UserDuplicatedExceptions.Contains(e) && !GroupDuplicatedExceptions.Contains(e)); } }

        /// <summary>
        /// すべての警告
        /// </summary>
        public static IEnumerable<Exception>    AllWarns            { get { return warns; } }

        /// <summary>
        /// Builds a comma-separated count per warning category and leaves out categories with no
        /// entries. For example, 2 import errors and 1 other warning give "インポートエラー：2, その他警告：1".
        /// With no warnings the result is an empty string. OtherWarns counts whatever none of the
        /// three typed filters match.
        /// </summary>
        public static string WarnDetail()
        {
            List<string> detail = new List<string>();
            if (ImportExceptions.Count() > 0)
            {
                detail.Add("インポートエラー：" + ImportExceptions.Count().ToString());
            }
            if (UserDuplicatedExceptions.Count() > 0)
            {
                detail.Add("ユーザ重複：" + UserDuplicatedExceptions.Count().ToString());
            }
            if (GroupDuplicatedExceptions.Count() > 0)
            {
                detail.Add("グループ重複：" + GroupDuplicatedExceptions.Count().ToString());
            }
            if (OtherWarns.Count() > 0)
            {
                detail.Add("その他警告：" + OtherWarns.Count().ToString());
            }
            return string.Join(", ", detail);
        }

        /// <summary>
        /// Follows the same pattern for errors. Each Count re-runs its filter over the whole list,
        /// and OtherExceptions re-runs both type filters for every element, so the cost grows with
        /// the square of the error count.
        /// </summary>
        public static string ErrDetail()
        {
            List<string> detail = new List<string>();
            if (ServerExceptions.Count() > 0)
            {
                detail.Add("サーバエラー：" + ServerExceptions.Count().ToString());
            }
            if (WebExceptions.Count() > 0)
            {
                detail.Add("通信エラー：" + WebExceptions.Count().ToString());
            }
            if (OtherExceptions.Count() > 0)
            {
                detail.Add("その他エラー：" + OtherExceptions.Count().ToString());
            }
            return string.Join(", ", detail);
        }
    }
}
