// Stand-in for Unity namespaces that the game's scripts import but use nothing from. A namespace
// exists for the compiler only once it holds a type, so each holds one small internal placeholder.
namespace UnityEngine.Rendering {
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.Animations {
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.Assertions {
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.UIElements {
    internal static class NamespacePlaceholder { }
}
