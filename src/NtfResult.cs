/*
 * Success flag plus error text, turned into JSON by NtfResult2JsonString.
 */
namespace PriveZa
{
    class NtfResult
    {
        public bool success;
        public string errorInfo;
    }
}
