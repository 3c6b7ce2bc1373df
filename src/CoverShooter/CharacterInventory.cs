/*
 * On Awake, walks the Weapons list and, for each entry, hides its right, left and shield objects
 * and activates its holster objects. Any part that is the same object the CharacterMotor on this
 * GameObject currently has equipped is left as it is.
 */
using UnityEngine;

namespace CoverShooter
{
    /// <summary>
    /// An inventory that holsters all listed weapons at start.
    /// </summary>
    [RequireComponent(typeof(CharacterMotor))]
    public class CharacterInventory : MonoBehaviour
    {
        [Tooltip("All the weapons belonging in the inventory.")]
        public WeaponDescription[] Weapons;

        #region Messages
        void Awake()
        {
            var character = GetComponent<CharacterMotor>();
            for (int i = 0; i < Weapons.Length; i++)
            {
                var weapon = Weapons[i];

                // Each part is checked on its own against the equipped weapon, so a part shared
                // with the equipped weapon stays untouched even when the other parts of this entry
                // are changed.
                if (weapon.RightItem != null)
                    if (!character.IsEquipped || character.Weapon.RightItem != weapon.RightItem)
                        weapon.RightItem.SetActive(false);

                if (weapon.RightHolster != null)
                    if (!character.IsEquipped || character.Weapon.RightHolster != weapon.RightHolster)
                        weapon.RightHolster.SetActive(true);

                if (weapon.LeftItem != null)
                    if (!character.IsEquipped || character.Weapon.LeftItem != weapon.LeftItem)
                        weapon.LeftItem.SetActive(false);

                if (weapon.LeftHolster != null)
                    if (!character.IsEquipped || character.Weapon.LeftHolster != weapon.LeftHolster)
                        weapon.LeftHolster.SetActive(true);

                // A shield has no holster object, so it is only hidden.
                if (weapon.Shield != null)
                    if (!character.IsEquipped || character.Weapon.Shield != weapon.Shield)
                        weapon.Shield.SetActive(false);
            }
        }
        #endregion
    }
}
