// LDT has `using Obsavan_Utilities;`; nothing is used from the namespace.
namespace Obsavan_Utilities
{
}
