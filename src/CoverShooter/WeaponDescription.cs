using UnityEngine;

namespace CoverShooter
{
    /// <summary>
    /// The objects that show a weapon: the items held in the hands, the holsters that show it put away, and a shield.
    /// </summary>
    [System.Serializable]
    public struct WeaponDescription
    {
        public GameObject RightItem;
        public GameObject RightHolster;
        public GameObject LeftItem;
        public GameObject LeftHolster;
        public GameObject Shield;
    }
}
