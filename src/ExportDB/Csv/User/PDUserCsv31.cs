using NLog;
using System;
using System.Collections.Generic;

namespace AD_Tool.ExportDB.Csv.User
{
    /// <summary>
    /// Reads export CSV lines with exactly 31 columns. Columns added in later formats keep the
    /// PDUser constructor defaults.
    /// </summary>
    class PDUserCsv31 : IPDUserCsv
    {
        public bool CanConvert(int length)
        {
            return length == 31;
        }

        /// <summary>
        /// In this format, column 19 is the access key password lock and column 20 is the signature
        /// requirement. The database row stores these two in the opposite order.
        /// </summary>
        public PDUser FromExportCsv(string[] csv)
        {
            /*
                 1:処理コード
                 2:ユーザ名
                 3:パスワード
                 4:姓
                 5:名
                 6:姓（カナ）
                 7:名（カナ）
                 8:メールアドレス
                 9:ロール
                 10:ワークフロー承認者
                 11:アカウント状態
                 12:ブラウザメニュー言語

                 13:個人領域に容量制限を設けない(0=設ける, 1=設けない)
                 14:最大容量
                 15:最大容量単位

                 16:証明書認証 1:する 0:しない（既定値:0）
                 17:証明書認証とパスワード認証を併用する 1:する 0:しない
                 18:アクセスキーを使用する 1:使用する 0:使用しない（既定値:1）                 
                 19:アクセスキーによるパスワードロックを必須にする 1:必須 0:不要（既定値:0）
                 20:アクセスキーによる署名を必須にする 1:必須 0:不要（既定値:0）
                 21:Microsoft Outlookの添付ファイルの保存を許可する 1:許可する 0:許可しない（既定値:0）
                 22:「他のアプリケーションで開く」ボタンの表示を許可する 1:許可する 0:許可しない（既定値:0）
                 23:差戻しキーを使用する 1:使用する 0:使用しない（既定値:0）
                 24:ワークフローを使用する 1：使用する 0：使用しない（既定値:0）

                 25:WEBブラウザを利用許可 1:許可する 0:許可しない（既定値:0）
                 26:Secure Accessを利用許可 1:許可する 0:許可しない（既定値:0）
                 27:Desktop アプリを利用許可 1:許可する 0:許可しない（既定値:0）
                 28:メーラー設定 1:Outlook 2:OutlookExpress（既定値:0）
                 29:IPアドレス制限 1:ユーザ  2:企業ポリシー  0:なし（既定値:0）
                 30:IPアドレス範囲

                 31:コメント
            */

            PDUser user = new PDUser
            {
                proc = csv[0],                //処理コード
                userId = csv[1],              //ユーザ名
                password = csv[2],            //パスワード
                familyName = csv[3],          //姓
                firstName = csv[4],           //名
                familyNameKana = csv[5],      //姓（カナ）
                firstNameKana = csv[6],       //名（カナ）
                mail = csv[7],                //メールアドレス
                role = csv[8],                //ロール
                workFlowAcknowledger = csv[9],//ワークフロー承認者
                statusLock = csv[10],         //アカウント状態
                useLang = csv[11],            //ブラウザメニュー言語

                selectFolderCapacity = csv[12],       //個人領域に容量制限を設けない(0=設ける, 1=設けない)
                capacity = csv[13],           //最大容量
                capacityUnit = csv[14],       //最大容量単位

                pkiAuthentication = csv[15],                 //証明書認証 1:する 0:しない（既定値:0）
                pkiPasswordAuthentication = csv[16],         //証明書認証とパスワード認証を併用する 1:する 0:しない
                useAccessKey = csv[17],                      //アクセスキーを使用する 1:使用する 0:使用しない（既定値:1）                 
                useAccessKeyPassword = csv[18],              //アクセスキーによるパスワードロックを必須にする 1:必須 0:不要（既定値:0）
                useAccessKeySignature = csv[19],             //アクセスキーによる署名を必須にする 1:必須 0:不要（既定値:0）

                mobileMailAttachmentAllowed = csv[20],       //Microsoft Outlookの添付ファイルの保存を許可する 1:許可する 0:許可しない（既定値:0）
                mobileOpenOtherAllowed = csv[21],            //「他のアプリケーションで開く」ボタンの表示を許可する 1:許可する 0:許可しない（既定値:0）
                useSendbackKey = csv[22],                    //差戻しキーを使用する 1:使用する 0:使用しない（既定値:0）

                useWorkFlow = csv[23],                       //ワークフローを使用する 1：使用する 0：使用しない（既定値:0）

                useDeviceWeb = csv[24],                      //WEBブラウザを利用許可 1:許可する 0:許可しない（既定値:0）
                useDeviceIphone = csv[25],                   //Secure Accessを利用許可 1:許可する 0:許可しない（既定値:0）
                useDeviceIpad = csv[26],                     //Desktop アプリを利用許可 1:許可する 0:許可しない（既定値:0）
                localMailType = csv[27],                     //メーラー設定 1:Outlook 2:OutlookExpress（既定値:0）

                ipAddressAssign = csv[28],                   //IPアドレス制限 1:ユーザ  2:企業ポリシー  0:なし（既定値:0）
                ipAddressRanges = ParseIPAddressRanges(csv[29]), //IPアドレス範囲指定

                comment = csv[30]                    //コメント
            };

            return user;
        }

        /// <summary>
        /// Same rule as PDUser: an empty string gives an empty list, and otherwise the text is
        /// split on commas as it is.
        /// </summary>
        private static List<string> ParseIPAddressRanges(string ranges)
        {
            return ranges == "" ? new List<string>() : new List<string>(ranges.Split(','));
        }

    }
}
