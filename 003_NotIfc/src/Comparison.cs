using Obtevia;

namespace NotIfc
{
}
