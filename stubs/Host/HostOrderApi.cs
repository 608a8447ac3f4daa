/*
 * Stand-ins for the terminal's order API (IOrderApi), which the plug-ins only keep, and its local
 * database (IUFTDb), served from the host's data file.
 */
using NorenPlugin;

namespace Host
{
    public class HostOrderApi : IOrderApi
    {
    }

    public partial class HostDb : IUFTDb
    {
        private readonly HostData data;

        public HostDb(HostData data)
        {
            this.data = data;
        }
    }
}
