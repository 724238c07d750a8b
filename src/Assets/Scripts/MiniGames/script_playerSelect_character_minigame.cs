/*
 * Shows one player-select slot: every frame it reads that slot's hero from the Globals object's
 * playerHero array by playerID and puts the hero's character-select material on the sprite.
 */
using UnityEngine;

public class script_playerSelect_character_minigame : MonoBehaviour
{
    public HeroType heroSelected;
    public SpriteRenderer spriteRenderer;
    public int playerID;
    private script_playerSelect_globals_minigame global;

    void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<script_playerSelect_globals_minigame>();
    }

    
    void Update()
    {
        updatePlayerSprite();
    }

    void updatePlayerSprite()
    {
        heroSelected = global.playerHero[playerID];
        spriteRenderer.material = heroSelected.characterSelect;
    }
}
