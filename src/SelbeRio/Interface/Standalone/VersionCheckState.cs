/*
 * Lists the five states a version check can be in.
 */
namespace SelbeRio.Interface.Standalone
{
    public enum VersionCheckState
    {
        NOT_CHECKED,
        CHECKING,
        ERROR,
        OK,
        NEWER_ON_SERVER
    }
}
