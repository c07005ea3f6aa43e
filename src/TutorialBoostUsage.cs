/*
 * Runs a two-step boost tutorial that starts only if a Lance boost with a positive count exists
 * and "Tutorial.UseBoosts" is still 0; otherwise the object deactivates itself. In step 1 the
 * boost button gets its own sorting Canvas and raycaster and pulses in scale every frame.
 * StepShift removes those components, resets the button's scale, changes the text, raises the
 * enemy's sprite order and moves to step 2, where the enemy pulses instead. Close takes effect
 * only in step 2: it hides the panels, sets the flag and logs an analytics event.
 */
using UnityEngine;
using Firebase.Analytics;
using UnityEngine.UI;

public class TutorialBoostUsage : MonoBehaviour {
    
    #region Переменные

    [SerializeField]
    private GameObject Wolf;
    [SerializeField]
    private GameObject BoostButton;
    [SerializeField]
    private GameObject Panel;
    [SerializeField]
    private GameObject PanelLow;
    [SerializeField]
    private GameObject Text;

    /// <summary>
    /// AnimateObjectScale reads this value: 1 pulses the boost button and 2 pulses the enemy.
    /// </summary>
    private int Step = 1;
    /// <summary>
    /// The pulse moves the scale between these two bounds, from 1 to 1.1.
    /// </summary>
    private float ScaleStart = 1f;
    private float ScaleEnd = 1.1f;
    private bool scaleEnabled;
    /// <summary>
    /// Set when Start adds Canvas and GraphicRaycaster to the button, so StepShift removes only
    /// components this script added.
    /// </summary>
    private bool ComponentsAdded;

    #endregion

    #region Методы

    /// <summary>
    /// Проверка наличия бустов и запуск туториала
    /// </summary>
    void Start () {
        bool numberCheck = false;

        if (BoostsKeeper.BoostsStore != null) {
            foreach (BoostsKeeper.Boosts boost in BoostsKeeper.BoostsStore) {
                // Only Lance boosts with a count above zero start the tutorial; all other boosts
                // are ignored.
                if (boost.Type == PersonResources.AvailibleResources.Lance && boost.Count > 0) {
                    numberCheck = true;
                } 
            }
        }

        // If the tutorial was already finished, this overrides the boost check and the object
        // deactivates.
        if(PlayerPrefs.GetInt("Tutorial.UseBoosts", 0) == 1) {
            numberCheck = false;
        }

        if(!numberCheck) {
            gameObject.SetActive(false);
        }

        if(numberCheck && PlayerPrefs.GetInt("Tutorial.UseBoosts", 0) == 0) {
            if (Panel != null) {
                Panel.SetActive(true);
            }

            if (PanelLow != null) {
                PanelLow.SetActive(true);
            }

            if (Text != null) {
                Text.GetComponent<Text>().text = Localizator.GetTextValue("Tutorial.UseBoosts.Step.1");
            }

            // Components are added only if the button has neither a Canvas nor a GraphicRaycaster,
            // so components it already had are not replaced and later removed.
            if (BoostButton != null && BoostButton.GetComponent<Canvas>() == null && BoostButton.GetComponent<GraphicRaycaster>() == null) {
                BoostButton.AddComponent<Canvas>();
                BoostButton.GetComponent<Canvas>().overrideSorting = true;
                BoostButton.GetComponent<Canvas>().sortingOrder = 1;
                BoostButton.AddComponent<GraphicRaycaster>();
                ComponentsAdded = true;
            }

            scaleEnabled = true;
        }
	}

	/// <summary>
	/// Увеличение объекта
	/// </summary>
	void Update () {
        AnimateObjectScale();
    }

    /// <summary>
    /// Перемещение к следующему игровому шагу
    /// </summary>
    public void StepShift() {
        if (ComponentsAdded) {
            if(BoostButton.GetComponent<GraphicRaycaster>()) {
                // The GraphicRaycaster is removed before the Canvas because it requires a Canvas
                // on the same object.
                DestroyImmediate(BoostButton.GetComponent<GraphicRaycaster>());
            }

            if (BoostButton.GetComponent<Canvas>()) {
                DestroyImmediate(BoostButton.GetComponent<Canvas>());
            }

            ComponentsAdded = false;
        }
        // With scaling turned off, Animate sets the button back to scale 1 instead of leaving it
        // partway through a pulse.
        scaleEnabled = false;
        Animate(BoostButton);

        if(gameObject.activeSelf) {
            Step = Step + 1;
            Text.GetComponent<Text>().text = Localizator.GetTextValue("Tutorial.UseBoosts.Step.2");
        }

        Wolf = FindEnemy();
        if (Wolf != null && Wolf.GetComponent<SpriteRenderer>() != null) {
            // Sorting order 2 lifts the enemy sprite so it stands out during step 2.
            Wolf.GetComponent<SpriteRenderer>().sortingOrder = 2;
            ComponentsAdded = true;
        }

        if (gameObject.activeSelf && PanelLow != null) {
            PanelLow.SetActive(true);
        }
        scaleEnabled = true;
    }

    /// <summary>
    /// Анимация объекта
    /// </summary>
    void AnimateObjectScale() {
        if(Step == 1) {
            if(PanelLow != null) {
                PanelLow.SetActive(true);
            }
            Animate(BoostButton);
        } 

        if(Step == 2) {
            Animate(Wolf);
        }
    }

    /// <summary>
    /// Анимация
    /// </summary>
    void Animate(GameObject obj) {
        if (scaleEnabled) {
            // The pulse uses Time.time, so it stops while timeScale is 0. Example: at Time.time
            // 0.35, time is 0.05 and PingPong(0.05, 0.1) gives scale 1.05; one full cycle of 0 to
            // 0.1 and back takes 0.2 units of time, which is 1.4 seconds.
            float time = 1 * Time.time / 7;
            float length = ScaleEnd - ScaleStart;
            if (obj != null) {
                if (obj.GetComponent<RectTransform>() != null) {
                    obj.GetComponent<RectTransform>().localScale = new Vector2(Mathf.PingPong(time, length) + ScaleStart, Mathf.PingPong(time, length) + ScaleStart);
                }
                else {
                    obj.transform.localScale = new Vector2(Mathf.PingPong(time, length) + ScaleStart, Mathf.PingPong(time, length) + ScaleStart);
                }
            }
        } else if(obj != null) {
            if (obj.GetComponent<RectTransform>() != null) {
                obj.GetComponent<RectTransform>().localScale = Vector2.one;
            }
            else {
                obj.transform.localScale = Vector2.one;
            }
        }
    }

    /// <summary>
    /// Поиск противника
    /// </summary>
    GameObject FindEnemy() {
        GameObject res = null;

        Blocks[] AllBlocks = FindObjectsOfType<Blocks>();
        foreach (Blocks block in AllBlocks) {
            // If several blocks have type 100, 101 or 0, the last one found is used; if none
            // match, the result is null.
            if (block.type() == 100 || block.type() == 101 || block.type() == 0) {
                res = block.gameObject;
            }
        }
 
        return res;
    }

    /// <summary>
    /// Закрытие туториала
    /// </summary>
    public void Close() {
        // In step 1 Close does nothing, so the flag is set only after the enemy step.
        if(Step == 2) {
            if(PanelLow != null) {
                PanelLow.SetActive(false);
            }
            if(Panel != null) {
                Panel.SetActive(false);
            }
            PlayerPrefs.SetInt("Tutorial.UseBoosts", 1);
            FirebaseAnalytics.LogEvent("Прогресс", "Сколько игроков прошли:", "Тутор на применение бустов");
        }
    }

    #endregion
}
