using UnityEngine;

namespace CoverShooter
{
    /// <summary>
    /// The objects that show a weapon: the items held in the hands, the holsters that show it put away, and a shield.
    /// </summary>
    [System.Serializable]
    public struct WeaponDescription
    {
        [Tooltip("Item shown in the right hand.")]
        public GameObject RightItem;

        [Tooltip("Holster shown while the right item is put away.")]
        public GameObject RightHolster;

        [Tooltip("Item shown in the left hand.")]
        public GameObject LeftItem;

        [Tooltip("Holster shown while the left item is put away.")]
        public GameObject LeftHolster;

        [Tooltip("Shield carried with the weapon.")]
        public GameObject Shield;
    }
}
