/*
 * Goal of collecting a number of items of given block types: each matching three-or-more removal
 * raises ResourceEventAdd and lowers _backpack, and the goal is met at zero. The first clear check
 * that finds it met also records the win, once.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameClearCondition_Collect : GameClearCondition {

    public delegate void ResourceChange(string type, int count);

	public GameObject[] _types;
	public int _backpack;
	public Blocks[] _blocks;
    public bool WinRegister { get; private set; }

    public ResourceChange ResourceEventAdd;
    public ResourceChange ResourceEventDec;

	public void Awake() {
		_blocks = new Blocks[_types.Length];
		for (int i = 0; i < _types.Length; i++) {
			_blocks[i] = _types[i].GetComponent<Blocks>();
		}
	}
    
	// 終了条件
	public override bool isClear () {
		if (_backpack > 0) {
			return false;
		} else {
            // isClear is polled every frame, so WinRegister keeps these rewards and saves from
            // repeating.
            if (!WinRegister)
            {
                if (SceneManager.GetActiveScene().name.Equals("Bush"))

                {
                    
                    // The bonus is granted only the first time this scene is won, tracked in
                    // PlayerPrefs.
                    if (PlayerPrefs.GetInt("Bush.FirstTimeReward", 0) == 0)
                    {
                        PersonResources.AddResource(PersonResources.AvailibleResources.Branches, 10);
                        PlayerPrefs.SetInt("Bush.FirstTimeReward", 1);
                    }
                    MapData.CheckAndAddFindLocation();
                    MapData.OpenNextLocation();

                    // Saved after the two MapData calls so the stored value reflects them.
                    PlayerPrefs.SetInt("MapData.OpenedLocations", MapData.OpenedLocations);
                }
                WinRegister = true;
            }
			return true;
		}
	}
	
	override public ClearType clearType() {
		return ClearType.COLLECT9ITEMS;
	}
	
	void RemoveThreeOrMoreType (int type) {
		for( int i = 0; i < _types.Length; i ++ ) {
			if( _blocks[i].type() == type ) {
                ResourceEventAdd(type.ToString(), 1);
				_backpack--;
				if (_backpack < 0) {
					_backpack = 0;
				}
				return;
			}
		}
	}
}
