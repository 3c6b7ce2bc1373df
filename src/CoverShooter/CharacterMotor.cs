using UnityEngine;

namespace CoverShooter
{
    /// <summary>
    /// Moves the character; it holds the weapon the character has equipped.
    /// </summary>
    public class CharacterMotor : MonoBehaviour
    {
        [Tooltip("Is a weapon held in the hands.")]
        public bool IsEquipped;

        [Tooltip("The weapon held in the hands while IsEquipped is set.")]
        public WeaponDescription Weapon;
    }
}
