// Namespaces that first-commit files import but that hold nothing they use; declared here so
// that the imports resolve.
namespace UEngine.Data
{
}

namespace UEngine.Entity.Enums
{
}

namespace UEngine.Entity.Protocol.C2SCmd
{
}

namespace UEngine.Entity.Protocol.Data
{
}

namespace UEngine.Entity.Protocol.S2CCmd
{
}

namespace UEngine.Entity.Skill
{
}

namespace UEngine.Graph
{
}

namespace UEngine.Map
{
}

namespace UEngine.Protocol
{
}

namespace UEngine.Scene
{
}

namespace UEngine.Win.UI
{
}

namespace UEditSpace
{
}

namespace UEDef
{
}
