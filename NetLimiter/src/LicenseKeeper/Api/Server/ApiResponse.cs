/*
 * Typed wrapper over the non-generic ApiResponse. Result reads the base value back as T and falls
 * back to default(T) when the stored object is not a T.
 */
namespace LicenseKeeper.Api.Server
{
    public class ApiResponse<T> : ApiResponse
    {
        new public T Result { get => base.Result is T result ? result : default(T); set => base.Result = value; }

        public ApiResponse()
        {
        }

        public ApiResponse(T result)
        {
            // Success is set only by this constructor. The message constructor passes its message
            // and status code (500 unless given) to the base.
            Success = true;
            Result = result;
        }

        public ApiResponse(string message, int statusCode = 500) : base(message, statusCode)
        {
        }
    }
}
