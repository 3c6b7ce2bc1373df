using UnityEngine;

namespace CoverShooter
{
    /// <summary>
    /// Holds the weapon the character has equipped.
    /// </summary>
    public class CharacterMotor : MonoBehaviour
    {
        public bool IsEquipped;
        public WeaponDescription Weapon;
    }
}
