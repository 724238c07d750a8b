/*
 * Each frame copies this slot's hero from the player-select globals by playerID and shows that
 * hero's character-select material, so the sprite follows any change made in the globals.
 */
using UnityEngine;

public class script_playerSelect_character : MonoBehaviour
{
    public HeroType heroSelected;
    public SpriteRenderer spriteRenderer;
    public int playerID;

    private script_playerSelect_globals global;

    private void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<script_playerSelect_globals>();
    }

    private void Update()
    {
        updatePlayerSprite();
    }

    private void updatePlayerSprite()
    {
        heroSelected = global.playerHero[playerID];

        spriteRenderer.material = heroSelected.characterSelect;

    }
}
