/*
 * Declares a single Pickup method for objects that can be collected.
 */
namespace Pickups
{
    public interface IPickup
    {
        void Pickup();
    }
}
