/*
 * Callback signature carrying whether shared controls are now enabled.
 */
namespace LDDC.GUI.Delegates
{
    public delegate void GlobalControlsAvailabilityChanged(bool enabled);
}
