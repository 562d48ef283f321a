using System;
using AwesomeEngine.Props.Vehicles.Cars.AdvancedCar.Components;
using OpenCity.Shop;
using UnityEngine;

namespace OpenCity.Management.CarManagement.Upgrading
{
    /// <summary>
    /// An upgrade bought for a car slot; a skin puts a material on the body or the wheels.
    /// </summary>
    public class CarUpgrade : ShopProduct
    {
        public string Name;
        public Sprite Icon;
        public bool IsSkin;
        public CarSkinTarget SkinTarget;
        public Material Skin;
        public PaywallSettings PaywallSettings = new PaywallSettings();
    }

    /// <summary>
    /// How long a bought upgrade takes to install, and the VC that skips the wait.
    /// </summary>
    public class PaywallSettings
    {
        public int SkipPriceVC;
        public Duration InstallationDuration;
    }

    public struct Duration
    {
        public int Hours;
        public int Minutes;
        public int Seconds;

        public TimeSpan ToTimeSpan()
        {
            return new TimeSpan(Hours, Minutes, Seconds);
        }
    }
}
