/*
 * Ends the round as soon as the watched enemy type attacks. A matching message applies bleeding or
 * poison at a rate set by the attacker count, takes three health per attacker, and sets a flag
 * that isOver reports. The effect counters persist between messages, while countAttack is zeroed
 * after each hit and must be set again before the next.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverCondition_Damage : GameOverCondition
{
    public int countAttack;//Здесь фиксируется количество атакующих

    public GameObject enemies;//Враг
    private int wolfCounter4;
    private int wolfCounter3;

    /// <summary>
    /// Private and only ever set true in this class, so once hurt the round stays over.
    /// </summary>
    private bool damaged;

    public override bool isOver()//Перендаётся только для того, чтобы можно было вывести Вас на окончательный экран, где Вы узнаете, почему проиграли и сколько за данную партию набрали очков
    {
        return damaged;
    }

    public override void message(string type)
    {
        if(type == enemies.GetComponent<Blocks>().type().ToString())//Если перегладывается message из-за появления данного врага
        {
            // In the scene named Bush no bleeding or poison is added, but health is still taken
            // below.
            if (!SceneManager.GetActiveScene().name.Equals("Bush"))
            {
                // One attacker applies the effect on every third message: the counter goes 0, 1,
                // 2, then the third call applies it and resets to 0.
                if (countAttack == 1)
                {
                    if (wolfCounter3 < 2) wolfCounter3++;
                    else
                    {
                        if (enemies.GetComponent<Blocks>().type() == 0)//Если появившийся враг - волк, то добавляется кровотечение
                        {
                            PersonState.AddBleeding();
                        }
                        if (enemies.GetComponent<Blocks>().type() == 100)//Если появившийся враг - паук, то добавляется яд
                        {
                            PersonState.AddPoison();
                        }
                        wolfCounter3 = 0;
                    }
                }
                
                // Two attackers apply it on every second message, using a separate counter.
                if (countAttack == 2)
                {
                    if (wolfCounter4 < 1) wolfCounter4++;
                    else
                    {
                        if (enemies.GetComponent<Blocks>().type() == 0)
                        {
                            PersonState.AddBleeding();
                        }
                        if (enemies.GetComponent<Blocks>().type() == 100)
                        {
                            PersonState.AddPoison();
                        }
                        wolfCounter4 = 0;
                    }
                }

                // Three or more apply it on every message, with no counter.
                if (countAttack >= 3)
                {
                    if (enemies.GetComponent<Blocks>().type() == 0)
                    {
                        PersonState.AddBleeding();
                    }
                    if (enemies.GetComponent<Blocks>().type() == 100)
                    {
                        PersonState.AddPoison();
                    }
                }
            }
            // Damage is countAttack times 3, e.g. two attackers cost 6 health; with zero attackers
            // the loss is 0 yet the flag is still set.
            if (enemies.GetComponent<Blocks>().type() == 0)
            {
                PersonState.DecHealth(countAttack * 3);//Отнимается здоровье
                damaged = true;//Говорим GameMode_Adventure, что необходимо совершить проверку isOver (переход на окончательный экран)
                countAttack = 0;
            }
            if (enemies.GetComponent<Blocks>().type() == 100)
            {
                PersonState.DecHealth(countAttack * 3);
                damaged = true;
                countAttack = 0;
            }
            // Type 101 only costs health; it adds neither bleeding nor poison.
            if (enemies.GetComponent<Blocks>().type() == 101)
            {
                PersonState.DecHealth(countAttack * 3);
                damaged = true;
                countAttack = 0;
            }
        }
    }

    public override OverType overType()
    {
        return OverType.DAMAGE;
    }
}
