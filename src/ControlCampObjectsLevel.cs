/*
 * Sets each camp building's Image sprite in Awake, and again whenever UpdateCampObjectsState is
 * called. It looks up the building's name in one of two sprite tables and picks the entry for its
 * level. The level and in-progress flag come from the test fields: only the building named
 * nameBuilding gets levelTest and building, and every other building is level 1 and finished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ControlCampObjectsLevel : MonoBehaviour
{
    [System.Serializable]
    public struct CampBuildingsStructure
    {
        public string name;
        public Image image;
    }

    [System.Serializable]
    public struct CampObjectSpriteStructure
    {
        public string name;
        public List<SpriteLevelStructure> pair;
    }

    [System.Serializable]
    public struct SpriteLevelStructure
    {
        public int level;
        public Sprite sprite;
    }

    public List<CampBuildingsStructure> CampBuildings;

    public List<CampObjectSpriteStructure> BuildingsPictures;
    public List<CampObjectSpriteStructure> BuildingsPicturesInProcess;
    public int levelTest;
    public bool building;
    public string nameBuilding;

    void Awake()
    {
        UpdateCampObjectsState();
    }

    public void UpdateCampObjectsState()
    {
               
            foreach (CampBuildingsStructure pair in CampBuildings)
            {
                // Buildings under construction draw from BuildingsPicturesInProcess, and the rest
                // draw from BuildingsPictures.
                if (GetProcessOfBuilding(pair.name) == false)
                    SetPictureForKeyFromSprites(pair, BuildingsPictures);
                else
                    SetPictureForKeyFromSprites(pair, BuildingsPicturesInProcess);
            }

        
    }

    private void SetPictureForKeyFromSprites(CampBuildingsStructure pair, List<CampObjectSpriteStructure> Sprites)
    {
        foreach (CampObjectSpriteStructure sprite in Sprites)
        {
            if (pair.name.Equals(sprite.name))
            {
                foreach (SpriteLevelStructure level in sprite.pair)
                {
                    if (level.level == GetLevelOfBuilding(pair.name))
                    {
                        // The struct is a copy, but image is a reference, so this changes the
                        // scene Image. If several entries match, the last one wins, and if none
                        // match the sprite is left as it was.
                        pair.image.sprite = level.sprite;
                    }
                }
            }
        }
    }

    private int GetLevelOfBuilding(string name)
    {
        int res = 1;
        if (name.Equals(nameBuilding))
        {
            res = levelTest;
        }
        return res;
    }

    private bool GetProcessOfBuilding(string name)
    {
        bool res = false;
        if (name.Equals(nameBuilding))
        {
            res = building;
        }
        return res;
    }
}
