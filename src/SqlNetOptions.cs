/*
 * Holds proxy settings as public fields; a new instance has no proxy in use, the default-proxy
 * option on and empty credentials.
 */
namespace CrimpControlSoftware
{
    public class SqlNetOptions
    {
        public bool proxyUse;
        public bool proxyDefault;
        public string proxyAddress;
        public string Username;
        public string Password;

        public SqlNetOptions()
        {
            proxyUse = false;
            proxyDefault = true;
            proxyAddress = "http://proxy.net.com:80";
            Username = "";
            Password = "";
        }
    }
}
