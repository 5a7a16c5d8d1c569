// Network namespaces that first-commit files import but that hold nothing they use; declared here
// so that those using lines resolve.
namespace GNET.Config
{
}

namespace GNET.Errcode
{
}

namespace GNET.GameLeagueCS2
{
}

namespace GNET.Icode
{
}

namespace GNET.Role
{
}

namespace GNET.Rpcgen
{
}

namespace gnet
{
}

namespace UEGSC
{
}

namespace UEGSP
{
}

namespace UEngine.Net.C2SCmd
{
}

namespace UEngine.Net.S2CCmd
{
}

namespace UEngine.Protocol
{
}
