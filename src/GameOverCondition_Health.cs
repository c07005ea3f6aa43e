/*
 * Ends the round when the hero's health reaches zero or below. Attacks from the watched enemy type
 * are handled the same way as in the damage rule: bleeding or poison is added at a rate set by the
 * attacker count and shown on the info panel, then three health is lost per attacker. Unlike the
 * damage rule, a hit alone does not end the round.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverCondition_Health : GameOverCondition
{
    [SerializeField]
    private GameObject BleedOrPoisonInfo;//Контейнер информации о том, что враг добавил к вашему здоровью(Яд или кровотечение)

    public int countAttack;//Здесь фиксируется количество атакующих
    public GameObject enemies;//Враг
    /// <summary>
    /// Per-rate counters kept between messages; they are not reset when countAttack changes.
    /// </summary>
    private int wolfCounter4;
    private int wolfCounter3;
    
    public override bool isOver()//Перендаётся только для того, чтобы можно было вывести Вас на окончательный экран, где Вы узнаете, почему проиграли и сколько за данную партию набрали очков
    {
        // Reads the shared health each time, so any health loss, not only the loss made in this
        // class, can end the round.
        return (PersonState.GetHealth() <= 0);
    }

    public override void message(string type)
    {
        if (type == enemies.GetComponent<Blocks>().type().ToString())//Если перегладывается message из-за появления данного врага
        {
            // Effects are added only outside the Bush scene; health is still taken below either
            // way.
            if (!SceneManager.GetActiveScene().name.Equals("Bush"))
            {
                // One attacker: the counter runs 0, 1, 2, and the third matching message applies
                // the effect and resets it.
                if (countAttack == 1)
                {
                    if (wolfCounter3 < 2) wolfCounter3++;
                    else
                    {
                        if (enemies.GetComponent<Blocks>().type() == 0)//Если появившийся враг - волк, то добавляется кровотечение
                        {
                            PersonState.AddBleeding();
                            // The panel is shown each time an effect is added.
                            BleedOrPoisonInfo.GetComponent<BleedOrPoisonPanel>().Appear();
                        }
                        if (enemies.GetComponent<Blocks>().type() == 100)//Если появившийся враг - паук, то добавляется яд
                        {
                            PersonState.AddPoison();
                            BleedOrPoisonInfo.GetComponent<BleedOrPoisonPanel>().Appear();

                        }
                        wolfCounter3 = 0;
                    }
                }

                // Two attackers: every second message, using its own counter.
                if (countAttack == 2)
                {
                    if (wolfCounter4 < 1) wolfCounter4++;
                    else
                    {
                        if (enemies.GetComponent<Blocks>().type() == 0)
                        {
                            PersonState.AddBleeding();
                            BleedOrPoisonInfo.GetComponent<BleedOrPoisonPanel>().Appear();

                        }
                        if (enemies.GetComponent<Blocks>().type() == 100)
                        {
                            PersonState.AddPoison();
                            BleedOrPoisonInfo.GetComponent<BleedOrPoisonPanel>().Appear();

                        }
                        wolfCounter4 = 0;
                    }
                }

                // Three or more attackers: every message, with no counter.
                if (countAttack >= 3)
                {
                    if (enemies.GetComponent<Blocks>().type() == 0)
                    {
                        PersonState.AddBleeding();
                        BleedOrPoisonInfo.GetComponent<BleedOrPoisonPanel>().Appear();

                    }
                    if (enemies.GetComponent<Blocks>().type() == 100)
                    {
                        PersonState.AddPoison();
                        BleedOrPoisonInfo.GetComponent<BleedOrPoisonPanel>().Appear();

                    }
                }
            }
            // The loss is countAttack times 3, e.g. 3 attackers cost 9; countAttack is zeroed, so
            // the next hit needs a fresh count.
            if (enemies.GetComponent<Blocks>().type() == 0)
            {
                PersonState.DecHealth(countAttack * 3);//Отнимается здоровье
                countAttack = 0;
            }
            if (enemies.GetComponent<Blocks>().type() == 100)
            {
                PersonState.DecHealth(countAttack * 3);
                countAttack = 0;
            }
            // Type 101 takes health without adding an effect.
            if (enemies.GetComponent<Blocks>().type() == 101)
            {
                PersonState.DecHealth(countAttack * 3);
                countAttack = 0;
            }
        }
    }

    public override OverType overType()
    {
        return OverType.HEALTH;
    }
}
