namespace PrecisionManagementService
{
    /// <summary>
    /// Request methods the local listeners tell apart. RDSERVICE stands for any other method.
    /// </summary>
    public enum HttpMethod
    {
        RDSERVICE,
        POST,
        OPTIONS
    }
}
