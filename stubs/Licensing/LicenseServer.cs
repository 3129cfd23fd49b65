// Stand-in for the product's licence server (not reachable here): it refuses every activation,
// so the program runs as the plain edition without any module or feature.
namespace LicServer
{
    public static class LicenseServer
    {
        // the editions, modules and features granted to the machine; null: refused
        public static string[] Activate(string product, string machine)
        {
            return null;
        }
    }
}
