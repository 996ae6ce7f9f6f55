// Stand-in for the Jet (Access) engine: the data adapter that fills DataSets from JetCommands.
using System.Data.Common;

namespace Jet
{
    public sealed class JetDataAdapter : DbDataAdapter
    {
    }
}
