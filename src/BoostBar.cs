/*
 * Shows one boost's state as a fill bar and icon, refreshed every tenth of a second from
 * BoostsKeeper.BoostsStore; Awake starts the polling coroutine, which runs for as long as the
 * behaviour does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using STORES_STORE;
using UnityEngine.UI;
using System;

public class BoostBar : MonoBehaviour {
    [SerializeField] private GameObject bar;
    [SerializeField] private PersonResources.AvailibleResources type;
    [SerializeField] private Image picture;
    [SerializeField] private Sprite Active;
    [SerializeField] private Sprite Deactive;

    // Use this for initialization
    void Awake () {
        StartCoroutine(BarHandle());
	}
	

	IEnumerator BarHandle()
    {

        
        while (true)
        {
            yield return new WaitForSeconds(0.1F);
            if (BoostsKeeper.BoostsStore != null)
            {
                // Reset on each tick so a boost that left the store shows empty and inactive; only
                // entries matching type set them again.
                picture.sprite = Deactive;
                bar.GetComponent<Image>().fillAmount = 0f;
                foreach (BoostsKeeper.Boosts item in BoostsKeeper.BoostsStore)
                {
                    if(item.Type == type)
                    {
                        // A Defence of 3 fills the bar and 1 fills a third; with several matching
                        // entries the last one's fill stands.
                        bar.GetComponent<Image>().fillAmount = item.Defence / 3f;
                        if(item.Defence > 0)
                        {
                            picture.sprite = Active;
                        }                    
                    }
                }
            } else
            {
                picture.sprite = Deactive;
            }
        }

    }
}
