/*
 * Serializable upgrade group holding a name, inspector-set transforms and a timer root, plus an
 * Upgrades list assigned at runtime.
 */
using AwesomeEngine.Gui.Components;
using OpenCity.Gui.Menus.Garage.Components;
using OpenCity.Management.CarManagement.Upgrading;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OpenCity.Gui.Menus.Garage
{
    [Serializable]
    public class UpgradeGroup
    {
        public string Name;
        public List<Transform> Transforms;
        public Transform TimerRoot;

        public List<CarUpgrade> Upgrades { get; set; }
    }
}
