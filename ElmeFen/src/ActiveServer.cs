/*
 * Holds an active server's name and protocol as two settable strings.
 */
namespace QUABEREL
{
    public class ActiveServer
    {
        public string ServerName { get; set; }
        public string ServerProtocol { get; set; }
    }
}
