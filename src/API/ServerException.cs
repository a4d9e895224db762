/*
 * Exception that tags a message with a numeric code; the message-only constructor stores -1 as the
 * code.
 */
using System;
using System.Security.Policy;

namespace AD_Tool.API
{
    class ServerException : Exception
    {
        private int code;
        public ServerException(int code, string msg) : base(msg)
        {
            this.code = code;
        }

        public ServerException(string msg) : base(msg)
        {
            this.code = -1;
        }
    }
}
