/*
 * Drives one player's hero and costume picker in the hub. Awake loads every HeroType and
 * CostumeType from Resources and reads the unlock flags from a JSON save. SwitchHeroes rebuilds
 * the costume list for the selected hero whenever that hero changes. Each Update reads the hero
 * and costume indices held in Globals for playerID, wraps the costume index, and fills the
 * selected, next and previous sprites and names. UpdateLocks then darkens locked entries and
 * writes back to Globals whether the current pick is locked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using TMPro;

public class script_hub_heroSelect : MonoBehaviour
{

    [SerializeField] int playerID;
    [SerializeField] Image selectedHero;
    [SerializeField] Image nextHero;
    [SerializeField] Image previousHero;
    [SerializeField] Image nextCostume;
    [SerializeField] Image previousCostume;
    [SerializeField] Image previousCostumeHero; //Eh Naming convention
    [SerializeField] Image nextCostumeHero;
    [SerializeField] Image selectedCostume;
    [SerializeField] TextMeshProUGUI heroName;
    [SerializeField] TextMeshProUGUI costumeName;

    [SerializeField] Image lockedImage;

    Globals global;

    /// <summary>
    /// A hero's index here is the same ID used for hub_heroSelected, the unlock array and the rank
    /// lookup.
    /// </summary>
    HeroType[] lib_heroes;
    /// <summary>
    /// The hero index the costume list was last built for; Update compares against it to detect a
    /// hero change.
    /// </summary>
    int lastHeroID;

    /// <summary>
    /// These are parallel lists: entry k of thisHeroesCostumesUnlocked is the unlock flag for entry
    /// k of thisHeroesCostumes. Entry 0 is lib_costumes[0], always marked unlocked.
    /// </summary>
    List<CostumeType> thisHeroesCostumes = new List<CostumeType>();
    List<bool> thisHeroesCostumesUnlocked = new List<bool>();

    CostumeType[] lib_costumes;
    LockedHeroes unlock_info;

    /// <summary>
    /// These are indexed like lib_heroes and lib_costumes, so the JSON arrays must be at least as
    /// long as the loaded libraries.
    /// </summary>
    bool[] unlocked_heroes;
    bool[] unlocked_costumes;



    /// <summary>
    /// Black shows locked entries as silhouettes, white shows the selection and unlocked neighbour
    /// heroes, and gray dims unlocked neighbour costumes.
    /// </summary>
    Color color_black = new Color(0.0f / 255.0f, 0.0f / 255.0f, 0.0f / 255.0f, 1);
    Color color_white = new Color(1, 1, 1, 1);
    Color color_gray = new Color(0.4f, 0.4f, 0.4f, 1);

    void Awake()
    {
        global = GameObject.Find("Globals").GetComponent<Globals>();
        lib_heroes = Resources.LoadAll<HeroType>("Heroes");
        lib_costumes = Resources.LoadAll<CostumeType>("Costumes");


        RefreshLockedInfo();

        SwitchHeroes();
    }

    void SwitchHeroes()
    {
        // Re-reading the save on every hero change picks up unlocks written since the last read.
        RefreshLockedInfo();
        // A new hero always starts on costume 0, the shared default added just below.
        global.hub_costumeSelected[playerID] = 0;
        thisHeroesCostumes.Clear();
        thisHeroesCostumesUnlocked.Clear();
        thisHeroesCostumes.Add(lib_costumes[0]);
        thisHeroesCostumesUnlocked.Add(true);

        for (int i = 0; i < lib_costumes.Length; i++)
        {
            // Only active costumes whose forHero matches are offered. If costumes 3 and 7 match,
            // the list becomes [lib_costumes[0], 3, 7] with flags [true, costumeList[3],
            // costumeList[7]].
            if (lib_costumes[i].forHero == global.hub_heroSelected[playerID] && lib_costumes[i].active)
            {
                thisHeroesCostumes.Add(lib_costumes[i]);
                thisHeroesCostumesUnlocked.Add(unlocked_costumes[i]);
            }
        }

        lastHeroID = global.hub_heroSelected[playerID];

    }

    /// <summary>
    /// Takes neighbour indices already wrapped by Update. Colours start white, a locked costume
    /// blacks out the selection, and a locked hero then blacks out every costume slot too, so a
    /// locked hero hides all its costumes even if they are unlocked.
    /// </summary>
    void UpdateLocks(int nextHeroID, int previousHeroID, int nextCostumeID, int previousCostumeID)
    {
        int costumeID = global.hub_costumeSelected[playerID];
        int heroID = global.hub_heroSelected[playerID];
        bool heroLocked = false;
        bool costumeLocked = false;
        bool previousCostumeLocked =false;
        bool nextCostumeLocked = false;

        // The lock overlay is reset every frame and shown again only if the costume or hero is
        // locked.
        lockedImage.enabled = false;

        selectedHero.color = color_white;
        selectedCostume.color = color_white;

        if (!unlocked_heroes[heroID])
        {
            heroLocked = true;
        }

        // This relies on Update having wrapped the costume index into the list's range before
        // calling.
        if(!thisHeroesCostumesUnlocked[global.hub_costumeSelected[playerID]])
        {
            costumeLocked = true;
        }

        if (!thisHeroesCostumesUnlocked[previousCostumeID])
        {
            previousCostumeLocked = true;
        }

        if (!thisHeroesCostumesUnlocked[nextCostumeID])
        {
            nextCostumeLocked = true;
        }

        if (!unlocked_heroes[nextHeroID])
        {
            nextHero.color = color_black;
        }
        else
        {
            nextHero.color = color_white;
        }

        if (!unlocked_heroes[previousHeroID])
        {
            previousHero.color = color_black;
        }
        else
        {
            previousHero.color = color_white;
        }

        if (!heroLocked)
        {
            selectedHero.color = color_white;
            selectedCostume.color = color_white;
        }

        if (costumeLocked)
        {
            selectedHero.color = color_black;
            selectedCostume.color = color_black;
            lockedImage.enabled = true;
            // This replaces the costume name that Update set earlier in the same frame.
            costumeName.text = "Locked";
        }

        if (nextCostumeLocked)
        {
            nextCostumeHero.color = color_black;
            nextCostume.color = color_black;
        }
        else
        {
            nextCostumeHero.color = color_gray;
            nextCostume.color = color_gray;
        }

        if (previousCostumeLocked)
        {
            previousCostumeHero.color = color_black;
            previousCostume.color = color_black;
        }
        else
        {
            previousCostumeHero.color = color_gray;
            previousCostume.color = color_gray;
        }

        if(heroLocked)
        {
            selectedHero.color = color_black;
            selectedCostume.color = color_black;

            nextCostumeHero.color = color_black;
            previousCostumeHero.color = color_black;

            nextCostume.color = color_black;
            previousCostume.color = color_black;

            lockedImage.enabled = true;
            // This replaces the hero name and rank text that Update set earlier in the same frame.
            heroName.text = "Locked";
        }


        // The pick counts as locked if either the hero or the chosen costume is locked.
        global.hub_heroSelectedLocked[playerID] = (costumeLocked || heroLocked);
    }

    void Update()
    {

        int costumeID = global.hub_costumeSelected[playerID];
        int heroID = global.hub_heroSelected[playerID];

        // Stepping past either end loops around. With 3 costumes, index 3 becomes 0 and index -1
        // becomes 2.
        if (global.hub_costumeSelected[playerID] > thisHeroesCostumes.Count - 1)
        {
            global.hub_costumeSelected[playerID] = 0;
        }
        if(global.hub_costumeSelected[playerID] < 0)
        {
            global.hub_costumeSelected[playerID] = thisHeroesCostumes.Count - 1;
        }

        // The costume list is rebuilt before any sprite lookup, so costume indices refer to the
        // new hero's list.
        if (global.hub_heroSelected[playerID] != lastHeroID)
        {
            SwitchHeroes();
        }

        
        // The hero index is not bounded here, so it must already be a valid lib_heroes index.
        selectedHero.sprite = lib_heroes[global.hub_heroSelected[playerID]].heroSprite;

        nextCostumeHero.sprite = lib_heroes[global.hub_heroSelected[playerID]].heroSprite;
        previousCostumeHero.sprite = lib_heroes[global.hub_heroSelected[playerID]].heroSprite;

        heroName.text = lib_heroes[global.hub_heroSelected[playerID]].name + " " + GetRank(global.hub_heroSelected[playerID]);

        // Neighbour heroes wrap around. With 5 heroes and hero 4 selected, next is 0; with hero 0
        // selected, previous is 4.
        int nextHeroID = global.hub_heroSelected[playerID] + 1;
        if (nextHeroID > lib_heroes.Length - 1)
        {
            nextHeroID = 0;
        }
        nextHero.sprite = lib_heroes[nextHeroID].heroSprite;


        int previousHeroID = global.hub_heroSelected[playerID] - 1;
        if (previousHeroID < 0)
        {
            previousHeroID = lib_heroes.Length-1;
        }
        previousHero.sprite = lib_heroes[previousHeroID].heroSprite;

        selectedCostume.sprite = thisHeroesCostumes[global.hub_costumeSelected[playerID]].sprite;
        // Globals receives the chosen CostumeType itself, not only its index.
        global.hub_costumeSelectedType[playerID] = thisHeroesCostumes[global.hub_costumeSelected[playerID]];
        costumeName.text = global.hub_costumeSelectedType[playerID].costumeName;

        int nextCostumeID = global.hub_costumeSelected[playerID] + 1;
        if (nextCostumeID > thisHeroesCostumes.Count - 1)
        {
            nextCostumeID = 0;
        }

        nextCostume.sprite = thisHeroesCostumes[nextCostumeID].sprite;

        int previousCostumeID = global.hub_costumeSelected[playerID] - 1;
        if (previousCostumeID < 0)
        {
            previousCostumeID = thisHeroesCostumes.Count - 1;
        }
        previousCostume.sprite = thisHeroesCostumes[previousCostumeID].sprite;

        UpdateLocks(nextHeroID, previousHeroID, nextCostumeID, previousCostumeID);

        lastHeroID = heroID;
    }

    /// <summary>
    /// Maps ranks 1 to 5 to a green TextMeshPro rich-text label. Any other value, such as 0,
    /// returns an empty string, leaving only the trailing space after the name.
    /// </summary>
    string GetRank(int heroID)
    {
        int currentRank = global.leveling_heroLevelInfo.heroRank[heroID];
        string rank = "";
        switch (currentRank)
        {
            case 1:
                rank = "<color=green>Rank I</color>";
                break;
            case 2:
                rank = "<color=green>Rank II</color>";
                break;
            case 3:
                rank = "<color=green>Rank III</color>";
                break;
            case 4:
                rank = "<color=green>Rank IV</color>";
                break;
            case 5:
                rank = "<color=green>Rank V</color>";
                break;
        }

        return rank;
    }

    /// <summary>
    /// Reads gameSave_lockedHeroes.json from Application.dataPath and replaces both unlock arrays.
    /// File.ReadAllText throws if the file is missing.
    /// </summary>
    void RefreshLockedInfo()
    {
        string dataAsJson = File.ReadAllText(Application.dataPath + "/gameSave_lockedHeroes.json");
        unlock_info = JsonUtility.FromJson<LockedHeroes>(dataAsJson);
        unlocked_heroes = unlock_info.heroList;
        unlocked_costumes = unlock_info.costumeList;
    }

    /// <summary>
    /// JsonUtility fills these arrays by matching the JSON field names heroList and costumeList.
    /// </summary>
    private class LockedHeroes
    {
        public bool[] heroList;
        public bool[] costumeList;
    }
}
