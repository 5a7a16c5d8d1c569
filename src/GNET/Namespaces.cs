// Network namespaces that client files import but take nothing from; declared so that the imports
// resolve.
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
