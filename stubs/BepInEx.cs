// Stand-in for the mod loader (BepInEx): the plugin's base class and the attributes it carries.
using System;

namespace BepInEx
{
    public class BaseUnityPlugin : UnityEngine.MonoBehaviour { }

    public class BepInPlugin : Attribute { public BepInPlugin(string guid, string name, string version) { } }

    public class BepInDependency : Attribute { public BepInDependency(string guid) { } }
}
