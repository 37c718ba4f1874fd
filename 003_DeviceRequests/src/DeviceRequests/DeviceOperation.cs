namespace DeviceRequests
{
    /// <summary>
    /// Operations of a request to the management server; the name is written into the request.
    /// </summary>
    internal enum DeviceOperation
    {
        all,
        devreg,
        devrot,
        devupdate,
        devdia,
        KeyAccess
    }
}
