// Stand-in for the Boo runtime library that the converted scripts name in their using lines: the
// namespaces only (the package is not served); each holds one internal marker so that it exists.
namespace Boo.Lang { internal class Marker { } }
namespace Boo.Lang.Runtime { internal class Marker { } }
namespace Boo.Lang.Runtime.DynamicDispatching { internal class Marker { } }
namespace Boo.Lang.Runtime.DynamicDispatching.Handlers { internal class Marker { } }
