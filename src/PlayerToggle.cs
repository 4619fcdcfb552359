/*
 * `ToggleEnvironment` flips the level's toggled flag, plays the toggle sound and sets the animator
 * blend to 1 or 0. Once `toggleCooldown` has run out, `Update` plays the ready sound once.
 */
using UnityEngine;

public class PlayerToggle : MonoBehaviour
{
    // SERIALIZED VAR
    public float toggleCooldown = 0.5f;
    PlayerSFX sfx;

    // PRIVATE VAR
    internal float cooldown;
    internal Animator anim;
    private bool active = true;

    // FUNCTIONS
    private void Awake()
    {
        anim = GetComponent<Animator>();
        sfx = GetComponent<PlayerSFX>();
    }

    private void Update()
    {
        cooldown -= Time.deltaTime;
        // `active` makes the ready sound play once per toggle, even though `cooldown` keeps
        // falling below zero.
        if (cooldown < 0f && !active)
        {
            sfx.PlayRandomOneShot(sfx.toggleActive);
            active = true;
        }
    }

    public void ToggleEnvironment()
    {
        sfx.PlayRandomOneShot(sfx.toggle);
        active = false;
        LevelManager._.isToggled = !LevelManager._.isToggled;
        cooldown = toggleCooldown;
        anim.SetFloat(Player.ToggleBlend, LevelManager._.isToggled ? 1 : 0);
    }
}
