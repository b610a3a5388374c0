using System;

namespace MelriVik.Omni.Domain.DataModel.Pos.DTO
{
    /// <summary>
    /// An error with a message code the user interface shows.
    /// </summary>
    public class UIException : Exception
    {
        public UIErrorMsgCode ErrorMsgCode { get; set; }

        public UIException(UIErrorMsgCode errorMsgCode, Exception innerException = null)
            : base(errorMsgCode.ToString(), innerException)
        {
            ErrorMsgCode = errorMsgCode;
        }
    }
}
