// Stand-in for the namespace of PUN's utility scripts: the game imports it but uses none of its
// types, so it holds only this placeholder.
namespace Photon.Pun.UtilityScripts {
    internal static class Placeholder { }
}
