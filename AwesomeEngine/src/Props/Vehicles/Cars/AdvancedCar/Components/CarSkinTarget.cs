/*
 * Names the part of a car that a skin goes on.
 */
namespace AwesomeEngine.Props.Vehicles.Cars.AdvancedCar.Components
{
    public enum CarSkinTarget
    {
        Body,
        Wheels
    }
}
