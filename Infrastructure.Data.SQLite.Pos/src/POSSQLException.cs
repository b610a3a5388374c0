/*
 * Exception carrying an SQLStatusCode, with a message built from the code's name and an optional
 * inner exception.
 */
namespace Infrastructure.Data.SQLite.Pos
{
    public class POSSQLException : Exception
    {
        public SQLStatusCode StatusCode { get; set; }

        public POSSQLException()
        {
        }

        public POSSQLException(SQLStatusCode statusCode, Exception innerException = null) :
            base(string.Format("SQLException, code {0}", statusCode.ToString()), innerException)
        {
            StatusCode = statusCode;
        }
    }
}
