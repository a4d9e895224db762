/*
 * Exception that carries import failure and success counts and a confirm flag with its message;
 * the single constructor always replaces the -1 defaults.
 */
using System;

namespace AD_Tool.API
{
    class ImportException : Exception
    {
        public int failureNumber = -1;
        public int numberOfSuccess = -1;
        public bool confirm;
        public ImportException(string msg, int failureNumber, int numberOfSuccess, bool confirm) : base(msg)
        {
            this.failureNumber = failureNumber;
            this.numberOfSuccess = numberOfSuccess;
            this.confirm = confirm;
        }
    }
}
