namespace RemoteDiagnostics
{
    /// <summary>
    /// Created by RequestServer.CreateNullOutput and otherwise unused: it carries nothing.
    /// </summary>
    internal class NullOutput
    {
    }
}
