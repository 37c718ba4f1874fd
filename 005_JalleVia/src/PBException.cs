/*
 * Carries a failure as an ErrorCode value plus optional detail text, on top of the base Exception
 * message. The text-only constructor tags it as an internal exception, while the code-based
 * constructors put the code's name in Message and keep any detail in ErrorMessage.
 */
using System;

namespace JalleVia
{
    public class PBException : Exception
    {
        private ErrorCode errorCode;
        public ErrorCode ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }
        private string errorMsg;
        public string ErrorMessage
        {
            get { return errorMsg; }
            set { errorMsg = value; }
        }

        public PBException(string strexpmsg) : base(strexpmsg) 
        {
            this.ErrorCode = ErrorCode.PB_INTERNAL_EXCEPTION;
            this.ErrorMessage = strexpmsg;
        }

        public PBException(ErrorCode errorcode) : base(errorcode.ToString())
        {
            this.ErrorCode = errorcode;
            this.ErrorMessage = string.Empty;
        }
        public PBException(ErrorCode errorcode, string strexpmsg) : base(errorcode.ToString()) 
        {
            this.ErrorCode = errorcode;
            this.ErrorMessage = strexpmsg;
        }
    }
}
