/*
 * Sets the process-wide ServicePointManager protocol to TLS 1.2 alone, replacing any protocols
 * enabled before.
 */
using System.Net;

public static class TlsConfiguration
{
    public static void EnableTls12()
    {
        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
    }
}
